<%@ Page language="c#" Codebehind="TestForm.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.TestForm" %>
<%@ Register TagPrefix="xp" Namespace="XPGrid" Assembly="XpGridFrame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>测试表单</title>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<xp:XpGrid id="XPGrid1" runat="server" CommandText="select * from JC_Staff" SelectKind="Custom"></xp:XpGrid>
		</form>
	</body>
</HTML>

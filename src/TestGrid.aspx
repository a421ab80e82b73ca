<%@ Page language="c#" Codebehind="TestGrid.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.TestGrid" %>
<%@ Register TagPrefix="xp" Namespace="XPGrid" Assembly="XpGridFrame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>测试表格</title>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<xp:XpGrid id="XPGrid1" runat="server" CommandText="select * from JC_Staff" SelectKind="Custom" AllowEdit="True" AllowDelete="True"></xp:XpGrid>
		</form>
	</body>
</HTML>

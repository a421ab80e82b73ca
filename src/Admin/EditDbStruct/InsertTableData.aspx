<%@ Page language="c#" Codebehind="InsertTableData.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.Admin.EditDbStruct.InsertTableData" %>
<%@ Register TagPrefix="xp" Namespace="XPGrid" Assembly="XpGridFrame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>表数据</title>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<xp:XpGrid id="XPGrid1" runat="server"></xp:XpGrid>
		</form>
	</body>
</HTML>

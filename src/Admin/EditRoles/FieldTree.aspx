<%@ Page language="c#" Codebehind="FieldTree.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.Admin.EditRoles.FieldTree" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>字段权限</title>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:LinkButton id="lnkEditRight" runat="server">授予编辑权</asp:LinkButton>
			<asp:LinkButton id="lnkViewRight" runat="server">授予查看权</asp:LinkButton>
			<asp:LinkButton id="lnkRevoke" runat="server">收回权限</asp:LinkButton>
			<iewc:TreeView id="trvField" runat="server"></iewc:TreeView>
		</form>
	</body>
</HTML>

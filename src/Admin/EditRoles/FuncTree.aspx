<%@ Page language="c#" Codebehind="FuncTree.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.Admin.EditRoles.FuncTree" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>功能权限</title>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<iewc:TreeView id="trvFuncTree" runat="server"></iewc:TreeView>
			<asp:Button id="btnSave" runat="server" Text="保存"></asp:Button>
		</form>
	</body>
</HTML>

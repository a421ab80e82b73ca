<%@ Page language="c#" Codebehind="ActorsTree.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.Admin.EditRoles.ActorsTree" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>角色树</title>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<iewc:TreeView id="trvActorTree" runat="server"></iewc:TreeView>
			<br>
			角色名称 <asp:TextBox id="txtActorName" runat="server"></asp:TextBox>
			<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="txtActorName" ErrorMessage="请输入角色名称"></asp:RequiredFieldValidator><br>
			角色描述 <asp:TextBox id="txtActorDesc" runat="server"></asp:TextBox><br>
			<asp:Button id="btnAdd" runat="server" Text="添加"></asp:Button>
			<asp:Button id="btnEdit" runat="server" Text="修改"></asp:Button>
			<asp:Button id="btnDel" runat="server" Text="删除" CausesValidation="False"></asp:Button>
		</form>
	</body>
</HTML>

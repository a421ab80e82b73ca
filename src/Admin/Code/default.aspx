<%@ Page language="c#" Codebehind="default.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.Admin.Code._default" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="xp" Namespace="XPGrid" Assembly="XpGridFrame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>编码表</title>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<TABLE width="100%" border="0">
				<TR>
					<TD vAlign="top" width="180"><iewc:TreeView id="trvBMList" runat="server"></iewc:TreeView></TD>
					<TD vAlign="top"><xp:XpGrid id="XPGrid2" runat="server" SelectKind="Custom" AllowEdit="True" AllowDelete="True"></xp:XpGrid></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>

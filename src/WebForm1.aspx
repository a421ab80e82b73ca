<%@ Page language="c#" Codebehind="WebForm1.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.WebForm1" %>
<%@ Register TagPrefix="xp" Namespace="XPGrid" Assembly="XpGridFrame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>WebForm1</title>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:Button id="Button1" runat="server" Text="Button"></asp:Button>
			<xp:XpGrid id="XPGrid1" runat="server" CommandText="select * from BM_Dept" SelectKind="Custom"></xp:XpGrid>
		</form>
	</body>
</HTML>

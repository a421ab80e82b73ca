<%@ Page language="c#" Codebehind="Left.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.Left" %>
<%@ Register TagPrefix="uc1" TagName="FuncNav" Src="FuncNav.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>功能菜单</title>
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
	</HEAD>
	<body leftMargin="0" topMargin="0">
		<form id="Form1" method="post" runat="server">
			<uc1:FuncNav id="FuncNav1" runat="server"></uc1:FuncNav>
		</form>
	</body>
</HTML>

<%@ Page language="c#" Codebehind="Default.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.Admin.EditDbStruct.Default" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN">
<HTML>
	<HEAD>
		<title>表结构</title>
	</HEAD>
	<frameset cols="200,*">
		<frame name="Tables" src="Tables.aspx">
		<frame name="MainFrame" src="about:blank">
	</frameset>
</HTML>

<%@ Page language="c#" Codebehind="TitleBar.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.TitleBar" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>TitleBar</title>
	</HEAD>
	<body bgColor="#b5d7e7" leftMargin="8" topMargin="8">
		<TABLE width="100%" border="0">
			<TR>
				<TD><FONT size="4"><B>XpGrid 数据管理系统</B></FONT></TD>
				<TD align="right"><A href="LogOut.aspx" target="_top">退出登录</A></TD>
			</TR>
		</TABLE>
	</body>
</HTML>

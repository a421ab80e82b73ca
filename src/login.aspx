<%@ Page language="c#" Codebehind="Login.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.Login" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>用户登录</title>
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="1" cellPadding="4" align="center" border="0" style="MARGIN-TOP: 120px">
				<TR>
					<TD>用户名：</TD>
					<TD><asp:TextBox id="edtUserName" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD>密　码：</TD>
					<TD><asp:TextBox id="edtPassWord" runat="server" TextMode="Password"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD colSpan="2"><asp:Label id="Label1" runat="server">请输入用户名和密码</asp:Label></TD>
				</TR>
				<TR>
					<TD align="center" colSpan="2"><asp:ImageButton id="ImageButton1" runat="server" ImageUrl="Images/login.gif" AlternateText="登录"></asp:ImageButton></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>

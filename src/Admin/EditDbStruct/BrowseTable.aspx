<%@ Page language="c#" Codebehind="BrowseTable.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.Admin.EditDbStruct.BrowseTable" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>浏览表</title>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:TextBox id="txtSTMT" runat="server" TextMode="MultiLine" Rows="4" Columns="80"></asp:TextBox><br>
			<asp:Button id="btnRun" runat="server" Text="执行"></asp:Button><br>
			<asp:DataGrid id="dgQuery" runat="server" CellPadding="3" BorderWidth="1px"></asp:DataGrid>
		</form>
	</body>
</HTML>

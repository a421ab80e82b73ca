<%@ Page language="c#" Codebehind="Tables.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.Admin.EditDbStruct.Tables" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>数据表</title>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:DataList id="dlTables" runat="server">
				<ItemTemplate>
					<asp:LinkButton id="lbtnType" runat="server" CommandName="Select"><%# DataBinder.Eval(Container.DataItem, "TableTypeDes") %></asp:LinkButton>
					<a href='NewTable.aspx?TableTypeID=<%# DataBinder.Eval(Container.DataItem, "TableTypeID") %>' target="MainFrame">新建表</a>
					<asp:DataList id="dl" runat="server">
						<ItemTemplate>
							&nbsp;&nbsp;<a href='TableProperties.aspx?Table=<%# Server.UrlEncode((string)DataBinder.Eval(Container.DataItem, "TableName")) %>&TableLabel=<%# Server.UrlEncode((string)DataBinder.Eval(Container.DataItem, "TableLabel")) %>' target="MainFrame"><%# DataBinder.Eval(Container.DataItem, "TableLabel") %> (<%# DataBinder.Eval(Container.DataItem, "TableName") %>)</a>
							<a href='BrowseTable.aspx?table=<%# Server.UrlEncode((string)DataBinder.Eval(Container.DataItem, "TableName")) %>' target="MainFrame">浏览</a>
							<a href='InsertTableData.aspx?Table=<%# Server.UrlEncode((string)DataBinder.Eval(Container.DataItem, "TableName")) %>' target="MainFrame">数据</a>
						</ItemTemplate>
					</asp:DataList>
				</ItemTemplate>
			</asp:DataList>
		</form>
	</body>
</HTML>

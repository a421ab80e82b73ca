<%@ Control Language="c#" AutoEventWireup="false" Codebehind="ucEditFormat.ascx.cs" Inherits="XpGridFrame.Admin.EditDbStruct.ucEditFormat" %>
<TABLE id="tblEditFormat" cellSpacing="1" cellPadding="3" border="1">
	<TR>
		<TD>编辑格式</TD>
		<TD>
			<asp:RadioButtonList id="rblEditFormatType" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
				<asp:ListItem Value="0">文本框</asp:ListItem>
				<asp:ListItem Value="1">复选框</asp:ListItem>
				<asp:ListItem Value="2">备注框</asp:ListItem>
				<asp:ListItem Value="3">代码表</asp:ListItem>
				<asp:ListItem Value="4">查找表</asp:ListItem>
				<asp:ListItem Value="5">密码框</asp:ListItem>
			</asp:RadioButtonList></TD>
	</TR>
	<TR>
		<TD colSpan="2">
			<asp:Panel id="pnlCheckbox" runat="server">
				显示文本 <asp:TextBox id="txtCBDisplaylabel" runat="server"></asp:TextBox>
				选中值 <asp:TextBox id="txtCbCheckValue" runat="server"></asp:TextBox>
				未选中值 <asp:TextBox id="txtCbUNCheckValue" runat="server"></asp:TextBox>
			</asp:Panel>
			<asp:Panel id="pnlCode" runat="server">
				代码表 <asp:DropDownList id="ddlCodeList" runat="server"></asp:DropDownList>
			</asp:Panel>
			<asp:Panel id="pnlLookup" runat="server">
				查找表 <asp:DropDownList id="ddlLookupTableList" runat="server" AutoPostBack="True"></asp:DropDownList>
				值字段 <asp:DropDownList id="ddlLookupTableFieldValue" runat="server"></asp:DropDownList>
				显示字段 <asp:DropDownList id="ddlLookupTableFieldText" runat="server"></asp:DropDownList>
				条件 <asp:TextBox id="txtLookCond" runat="server"></asp:TextBox>
			</asp:Panel>
		</TD>
	</TR>
	<TR>
		<TD align="center" colSpan="2">
			<asp:Button id="btnConfirmEditFormat" runat="server" Text="确定"></asp:Button>
			<asp:Button id="btnCancelEditFormat" runat="server" Text="取消"></asp:Button></TD>
	</TR>
</TABLE>

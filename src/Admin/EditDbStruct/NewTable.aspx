<%@ Page language="c#" Codebehind="NewTable.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.Admin.EditDbStruct.NewTable" %>
<%@ Register TagPrefix="uc1" TagName="ucEditFormat" Src="ucEditFormat.ascx" %>
<%@ Import Namespace="XPGrid.DBStruct" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>新建表</title>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			表名 <asp:TextBox id="txtTableName" runat="server"></asp:TextBox>
			标题 <asp:TextBox id="txtTableLabel" runat="server"></asp:TextBox>
			顺序 <asp:TextBox id="txtOrder" runat="server" Width="40px">0</asp:TextBox>
			显示 <asp:DropDownList id="ddlVisible" runat="server">
				<asp:ListItem Value="1">显示</asp:ListItem>
				<asp:ListItem Value="0">隐藏</asp:ListItem>
			</asp:DropDownList>
			<asp:Button id="btnSave" runat="server" Text="保存"></asp:Button>
			<uc1:ucEditFormat id="ucEditFormat1" runat="server"></uc1:ucEditFormat>
			<asp:DataList id="dlFields" runat="server">
				<HeaderTemplate>主键 / 字段名 / 标题 / 类型 / 长度 / 精度 / 小数位 / 可空 / 默认值 / 标识 / 顺序 / 宽度 / 显示格式 / 编辑格式 / 显示</HeaderTemplate>
				<ItemTemplate>
					<asp:DropDownList id="cboColProperty" runat="server" SelectedValue='<%# ((CDBField)Container.DataItem).ColProperty.ToString() %>'>
						<asp:ListItem Value="0">普通</asp:ListItem>
						<asp:ListItem Value="1">主键</asp:ListItem>
					</asp:DropDownList>
					<asp:TextBox id="txtColName" runat="server" Width="90px" Text='<%# ((CDBField)Container.DataItem).ColName %>'></asp:TextBox>
					<asp:TextBox id="txtDisplayLabel" runat="server" Width="90px" Text='<%# ((CDBField)Container.DataItem).DisplayLabel %>'></asp:TextBox>
					<asp:DropDownList id="cboType" runat="server" AutoPostBack="True" OnSelectedIndexChanged="OnDataTypeChange"></asp:DropDownList>
					<asp:TextBox id="txtLength" runat="server" Width="40px" Text='<%# ((CDBField)Container.DataItem).Length %>'></asp:TextBox>
					<asp:TextBox id="txtPrecision" runat="server" Width="30px" Text='<%# ((CDBField)Container.DataItem).XPrec %>'></asp:TextBox>
					<asp:TextBox id="txtScale" runat="server" Width="30px" Text='<%# ((CDBField)Container.DataItem).XScale %>'></asp:TextBox>
					<asp:CheckBox id="chkNull" runat="server" Checked='<%# ((CDBField)Container.DataItem).Nullable == 1 %>'></asp:CheckBox>
					<asp:TextBox id="txtDefault" runat="server" Width="60px" Text='<%# ((CDBField)Container.DataItem).ColDefault %>'></asp:TextBox>
					<asp:CheckBox id="chkIdentity" runat="server" OnCheckedChanged="OnIdentityClick" Checked='<%# ((CDBField)Container.DataItem).DataType.IndexOf("identity") >= 0 %>'></asp:CheckBox>
					<asp:TextBox id="txtDisplayOrder" runat="server" Width="30px" Text='<%# ((CDBField)Container.DataItem).DisplayOrder %>'></asp:TextBox>
					<asp:TextBox id="txtDisplayWidth" runat="server" Width="30px" Text='<%# ((CDBField)Container.DataItem).DisplayWidth %>'></asp:TextBox>
					<asp:TextBox id="txtDisplayFormat" runat="server" Width="60px" Text='<%# ((CDBField)Container.DataItem).DisplayFormat %>'></asp:TextBox>
					<asp:LinkButton id="lbtnEditFormat" runat="server" CommandName="设置格式" ToolTip='<%# ((CDBField)Container.DataItem).EditFormat %>'>格式</asp:LinkButton>
					<asp:DropDownList id="cboColVisible" runat="server" SelectedValue='<%# ((CDBField)Container.DataItem).ColVisible.ToString() %>'>
						<asp:ListItem Value="1">显示</asp:ListItem>
						<asp:ListItem Value="0">隐藏</asp:ListItem>
					</asp:DropDownList>
				</ItemTemplate>
			</asp:DataList>
		</form>
	</body>
</HTML>

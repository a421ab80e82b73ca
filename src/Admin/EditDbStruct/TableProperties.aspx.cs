/*
 * Shows and edits the columns of one database table named by the query string, with icon cells for
 * primary key, identity and nullable flags. Row commands put a row into edit mode, save it, open
 * the format editor control, or drop the column, and the edit and drop paths rebind the list from
 * a fresh CDBTable read. The InsertFlag value in ViewState is state shared between handlers:
 * btnAddColumn_Click sets it true after appending a blank column, the edit command sets it false,
 * and SaveEdit reads it to choose between adding and altering the column.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace XpGridFrame.Admin.EditDbStruct
{
	/// <summary>
	/// TableProperties 的摘要说明。
	/// </summary>
	public class TableProperties : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtTableLabel;
		protected System.Web.UI.WebControls.DropDownList ddlVisible;
		protected System.Web.UI.WebControls.TextBox txtOrder;
		protected System.Web.UI.WebControls.ImageButton ibtnDropTable;
		protected System.Web.UI.WebControls.Button btnAddColumn;
		protected System.Web.UI.WebControls.DataList dlTableProps;
		/// <summary>
		/// Hidden on first load; it is shown in place of the list while a column's edit format is
		/// being set, and it reports back through SettingComplete.
		/// </summary>
		protected ucEditFormat ucEditFormat1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.IsPostBack )
			{
				// The query-string Table value names the table, and its column info list feeds
				// every item template, including the edit template prepared in
				// dlTableProps_ItemDataBound.
				XPGrid.DBStruct.CDBTable CurTable = new XPGrid.DBStruct.CDBTable(Request.QueryString["Table"]);
				dlTableProps.DataSource = CurTable.GetColumnsInfo( CurTable.TableName );
				this.dlTableProps.DataBind();
				// The label is taken straight from the query string rather than from CurTable, so
				// the box shows whatever the caller passed.
				txtTableLabel.Text = Request.QueryString["TableLabel"];
				ucEditFormat1.Visible = false;
				// Selects the visibility option whose value equals TableVisible as text; if no
				// option matches, the list keeps its default selection.
				if(ddlVisible.Items.FindByValue(CurTable.TableVisible.ToString())!=null )
				{
					ddlVisible.Items.FindByValue(CurTable.TableVisible.ToString()).Selected = true;
				}
				// Returning false from the confirm dialog cancels the postback, so
				// ibtnDropTable_Click runs only after the user agrees.
				ibtnDropTable.Attributes["onclick"]="return confirm('确认要删除该表吗？')";
				
			}
		}

		protected void ibtnDropTable_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			try
			{
				// Request[...] searches the query string, form, cookies and server variables in
				// turn, unlike Page_Load, which reads only QueryString.
				XPGrid.DBStruct.CDBTable CurTable = new XPGrid.DBStruct.CDBTable(Request["table"]);
				if(CurTable.DropTable( ) )
				{
					// On success the whole parent frameset goes back to Default.aspx, because the
					// table this page shows no longer exists.
					Page.RegisterClientScriptBlock("frameTargetSet", "<SCRIPT language=JavaScript>\nparent.location = 'Default.aspx';\n</SCRIPT>");
				}
				else
				{
					Response.Write(MsgHandlers.DisplayError(CurTable.PException));
					Response.End( );
				}
			}catch(Exception ex)
			{
				Response.Write(MsgHandlers.DisplayError(ex));
				Response.End( );
			}
		}

		/// <summary>
		/// Runs sp_help on the table and reads the owner column of the first result set. Single
		/// quotes are doubled so the name stays inside the string literal. On error the message is
		/// written and the response ended.
		/// </summary>
		protected string FetchTableOwner()
		{
			DBHandler.OleDBHandler dbh = new DBHandler.OleDBHandler( );
			string sValue = "";
			try
			{
				DataTable dt = dbh.ExecuteWithQuery("exec sp_help '" + Request["table"].ToString().Replace("'", "''") + "'").Tables[0];
				sValue = dt.Rows[0]["owner"].ToString();
			}
			catch(Exception e)
			{
				Response.Write(MsgHandlers.DisplayError(e));
				Response.End( );
			}
			finally
			{
				dbh.Close( );
			}
			return sValue;
		}

		/// <summary>
		/// Makes the same sp_help call as FetchTableOwner but reads created_datetime; each call
		/// opens its own handler and closes it in finally.
		/// </summary>
		protected string FetchTableCreation()
		{
			DBHandler.OleDBHandler dbh = new DBHandler.OleDBHandler( );
			string sValue = "";
			try
			{
				DataTable dt = dbh.ExecuteWithQuery("exec sp_help '" + Request["table"].ToString().Replace("'", "''") + "'").Tables[0];
				sValue = dt.Rows[0]["created_datetime"].ToString();
			}
			catch(Exception e)
			{
				Response.Write(MsgHandlers.DisplayError(e));
				Response.End( );
			}
			finally
			{
				dbh.Close( );
			}
			return sValue;
		}

		/// <summary>
		/// Called per bound row: runs sp_pkeys for the table and compares sValue with each key
		/// column name, ignoring case. Example: sValue "ID" matches COLUMN_NAME "id" and returns
		/// the key image; with no match a non-breaking space is returned so the cell is not empty.
		/// </summary>
		protected string FetchPKImage(string sValue)
		{
			string strPKey = "&nbsp;";
			DBHandler.OleDBHandler dbh = new DBHandler.OleDBHandler( );
			try
			{
				DataTable dt = dbh.ExecuteWithQuery("exec sp_pkeys '" + Request["Table"].ToString().Replace("'", "''") + "'").Tables[0];
				foreach(DataRow dr in dt.Rows)
				{
					if( string.Compare(sValue,dr["COLUMN_NAME"].ToString(),true)==0)
					{
						strPKey = "<img src=\"images/key.gif\">";
						break;
					}
				}
			}
			catch(Exception e)
			{
				Response.Write(MsgHandlers.DisplayError(e));
				Response.End( );
			}
			finally
			{
				dbh.Close();
			}
			return strPKey;
		}

		/// <summary>
		/// sValue is the column's type text, and any case-sensitive occurrence of "identity" yields
		/// the checkbox image.
		/// </summary>
		protected string FetchIDImage(string sValue)
		{
			string strIsIdent = "&nbsp;";
			if(sValue.IndexOf("identity",0)!=-1)
			{
				strIsIdent = "<img src=\"images/checkbox.gif\">";
			}
			return strIsIdent;
		}

		/// <summary>
		/// Strips the identity suffix and the one character before it. Example: in "int identity"
		/// the word is at index 4, so Substring(0, 3) returns "int". A match at index 0 is left
		/// untrimmed because i &gt; 0 is required.
		/// </summary>
		protected string GetDataType(string sValue)
		{
			string strType = sValue;
			int i = sValue.IndexOf("identity", 0);
			if(i > 0)
			{
				strType = sValue.Substring(0, i - 1);
			}
			return strType;
		}

		/// <summary>
		/// Only the exact string "1" counts as nullable; "0", "true" or an empty value all give a
		/// non-breaking space.
		/// </summary>
		protected string FetchNullImage(string sValue)
		{
			string strAllowNull = "";
			if(sValue == "1")
			{
				strAllowNull = "<img src=\"images/checkbox.gif\">";
			}
			else
			{
				strAllowNull = "&nbsp;";
			}
			return strAllowNull;
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the handlers are attached before Load
		/// fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.dlTableProps.ItemCommand += new System.Web.UI.WebControls.DataListCommandEventHandler(this.dlTableProps_ItemCommand);
			this.dlTableProps.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dlTableProps_ItemDataBound);
			this.ucEditFormat1.SettingComplete += new ucEditFormat.SettingCompleteEventHandler(this.ucEditFormat1_SettingComplete);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion


		/// <summary>
		/// Dispatches on the CommandName set in the item templates; each branch returns, so at most
		/// one runs.
		/// </summary>
		private void dlTableProps_ItemCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			// 如果单击的是“修改字段”
			if(e.CommandName=="修改字段")
			{
				// Putting the clicked row into both selected and edit state and then rebinding
				// makes the DataList render the edit template for it, which triggers the type-list
				// setup in ItemDataBound.
				dlTableProps.SelectedIndex = e.Item.ItemIndex;
				dlTableProps.EditItemIndex = e.Item.ItemIndex;
				XPGrid.DBStruct.CDBTable CurTable = new XPGrid.DBStruct.CDBTable( Request.QueryString["Table"]);
				dlTableProps.DataSource = CurTable.GetColumnsInfo( CurTable.TableName);
				this.dlTableProps.DataBind();
				// Marks the next save as an alter of an existing column rather than an add.
				this.ViewState["InsertFlag"] = false;
				return;
			}
			// 如果单击的是“保存修改”
			if(e.CommandName =="保存修改")
			{
				// Edit state is cleared only when SaveEdit succeeds, so a failed save leaves the
				// row editable. No rebind happens here, because on success SaveEdit registers a
				// script that reloads this frame.
				if( this.SaveEdit(e.Item) )
				{
					dlTableProps.SelectedIndex  = -1;
					dlTableProps.EditItemIndex = -1;
				}
				return;
			}
			if(e.CommandName=="设置格式")
			{
				
				// The column's edit format travels in the link button's ToolTip. The user control
				// gets it together with the row index, so SettingComplete can write the result
				// back to the same row.
				LinkButton lbtn = (LinkButton)e.Item.FindControl("lbtnEditFormat");
				dlTableProps.Visible = false;
				ucEditFormat1.Visible = true;

				ucEditFormat1.EditFormat = lbtn.ToolTip;
				ucEditFormat1.CurrentItemIndex = e.Item.ItemIndex;
				ucEditFormat1.InitControls();
				return;
			}
			if(e.CommandName=="删除字段")
			{
				// CommandArgument carries a numeric column id, and int.Parse throws if it is empty
				// or not a number.
				XPGrid.DBStruct.CDBField CurColumn = new XPGrid.DBStruct.CDBField(int.Parse(e.CommandArgument.ToString()));
				if(CurColumn.DropColumn()==true)
				{
					XPGrid.DBStruct.CDBTable CurTable = new XPGrid.DBStruct.CDBTable( Request.QueryString["Table"]);
					dlTableProps.DataSource = CurTable.GetColumnsInfo( CurTable.TableName);
					this.dlTableProps.DataBind();
				}
				else
				{
					Response.Write(MsgHandlers.DisplayError(CurColumn.PException));
					Response.End( );
				}
				return;
			}
		}

		/// <summary>
		/// Restores the list and writes the edited format into the ToolTip of the row remembered in
		/// CurrentItemIndex; SaveEdit later copies that ToolTip into EditFormat. It depends on the
		/// list still holding that row from view state.
		/// </summary>
		private void ucEditFormat1_SettingComplete()
		{
			dlTableProps.Visible = true;
			ucEditFormat1.Visible = false;
			LinkButton lbtn = (LinkButton)dlTableProps.Items[ucEditFormat1.CurrentItemIndex].FindControl("lbtnEditFormat");
			lbtn.ToolTip = ucEditFormat1.EditFormat;
		}

		protected void btnAddColumn_Click(object sender, System.EventArgs e)
		{
			// 如果已经插入了即将插入的一行
			if(this.ViewState["InsertFlag"]!=null && (bool)this.ViewState["InsertFlag"]==true)
				return;

			XPGrid.DBStruct.CDBTable CurTable = new XPGrid.DBStruct.CDBTable(Request.QueryString["Table"]);
			// The blank CDBField is appended after the existing columns and becomes the edit row.
			// Example: with 5 columns al.Count becomes 6, so index 5 is put into edit mode.
			ArrayList al = CurTable.GetColumnsInfo(CurTable.TableName);
			XPGrid.DBStruct.CDBField CurColumn = new XPGrid.DBStruct.CDBField( );
			// 默认字段长度
			CurColumn.Nullable  = 1;
			CurColumn.Length = 8;
			al.Add(CurColumn);
			dlTableProps.SelectedIndex = al.Count-1;
			dlTableProps.EditItemIndex = al.Count-1;
			this.dlTableProps.DataSource = al;
			this.dlTableProps.DataBind();
			// 置插入标记
			this.ViewState["InsertFlag"] = true;
			dlTableProps.Visible = true;
			ucEditFormat1.Visible = false;
		}

		/// <summary>
		/// Builds a CDBField from the edit row's controls, then adds or alters the column depending
		/// on InsertFlag. An empty column name skips all work and returns true, which also clears
		/// edit mode. A parse error in any numeric box lands in the catch, which writes only the
		/// message and returns false, keeping the row in edit mode.
		/// </summary>
		private bool SaveEdit(System.Web.UI.WebControls.DataListItem item)
		{
			try
			{
				XPGrid.DBStruct.CDBTable CurTable = new XPGrid.DBStruct.CDBTable();
				CurTable.TableName = Request.QueryString["Table"];
				CurTable.TableLabel = this.txtTableLabel.Text;
				// txtOrder must hold an integer; an empty box throws here, before any column field
				// is read.
				CurTable.TableOrder = int.Parse(txtOrder.Text);
				CurTable.TableVisible = int.Parse( ddlVisible.SelectedValue );

				// 保存对字段名及字段属性的修改
				XPGrid.DBStruct.CDBField CurColumn = new XPGrid.DBStruct.CDBField();
				
				System.Web.UI.WebControls.TextBox txtColName = (System.Web.UI.WebControls.TextBox)item.FindControl("txtColName");
				if(txtColName.Text.Length >0)
				{
					DropDownList ddlProperty = (DropDownList)item.FindControl("cboColProperty");
					TextBox txtDisplayLabel = (TextBox)item.FindControl("txtDisplayLabel");
					DropDownList ddlType = (DropDownList)item.FindControl("cboType");
					TextBox txtLength = (TextBox)item.FindControl("txtLength");
					TextBox txtPrec = (TextBox)item.FindControl("txtPrecision");
					TextBox txtScale = (TextBox)item.FindControl("txtScale");
					CheckBox chkAllowNull = (CheckBox)item.FindControl("chkNull");
					TextBox txtDefault = (TextBox)item.FindControl("txtDefault");
					CheckBox chkIdentity = (CheckBox)item.FindControl("chkIdentity");
					TextBox txtDisplayOrder = (TextBox)item.FindControl("txtDisplayOrder");
					TextBox txtDisplayWidth = (TextBox)item.FindControl("txtDisplayWidth");
					TextBox txtDisplayFormat = (TextBox)item.FindControl("txtDisplayFormat");
					LinkButton lbtnEdit = (LinkButton)item.FindControl("lbtnEditFormat");
					DropDownList ddlColVisible = (DropDownList)item.FindControl("cboColVisible");
					CurColumn.TableName = CurTable.TableName;
					CurColumn.ColName = txtColName.Text;
					CurColumn.DisplayLabel = txtDisplayLabel.Text;
					CurColumn.ColProperty = int.Parse(ddlProperty.SelectedValue);
					CurColumn.DataType = ddlType.SelectedValue.ToUpper();
					// Identity is appended only for types containing INT, so the checkbox has no
					// effect for other types. Example: INT with the box checked becomes "INT
					// IDENTITY", while VARCHAR stays unchanged.
					if(CurColumn.DataType.IndexOf("INT") >= 0 && chkIdentity.Checked)
					{
						CurColumn.DataType += " IDENTITY";
					}
					CurColumn.Length = int.Parse(txtLength.Text);
					// Precision, scale, display order and display width are optional, and blank
					// boxes leave the CDBField values untouched; Length is always parsed and must
					// not be blank.
					if(txtPrec.Text != string.Empty)
						CurColumn.XPrec = int.Parse(txtPrec.Text);
					if(txtScale.Text != string.Empty)
						CurColumn.XScale = int.Parse(txtScale.Text.Trim());
					if(chkAllowNull.Checked)
					{
						CurColumn.Nullable = 1;
					}
					else
					{
						CurColumn.Nullable = 0;
					}
					CurColumn.ColDefault = txtDefault.Text;
					if(txtDisplayOrder.Text != string.Empty)
						CurColumn.DisplayOrder = int.Parse( txtDisplayOrder.Text);
					if(txtDisplayWidth.Text != string.Empty)
						CurColumn.DisplayWidth = int.Parse(txtDisplayWidth.Text);
					CurColumn.DisplayFormat = txtDisplayFormat.Text;
					CurColumn.EditFormat = lbtnEdit.ToolTip;
					CurColumn.ColVisible = int.Parse( ddlColVisible.SelectedValue );
					bool blnResult = false;
					// InsertFlag is true after btnAddColumn_Click and false after the edit
					// command.
					if((bool)this.ViewState["InsertFlag"])
					{
						blnResult = CurColumn.AddColumn( );
					}
					else
					{
						blnResult = CurColumn.AlterColumn( );
					}
					if(blnResult)
					{
						// Reloads MainFrame on this table. Both values pass through
						// EncodeQueryValue so they fit inside the single-quoted JavaScript string.
						Page.RegisterClientScriptBlock("frameTargetSet", "<SCRIPT language=JavaScript>\nparent.frames[\"MainFrame\"].location = 'TableProperties.aspx?Table=" + EncodeQueryValue(CurTable.TableName) + "&tablelabel=" + EncodeQueryValue(CurTable.TableLabel) + "';\n</SCRIPT>");
					}
					else
					{
						Response.Write(MsgHandlers.DisplayError(CurColumn.PException));
						Response.End( );
					}
					return blnResult;
				}
				else
				{
					return true;
				}
			}
			catch(Exception ex)
			{
				Response.Write(ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Null becomes empty. UrlEncode leaves apostrophes as they are, so they are replaced with
		/// %27 to keep the single-quoted script literal intact; for example, O'Brien becomes
		/// O%27Brien.
		/// </summary>
		private static string EncodeQueryValue(string sValue)
		{
			if(sValue == null)
				return string.Empty;
			return HttpUtility.UrlEncode(sValue).Replace("'", "%27");
		}

		/// <summary>
		/// Handles a change of the type drop-down in the edit row. It looks up the chosen type in
		/// xpGrid_Datatypes, copies its default length, precision and scale into the same row, and
		/// enables only the boxes that apply to that type.
		/// </summary>
		protected void OnDataTypeChange(object sender, System.EventArgs e)
		{
			DropDownList ddlType = (DropDownList)sender;
			string sDataType = ddlType.Items[ddlType.SelectedIndex].Value;
			// DataTable.Select filters the already loaded rows in memory by TypeName, and the
			// first match supplies the defaults.
			DataRow[] dra = GetDataTypes().Select("TypeName = '" + sDataType + "'");
			for(int i=0;i<this.dlTableProps.Items.Count;i++)
			{
				for(int j=0;j<dlTableProps.Items[i].Controls.Count;j++)
				{
					// Finds the row that owns the sender by comparing, ignoring case, the client
					// id of each direct child control of each row.
					if(string.Compare(ddlType.ClientID,dlTableProps.Items[i].Controls[j].ClientID,true)==0)
					{
						((TextBox)dlTableProps.Items[i].FindControl("txtLength")).Text = dra[0]["length"].ToString();
						((TextBox)dlTableProps.Items[i].FindControl("txtPrecision")).Text = dra[0]["xprec"].ToString();
						((TextBox)dlTableProps.Items[i].FindControl("txtScale")).Text = dra[0]["xscale"].ToString();
						// xtype decides which size boxes stay editable: length for the character
						// and binary types, precision and scale for numeric and decimal, none for
						// the rest.
						int iDataType = Convert.ToInt32(dra[0]["xtype"]);
						switch(iDataType)
						{
							case 165:    // varbinary
							case 167:    // varchar
							case 231:    // nvarchar
							case 175:    // char
							case 239:    // nchar
							case 173:    // binary
								((TextBox)dlTableProps.Items[i].FindControl("txtLength")).Enabled = true;
								((TextBox)dlTableProps.Items[i].FindControl("txtPrecision")).Enabled = false;
								((TextBox)dlTableProps.Items[i].FindControl("txtScale")).Enabled = false;
								break;
							case 108:    // numeric
							case 106:    // decimal
								((TextBox)dlTableProps.Items[i].FindControl("txtLength")).Enabled = false;
								((TextBox)dlTableProps.Items[i].FindControl("txtPrecision")).Enabled = true;
								((TextBox)dlTableProps.Items[i].FindControl("txtScale")).Enabled = true;
								break;
							default:     // 其他数据类型
								((TextBox)dlTableProps.Items[i].FindControl("txtLength")).Enabled = false;
								((TextBox)dlTableProps.Items[i].FindControl("txtPrecision")).Enabled = false;
								((TextBox)dlTableProps.Items[i].FindControl("txtScale")).Enabled = false;
								break;
						}       
						// Pushing i past the item count also ends the outer loop once the row is
						// found, and the break ends the inner loop.
						i = dlTableProps.Items.Count + 10;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns every row of xpGrid_Datatypes with type name, label, xtype and default sizes. It
		/// is queried again for each edit row bound and for each type change.
		/// </summary>
		protected System.Data.DataTable GetDataTypes( )
		{
			DBHandler.OleDBHandler dbh = new DBHandler.OleDBHandler( );
			try
			{
				return dbh.ExecuteWithQuery("select TypeName,TypeLabel, xtype, length, xprec, xscale, allownulls from xpGrid_Datatypes").Tables[0];
			}
			catch(Exception e)
			{
				Response.Write(MsgHandlers.DisplayError(e));
				Response.End( );
			}
			finally
			{
				dbh.Close( );
			}
			return null;
		}
		/// <summary>
		/// Only the edit row gets a type list. If the column's DataType matches a TypeName, that
		/// entry is selected and the method returns; otherwise, as for a new blank column, the type
		/// list, name box and length box are made editable.
		/// </summary>
		private void dlTableProps_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.EditItem)
			{
				DropDownList ddlType = (DropDownList)e.Item.FindControl("cboType");
				ddlType.DataTextField = "TypeLabel";
				ddlType.DataValueField = "TypeName";
				ddlType.DataSource = this.GetDataTypes();
				ddlType.DataBind();
				XPGrid.DBStruct.CDBField curCol = (XPGrid.DBStruct.CDBField)e.Item.DataItem;
				// 根据列的属性初始化EditItem的各项内容
				if(ddlType.Items.FindByValue(curCol.DataType)!=null )
				{
					ddlType.Items.FindByValue(curCol.DataType).Selected = true;
					return;
				}
				ddlType.Enabled=true;
				System.Web.UI.WebControls.TextBox txtColName = (System.Web.UI.WebControls.TextBox)e.Item.FindControl("txtColName");
				txtColName.ReadOnly = false;
				System.Web.UI.WebControls.TextBox txtLength = (System.Web.UI.WebControls.TextBox)e.Item.FindControl("txtLength");
				txtLength.ReadOnly = false;
			}

		}
	}
}

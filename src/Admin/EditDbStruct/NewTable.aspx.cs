/*
 * Lets a user define a new table. On first load it fills a DataList with the template columns of
 * the table type named by the TableTypeID query value, plus 100 blank rows, and fills the table
 * name with that type's prefix. Each row's type dropdown is filled from xpGrid_Datatypes, and
 * changing a row's type sets and enables or disables that row's length, precision and scale boxes.
 * The edit-format link swaps the list for the ucEditFormat control, which keeps the row index and
 * writes its result back into that row's link tooltip. Save collects the rows that have a column
 * name into a CDBTable, creates the table, clears the data dictionary and points the MainFrame
 * frame at TableProperties.aspx.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

//import application user-defined namespaces
using DBHandler;
using XPGrid.DBStruct;

namespace XpGridFrame.Admin.EditDbStruct
{
	/// <summary>
	/// Summary description for NewTable.
	/// </summary>
	public class NewTable : System.Web.UI.Page
	{
		//----------Declare HTML Controls, Validators and other Web Controls-------
		protected System.Web.UI.WebControls.TextBox txtTableName;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox txtTableLabel;
		protected System.Web.UI.WebControls.DropDownList ddlVisible;
		protected System.Web.UI.WebControls.TextBox txtOrder;
		protected System.Web.UI.WebControls.DataList dlFields;
		/// <summary>
		/// Hidden on first load and shown only while one row's edit format is being changed.
		/// </summary>
		protected ucEditFormat ucEditFormat1;
		//---------------Page_Load-----------------Event-------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// TableTypeID must be present and must parse as an integer; btnSave_Click reads
				// the same query value again for the new table's type.
				CDBTableType cTableType=new CDBTableType(int.Parse(Request.QueryString["TableTypeID"]));
				ArrayList lstCol=cTableType.GetColumns();
				// The 100 empty CDBField rows after the template columns give blank lines for new
				// columns. On save, any row whose column name is still empty is skipped.
				for(int i=0;i<100;i++)
				{
					lstCol.Add(new CDBField());
				}
				dlFields.DataSource=lstCol;
				dlFields.DataBind();

				// TablePrefix is read only after LoadBasicType has loaded the type.
				cTableType.LoadBasicType(cTableType.TableTypeID);
				txtTableName.Text=cTableType.TablePrefix;


				ucEditFormat1.Visible=false;
			}
		}

		//--------------------GetDataTypes-------------------------
		protected DataTable GetDataTypes()
		{
			// The handler is closed in the finally block on both the success and the error path.
			OleDBHandler cHand=new OleDBHandler();

			try
			{
				//查询数据库中基本数据类型
				return cHand.ExecuteWithQuery("select TypeName,TypeLabel, xtype, length, xprec, xscale, allownulls from xpGrid_Datatypes").Tables[0];
			}
			catch(Exception e)
			{
				// A failed query writes a full error page and ends the response. The return null
				// below is reached only if the catch does not stop the request.
				Response.Write(MsgHandlers.DisplayError(e));
				Response.End();
			}
			finally
			{
				cHand.Close();
			}
			return null;
		}
		protected void OnIdentityClick(Object sender,EventArgs e)
		{

		}
		/// <summary>
		/// Looks up the chosen type's row by TypeName, doubling single quotes for the Select filter
		/// syntax. It then finds the DataList item whose child control has the sender's ClientID,
		/// compared without regard to case. Only the first matching type row is used.
		/// </summary>
		protected void OnDataTypeChange(Object sender,EventArgs e)
		{
			//从 xpGrid_DataTypes 基本数据类型表从查询出用户所列择的的数据类型属性赋值给当前控件

			DataRow[] rows=GetDataTypes().Select("TypeName = '" + ((DropDownList)sender).Items[((DropDownList)sender).SelectedIndex].Value.Replace("'", "''") + "'");
			for(int i=0;i<dlFields.Items.Count;i++)
			{
				for(int j=0;j < dlFields.Items[i].Controls.Count;j++)
				{
					if(String.Compare(((DropDownList)sender).ClientID,dlFields.Items[i].Controls[j].ClientID,true)== 0)
					{
						((TextBox)dlFields.Items[i].FindControl("txtLength")).Text=rows[0]["length"].ToString();
						((TextBox)dlFields.Items[i].FindControl("txtPrecision")).Text=rows[0]["xprec"].ToString();
						((TextBox)dlFields.Items[i].FindControl("txtScale")).Text=rows[0]["xscale"].ToString();

						// The xtype decides which boxes stay editable. The six string and binary
						// codes enable only length; decimal and numeric enable precision and
						// scale; any other type disables all three. For example, a type with xtype
						// 106 gets precision and scale editable and length locked.
						switch(Convert.ToInt32(rows[0]["xtype"]))
						{
							case 165://varbinary
							case 167://varchar
							case 173://binary
							case 175://char
							case 231://nvarchar
							case 239://nchar
								((TextBox)dlFields.Items[i].FindControl("txtLength")).Enabled=true;
								((TextBox)dlFields.Items[i].FindControl("txtPrecision")).Enabled=false;
								((TextBox)dlFields.Items[i].FindControl("txtScale")).Enabled=false;
								break;

							case 106://decimal
							case 108://numeric
								((TextBox)dlFields.Items[i].FindControl("txtLength")).Enabled=false;
								((TextBox)dlFields.Items[i].FindControl("txtPrecision")).Enabled=true;
								((TextBox)dlFields.Items[i].FindControl("txtScale")).Enabled=true;
								break;
							default:
								((TextBox)dlFields.Items[i].FindControl("txtLength")).Enabled=false;
								((TextBox)dlFields.Items[i].FindControl("txtPrecision")).Enabled=false;
								((TextBox)dlFields.Items[i].FindControl("txtScale")).Enabled=false;
								break;
						}
						// Pushing i past Count ends the outer loop after the inner break, so only
						// the first item holding the sender is updated.
						i=dlFields.Items.Count+10;
						break;
					}
				}
			}
		}
		//--------------------------------------------------------------------------
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.dlFields.ItemCreated += new System.Web.UI.WebControls.DataListItemEventHandler(this.dlFields_ItemCreated);
			this.dlFields.ItemCommand += new System.Web.UI.WebControls.DataListCommandEventHandler(this.dlFields_ItemCommand);
			this.dlFields.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dlFields_ItemDataBound);
			this.ucEditFormat1.SettingComplete += new ucEditFormat.SettingCompleteEventHandler(this.ucEditFormat1_SettingComplete);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		//----------------------------------------------------------------------------
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Nothing is saved when the table name is empty.
			if(txtTableName.Text.Length > 0)
			{
				CDBTable cTable=new CDBTable();
				cTable.TableName=txtTableName.Text;
				cTable.TableLabel=txtTableLabel.Text;
				cTable.TableType=int.Parse(Request.QueryString["TableTypeID"]);
				cTable.TableOrder=int.Parse(txtOrder.Text);
				cTable.TableVisible=int.Parse(ddlVisible.SelectedValue);
				try
				{
					for(int i=0;i<dlFields.Items.Count;i++)
					{
						CDBField cField=new CDBField();
						TextBox txtColName=(TextBox)dlFields.Items[i].FindControl("txtColName");
						// Rows with no column name, including the untouched blank rows, add no
						// column.
						if(txtColName.Text.Length > 0)
						{
							DropDownList cboColProperty=(DropDownList)dlFields.Items[i].FindControl("cboColProperty");
							TextBox txtDisplayLabel=(TextBox)dlFields.Items[i].FindControl("txtDisplayLabel");
							DropDownList cboType=(DropDownList)dlFields.Items[i].FindControl("cboType");
							TextBox txtLength=(TextBox)dlFields.Items[i].FindControl("txtLength");
							TextBox txtPrecision=(TextBox)dlFields.Items[i].FindControl("txtPrecision");
							TextBox txtScale=(TextBox)dlFields.Items[i].FindControl("txtScale");
							CheckBox chkNull=(CheckBox)dlFields.Items[i].FindControl("chkNull");
							TextBox txtDefault=(TextBox)dlFields.Items[i].FindControl("txtDefault");
							CheckBox chkIdentity=(CheckBox)dlFields.Items[i].FindControl("chkIdentity");
							TextBox txtDisplayOrder=(TextBox)dlFields.Items[i].FindControl("txtDisplayOrder");
							TextBox txtDisplayWidth=(TextBox)dlFields.Items[i].FindControl("txtDisplayWidth");
							TextBox txtDisplayFormat=(TextBox)dlFields.Items[i].FindControl("txtDisplayFormat");
							LinkButton cbtnEditFormat=(LinkButton)dlFields.Items[i].FindControl("lbtnEditFormat");
							DropDownList cboColVisible=(DropDownList)dlFields.Items[i].FindControl("cboColVisible");

							cField.ColName=txtColName.Text;
							cField.DisplayLabel=txtDisplayLabel.Text;
							cField.ColProperty=int.Parse(cboColProperty.SelectedValue);
							cField.DataType=cboType.SelectedValue.ToUpper();
							// IDENTITY is added only when the upper-cased type name contains INT,
							// so "int" with the box checked becomes "INT IDENTITY". For other
							// types the identity checkbox is ignored.
							if(cField.DataType.IndexOf("INT") >= 0)
							{
								if(chkIdentity.Checked)
									cField.DataType=cField.DataType + " IDENTITY";
							}
							// Length must always parse. Precision and scale are set only when
							// their boxes are non-empty, and scale is trimmed first.
							cField.Length=int.Parse(txtLength.Text);
							if(txtPrecision.Text != string.Empty)
								cField.XPrec=int.Parse(txtPrecision.Text);
							if(txtScale.Text != string.Empty)
								cField.XScale=int.Parse(txtScale.Text.Trim());

							if(chkNull.Checked)
								cField.Nullable=1;
							else
								cField.Nullable=0;
							cField.ColDefault=txtDefault.Text;

							if(txtDisplayOrder.Text != string.Empty)
								cField.DisplayOrder=int.Parse(txtDisplayOrder.Text);
							
							if(txtDisplayWidth.Text != string.Empty)
								cField.DisplayWidth=int.Parse(txtDisplayWidth.Text);
							cField.DisplayFormat=txtDisplayFormat.Text;
							// The edit format is carried in the link's ToolTip, which
							// ucEditFormat1_SettingComplete fills.
							cField.EditFormat=cbtnEditFormat.ToolTip;
							cField.ColVisible=int.Parse(cboColVisible.SelectedValue);
							cTable.AddColumn(cField);
						}
					}
					// CreateTable is called only when at least one column was collected.
					if(cTable.columnList.Count >0)
					{
						if(cTable.CreateTable())
						{
							XPGrid.Public.TDataDictionary cDD=new XPGrid.Public.TDataDictionary();
							cDD.ClearSystemDictionary();
							// The registered script makes the parent page's MainFrame frame load
							// TableProperties for the new table, passing the typed name and label
							// in the query string.
							this.Page.RegisterClientScriptBlock("frameTargetSet","<SCRIPT language=JavaScript>\nparent.frames[\"MainFrame\"].location = 'TableProperties.aspx?Table=" + txtTableName.Text + "&tablelabel=" + txtTableLabel.Text + "';\n</SCRIPT>");
						}
						else
						{
							// When CreateTable returns false, the error shown is taken from
							// cTable.PException.
							Response.Write(MsgHandlers.DisplayError(cTable.PException));
							Response.End();
						}
					}
				}
				catch(Exception ex)
				{
					// Response.End above stops the request by this exception; its error is already written.
					if(!(ex is System.Threading.ThreadAbortException))
						Response.Write(MsgHandlers.DisplayError(ex));
				}
			}
		}
		//-------------DataList Control Events-----------------------------------
		private void dlFields_ItemCreated(object sender, DataListItemEventArgs e)
		{
			//--------绑定编辑列的数据类型----------
			foreach(Control oControl in e.Item.Controls)
			{
				// Matches on the DropDownList type name, compared without regard to case, and the
				// ID cboType. ItemCreated also runs when items are rebuilt on postback, so each
				// row's type list is queried again on every request.
				if(String.Compare(oControl.GetType().ToString(),"System.Web.UI.WebControls.DropDownList",true) == 0
				   && oControl.ID=="cboType")
				{
					((DropDownList)oControl).DataSource=GetDataTypes();
					((DropDownList)oControl).DataTextField="TypeLabel";
					((DropDownList)oControl).DataValueField="TypeName";
					((DropDownList)oControl).DataBind();
				}
			}
		}
		/// <summary>
		/// Any LinkButton command in a row opens the format editor. The row's current format and
		/// index must be set before InitControls is called.
		/// </summary>
		private void dlFields_ItemCommand(object source, DataListCommandEventArgs e)
		{
			//---------响应datalist中其他控件event--------------
			if(e.CommandSource.GetType().Name=="LinkButton")
			{
				LinkButton cbtnEditFormat=(LinkButton)e.Item.FindControl("lbtnEditFormat");
				dlFields.Visible=false;
				ucEditFormat1.Visible=true;
				ucEditFormat1.EditFormat=cbtnEditFormat.ToolTip;
				ucEditFormat1.CurrentItemIndex=e.Item.ItemIndex;
				ucEditFormat1.InitControls();
			}
		}
		/// <summary>
		/// Selects the type item whose displayed label equals the field's DataType, compared
		/// without regard to case. Blank rows have no DataType and keep the dropdown's default
		/// selection.
		/// </summary>
		private void dlFields_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			//-----------显示控件变量实数数值--------------------------
			CDBField oField = (CDBField)e.Item.DataItem;
			if(oField != null)
			{
				if(oField.DataType != null && oField.DataType !=  string.Empty)
				{
					DropDownList cboType=(DropDownList)e.Item.FindControl("cboType");
					for(int j=0;j < cboType.Items.Count;j++)
					{
						if(String.Compare(cboType.Items[j].Text,oField.DataType,true) == 0)
						{
							cboType.Items[j].Selected=true;
						}
						else
							cboType.Items[j].Selected=false;
					}
				}
			}
		}
		//------------------userControl 控件事件--------------------------------
		private void ucEditFormat1_SettingComplete()
		{
			// Shows the list again and stores the edited format in the tooltip of the row at
			// CurrentItemIndex, where btnSave_Click reads it.
			dlFields.Visible=true;
			ucEditFormat1.Visible=false;
			LinkButton cbtnEditFormat=(LinkButton)dlFields.Items[ucEditFormat1.CurrentItemIndex].FindControl("lbtnEditFormat");
			cbtnEditFormat.ToolTip=ucEditFormat1.EditFormat;
		}
		//-------------------End userControl 控件事件----------------------------
		//-------------End DataList Control Events-------------------------------
	}
}

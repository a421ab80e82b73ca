/*
 * Lets a user pick how a column is edited, and stores that choice as one format string in the
 * EditFormat property. The string is empty for a text box, or MEMO, PASSWORD,
 * CHECK(label|checked|unchecked), CODE(table|) or LOOK(table|valueField|textField|condition).
 * InitControls decodes the string into the radio list and the checkbox, code-table or lookup
 * inputs. The confirm button encodes those inputs back into the string. EditFormat and
 * CurrentItemIndex are kept in view state, so they survive postbacks. Confirm and cancel both
 * raise SettingComplete, which is how a listener learns the user is done.
 */
namespace XpGridFrame.Admin.EditDbStruct
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Collections;

	/// <summary>
	///		ucEditFormat 的摘要说明。
	/// </summary>
	public class ucEditFormat : System.Web.UI.UserControl
	{		
		#region 页面自动创建的控件
		/// <summary>
		/// rblEditFormatType 控件。
		/// </summary>
		/// <remarks>
		/// 自动生成的字段。
		/// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
		/// </remarks>
		protected System.Web.UI.WebControls.RadioButtonList rblEditFormatType;

		/// <summary>
		/// btnCancelEditFormat 控件。
		/// </summary>
		protected System.Web.UI.WebControls.Button btnCancelEditFormat;
		/// <summary>
		/// btnConfirmEditFormat 控件。
		/// </summary>
		protected System.Web.UI.WebControls.Button btnConfirmEditFormat;

		/// <summary>
		/// ddlLookupTableFieldText 控件。
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlLookupTableFieldText;

		/// <summary>
		/// ddlLookupTableFieldValue 控件。
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlLookupTableFieldValue;

		/// <summary>
		/// ddlLookupTableList 控件。
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlLookupTableList;

		/// <summary>
		/// pnlLookup 控件。
		/// </summary>
		protected System.Web.UI.WebControls.Panel pnlLookup;

		/// <summary>
		/// ddlCodeList 控件。
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlCodeList;

		/// <summary>
		/// pnlCode 控件。
		/// </summary>
		protected System.Web.UI.WebControls.Panel pnlCode;

		/// <summary>
		/// txtCbUNCheckValue 控件。
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtCbUNCheckValue;

		/// <summary>
		/// txtCbCheckValue 控件。
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtCbCheckValue;

		/// <summary>
		/// txtCBDisplaylabel 控件。
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtCBDisplaylabel;

		/// <summary>
		/// pnlCheckbox 控件。
		/// </summary>
		protected System.Web.UI.WebControls.Panel pnlCheckbox;

		/// <summary>
		/// txtLookCond 控件。
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtLookCond;
	
		#endregion
	
		#region 页面自动创建的属性

		/// <summary>
		/// EditFormat 属性
		/// </summary>
		public string EditFormat
		{
			get
			{
				// Returns null until a value is assigned. InitControls then throws at its first
				// IndexOf call, because only string.Empty reaches the text-box branch.
				return (string)ViewState["EditFormat_EditFormat"];
			}
			set
			{
				ViewState["EditFormat_EditFormat"] = value;
			}
		}

		/// <summary>
		/// CurrentItemIndex 属性
		/// </summary>
		public int CurrentItemIndex
		{
			get
			{
				// Unboxing throws if this is read before any value is stored, because a missing
				// view state entry is null.
				return (int)ViewState["CurrentItemIndex_EditFormat"];
			}
			set
			{
				ViewState["CurrentItemIndex_EditFormat"] = value;
			}
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region 页面EditFormat和TableName的处理事件
		/// <summary>
		/// Rebinds every list from the table catalogue and clears all text inputs before decoding
		/// EditFormat, so values from a previously edited column do not carry over. Tables of type
		/// id 2 fill the code list and type id 0 fill the lookup list. By default the first lookup
		/// table's columns fill both field lists.
		/// </summary>
		public void InitControls()
		{
			XPGrid.DBStruct.CDBTable tmpDBTable=new XPGrid.DBStruct.CDBTable();
			this.ddlCodeList.DataTextField="TableLabel";
			this.ddlCodeList.DataValueField="Tablename";
			this.ddlCodeList.DataSource=tmpDBTable.GetTablesByTypeID(2);
			this.ddlCodeList.DataBind();
			this.ddlLookupTableList.DataTextField="TableLabel";
			this.ddlLookupTableList.DataValueField="TableName";
			this.ddlLookupTableList.DataSource=tmpDBTable.GetTablesByTypeID(0);
			this.ddlLookupTableList.DataBind();
			// With no lookup tables, the two field lists are not rebound and keep whatever items
			// they already had.
			if(this.ddlLookupTableList.Items.Count>0)
			{
				ArrayList definedLookupColsArrayList=tmpDBTable.GetColumnsInfo(this.ddlLookupTableList.Items[0].Value);
				this.ddlLookupTableFieldText.DataTextField="DisplayLabel";
				this.ddlLookupTableFieldText.DataValueField="ColName";
				this.ddlLookupTableFieldText.DataSource=definedLookupColsArrayList;
				this.ddlLookupTableFieldText.DataBind();
				
				this.ddlLookupTableFieldValue.DataTextField="DisplayLabel";
				this.ddlLookupTableFieldValue.DataValueField="ColName";
				this.ddlLookupTableFieldValue.DataSource=definedLookupColsArrayList;
				this.ddlLookupTableFieldValue.DataBind();
			}
			this.txtLookCond.Text="";
			this.txtCBDisplaylabel.Text="";
			this.txtCbCheckValue.Text="";
			this.txtCbUNCheckValue.Text="";
		
			// Exact matches are tested before the prefix tests (IndexOf(...)==0). Because CHECK is
			// tested without its parenthesis, any string starting with CHECK is treated as a
			// checkbox. Radio indexes are 0 text, 1 checkbox, 2 memo, 3 code, 4 lookup and 5
			// password, matching btnConfirmEditFormat_Click. A string matching no form leaves the
			// radio selection as it was.
			if(this.EditFormat==string.Empty)
			{
				this.rblEditFormatType.SelectedIndex=0;
			}
			else if(this.EditFormat=="MEMO")
			{
				this.rblEditFormatType.SelectedIndex=2;
			}
			else if(this.EditFormat=="PASSWORD")
			{
				this.rblEditFormatType.SelectedIndex=5;
			}
			else if(this.EditFormat.IndexOf("CHECK")==0)
			{
				this.rblEditFormatType.SelectedIndex=1;
				// For example, CHECK(Active|1|0) gives label Active, checked 1 and unchecked 0.
				// The third part may be empty but the first two may not, so CHECK(|1|0) does not
				// match and the text boxes stay blank.
				string strRegex="CHECK\\(([^\\|]+)\\|([^\\|]+)\\|([^\\)]*)\\)";
				if(System.Text.RegularExpressions.Regex.IsMatch(this.EditFormat,strRegex,System.Text.RegularExpressions.RegexOptions.IgnoreCase))
				{
					System.Text.RegularExpressions.Match m=System.Text.RegularExpressions.Regex.Match(this.EditFormat,strRegex,System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			
					this.txtCBDisplaylabel.Text= m.Groups[1].Value;
					this.txtCbCheckValue.Text=m.Groups[2].Value;
					this.txtCbUNCheckValue.Text=m.Groups[3].Value;

				}
				
			}
			else if(this.EditFormat.IndexOf("CODE(")==0)
			{
				this.rblEditFormatType.SelectedIndex=3;
				// Only group 1, the table name, is used. CODE(Dept|), as written by the confirm
				// button, matches because the second group may repeat zero times.
				string strRegex="CODE\\(([^|]+)\\|([^|]+)*\\)";
				if(System.Text.RegularExpressions.Regex.IsMatch(this.EditFormat,strRegex,System.Text.RegularExpressions.RegexOptions.IgnoreCase))
				{
					System.Text.RegularExpressions.Match m=System.Text.RegularExpressions.Regex.Match(this.EditFormat,strRegex,System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					string codeTableName=m.Groups[1].Value;
					// A table name that is not in the list leaves the list's default selection.
					if(this.ddlCodeList.Items.FindByValue(codeTableName)!=null)
					{
						this.ddlCodeList.Items.FindByValue(codeTableName).Selected=true;
					}

				}	
		
			}
			else if(this.EditFormat.IndexOf("LOOK(")==0)
			{
				this.rblEditFormatType.SelectedIndex=4;
				// Groups are table, value field, text field and condition, and only the condition
				// may be empty. For example, LOOK(Dept|DeptId|DeptName|) restores Dept, DeptId and
				// DeptName with a blank condition.
				string strRegex="LOOK\\(([^|]+)\\|([^|]+)\\|([^|]+)\\|([^|]*)\\)";
				if(System.Text.RegularExpressions.Regex.IsMatch(this.EditFormat,strRegex,System.Text.RegularExpressions.RegexOptions.IgnoreCase))
				{
					System.Text.RegularExpressions.Match m=System.Text.RegularExpressions.Regex.Match(this.EditFormat,strRegex,System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					string lookTableName=m.Groups[1].Value;
					string valueFieldName=m.Groups[2].Value;
					string textFieldName=m.Groups[3].Value;
					string lookCondition=m.Groups[4].Value;
					this.txtLookCond.Text=lookCondition;
					// Both field lists are rebound to the stored table's columns before the stored
					// field names are selected. The default binding above used the first table's
					// columns, which may not contain those names.
					if(this.ddlLookupTableList.Items.FindByValue(lookTableName)!=null)
					{
						this.ddlLookupTableList.Items.FindByValue(lookTableName).Selected=true;

						//通过表名查找表中所有列
						ArrayList list=tmpDBTable.GetColumnsInfo(this.ddlLookupTableList.SelectedValue);

						//显示文本
						this.ddlLookupTableFieldText.DataTextField="DisplayLabel";
						this.ddlLookupTableFieldText.DataValueField="ColName";
						this.ddlLookupTableFieldText.DataSource=list;
						this.ddlLookupTableFieldText.DataBind();
				
						//显示值
						this.ddlLookupTableFieldValue.DataTextField="DisplayLabel";
						this.ddlLookupTableFieldValue.DataValueField="ColName";
						this.ddlLookupTableFieldValue.DataSource=list;
						this.ddlLookupTableFieldValue.DataBind();			


						if(this.ddlLookupTableFieldText.Items.FindByValue(textFieldName)!=null)
						{
							this.ddlLookupTableFieldText.Items.FindByValue(textFieldName).Selected=true;
						}

						if(this.ddlLookupTableFieldValue.Items.FindByValue(valueFieldName)!=null)
						{
							this.ddlLookupTableFieldValue.Items.FindByValue(valueFieldName).Selected=true;
						}

					}

				}	
			}

			// Text, memo and password have no extra inputs, so only the checkbox, code and lookup
			// types show a panel.
			this.pnlCheckbox.Visible=this.rblEditFormatType.SelectedIndex==1;
			this.pnlCode.Visible=this.rblEditFormatType.SelectedIndex==3;
			this.pnlLookup.Visible=this.rblEditFormatType.SelectedIndex==4;
		}
		#endregion

		#region 页面局部变量
		/// <summary>
		/// The event carries no data, so a listener reads EditFormat to get the result.
		/// </summary>
		public delegate void SettingCompleteEventHandler();
		//页面是否已完成各种设置

		public event SettingCompleteEventHandler SettingComplete;
		#endregion

		#region 代码页面初装载事件
		/// <summary>
		/// 激发 SettingComplete 事件
		/// </summary>
		protected virtual void OnSettingComplete()
		{
			if(this.SettingComplete!=null)
			{
				this.SettingComplete();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.rblEditFormatType.SelectedIndexChanged += new System.EventHandler(this.rblEditFormatType_SelectedIndexChanged);
			this.ddlLookupTableList.SelectedIndexChanged += new System.EventHandler(this.ddlLookupTableList_SelectedIndexChanged);
			this.btnConfirmEditFormat.Click += new System.EventHandler(this.btnConfirmEditFormat_Click);
			this.btnCancelEditFormat.Click += new System.EventHandler(this.btnCancelEditFormat_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 页面控件事件处理
		/// <summary>
		/// Encodes the inputs in the forms InitControls decodes. Text inputs are inserted exactly
		/// as typed, with no escaping of | or ).
		/// </summary>
		private void btnConfirmEditFormat_Click(object sender, System.EventArgs e)
		{
			//编辑框类型
			if(this.rblEditFormatType.SelectedIndex==0)//文本框
			{
				this.EditFormat="";
			}
			else if(this.rblEditFormatType.SelectedIndex==1)//复选框
			{
				// For example, label Active, checked 1 and unchecked 0 produce CHECK(Active|1|0).
				this.EditFormat=string.Format("CHECK({0}|{1}|{2})",this.txtCBDisplaylabel.Text,this.txtCbCheckValue.Text,this.txtCbUNCheckValue.Text);
			}
			else if(this.rblEditFormatType.SelectedIndex==2)//备注框
			{
				this.EditFormat="MEMO";
			}
			else if(this.rblEditFormatType.SelectedIndex==5)//密码框
			{
				this.EditFormat="PASSWORD";
			}
			else if(this.rblEditFormatType.SelectedIndex==3)//代码表
			{
				// The trailing | gives the form CODE(table|), which the decoder's pattern accepts.
				this.EditFormat=string.Format("CODE({0}|)",this.ddlCodeList.SelectedValue);
			}
			else if(this.rblEditFormatType.SelectedIndex==4)//查找表
			{
				//LOOK({TableName}|{ValueField}|{TExtField}|{strLook1})
				this.EditFormat=string.Format("LOOK({0}|{1}|{2}|{3})",this.ddlLookupTableList.SelectedValue,this.ddlLookupTableFieldValue.SelectedValue,this.ddlLookupTableFieldText.SelectedValue,this.txtLookCond.Text);

			}
			// Raised only after EditFormat has been assigned, so listeners see the new value.
			this.OnSettingComplete();
		}

		/// <summary>
		/// Uses the same index-to-panel rule as the end of InitControls. A new format type needs
		/// its panel handled in both places.
		/// </summary>
		private void rblEditFormatType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.pnlCheckbox.Visible=this.rblEditFormatType.SelectedIndex==1;
			this.pnlCode.Visible=this.rblEditFormatType.SelectedIndex==3;
			this.pnlLookup.Visible=this.rblEditFormatType.SelectedIndex==4;
		}

		/// <summary>
		/// Rebinds both field lists to the newly chosen table's columns, using the text and value
		/// field names set in InitControls. Any earlier field selection is lost.
		/// </summary>
		private void ddlLookupTableList_SelectedIndexChanged(object sender, System.EventArgs e)
		{

			if(this.ddlLookupTableList.Items.Count>0)
			{
				XPGrid.DBStruct.CDBTable tmpDBTable=new XPGrid.DBStruct.CDBTable();
				//通过表名查找表中所有列
				ArrayList list=tmpDBTable.GetColumnsInfo(this.ddlLookupTableList.SelectedValue);

				//显示文本
				this.ddlLookupTableFieldText.DataSource=list;
				this.ddlLookupTableFieldText.DataBind();
				
				//显示值
				this.ddlLookupTableFieldValue.DataSource=list;
				this.ddlLookupTableFieldValue.DataBind();			
			}
		}

		/// <summary>
		/// Leaves EditFormat unchanged but still raises SettingComplete, so the event alone does
		/// not tell cancel from confirm.
		/// </summary>
		private void btnCancelEditFormat_Click(object sender, System.EventArgs e)
		{
			this.OnSettingComplete();
		}
		#endregion
	}
}

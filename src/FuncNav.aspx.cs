/*
 * Builds a two-level sliding menu from the xpGrid_Functions table and registers it on the hosting
 * page as one client script block. Page_Load counts the top-level rows whose FuncParent is "00"
 * and derives the panel height from that count. It then calls CreateFirst, which returns the
 * JavaScript, the style classes and the opening mainboard div. For each top-level row it appends a
 * header cell and a body div holding that row's children, then closes mainboard and registers the
 * string. The outer reader on dBHandler stays open across the loop, so the child queries run
 * through dBHandler1; both readers and both handlers are closed in the finally block.
 */
namespace XpGridFrame
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;

	/// <summary>
	///		FuncNav 的摘要说明。
	/// </summary>
	public class FuncNav : System.Web.UI.UserControl
	{
		/// <summary>
		/// Held as fields so the finally block can close them. reader serves the top-level queries
		/// and reader1 the child queries.
		/// </summary>
		protected System.Data.IDataReader reader;
		protected System.Data.IDataReader reader1;
		public string UserID = "sa";

		/// <summary>
		/// Runs only on the first request, because it registers the menu script during that request
		/// alone.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Receives the top-level row count as text, which CreateFirst emits as the script's
			// objcount.
			string LabN ="";
			// lstep is the height of one collapsed header. It reaches CreateFirst in the LabHeight
			// slot and becomes the script's headHeight.
			string lstep="22";//每项菜单高度
			string MenuHeight="";//菜单板高度
			// Height of the one open item: its header plus its visible body. It reaches
			// CreateFirst in the MenuBodyHeight slot and becomes the script's bodyHeight.
			string LabHeight="322";//菜单项（有下层菜单）高度
			// Becomes the script's step: the pixels each item moves per animation tick.
			string MoveSpeed ="10";//菜单滚动速度
				
			// Colours are hex digits without '#'. CreateFirst adds the '#' where it writes them
			// into CSS.
			string GenColor="B5D7E7";//未选中菜单项颜色
			string GenSunColor="B5D7E7";//未选中菜单项亮线颜色
			string GenDarkColor="B5D7E7";//未选中菜单项阴线颜色
				
			string NowColor="20C1FF";//当前选中菜单项颜色
			string NowSunColor="B5D7E7"; //当前选中菜单项亮线颜色
			string NowDarkColor="B5D7E7"; //当前选中菜单项阴线颜色
				
			string MenuColor="eff7fe"; //菜单内容颜色
			string MenuSunColor="B5D7E7";//菜单内容亮线颜色
			string MenuDarkColor="B5D7E7";//菜单内容阴线颜色
			
			if (!IsPostBack)
			{
				// FuncParent value that marks top-level menu entries.
				string sFuncCode="00";
				// The script tag opened here is closed inside the text that CreateFirst returns.
				string htmlCode=" <script language='JavaScript'>";
				int LN;
				string SQLStr;
				int Lms = 0;
				SQLStr="select count(FuncCode) cou from "+" xpGrid_Functions where FuncParent='"+sFuncCode+"'";
				DBHandler.OleDBHandler dBHandler =new DBHandler.OleDBHandler();
				DBHandler.OleDBHandler dBHandler1= new DBHandler.OleDBHandler();
				// A missing or empty result takes the else branch and returns before any script is
				// registered. The finally block still closes the handlers.
				reader=dBHandler.ExecuteReader(SQLStr);
				try
				{
					if (reader != null && !reader.IsClosed && reader.Read())
					{
						// short.Parse throws OverflowException for a count above 32767.
						LN=short.Parse(reader["cou"].ToString());
						LabN= reader["cou"].ToString();
						// One open item plus a header for each of the others. For example, 5 rows
						// give 322 + 22*4 = 410. 0 rows give 300.
						Lms = short.Parse(LabHeight)+short.Parse(lstep)*(LN-1);
						MenuHeight=Lms.ToString();
						// Arguments are positional, so the callee's parameter names do not match
						// the values they receive.
						htmlCode+=CreateFirst(LabN,lstep,MenuHeight,LabHeight,MoveSpeed,GenColor,GenSunColor,GenDarkColor,NowColor,NowSunColor,NowDarkColor,MenuColor,MenuSunColor,MenuDarkColor);
						// Closed before the same handler runs the row query below.
						reader.Close();
					}
					else
						return;
					//构造头div
					int hei_pix=0;	 //实际撑起的高度
					int mloop;
					string FCode,FName;
					int CLN=0;
					string CFCode,CFName,CFUrl;
					int i=0;
					//构造头div
					SQLStr="select FuncCode,FuncName from "+" xpGrid_Functions where FuncParent='"+sFuncCode+"'";
					// Same filter as the count query, so the loop bound LN matches the number of
					// rows expected.
					reader=dBHandler.ExecuteReader(SQLStr);
					for (mloop=1;mloop<=LN;mloop++)
					{
						if (reader != null && !reader.IsClosed && reader.Read())
						{
							FCode =reader["FuncCode"].ToString();
							FName=reader["FuncName"].ToString();

							// Each item is absolutely positioned at hei_pix inside mainboard.
							// Later items get a higher z-index, so they cover the lower part of
							// earlier items. moveme recovers the number from the id:
							// "item3body".substr(4) gives "3body", which parses to 3.
							htmlCode+="<div id='item"+mloop+"body' style='position:absolute; left:0; top:"+hei_pix+"; width:120px; height:"+LabHeight+"px; z-index:"+(mloop+1)+"; overflow: hidden;'>";
							htmlCode+="<table width='100%' border='0' height='100%' cellpadding='2' cellspacing='0'>";
							htmlCode+="<tr>";
							// The header is 2px shorter than lstep, so 20px. The position
							// attribute is read by showme.
							htmlCode+="<td id='item"+mloop+"head' position='UP' height='"+(short.Parse(lstep)-2)+"' class=";
								
							// Item 1 starts with the open-header class, which matches
							// currentFolder=1 in the script.
							if(mloop==1)
								htmlCode+=" 'headtd2'";
							else
								htmlCode+="'headtd1'";
							// showme receives the body div through its id, the header cell and the
							// item number. Mouseout uses the number to restore the right class.
							htmlCode+=" onclick='showme(item"+mloop+"body,this,"+mloop+")'  onMouseOut='Mouseout("+mloop+",this)' onMouseOver='Mousein(this)'align='center'>";
							htmlCode+=FName;
							htmlCode+="</td>" ;
							htmlCode+="</tr>" ;
							htmlCode+="<tr>";
							htmlCode+="<td  class='bodytd' align='center' valign='top'   >";

							// Places the child list just below the 22px header inside the item
							// div.
							int lstop=22;//控制菜单项顶部距离
							//构造菜单内容div
							SQLStr="select count(FuncCode) cou from xpGrid_Functions where FuncParent='"+FCode.Replace("'","''")+"'";
							// The second handler is used because reader is still open on the
							// first.
							reader1 = dBHandler1.ExecuteReader(SQLStr);
							if(reader1 != null && !reader1.IsClosed && reader1.Read())
							{
								CLN =  short.Parse(reader1["cou"].ToString());
							}
							reader1.Close();
							// Reserves 44px per child. For example, 4 children give 176, which is
							// enough for SetArrows to show the down arrow (more than 150).
							int bodyHeight =CLN *44;
							//构造菜单项
							htmlCode+="<DIV id='menu"+mloop+"body' style='position:absolute;left:0;top:"+lstop+";width:120;height:"+bodyHeight+";z-index:"+mloop+";clip:rect(0 120 344 0);'>";
							SQLStr="select FuncCode,FuncName,FuncUrl  from xpGrid_Functions where FuncParent='"+FCode.Replace("'","''")+"'";
							reader1=dBHandler1.ExecuteReader( SQLStr);
							i=0;
							for(;i<CLN;i++)
							{
								if(reader1 != null && !reader1.IsClosed && reader1.Read())
								{
									CFCode =reader1["FuncCode"].ToString();
									CFName =reader1["FuncName"].ToString();
									CFUrl=reader1["FuncUrl"].ToString();
									// ItemSelected evaluates the link as script when it contains
									// "javascript". Otherwise it assigns the link to the location
									// of the frame named in targetFrame.
									htmlCode+=" <div id='fun"+i+" '  targetFrame='parent.mainFrame' link='"+CFUrl+"' onMouseDown='ItemClicked(this)' onMouseUp='ItemSelected(this)'  onMouseOver='OverItems(this)' onMouseOut='OutItems(this)' style='cursor:hand; height:32;width=32;clip:rect(0,32,32,0)'>";
									htmlCode+="\t<img src='Images/ip.gif'> ";
									htmlCode+="\t</div> ";
									htmlCode+="\t<div align='center' >";
									htmlCode+=" "+CFName+" ";
									htmlCode+="\t</div>";	
								}
							}
							// Closed before the next outer pass reuses reader1 for the next count
							// query.
							reader1.Close();
						}
						// Closes menu{n}body. The next two lines close the table and item{n}body.
						htmlCode+="</div>";
						htmlCode+="</td></tr></table>";	
						htmlCode+="</div>";		
						// Lays out item 1 open and the rest as stacked headers below it. The tops
						// are 0, 322, 344, 366 and so on, which match moveme's objbuttom
						// positions.
						if(mloop==1)
							hei_pix+=short.Parse(LabHeight);
						else
							hei_pix+=short.Parse(lstep);
					}
						
					// Closes the mainboard div that CreateFirst opens.
					htmlCode+="</div>";
					// ASP.NET emits a block only once per key, so a second registration under
					// "clientScript" on the same page is ignored.
					this.Page.RegisterClientScriptBlock("clientScript",htmlCode);
				}
				finally 
				{
					// Runs on the early return as well. Readers are closed before their handlers.
					if (reader != null)
						reader.Close();
					if (reader1 != null)
						reader1.Close();
					dBHandler.Close();
					dBHandler1.Close();
				}
			}
		}

		private void CreateMenu(DataView dvView)
		{
		}
		
		/// <summary>
		/// Returns the script body with its closing tag, the header and body CSS classes, the
		/// opening mainboard div and the two scroll-arrow images. Page_Load passes the per-header
		/// height as LabHeight and the open-item height as MenuBodyHeight.
		/// </summary>
		private string CreateFirst(string LabN,string LabHeight,string MenuHeight,string MenuBodyHeight,string MoveSpeed,string GenColor,string GenSunColor,string GenDarkColor,string NowColor,string NowSunColor,string NowDarkColor,string MenuColor,string MenuSunColor,string MenuDarkColor)
		{
			string s= " ";
			s+= " totalheight = parseInt("+MenuHeight+");";//菜单面板的高度
			s+= " var headHeight = "+LabHeight+";";//每一个头的高度
			s+= "var bodyHeight = "+MenuBodyHeight+";";//菜单内容高度
			s+= "var objcount = "+LabN+";";//菜单数量
			// moving blocks showme while an item animation is running. step is the pixel increment
			// per tick.
			s+= "var step = "+MoveSpeed+";var moving = false;";
			
			////////////////////
			// 初始化变量
			////////////////////
			s+="var OB_Top=0;";
			s+="var OB_Left=0;";
			s+="var OB_Margin=10;";
			s+="var OB_Width=120;";
			s+="var OB_Height=400;";
			s+="var OB_SlideSpeed=1.5;  ";
			s+="var OB_BackgroundColor='BACKGROUND';";
			s+="var  OB_BorderWidth=3;  ";
			s+="var OB_BorderStyle=\"ridge\";\t ";
			s+="var OB_BorderColor=\"#00A6E7\"  ;";
			s+="var OB_ItemsSpacing=25;\t\t";
			s+="var OB_IconsWidth=32;\t";
			s+="var OB_IconsHeight=32;\t\t";
			s+="var OB_ButtonFontFamily='arial';";
			s+="var OB_ButtonFontSize=9;\t";
			s+="var OB_ButtonFontColor='black';\t";
			s+="var OB_ButtonHeight=25;\t\t";
			s+="var OB_LabelFontFamily='arial';\t";
			s+="var OB_LabelFontSize=9;\t\t";
			s+="var OB_LabelFontColor='white';";
			s+="var OB_LabelMargin=3;\t\t\t";
			s+="var OB_UpArrow='Images/arrowup.gif';\t";
			s+="var OB_DownArrow='Images/arrowdown.gif';";
			s+="var OB_ArrowWidth=15;\t\t";
			s+="var OB_ArrowHeight=15;\t\t\t";
			// Number of the open item. showme updates it and SetArrows reads it.
			s+="var currentFolder=1\t;\t\t";
			s+="function Start() ";
			s+="{    ";
			s+="if(!this.started)";
			s+="\t{\t\t";
			s+="\t\tthis.SetArrows();";
			s+="\t}";
			s+="}  ";
			s+="function SetArrows()  ";
			s+="{  ";
			// 22 here is the header height. For currentFolder 2 the up arrow sits at 49px.
			s+="\tdocument.all[\"OB_SlideUp\"].style.pixelTop=parseInt(this.currentFolder)*22+5; ";
			s+="\tdocument.all[\"OB_SlideUp\"].style.pixelLeft=120-document.all[\"OB_SlideUp\"].width-10;   ";  
			// Places the down arrow near the bottom of the open body. With currentFolder 1 and
			// 322: 22 + 322 - 15 - 30 = 299.
			s+="\tdocument.all[\"OB_SlideDown\"].style.pixelTop=parseInt(this.currentFolder)*22+"+MenuBodyHeight+"-document.all[\"OB_SlideDown\"].height-30;  ";
			s+="\tdocument.all[\"OB_SlideDown\"].style.pixelLeft=120-document.all[\"OB_SlideDown\"].width-10;  ";
			s+="\tvar folder=document.all[\"menu\"+this.currentFolder+\"body\"].style;  ";
			s+="\tvar startTop=parseInt(this.currentFolder)*22;  ";
			// Since startTop is currentFolder*22, this test reduces to folder.top < 0, meaning the
			// list has been scrolled up.
			s+="\tif(parseInt(folder.top)+22*parseInt(this.currentFolder)<parseInt(startTop))  ";
			s+="\t\tdocument.all[\"OB_SlideUp\"].style.visibility=\"visible\"; ";
			s+="\telse\t";
			s+="\t\tdocument.all[\"OB_SlideUp\"].style.visibility=\"hidden\";  ";
			// Shows the down arrow while more than 150px of the list lies below the start
			// position.
			s+="\tif(folder.pixelHeight-(parseInt(startTop)-parseInt(folder.top))>150 ) ";
			s+="\t\tdocument.all[\"OB_SlideDown\"].style.visibility=\"visible\";  ";
			s+="\telse\t";
			s+="\t\tdocument.all[\"OB_SlideDown\"].style.visibility=\"hidden\";  ";
			s+=" }";
			s+="\tfunction ArrowClicked(arrow)\t";
			s+="{";
			s+="\tif(this.sliding)";
			s+="\t\treturn;\t\t";
			s+="\tarrow.style.border='1 inset #ffffff';  ";
			s+="}";
			s+=" function ArrowSelected(arrow) ";
			s+=" { ";
			s+=" \tif(this.sliding) ";
			s+=" \treturn;\t";
			s+=" \tarrow.style.border='0 none black'; ";
			s+=" \tthis.SlideItems(arrow.id=='OB_SlideUp'); ";
			s+=" }  ";
			s+=" function OverArrow(arrow)  ";
			s+="{ ";
			s+="\tif(this.sliding)  ";
			s+="   return;\t\t ";
			s+=" arrow.style.border='1 outset #ffffff';";
			s+="} ";
			s+=" function OutArrow(arrow) ";
			s+=" { ";
			s+=" \tif(this.sliding) ";
			s+=" \t\treturn;\t\t";
			s+=" \tarrow.style.border='0 none black'; ";
			s+=" }   ";
			s+=" function HideArrows() ";
			s+=" {  ";
			s+=" \tdocument.all[\"OB_SlideUp\"].style.visibility=\"hidden\";  ";
			s+=" \tdocument.all[\"OB_SlideDown\"].style.visibility=\"hidden\";  ";
			s+=" }   ";
			s+=" function SlideItems(up)  ";
			s+=" {   ";
			s+="  this.sliding=true;   ";
			s+="  this.slideCount=Math.floor(6.9);  ";
			// The up arrow adds 45, which moves the list down to reveal earlier entries. The down
			// arrow subtracts 45.
			s+=" up ? this.SlideItemsAction(45) : this.SlideItemsAction(-45);  ";
			s+=" }  ";
			s+=" function SlideItemsAction(value)   ";
			s+=" {   ";
			s+="  document.all[\"menu\"+this.currentFolder+\"body\"].style.pixelTop+=value;  ";
			// Captures the four pixel numbers of a style.clip string of the form rect(Npx Npx Npx
			// Npx).
			s+="  filter = /rect\\((\\d*)px (\\d*)px (\\d*)px (\\d*)px\\)/;  ";
			s+=" var clipString=document.all[\"menu\"+this.currentFolder+\"body\"].style.clip;  ";
			s+=" var clip=clipString.match(filter);  ";
			// Top and bottom of the clip move opposite to the div, so the visible window stays
			// fixed while the content shifts.
			s+=" this.ClipFolder(this.currentFolder,(parseInt(clip[1])-value),parseInt(clip[2]),(parseInt(clip[3])-value),parseInt(clip[4]));  ";
			s+="  this.slideCount--;  ";
			// Each click moves one step. Then the arrows are re-evaluated against the new
			// position.
			s+=" \tthis.sliding=false;   ";
			s+=" \tthis.SetArrows();   ";
			s+=" }    ";
			s+="  function ClipFolder(folder,top,right,bottom,left)  ";
			s+=" {  ";
			s+=" document.all[\"menu\"+folder+\"body\"].style.clip=clip='rect('+top+' '+right+' '+bottom+' '+left+')';";
			s+=" }  ";
			s+=" function Mousein(obj) ";
			s+="  { obj.className='headtd3'; ";
			s+=" } ";
			s+=" function Mouseout(item,obj) ";
			s+="  {   ";
			// Keeps the open item's header styled as open after the pointer leaves.
			s+="    if(item==this.currentFolder) ";
			s+=" \t   obj.className='headtd2';";
			s+=" \t else";
			s+=" obj.className='headtd1';} ";
			s+=" function OutItems(item) ";
			s+="  {   ";
			s+=" if(this.sliding)  ";
			s+=" return;\t";
			s+=" \titem.style.border='0 none black'; ";
			s+=" } ";
			s+=" function OverItems(item) ";
			s+=" \t{  ";
			s+=" \tif(this.sliding)";
			s+=" \t\treturn;\t\t";
			s+=" \titem.style.border='1 outset #ffffff';";
			s+=" }";
			s+=" function ItemSelected(item) ";
			s+="{ ";
			s+="if(this.sliding) ";
			s+="\treturn;\t\t";
			s+="item.style.border='1 outset #ffffff';";
			s+=" if(item.link.indexOf('javascript')!=-1)";
			s+="\t\teval(item.link);  ";
			s+="else ";
			s+="\t\teval(item.targetFrame+\".location='\"+item.link+\"'\"); ";
			s+=" }  ";
			s+="\tfunction ItemClicked(item)";
			s+="\t{\t\t\t";
			s+="\t\tif(this.sliding)";
			s+="\t\t\treturn;\t\t";
			s+="\t\titem.style.border='2 inset #ffffff';";
			s+="\t}   ";
			// Ignores clicks during an animation and on the item already open. It resets every
			// header cell whose class starts with headtd, marks the clicked one open, then
			// animates through moveme.
			s+="  function showme(obj1, obj2,k)";
			s+=" { ";
			s+="  if (moving)";
			s+="  return;";
			s+="if(k==this.currentFolder)   ";
			s+=" return;  ";
			s+="this.currentFolder=k;\t";
			s+="\tmoving = true;";
			s+="  for(i=0;i<document.all.tags('td').length;i++)";
			s+="  if (document.all.tags('td')[i].className.indexOf('headtd') == 0)";
			s+="  document.all.tags('td')[i].className = 'headtd1';";
			s+="  obj2.className = 'headtd2';";
			s+=" this.slideCount="+MenuBodyHeight+";";
			s+=" this.slideStep=1;  ";
			s+=" this.countStep=0;  ";
			s+="  this.HideArrows();  ";
			s+=" \t\tthis.SetArrows();   ";
			s+="  moveme(obj1);";
			s+="  this.SlideFolders(k,document.all[\"item\"+k+\"head\"].position==\"DOWN\"); ";
			s+="  } ";
			s+=" function SlideFolders(folder,down)  ";
			s+=" {  ";
			s+=" \t\tthis.currentFolder=folder;\t ";
			s+=" \t\tthis.SetArrows();   ";
			s+=" \t\tthis.sliding=false;\t\t ";
			s+=" } ";
			s+="  function moveme(obj)";
			s+="  {";
			// The id "item3body" yields 3.
			s+=" \tidnumber = parseInt(obj.id.substr(4));";   //选择菜单的基数
			// Top of this item when it sits in the upper stack. Item 3 gives 22*2 = 44.
			s+=" \tobjtop = headHeight * (idnumber - 1);";     //选择菜单的头距离最顶端的距离
			// Top of this item when an earlier item is open above it. Item 3 gives 322 + 22 = 344.
			s+=" \tobjbuttom = bodyHeight + headHeight * (idnumber - 2);";   //选择菜单的顶端移动到什么地方的时候停止
			s+=" \tcurrenttop = parseInt(obj.style.top);";
			// The clicked item is in the lower stack. Items 1 up to it move up to their stacked
			// tops. Only the clicked item's call passes false for ismove, which is the value
			// moving takes when that animation ends.
			s+=" \tif (currenttop >= objbuttom)";
			s+=" \t{ ";
			s+=" \t\tcountid = 1;";
			s+=" \t\tfor(i=0;i<document.all.tags('div').length;i++)";
			s+=" \t\tif (document.all.tags('div')[i].id == 'item'+countid+'body')";
			s+=" \t\t{";
			s+=" \t\t\tobj = document.all.tags('div')[i];";
			s+=" \t\t\tobjtop = headHeight * (countid - 1); ";
			s+=" \t\t\t\tif (countid == idnumber)\t";
			s+=" \t\t\t\t{\t\t";
			s+=" \t\t\t\tmoveup(obj,objtop,false);";
			s+=" \t\t\t\t\tbreak;\t";
			s+=" \t\t\t\t}\t";
			s+=" \t\t\telse\t";
			s+=" {  ";
			s+=" \t\t\t\t\tmoveup(obj,objtop,true);  ";
			s+=" } ";
			s+=" \t\t\t\tcountid++;\t\t";
			s+=" \t\t\t}\t\t";
			s+=" \t}\t\t";
			// The clicked item is in the upper stack and is not the last one. Items from the last
			// down to the one after it move down. For example, with 5 items and 3 open, clicking 2
			// moves item 3 to 344.
			s+=" \telse if ((currenttop <= objtop) && (idnumber < objcount))  ";
			s+=" \t{\t\t\t\t";
			s+=" \t\tidnumber++;\t\t\t\t\t";
			s+=" \t\tcountid = objcount;\t\t\t";
			s+=" \t\tfor(i=document.all.tags('div').length-1;i>=0;i--)\t\t";
			s+=" \t\t\tif (document.all.tags('div')[i].id == 'item'+countid+'body')\t\t";
			s+=" \t\t{\t\t\t";
			s+=" \t\t\t\tobj = document.all.tags('div')[i];\t\t";
			s+=" \t\t\t\tobjbuttom = bodyHeight + headHeight * (countid - 2);\t\t";
			s+=" \t\t\t\tif (countid == idnumber)\t\t\t";
			s+="\t\t\t{\t\t";
			s+=" \t\t\t\t\tmovedown(obj,objbuttom,false);\t\t\t";
			s+=" \t\t\t\t\tbreak;\t\t\t\t\t\t\t\t";
			s+=" \t\t\t\t}\t\t\t\t";
			s+=" \t\t\t\telse\t\t\t\t";
			s+=" \t\t\t\t\tmovedown(obj,objbuttom,true);\t\t";
			s+=" \t\t\t\tcountid--;\t\t";
			s+=" \t\t\t}\t\t\t\t\t";
			s+=" \t}\t\t\t\t";
			s+=" }\t\t\t\t\t";
			s+="  function moveup(obj,objtop,ismove)\t";
			s+=" {\t";
			s+=" \tcurrenttop = parseInt(obj.style.top);\t\t";
			s+="\tcurrentpixelTop=parseInt(obj.style.pixelTop) ;";
			s+=" \tif (currenttop > objtop)\t\t";
			s+=" \t{\t\t\t\t";
			s+="\tobj.style.top = currenttop - step;\t\t";
			s+="\tobj.style.pixelTop=currentpixelTop -step ;";
			// The string timer rebuilds the call from obj.id, so the element must be reachable by
			// its id as a global name.
			s+=" \t\tsetTimeout('moveup('+obj.id+','+objtop+','+ismove+')',1);";
			s+=" \t\treturn;\t\t\t";
			s+=" \t}\t\t";
			// Reached only when the target is met. This sets moving to the caller's ismove value.
			s+=" \tmoving = ismove;  ";
			s+=" }\t\t\t";
			s+=" function movedown(obj,objbuttom,ismove)";
			s+=" {\t\t\t";
			s+=" \tcurrenttop = parseInt(obj.style.top);";
			s+="\tcurrentpixelTop=parseInt(obj.style.pixelTop) ;";
			s+=" if (currenttop < objbuttom)";
			s+=" \t{\t\t\t\t\t\t\t\t\t\t\t\t";
			s+=" \t\tobj.style.top = currenttop + step;\t\t\t";
			s+="\t  obj.style.pixelTop=currentpixelTop +step ;";
			s+=" \t\tsetTimeout('movedown('+obj.id+','+objbuttom+','+ismove+')',1)\t;\t";
			s+=" \t\treturn;\t\t\t";
			s+=" \t}\t\t\t\t\t";
			s+=" \tmoving = ismove;   ";
			s+=" }\t\t\t";
			// Closes the script tag that Page_Load opened.
			s+="   \t</script>";
			s+="<style type='text/css'>";
			// headtd3 is hover, headtd2 is the open header and headtd1 is a closed header.
			s+=".headtd3 {   background-image: url(Images\\head3.gif); cursor: hand;   font-size: 9pt }";
			s+=".headtd2 {   background-image: url(Images\\head2.gif); cursor: hand;   font-size: 9pt }";
			s+=".headtd1 {    background-image: url(Images\\head1.gif);cursor: hand;  font-size: 9pt }";
			
			s+=".bodytd  {  background: #"+MenuColor+"; border: 0px outset; border-color: #"+MenuSunColor+" #"+MenuDarkColor+" #"+MenuDarkColor+" #"+MenuSunColor+"; font-size: 9pt}</style>";
			// Opened here and closed in Page_Load after the item loop. overflow:hidden cuts off
			// items pushed below MenuHeight.
			s+="<div id='mainboard' style='position:absolute; left:2px; top:2px; width:120px; height:"+MenuHeight+"px; z-index:1; overflow: hidden;clip:rect(0,120,1800,0); background: #"+MenuColor+";'> ";
			// Both arrows start hidden at 0,0. SetArrows positions them and sets their visibility.
			s+=" <img  id='OB_SlideUp' height='15' width='15' src='Images/arrowup.gif' style='position:absolute;top:0;left:0;cursor:hand;visibility:hidden;z-index:500' onMouseUp='ArrowSelected(this)' onMouseDown='ArrowClicked(this)' onMouseOver='OverArrow(this)' onMouseOut='OutArrow(this)'>";
			s+=" <img   id='OB_SlideDown' height='15' width='15' src='Images/arrowdown.gif' style='position:absolute;top:0;left:0;cursor:hand;visibility:hidden;z-index:500' onMouseUp='ArrowSelected(this)' onMouseDown='ArrowClicked(this)' onMouseOver='OverArrow(this)' onMouseOut='OutArrow(this)'>";

			return s;
		}
		#region Web 窗体设计器生成的代码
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}

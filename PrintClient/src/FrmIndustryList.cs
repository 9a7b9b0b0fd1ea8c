/*
 * Shows a two-level tree of industry categories and a list of template thumbnails, and sends the
 * template the user double-clicks to the main browser page. On load the category tree is built
 * from a comma-separated category file for the current language; when online, that file is first
 * rewritten from the server, but only if it already exists. Clicking a category either fetches its
 * templates and thumbnails into a per-category folder and a `.bft` data file (online) or reuses
 * the existing file (offline), then fills the list. The search box does the same through a shared
 * `all.bft`, filtering it locally when offline. Hover and double-click both index into
 * `IndustryDataDt` by list position, so every step that fills the list also replaces that table
 * with rows in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using QuameVex;
using JCUtils.CefGlue;
using JCUtils.CefGlue.WindowsForms;
using PrintClient.Utils;
using PrintClient.WaitControlEx;

namespace PrintClient
{
    public partial class FrmIndustryList : Form
    {
        #region delegates & events
        /// <summary>
        /// Carries the same template fields that the double-click handler reads from a data row:
        /// file path, name, width, height, rotation, cable direction and length, label type and
        /// machine name.
        /// </summary>
        public delegate void TransfDelegate(string filePath, string templateName, double width, double height, double rotate, int cable_direction, double cable_length, int lableType, string machine_name);

        /// <summary>
        /// Same fields as `TransfDelegate`, plus the browser that should receive them.
        /// </summary>
        public delegate void TransfJSDelegate(CefWebBrowser cefBrowser, string filePath, string templateName, double width, double height, double rotate, int cable_direction, double cable_length, int lableType, string machine_name);

        public event TransfDelegate TransfEvent;

        public event TransfJSDelegate TransfJSEvent;
        #endregion

        #region private fields & props
        /// <summary>
        /// Set only by the constructor that takes a browser. The double-click handler sends its
        /// script through `GlobalDef.cefWebBrowser`, not through this field.
        /// </summary>
        private CefWebBrowser browser;

        /// <summary>
        /// The template list's hover details, one tool tip for the life of the form.
        /// </summary>
        private ToolTip toolTip = new ToolTip();

        /// <summary>
        /// 版本
        /// </summary>
        private string TemplateFolderName = "Template";

        /// <summary>
        /// 当前语言
        /// </summary>
        private string GlobalLanguage { set; get; }
        /// <summary>
        /// 行业模板列表数据源
        /// </summary>
        private DataTable IndustryDataDt { set; get; }
        /// <summary>
        /// 模板
        /// </summary>
        private List<TemplateList> TemplateList { set; get; }
        /// <summary>
        /// 搜索数据源
        /// </summary>
        private DataTable SearchDt { set; get; }
        #endregion

        #region ctor
        /// <summary>
        /// Used when the tree should paint its own selection highlight through
        /// `IndustryListTreeView_DrawNode`.
        /// </summary>
        public FrmIndustryList()
        {
            InitializeComponent();

            // Keeps the selected category highlighted while focus is on the template list or the
            // search box.
            IndustryListTreeView.HideSelection = false;
            // With `OwnerDrawText`, only the node text goes through the `DrawNode` handler. Lines,
            // icons and expand buttons are still drawn by the control.
            IndustryListTreeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
            IndustryListTreeView.DrawNode += IndustryListTreeView_DrawNode;
        }

        /// <summary>
        /// This constructor leaves `DrawMode` at its default, so the tree draws itself and
        /// `DrawNode` is not raised.
        /// </summary>
        public FrmIndustryList(CefWebBrowser cefBrowser)
        {
            InitializeComponent();
            browser = cefBrowser;
        }
        #endregion

        #region event
        private void FrmIndustryList_Load(object sender, EventArgs e)
        {
            // Short language code sent to the category service. It stays "ch" unless the default
            // language is English.
            string lang = "ch";
            // Applies the current language's texts to this form's controls before any data is
            // loaded.
            MultiLanguage.LoadLanguage(this);

            string _language = MultiLanguage.GetDefaultLanguage();

            // In English mode, both the template root folder and the language code switch. Every
            // template path built later starts from `TemplateFolderName`.
            if ("English".Equals(_language))
            {
                TemplateFolderName = "Template_EN";
                lang = "en";
            }

            GlobalLanguage = _language;

            // The cache refresh below runs only with a connection. Offline, the tree is built from
            // whatever category file is already on disk.
            bool connectedState = InternetHelper.IsConnectedInternet();
            if (connectedState)
            {
                // Returns top-level categories, each with its child list. Only these two levels
                // are written to the cache file.
                List<CategoryList> CategoryList = IndustryCategoryManager.Instance.GetAllCat(lang);
                StringBuilder catSb = new StringBuilder();
                foreach (CategoryList item in CategoryList)
                {
                    // One line per category in the form "id,name,level", parents first, each
                    // followed by its own children.
                    catSb.Append(item.id).Append(",").Append(item.name).Append(",").Append(item.level).AppendLine();

                    foreach (CategoryList child in item.CategoryLists)
                    {
                        catSb.Append(child.id).Append(",").Append(child.name).Append(",").Append(child.level).AppendLine();
                    }
                }
                // The English and the default language each keep a separate cache file under the
                // application directory.
                string cache_industry_cat = AppDomain.CurrentDomain.BaseDirectory + ("English".Equals(_language) ? PrintClient.Utils.FileTools.FileEnPath : PrintClient.Utils.FileTools.FilePath);

                // The cache is replaced only when a file is already there. If it is missing, this
                // step creates nothing and the tree is built from whatever `GetFileDataByLang`
                // returns.
                if (File.Exists(cache_industry_cat))
                {
                    File.Delete(cache_industry_cat);
                    // Waits 100 ms after the delete and before the file is recreated at the same
                    // path.
                    Thread.Sleep(100);
                    CreateFile(cache_industry_cat, catSb);
                }
            }

            // Reads the category lines for the current language, then splits them on commas into a
            // table whose columns are named column0, column1, column2 and so on.
            string[] arr = PrintClient.Utils.FileTools.GetFileDataByLang(_language);
            var dt = PrintClient.Utils.FileTools.ParamToDataTable(arr, ",");
            // Rows whose column2 is "0" become root nodes. Each node is keyed by column0 and
            // labelled by column1. A node's column0 value is then matched against column2 to find
            // its children. For example, row "12,Food,0" gives a root keyed "12", and row
            // "1201,Drinks,12" becomes its child.
            AddNodes(IndustryListTreeView.Nodes, dt, "0", "column2", 0, 0, 1);

            IndustryListTreeView.ExpandAll();
            // Assumes the category data gave at least one root. If the tree is empty, `Nodes[0]`
            // throws.
            IndustryListTreeView.SelectedNode = IndustryListTreeView.Nodes[0];
            IndustryListTreeView.Focus();
        }
        /// <summary>
        /// 模板列表行业分类节点单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IndustryListTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Root nodes are industries and only group categories. Templates are loaded only when
            // a child (category) node is clicked.
            if (e.Node.Parent == null)
            {
                return;
            }
            try
            {
                //把原来的图片清空
                imageListIndustry.Images.Clear();
                // Images and items are cleared together, so a new image's index and a new item's
                // index both start again at 0.
                listViewIndustry.Items.Clear();

                // Any language other than the two checked below falls back to "ch".
                string language = "ch";

                //这里得到的值就是一开始选的版本  
                if ("ChineseSimplified".Equals(GlobalLanguage))
                {
                    language = "ch";
                }
                else if ("English".Equals(GlobalLanguage))
                {
                    language = "en";
                }

                // Takes two actions: the first gathers data into `IndustryDataDt`, and the second
                // builds the list from it.
                AsyncWaitHelper.AsyncWaitDo(this, () =>
                {
                    string templateFileFolderPath = string.Empty;
                    string templateDataFilePath = string.Empty;
                    List<TemplateList> industryTemplateList = new List<TemplateList>();

                    TreeNode tn = e.Node;
                    // The parent node's key is the industry id and the clicked node's key is the
                    // category key. `ActionIndustryData` turns both into a folder path.
                    string parentKey = tn.Parent.Name;
                    string childKey = tn.Name;
                    // Fills the folder path and `.bft` path. When online, it also fetches and
                    // downloads the category's templates and rewrites that `.bft` file.
                    ActionIndustryData(parentKey, childKey, language, ref templateFileFolderPath, ref templateDataFilePath, ref industryTemplateList);

                    // An empty list means the client is offline or the server has nothing new. The
                    // existing local `.bft` file is then used if it is present.
                    if (industryTemplateList == null || industryTemplateList.Count == 0)
                    {
                        if (!File.Exists(templateDataFilePath) || templateDataFilePath.Length == 0)
                        {
                            // With `IndustryDataDt` null, the display step adds no items, so the
                            // list stays empty after the clear above.
                            IndustryDataDt = null;
                            MessageBox.Show(MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "抱歉，暂无模板！"),
                               MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "提示"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                    }

                    // The `.bft` lines are the comma-separated template records written by
                    // `DownLoadTemplateDataByNodeClick`.
                    string[] arr = PrintClient.Utils.FileTools.GetFileData(templateDataFilePath);
                    DataTable dataTable = PrintClient.Utils.FileTools.FileToDataTable(arr, ",");

                    //过滤私有模板
                    DataTable _temp = dataTable.Copy();
                    // `Clone` copies only the columns, so `newDatatable` starts empty and receives
                    // only the rows imported below.
                    DataTable newDatatable = dataTable.Clone();
                    DataRow row = newDatatable.NewRow();
                    // Keeps only templates with `is_private` equal to 0. Private rows never reach
                    // the list, the tooltip or the double-click.
                    DataRow[] rows = _temp.Select(" is_private = 0");
                    for (int i = 0; i < rows.Count(); i++)
                    {
                        row = rows[i];
                        newDatatable.ImportRow(row);
                    }
                    // The row order of this table is the order in which list items are created
                    // below. Hover and double-click depend on that order.
                    IndustryDataDt = newDatatable;
                }, () =>
                {
                    // Combining with an empty string leaves the base directory unchanged.
                    string strBaseDir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "");

                    if (IndustryDataDt != null)
                    {
                        int imageIndex = 0;
                        for (int i = 0; i < IndustryDataDt.Rows.Count; i++)
                        {
                            // `localPath` is stored relative to the application directory, as
                            // written by `DownLoadTemplateDataByNodeClick`, for example
                            // "Template\industry\3\12\45_x.png".
                            if (File.Exists(strBaseDir + "\\" + IndustryDataDt.Rows[i]["localPath"].ToString()))
                            {
                                // Backslashes are converted to the platform separator before the
                                // image is loaded.
                                imageListIndustry.Images.Add(Image.FromFile((strBaseDir + "\\" + IndustryDataDt.Rows[i]["localPath"].ToString()).Replace('\\', Path.DirectorySeparatorChar)));
                                listViewIndustry.Items.Add(IndustryDataDt.Rows[i]["templateName"].ToString());
                                // Every row adds exactly one image and one item in either branch,
                                // so row i, item i and image i always line up. The hover handler
                                // reads rows through `ImageIndex` because of this.
                                listViewIndustry.Items[imageIndex].ImageIndex = imageIndex;
                                listViewIndustry.Items[imageIndex].Tag = "";
                                imageIndex = imageIndex + 1;
                            }
                            else
                            {
                                // A template without a downloaded thumbnail gets the shared
                                // "no.png" from the application directory, so it still takes up
                                // its slot in the index.
                                imageListIndustry.Images.Add(Image.FromFile((strBaseDir + "\\no.png").Replace('\\', Path.DirectorySeparatorChar)));
                                listViewIndustry.Items.Add(IndustryDataDt.Rows[i]["templateName"].ToString());
                                listViewIndustry.Items[imageIndex].ImageIndex = imageIndex;
                                listViewIndustry.Items[imageIndex].Tag = "";
                                imageIndex = imageIndex + 1;
                            }
                        }
                    }
                }
                    );
            }
            catch (Exception ex)
            {
                // Only the method name and the exception message are logged. The stack trace is
                // not kept.
                LogInfoManager.Log(string.Format("[{0}]:{1}", MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }

        private void IndustryListTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // If default drawing was already requested for this node, nothing else is painted.
            if (e.DrawDefault) return;
            if ((e.State & TreeNodeStates.Selected) != 0)
            {
                // A selected node is painted as a gray box with white text across the node's
                // bounds, whether or not the tree has focus.
                e.Graphics.FillRectangle(Brushes.Gray, e.Node.Bounds);
                Font nodeFont = e.Node.NodeFont;
                // A node without its own font uses the tree's font, here 12pt.
                if (nodeFont == null) nodeFont = ((TreeView)sender).Font;
                // The text rectangle is widened by 2 pixels on each side.
                e.Graphics.DrawString(e.Node.Text, nodeFont, Brushes.White, Rectangle.Inflate(e.Bounds, 2, 0));
            }
            else
            {
                // Unselected nodes are handed back to the system to draw normally.
                e.DrawDefault = true;
            }
            if ((e.State & TreeNodeStates.Focused) != 0)
            {
                using (Pen focusPen = new Pen(Color.Black))
                {
                    focusPen.DashStyle = DashStyle.Dot;
                    Rectangle focusBounds = e.Node.Bounds;
                    // Shrinking by one pixel keeps the right and bottom edges of the dotted focus
                    // frame inside the node bounds.
                    focusBounds.Size = new Size(focusBounds.Width - 1, focusBounds.Height - 1);
                    e.Graphics.DrawRectangle(focusPen, focusBounds);
                }
            }
        }

        private void FrmIndustryList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Items and images are cleared before the controls and the tooltip are disposed as the
            // form closes.
            listViewIndustry.Items.Clear();
            imageListIndustry.Images.Clear();
            listViewIndustry.Dispose();
            imageListIndustry.Dispose();
            toolTip.Dispose();
        }

        private void listViewIndustry_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            // `ImageIndex` equals the item's row in `IndustryDataDt`, because each fill loop gives
            // item i image i.
            int selectedIndex = e.Item.ImageIndex; //获取选择项的下标索引  

            // These defaults only show where a code falls outside the ranges handled below. For
            // example, cable direction 7 keeps "无" and label type 0 keeps "--".
            string templateSize = "0mm*0mm";
            string rotateTxt = "--";
            string cableDirectionTxt = "无";
            string lableTypeTxt = "--";
            var templateData = IndustryDataDt;
            if (templateData != null)
            {
                string templateName = templateData.Rows[selectedIndex]["templateName"].ToString();
                double width = Convert.ToDouble(templateData.Rows[selectedIndex]["width"]);
                double height = Convert.ToDouble(templateData.Rows[selectedIndex]["height"]);
                // Width 40 and height 30.5 give "40mm*30.5mm", formatted in the current culture.
                templateSize = string.Format("{0}mm*{1}mm", width, height);
                double rotate = Convert.ToDouble(templateData.Rows[selectedIndex]["rotate"]);//0,90,180,270
                // Any positive rotation is shown in degrees, while 0 or a negative value shows
                // "正常".
                if (rotate > 0)
                    rotateTxt = string.Format("顺时针旋转{0}°", rotate);
                else
                    rotateTxt = "正常";
                int cable_direction = Convert.ToInt32(templateData.Rows[selectedIndex]["cable_direction"]);//0上1右2下3左

                switch (cable_direction)
                {
                    case 0:
                        cableDirectionTxt = "上";
                        break;
                    case 1:
                        cableDirectionTxt = "右";
                        break;
                    case 2:
                        cableDirectionTxt = "下";
                        break;
                    case 3:
                        cableDirectionTxt = "左";
                        break;
                }

                int cable_length = Convert.ToInt32(templateData.Rows[selectedIndex]["cable_length"]);
                int templateType = Convert.ToInt32(templateData.Rows[selectedIndex]["lableType"]);//1-间隙纸 2-定孔纸 3-连续纸 4-黑标纸
                switch (templateType)
                {
                    case 1:
                        lableTypeTxt = "间隙纸";
                        break;
                    case 2:
                        lableTypeTxt = "定孔纸";
                        break;
                    case 3:
                        lableTypeTxt = "连续纸";
                        break;
                    case 4:
                        lableTypeTxt = "黑标纸";
                        break;
                }
                string machine_name = string.IsNullOrEmpty(templateData.Rows[selectedIndex]["machine_name"].ToString()) ? "--" : templateData.Rows[selectedIndex]["machine_name"].ToString();

                // `\r` separates the tooltip lines: name, size, rotation, cable direction, cable
                // length, paper type and machine.
                string toolTipText = string.Format("模板名称：{0}\r模板大小：{1}\r出纸方向：{2}\r尾巴方向：{3}\r尾巴长度：{4}mm\r纸张类型：{5}\r适用机型：{6}",
                    templateName, templateSize, rotateTxt, cableDirectionTxt, cable_length, lableTypeTxt, machine_name);
                // The tooltip is attached to the whole list view, so each hover replaces the text
                // shown for the previous item.
                toolTip.SetToolTip(e.Item.ListView, toolTipText);
            }
        }

        private void listViewIndustry_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int selectedQuantity = listViewIndustry.SelectedItems.Count;
            // The focused item's position is used as the row index into `IndustryDataDt`, which
            // relies on item i matching row i.
            int selectedIndex = listViewIndustry.Items.IndexOf(listViewIndustry.FocusedItem);
            // Nothing happens unless at least one item is selected.
            if (selectedQuantity > 0)
            {
                DataTable templateData = IndustryDataDt;
                if (templateData != null)
                {
                    string templateName = templateData.Rows[selectedIndex]["templateName"].ToString();
                    double width = Convert.ToDouble(templateData.Rows[selectedIndex]["width"]);
                    double height = Convert.ToDouble(templateData.Rows[selectedIndex]["height"]);

                    double rotate = Convert.ToDouble(templateData.Rows[selectedIndex]["rotate"]);
                    int cable_direction = Convert.ToInt32(templateData.Rows[selectedIndex]["cable_direction"]);//0上1右2下3左
                    // Read as an integer, then held as a double so it can be formatted with the
                    // invariant culture in the script.
                    double cable_length = Convert.ToInt32(templateData.Rows[selectedIndex]["cable_length"]);
                    int templateType = Convert.ToInt32(templateData.Rows[selectedIndex]["lableType"]);//1-间隙纸 2-定孔纸 3-连续纸 4-黑标纸
                    string machine_name = templateData.Rows[selectedIndex]["machine_name"].ToString();
                    string filePath = templateData.Rows[selectedIndex]["localPath"].ToString();
                    // "Template\industry\3\12\45_x.png" becomes "Template/industry/3/12/45_x.png"
                    // for the page.
                    filePath = Regex.Replace(filePath, @"\\", "/");
                    // A "#" in the path would otherwise be read as the start of a URL fragment, so
                    // it is sent as "%23".
                    filePath = Regex.Replace(filePath, "#", "%23");//#不转义无法发送
                    // Runs in the main frame of the application-wide browser, which may differ
                    // from the one passed to the constructor.
                    var frame = GlobalDef.cefWebBrowser.Browser.GetMainFrame();
                    // Every argument goes to the script as a single-quoted string, numbers
                    // included. Width 40 and height 30.5 arrive as '40' and '30.5', with a dot
                    // whatever the system culture.
                    var script = "base.drawBoardRender('" + filePath + "','" + EscapeJsString(templateName) + "','" + width.ToString(CultureInfo.InvariantCulture) + "','" + height.ToString(CultureInfo.InvariantCulture) +
                        "','" + rotate.ToString(CultureInfo.InvariantCulture) + "','" + cable_direction + "','" + cable_length.ToString(CultureInfo.InvariantCulture) + "','" + templateType +
                        "','" + EscapeJsString(machine_name) + "');";

                    frame.ExecuteJavaScript(script, frame.Url, 0);
                    // Closing raises `FormClosing`, which disposes the list, the images and the
                    // tooltip.
                    Close();
                }
            }
        }
        #endregion

        #region method
        /// <summary>
        /// 转义JS单引号字符串中的特殊字符
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeJsString(string value)
        {
            // Backslashes are escaped before quotes. The other order would double the backslash
            // just added in front of each quote. For example, O'Neil\A becomes O\'Neil\\A.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Recursively adds the rows whose `parentName` column equals `parentId`. Each row's
        /// `keyIndex` column becomes the node key and its `valueIndex` column the node text. Its
        /// `parentIndex` column becomes the parent id for the next level. Nested calls pass only
        /// `parentIndex`, so deeper levels always use columns 0 and 1 for key and text.
        /// </summary>
        public void AddNodes(TreeNodeCollection nodes, DataTable dt, string parentId, string parentName, int parentIndex, int keyIndex = 0, int valueIndex = 1)
        {
            //获取父节点下的所有子节点
            string where = parentName + "='" + parentId + "'";
            // Builds a `DataTable` filter such as "column2='12'". The value is compared as text.
            var RowDatas = dt.Select(where);
            if (RowDatas.Length == 0)
            {//如果没有,那就说明是最后一个子节点
                // No matching rows means this node is a leaf, and the recursion stops.
                return;
            }
            //遍历每一个子节点

            //下一级父节点的添加
            for (int i = 0; i < RowDatas.Length; i++)
            {
                DataRow rowItem = RowDatas[i];
                //下一级父节点的位置与子节点位置相同
                nodes.Add(rowItem[keyIndex].ToString(), rowItem[valueIndex].ToString(), "");
                var nextParentId = rowItem[parentIndex].ToString();
                // `nodes[i]` is the node just added only if `nodes` was empty at the start. That
                // holds for the tree in `Load` and for each new node's child collection.
                var nextNodes = nodes[i].Nodes;
                // A row whose id equals its own parent value would recurse without end.
                AddNodes(nextNodes, dt, nextParentId, parentName, parentIndex);//递归添加子节点
            }
        }

        /// <summary>
        /// Same recursion as the overload above, with columns given by name. Nested calls fall back
        /// to "column0" and "column1" for key and text.
        /// </summary>
        public void AddNodes(TreeNodeCollection nodes, DataTable dt, string parentId, string parentName, string parentIndexName, string keyIndexName = "column0", string valueIndexName = "column1")
        {
            //获取父节点下的所有子节点
            string where = parentName + "='" + parentId + "'";
            var RowDatas = dt.Select(where);
            if (RowDatas.Length == 0)
            {//如果没有,那就说明是最后一个子节点
                return;
            }
            //遍历每一个子节点

            //下一级父节点的添加
            for (int i = 0; i < RowDatas.Length; i++)
            {
                DataRow rowItem = RowDatas[i];
                //下一级父节点的位置与子节点位置相同
                nodes.Add(rowItem[keyIndexName].ToString(), rowItem[valueIndexName].ToString(), "");
                var nextParentId = rowItem[parentIndexName].ToString();
                var nextNodes = nodes[i].Nodes;
                AddNodes(nextNodes, dt, nextParentId, parentName, parentIndexName);//递归添加子节点
            }
        }

        private void ActionIndustryData(string parentKey, string childKey, string lang, ref string templateFileFolderPath, ref string templateDataFilePath, ref List<TemplateList> industryTemplateList)
        {
            // Category node keys are offset by 10000. Key "10012" gives category 12, and with
            // industry "3" the folder becomes "Template\industry\3\12".
            int catId = Convert.ToInt32(childKey) - 10000;
            // Relative to the application directory. The same relative prefix is written into each
            // template's `localPath`.
            string baseDirPath = string.Format(@"{0}\industry\{1}\{2}", TemplateFolderName, parentKey, catId.ToString());
            templateFileFolderPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, baseDirPath);

            // The folder is created even when offline and no templates exist for it.
            if (!Directory.Exists(templateFileFolderPath))
                Directory.CreateDirectory(templateFileFolderPath);//不存在则创建

            // The data file for category 12 is "Datas\12.bft" inside the category folder, which is
            // the same path `DownLoadTemplateDataByNodeClick` writes.
            templateDataFilePath = System.IO.Path.Combine(templateFileFolderPath, string.Format(@"{0}\{1}.bft", "Datas", catId));

            // When offline, `industryTemplateList` stays as the caller passed it, so the caller
            // falls back to the local `.bft` file.
            bool connectedState = InternetHelper.IsConnectedInternet();
            if (connectedState)
            {
                // `parentKey` must parse as an integer, just as `childKey` must above, or
                // `Convert.ToInt32` throws.
                industryTemplateList = TemplateManager.Instance.GetPlatformTemplateByList(Convert.ToInt32(parentKey), catId, lang);
                DownLoadTemplateDataByNodeClick(industryTemplateList, catId, templateFileFolderPath, baseDirPath);
            }
        }

        /// <summary>
        /// Writes one comma-separated record per template, in the column order the readers use, and
        /// downloads each thumbnail into the category folder.
        /// </summary>
        private void DownLoadTemplateDataByNodeClick(List<TemplateList> industryTemplateList, int catId, string templateFileFolderPath, string baseDirPath)
        {
            StringBuilder sb = new StringBuilder();
            ArrayList btfDataList = new ArrayList();
            if (industryTemplateList != null)
            {
                string templateFileName = string.Empty;
                foreach (var item in industryTemplateList)
                {
                    // The thumbnail name combines the template id with its converted update time,
                    // so a template with a new update time gets a new file name.
                    templateFileName = item.Id.ToString() + "_" + TemplateManager.Instance.ConvertDateTimeInt(item.Update_time);
                    // Field order: id, one_code, templateName, width, height, rotate,
                    // cable_direction, cable_length, lableType, machine_name, localPath,
                    // is_private. Sizes and rotation use the invariant culture so the file always
                    // has dot decimals.
                    sb.Append(item.Id).Append(",")
                        .Append(item.One_code).Append(",")
                        .Append(item.TemplateName).Append(",")
                        .Append(item.Width.ToString(CultureInfo.InvariantCulture)).Append(",")
                        .Append(item.Height.ToString(CultureInfo.InvariantCulture)).Append(",")
                        .Append(item.Rotate.ToString(CultureInfo.InvariantCulture)).Append(",")
                        .Append(item.Cable_direction).Append(",")
                        .Append(item.Cable_length).Append(",")
                        .Append(item.LableType).Append(",")
                        .Append(item.Machine_name).Append(",")
                        .Append(baseDirPath + "\\" + templateFileName + ".png").Append(",")
                        .Append(item.Is_private)
                        .AppendLine();

                    // Stores the thumbnail under the same name that the record's `localPath`
                    // points to.
                    TemplateManager.Instance.DownloadTemplateToLocal(item.thumb, templateFileName, templateFileFolderPath, ref btfDataList);
                }

                // An empty server result leaves any existing `.bft` file untouched, so the caller
                // then shows the old records.
                if (sb.Length > 0)
                {
                    string dataDir = System.IO.Path.Combine(templateFileFolderPath, "Datas");
                    if (!Directory.Exists(dataDir))
                        Directory.CreateDirectory(dataDir);//不存在则创建

                    // The folder path is reused as the file path, for example "...\Datas\12.bft".
                    dataDir = string.Format(@"{0}.bft", dataDir + "\\" + catId);

                    if (File.Exists(dataDir))
                    {
                        File.Delete(dataDir);
                    }
                    CreateFile(dataDir, sb);
                }
            }
        }

        /// <summary>
        /// 以CreationTime降序（从大到小）的顺序排序
        /// </summary>
        /// <param name="arrFi"></param>
        private void SortAsFileCreationTimeDesc(ref FileInfo[] arrFi)
        {
            // Comparing y to x reverses the order, so the newest creation time comes first.
            Array.Sort(arrFi, delegate (FileInfo x, FileInfo y) { return y.CreationTime.CompareTo(x.CreationTime); });
        }

        /// <summary>
        /// 以CreationTime升序（从小到大）的顺序排序
        /// </summary>
        /// <param name="arrFi"></param>
        private void SortAsFileCreationTimeAsc(ref FileInfo[] arrFi)
        {
            // Comparing x to y gives the oldest creation time first.
            Array.Sort(arrFi, delegate (FileInfo x, FileInfo y) { return x.CreationTime.CompareTo(y.CreationTime); });
        }

        /// <summary>
        /// 写入文件到目标路径
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        private void CreateFile(string filePath, StringBuilder data)
        {
            // `FileMode.Create` makes a new file or truncates an existing one. If the folder is
            // missing, the constructor throws before the `try`, so the caller gets the exception
            // instead of a message box.
            FileStream fs = new FileStream(filePath, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);
            //开始写入
            try
            {
                // Writes the builder's text as it stands, with no extra line break. Each record
                // already ends with `AppendLine`.
                sw.Write(data);
                //清空缓冲区
                sw.Flush();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Closing the writer also closes the stream under it.
                sw.Close();
                fs.Close();
            }
        }

        /// <summary>
        /// 追加文件到目标路径
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        private void AppendFile(string filePath, StringBuilder data)
        {
            // `FileMode.Append` creates the file if it is missing and always writes at its end.
            FileStream fs = new FileStream(filePath, FileMode.Append);
            StreamWriter sw = new StreamWriter(fs);
            //开始写入
            try
            {
                // Unlike `CreateFile`, this adds a line break after the data.
                sw.WriteLine(data);
                //清空缓冲区
                sw.Flush();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                sw.Close();
                fs.Close();
            }
        }

        /// <summary>
        /// 写入文件到目标路径
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        private static void CreateFileByList(string filePath, List<string> data)
        {
            // The strings are written back to back with no separator, so each one must carry its
            // own line break.
            FileStream fs = new FileStream(filePath, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);
            //开始写入
            try
            {
                for (int i = 0; i < data.Count; i++)
                {
                    sw.Write(data[i]);//将子节点按行添加
                }
                //清空缓冲区
                sw.Flush();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                sw.Close();
                fs.Close();
            }
        }

        /// <summary>
        /// Recursive method to find a specified node by looking at child nodes
        /// </summary>
        /// <param name="tnParent">A parent node provided to be checked against the string value</param>
        /// <param name="strValue">The node text value to search for</param>
        /// <returns></returns>
        private TreeNode FindNode(TreeNode tnParent, string strValue)
        {
            if (tnParent == null) return null;

            // Checks every start position where `strValue` could fit. For text "Food labels" and
            // "lab" that is positions 0 to 8, with a match at 5. If `strValue` is longer than the
            // text, the loop does not run at all.
            for (int i = 0; i < tnParent.Text.Length - strValue.Length + 1; i++)
            {
                // A checked node is skipped even if it matches, but its children are still
                // searched below.
                if ((tnParent.Text.Substring(i, strValue.Length) == strValue) && (!tnParent.Checked))
                {
                    return tnParent;
                }
            }

            TreeNode tnRet = null;
            // Depth-first: the first match in pre-order wins, and the remaining siblings are not
            // visited.
            foreach (TreeNode tn in tnParent.Nodes)
            {
                tnRet = FindNode(tn, strValue);
                if (tnRet != null)
                {
                    break;
                }
            }

            return tnRet;

        }

        /// <summary>
        /// 关键词筛选模板[离线状态]
        /// </summary>
        /// <param name="keyWord"></param>
        /// <param name="dataTable"></param>
        private void Search(string keyWord, DataTable dataTable)
        {
            // Works on a copy, so imports and the empty-keyword branch never touch the caller's
            // table.
            DataTable _temp = dataTable.Copy();
            DataTable newDatatable = dataTable.Clone();
            DataRow row = newDatatable.NewRow();
            AsyncWaitHelper.AsyncWaitDo(this, () =>
            {
                #region 关键词筛选
                if (keyWord.Length == 0)
                {
                    // An empty keyword shows every row of the table.
                    newDatatable = _temp;
                }
                else
                {
                    if (keyWord.Contains("*"))
                    {
                        // In a `DataTable` LIKE pattern, "*" is a wildcard, and bracketing it
                        // makes it match a literal asterisk.
                        keyWord = keyWord.Replace("*", "[*]");
                    }
                    // Doubled single quotes keep a quote in the keyword from ending the filter's
                    // string literal.
                    keyWord = keyWord.Replace("'", "''");
                    // The % signs make this a contains match. Name matches are added first, and
                    // rows that match only by code follow.
                    DataRow[] rs = _temp.Select(" templateName like '%" + keyWord + "%'");
                    for (int i = 0; i < rs.Count(); i++)
                    {
                        row = rs[i];
                        newDatatable.ImportRow(row);
                    }

                    // A row whose name matched above is not imported again for its code.
                    rs = _temp.Select(" one_code like '%" + keyWord + "%' and not templateName like '%" + keyWord + "%'");
                    for (int i = 0; i < rs.Count(); i++)
                    {
                        row = rs[i];
                        newDatatable.ImportRow(row);
                    }
                }
                #endregion

            }, () =>
            {
                string strBaseDir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "");
                // With no matches, the list keeps its current items and `IndustryDataDt` is not
                // replaced.
                if (newDatatable != null && newDatatable.Rows.Count > 0)
                {
                    // Cleared only once there are results to show, so image and item indexes
                    // restart at 0 together.
                    imageListIndustry.Images.Clear();
                    listViewIndustry.Items.Clear();

                    int imageIndex = 0;
                    for (int i = 0; i < newDatatable.Rows.Count; i++)
                    {
                        if (File.Exists(strBaseDir + "\\" + newDatatable.Rows[i]["localPath"].ToString()))
                        {
                            imageListIndustry.Images.Add(Image.FromFile((strBaseDir + "\\" + newDatatable.Rows[i]["localPath"].ToString()).Replace('\\', Path.DirectorySeparatorChar)));
                            listViewIndustry.Items.Add(newDatatable.Rows[i]["templateName"].ToString());
                            listViewIndustry.Items[imageIndex].ImageIndex = imageIndex;
                            listViewIndustry.Items[imageIndex].Tag = "";
                            imageIndex = imageIndex + 1;
                        }
                        else
                        {
                            imageListIndustry.Images.Add(Image.FromFile((strBaseDir + "\\no.png").Replace('\\', Path.DirectorySeparatorChar)));
                            listViewIndustry.Items.Add(newDatatable.Rows[i]["templateName"].ToString());
                            listViewIndustry.Items[imageIndex].ImageIndex = imageIndex;
                            listViewIndustry.Items[imageIndex].Tag = "";
                            imageIndex = imageIndex + 1;
                        }
                    }

                    // The hover and double-click handlers now index into the search results
                    // instead of the last category.
                    IndustryDataDt = newDatatable.Copy();
                }
                else
                {
                    MessageBox.Show(MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "抱歉，暂无模板！"),
                        MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "提示"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
                );

        }

        /// <summary>
        /// The first action is empty. All rows of the given table are shown in file order, and a
        /// null table leaves the list unchanged.
        /// </summary>
        private void Search(DataTable dataTable)
        {
            AsyncWaitHelper.AsyncWaitDo(this, () =>
            {

            }, () =>
            {
                string strBaseDir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "");
                if (dataTable != null)
                {
                    imageListIndustry.Images.Clear();
                    listViewIndustry.Items.Clear();

                    int imageIndex = 0;
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        if (File.Exists(strBaseDir + "\\" + dataTable.Rows[i]["localPath"].ToString()))
                        {
                            imageListIndustry.Images.Add(Image.FromFile((strBaseDir + "\\" + dataTable.Rows[i]["localPath"].ToString()).Replace('\\', Path.DirectorySeparatorChar)));
                            listViewIndustry.Items.Add(dataTable.Rows[i]["templateName"].ToString());
                            listViewIndustry.Items[imageIndex].ImageIndex = imageIndex;
                            listViewIndustry.Items[imageIndex].Tag = "";
                            imageIndex = imageIndex + 1;
                        }
                        else
                        {
                            imageListIndustry.Images.Add(Image.FromFile((strBaseDir + "\\no.png").Replace('\\', Path.DirectorySeparatorChar)));
                            listViewIndustry.Items.Add(dataTable.Rows[i]["templateName"].ToString());
                            listViewIndustry.Items[imageIndex].ImageIndex = imageIndex;
                            listViewIndustry.Items[imageIndex].Tag = "";
                            imageIndex = imageIndex + 1;
                        }
                    }

                    // A copy is stored, so later changes to `SearchDt` do not shift the rows
                    // behind the list items.
                    IndustryDataDt = dataTable.Copy();
                }
            }

                );

        }
        #endregion

        #region SearchPanel
        private void SearchBtn_Click(object sender, EventArgs e)
        {
            // Text made only of spaces counts as empty here, even though `TextChanged` enables the
            // button for it.
            if (TxtSearch.Text.Trim().Length == 0)
            {
                MessageBox.Show(MultiLanguage.FormatLanguageText(Name, GlobalLanguage, "请输入模板名称或条码"), MultiLanguage.FormatLanguageText(Name, GlobalLanguage, "提示"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                bool searchFlag = true;//搜索模式
                // One shared file holds the most recent online search results. When offline, the
                // search filters that file.
                string bftPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Format(@"{0}\industry\all.bft", TemplateFolderName));
                // Connection state is read once, and both the fetch step and the display step use
                // that value.
                bool connectedState = InternetHelper.IsConnectedInternet();
                ArrayList btfDataList = new ArrayList();
                StringBuilder sb = new StringBuilder();
                AsyncWaitHelper.AsyncWaitDo(this, () =>
                {
                    if (connectedState)
                    {
                        // The server does the keyword matching, so the online path shows all
                        // returned rows without filtering again.
                        List<TemplateList> industryTemplateList = TemplateManager.Instance.GetPlatformTemplateByKeywords(TxtSearch.Text.Trim());
                        string templateFileName = string.Empty;
                        string templateFileFolderPath = string.Empty;
                        if (industryTemplateList != null && industryTemplateList.Count > 0)
                        {
                            for (int i = 0; i < industryTemplateList.Count; i++)
                            {
                                templateFileName = industryTemplateList[i].Id + "_" +
                                                   TemplateManager.Instance.ConvertDateTimeInt(industryTemplateList[i].Update_time);

                                // Each result is stored under its own industry and category
                                // folder, so its thumbnail lands where browsing that category also
                                // looks.
                                string baseDirPath = string.Format(@"{0}\industry\{1}\{2}", TemplateFolderName, Convert.ToInt32(industryTemplateList[i].Industry_id), Convert.ToInt32(industryTemplateList[i].Cat_id));
                                templateFileFolderPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, baseDirPath);

                                if (!Directory.Exists(templateFileFolderPath))
                                    Directory.CreateDirectory(templateFileFolderPath);//不存在则创建

                                // Same record layout as `DownLoadTemplateDataByNodeClick`, so
                                // `FileToDataTable` reads both kinds of file the same way.
                                sb.Append(industryTemplateList[i].Id).Append(",")
                                    .Append(industryTemplateList[i].One_code).Append(",")
                                    .Append(industryTemplateList[i].TemplateName).Append(",")
                                    .Append(industryTemplateList[i].Width.ToString(CultureInfo.InvariantCulture)).Append(",")
                                    .Append(industryTemplateList[i].Height.ToString(CultureInfo.InvariantCulture)).Append(",")
                                    .Append(industryTemplateList[i].Rotate.ToString(CultureInfo.InvariantCulture)).Append(",")
                                    .Append(industryTemplateList[i].Cable_direction).Append(",")
                                    .Append(industryTemplateList[i].Cable_length).Append(",")
                                    .Append(industryTemplateList[i].LableType).Append(",")
                                    .Append(industryTemplateList[i].Machine_name).Append(",")
                                    .Append(baseDirPath + "\\" + templateFileName + ".png").Append(",")
                                    .Append(industryTemplateList[i].Is_private)
                                    .AppendLine();
                                TemplateManager.Instance.DownloadTemplateToLocal(industryTemplateList[i].thumb, templateFileName, templateFileFolderPath, ref btfDataList);

                            }

                            if (sb.Length > 0)
                            {
                                if (File.Exists(bftPath))
                                {
                                    File.Delete(bftPath);
                                }
                                // The previous search results are replaced only when this search
                                // returned something.
                                CreateFile(bftPath, sb);
                            }
                        }
                        else
                        {
                            MessageBox.Show(MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "抱歉，暂无模板！"),
                               MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "提示"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            // Marks that nothing was found, so the display step clears the list
                            // instead of showing stale `all.bft` contents.
                            searchFlag = false;
                        }
                    }
                }, () =>
                {
                    // `&` evaluates both operands. Either a missing file or a failed search leads
                    // to the clearing branch.
                    if (File.Exists(bftPath) & searchFlag)
                    {
                        string[] arr = PrintClient.Utils.FileTools.GetFileData(bftPath);
                        SearchDt = PrintClient.Utils.FileTools.FileToDataTable(arr, ",");

                        if (SearchDt != null)
                        {
                            if (connectedState)
                            {
                                // Online, the file already holds only the server's matches, so it
                                // is shown as is.
                                Search(SearchDt);
                            }
                            else
                            {
                                // Offline, the last saved results are filtered by name or code
                                // against the typed keyword.
                                Search(TxtSearch.Text.Trim(), SearchDt);
                            }
                        }
                    }
                    else
                    {
                        imageListIndustry.Images.Clear();
                        listViewIndustry.Items.Clear();
                    }
                }
                    );
            }
        }

        private void TxtSearch_TextChanged(object sender, EventArgs e)
        {
            // The button is disabled only when the box is completely empty. Spaces still enable
            // it.
            if (TxtSearch.Text.Length != 0)
            {
                SearchBtn.Enabled = true;
            }
            else
            {
                SearchBtn.Enabled = false;
            }
        }

        private void TxtSearch_MouseClick(object sender, MouseEventArgs e)
        {
            // Clears the placeholder on click, whether it shows the original text or its
            // translated form.
            if ("请输入模板名称或条码".Equals(this.TxtSearch.Text) || MultiLanguage.FormatLanguageText(Name, GlobalLanguage, "请输入模板名称或条码").Equals(this.TxtSearch.Text))
                this.TxtSearch.Text = string.Empty;
        }

        private void TxtSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter runs the same search as the button, even while the button is disabled. An
            // empty box then gets the warning.
            if (e.KeyChar == '\r')
            {
                this.SearchBtn_Click(sender, e);
            }
        }
        #endregion
    }
}

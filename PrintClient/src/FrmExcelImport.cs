/*
 * Lets the user pick an Excel file, shows its rows in a read-only grid, and builds a check box and
 * a type combo box for each column in a side panel. On confirm, the checked columns are copied out
 * of the loaded table and turned into JSON by DataFormatManager. That JSON is wrapped together
 * with a columnTypeList array of the chosen type labels and raised through TransfEvent before the
 * form closes. GlobalLanguage is set in Load and is used to localize dialog text and to pick the
 * example template. The loaded table lives in a static field, which closing the form empties and
 * resets to null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using PrintClient.Utils;
using QuameVex;
using PrintClient.ComponentUtils;

namespace PrintClient
{
    public partial class FrmExcelImport : Form
    {

        /// <summary>
        /// Carries the finished JSON string, with dataList and columnTypeList, to the TransfEvent
        /// listener.
        /// </summary>
        public delegate void TransfDelegate(String jsonStr);
        public event TransfDelegate TransfEvent;
        /// <summary>
        /// Set in FrmExcelImport_Load; the click handlers read it, and BtnExampleTemplate_Click
        /// calls Equals on it.
        /// </summary>
        private String GlobalLanguage { get; set; }
        /// <summary>
        /// Static, so every instance of this dialog shares it. Closing clears its rows and drops
        /// the reference, so the next dialog starts with no file.
        /// </summary>
        private static DataTable ExcelDataTable;

        public FrmExcelImport()
        {
            InitializeComponent(); 
        }

        private void BtnSelectFile_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog excelFileDialog = new OpenFileDialog();
                excelFileDialog.Filter = MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage, "Excel文件|*.xls;*.xlsx");
                excelFileDialog.Title = MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage, "打开");
                excelFileDialog.CheckFileExists = true;
                excelFileDialog.CheckPathExists = true;
                excelFileDialog.InitialDirectory = "C://";

                string FilePath = null;
                if (excelFileDialog.ShowDialog() == DialogResult.OK)
                {
                    FilePath = excelFileDialog.FileName;
                }
                // Cancelling, or a file that cannot be read, leaves the previous table, grid, file
                // name and field controls unchanged.
                if (FilePath==null) return;
                // Copy gives the dialog its own DataTable, separate from the one Import returns.
                ExcelDataTable = ExcelHelper.Import(FilePath).Copy();
                LblFileName.Text = FilePath;
                DGExcel.DataSource = ExcelDataTable;

                List<String> ExcelRow = new List<String>();
                // Indexes the grid's columns with the table's column index, so it relies on
                // binding having generated one grid column per table column in the same order.
                for (int i = 0; i < ExcelDataTable.Columns.Count; i++)
                {   
                    DGExcel.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                    DGExcel.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    ExcelRow.Add(ExcelDataTable.Columns[i].ColumnName);
                }

                // Disposing a control removes it from the panel, so counting down keeps the
                // remaining indices valid; Clear then empties anything left over.
                for (int i = PanelCheckBox.Controls.Count - 1; i >= 0; i--)
                    PanelCheckBox.Controls[i].Dispose();
                PanelCheckBox.Controls.Clear();
                // Check boxes sit at x=15 and combo boxes at x=155, with each combo 4 pixels
                // higher than its check box. Every later column is 45 pixels lower, so column 2
                // lands at top 110 and lblTop 106.
                int left = 15,top=20,lblleft=155,lblTop=16;
                for (int i = 0; i < ExcelRow.Count; i++)
                {
                                
                    if (i > 0)
                    {
                        top += 45;
                        lblTop += 45;
                    }

                    //创建勾选框控件
                    CheckBox check = new CheckBox
                    {
                        Name = string.Format("chk{0}", i.ToString()),
                        Text = ExcelRow[i],
                        Location = new System.Drawing.Point(left, top),
                        Size = new System.Drawing.Size(111, 21),
                        Checked = true,
                    };
                  
                    //创建下拉列表控件
                    MyComboBox comboBox = new MyComboBox
                    {
                        Name = string.Format("comboBox{0}", i.ToString()),
                        Location = new System.Drawing.Point(lblleft, lblTop),
                        Size = new System.Drawing.Size(125, 25),
                    };
                    // Adds the check box before its combo box. BntOk_Click depends on the shared
                    // index in the names chk{i} and comboBox{i}.
                    PanelCheckBox.Controls.Add(check);
                    // Some labels pass through MultiLanguage and others are fixed. The chosen
                    // label's text, not its index, goes into columnTypeList, so a translated label
                    // reaches the JSON in the current language.
                    comboBox.Items.Add(MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage, "文本"));
                    comboBox.Items.Add(MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage, "一维码*"));
                    comboBox.Items.Add("CodeBar"); 
                    comboBox.Items.Add("Code39"); 
                    comboBox.Items.Add(MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage, "通用条码_Code128"));
                    comboBox.Items.Add("EAN_8"); 
                    comboBox.Items.Add(MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage, "商品条码_EAN_13"));
                    comboBox.Items.Add("ITF"); 
                    comboBox.Items.Add("UPC_A");
                    comboBox.Items.Add(MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage, "二维码")); 
                    comboBox.SelectedIndex = 0;
                    PanelCheckBox.Controls.Add(comboBox);
                }
                // Reveals the hint that every field starts checked.
                LblDesc.Visible = true;
                  
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }

        private void BntOk_Click(object sender, EventArgs e)
        {
            if (ExcelDataTable == null)
            {
                MessageBox.Show(MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage,"请选择要导入的Excel文件"),MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage, "提示"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
                return;
            } 

            List<String> FieldName = new List<string>();
            List<String> ColumnType = new List<string>();
            // Controls enumerate in the order they were added: for each column a check box, then
            // its combo box. Both lists get an entry only for the checked columns, so the types
            // line up with the names.
            foreach (Control control in PanelCheckBox.Controls)
            { 
                // Field names are collected in the panel's order. That order follows the table's
                // column order, so the projected table keeps the Excel column order.
                if (control is CheckBox)
                {
                    if (((CheckBox)control).Checked)
                    {
                        FieldName.Add(control.Text);
                    }
                } 
                if (control is ComboBox)
                {
                    // Finds the paired check box by renaming, for example "comboBox3" to "chk3".
                    // This way a type is kept only for checked columns, and ColumnType lines up
                    // with FieldName. Index 0 is preselected, so the -1 test fails only if the
                    // selection is cleared.
                    if (((ComboBox)control).SelectedIndex>-1 && ((CheckBox)PanelCheckBox.Controls[control.Name.Replace("comboBox", "chk")]).Checked)
                    {
                        ColumnType.Add(control.Text);
                    }
                }
              
            }
            if (FieldName.Count==0)
            {
                MessageBox.Show(MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage,"请勾选导入字段"),MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage, "提示"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
                return;
            }
            
            // ToTable with distinct=false returns a new table holding only the named columns and
            // keeps duplicate rows.
            DataTable dt= ExcelDataTable.DefaultView.ToTable(false,FieldName.ToArray());
            String jsonStr = DataFormatManager.DataTableExcelToJson(dt);
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(",");  
            strBuilder.Append("\"columnTypeList\":[\"" + String.Join("\",\"", ColumnType.ToArray()) + "\"]");
            // The converter's output is placed inside the braces of dataList, so it has to be
            // object members rather than a whole object. With types Text and Code39, the tail
            // reads ,"columnTypeList":["Text","Code39"].
            jsonStr = "{\"dataList\":{" + jsonStr + "}" + strBuilder.ToString() + "}";
            Console.WriteLine(jsonStr);
            // Runs the listener before Close; closing then clears the shared table through
            // FrmExcelImport_FormClosing.
            TransfEvent(jsonStr);
            Close();
        }

        /// <summary>
        /// 序列化字典为JSON对象
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="dict"></param>
        /// <returns></returns>
        private static string SerializeDictionaryToJsonString<TKey, TValue>(Dictionary<TKey, TValue> dict)  
        {  
            // An empty dictionary yields an empty string instead of "{}"; otherwise Json.NET
            // writes an object keyed by the dictionary keys.
            if (dict.Count == 0) return "";  
            string jsonResult = Newtonsoft.Json.JsonConvert.SerializeObject(dict);  
            return jsonResult;  
        }  

        private void BtnCancle_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void DGExcel_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            // Shows a 1-based row number in the row header, so row index 0 displays "1".
            e.Row.HeaderCell.Value = (e.Row.Index + 1).ToString();
        }

        private void FrmExcelImport_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clearing drops the rows of the table the grid is bound to, and the null lets a later
            // BntOk_Click warn that no file is chosen.
            if (ExcelDataTable!=null)  ExcelDataTable.Clear();
            ExcelDataTable = null;
        }

        private void BtnExampleTemplate_Click(object sender, EventArgs e)
        {
            try
            { 
                String LocalDirectory = AppDomain.CurrentDomain.BaseDirectory;
                String ExamplePath = Path.Combine(LocalDirectory, "Example.xlsx");

                // Any language other than English, including ChineseSimplified, keeps Example.xlsx
                // from the application base directory.
                if (GlobalLanguage.Equals("ChineseSimplified"))
                {
                    ExamplePath = Path.Combine(LocalDirectory, "Example.xlsx");
                }
                else if (GlobalLanguage.Equals("English"))
                {
                    ExamplePath = Path.Combine(LocalDirectory, "Example_EN.xlsx");
                }
                
                if (File.Exists(ExamplePath))
                    System.Diagnostics.Process.Start(ExamplePath);
                else
                {
                    MessageBox.Show(MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage,"没有找到模板文件"),MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage, "提示"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }


        private void FrmExcelImport_Load(object sender, EventArgs e)
        {
            // Localizes the form's controls first, then stores the default language for later text
            // lookups.
            MultiLanguage.LoadLanguage(this);
            GlobalLanguage = MultiLanguage.GetDefaultLanguage();
        }

        
    }
}

using System.Data;
using System.IO;
using NPOI.SS.UserModel;

namespace PrintClient.Utils
{
    /// <summary>
    /// Reads Excel workbooks (.xls and .xlsx).
    /// </summary>
    public class ExcelHelper
    {
        /// <summary>
        /// The first sheet as a table of text: the first row gives the column names (a blank or repeated
        /// name becomes "Column" and the column's number), each later row a row, with cells as Excel
        /// shows them and empty cells as DBNull.
        /// </summary>
        public static DataTable Import(string filePath)
        {
            DataTable table = new DataTable();
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                ISheet sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                DataFormatter formatter = new DataFormatter();
                IRow header = sheet.GetRow(sheet.FirstRowNum);
                if (header == null)
                    return table;
                for (int i = 0; i < header.LastCellNum; i++)
                {
                    string name = formatter.FormatCellValue(header.GetCell(i)).Trim();
                    if (name.Length == 0 || table.Columns.Contains(name))
                        name = "Column" + (i + 1);
                    table.Columns.Add(name, typeof(string));
                }
                for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null)
                        continue;
                    DataRow dataRow = table.NewRow();
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        string value = formatter.FormatCellValue(row.GetCell(i));
                        if (value.Length > 0)
                            dataRow[i] = value;
                    }
                    table.Rows.Add(dataRow);
                }
            }
            return table;
        }
    }
}

/*
 * Checks two standalone helpers: splitting delimited text lines into a DataTable, and comparing a
 * server update list with a local one by version.
 */
using System.Collections;
using System.IO;
using PrintClient.Common;
using PrintClient.Utils;
using Xunit;

namespace PrintClient.Tests
{
    public class HelperTests
    {
        [Fact]
        public void ALaterLineWithMoreFieldsAddsColumns()
        {
            // Columns are named column0, column1 and so on. The second line's fourth field adds
            // column3, while the first row keeps its own three values.
            var dt = FileTools.ParamToDataTable(new[] { "1,通用,0", "10001,价格标签,1,extra" }, ",");
            Assert.Equal(4, dt.Columns.Count);
            Assert.Equal("extra", dt.Rows[1]["column3"]);
            Assert.Equal("0", dt.Rows[0]["column2"]);
        }

        [Fact]
        public void UpdatesAreFoundByVersionNumber()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "update" + System.Guid.NewGuid().ToString("N"))).FullName;
            string server = Path.Combine(dir, "server.xml"), local = Path.Combine(dir, "local.xml");
            File.WriteAllText(server, "<AutoUpdater><Files><File Ver=\"1.10.0.0\">PrintClient.exe</File><File Ver=\"1.0.0.0\">QuameVex.dll</File></Files></AutoUpdater>");
            File.WriteAllText(local, "<AutoUpdater><Files><File Ver=\"1.9.0.0\">PrintClient.exe</File><File Ver=\"1.0.0.0\">QuameVex.dll</File></Files></AutoUpdater>");
            Hashtable updates;
            Assert.Equal(1, AutoUpdateHelper.CheckForUpdate(server, local, out updates));
            Assert.Equal(new[] { "PrintClient.exe", "1.10.0.0", null }, (string[])updates[0]);
        }
    }
}

/*
 * Checks the parts of QuameVex that need no server: daily log files and their cleanup, DataTable
 * and JSON formatting, the millisecond date conversion, the input checks in Util, and local
 * template file names and timestamps. Only the logging tests share state, namely the Log folder
 * beside the test assembly.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using QuameVex;
using Xunit;

namespace PrintClient.Tests
{
    public class LogInfoManagerTests
    {
        static string LogDir => AppDomain.CurrentDomain.BaseDirectory + "Log";
        /// <summary>
        /// Log files are named process name, dash, yyyyMMdd; daysBack gives the file name for an
        /// earlier day.
        /// </summary>
        static string LogFile(int daysBack) => Path.Combine(LogDir, string.Format("{0}-{1}.log",
            Process.GetCurrentProcess().ProcessName, DateTime.Now.AddDays(-daysBack).ToString("yyyyMMdd")));

        [Fact]
        public void LogAppendsTimedLinesToTodaysFile()
        {
            // Log formats its arguments like string.Format and returns true. Each line is
            // "[HH:mm:ss.fff]:" followed by the text and CRLF.
            Assert.True(LogInfoManager.Log("first {0}", 1));
            Assert.True(LogInfoManager.Log("second"));
            string text = File.ReadAllText(LogFile(0));
            Assert.Matches(@"\[\d\d:\d\d:\d\d\.\d{3}\]:first 1\r\n", text);
            Assert.Contains("]:second\r\n", text);
        }

        [Fact]
        public void FirstWriteDeletesFilesOlderThanThirtyDays()
        {
            // A file 31 days old is removed while one 30 days old is kept, so only files older
            // than 30 days go. A new LogInfoManager is used so that its first write runs the
            // cleanup.
            Directory.CreateDirectory(LogDir);
            File.WriteAllText(LogFile(31), "old");
            File.WriteAllText(LogFile(30), "kept");
            Assert.True(new LogInfoManager().WriteLogMessage("clean"));
            Assert.False(File.Exists(LogFile(31)));
            Assert.True(File.Exists(LogFile(30)));
        }
    }

    public class DataFormatTests
    {
        static DataTable Table(params object[][] rows)
        {
            var dt = new DataTable("goods");
            dt.Columns.Add("name", typeof(string));
            dt.Columns.Add("count", typeof(int));
            foreach (var r in rows) dt.Rows.Add(r);
            return dt;
        }

        [Fact]
        public void ExcelRowsBecomeNumberedArrays()
        {
            // Rows become "n":[values] keyed from 1, with DBNull written as an empty string,
            // quotes escaped and numbers left bare. Entries are comma-separated, end in a space
            // and have no outer braces. An empty table gives only its name in braces.
            var dt = Table(new object[] { "pen", 2 }, new object[] { DBNull.Value, 5 }, new object[] { "say \"hi\"", 1 });
            Assert.Equal("\"1\":[\"pen\",2],\"2\":[\"\",5],\"3\":[\"say \\\"hi\\\"\",1] ", DataFormatManager.DataTableExcelToJson(dt));
            Assert.Equal("{\"goods\"}", DataFormatManager.DataTableExcelToJson(Table()));
        }

        [Fact]
        public void TableToJsonGivesObjectForOneRowAndArrayForMore()
        {
            // One row gives a bare object and several rows give an array; an empty table again
            // gives the table name in braces.
            Assert.Equal("{\"name\":\"pen\",\"count\":2}", DataFormatManager.DataTableToJson(Table(new object[] { "pen", 2 })));
            Assert.Equal("[{\"name\":\"pen\",\"count\":2},{\"name\":\"ink\",\"count\":3}]",
                DataFormatManager.DataTableToJson(Table(new object[] { "pen", 2 }, new object[] { "ink", 3 })));
            Assert.Equal("{\"goods\"}", DataFormatManager.DataTableToJson(Table()));

            var odd = new DataTable("odd");
            odd.Columns.Add("name", typeof(string));
            odd.Columns.Add("ok", typeof(bool));
            odd.Columns.Add("note", typeof(string));
            odd.Rows.Add("a \"b\" \\c", true, DBNull.Value);
            // Quotes and backslashes are escaped, bools become JSON booleans and DBNull becomes
            // null, as parsing the result shows.
            JObject parsed = JObject.Parse(DataFormatManager.DataTableToJson(odd));
            Assert.Equal("a \"b\" \\c", (string)parsed["name"]);
            Assert.True((bool)parsed["ok"]);
            Assert.Equal(JTokenType.Null, parsed["note"].Type);
        }

        [Fact]
        public void OtherTableFormatsFitAnyTable()
        {
            var values = new DataTable("values");
            values.Columns.Add("v", typeof(double));
            values.Rows.Add(123456.789012345);
            // Format 0 writes rows as nested arrays and keeps all the double's digits. An empty
            // table gives {} from GetJsonFormatResult.
            Assert.Equal("[[123456.789012345]]", DataFormatManager.GetCustomFormatResult(values, 0));
            Assert.Equal("{}", DataFormatManager.GetJsonFormatResult(new DataTable()));
        }

        [Fact]
        public void GetValInJsonCutsTheValueByItsShape()
        {
            string json = "{\"list\":[1,2],\"obj\":{\"a\":1},\"code\":100000,\"last\":\"x\"}";
            // GetValInJson returns a value's raw text: arrays and objects whole with their
            // brackets, numbers bare, strings with their quotes, and an empty string for a missing
            // key.
            Assert.Equal("[1,2]", DataFormatManager.GetValInJson(json, "list"));
            Assert.Equal("{\"a\":1}", DataFormatManager.GetValInJson(json, "obj"));
            Assert.Equal("100000", DataFormatManager.GetValInJson(json, "code"));
            Assert.Equal("\"x\"", DataFormatManager.GetValInJson(json, "last"));
            Assert.Equal(string.Empty, DataFormatManager.GetValInJson(json, "none"));
            Assert.Equal("b", DataFormatManager.GetJson("{\"a\":\"b\"}")["a"]);
        }

        [Fact]
        public void JsonFormatManagerRoundTripsAndSwallowsBadInput()
        {
            // Create hands back the same instance for the same format type.
            JCSassDataFormat format = DataFormatManager.Create(FormatType.JsonType);
            Assert.Same(format, DataFormatManager.Create(FormatType.JsonType));
            // SerializeObjectWithHeader wraps the results with success and totalCounts.
            Assert.Equal("{\"success\":true,\"totalCounts\":2,\"results\":[1,2]}", format.SerializeObjectWithHeader(new[] { 1, 2 }, 2));
            Result r = format.DeserializeObject<Result>("{\"code\":210006,\"message\":\"no user\"}");
            // Code 210006 maps to StatusCode.NoRegister. Bad JSON below gives null rather than an
            // exception.
            Assert.Equal(StatusCode.NoRegister, r.Code);
            Assert.Equal("no user", r.Message);
            Assert.Null(format.DeserializeObject<UserInfo>("not json"));
        }

        [Fact]
        public void MillisecondsCountFromNineteenSeventyEightOClock()
        {
            // Milliseconds since the Unix epoch come back eight hours ahead of UTC, so 0 gives
            // 08:00.
            Assert.Equal(new DateTime(2023, 11, 15, 6, 13, 20), DataFormatManager.ParseDateTimeFromDoulbe(1700000000000));
            Assert.Equal(new DateTime(1970, 1, 1, 8, 0, 0), DataFormatManager.ParseDateTimeFromDoulbe(0));
        }

        [Fact]
        public void UtilChecks()
        {
            // CheckSql returns a matched forbidden token, here ' rather than --, or empty when
            // nothing matches. IsIllegalSqlStr flags statements such as UPDATE.
            Assert.Equal("'", Util.CheckSql("a'b--"));
            Assert.Equal(string.Empty, Util.CheckSql("plain"));
            Assert.True(DataFormatManager.IsIllegalSqlStr("UPDATE goods SET price=1"));
            Assert.False(DataFormatManager.IsIllegalSqlStr("plain"));
            // By these cases, CheckPhone accepts 13… but not 12…, and the world format needs a
            // leading + and a space. IsNumber with no limits takes six digits but not seven, with
            // (4, 2) accepts 12.34 but not 12.345, and with (0, 0) rejects even "1".
            Assert.True(Util.CheckPhone("13800138000"));
            Assert.False(Util.CheckPhone("12800138000"));
            Assert.True(Util.CheckWorldMobileFormat("+44 7911123456"));
            Assert.False(Util.CheckWorldMobileFormat("447911123456"));
            Assert.True(Util.IsNumber("123456"));
            Assert.False(Util.IsNumber("1234567"));
            Assert.True(Util.IsNumber("12.34", 4, 2));
            Assert.False(Util.IsNumber("12.345", 4, 2));
            Assert.False(Util.IsNumber("1", 0, 0));
        }
    }

    public class TemplateLocalTests
    {
        [Fact]
        public void TimeStampsConvertBothWays()
        {
            var tm = TemplateManager.Instance;
            var when = new DateTime(2024, 5, 6, 7, 8, 9);
            // ConvertDateTimeInt and GetTime undo each other to the second. GetTime throws
            // FormatException on a stamp that is not all digits.
            int stamp = tm.ConvertDateTimeInt(when);
            Assert.Equal(when, tm.GetTime(stamp.ToString()));
            Assert.Throws<FormatException>(() => tm.GetTime("12a"));
        }

        [Fact]
        public void LocalFileNamesKeepTheTemplateId()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tpl" + Guid.NewGuid().ToString("N"));
            // GetFileNameList returns an empty list for a missing folder and leaves it created,
            // which the writes below rely on.
            Assert.Empty(TemplateManager.Instance.GetFileNameList(dir));
            File.WriteAllText(Path.Combine(dir, "12_1600000000.png"), "");
            File.WriteAllText(Path.Combine(dir, "7.png"), "");
            File.WriteAllText(Path.Combine(dir, "README"), "");
            // Names are cut at the first underscore and lose their extension; a name with neither
            // stays whole. GetFileFullNameList gives the same names as full paths.
            var ids = TemplateManager.Instance.GetFileNameList(dir);
            ids.Sort();
            Assert.Equal(new[] { "12", "7", "README" }, ids);
            Assert.Contains(Path.Combine(dir, "7"), TemplateManager.Instance.GetFileFullNameList(dir));
            Assert.Contains(Path.Combine(dir, "README"), TemplateManager.Instance.GetFileFullNameList(dir));
        }
    }
}

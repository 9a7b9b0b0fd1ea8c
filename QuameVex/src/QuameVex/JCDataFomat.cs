/*
 * Provides the JSON format objects used to decode service replies, a set of static parsing and
 * formatting helpers, and the types those replies are decoded into. DataFormatManager.Create hands
 * out one cached JCSassDataFormat per FormatType, so CloudService's repeated
 * Create(FormatType.JsonType) calls share a single JsonDataFormatManager. The helpers split
 * delimited strings into lists and convert between DateTime values and millisecond counts. They
 * also round and combine doubles, treating NaN as a missing value, and render DataTable contents
 * as JSON-style text. Result is the common reply envelope; the remaining classes are field holders
 * for decoded replies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Globalization;
using Newtonsoft.Json;

namespace QuameVex
{
    /// <summary>
    /// 输出数据格式管理器
    /// </summary>
    public class DataFormatManager
    {
        #region 定义公共参数
        /// <summary>
        /// 自定义的数字格式器
        /// </summary>
        static NumberFormatInfo definedProvider = NumberFormatInfo.CurrentInfo.Clone() as NumberFormatInfo;
        #endregion

        /// <summary>
        /// 创建一种格式化类型
        /// 管理器通过字典保存已经创建过的结构，在创建时先查字典，如果不存在再创建
        /// </summary>
        /// <param name="formatType">格式类型</param>
        /// <returns></returns>
        public static JCSassDataFormat Create(FormatType formatType)
        {
            // The first lookup avoids the lock once an entry exists. The second lookup, inside the
            // lock, stops two threads that both missed from building separate instances. A
            // FormatType outside the two cases leaves format null, and that null is stored and
            // returned on every later call for the same type.
            JCSassDataFormat format = null;
            //已经创建过的格式
            if (DataFormatSet.TryGetValue(formatType, out format))
                return format;
            //首次创建
            lock (lockHelper)
            {
                if (DataFormatSet.TryGetValue(formatType, out format))
                    return format;
                switch (formatType)
                {
                    case FormatType.JsonType:
                        format = new JsonDataFormatManager();
                        break;
                    case FormatType.XmlType:
                        format = new XmlDataFormatManager();
                        break;
                }
                DataFormatSet.TryAdd(formatType, format);
            }
            return format;
        }       

        /// <summary>
        /// Keyed by FormatType. It is written only inside Create's lock and read both with and
        /// without it.
        /// </summary>
        private static ConcurrentDictionary<FormatType, JCSassDataFormat> DataFormatSet = new ConcurrentDictionary<FormatType, JCSassDataFormat>();
        #region 辅助函数

        /// <summary>
        /// 增加的锁
        /// </summary>
        static object lockHelper = new object();

        /// <summary>
        /// 由毫秒从1970/1/1 08:00:00开始的时间
        /// </summary>
        /// <param name="dateTimeDou"></param>
        /// <returns></returns>
        public static DateTime ParseDateTimeFromDoulbe(double dateTimeDou)
        {
            // Adds the milliseconds to a fixed 08:00 base with no time-zone conversion: 0 gives
            // 08:00 on the base day and 3,600,000 gives 09:00, with DateTimeKind.Unspecified.
            // GetLocalTimeFromMilliseconds differs: it converts from UTC using the machine's zone.
            return new DateTime(1970, 1, 1, 8, 0, 0).AddMilliseconds(dateTimeDou);
        }

        /// <summary>
        /// 根据字符串"2012-01-01 17:01:30"格式创建DateTime类
        /// </summary>
        /// <param name="dateTimeStr"></param>
        /// <returns></returns>
        public static DateTime ParseDateTimeFromStr(string dateTimeStr)
        {
            // TryParse overwrites the Today value in both outcomes. Parsing uses the current
            // culture, and null or unparseable text gives DateTime.MinValue.
            DateTime result = DateTime.Today;
            if (DateTime.TryParse(dateTimeStr, out result))
                return result;
            else
                return DateTime.MinValue;
        }

        /// <summary>
        /// 转化字符串到UInt类型列表
        /// </summary>
        /// <param name="oriStr">字符列表</param>
        /// <param name="seperator">分隔符</param>
        /// <returns></returns>
        public static List<uint> ParseUIntList(string oriStr, string seperator)
        {
            List<uint> result = new List<uint>();
            // A null or empty input or separator gives an empty list instead of an exception.
            if (string.IsNullOrEmpty(oriStr) || string.IsNullOrEmpty(seperator))
                return result;
            // Split breaks on each single character of seperator, not on the whole string, so ",;"
            // splits on either character. Tokens that fail uint.TryParse are dropped: "1,,-2,3"
            // with "," gives [1, 3].
            string[] tempStrArry = oriStr.Split(seperator.ToCharArray());
            foreach(string currentStr in tempStrArry)
            {
                uint tempID = 0;
                if (uint.TryParse(currentStr, out tempID))
                    result.Add(tempID);
            }
            return result;
        }

        /// <summary>
        /// 转化字符串到Int类型列表
        /// </summary>
        /// <param name="oriStr"></param>
        /// <param name="seperator"></param>
        /// <returns></returns>
        public static List<int> ParseIntList(string oriStr, string seperator)
        {
            List<int> result = new List<int>();
            if (string.IsNullOrEmpty(oriStr) || string.IsNullOrEmpty(seperator))
                return result;
            // Splits the same way as ParseUIntList, but parses signed values: "1,,-2,x" with ","
            // gives [1, -2].
            string[] tempStrArry = oriStr.Split(seperator.ToCharArray());
            foreach (string currentStr in tempStrArry)
            {
                int tempID = 0;
                if (int.TryParse(currentStr, out tempID))
                    result.Add(tempID);
            }
            return result;
        }

        /// <summary>
        /// 转化字符到String类型列表
        /// </summary>
        /// <param name="oriStr"></param>
        /// <param name="seperator"></param>
        /// <returns></returns>
        public static List<string> ParseStringList(string oriStr, string seperator)
        {
            List<string> result = new List<string>();
            if (string.IsNullOrEmpty(oriStr) || string.IsNullOrEmpty(seperator))
                return result;
            string[] tempStrArry = oriStr.Split(seperator.ToCharArray());
            foreach (string currentStr in tempStrArry)
            {
                // Only empty tokens are dropped; whitespace-only tokens are kept as they are.
                if(!string.IsNullOrEmpty(currentStr))
                    result.Add(currentStr);
            }
            return result;
        }

        /// <summary>
        /// 根据保留小数点格式化double数据，由于CRF只能支持2为小数
        /// </summary>
        /// <param name="oriValue"></param>
        /// <param name="digiNum"></param>
        /// <returns></returns>
        public static double GetFormattedDoubleByDigits(double oriValue, int digiNum)
        {
            double result = oriValue;
            if (!double.IsNaN(oriValue))
            {
                result = Convert.ToDouble(oriValue.ToString("F" + digiNum, definedProvider));
            }
            return result;
        }
        
        /// <summary>
        /// 根据保留小数点格式化double数据，默认保留2位
        /// </summary>
        /// <param name="oriValue"></param>
        /// <returns></returns>
        public static double GetFormattedDoubleByDigits(double oriValue)
        {
            // Two digits is the precision used by CalcDataRate and CalcDataPercent, so 1.2345
            // becomes 1.23.
            return GetFormattedDoubleByDigits(oriValue, 2);
        }

        /// <summary>
        /// 获取数组的结果格式，每行逗号分隔数据，每列分号作为分隔
        /// </summary>
        /// <returns></returns>
        public static string GetCustomFormatResult(DataTable resultDT, int startColIndex)
        {
            // Produces one bracketed list per column, from startColIndex onward, holding that
            // column's values in row order. Values are separated by commas and lists by "],".
            string response = string.Empty;
            // Only a startColIndex larger than the column count returns the empty string.
            if (resultDT.Columns.Count < startColIndex)
                return response;

            //每个值最多24个字符加逗号，每列另有"[" "]"两个字符，开头还有一个"["
            int maxLength = 1 + (resultDT.Columns.Count - startColIndex) * (resultDT.Rows.Count * 25 + 2);
            char[] chars = new char[maxLength];
            string doubleType = "],";//行分隔符
            int arrayIndex = 0;
            //设置第一行的起始符号
            chars[arrayIndex++] = '[';
            for (int dataIndex = startColIndex; dataIndex < resultDT.Columns.Count; dataIndex++)
            {
                chars[arrayIndex++] = '[';
                for (int recordIndex = 0; recordIndex < resultDT.Rows.Count; recordIndex++)
                {
                    double value = Convert.ToDouble(resultDT.Rows[recordIndex][dataIndex]);
                    string valueStr = "null,";
                    if (!double.IsNaN(value))
                        valueStr = value.ToString() + ",";
                    valueStr.CopyTo(0, chars, arrayIndex, valueStr.Length);
                    arrayIndex += valueStr.Length;
                }
                //替换最后的一个逗号为结束符
                doubleType.CopyTo(0, chars, arrayIndex - 1, doubleType.Length);
                arrayIndex++;
            }
            // Swaps the comma left after the last column for the outer closing bracket. Only the
            // first arrayIndex characters of the buffer become the string.
            chars[arrayIndex - 1] = ']';
            response = new string(chars, 0, arrayIndex);
            return response;
        }

        /// <summary>
        /// Builds one flat object keyed by column caption, walking every row of each column in
        /// turn, so a table with several rows repeats the same key. Cells are read with "as
        /// string", so a non-string cell gives an empty value, and text goes between quotes
        /// unchanged. One row with Name "A" and Age 5 gives {"Name":"A","Age":""}. A table with no
        /// columns gives {}.
        /// </summary>
        public static string GetJsonFormatResult(DataTable resultDT)
        {
            string response = string.Empty;
            //设置第一行的起始符号
            string keyValue = "{";
            for (int dataIndex = 0; dataIndex < resultDT.Columns.Count; dataIndex++)
            {
                string headType = resultDT.Columns[dataIndex].Caption;
                for (int recordIndex = 0; recordIndex < resultDT.Rows.Count; recordIndex++)
                {
                    string headValue = resultDT.Rows[recordIndex][dataIndex] as string;
                    keyValue = keyValue + "\"" + headType + "\":\"" + headValue + "\",";
                }
            }
            response = keyValue.TrimEnd(',') + "}";
            return response;
        }

        /// <summary>
        /// find the startTime of it's quarter
        /// </summary>
        /// <param name="queryTime"></param>
        /// <returns></returns>
        public static DateTime GetFirstDayofQuarter(DateTime queryTime)
        {
            DateTime startTime = queryTime;
            // Maps the month to the first month of its quarter and drops the time of day. Any day
            // in month 5 gives day 1 of month 4 at midnight in the same year.
            switch (queryTime.Month)
            {
                case 1:
                case 2:
                case 3:
                    startTime = new DateTime(queryTime.Year, 1, 1);
                        break;
                case 4:
                case 5:
                case 6:
                    startTime = new DateTime(queryTime.Year, 4, 1);
                        break;
                case 7:
                case 8:
                case 9:
                    startTime = new DateTime(queryTime.Year, 7, 1);
                        break;
                case 10:
                case 11:
                case 12:
                    startTime = new DateTime(queryTime.Year, 10, 1);
                        break;
            }
            return startTime;
        }

        /// <summary>
        /// 获取历史数据查询的每个节点的时间
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="queryInterval"></param>
        /// <returns></returns>
        public static DateTime GetFormattedTimeByInterval(DateTime startTime, int queryInterval)
        {
            // Any code not handled below returns startTime unchanged.
            DateTime tempTime = startTime;
            // 1表示按日统计,2表示按周统计，3表示按月统计,4表示按季统计,5表示按年统计,8表示按小时统计
            switch (queryInterval)
            {
                case 1:
                    tempTime = startTime.AddDays(1);
                    break;
                case 2:
                    tempTime = startTime.AddDays(7);
                    break;
                // AddMonths clamps to the last day of the target month, so a start on day 31 steps
                // to day 28 or 29 of the following month. Later steps start from the clamped day.
                case 3:
                    tempTime = startTime.AddMonths(1);
                    break;
                case 4:
                    tempTime = startTime.AddMonths(3);
                    break;
                case 5:
                    tempTime = startTime.AddYears(1);
                    break;
                case 8:
                    tempTime = startTime.AddHours(1);
                    break;
            }
            return tempTime;
        }

        /// <summary>
        /// 格式化按日统计的时间
        /// </summary>
        /// <param name="oriTime"></param>
        /// <returns></returns>
        public static DateTime GetFormatRecordTime(DateTime oriTime)
        {
            // Keeps the date and sets the time to 01:00, whatever the input's time of day.
            return oriTime.Date.AddHours(1);
        }

        /// <summary>
        /// 根据规定的时间间距获取时间列表
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="interval"></param>
        /// <returns></returns>
        public static List<DateTime> GetBillNodeTimeListByInterval(DateTime startTime, DateTime endTime, int interval)
        {
            List<DateTime> nodeTimeList = new List<DateTime>();
            // Collects startTime and each following step while it is earlier than endTime, so the
            // end itself is excluded: 00:00 to 03:00 with interval 8 gives 00:00, 01:00 and 02:00.
            // interval must be a code GetFormattedTimeByInterval handles, because for any other
            // value loopTime never advances. A startTime at or after endTime gives an empty list.
            for (DateTime loopTime = startTime; loopTime < endTime; loopTime = GetFormattedTimeByInterval(loopTime, interval))
            {
                nodeTimeList.Add(loopTime);
            }
            return nodeTimeList;
        }

        /// <summary>
        /// 格式化Json类型的参数，将引号去掉
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static string FormatJsonTypeParam(string jsonStr)
        {
            // Trim removes every leading and trailing double quote but keeps inner ones, so a
            // value wrapped in quotes loses only the outer pair.
            if (string.IsNullOrEmpty(jsonStr))
                return string.Empty;
            else
                return jsonStr.Trim(new char[]{'\"'});
        }

        /// <summary>
        /// 将形如"20121201"的组合字符串解析成时间结构
        /// </summary>
        /// <param name="querytimestr"></param>
        /// <returns></returns>
        public static DateTime ParseDateTimeFromCombinedStr(string querytimestr)
        {
            // Only exactly eight characters are accepted, read as four year digits, two month
            // digits and two day digits.
            if (string.IsNullOrEmpty(querytimestr) || querytimestr.Length != 8)
                return DateTime.MinValue;

            string yearStr = querytimestr.Substring(0, 4);
            string monthStr = querytimestr.Substring(4, 2);
            // Stripping zeros turns a month of "07" into "7". A month of "00" becomes empty, which
            // makes Convert.ToInt32 throw and leaves the MinValue default.
            monthStr = monthStr.TrimStart(new char[]{'0'});
            string dayStr = querytimestr.Substring(6, 2);
            //为了防止转换不成功实现默认值
            DateTime tempResult = DateTime.MinValue;
            try
            {
                // Non-digit text and out-of-range month or day values throw here, and the empty
                // catch turns them into DateTime.MinValue.
                tempResult = new DateTime(Convert.ToInt32(yearStr), Convert.ToInt32(monthStr), Convert.ToInt32(dayStr));
            }
            catch
            {
            }
            return tempResult;
        }

        /// <summary>
        /// 获取当前时间到1970/1/1的毫秒数
        /// </summary>
        /// <param name="currentTime"></param>
        /// <returns></returns>
        public static double GetUnixMilliseconds(DateTime currentTime)
        {
            DateTime startTime = new DateTime(1970, 1, 1);
            // ToUniversalTime treats Local and Unspecified values as local time and leaves Utc
            // values as they are, so the count is measured from midnight UTC at the epoch.
            return (currentTime.ToUniversalTime()-startTime).TotalMilliseconds;
        }

        /// <summary>
        /// 从毫秒数换算成当地时间
        /// </summary>
        /// <param name="currentTime"></param>
        /// <returns></returns>
        public static DateTime GetLocalTimeFromMilliseconds(double currentTime)
        {
            DateTime startTime = new DateTime(1970, 1, 1);
            try
            {
                // The epoch value has Unspecified kind, which ToLocalTime treats as UTC, so the
                // sum is shifted into the machine's zone. Values too large for DateTime throw in
                // AddMilliseconds, and the epoch itself is returned instead.
                DateTime targeUniTime = startTime.AddMilliseconds(currentTime);
                return targeUniTime.ToLocalTime();
            }
            catch
            {
                return startTime;
            }
        }

        /// <summary>
        /// 获取目标数据类型
        /// </summary>
        /// <param name="currentValue">上传的数据</param>
        /// <returns></returns>
        public static double GetDoubleValueFromLong(long currentValue)
        {
            // Divides by 100, so an uploaded 12345 becomes 123.45.
            return Convert.ToDouble(currentValue) / 100.0;
        }
        #endregion

        /// <summary>
        /// 计算百分比
        /// </summary>
        /// <param name="thisValue"></param>
        /// <param name="lastValue"></param>
        /// <returns></returns>
        public static double CalcDataRate(double thisValue, double lastValue)
        {
            // Percentage change from lastValue to thisValue, rounded to two digits: 120 against
            // 100 gives 20, and 90 against 120 gives -25. A NaN input or a lastValue of zero gives
            // NaN.
            if (double.IsNaN(thisValue) || double.IsNaN(lastValue))
                return double.NaN;
            if (lastValue == 0)
                return double.NaN;
            else
                return GetFormattedDoubleByDigits((thisValue - lastValue) / lastValue * 100);
        }

        /// <summary>
        /// 计算百分比
        /// </summary>
        /// <param name="itemValue"></param>
        /// <param name="totalValue"></param>
        /// <returns></returns>
        public static double CalcDataPercent(double itemValue, double totalValue)
        {
            // itemValue as a percentage of totalValue, rounded to two digits: 25 of 200 gives
            // 12.5. A NaN input or a zero total gives NaN.
            if (double.IsNaN(itemValue) || double.IsNaN(totalValue))
                return double.NaN;
            if (totalValue == 0)
                return double.NaN;
            else
                return GetFormattedDoubleByDigits(itemValue / totalValue * 100);
        }

        /// <summary>
        /// 获取汇总数
        /// </summary>
        /// <param name="oriValue"></param>
        /// <param name="addedValue"></param>
        /// <returns></returns>
        public static double GetDoubleTypeSumValue(double oriValue, double addedValue)
        {
            // NaN marks a missing value. Two numbers are added; a NaN oriValue takes addedValue; a
            // NaN addedValue keeps oriValue. So 3 plus NaN gives 3 and NaN plus 5 gives 5; only
            // two NaNs give NaN.
            double responseValue = oriValue;
            //只要有一个数是可以计算的，则返回是可以计算的
            if (!double.IsNaN(oriValue) && !double.IsNaN(addedValue))
                responseValue = oriValue + addedValue;
            if (double.IsNaN(oriValue) && !double.IsNaN(addedValue))
                responseValue = addedValue;
            return responseValue;
        }

        /// <summary>
        /// 判断是否是不安全的SQL语句
        /// </summary>
        /// <param name="Str"></param>
        /// <returns></returns>
        public static bool IsIllegalSqlStr(string Str)
        {
             bool result = false;
            try
            {
                // An empty string is reported as not matching. A null input passes this test,
                // throws in IndexOf, and the catch reports it as matching.
                if (Str != "")
                {
                    // Each '|'-separated fragment is searched for anywhere in the input, ignoring
                    // case. Fragments include single characters such as *, (, %, ' and ;, so any
                    // text containing one of them is reported.
                    string s = "select *|and '|or '|insert into|delete from|alter table|update|create table|create view|drop view|create index|drop index|create procedure|drop procedure|create trigger|drop trigger|create schema|drop schema|create domain|alter domain|drop domain|);|select @|declare @|print @|char(|select |*|(|%|exists|exec|execute|--|'|;|asc(|chr(|truncate";
                    string[] so = s.Split('|');
                    foreach (string mystr in so)
                    {
                        if(Str.IndexOf(mystr, StringComparison.OrdinalIgnoreCase)>=0)
                       {
                            result = true;
                            break;
                       }
                    }
                }
            }
            catch
            {
                result = true;
            }            
            return result;
        }

        /// <summary>
        /// 数据表转成Json,单数据表
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <returns></returns>
        public static string DataTableToJson(DataTable dt)
        {
            // Exactly one row produces a single JSON object; more than one row produces an array
            // of objects; a null or empty table produces fallback text built from the table name.
            // String cells go through JsonConvert.ToString(string), which adds quotes and escapes.
            // Other cells use the object overload, which writes numbers and booleans as JSON
            // literals.
            if (dt != null && dt.Rows.Count > 0 && dt.Rows.Count < 2)
            {
                StringBuilder result = new StringBuilder();
                result.Append("{");

                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    result.Append("\"" + dt.Columns[j].ColumnName + "\"");
                    result.Append(":");
                    if (dt.Rows[0][j].GetType() == typeof(string))
                    {
                        result.Append(JsonConvert.ToString(dt.Rows[0][j].ToString()));
                    }
                    else
                    {
                        result.Append(JsonConvert.ToString(dt.Rows[0][j]));
                    }
                    result.Append(",");
                }
                // Swaps the trailing comma after the last value for the closing brace in place, so
                // a row with Name "A" and Age 5 gives {"Name":"A","Age":5}.
                result.Replace(',', '}', result.Length - 1, 1);
                return result.ToString();
            }
            else if (dt != null && dt.Rows.Count > 1)
            {
                StringBuilder result = new StringBuilder();
                result.Append("[");
                //for循环开始
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    result.Append("{");

                    //对列名循环
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        result.Append("\"" + dt.Columns[j].ColumnName + "\"");
                        result.Append(":");
                        if (dt.Rows[i][j].GetType() == typeof(string))
                        {
                            result.Append(JsonConvert.ToString(dt.Rows[i][j].ToString()));
                        }
                        else
                        {
                            result.Append(JsonConvert.ToString(dt.Rows[i][j]));
                        }
                        result.Append(",");
                    }
                    // Each row's last comma becomes its closing brace, and a comma is then added
                    // to separate rows. The step after the loop turns the final comma into the
                    // array's closing bracket.
                    result.Replace(',', '}', result.Length - 1, 1);
                    result.Append(",");

                }
                //for循环结束，替换前面多加的","为"]"
                result.Replace(',', ']', result.Length - 1, 1);
                return result.ToString();
            }
            else
            {
                // The fallback is the table name in quotes inside braces: a table named T gives
                // {"T"}, and a null table gives {""}.
                return string.Format("{{\"{0}\"}}", dt?.TableName);
            }
        }


        /// <summary>
        /// 数据表转成Json,百verson excel 多数据表
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <returns></returns>
        public static string DataTableExcelToJson(DataTable dt)
        {
            // Writes each row as a member keyed by its 1-based row number, whose value is an array
            // of the row's cells. No enclosing braces are added, so the text is not a complete
            // JSON value on its own.
            if (dt != null && dt.Rows.Count >= 1)
            {
                int rowNumber = 0;
                StringBuilder result = new StringBuilder();

                //for循环开始
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    rowNumber = rowNumber + 1;
                    // rowNumber always equals i + 1 here.
                    result.Append("\"" + rowNumber.ToString() + "\"");
                    result.Append(":");
                    result.Append("[");
                    
                    //对列名循环
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        // DBNull.ToString returns an empty string, so DBNull cells appear as "".
                        if (dt.Rows[i][j].GetType() == typeof(string) || dt.Rows[i][j].GetType() == typeof(System.DBNull))
                        {
                            result.Append(JsonConvert.ToString(dt.Rows[i][j].ToString()));
                        }
                        else
                        {
                            result.Append(JsonConvert.ToString(dt.Rows[i][j]));
                        }
                        result.Append(",");
                    }
                    result.Replace(',', ']', result.Length - 1, 1);
                    result.Append(",");
                }
                  
                // Replaces the separator after the last row with a space. Rows (a, 1) and (b, 2)
                // give "1":["a",1],"2":["b",2] followed by a space.
                result.Replace(',', ' ', result.Length - 1, 1);
                
                return result.ToString();
            }
            else
            {
                return string.Format("{{\"{0}\"}}", dt?.TableName);
            }
        }


        public static Dictionary<string, string> GetJson(string jsonString)
        {
            // UseSimpleDictionaryFormat makes the serializer read an ordinary object such as
            // {"a":"1"} as a dictionary with key a and value 1, instead of the key/value array
            // format.
            System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Dictionary<string, string>), new System.Runtime.Serialization.Json.DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            // ReadObject throws for text that does not fit this shape, and nothing here catches
            // it.
            Dictionary<string, string> obj = (Dictionary<string, string>)ser.ReadObject(stream);
            return obj;
        }

        /// <summary>
        /// 获取Json字符串的键值
        /// </summary>
        /// <param name="jsonString"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetValInJson(string jsonString, string key)
        {
            // key becomes part of a regular expression, so any regex metacharacters in it act as
            // pattern syntax. The pattern requires the colon directly after the quoted key.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("\"" + key + "\":");
            string[] sArray = reg.Split(jsonString);
            // Split returns the text before the first occurrence, then the text between
            // occurrences. Fewer than two parts means the key was not found.
            if (sArray.Length < 2)
                return string.Empty;
            else
            {
                int length = 0;
                // The value is cut at the first matching delimiter rather than parsed: an array
                // ends at the first ], an object at the first }, and a scalar at the next comma
                // or, if none follows, at the next }. In {"a":1,"b":"x"}, key a gives 1 and key b
                // gives "x" with its quotes. Only the first occurrence of the key is used.
                if (sArray[1][0] == '[')
                    length = sArray[1].IndexOf(']') + 1;
                else if (sArray[1][0] == '{')
                    length = sArray[1].IndexOf('}') + 1;
                else if (sArray[1].IndexOf(',') >= 0)
                    length = sArray[1].IndexOf(',');
                else
                {
                    length = sArray[1].IndexOf("}");
                }
                return sArray[1].Substring(0, length);
            }
        }
    }

    //JSON封装、解析
    public class JsonDataFormatManager : JCSassDataFormat
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public JsonDataFormatManager()
        {
        }
        #endregion
        #region JCSassDataFormat成员

        public string SerializeObject(object targetObj)
        {
            // JavaScriptDateTimeConverter writes DateTime values as new Date(milliseconds)
            // constructor calls, so any output that contains dates is JavaScript rather than
            // strict JSON.
            string result = Newtonsoft.Json.JsonConvert.SerializeObject(targetObj, new Newtonsoft.Json.Converters.JavaScriptDateTimeConverter());
            return result;
        }

        public string SerializeObjectWithHeader(object targetObj, int resultCount)
        {
            // Wraps the object as results in a header whose success is always true and whose
            // totalCounts is resultCount.
            JsonHeadDef resultObj = new JsonHeadDef(true, resultCount, targetObj);
            string result = Newtonsoft.Json.JsonConvert.SerializeObject(resultObj, new Newtonsoft.Json.Converters.JavaScriptDateTimeConverter());
            return result;
        }

        public string SerializeRealTimeWithHeader(object targetObj, int resultCount, DateTime realDataTime)
        {
            // Wraps the same way with an added updateTime, written by the same date converter.
            JsonRealTimeHeadDef resultObj = new JsonRealTimeHeadDef(true, resultCount, targetObj, realDataTime);
            string result = Newtonsoft.Json.JsonConvert.SerializeObject(resultObj, new Newtonsoft.Json.Converters.JavaScriptDateTimeConverter());
            return result;
        }

        /// <summary>
        /// 反序列化Json格式的数据
        /// </summary>
        /// <param name="inputStr"></param>
        /// <returns></returns>
        public T DeserializeObject<T>(string inputStr)
        {
            // Any exception, including one for a null input, is swallowed and default(T) is
            // returned. That is null for classes; for the Result struct it is a value with every
            // field zero or null.
            T response = default(T);
            try
            {
                response = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(inputStr);
            }
            catch { }
            return response;
        }
        #endregion
    }
    //XML封装、解析
    public class XmlDataFormatManager : JCSassDataFormat
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public XmlDataFormatManager()
        {
        }
        #endregion
        #region JCSassDataFormat成员

        /// <summary>
        /// 序列化Xml格式的字符串
        /// </summary>
        /// <param name="targetObj"></param>
        /// <returns></returns>
        public string SerializeObject(object targetObj)
        {
            // Each member of this format returns an empty string or default(T) without reading its
            // input, so Create(FormatType.XmlType) yields a format whose output is always empty.
            return string.Empty;
        }

        /// <summary>
        /// 带数据头（状态结果回复，数据记录行数）的序列化结果
        /// </summary>
        /// <param name="targetObj"></param>
        /// <param name="resultCount"></param>
        /// <returns></returns>
        public string SerializeObjectWithHeader(object targetObj, int resultCount)
        {
            return string.Empty;
        }

        public string SerializeRealTimeWithHeader(object targetObj, int resultCount, DateTime realDataTime)
        {
            return string.Empty;
        }

        /// <summary>
        /// 反序列化Xml格式的数据
        /// </summary>
        /// <param name="inputStr"></param>
        /// <returns></returns>
        public T DeserializeObject<T>(string inputStr)
        {
            return default(T);
        }
        #endregion
    }

    /// <summary>
    /// 读取接口API返回的结果
    /// </summary>
    public struct Result
    {
        /// <summary>
        /// 是否请求成功
        /// </summary>
        public bool Success;
        /// <summary>
        /// 请求成功返回的代码
        /// </summary>
        public StatusCode Code;

        /// <summary>
        /// 请求成功后返回的信息
        /// </summary>
        public string Message;

        /// <summary>
        /// 设置返回的结果
        /// </summary>
        public string ResultData;

        /// <summary>
        /// Failure defaults to StatusCode.Others with the message "error"; both branches set
        /// ResultData to empty. CloudService's requests start from Result(false), so these values
        /// are returned whenever no reply replaces them.
        /// </summary>
        public Result(bool success)
        {
            Success = success;
            if (success)
            {
                Code = StatusCode.Normal;
                Message = string.Empty;
                ResultData = string.Empty;
            }
            else
            {
                Code = StatusCode.Others;
                Message = "error";
                ResultData = string.Empty;
            }
        }
    }

    /// <summary>
    /// 读取接口API返回的结果
    /// </summary>
    public struct ResultInfo
    {
        /// <summary>
        /// 是否请求成功
        /// </summary>
        public bool Success;
        /// <summary>
        /// 请求成功返回的代码
        /// </summary>
        public StatusCode Code;

        /// <summary>
        /// 请求成功后返回的信息
        /// </summary>
        public string Message;

        public ResultInfo(bool success)
        {
            Success = success;
            if (success)
            {
                Code = StatusCode.Normal;
                Message = string.Empty;
            }
            else
            {
                Code = StatusCode.Others;
                Message = "error";
            }
        }
        /// <summary>
        /// Copies the status fields of a Result and leaves out ResultData.
        /// </summary>
        public ResultInfo(Result result)
        {
            Code = result.Code;
            Message = result.Message;
            Success = result.Success;
        }
    }

    /// <summary>
    /// 用户登陆Sass服务器返回的详细信息
    /// </summary>
    public class UserLoginInfo
    {
        /// <summary>
        /// 返回结果是否正确
        /// </summary>
        public bool Success;

        /// <summary>
        /// 返回结果信息
        /// </summary>
        public string Message;

        /// <summary>
        /// 返回个人信息详情
        /// </summary>
        public UserInfo UserDetail;
    }

    /// <summary>
    /// 返回的用户信息
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID { get; set; }
        /// <summary>
        /// 用户手机号码
        /// </summary>
        public string Phone { get; set; }
        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }
        /// <summary>
        /// 用户令牌
        /// </summary>
        public string Token { get; set; }
    }

    /// <summary>
    /// Field holder for a decoded reply. Newtonsoft fills public fields as well as properties and
    /// matches names without regard to case.
    /// </summary>
    public class CountryList
    {
        public bool Success;
        public string Message;
        public List< Country> CountryDetailList;
    }

    public class Country
    {
        /// <summary>
        /// 国家名字
        /// </summary>
        public string CountryName { get; set; }
        /// <summary>
        /// 国家编码
        /// </summary>
        public string CountryCode { get; set; }
    }

    /// <summary>
    /// 发送验证码返回的信息
    /// </summary>
    public class SendVerifycode
    {
        /// <summary>
        /// 返回结果是否正确
        /// </summary>
        public bool Success;

        /// <summary>
        /// 返回结果信息
        /// </summary>
        public string Message;
        /// <summary>
        /// 验证码
        /// </summary>
        public string Code;
    }


    /// <summary>
    /// 获取标签模板返回的详细信息
    /// </summary>
    public class TemplateInfo
    {
        /// <summary>
        /// 返回结果是否正确
        /// </summary>
        public bool Success;

        /// <summary>
        /// 返回结果信息
        /// </summary>
        public string Message;

        /// <summary>
        /// 返回标签模板列表
        /// </summary>
        public List<TemplateList> TemplateList { get; set; }
    }

    /// <summary>
    /// 标签模板详情
    /// </summary>
    public class TemplateList
    {
        /// <summary>
        /// Name matching ignores case but not underscores, so names such as One_code bind only to
        /// keys spelled with the same underscores.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 标签ONECODE
        /// </summary>
        public string One_code { get; set; }
        /// <summary>
        /// 标签标题
        /// </summary>
        public string TemplateName { get; set; }
        /// <summary>
        /// 标签缩略图
        /// </summary>
        public string thumb { get; set; }
        /// <summary>
        /// 标签类型
        /// </summary>
        public int LableType { get; set; }
        /// <summary>
        /// 标签纸高度
        /// </summary>
        public double Height { get; set; }
        /// <summary>
        /// 标签纸宽度
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// 标签纸旋转角度
        /// </summary>
        public double Rotate { get; set; }
        /// <summary>
        /// 连接线方向
        /// </summary>
        public int Cable_direction { get; set; }
        /// <summary>
        /// 连接线长度
        /// </summary>
        public int Cable_length { get; set; }
        /// <summary>
        /// 标签添加时间
        /// </summary>
        public DateTime Add_time { get; set; }
        /// <summary>
        /// 标签更新时间
        /// </summary>
        public DateTime Update_time { get; set; }
        /// <summary>
        /// 标签状态(0:正常,1:已删除)
        /// </summary>
        public int Is_del { get; set; }
        /// <summary>
        /// 是否热门(0:正常,1:热门)
        /// </summary>
        public int Is_hot { get; set; }
        /// <summary>
        /// 发布状态(0:开放,1:禁止)
        /// </summary>
        public int Is_private { get; set; }
        /// <summary>
        /// 行业分类名字
        /// </summary>
        public string Industry_name { get; set; }
        /// <summary>
        /// 产品分类名字
        /// </summary>
        public string Cat_name { get; set; }
        /// <summary>
        /// 支持设备ID列表
        /// </summary>
        public string[] Machine_id { get; set; }
        /// <summary>
        /// 支持设备名字列表
        /// </summary>
        public string Machine_name { get; set; }
        /// <summary>
        /// 标签模板类型 0:普通 1:绑定单条 2:绑定多条
        /// </summary>
        public int Template_type { get; set; }
        /// <summary>
        /// 行业分类ID
        /// </summary>
        public int Industry_id { get; set; }
        /// <summary>
        /// 产品分类ID
        /// </summary>
        public int Cat_id { get; set; }
        /// <summary>
        /// 适合平台ID数组
        /// </summary>
        public string[] Adapt_platform { get; set; }
        /// <summary>
        /// 适合平台名称字符串
        /// </summary>
        public string Adapt_platform_name { get; set; }
    }
}

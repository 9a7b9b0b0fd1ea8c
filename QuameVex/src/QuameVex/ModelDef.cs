/*
 * Reply envelopes written by JsonDataFormatManager. JsonHeadDef carries a success flag, a record
 * count and the payload; JsonRealTimeHeadDef adds the data's time. The lowercase field names
 * become the JSON keys exactly as written.
 */
using System;

namespace QuameVex
{
    /// <summary>
    /// JSON数据头项回复格式
    /// </summary>
    public struct JsonHeadDef
    {
        public bool success;
        public int totalCounts;

        public Object results;

        public JsonHeadDef(bool result, int recordNum, Object resultstr)
        {
            this.success = result;
            totalCounts = recordNum;
            results = resultstr;
        }
    }

    public struct JsonRealTimeHeadDef
    {
        public bool success;
        public int totalCounts;
        /// <summary>
        /// Written as a JavaScript Date constructor by the serializer's date converter.
        /// </summary>
        public DateTime updateTime;

        public Object results;

        public JsonRealTimeHeadDef(bool result, int recordNum, Object resultstr, DateTime realTime)
        {
            this.success = result;
            totalCounts = recordNum;
            updateTime = realTime;
            results = resultstr;
        }
    }
}

/*
 * Looks up the machine's public IP address through one HTTP service, then posts that address to a
 * second service and returns the country, region and city it reports. Callers share one lazily
 * created instance. GetPosition calls GetIpAddress first. Any exception from either request or
 * from parsing is logged through LogInfoManager and turned into a null result.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using QuameVex.Utils;
using System.Reflection;

namespace QuameVex
{
    /// <summary>
    /// 获取地理位置信息
    /// </summary>
    public class GeographyPositionService
    {
        private static GeographyPositionService single = null;

        private GeographyPositionService()
        {
        }

        public static GeographyPositionService Instance
        {
            get
            {
                if (single == null)
                    single = new GeographyPositionService();
                return single;
            }
        }

        /// <summary>
        /// 获取IP
        /// </summary>
        /// <returns></returns>
        public string GetIpAddress()
        {
            string retValue = string.Empty;
            string strResult = HttpUtils.Get("https://www.taobao.com/help/getip.php");
            // The reply wraps its JSON in a callback call. Removing the callback name and every
            // parenthesis in the text leaves the bare object for the parser.
            var Data = strResult.Replace("ipCallback", "").Replace("(", "").Replace(")", "");
            var Obj = JsonConvert.DeserializeObject(Data);
            string IpAddress = string.Empty;
            // Each pass overwrites IpAddress, so the result is the value of the last property in
            // the object. An object with no properties yields an empty string.
            foreach (var item in (Newtonsoft.Json.Linq.JObject)Obj)
            {
                IpAddress = (string)item.Value;
            }
            return IpAddress;
        }

        /// <summary>
        /// 获取国家、省份和城市
        /// </summary>
        /// <returns></returns>
        public List<string> GetPosition()
        {
            List<string> lstRet = new List<string>();
            try
            {
                string country = string.Empty, region = string.Empty, city = string.Empty;
                string strResult = HttpUtils.Post("http://ip.taobao.com/service/getIpInfo.php", string.Format("ip={0}", GetIpAddress()), "http://ip.taobao.com");
                var Obj = JsonConvert.DeserializeObject(strResult);
                foreach (var item in (Newtonsoft.Json.Linq.JObject)Obj)
                {
                    // Properties are read in the order they appear. If "code" comes first and is
                    // not "0", the loop stops before "data" and the list holds three empty
                    // strings. If "data" comes before a failing "code", its values have already
                    // been kept.
                    if (item.Key.Equals("code") && !((string)item.Value).Equals("0"))
                    {
                        break;
                    }
                    if (item.Key.Equals("data"))
                    {
                        country = item.Value["country"].ToString();
                        region = item.Value["region"].ToString();
                        city = item.Value["city"].ToString();
                    }
                }
                // A successful call always returns exactly three entries in this order, with empty
                // strings where nothing was read.
                lstRet.Add(country);
                lstRet.Add(region);
                lstRet.Add(city);
            }
            catch (Exception e)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}",
                    MethodBase.GetCurrentMethod().Name,
                    e.Message));
                // Null marks a failed request or parse, as distinct from a reply that simply
                // carried no data.
                return null;
            }
            return lstRet;
        }
    }
}

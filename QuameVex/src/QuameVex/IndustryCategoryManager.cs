/*
 * Fetches the industry category tree from the print service in CloudService and turns its JSON
 * array into a two-level list of CategoryList objects. GetAllCat builds the URL from PrintURL and
 * the language code and posts the request. On a non-normal status or any exception it logs and
 * returns null. DeserializeListResult makes each array entry a top-level industry and each entry
 * in its "cat" array a child. The IndustryCategory object records success and message, but only
 * its list reaches the caller.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace QuameVex
{
    /// <summary>
    /// 获取多行业分类
    /// </summary>
    public class IndustryCategoryManager
    {
        private static IndustryCategoryManager single = null;

        private IndustryCategoryManager()
        {
        }

        public static IndustryCategoryManager Instance
        {
            get
            {
                if (single == null)
                    single = new IndustryCategoryManager();
                return single;
            }
        }
        /// <summary>
        /// 获取所有行业
        /// </summary>
        /// <param name="lang">语言 ch:中文简体 en:英文 ct:中文繁体</param>
        /// <returns></returns>
        public List<CategoryList> GetAllCat(String lang="ch")
        {
            IndustryCategory result = new IndustryCategory();
            try
            {
                string Url = string.Format("{0}/all_cat?lang={1}", CloudService.Instance.PrintURL, lang);
                Result Ret = CloudService.Instance.Request_WebRequest(Url, 35000, null,
                    "POST", string.Empty);
                result.Success = Ret.Success;
                result.Message = Ret.Message;
                result.CategoryList = null;
                // A failed status is logged with the method name and service message, and the
                // caller gets null, the same as for an exception.
                if (Ret.Code != StatusCode.Normal)
                {
                    LogInfoManager.Log(string.Format("[{0}]:{1}",
                    MethodBase.GetCurrentMethod().Name,
                        Ret.Message));
                    return null;
                }
                // An empty response body also yields null here, but unlike the failures above it
                // is not logged.
                result.CategoryList = DeserializeListResult(Ret.ResultData);
                return result.CategoryList;
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}",
                    MethodBase.GetCurrentMethod().Name,
                        ex.Message));
                result.Success = false;
                result.Message = ex.Message;
                return null;
            }
        }

        private List<CategoryList> DeserializeListResult(string resultData)
        {
            List<CategoryList> lstInd = new List<CategoryList>();
            // A null resultData throws on Length, and the catch in GetAllCat handles it.
            if (resultData.Length == 0)
            {
                return null;
            }

            var Obj = JsonConvert.DeserializeObject(resultData);
            // If the JSON is not an array, the as-cast gives null and the foreach throws, which
            // GetAllCat catches and logs.
            foreach (JToken item in (Obj as Newtonsoft.Json.Linq.JArray))
            {
                JObject itemValue = (JObject)item;
                CategoryList industry = new CategoryList();
                industry.id = Convert.ToInt32(itemValue["id"]);
                industry.name = itemValue["name"].ToString();
                // Level 0 marks a top-level industry. Children store their parent's id in level.
                industry.level = 0;
                industry.CategoryLists = new List<CategoryList>();
                foreach (JToken _item in itemValue["cat"])
                {
                    CategoryList categorylist = new CategoryList();
                    // Child ids are offset by 10000, which keeps them apart from parent ids while
                    // parent ids stay below 10000. For example, child 5 under industry 3 becomes
                    // id 10005 with level 3.
                    categorylist.id = Convert.ToInt32(_item["id"]) + 10000;
                    categorylist.name = _item["name"].ToString();
                    categorylist.level = industry.id;
                    industry.CategoryLists.Add(categorylist);
                }
                lstInd.Add(industry);
            }
            return lstInd;
        }
    }
}

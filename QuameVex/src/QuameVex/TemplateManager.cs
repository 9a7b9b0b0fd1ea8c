/*
 * Fetches template lists and single template details from a cloud print service, maps the JSON
 * replies into TemplateList and TemplateDetailData objects, and handles local template image
 * files. Each remote method builds a URL on CloudService.Instance.PrintURL, or on SyvotroPrintURL
 * when lang is "en", and sends a POST with a 35000 timeout and an empty body through
 * Request_WebRequest. When the reply code is StatusCode.Normal, ResultData goes to
 * DeserializeTemplateResult or DeserializeTemplateDetailData; any other code or an exception is
 * logged through LogInfoManager and gives null. GetLocalTemplateDetailsListById and
 * GetTemplateDetailsListById choose one of these fetches from a type string. DownLoadImage saves a
 * PNG and sets its creation time from the number after the first underscore in the file name,
 * which GetTime converts, and GetFileNameList reads the part before that underscore back from the
 * saved names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

using Newtonsoft.Json.Linq;

namespace QuameVex
{
    /// <summary>
    /// Template
    /// </summary>
    public class TemplateManager
    {
        /// <summary>
        /// The one shared instance; it stays null until Instance is first read.
        /// </summary>
        private static TemplateManager single = null;

        /// <summary>
        /// Private, so the only way to get an object is through Instance.
        /// </summary>
        private TemplateManager()
        {
        }

        /// <summary>
        /// Creates the object on first read and returns that same object on every later read.
        /// </summary>
        public static TemplateManager Instance
        {
            get
            {
                if (single == null)
                {
                    single = new TemplateManager();
                }

                return single;
            }
        }

        /// <summary>
        /// Hot
        /// </summary>
        public List<TemplateList> GetHotTemplateList()
        {
            // The caller only ever gets the list or null. A non-Normal code, a thrown exception
            // and a reply that fails to parse all end as null, so the Success and Message set on
            // tInfo are not seen outside this method.
            TemplateInfo tInfo = new TemplateInfo();
            try
            {
                // The hot list sends no query parameters; the POST body is an empty string.
                string url = string.Format("{0}/template/hot", CloudService.Instance.PrintURL);
                var result = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", string.Empty);
                tInfo.Success = result.Success;
                tInfo.Message = result.Message;
                tInfo.TemplateList = null;

                // Only StatusCode.Normal counts as success here; result.Success does not decide
                // the branch.
                if (result.Code == StatusCode.Normal)
                {
                    tInfo.TemplateList = DeserializeTemplateResult(result.ResultData);
                    return tInfo.TemplateList;
                }
                else
                {
                    // The log line takes the form "[GetHotTemplateList]:<message>", with the name
                    // read by reflection at run time.
                    LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, result.Message));
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                tInfo.Success = false;
                tInfo.Message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Daily
        /// </summary>
        public List<TemplateList> GetDailyTemplateList()
        {
            TemplateInfo tInfo = new TemplateInfo();
            try
            {
                // Same request, parse and logging flow as GetHotTemplateList; only the path
                // differs.
                string url = string.Format("{0}/template/daily", CloudService.Instance.PrintURL);
                var result = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", string.Empty);
                tInfo.Success = result.Success;
                tInfo.Message = result.Message;
                tInfo.TemplateList = null;

                if (result.Code == StatusCode.Normal)
                {
                    tInfo.TemplateList = DeserializeTemplateResult(result.ResultData);
                    return tInfo.TemplateList;
                }
                else
                {
                    LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, result.Message));
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                tInfo.Success = false;
                tInfo.Message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// No Pages
        /// </summary>
        public List<TemplateList> GetIndustryTemplateList()
        {
            TemplateInfo tInfo = new TemplateInfo();
            try
            {
                // Sends no industry, category or limit parameter. The overloads below add them.
                string url = string.Format("{0}/template/list", CloudService.Instance.PrintURL);
                var result = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", string.Empty);
                tInfo.Success = result.Success;
                tInfo.Message = result.Message;
                tInfo.TemplateList = null;

                if (result.Code == StatusCode.Normal)
                {
                    tInfo.TemplateList = DeserializeTemplateResult(result.ResultData);
                    return tInfo.TemplateList;
                }
                else
                {
                    LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, result.Message));
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                tInfo.Success = false;
                tInfo.Message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// List By industry_id && cat_id
        /// </summary>
        public List<TemplateList> GetIndustryTemplateList(int industry_id, int cat_id)
        {
            TemplateInfo tInfo = new TemplateInfo();
            try
            {
                // Both ids are written as plain integers, and limit=9999 asks for up to 9999
                // entries in one reply. For example, industry_id 3 and cat_id 7 give
                // "<PrintURL>/template/list?industry_id=3&cat_id=7&limit=9999".
                string url = string.Format("{0}/template/list?industry_id={1}&cat_id={2}&limit=9999", CloudService.Instance.PrintURL, industry_id, cat_id);
                var result = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", string.Empty);
                tInfo.Success = result.Success;
                tInfo.Message = result.Message;
                tInfo.TemplateList = null;

                if (result.Code == StatusCode.Normal)
                {
                    tInfo.TemplateList = DeserializeTemplateResult(result.ResultData);
                    return tInfo.TemplateList;
                }
                else
                {
                    LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, result.Message));
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                tInfo.Success = false;
                tInfo.Message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// List By keywords
        /// </summary>
        public List<TemplateList> GetIndustryTemplateList(string keywords)
        {
            TemplateInfo tInfo = new TemplateInfo();
            try
            {
                // Uri.EscapeDataString keeps the keywords inside a single parameter: a space
                // becomes %20 and "&" becomes %26. Null keywords make it throw
                // ArgumentNullException, which the catch logs before returning null. from=3 and
                // lang=zh-cn are fixed.
                string url = string.Format("{0}/template/list?from=3&limit=9999&keywords={1}&lang=zh-cn", CloudService.Instance.PrintURL, Uri.EscapeDataString(keywords));
                var result = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", string.Empty);
                tInfo.Success = result.Success;
                tInfo.Message = result.Message;
                tInfo.TemplateList = null;

                if (result.Code == StatusCode.Normal)
                {
                    tInfo.TemplateList = DeserializeTemplateResult(result.ResultData);
                    return tInfo.TemplateList;
                }
                else
                {
                    LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, result.Message));
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                tInfo.Success = false;
                tInfo.Message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Search From platformTemplate
        /// </summary>
        public List<TemplateList> GetPlatformTemplateByKeywords(string keywords)
        {
            TemplateInfo tInfo = new TemplateInfo();
            try
            {
                // Same keyword search against platformTemplate/lists with platform_id=2. It
                // differs from GetPlatformTemplateByList(string) only in leaving out is_private=0.
                string url = string.Format("{0}/platformTemplate/lists?platform_id=2&limit=9999&keywords={1}&lang=zh-cn", CloudService.Instance.PrintURL, Uri.EscapeDataString(keywords));
                var result = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", string.Empty);
                tInfo.Success = result.Success;
                tInfo.Message = result.Message;
                tInfo.TemplateList = null;

                if (result.Code == StatusCode.Normal)
                {
                    tInfo.TemplateList = DeserializeTemplateResult(result.ResultData);
                    return tInfo.TemplateList;
                }
                else
                {
                    LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, result.Message));
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                tInfo.Success = false;
                tInfo.Message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Get PlatformTemplate
        /// </summary>
        public List<TemplateList> GetPlatformTemplateByList(string keywords)
        {
            TemplateInfo tInfo = new TemplateInfo();
            try
            {
                // Adds is_private=0 to the otherwise identical query used by
                // GetPlatformTemplateByKeywords.
                string url = string.Format("{0}/platformTemplate/lists?is_private=0&platform_id=2&limit=9999&keywords={1}&lang=zh-cn", CloudService.Instance.PrintURL, Uri.EscapeDataString(keywords));
                var result = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", string.Empty);
                tInfo.Success = result.Success;
                tInfo.Message = result.Message;
                tInfo.TemplateList = null;

                if (result.Code == StatusCode.Normal)
                {
                    tInfo.TemplateList = DeserializeTemplateResult(result.ResultData);
                    return tInfo.TemplateList;
                }
                else
                {
                    LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, result.Message));
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                tInfo.Success = false;
                tInfo.Message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// PlatformTemplate
        /// </summary>
        public List<TemplateList> GetPlatformTemplateByList(int industry_id, int cat_id, string lang = "ch")
        {
            TemplateInfo tInfo = new TemplateInfo();
            try
            {
                string urlPath = CloudService.Instance.PrintURL;
                // Only the exact, case-sensitive value "en" switches to SyvotroPrintURL. The
                // default "ch" and any other value keep PrintURL.
                if (lang == "en")
                {
                    urlPath = CloudService.Instance.SyvotroPrintURL;
                }
                // The query always sends lang=zh-cn, whichever base URL was chosen above; the lang
                // argument only picks the base.
                string url = string.Format("{0}/platformTemplate/lists?is_private=0&platform_id=2&limit=9999&industry_id={1}&cat_id={2}&lang=zh-cn", urlPath, industry_id, cat_id);
                var result = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", string.Empty);
                tInfo.Success = result.Success;
                tInfo.Message = result.Message;
                tInfo.TemplateList = null;

                if (result.Code == StatusCode.Normal)
                {
                    tInfo.TemplateList = DeserializeTemplateResult(result.ResultData);
                    return tInfo.TemplateList;
                }
                else
                {
                    LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, result.Message));
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                tInfo.Success = false;
                tInfo.Message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// List For Offline(Download)
        /// </summary>
        public List<TemplateList> GetIndustryOfflineTemplateList(int industry_id, int cat_id, string template_ids, string lang = "ch")
        {
            TemplateInfo tInfo = new TemplateInfo();
            try
            {
                string url = string.Empty;
                string urlPath = CloudService.Instance.PrintURL;
                if (lang == "en")
                {
                    urlPath = CloudService.Instance.SyvotroPrintURL;
                }
                // template_ids is added raw as its own query part, so it must already be in
                // "key=value" form and escaped. An empty string leaves it out. A null value throws
                // on .Length, and the catch turns that into null.
                if (template_ids.Length == 0)
                {
                    url = string.Format("{0}/template/list_for_offline?industry_id={1}&cat_id={2}&limit=9999&lang={3}", urlPath, industry_id, cat_id, lang);
                }
                else
                {
                    // For example, industry_id 3, cat_id 7, template_ids "ids=1,2" and lang "en"
                    // give
                    // "<SyvotroPrintURL>/template/list_for_offline?industry_id=3&cat_id=7&limit=9999&ids=1,2&lang=en".
                    // Unlike GetPlatformTemplateByList, the lang argument itself is sent.
                    url = string.Format("{0}/template/list_for_offline?industry_id={1}&cat_id={2}&limit=9999&{3}&lang={4}", urlPath, industry_id, cat_id, template_ids, lang);
                }

                var result = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", string.Empty);
                tInfo.Success = result.Success;
                tInfo.Message = result.Message;
                tInfo.TemplateList = null;

                if (result.Code == StatusCode.Normal)
                {
                    tInfo.TemplateList = DeserializeTemplateResult(result.ResultData);
                    return tInfo.TemplateList;
                }
                else
                {
                    LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, result.Message));
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                tInfo.Success = false;
                tInfo.Message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// PlatformTemplate
        /// </summary>
        public List<TemplateList> GetPlatformTemplateOfflineTemplateList(int industry_id, int cat_id, string template_ids, string lang = "ch")
        {
            TemplateInfo tInfo = new TemplateInfo();
            try
            {
                string url = string.Empty;
                string urlPath = CloudService.Instance.PrintURL;
                if (lang == "en")
                {
                    urlPath = CloudService.Instance.SyvotroPrintURL;
                }
                // Same branching as GetIndustryOfflineTemplateList, but against
                // platformTemplate/list_for_offline with is_private=0 and platform_id=2 added.
                if (template_ids.Length == 0)
                {
                    url = string.Format("{0}/platformTemplate/list_for_offline?is_private=0&platform_id=2&industry_id={1}&cat_id={2}&limit=9999&lang={3}", urlPath, industry_id, cat_id, lang);
                }
                else
                {
                    url = string.Format("{0}/platformTemplate/list_for_offline?is_private=0&platform_id=2&industry_id={1}&cat_id={2}&limit=9999&{3}&lang={4}", urlPath, industry_id, cat_id, template_ids, lang);
                }

                var result = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", string.Empty);
                tInfo.Success = result.Success;
                tInfo.Message = result.Message;
                tInfo.TemplateList = null;

                if (result.Code == StatusCode.Normal)
                {
                    tInfo.TemplateList = DeserializeTemplateResult(result.ResultData);
                    return tInfo.TemplateList;
                }
                else
                {
                    LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, result.Message));
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                tInfo.Success = false;
                tInfo.Message = ex.Message;
                return null;
            }
        }


        /// <summary>
        /// Template Data
        /// </summary>
        public TemplateDetail GetTemplateData(int templateId)
        {
            // On success the whole TemplateDetail wrapper is returned, not just its data. Every
            // failure returns null, so the Success and Message set below never reach the caller on
            // failure.
            TemplateDetail temp = new TemplateDetail();
            try
            {
                string url = string.Format("{0}/template/get?id={1}", CloudService.Instance.PrintURL, templateId);
                var result = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", string.Empty);
                temp.Success = result.Success;
                temp.Message = result.Message;
                temp.DetailData = null;

                if (result.Code == StatusCode.Normal)
                {
                    // DeserializeTemplateDetailData has no catch of its own. Malformed JSON or a
                    // missing field therefore throws here, lands in the catch below and gives
                    // null.
                    temp.DetailData = DeserializeTemplateDetailData(result.ResultData);
                    return temp;
                }
                else
                {
                    LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, result.Message));
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                temp.Success = false;
                temp.Message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// TemplateList
        /// </summary>
        private List<TemplateList> DeserializeTemplateResult(string responseJson)
        {
            // The reply must be an object with a "list" array. If "list" is absent, the cast
            // yields null and .Count throws. The catch then logs the error and the whole result is
            // null.
            try
            {
                List<TemplateList> templatesList = new List<TemplateList>();
                JObject responseObj = JObject.Parse(responseJson);
                JArray templateArray = (JArray)responseObj["list"];
                for (int i = 0; i < templateArray.Count; i++)
                {
                    TemplateList tl = new TemplateList();
                    // Casting an element that is not a JSON object throws, which drops the whole
                    // list rather than just that entry.
                    JObject job = (JObject)templateArray[i];
                    // A null element adds one null entry and stops the loop, so any later elements
                    // are not read.
                    if (job == null)
                    {
                        tl = null;
                        templatesList.Add(tl);
                        break;
                    }
                    tl.Id = Convert.ToInt32(job["id"]);
                    // Calling ToString on an absent key throws. one_code, name and thumb, like
                    // every other key read this way, are therefore required for each entry.
                    tl.One_code = job["one_code"].ToString();
                    tl.TemplateName = job["name"].ToString();
                    tl.thumb = job["thumb"].ToString();
                    tl.LableType = Convert.ToInt32(job["type"]);
                    tl.Height = Convert.ToDouble(job["height"]);
                    tl.Width = Convert.ToDouble(job["width"]);
                    tl.Rotate = Convert.ToDouble(job["rotate"]);
                    // cable_direction, cable_length and is_private may be JSON null; a null Value
                    // maps to 0. The key itself must exist, or the cast gives null and .Value
                    // throws.
                    if (((JValue)job["cable_direction"]).Value != null)
                    {
                        tl.Cable_direction = Convert.ToInt32(job["cable_direction"]);
                    }
                    else
                    {
                        tl.Cable_direction = 0;
                    }

                    if (((JValue)job["cable_length"]).Value != null)
                    {
                        tl.Cable_length = Convert.ToInt32(job["cable_length"]);
                    }
                    else
                    {
                        tl.Cable_length = 0;
                    }
                    // add_time is required. A value Convert.ToDateTime cannot handle throws and
                    // fails the whole list.
                    tl.Add_time = Convert.ToDateTime(job["add_time"]);

                    // An empty update_time copies Add_time, so Update_time always holds a real
                    // date.
                    if (job["update_time"].ToString().Length == 0)
                    {
                        tl.Update_time = tl.Add_time;
                    }
                    else
                    {
                        tl.Update_time = Convert.ToDateTime(job["update_time"]);
                    }
                    tl.Is_del = Convert.ToInt32(job["is_del"]);
                    tl.Is_hot = Convert.ToInt32(job["is_hot"]);
                    if (((JValue)job["is_private"]).Value != null)
                    {
                        tl.Is_private = Convert.ToInt32(job["is_private"]);
                    }
                    else
                    {
                        tl.Is_private = 0;
                    }

                    tl.Industry_name = job["industry_name"].ToString();
                    tl.Cat_name = job["cat_name"].ToString();
                    // machine_id must be an array, and its length sizes Machine_id. For example,
                    // ["a","b"] becomes a two-element string array in the same order.
                    JArray machineIdArray = (JArray)job["machine_id"];
                    tl.Machine_id = new string[machineIdArray.Count];
                    for (int j = 0; j < machineIdArray.Count; j++)
                    {
                        tl.Machine_id[j] = (string)machineIdArray[j];
                    }
                    tl.Machine_name = job["machine_name"].ToString();
                    tl.Template_type = Convert.ToInt32(job["template_type"]);
                    tl.Industry_id = Convert.ToInt32(job["industry_id"]);
                    tl.Cat_id = Convert.ToInt32(job["cat_id"]);
                    // Entries are kept in the order the server sent them.
                    templatesList.Add(tl);
                }

                return templatesList;
            }
            catch (Exception ex)
            {
                // A parse failure is logged and returns null. Callers then return that null as
                // though the request had succeeded.
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Get All local template Names
        /// </summary>
        public List<string> GetFileNameList(string localPath)
        {
            // The folder is created if missing, so a first call returns an empty list instead of
            // throwing DirectoryNotFoundException.
            if (!Directory.Exists(localPath))
                Directory.CreateDirectory(localPath);

            List<string> rt = new List<string>();

            DirectoryInfo directory = new DirectoryInfo(localPath);
            rt.Clear();
            // DirectoryInfo.GetFiles() with no arguments lists only the top folder, not
            // subfolders, in no guaranteed order.
            foreach (FileInfo file in directory.GetFiles())
            {
                // The template id is the part before the first underscore. The extension is
                // removed as well for names with no underscore, so "12_1600000000.png" and
                // "12.png" both give "12"; a name with no extension is kept as it is.
                string[] arr = file.Name.Split('_');
                string extendFile = Path.GetExtension(file.FullName);
                rt.Add(extendFile.Length == 0 ? arr[0] : arr[0].Replace(extendFile, string.Empty));
            }

            return rt;
        }

        /// <summary>
        /// Get Full Names by LocalPath
        /// </summary>
        public List<string> GetFileFullNameList(string localPath)
        {
            if (!Directory.Exists(localPath))
                Directory.CreateDirectory(localPath);

            List<string> rt = new List<string>();

            DirectoryInfo directory = new DirectoryInfo(localPath);
            rt.Clear();
            // Reads only the top folder, like GetFileNameList, but keeps the full path instead of
            // the id. For example, "C:\t\12_1600000000.png" gives "C:\t\12_1600000000".
            foreach (FileInfo file in directory.GetFiles())
            {
                string extendFile = Path.GetExtension(file.FullName);
                // This removes the extension text wherever it appears in the full path, including
                // in directory names; a name with no extension is kept as it is.
                rt.Add(extendFile.Length == 0 ? file.FullName : file.FullName.Replace(extendFile, string.Empty));
            }

            return rt;
        }

        /// <summary>
        /// Get Local Template List
        /// </summary>
        public List<TemplateList> GetLocalTemplateDetailsListById(List<string> templateId, string templateType, int industry_id, int cat_id)
        {
            // Looks up metadata for ids found on disk by fetching the matching remote list again
            // on every call; no local file is read here.
            List<TemplateList> rt;
            try
            {
                rt = new List<TemplateList>();
                // An empty id list returns null rather than an empty list. A null list throws
                // here, and the catch also returns null.
                if (templateId.Count == 0)
                {
                    return null;
                }

                List<TemplateList> templateDetails = null;
                // Type matching is exact and case-sensitive, so "Hot" matches nothing. An unknown
                // type leaves templateDetails null and returns null. industry_id and cat_id are
                // used only for "industry".
                if ("hot".Equals(templateType))
                {
                    templateDetails = GetHotTemplateList();
                }
                else if ("daily".Equals(templateType))
                {
                    templateDetails = GetDailyTemplateList();
                }
                else if ("industry".Equals(templateType))
                {
                    templateDetails = GetIndustryTemplateList(industry_id, cat_id);
                }

                if (templateDetails == null)
                {
                    return null;
                }

                foreach (var item in templateId)
                {
                    // Adds one entry per requested id, in request order, comparing each Id as a
                    // decimal string. "12" matches Id 12, but "012" does not. An id with no match
                    // adds a null entry, so the result always has templateId.Count entries, and
                    // repeated ids repeat their entry.
                    rt.Add(templateDetails.FirstOrDefault(r => r.Id.ToString().Equals(item)));
                }

                return rt;
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Get Template Details List by Id(Contain local && Online resources)
        /// </summary>
        public List<TemplateList> GetTemplateDetailsListById(string templateType)
        {
            // Takes only a type string. Any value other than "hot" or "daily", including null,
            // falls through to the unfiltered GetIndustryTemplateList().
            try
            {
                List<TemplateList> rt = new List<TemplateList>();
                if ("hot".Equals(templateType))
                {
                    rt = GetHotTemplateList();
                }
                else if ("daily".Equals(templateType))
                {
                    rt = GetDailyTemplateList();
                }
                else
                {
                    rt = GetIndustryTemplateList();
                }

                if (rt == null)
                    return null;

                return rt;
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                return null;
            }
        }

        /// <summary>
        /// TemplateDetailData Details
        /// </summary>
        public TemplateDetailData DeserializeTemplateDetailData(string responseJson)
        {
            // There is no catch here. Invalid JSON, a non-object reply or any missing key throws
            // to the caller; GetTemplateData catches it and returns null.
            TemplateDetailData templateData = new TemplateDetailData();
            JObject templateDetails = JObject.Parse(responseJson);
            JObject printImageDeatils = null;
            if (templateDetails == null)
            {
                return null;
            }
            templateData.id = Convert.ToInt32(templateDetails["id"]);
            templateData.user_id = Convert.ToInt32(templateDetails["user_id"]);
            templateData.name = templateDetails["name"].ToString();
            templateData.industry_id = Convert.ToInt32(templateDetails["industry_id"]);
            templateData.cat_id = Convert.ToInt32(templateDetails["cat_id"]);
            templateData.download_count = Convert.ToInt32(templateDetails["download_count"]);
            // Width and height are kept as strings here, while DeserializeTemplateResult converts
            // them to doubles.
            templateData.width = templateDetails["width"].ToString();
            templateData.height = templateDetails["height"].ToString();
            templateData.type = Convert.ToInt32(templateDetails["type"]);
            // The "json" field is itself a JSON string and is parsed a second time. It must hold a
            // "printImageUrls" array with at least one item, and only the first item is kept in
            // printImageData.
            templateData.json = templateDetails["json"].ToString();
            printImageDeatils = JObject.Parse(templateData.json);
            templateData.printImageData = printImageDeatils["printImageUrls"][0].ToString();
            templateData.is_del = Convert.ToInt32(templateDetails["is_del"]);
            templateData.add_time = templateDetails["add_time"].ToString();

            templateData.update_time = templateDetails["update_time"].ToString();
            // rotate, cable_length and cable_direction are converted directly, without the null
            // checks DeserializeTemplateResult applies to the cable fields.
            templateData.rotate = Convert.ToInt32(templateDetails["rotate"]);
            templateData.cable_length = Convert.ToInt32(templateDetails["cable_length"]);
            templateData.cable_direction = Convert.ToInt32(templateDetails["cable_direction"]);
            templateData.one_code = templateDetails["one_code"].ToString();
            templateData.is_hot = Convert.ToInt32(templateDetails["is_hot"]);
            templateData.sort = Convert.ToInt32(templateDetails["sort"]);
            templateData.click_num = Convert.ToInt32(templateDetails["click_num"]);
            templateData.excel_id = templateDetails["excel_id"].ToString();
            templateData.template_type = Convert.ToInt32(templateDetails["template_type"]);
            templateData.is_private = Convert.ToInt32(templateDetails["is_private"]);
            templateData.keywords = templateDetails["keywords"].ToString();
            templateData.show_background = templateDetails["show_background"].ToString();
            // machine_id and phone are always null here; they are not read from the reply.
            templateData.machine_id = null;
            templateData.machine_name = templateDetails["machine_name"].ToString();
            templateData.phone = null;

            return templateData;
        }

        /// <summary>
        /// Convert Date to Int32
        /// </summary>
        public int ConvertDateTimeInt(DateTime time)
        {
            // TimeZone.ToLocalTime treats the epoch as UTC and moves it to local time, so the
            // result counts seconds from the epoch for a local input time. For example, in UTC+8
            // the start is 1970-01-01 08:00, and a time of 08:01:40 that day gives 100. The (int)
            // cast drops any fraction of a second.
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            int timeStamp = (int)(time - startTime).TotalSeconds;
            return timeStamp;
        }

        /// <summary>
        /// Convert string to DateTime
        /// </summary>
        public DateTime GetTime(string timeStamp)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Appending seven zeros turns seconds into 100-nanosecond ticks: "100" becomes
            // 1000000000 ticks, which is 100 seconds, added to the local epoch. This reverses
            // ConvertDateTimeInt. Input that is not a whole number makes long.Parse throw
            // FormatException.
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);

            return dtStart.Add(toNow);
        }

        /// <summary>
        /// 比较文件创建时间的大小
        /// </summary>
        /// <param name="dateTime1">自己的时间</param>
        /// <param name="dateTime2">Server端</param>
        public int CompareDateTime(DateTime dateTime1, DateTime dateTime2)
        {
            // Returns a negative number, zero or a positive number as dateTime1 is earlier than,
            // equal to or later than dateTime2. DateTime.CompareTo compares ticks only and ignores
            // Kind.
            return dateTime1.CompareTo(dateTime2);
        }

        /// <summary>
        /// Forwards all arguments to DownLoadImage and returns its result unchanged.
        /// </summary>
        public bool DownloadTemplateToLocal(string url, string fileName, string saveLocalPath, ref System.Collections.ArrayList btfDataList)
        {
            return DownLoadImage(url, fileName, saveLocalPath, ref btfDataList);
        }

        public bool DownLoadImage(string url, string fileName, string path, ref System.Collections.ArrayList btfDataList)
        {
            bool flag = false;
            try
            {
                // Sends a plain GET. The whole body is decoded by Image.FromStream, so a reply
                // that is not an image throws and the method returns false.
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.ServicePoint.Expect100Continue = false;
                webRequest.Method = "GET";
                webRequest.KeepAlive = true;
                webRequest.ContentType = "image/*";
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                Stream stream = webResponse.GetResponseStream();
                System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
                string savePath = Path.Combine(path, fileName + ".png");
                // fileName must look like "<id>_<seconds>", e.g. "12_1600000000", because arr[1]
                // is used as the creation time. Without an underscore, the index throws after the
                // image has already been written, so the file exists but the method returns false.
                string[] arr = fileName.Split('_');
                // An existing file is never overwritten. In that case flag stays false, so false
                // means either a failure or a file that was already there.
                if (!File.Exists(savePath))
                {
                    // Backslashes are replaced with the platform separator so the save path works
                    // outside Windows.
                    image.Save(savePath.Replace('\\', Path.DirectorySeparatorChar));
                    //Save Time(Sever-DateTime)
                    File.SetCreationTime(savePath, GetTime(arr[1]));
                    flag = true;
                }

                // The image is saved before the stream is closed, because an image from
                // Image.FromStream needs its stream open while it is in use.
                if (stream != null) stream.Close();
                if (webResponse != null) webResponse.Close();
                if (image != null) image.Dispose();
            }
            catch (Exception ex)
            {
                flag = false;
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
            }

            return flag;
        }

        /// <summary>
        /// Matches names by substring, so fileName "12" also picks up "112_5.png". Each match is
        /// returned as a path joined with a backslash. Every matched name not exactly equal to
        /// fileName, which includes any name with an extension, is also added to btfDataList.
        /// </summary>
        private System.Collections.ArrayList GetFileName(string path, string fileName, ref System.Collections.ArrayList btfDataList)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            DirectoryInfo directory = new DirectoryInfo(path);
            foreach (FileInfo file in directory.GetFiles())
            {
                if (file.Name.Contains(fileName))
                {
                    list.Add(path + "\\" + file.Name);
                    if (!file.Name.Equals(fileName))
                        btfDataList.Add(file.Name);
                }
            }

            return list;
        }
    }
}

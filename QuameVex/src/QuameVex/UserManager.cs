/*
 * Sends user account requests to a web service through the shared CloudService singleton: login by
 * password or by verification code, sending a verification code, fetching a country list, and
 * registration. Each public method picks a base URL, builds a query string, posts it through
 * Request_WebRequest with a 35000 timeout, and treats only StatusCode.Normal as success. Login and
 * registration store the phone and password on CloudService before the request. On success they
 * also store the returned token there and copy it into the caller's ref argument. Code login hands
 * off to UserRegister when the server answers NoRegister. Errors come back through ref msg or a
 * null or empty return, and every exception inside the try blocks is logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace QuameVex
{
    public class UserManager
            {
        /// <summary>
        /// Holds the one instance, created on the first read of Instance and reused afterwards.
        /// </summary>
        static UserManager single = null;
        private UserManager() { }

        public static UserManager Instance
                {
            get
                {
                if (single == null)
                    single = new UserManager();
                return single;
            }
        }


        /// <summary>
        /// Returns true only when the login, or the automatic registration it may trigger,
        /// succeeds. The password argument carries the password for type "1" and the verification
        /// code for type "2".
        /// </summary>
        public bool GetUserLogin(string type, string phone, string password,string countryCode, ref string msg, ref string token,string lang = "ch")
            {
                        bool result = false;
                        UserLoginInfo userLoginInfo = new UserLoginInfo();
                        try
                            {
                string url = string.Empty;
                var urlPrefix = CloudService.Instance.SassURL;
               
                // Only the exact value "en" selects the overseas base URL; the default "ch" and
                // any other value use SassURL.
                if (lang == "en")//海外版
                {
                    urlPrefix = CloudService.Instance.SyvotroSassURL;
                }

                // A type other than "1" or "2" matches no case, so url stays the empty string and
                // is still passed to the request.
                switch (type)
                {
                    case "1"://密码登陆
                        url = string.Format("{0}/login?type={1}&phone={2}&password={3}&lang={4}", urlPrefix, type, Uri.EscapeDataString(phone), Uri.EscapeDataString(password), lang);
                        break;
                    case "2"://验证码登陆

                        url = string.Format("{0}/login?type={1}&phone={2}&code={3}&lang={4}", urlPrefix, type, Uri.EscapeDataString(phone), Uri.EscapeDataString(password), lang);
                        break;
                      
                }

                                
                // JsonConvert.ToString returns password already quoted and escaped, which is why
                // no quotes surround it in the literal; type and phone are inserted exactly as
                // given.
                string postContent = "{\"data\":[{\"type\":\"" + type + "\",\"phone\":\"" + phone + "\",\"password\":" + JsonConvert.ToString(password) + "}]}";

                // These values are written before the request is sent, so they stay on
                // CloudService even when the login fails.
                CloudService.Instance.UserName = phone;
                CloudService.Instance.PassWord = password;
                Result response = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", postContent);
                            userLoginInfo.Success = response.Success;
                            userLoginInfo.Message = response.Message;
                            userLoginInfo.UserDetail = null;
                            if (response.Code == StatusCode.Normal)
                                {
                        // Reads id, phone, add_time and token from ResultData; the token becomes
                        // the shared session token used by CloudService.
                        UserInfo ui = DeserializeUserInfoResult(response.ResultData);
                        userLoginInfo.UserDetail = ui;
                        CloudService.Instance.Token = ui.Token;
                        token = CloudService.Instance.Token;
                        result = true;
                    }
                    else if (response.Code == StatusCode.NoRegister && type == "2")//验证码登陆的新号码自动注册
                    {
                        // A code login for an unregistered number registers it with a fixed
                        // default password, passing the code held in password as messageCode;
                        // UserRegister then fills token and msg itself.
                        if (UserRegister(phone, "12345678", countryCode, password, ref token, ref msg, lang))
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        // msg is written only on failure paths; a successful login leaves the
                        // caller's msg unchanged.
                        msg = response.Message;
                        result = false;
                    }
            }
                            catch (Exception ex)
                                {
                // The log line is prefixed with the method name, e.g. "[GetUserLogin]:" followed
                // by the exception message.
                LogInfoManager.Log(string.Format("[{0}]:{1}", MethodBase.GetCurrentMethod().Name, ex.Message));
                                userLoginInfo.Success = false;
                                userLoginInfo.Message = ex.Message;
                        msg = ex.Message;
                        result = false;
                            }

            return result;
                    }


        /// <summary>
        /// 获取手机验证码
        /// </summary>
        /// <param name="phone"></param>
        /// <returns>string</returns>
        public string GetMessageCode(string countryCode, string phone, ref string msg,string lang ="ch")
                    {
                        // Stays empty unless the server answers Normal, so an empty return means
                        // failure and msg holds the reason.
                        string result = string.Empty;
                        SendVerifycode sendVerifycode = new SendVerifycode();
                        try
                        {
                string urlPrefix = CloudService.Instance.SassURL;
               
                if (lang == "en")//海外版
                {
                    urlPrefix = CloudService.Instance.SyvotroSassURL;
                }
                // countryCode and phone are inserted as given, without Uri.EscapeDataString, and
                // the POST body is empty.
                var url = string.Format("{0}/service/send_verifycode_for_prints?country_code={1}&phone={2}&lang={3}",urlPrefix,countryCode, phone, lang);
                            Result response = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", string.Empty);
                            sendVerifycode.Success = response.Success;
                            sendVerifycode.Message = response.Message;
                            // Code first holds the server message and is replaced only in the
                            // Normal branch.
                            sendVerifycode.Code = response.Message;
                            if (response.Code == StatusCode.Normal)
                            {
                                // ResultData is parsed as JSON, and the ToString of the parsed
                                // value becomes the returned code.
                                object jsonObject = JsonConvert.DeserializeObject(response.ResultData);
                                sendVerifycode.Code = jsonObject.ToString();
                                return sendVerifycode.Code;
                            }
                            else
                            {
                msg = response.Message;
                LogInfoManager.Log(string.Format("[{0}]:{1}", MethodBase.GetCurrentMethod().Name, response.Message));                              
                                return result;
                }
                        }
                        catch (Exception ex)
                        {
                LogInfoManager.Log(string.Format("[{0}]:{1}", MethodBase.GetCurrentMethod().Name, ex.Message));
                            sendVerifycode.Success = false;
                            sendVerifycode.Message = ex.Message;
                            result = string.Empty;                  
            msg = sendVerifycode.Message;
                            return result;
                        }
            }

        /// <summary>
        /// 获取国家列表
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public List<Country> GetCountryList(string lang = "ch")
        {
            // Returns the parsed list on Normal, and null both for any other status and for any
            // exception.
            CountryList cl = new CountryList();
            try
            {
                var urlPrefix = CloudService.Instance.SassURL;

                if (lang == "en")//海外版
                {
                    urlPrefix = CloudService.Instance.SyvotroSassURL;
                }
                var url = string.Format("{0}/service/country_list?lang={1}",urlPrefix,lang);
                Result response = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST", string.Empty);
                cl.Success = response.Success;
                cl.Message = response.Message;
                cl.CountryDetailList = null;
                if (response.Code == StatusCode.Normal)
                {
                    cl.CountryDetailList = DeserializeCountryListResult(response.ResultData);
                    return cl.CountryDetailList;
                }
                else
                {
                    LogInfoManager.Log(string.Format("[{0}]:{1}", MethodBase.GetCurrentMethod().Name, response.Message));
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", MethodBase.GetCurrentMethod().Name, ex.Message));
                cl.Success = false;
                cl.Message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Expects ResultData to be a JSON array of objects with "code" and "name". If it parses to
        /// something other than an array, "as JArray" yields null and the foreach throws, which
        /// GetCountryList's catch turns into a null result.
        /// </summary>
        private List<Country> DeserializeCountryListResult(string resultData)
        {
            List<Country> cl = new List<Country>();
            // An empty string gives null rather than an empty list, and GetCountryList returns
            // that null as is.
            if (resultData.Length == 0) return null;

            object jsonObject = JsonConvert.DeserializeObject(resultData);
            foreach (JToken jt in jsonObject as JArray)
            {
                JObject jo = (JObject)jt;
                Country c = new Country();
                c.CountryCode = jo["code"].ToString();
                c.CountryName = jo["name"].ToString();
                cl.Add(c);
            }
            return cl;
        }
        /// <summary>
        /// A missing key makes the JObject indexer return null and the following ToString throw;
        /// both callers catch this and report it as a failed request.
        /// </summary>
        private UserInfo DeserializeUserInfoResult(string responseJson)
        {
            UserInfo ui = new UserInfo();
            JObject jo = JObject.Parse(responseJson);
            if (jo == null) return null;

            ui.UserID = jo["id"].ToString();
            ui.Phone = jo["phone"].ToString();
            ui.AddTime = jo["add_time"].ToString();
            ui.Token = jo["token"].ToString();
            return ui;
        }

        /// <summary>
        /// 用户注册
        /// </summary>
        /// <param name="phone"></param>
        /// <param name="password"></param>
        /// <param name="msg"></param>
        ///  <param name="messageCode"></param>
        /// <returns>bool</returns>
        public bool UserRegister(string phone, string password, string countryCode, string messageCode, ref string token, ref string msg, string lang = "ch")
        {
            // Mirrors the success and failure handling of GetUserLogin; a true return means token
            // now holds the new session token.
            bool result = false;
            UserLoginInfo userLoginInfo = new UserLoginInfo();
            try
            {
                string url = string.Empty;
                var urlPrefix = CloudService.Instance.SassURL;
              
                if (lang == "en")//海外版
                {
                    urlPrefix = CloudService.Instance.SyvotroSassURL;
                }

                // province and city are sent empty, system_type is fixed at 3, and countryCode is
                // the only value not passed through Uri.EscapeDataString.
                url = string.Format("{0}/app/user/register?phone={1}&password={2}&country_code={3}&province={4}&city={5}&system_type={6}&code={7}", urlPrefix, Uri.EscapeDataString(phone), Uri.EscapeDataString(password), countryCode, "", "", 3, Uri.EscapeDataString(messageCode));

                CloudService.Instance.UserName = phone;
                CloudService.Instance.PassWord = password;
                // No body is passed here; all data travels in the query string.
                Result response = CloudService.Instance.Request_WebRequest(url, 35000, null, "POST");
                userLoginInfo.Success = response.Success;
                userLoginInfo.Message = response.Message;
                userLoginInfo.UserDetail = null;
                if (response.Code == StatusCode.Normal)
                {
                    UserInfo ui = DeserializeUserInfoResult(response.ResultData);
                    userLoginInfo.UserDetail = ui;
                    CloudService.Instance.Token = ui.Token;
                    token = CloudService.Instance.Token;
                    result = true;
                }
                else
                {
                    msg = response.Message;
                    result = false;
                }
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", MethodBase.GetCurrentMethod().Name, ex.Message));
                userLoginInfo.Success = false;
                userLoginInfo.Message = ex.Message;
                msg = ex.Message;
                result = false;
            }
            return result;
        }

                }
            }

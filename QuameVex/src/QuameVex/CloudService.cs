/*
 * Holds the process-wide cloud settings: server addresses, login name, password, user type and
 * token. It turns JSON REST calls into Result values. The single instance is created the first
 * time Instance is read, and its constructor overwrites the default addresses from
 * ServerConfig.ini when that file exists. Each Request_WebRequest overload does one of two things:
 * it issues an HttpWebRequest with Basic credentials directly, or it builds a RestClient through
 * one of the PostRequest methods. Each response body then passes through DeserializeJsonResult,
 * which separates the reply envelope from its data member.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Data;
using System.Net.Security;
using System.Threading;
using CloudService;

namespace QuameVex
{
    public class CloudService
    {
        /// <summary>
        /// Filled the first time Instance is read. Later reads return the same object, so values
        /// set through its setters are seen by every caller.
        /// </summary>
        private static CloudService instance=null;

        public static CloudService Instance 
        {
            get
            {
                if (instance == null)
                {
                    instance = new CloudService();
                }
                return instance;
            }
        }

        /// <summary>
        /// Default addresses, kept only when ServerConfig.ini is absent. InitUrl replaces all four
        /// when the file is present.
        /// </summary>
        private string sassURL = "http://127.0.0.1:81/";
        public string SassURL
        {
            get { return sassURL; }
            set { sassURL= value; }
        }

        private string printURL = "http://127.0.0.1:8082/";

        public string PrintURL
        {
            get { return printURL; }
            set { printURL= value; }
        }

        private string syvotroSassURL = "http://saas.print.vendor.example";

        public string SyvotroSassURL
        {
            get { return syvotroSassURL; }
            set { syvotroSassURL = value; }
        }

        private string syvotroPrintURL = "http://pc.print.vendor.example";

        public string SyvotroPrintURL
        {
            get { return syvotroPrintURL; }
            set { syvotroPrintURL = value; }
        }

        /// <summary>
        /// These defaults supply Request_WebRequest's Basic credentials and the four-argument
        /// PostRequest's client fields until a caller overwrites them.
        /// </summary>
        private string userID = "sa";
        /// <summary>
        /// 当前登陆用户
        /// </summary>
        public string UserID
        {
            get { return userID; }
            set { userID = value; }
        }
        private string userType = "1";

        public string UserType
        {
            get { return userType; }
            set { userType = value; }
        }

        private string userName = "sa";

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }
        private string passWord = "sa";

        public string PassWord
        {
            get { return passWord; }
            set { passWord = value; }
        }

        /// <summary>
        /// Passed unchanged as the Authorization header by the four-argument PostRequest, so it
        /// must already include its scheme prefix.
        /// </summary>
        public string Token { get; set; }

        static System.Net.CredentialCache GetCredentialCache(string url, string username, string password)
        {
            var myCache = new CredentialCache();
            myCache.Add(new Uri(url), "Basic", new NetworkCredential(username, password));
            return myCache;
        }

        /// <summary>
        /// Uses the same Basic encoding as RestClient's helper. The five-argument PostRequest
        /// passes its output as the RestClient token.
        /// </summary>
        static string GetAuthorization(string username, string password)
        {
            string authString = string.Format("{0}:{1}", username, password);
            var authorization = "Basic " + Convert.ToBase64String(new ASCIIEncoding().GetBytes(authString));
            return authorization;
        }

        /// <summary>
        /// Private, so instances come only from Instance. The ini file is therefore read once, when
        /// that first instance is built.
        /// </summary>
        private CloudService()
        {
            this.InitUrl();
        }

        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// 读取配置文件，初始化服务器地址
        /// </summary>
        private void InitUrl()
        {
            // Without the file, the field defaults stay. With it, all four addresses take whatever
            // PublicInterface.IniReadValue returns for their keys.
            if (!PublicInterface.IsFileExist("ServerConfig.ini")) return;

            // The ini path is rooted at the current directory as it stands at the time of this
            // call.
            string strPath = Environment.CurrentDirectory + "\\ServerConfig.ini";
            this.SassURL = PublicInterface.IniReadValue(strPath, "SassServer", "SassURL");
            this.PrintURL = PublicInterface.IniReadValue(strPath, "PrintServer", "PrintURL");
            this.SyvotroSassURL = PublicInterface.IniReadValue(strPath, "SyvotroSassServer", "SyvotroSassURL");
            this.SyvotroPrintURL = PublicInterface.IniReadValue(strPath, "SyvotroPrintServer", "SyvotroPrintURL");
        }

        /// <param name="uri">URL</param>
        /// <param name="timeout">超时设置（毫秒）</param>
        /// <param name="encoding">编码方式，可以使null</param>
        public Result Request_WebRequest(string uri, int timeout, Encoding encoding, string requestmethod)
        {
            // Starts as a failure with Code Others and Message "error". That value is returned
            // unchanged when either the stored user name or password is empty, because the request
            // is sent only inside that check.
            Result success = new Result(false);
            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(new Uri(uri));
                if (uri.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                    X509Certificate clientCertificate = X509Certificate.CreateFromCertFile("jcprintkey.cer");
                    request.ClientCertificates.Add(clientCertificate);
                }
                request.Method = requestmethod;
                request.ContentType = "application/json";
                request.ContentLength = 0;
                //Username和Password为类的属性
                if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(passWord))
                {
                    // Credentials and an explicit Basic header are both set. The header means the
                    // first request already carries authentication, without waiting for a server
                    // challenge.
                    request.Credentials = GetCredentialCache(uri, userName, passWord);
                    request.Headers.Add("Authorization", GetAuthorization(userName, passWord));
                    // A timeout of zero or less leaves the HttpWebRequest default timeout in
                    // place.
                    if (timeout > 0)
                        request.Timeout = timeout;//设置超时时间

                    WebResponse webResponse = request.GetResponse();
                    //获取响应流
                    System.IO.Stream s = webResponse.GetResponseStream();
                    System.IO.StreamReader sr;
                    // With a null encoding, StreamReader checks for a byte-order mark and
                    // otherwise reads UTF-8.
                    if (encoding == null)
                        sr = new System.IO.StreamReader(s);
                    else
                        sr = new System.IO.StreamReader(s, encoding);

                    string result = sr.ReadToEnd();
                    sr.Close();
                    s.Close();
                    success = DeserializeJsonResult(result);
                }
            }
            catch (Exception ex)
            {
                // Any failure ends here with Success false and the exception's message: network
                // errors, non-success statuses, or a null reply text reaching
                // DeserializeJsonResult.
                success.Success = false;
                success.Message = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Dispatches on the exact uppercase verb name. Any other string, including "get", skips
        /// the switch and returns the initial failure Result. Success is set only when the decoded
        /// code equals StatusCode.Normal. The request carries the stored Token as its Authorization
        /// header.
        /// </summary>
        public Result Request_WebRequest(string url, int timeout, Encoding encoding, string requestmethod, string jsonString)
        {
            Result rootObj = new Result(false);
            try
            {
                switch (requestmethod)
                {
                    case "GET":
                        rootObj = this.PostRequest(jsonString, url, HttpVerb.GET);
                        if (rootObj.Code == StatusCode.Normal)
                           rootObj.Success = true;
                        break;

                    case "POST":
                        rootObj = this.PostRequest(jsonString, url, HttpVerb.POST);
                        if (rootObj.Code == StatusCode.Normal)
                           rootObj.Success = true;
                        break;

                    case "DELETE":
                        rootObj = this.PostRequest(jsonString, url, HttpVerb.DELETE);
                        if (rootObj.Code == StatusCode.Normal)
                            rootObj.Success = true;
                        break;

                    case "PUT":
                        rootObj = this.PostRequest(jsonString, url, HttpVerb.PUT);
                        if (rootObj.Code == StatusCode.Normal)
                            rootObj.Success = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                rootObj.Success = false;
                rootObj.Message = ex.Message;
            }
            return rootObj;
        }

        /// <summary>
        /// Sends with the given user name and password instead of the stored ones; the
        /// five-argument PostRequest turns them into a Basic header. GET and DELETE pass a null
        /// body. Unlike the overload above, Success is left as decoded from the reply rather than
        /// derived from Code.
        /// </summary>
        public Result Request_WebRequest(string url, int timeout, string username,string password,string requestmethod, string jsonString)
        {

            Result rootObj = new Result(false);
            try
            {
                switch (requestmethod)
                {
                    case "GET":
                        rootObj = instance.PostRequest(username, password, null, url, HttpVerb.GET);
                        break;

                    case "POST":
                        rootObj = instance.PostRequest(username, password, jsonString, url, HttpVerb.POST);
                        break;

                    case "DELETE":
                        rootObj = instance.PostRequest(username, password, null, url, HttpVerb.DELETE);
                        break;

                    case "PUT":
                        rootObj = instance.PostRequest(username, password, jsonString, url, HttpVerb.PUT);
                        break;
                }
            }
            catch (Exception ex)
            {
                rootObj.Success = false;
                rootObj.Message = ex.Message;
            }
            return rootObj;
        }

        /// <summary>
        /// When the text contains "data":, the envelope is cut by string positions rather than
        /// parsed. Everything after the key except the final character becomes ResultData.
        /// Everything before the key except the preceding character, closed with a brace, is
        /// decoded as Result. For {"code":0,"data":[1]} the head becomes {"code":0} and ResultData
        /// becomes [1]. The cut expects data to be the last member, preceded by a comma, in text
        /// ending with its closing brace.
        /// </summary>
        private Result DeserializeJsonResult(string json)
        {
            Result rootObj;
            string identifier = "\"data\":";
            int identType = json.IndexOf(identifier);
            // Without a data member, the whole text is decoded and also kept as ResultData. Text
            // that fails to decode yields default(Result) from DeserializeObject, so the
            // ResultData assignment still runs.
            if (identType == -1)
            {
                rootObj = DataFormatManager.Create(FormatType.JsonType).DeserializeObject<Result>(json);
                rootObj.ResultData = json;
                return rootObj;
            }
            else
            {
                int contentIndex = json.IndexOf(identifier) + identifier.Length;
                string dataStr = json.Substring(contentIndex, json.Length - contentIndex - 1);

                string headStr = json.Substring(0, json.IndexOf(identifier) - 1);
                headStr += "}";
                rootObj = DataFormatManager.Create(FormatType.JsonType).DeserializeObject<Result>(headStr);
                rootObj.ResultData = dataStr;
                return rootObj;
            }
        }

        /// <param name="postData">post数据</param>
        /// <param name="url">url</param>
        /// <param name="type">类型</param>
        private Result PostRequest(string postData, string url, HttpVerb type)
        {
            // A fresh RestClient is built per call, so no request state carries over between
            // calls. Only this object's stored token, user name, password and type are copied in.
            var client = new RestClient();
            client.Url = url;
            client.Method = type;
            client.PostData = postData;
            client.Type = this.UserType;
            client.Phone = this.UserName;
            client.Password = this.PassWord;
            // This content type overrides the constructor default for every call made through this
            // method.
            client.ContentType = "application/Json;charset=UTF-8";
            client.Token = this.Token;
            var response = client.MakeRequest();  //获取post后的响应结果
            return this.DeserializeJsonResult(response);
        }

        private Result PostRequest(string userName,string pwd,string postData, string url, HttpVerb type)
        {
            var client = new RestClient();
            client.Url = url;
            client.Method = type;
            client.PostData = postData;
            client.Phone = userName;
            client.Password = pwd;
            client.ContentType = "application/Json;charset=UTF-8";
            // The Basic header built from the arguments is sent as the token, so the stored Token
            // plays no part on this path.
            client.Token = GetAuthorization(userName, pwd);
            var response = client.MakeRequest();  //获取post后的响应结果
            return this.DeserializeJsonResult(response);
        }

    }
}

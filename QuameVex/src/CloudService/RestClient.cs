/*
 * Sends one HTTP request per call and returns the whole response body as a string. Callers set
 * Url, Method, ContentType, PostData and Token through a constructor or the setters, then call
 * MakeRequest. The parameterless overload forwards to MakeRequest(parameters, token) with an empty
 * suffix and the stored Token. That method builds an HttpWebRequest and attaches a client
 * certificate when the address is https. It writes a UTF-8 body only for POST and PUT, then reads
 * the response to the end.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace CloudService
{
    class RestClient
    {
        public string Url { get; set; }
        public HttpVerb Method { get; set; }
        public string ContentType { get; set; }
        public string PostData { get; set; }
        public string Type { get; set; }
        public string Phone { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Sent unchanged as the Authorization header value by MakeRequest(), so it must already
        /// carry its scheme prefix, as GetAuthorization's output does.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Every constructor sets a JSON content type and an empty PostData, so a client built
        /// without a body sends no payload. The verb defaults to GET wherever none is given.
        /// </summary>
        public RestClient()
        {
            this.Url = "";
            this.Method = HttpVerb.GET;
            this.ContentType = "application/Json";
            this.PostData = "";
        }

        public RestClient(string url)
        {
            this.Url = url;
            this.Method = HttpVerb.GET;
            this.ContentType = "application/Json";
            this.PostData = "";
        }

        public RestClient(string url, string username, string pwd)
        {
            this.Url = url;
            this.Method = HttpVerb.GET;
            this.ContentType = "application/Json";
            this.PostData = "";
            this.Phone = username;
            this.Password = pwd;
        }

        public RestClient(string url, HttpVerb method)
        {
            this.Url = url;
            this.Method = method;
            this.ContentType = "application/Json";
            this.PostData = "";
        }

        public RestClient(string url, HttpVerb method, string username, string pwd)
        {
            this.Url = url;
            this.Method = method;
            this.ContentType = "application/Json";
            this.PostData = "";
            this.Phone = username;
            this.Password = pwd;
        }

        /// <summary>
        /// The only constructor that takes a body. MakeRequest writes that body only when the verb
        /// is POST or PUT.
        /// </summary>
        public RestClient(string endpoint, HttpVerb method, string postData, string username, string pwd)
        {
            this.Url = endpoint;
            this.Method = method;
            this.ContentType = "application/Json";
            this.PostData = postData;
            this.Phone = username;
            this.Password = pwd;
        }

        public string MakeRequest()
        {
            return MakeRequest("", this.Token);
        }
        
        /// <summary>
        /// Registers the credential under the Basic scheme for exactly this URI. The cache is
        /// handed back to the caller and is not stored here.
        /// </summary>
        static CredentialCache GetCredentialCache(string uri, string username, string password)
        {
            var myCache = new CredentialCache();
            myCache.Add(new Uri(uri), "Basic", new NetworkCredential(username, password));
            return myCache;
        
        }

        /// <summary>
        /// Builds an HTTP Basic header value: user name and password are joined by a colon, encoded
        /// as ASCII bytes, then Base64-encoded. For example, user and pw give "user:pw", which
        /// becomes "Basic dXNlcjpwdw==". ASCIIEncoding turns any non-ASCII character into '?'
        /// before encoding.
        /// </summary>
        static string GetAuthorization(string username, string password)
        {
            string authString = string.Format("{0}:{1}", username, password);
            var authorization = "Basic " + Convert.ToBase64String(new ASCIIEncoding().GetBytes(authString));
            return authorization;
        }

        /// <summary>
        /// Accepts a server certificate only when the platform reported no SSL policy errors, so
        /// the outcome matches the standard chain and name checks.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }
        public string MakeRequest(string parameters, string token)
        {
            // parameters is appended to Url as raw text, so any query string must arrive already
            // formatted and escaped.
            var request = (HttpWebRequest)WebRequest.Create(this.Url + parameters);
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                // ServerCertificateValidationCallback is a process-wide static, so this assignment
                // applies to every later HttpWebRequest in the application, not just this one.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                // The certificate file name is relative, so it resolves against the process's
                // current directory. A missing file throws before any request is sent.
                X509Certificate clientCertificate = X509Certificate.CreateFromCertFile("jcprintkey.cer");
                request.ClientCertificates.Add(clientCertificate);
            }
            // The verb string is the enum member's name, so HttpVerb members must be spelled as
            // the HTTP methods the server expects.
            request.Method = this.Method.ToString();
            // Zero is the length used when there is no body. It has to be replaced with the real
            // byte count before the request stream is opened, which the POST and PUT branches do.
            request.ContentLength = 0;
            request.ContentType = this.ContentType;
            request.Headers.Add("Authorization", token);

            // The length is the UTF-8 byte count, not the character count: {"a":"é"} is 9
            // characters but 10 bytes. GET and DELETE send no body even when PostData is set.
            if (!string.IsNullOrEmpty(this.PostData) && this.Method == HttpVerb.POST)
            {
                var bytes = System.Text.Encoding.UTF8.GetBytes(this.PostData);
                request.ContentLength = bytes.Length;

                using (var writeStream = GetWriteStream(request))
                {
                    writeStream.Write(bytes, 0, bytes.Length);
                }
            }

            if (!string.IsNullOrEmpty(this.PostData) && this.Method == HttpVerb.PUT)
            {
                var bytes = System.Text.Encoding.UTF8.GetBytes(this.PostData);
                request.ContentLength = bytes.Length;

                using (var writeStream = GetWriteStream(request))
                {
                    writeStream.Write(bytes, 0, bytes.Length);
                }
            }
            
            // GetResponse throws a WebException for non-success status codes, so error replies
            // reach the caller as exceptions rather than as returned text.
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                var responseValue = string.Empty;
                using (var responseStream = response.GetResponseStream())
                {
                    // A null response stream yields an empty string instead of an exception.
                    if (responseStream != null)
                    {
                        using (var reader = new StreamReader(responseStream))
                        {
                            responseValue = reader.ReadToEnd();
                        }
                    }
                }
                return responseValue;
            }
        }

        private static Stream GetWriteStream(HttpWebRequest request)
        {
            return request.GetRequestStream();
        }
    }
}

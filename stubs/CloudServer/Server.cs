// Stand-in for the vendor's cloud service, which can't be had here: a small HTTP server on this
// machine for the URLs QuameVex calls. Answers are {"code":100000,"message":"…","data":…} with data
// last, or another code and a message for an error. Countries, industries with their categories,
// templates, users and the upgrade list come from seed.json; template thumbnails are drawn when it starts.
// Sign-in is a plain stand-in: a code sent for a phone (printed on this console) logs that phone in;
// an unknown phone answers 210006 so that the client registers it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public sealed class Server : IDisposable
    {
        const int Ok = 100000, BadPhone = 210001, WrongCode = 210002, WrongPassword = 210003, NoRegister = 210006,
            Registered = 210007, NotFound = 100404;

        readonly HttpListener listener = new HttpListener();
        readonly JObject seed;
        readonly JArray users;
        readonly Dictionary<string, string> codes = new Dictionary<string, string>();
        readonly Random random = new Random();
        readonly Dictionary<int, byte[]> thumbnails = new Dictionary<int, byte[]>();

        public Server(int port, string seedFile)
        {
            seed = JObject.Load(new JsonTextReader(new StringReader(File.ReadAllText(seedFile))) { DateParseHandling = DateParseHandling.None });
            users = (JArray)seed["users"];
            BaseUrl = string.Format("http://127.0.0.1:{0}/", port);
            listener.Prefixes.Add(BaseUrl);
            foreach (JToken t in Templates())
                thumbnails[(int)t["id"]] = Thumbnail(t);
        }

        public string BaseUrl { get; private set; }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            using (var server = new Server(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json")))
            {
                server.Start();
                Console.WriteLine("Cloud server stand-in listening on " + server.BaseUrl);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = listener.GetContext();
                        ThreadPool.QueueUserWorkItem(_ => Handle(context));
                    }
                    catch (Exception)
                    {
                        // The listener was stopped.
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Handle(HttpListenerContext context)
        {
            try
            {
                string path = Regex.Replace(context.Request.Url.AbsolutePath, "/+", "/").TrimEnd('/');
                var query = Query(context.Request.Url.Query);
                Match thumb = Regex.Match(path, @"^/thumb/(\d+)\.png$");
                if (thumb.Success)
                {
                    byte[] png;
                    Send(context, "image/png", thumbnails.TryGetValue(int.Parse(thumb.Groups[1].Value), out png) ? png : null);
                }
                else if (path == "/file/prints/pc_upgrade/UpdateList.xml")
                    Send(context, "text/xml", Encoding.UTF8.GetBytes(UpdateList()));
                else
                    Send(context, "application/json", Encoding.UTF8.GetBytes(Api(path, query, Base(context)).ToString(Formatting.None)));
            }
            catch (Exception ex)
            {
                // A response the listener has already closed (a request it refused) gets no answer.
                if (!(ex is ObjectDisposedException))
                    Console.WriteLine(ex);
                context.Response.Abort();
            }
        }

        static string Base(HttpListenerContext context)
        {
            return "http://" + context.Request.Url.Authority + "/";
        }

        static Dictionary<string, string> Query(string query)
        {
            var values = new Dictionary<string, string>();
            foreach (string pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                values[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : string.Empty;
            }
            return values;
        }

        static void Send(HttpListenerContext context, string contentType, byte[] body)
        {
            context.Response.StatusCode = body == null ? 404 : 200;
            context.Response.ContentType = contentType;
            if (body != null)
            {
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }

        static JObject Reply(object data)
        {
            return new JObject { { "code", Ok }, { "message", "success" }, { "data", JToken.FromObject(data) } };
        }

        static JObject Error(int code, string message)
        {
            return new JObject { { "code", code }, { "message", message } };
        }

        static string Get(Dictionary<string, string> query, string key)
        {
            string value;
            return query.TryGetValue(key, out value) ? value : null;
        }

        JObject Api(string path, Dictionary<string, string> query, string baseUrl)
        {
            bool en = Get(query, "lang") == "en";
            switch (path)
            {
                case "/service/country_list":
                    return Reply(seed["countries"].Select(c => new JObject { { "code", c["code"] }, { "name", c[en ? "name_en" : "name"] } }));
                case "/service/send_verifycode_for_prints":
                    return SendCode(Get(query, "country_code"), Get(query, "phone"), en);
                case "/login":
                    return Login(Get(query, "type"), Get(query, "phone"), Get(query, "password"), Get(query, "code"), en);
                case "/app/user/register":
                    return Register(Get(query, "phone"), Get(query, "password"), Get(query, "country_code"), Get(query, "code"), en);
                case "/all_cat":
                    return Reply(seed["industries"].Select(i => new JObject
                    {
                        { "id", i["id"] }, { "name", i[en ? "name_en" : "name"] },
                        { "cat", new JArray(i["cat"].Select(c => new JObject { { "id", c["id"] }, { "name", c[en ? "name_en" : "name"] } })) }
                    }));
                case "/template/hot":
                    return List(Templates().Where(t => (int)t["is_hot"] == 1), query, baseUrl);
                case "/template/daily":
                    return List(Templates().OrderByDescending(Updated).Take(4), query, baseUrl);
                case "/template/list":
                case "/template/list_for_offline":
                    return List(Filter(Templates(), query), query, baseUrl);
                case "/platformTemplate/lists":
                case "/platformTemplate/list_for_offline":
                    IEnumerable<JToken> platform = Filter(Templates(), query);
                    if (Get(query, "platform_id") != null)
                        platform = platform.Where(t => t["platform_id"].Any(p => (string)p == Get(query, "platform_id")));
                    if (Get(query, "is_private") != null)
                        platform = platform.Where(t => ((int?)t["is_private"] ?? 0).ToString() == Get(query, "is_private"));
                    return List(platform, query, baseUrl);
                case "/template/get":
                    JToken template = Templates().FirstOrDefault(t => (string)t["id"] == Get(query, "id"));
                    return template == null ? Error(NotFound, en ? "Template not found" : "模板不存在") : Reply(Detail(template, baseUrl));
                case "/pc/v1001/resource/upgrade":
                    return Reply(new JObject { { "xml", baseUrl + "file/prints/pc_upgrade/UpdateList.xml" } });
                default:
                    return Error(NotFound, "Not found: " + path);
            }
        }

        IEnumerable<JToken> Templates()
        {
            return seed["templates"];
        }

        static DateTime Updated(JToken t)
        {
            return DateTime.Parse((string)t["update_time"] == "" ? (string)t["add_time"] : (string)t["update_time"]);
        }

        /// <summary>Industry and category, template ids ("ids=1,2") and keywords found in the name or code.</summary>
        static IEnumerable<JToken> Filter(IEnumerable<JToken> templates, Dictionary<string, string> query)
        {
            if (Get(query, "industry_id") != null)
                templates = templates.Where(t => (string)t["industry_id"] == Get(query, "industry_id"));
            if (Get(query, "cat_id") != null)
                templates = templates.Where(t => (string)t["cat_id"] == Get(query, "cat_id"));
            if (Get(query, "ids") != null)
                templates = templates.Where(t => Get(query, "ids").Split(',').Contains((string)t["id"]));
            string keywords = Get(query, "keywords");
            if (!string.IsNullOrEmpty(keywords))
                templates = templates.Where(t => ((string)t["name"]).IndexOf(keywords, StringComparison.OrdinalIgnoreCase) >= 0
                    || ((string)t["one_code"]).IndexOf(keywords, StringComparison.OrdinalIgnoreCase) >= 0);
            return templates;
        }

        JObject List(IEnumerable<JToken> templates, Dictionary<string, string> query, string baseUrl)
        {
            int limit;
            if (int.TryParse(Get(query, "limit"), out limit))
                templates = templates.Take(limit);
            bool en = Get(query, "lang") == "en";
            var list = new JArray(templates.OrderBy(t => (int)t["sort"]).Select(t => Item(t, baseUrl, en)));
            return Reply(new JObject { { "list", list }, { "total", list.Count } });
        }

        JObject Item(JToken t, string baseUrl, bool en)
        {
            JToken industry = seed["industries"].First(i => (int)i["id"] == (int)t["industry_id"]);
            JToken cat = industry["cat"].First(c => (int)c["id"] == (int)t["cat_id"]);
            var item = new JObject();
            foreach (string key in new[] { "id", "one_code", "name", "type", "width", "height", "rotate", "cable_direction", "cable_length",
                "add_time", "update_time", "is_hot", "is_private", "machine_id", "machine_name", "template_type", "industry_id", "cat_id" })
                item[key] = t[key];
            item["thumb"] = baseUrl + "thumb/" + t["id"] + ".png";
            item["is_del"] = 0;
            item["industry_name"] = industry[en ? "name_en" : "name"];
            item["cat_name"] = cat[en ? "name_en" : "name"];
            return item;
        }

        JObject Detail(JToken t, string baseUrl)
        {
            JObject detail = Item(t, baseUrl, false);
            var json = (JObject)t["json"].DeepClone();
            json["printImageUrls"] = new JArray(detail["thumb"]);
            detail["json"] = json.ToString(Formatting.None);
            detail["user_id"] = 0;
            foreach (string key in new[] { "download_count", "sort", "click_num", "keywords", "show_background" })
                detail[key] = t[key];
            detail["excel_id"] = "";
            foreach (string key in new[] { "cable_direction", "cable_length", "is_private" })
                if (detail[key].Type == JTokenType.Null)
                    detail[key] = 0;
            return detail;
        }

        /// <summary>A template's thumbnail: its name and size on a label, drawn when the server starts.</summary>
        static byte[] Thumbnail(JToken t)
        {
            using (var bitmap = new Bitmap(256, 130))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 14))
            using (var stream = new MemoryStream())
            {
                g.Clear(Color.White);
                g.DrawRectangle(Pens.Gray, 0, 0, 255, 129);
                g.DrawString((string)t["name"], font, Brushes.Black, 10, 30);
                g.DrawString(string.Format("{0} x {1} mm", t["width"], t["height"]), font, Brushes.DimGray, 10, 70);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        string UpdateList()
        {
            JToken upgrade = seed["upgrade"];
            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<AutoUpdater>\n");
            xml.AppendFormat("  <Application applicationId=\"{0}\" />\n  <Files>\n", upgrade["applicationId"]);
            foreach (JToken file in upgrade["files"])
                xml.AppendFormat("    <File Ver=\"{0}\">{1}</File>\n", file["ver"], file["name"]);
            return xml.Append("  </Files>\n</AutoUpdater>\n").ToString();
        }

        JObject SendCode(string countryCode, string phone, bool en)
        {
            if (phone == null || !Regex.IsMatch(phone, @"^\d{5,15}$"))
                return Error(BadPhone, en ? "Invalid phone number" : "手机号码格式不正确");
            string code = random.Next(100000, 1000000).ToString();
            lock (codes)
                codes[phone] = code;
            Console.WriteLine("Verification code for +{0} {1}: {2}", countryCode, phone, code);
            return Reply(code);
        }

        bool CodeMatches(string phone, string code)
        {
            string issued;
            lock (codes)
                return phone != null && codes.TryGetValue(phone, out issued) && issued == code;
        }

        JToken FindUser(string phone)
        {
            lock (users)
                return users.FirstOrDefault(u => (string)u["phone"] == phone);
        }

        JObject SignedIn(JToken user, string phone)
        {
            lock (codes)
                codes.Remove(phone);
            user["token"] = Guid.NewGuid().ToString("N");
            return Reply(new JObject { { "id", user["id"] }, { "phone", user["phone"] }, { "add_time", user["add_time"] }, { "token", user["token"] } });
        }

        JObject Login(string type, string phone, string password, string code, bool en)
        {
            JToken user = FindUser(phone);
            if (type == "2" && !CodeMatches(phone, code))
                return Error(WrongCode, en ? "Wrong verification code" : "验证码错误");
            if (user == null)
                return Error(NoRegister, en ? "User not registered" : "用户未注册");
            if (type != "2" && (string)user["password"] != password)
                return Error(WrongPassword, en ? "Wrong password" : "密码错误");
            return SignedIn(user, phone);
        }

        JObject Register(string phone, string password, string countryCode, string code, bool en)
        {
            if (!CodeMatches(phone, code))
                return Error(WrongCode, en ? "Wrong verification code" : "验证码错误");
            if (FindUser(phone) != null)
                return Error(Registered, en ? "User already registered" : "用户已注册");
            var user = new JObject
            {
                { "id", users.Count + 1 }, { "phone", phone }, { "password", password }, { "country_code", countryCode },
                { "add_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }
            };
            lock (users)
                users.Add(user);
            return SignedIn(user, phone);
        }
    }
}

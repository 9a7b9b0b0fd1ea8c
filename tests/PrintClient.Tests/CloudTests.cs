/*
 * Runs the cloud-facing managers for sign-in, industries, templates and the upgrade list against
 * an HTTP server started in this process from a seed file, and checks the requests sent, the
 * parsing of replies and the fallbacks. CloudFixture starts one server for the class and points
 * the process-wide Cloud.Instance addresses at it. Several tests redirect those addresses to a
 * closed port or a capture listener, so each test's constructor points them back. Capture replaces
 * the server with an HttpListener to see the raw request one call sends.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using QuameVex;
using QuameVex.VersionUpgrade;
using Xunit;
using Cloud = QuameVex.CloudService;

namespace PrintClient.Tests
{
    /// <summary>The cloud stand-in, started in-process on a free port, with the client pointed at it.</summary>
    public sealed class CloudFixture : IDisposable
    {
        public readonly CloudServer.Server Server;

        public CloudFixture()
        {
            // The seed file is looked up beside the test assembly, not in the working directory.
            Server = new CloudServer.Server(FreePort(), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"));
            Server.Start();
            PointAt(Server.BaseUrl, Server.BaseUrl);
        }

        public static int FreePort()
        {
            // Binding port 0 lets the OS choose an unused loopback port, and stopping the probe at
            // once frees it for the caller. Tests also use it as an address where nothing listens.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public static void PointAt(string url, string overseasUrl)
        {
            // Both domestic addresses get url and both Syvotro addresses get overseasUrl, so a
            // test can make one set unreachable and leave the other working.
            Cloud.Instance.SassURL = Cloud.Instance.PrintURL = url;
            Cloud.Instance.SyvotroSassURL = Cloud.Instance.SyvotroPrintURL = overseasUrl;
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    public class CloudTests : IClassFixture<CloudFixture>
    {
        readonly CloudFixture cloud;

        public CloudTests(CloudFixture cloud)
        {
            this.cloud = cloud;
            // Cloud.Instance is shared by every test, so each one starts by pointing it back at
            // the fixture server in case an earlier test moved it.
            CloudFixture.PointAt(cloud.Server.BaseUrl, cloud.Server.BaseUrl);
        }

        [Fact]
        public void SignsInWithAPhoneCode()
        {
            // GetMessageCode returns a six-digit code. Login type "2" signs in with that code and
            // also stores the 32-character token on Cloud.Instance, and type "1" signs in with a
            // password.
            var countries = UserManager.Instance.GetCountryList();
            Assert.Contains(countries, c => c.CountryCode == "86" && c.CountryName == "中国");
            string msg = string.Empty, token = string.Empty;
            string code = UserManager.Instance.GetMessageCode("86", "13800138000", ref msg);
            Assert.Matches(@"^\d{6}$", code);
            Assert.True(UserManager.Instance.GetUserLogin("2", "13800138000", code, "86", ref msg, ref token));
            Assert.Equal(32, token.Length);
            Assert.Equal(token, Cloud.Instance.Token);
            Assert.True(UserManager.Instance.GetUserLogin("1", "13800138000", "12345678", "86", ref msg, ref token));
        }

        [Fact]
        public void AnUnknownPhoneIsRegisteredAndAWrongCodeRefused()
        {
            string msg = string.Empty, token = string.Empty;
            // A random 139 number is very likely unregistered, so password login fails with the
            // not-registered message and a wrong code fails with the wrong-code message. A real
            // code then registers and signs in the phone, after which password 12345678 works.
            string phone = "139" + new Random().Next(10000000, 99999999);
            Assert.False(UserManager.Instance.GetUserLogin("1", phone, "secret", "86", ref msg, ref token));
            Assert.Equal("用户未注册", msg);
            Assert.False(UserManager.Instance.GetUserLogin("2", phone, "000000", "86", ref msg, ref token));
            Assert.Equal("验证码错误", msg);
            string code = UserManager.Instance.GetMessageCode("86", phone, ref msg);
            Assert.True(UserManager.Instance.GetUserLogin("2", phone, code, "86", ref msg, ref token), msg);
            Assert.NotEmpty(token);
            Assert.True(UserManager.Instance.GetUserLogin("1", phone, "12345678", "86", ref msg, ref token));
            // msg is cleared first so the format message can only come from this call. A malformed
            // phone gets an empty code.
            msg = string.Empty;
            Assert.Equal(string.Empty, UserManager.Instance.GetMessageCode("86", "not a phone", ref msg));
            Assert.Equal("手机号码格式不正确", msg);

            // The password holds &, +, space and #, so UserRegister must send it unaltered for the
            // password login that follows to succeed.
            phone = "139" + new Random().Next(10000000, 99999999);
            code = UserManager.Instance.GetMessageCode("86", phone, ref msg);
            Assert.True(UserManager.Instance.UserRegister(phone, "a&b+c #1", "86", code, ref token, ref msg), msg);
            Assert.True(UserManager.Instance.GetUserLogin("1", phone, "a&b+c #1", "86", ref msg, ref token), msg);
        }

        /// <summary>The method, Authorization header and body of the request a call sends to a server on this machine.</summary>
        static string[] Capture(Action<string> call)
        {
            // The listener takes exactly one request on a fresh loopback port. The call runs on
            // another task because GetContext blocks until that request arrives.
            string url = "http://127.0.0.1:" + CloudFixture.FreePort() + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                Task sent = Task.Run(() => call(url));
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                // A JSON reply with a non-success code gives the call a response to parse so that
                // it can finish.
                byte[] reply = Encoding.UTF8.GetBytes("{\"code\":210003,\"message\":\"no\"}");
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
                // Waiting after replying lets an exception thrown by the call surface here instead
                // of being lost on the task.
                sent.Wait();
                return new[] { context.Request.HttpMethod, context.Request.Headers["Authorization"], body };
            }
        }

        [Fact]
        public void RequestBodiesGoAsUtf8AndCredentialsAsBasicAuthorization()
        {
            string msg = string.Empty, token = string.Empty;
            string[] login = Capture(url =>
            {
                CloudFixture.PointAt(url, url);
                UserManager.Instance.GetUserLogin("1", "13800138000", "密码1", "86", ref msg, ref token);
            });
            // The Chinese password must arrive as UTF-8 inside the first element of the body's
            // data array.
            Assert.Equal("密码1", (string)JObject.Parse(login[2])["data"][0]["password"]);
            // Request_WebRequest sends the given verb and body as they are and turns the user name
            // and password into a Basic header holding base64 of "ann:pw".
            string[] put = Capture(url => Cloud.Instance.Request_WebRequest(url + "user", 5000, "ann", "pw", "PUT", "{\"name\":\"张\"}"));
            Assert.Equal(new[] { "PUT", "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("ann:pw")), "{\"name\":\"张\"}" }, put);
        }

        [Fact]
        public void ListsIndustriesWithTheirCategories()
        {
            // Industries come back in server order at level 0, each with its own category list.
            // The cable-label category under the second industry has id 10003 and level 2, and
            // passing "en" returns English names.
            var industries = IndustryCategoryManager.Instance.GetAllCat();
            Assert.Equal(new[] { "通用", "电力通信", "零售" }, industries.Select(i => i.name));
            Assert.All(industries, i => Assert.Equal(0, i.level));
            var cables = industries[1].CategoryLists.Single(c => c.name == "线缆标签");
            Assert.Equal(10003, cables.id);
            Assert.Equal(2, cables.level);
            Assert.Equal("Power and telecom", IndustryCategoryManager.Instance.GetAllCat("en")[1].name);
        }

        [Fact]
        public void ListsAndSearchesTemplates()
        {
            var tm = TemplateManager.Instance;
            // The hot list holds 101, 103 and 105. Industry lists filter either by a pair of
            // numbers or by a keyword. Platform lookups by keyword and by list differ, giving 103
            // and 104 against 103 alone, and the pair (3, 5) matches nothing.
            Assert.Equal(new[] { 101, 103, 105 }, tm.GetHotTemplateList().Select(t => t.Id));
            Assert.Equal(4, tm.GetDailyTemplateList().Count);
            Assert.Equal(7, tm.GetIndustryTemplateList().Count);
            Assert.Equal(new[] { 101, 102 }, tm.GetIndustryTemplateList(1, 1).Select(t => t.Id));
            Assert.Equal(new[] { 101, 102 }, tm.GetIndustryTemplateList("价签").Select(t => t.Id));
            Assert.Equal(new[] { 103, 104 }, tm.GetPlatformTemplateByKeywords("FILE").Select(t => t.Id));
            Assert.Equal(new[] { 103 }, tm.GetPlatformTemplateByList("FILE").Select(t => t.Id));
            Assert.Equal(new[] { 103 }, tm.GetPlatformTemplateByList(1, 2).Select(t => t.Id));
            Assert.Empty(tm.GetPlatformTemplateByList(3, 5));
            Assert.Equal(new[] { 103 }, tm.GetIndustryOfflineTemplateList(1, 2, "ids=103").Select(t => t.Id));
            Assert.Equal(new[] { 105 }, tm.GetPlatformTemplateOfflineTemplateList(2, 3, "").Select(t => t.Id));

            // Fields map from the server's JSON: machine ids become a string array, the update
            // time becomes a DateTime, and thumb ends up as a full URL under the server's address.
            TemplateList tea = tm.GetHotTemplateList()[0];
            Assert.Equal("超市价签", tea.TemplateName);
            Assert.Equal("6901234567892", tea.One_code);
            Assert.Equal(new[] { "1", "2" }, tea.Machine_id);
            Assert.Equal("价格标签", tea.Cat_name);
            Assert.Equal(new DateTime(2024, 3, 1, 10, 0, 0), tea.Update_time);
            Assert.Equal(cloud.Server.BaseUrl + "thumb/101.png", tea.thumb);

            // Detail 105 carries its cable length and an image URL under the server's address. An
            // unknown id gives null rather than an exception.
            TemplateDetail detail = tm.GetTemplateData(105);
            Assert.Equal("网线标签", detail.DetailData.name);
            Assert.Equal(20, detail.DetailData.cable_length);
            Assert.Equal(cloud.Server.BaseUrl + "thumb/105.png", detail.DetailData.printImageData);
            Assert.Null(tm.GetTemplateData(999));
        }

        [Fact]
        public void MissingTemplateFieldsFallBack()
        {
            // Template 102 lacks several fields, so the numeric ones fall back to 0 and its update
            // time takes the add time. Template 104 shows that Is_private is read when it is
            // present.
            TemplateList promo = TemplateManager.Instance.GetIndustryTemplateList(1, 1).Single(t => t.Id == 102);
            Assert.Equal(0, promo.Cable_direction);
            Assert.Equal(0, promo.Cable_length);
            Assert.Equal(0, promo.Is_private);
            Assert.Equal(promo.Add_time, promo.Update_time);
            Assert.Equal(1, TemplateManager.Instance.GetIndustryTemplateList(1, 2).Single(t => t.Id == 104).Is_private);
        }

        [Fact]
        public void DownloadsAThumbnailOnce()
        {
            // A fresh temp folder keeps files left by earlier runs from affecting the result.
            string dir = Path.Combine(Path.GetTempPath(), "thumbs" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var list = new ArrayList();
            string url = TemplateManager.Instance.GetHotTemplateList()[0].thumb;
            // The first call saves the image as name plus .png and returns true. A second call
            // with the same name returns false because the file already exists.
            Assert.True(TemplateManager.Instance.DownloadTemplateToLocal(url, "101_1709258400", dir, ref list));
            using (var image = System.Drawing.Image.FromFile(Path.Combine(dir, "101_1709258400.png")))
                Assert.Equal(256, image.Width);
            Assert.False(TemplateManager.Instance.DownloadTemplateToLocal(url, "101_1709258400", dir, ref list));
            // GetFileNameList cuts each name at the underscore, so "101_1709258400" lists as
            // "101".
            Assert.Equal(new[] { "101" }, TemplateManager.Instance.GetFileNameList(dir));
        }

        [Fact]
        public void FindsTheUpgradeList()
        {
            // GetXmlUrl reads PrintURL from ServerConfig.ini in the current directory, so the test
            // overwrites that file and restores or deletes it in finally.
            string config = Path.Combine(Environment.CurrentDirectory, "ServerConfig.ini");
            string saved = File.Exists(config) ? File.ReadAllText(config) : null;
            try
            {
                File.WriteAllText(config, "[PrintServer]\nPrintURL=" + cloud.Server.BaseUrl + "\n");
                string xmlUrl = UpdateXmlFileService.Instance.GetXmlUrl();
                // When the configured server answers, the URL is its address plus the upgrade-list
                // path.
                Assert.Equal(cloud.Server.BaseUrl + "file/prints/pc_upgrade/UpdateList.xml", xmlUrl);
                Assert.Contains("<File Ver=\"1.0.0.0\">PrintClient.exe</File>", new WebClient().DownloadString(xmlUrl));
                // With nothing listening on the configured port, GetXmlUrl returns a fixed default
                // address instead.
                File.WriteAllText(config, "[PrintServer]\nPrintURL=http://127.0.0.1:" + CloudFixture.FreePort() + "/\n");
                Assert.Equal("http://print-server.example/./file/prints/pc_upgrade/UpdateList.xml", UpdateXmlFileService.Instance.GetXmlUrl());
            }
            finally
            {
                if (saved == null) File.Delete(config); else File.WriteAllText(config, saved);
            }
        }

        [Fact]
        public void AServerThatIsDownGivesNothingAndALogLine()
        {
            // A free port with nothing behind it acts as a server that is down. The list calls
            // return null and login fails with a message.
            string down = "http://127.0.0.1:" + CloudFixture.FreePort() + "/";
            CloudFixture.PointAt(down, down);
            Assert.Null(IndustryCategoryManager.Instance.GetAllCat());
            Assert.Null(TemplateManager.Instance.GetHotTemplateList());
            string msg = string.Empty, token = string.Empty;
            Assert.False(UserManager.Instance.GetUserLogin("2", "13800138000", "1", "86", ref msg, ref token));
            Assert.NotEmpty(msg);
            // Exactly one log file carries today's yyyyMMdd stamp, and it must hold the GetAllCat
            // failure tagged "[GetAllCat]:".
            string log = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "Log", "*" + DateTime.Now.ToString("yyyyMMdd") + ".log").Single();
            Assert.Contains("[GetAllCat]:", File.ReadAllText(log));
        }

        [Fact]
        public void EnglishCallsGoToTheOverseasService()
        {
            string down = "http://127.0.0.1:" + CloudFixture.FreePort() + "/";
            // Only the overseas addresses reach the server, so "ch" gets null while "en" is
            // answered, showing that the language argument selects the overseas addresses.
            CloudFixture.PointAt(down, cloud.Server.BaseUrl);
            Assert.Null(UserManager.Instance.GetCountryList("ch"));
            Assert.Contains(UserManager.Instance.GetCountryList("en"), c => c.CountryName == "United Kingdom");
            Assert.Equal(new[] { 103 }, TemplateManager.Instance.GetPlatformTemplateByList(1, 2, "en").Select(t => t.Id));
        }
    }
}

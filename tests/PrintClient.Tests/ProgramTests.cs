/*
 * Drives the running Windows Forms program end to end. ProgramFixture starts it once with a saved
 * login and default printers, and every test then works on that same main form through the Ui
 * helpers. Tests run in declaration order under a custom orderer, because form state such as
 * language, window state and printers carries from test to test and the last test closes the form.
 * Each constructor points the cloud addresses back at the fixture server, closes dialogs left open
 * and resets the printer list.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using JCUtils.CefGlue.WindowsForms;
using Xunit;

namespace PrintClient.Tests
{
    /// <summary>Starts the program once, as Program.Main does, with a saved login and the default printers.</summary>
    public sealed class ProgramFixture : IDisposable
    {
        public const string SavedPhone = "13800138000";

        public ProgramFixture()
        {
            TestDevices.UseDefaults();
            // Deleting Config.ini makes the program start from its defaults.
            File.Delete("Config.ini");
            // The saved phone and token sit on two lines, and the startup test expects the program
            // to treat them as a signed-in user.
            File.WriteAllText("success.login", SavedPhone + Environment.NewLine + "saved-token");
            Ui.Start();
        }

        public void Dispose()
        {
            Ui.Stop();
        }
    }

    [TestCaseOrderer("PrintClient.Tests.DeclarationOrderer", "PrintClient.Tests")]
    public partial class ProgramTests : IClassFixture<ProgramFixture>, IClassFixture<CloudFixture>
    {
        readonly CloudFixture cloud;

        public ProgramTests(ProgramFixture program, CloudFixture cloud)
        {
            this.cloud = cloud;
            CloudFixture.PointAt(cloud.Server.BaseUrl, cloud.Server.BaseUrl);
            Ui.CloseDialogs();
            // Each test starts with the label printer on USB001 and B3S on COM3, both online.
            TestDevices.Use(TestDevices.LabelPrinter + ",USB001,online", "B3S,COM3,online");
        }

        static string MenuText(string item)
        {
            return Ui.Run(() => Ui.Field<ToolStripMenuItem>(Ui.Form, item).Text);
        }

        static string Status()
        {
            return Ui.Run(() => Ui.Field<ToolStripStatusLabel>(Ui.Form, "toolLablePrinterName").Text + " " + Ui.Field<ToolStripStatusLabel>(Ui.Form, "toolLableConnectionStatus").Text);
        }

        [Fact]
        public void StartsWithThePageThePrinterAndTheSavedLogin()
        {
            // With the saved login, the login menu item is disabled and the title ends with the
            // phone in brackets. The browser starts on the Chinese page, and port 7766 accepts TCP
            // connections.
            Assert.False(Ui.Run(() => Ui.Field<ToolStripMenuItem>(Ui.Form, "登录LogInToolStripMenuItem").Enabled));
            Assert.EndsWith("[" + ProgramFixture.SavedPhone + "]", Ui.StartTitle);
            Assert.Contains("[page] page: 标签画板", Ui.Output);
            Assert.EndsWith("/milepost_ch/index.html", GlobalDef.cefWebBrowser.StartUrl);
            Assert.Equal("B3S 已连接", Status());
            using (var client = new TcpClient("127.0.0.1", 7766))
                Assert.True(client.Connected);

            // Taking B3S offline must clear the status bar to "-- 未连接" within the wait limit of 8.
            TestDevices.Use("B3S,COM3,offline");
            Ui.WaitUntil(() => Status() == "-- 未连接", 8);
        }

        [Fact]
        public void AWebSocketMessageMinimisesTheWindow()
        {
            using (var socket = new ClientWebSocket())
            {
                socket.ConnectAsync(new Uri("ws://127.0.0.1:7766"), CancellationToken.None).Wait();
                // The first message has the wrong key and the second is not JSON. Only the third,
                // keyed "form", minimises the window, so the two earlier ones must not stop the
                // socket from reading on.
                foreach (string message in new[] { "{\"key\":\"none\",\"method\":\"Minimize\",\"data\":\"\"}", "not json",
                    "{\"key\":\"form\",\"method\":\"Minimize\",\"data\":\"\"}" })
                    socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(message)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                Ui.WaitUntil(() => Ui.Run(() => Ui.Form.WindowState) == FormWindowState.Minimized);
            }
            // The window is restored so later tests see it maximised.
            Ui.Run(() => Ui.Form.WindowState = FormWindowState.Maximized);
        }

        [Fact]
        public void ShowsTheAboutDialog()
        {
            Ui.Click("关于AToolStripMenuItem");
            FrmAboutUs about = Ui.WaitForForm<FrmAboutUs>();
            Assert.Equal("关于", Ui.Run(() => about.Text));
            // The product line joins Application.ProductName and ProductVersion with a space.
            Assert.Equal(Application.ProductName + " " + Application.ProductVersion, Ui.Run(() => about.Controls["LblProduct"].Text));
            Ui.Close(about, DialogResult.OK);
        }

        [Fact]
        public void SwitchesLanguageBothWays()
        {
            // The about dialog is opened first so the test can show that a language switch
            // retranslates forms already open, not only the main form.
            Ui.Click("关于AToolStripMenuItem");
            FrmAboutUs about = Ui.WaitForForm<FrmAboutUs>();
            Ui.Run(() => Ui.Field<ToolStripMenuItem>(Ui.Form, "englishToolStripMenuItem").PerformClick());
            Assert.Equal("English", MultiLanguage.GetDefaultLanguage());
            Assert.Equal("Template list", MenuText("TemplatelistToolStripMenuItem"));
            Assert.Equal("&File", MenuText("FileFToolStripMenuItem"));
            Assert.Equal("About", Ui.Run(() => about.Text));
            Assert.Equal("U3S Connected", Status());
            // The switch rebuilds the browser page: the control in panel1 is the shared GlobalDef
            // browser, and it now starts on the English page.
            var browser = Ui.Run(() => (CefWebBrowser)Ui.Field<Panel>(Ui.Form, "panel1").Controls[0]);
            Assert.Same(browser, GlobalDef.cefWebBrowser);
            Assert.EndsWith("/milepost_en/index.html", browser.StartUrl);
            // FormatLanguageText translates a Chinese text for a form and language, and text with
            // no entry comes back unchanged.
            Assert.Equal("Connected", MultiLanguage.FormatLanguageText("FrmMain", "English", "已连接"));
            Assert.Equal("no translation", MultiLanguage.FormatLanguageText("English", "no translation"));

            // Switching back restores the Chinese texts, the Chinese page and the open dialog's
            // title.
            Ui.Run(() => Ui.Field<ToolStripMenuItem>(Ui.Form, "简体中文ToolStripMenuItem").PerformClick());
            Assert.Equal("ChineseSimplified", MultiLanguage.GetDefaultLanguage());
            Assert.Equal("模板列表", MenuText("TemplatelistToolStripMenuItem"));
            Assert.Equal("关于", Ui.Run(() => about.Text));
            Assert.Equal("已连接", MultiLanguage.FormatLanguageText("ChineseSimplified", "已连接"));
            Assert.EndsWith("/milepost_ch/index.html", GlobalDef.cefWebBrowser.StartUrl);
            Ui.Close(about);
        }

        [Fact]
        public void ExitsAfterConfirmation()
        {
            Ui.Click("退出XToolStripMenuItem");
            // Cancelling the confirmation leaves the form open. OK disposes it, so this test must
            // stay last in declaration order.
            Assert.Equal("是否确认退出精臣云打印？", Ui.AnswerMessageBox(DialogResult.Cancel));
            Assert.False(Ui.Run(() => Ui.Form.IsDisposed));
            Ui.Click("退出XToolStripMenuItem");
            Ui.AnswerMessageBox(DialogResult.OK);
            Ui.WaitUntil(() => Ui.Form.IsDisposed);
        }
    }
}

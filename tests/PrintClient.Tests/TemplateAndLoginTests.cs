/*
 * Drives the running program's template list, local template opening and phone-code login through
 * its menus, then checks the script calls it writes to standard output and the files it leaves
 * behind. Small helpers read list texts on the UI thread and raise tree and list events the way a
 * user's clicks would. All the tests share one program instance, so a test that switches the
 * language or culture switches it back in a finally block. The login test begins by logging out.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using QuameVex;
using Xunit;

namespace PrintClient.Tests
{
    public partial class ProgramTests
    {
        static string Stamp(string time)
        {
            // Thumbnail names end in this number, made by the template manager from a time, so the
            // expected names follow whatever conversion it uses.
            return TemplateManager.Instance.ConvertDateTimeInt(DateTime.Parse(time)).ToString();
        }

        static string[] Items(ListView view)
        {
            // Item texts are read on the UI thread, where the list is filled.
            return Ui.Run(() => view.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
        }

        static void ClickNode(TreeView tree, Func<TreeNode> node)
        {
            // The node is fetched on the UI thread, then its click is raised through
            // OnNodeMouseClick as a left click would be.
            TreeNode clicked = Ui.Run(node);
            Ui.Raise(tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(clicked, MouseButtons.Left, 1, 0, 0));
        }

        static void DoubleClick(ListView view, int index)
        {
            // The item is selected and focused first, as a user's first click would do, before the
            // double click is raised.
            Ui.Run(() =>
            {
                view.Items[index].Selected = true;
                view.Items[index].Focused = true;
            });
            Ui.Raise(view, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0));
        }

        [Fact]
        public void ListsACategorysTemplatesAndDrawsOneOnThePage()
        {
            // Click does not wait, so the list window is waited for separately.
            Ui.Click("TemplatelistToolStripMenuItem");
            FrmIndustryList list = Ui.WaitForForm<FrmIndustryList>();
            TreeView tree = Ui.Field<TreeView>(list, "IndustryListTreeView");
            Assert.Equal(new[] { "通用", "电力通信", "零售" }, Ui.Run(() => tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
            // The category tree is backed by the cache file Datas/Datas.bft, which holds one
            // comma-separated line per category.
            Assert.Contains("10003,线缆标签,2", File.ReadAllLines("Datas/Datas.bft"));

            ClickNode(tree, () => tree.Nodes[0].Nodes[0]);
            ListView view = Ui.Field<ListView>(list, "listViewIndustry");
            // Templates load without blocking the test, so it waits until both items appear.
            Ui.WaitUntil(() => Items(view).Length == 2);
            Assert.Equal(new[] { "超市价签", "促销价签" }, Items(view));
            // The thumbnail sits under the category's folder, named by template id and stamped
            // time.
            string thumbnail = "Template/industry/1/1/101_" + Stamp("2024-03-01 10:00:00") + ".png";
            Assert.True(File.Exists(thumbnail));
            Assert.Contains("101,6901234567892,超市价签,40,30,0,0,0,1,B11/B3S", File.ReadAllText("Template/industry/1/1/Datas/1.bft"));
            Assert.Equal(2, Ui.Run(() => Ui.Field<ImageList>(list, "imageListIndustry").Images.Count));
            // Hovering over the second item is raised only to check that the handler runs without
            // error.
            Ui.Raise(view, "OnItemMouseHover", new ListViewItemMouseHoverEventArgs(Ui.Run(() => view.Items[1])));

            // Searching for FILE finds two templates whose shown names lack that text, and all.bft
            // then holds one line for each.
            TxtSearch(list, "FILE");
            Ui.WaitUntil(() => Items(view).SequenceEqual(new[] { "档案盒标签", "内部文件标签" }));
            Assert.Equal(2, File.ReadAllLines("Template/industry/all.bft").Length);

            // Double-clicking the first result hands it to the page: drawBoardRender gets its
            // thumbnail path, name and further fields, and the list window then closes or hides.
            DoubleClick(view, 0);
            Ui.WaitUntil(() => Ui.Output.Contains("[script] base.drawBoardRender('Template/industry/1/2/103_" + Stamp("2024-05-02 08:00:00")
                + ".png','档案盒标签','60','40','0','0','0','3','B3S');"));
            Ui.WaitUntil(() => list.IsDisposed || !Ui.Run(() => list.Visible));
        }

        [Fact]
        public void DrawsAFractionalSizeWithADotInACommaCulture()
        {
            // German culture writes decimals with a comma, yet the script must still carry 70.5
            // with a dot.
            var comma = new CultureInfo("de-DE");
            // The UI thread already exists, so its culture is saved and set directly; the default
            // culture covers threads started afterwards.
            CultureInfo uiCulture = Ui.Run(() => Thread.CurrentThread.CurrentCulture);
            CultureInfo.DefaultThreadCurrentCulture = comma;
            Ui.Run(() => Thread.CurrentThread.CurrentCulture = comma);
            try
            {
                Ui.Click("TemplatelistToolStripMenuItem");
                FrmIndustryList list = Ui.WaitForForm<FrmIndustryList>();
                TreeView tree = Ui.Field<TreeView>(list, "IndustryListTreeView");
                ClickNode(tree, () => tree.Nodes[1].Nodes[1]);
                ListView view = Ui.Field<ListView>(list, "listViewIndustry");
                Ui.WaitUntil(() => Items(view).Length == 1);
                DoubleClick(view, 0);
                Ui.WaitUntil(() => Ui.Output.Contains("','配线架标签','70.5','10','0','1','0','4','B50');"));
            }
            finally
            {
                // Both changes are undone even when the test fails, since later tests share the
                // program.
                CultureInfo.DefaultThreadCurrentCulture = null;
                Ui.Run(() => Thread.CurrentThread.CurrentCulture = uiCulture);
            }
        }

        static void TxtSearch(FrmIndustryList list, string text)
        {
            Ui.Run(() => Ui.Field<TextBox>(list, "TxtSearch").Text = text);
            Ui.Run(() => Ui.Field<Button>(list, "SearchBtn").PerformClick());
        }

        [Fact]
        public void TheEnglishTemplateListUsesItsOwnCacheAndFolder()
        {
            Ui.Run(() => Ui.Field<ToolStripMenuItem>(Ui.Form, "englishToolStripMenuItem").PerformClick());
            string chinese = File.ReadAllText("Datas/Datas.bft");
            try
            {
                Ui.Click("TemplatelistToolStripMenuItem");
                FrmIndustryList list = Ui.WaitForForm<FrmIndustryList>();
                TreeView tree = Ui.Field<TreeView>(list, "IndustryListTreeView");
                Assert.Equal("Power and telecom", Ui.Run(() => tree.Nodes[1].Text));
                // The English list leaves the Chinese cache file as it was, and its thumbnails go
                // to Template_EN.
                Assert.Equal(chinese, File.ReadAllText("Datas/Datas.bft"));
                ClickNode(tree, () => tree.Nodes[1].Nodes[0]);
                ListView view = Ui.Field<ListView>(list, "listViewIndustry");
                Ui.WaitUntil(() => Items(view).Length == 1);
                Assert.True(File.Exists("Template_EN/industry/2/3/105_" + Stamp("2024-06-01 12:00:00") + ".png"));
                // The list is closed here because no template is opened from it.
                Ui.Close(list);
            }
            finally
            {
                // Chinese is restored for the tests that follow.
                Ui.Run(() => Ui.Field<ToolStripMenuItem>(Ui.Form, "简体中文ToolStripMenuItem").PerformClick());
            }
        }

        [Fact]
        public void OpensALocalTemplateOntoThePage()
        {
            // The template lies in a labels folder under the program's base folder.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "labels");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "box.jcp");
            // Written in GB2312, with Chinese text and a single quote.
            File.WriteAllText(file, "{\"name\":\"盒子\",\"note\":\"it's\"}", Encoding.GetEncoding("GB2312"));

            Ui.Click("打开OToolStripMenuItem");
            Ui.ChooseFile(file);
            // initLocalTemplate gets the file name without its extension and the content, whose
            // single quote is escaped with a backslash so the script string stays whole.
            Ui.WaitUntil(() => Ui.Output.Contains("[script] base.initLocalTemplate('box','{\"name\":\"盒子\",\"note\":\"it\\'s\"}');"));
            // The folder opened from is saved as LastOpenPath in Config.ini.
            Ui.WaitUntil(() => PublicInterface.InitConfigValue(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.ini"), "Template", "LastOpenPath") == folder);

            // The second dialog starts in the saved folder, and cancelling it must leave the
            // output unchanged.
            string before = Ui.Output;
            Ui.Click("打开OToolStripMenuItem");
            FileDialog next = Ui.ChooseFile(null);
            Assert.Equal(folder, next.InitialDirectory);
            Assert.Equal(before, Ui.Output);
        }

        FrmLogin OpenLogin()
        {
            Ui.Click("登录LogInToolStripMenuItem");
            FrmLogin login = Ui.WaitForForm<FrmLogin>();
            // The login form is ready once the country code label shows 86.
            Ui.WaitUntil(() => Ui.Run(() => Ui.Field<Label>(login, "LblCountryCode").Text) == "86");
            return login;
        }

        static string LogInWithACode(FrmLogin login, string phone, string wrongCode = null)
        {
            Ui.Run(() => Ui.Field<TextBox>(login, "TbPhoneNum").Text = phone);
            Ui.Run(() => Ui.Field<Button>(login, "BtnGetMessageCode").PerformClick());
            // This first match only gives sent a value: the compiler cannot see the lambda's
            // assignment, so the reads after the wait would not compile without it.
            Match sent = Regex.Match(Ui.Output, @"Verification code for \+86 " + phone + @": (\d+)\s*$");
            // The pattern is anchored at the end of the output, so it matches only when a code
            // line for this phone is the latest output.
            Ui.WaitUntil(() => (sent = Regex.Match(Ui.Output, @"Verification code for \+86 " + phone + @": (\d+)\s*$")).Success);
            // The form keeps the code it sent, which must equal the printed one.
            Assert.Equal(sent.Groups[1].Value, login.Verifycode);
            // A wrong code, when given, must be refused with an error message before the right
            // code is entered.
            if (wrongCode != null)
            {
                Ui.Run(() => Ui.Field<TextBox>(login, "TbMessageCode").Text = wrongCode);
                Ui.Run(() => Ui.Field<Button>(login, "BtnCodeLogin").PerformClick());
                Assert.Equal("验证码错误", Ui.Run(() => Ui.Field<Label>(login, "LblCodeLoginMsg").Text));
            }
            Ui.Run(() => Ui.Field<TextBox>(login, "TbMessageCode").Text = sent.Groups[1].Value);
            Ui.Run(() => Ui.Field<Button>(login, "BtnCodeLogin").PerformClick());
            return sent.Groups[1].Value;
        }

        [Fact]
        public void LogsOutAndInWithAPhoneCode()
        {
            // Logging out removes the token file and marks the title as logged out; a second
            // logout only brings up a message box.
            Ui.Click("注销ToolStripMenuItem");
            Ui.WaitUntil(() => !File.Exists(GlobalDef.LoginTokenSavePath));
            Assert.Equal("精臣云打印  -未登录", Ui.Run(() => Ui.Form.Text));
            Ui.Click("注销ToolStripMenuItem");
            Assert.Equal("当前未登录！", Ui.AnswerMessageBox());

            FrmLogin login = OpenLogin();
            Assert.Equal("中国", Ui.Run(() => Ui.Field<ComboBox>(login, "CmbCountryList").Text));
            // Asking for a code with no phone number shows a prompt instead.
            Ui.Run(() => Ui.Field<Button>(login, "BtnGetMessageCode").PerformClick());
            Assert.Equal("请输入手机号码", Ui.Run(() => Ui.Field<Label>(login, "LblCodeLoginMsg").Text));

            LogInWithACode(login, "13800138000", "000000");
            // After login the title names the phone and the login menu is disabled.
            Ui.WaitUntil(() => Ui.Run(() => Ui.Form.Text) == "精臣云打印  -已登录[13800138000]");
            Assert.False(Ui.Run(() => Ui.Field<ToolStripMenuItem>(Ui.Form, "登录LogInToolStripMenuItem").Enabled));
            // The token file holds the phone on its first line and a 32-character token on its
            // second.
            string[] saved = File.ReadAllLines(GlobalDef.LoginTokenSavePath);
            Assert.Equal("13800138000", saved[0]);
            Assert.Equal(32, saved[1].Length);
            // The get-code button then counts down before a code can be resent.
            Ui.WaitUntil(() => Ui.Run(() => Ui.Field<Button>(login, "BtnGetMessageCode").Text).StartsWith("重新发送("));

            Ui.Click("注销ToolStripMenuItem");
            Ui.WaitUntil(() => !File.Exists(GlobalDef.LoginTokenSavePath));
            // A token file for another number is planted, and the next login must replace it.
            File.WriteAllText(GlobalDef.LoginTokenSavePath, "13900000000" + Environment.NewLine + "stale-token");
            // A random number keeps the end-anchored pattern matching only this login's code.
            string phone = "137" + new Random().Next(10000000, 99999999);
            LogInWithACode(OpenLogin(), phone);
            Ui.WaitUntil(() => Ui.Run(() => Ui.Form.Text).EndsWith("[" + phone + "]"));
            Assert.Equal(phone, File.ReadAllLines(GlobalDef.LoginTokenSavePath)[0]);
        }
    }
}

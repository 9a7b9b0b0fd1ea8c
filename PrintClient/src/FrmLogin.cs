/*
 * Runs phone-number sign-in with an SMS code. On load it applies the language resources, maps the
 * default language to a short code for server calls, takes the password tab out of the tab control
 * and fills the country list, whose selection sets the dialing-code label. Requesting a code calls
 * UserManager, keeps the returned code and starts a one-second timer that counts down the static
 * second field and keeps the request button disabled meanwhile. A successful code login sets the
 * dialog result, raises loginEvent, writes the token file and hides the form. Closing raises
 * logOutEvent.
 */
using PrintClient.Common;
using PrintClient.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using QuameVex;

namespace PrintClient
{
    public partial class FrmLogin : Form
    {
        /// <summary>
        /// 控制台当前语言包
        /// </summary>
        private string GlobalLanguage
        {
            // Holds the language name from MultiLanguage.GetDefaultLanguage, set at load and used
            // as the language key for every FormatLanguageText lookup.
            get;
            set;
        }

        /// <summary>
        /// 字典默认语言
        /// </summary>
        private string Lang { get; set; }

        /// <summary>
        /// 获取验证码服务端返回的验证码
        /// </summary>
        public string Verifycode { get; set; } = string.Empty;

        /// <summary>
        /// Set true by either successful login; as a static field it is shared by all FrmLogin
        /// instances, and this class never resets it.
        /// </summary>
        public static bool isCheck = false;
        /// <summary>
        /// Set only by a successful code login and passed to logOutEvent on closing, so a password
        /// login leaves it false.
        /// </summary>
        bool check = false;

        public delegate void logOutHandler(bool check);
        /// <summary>
        /// Raised from FormClosing without a subscriber check, so a handler must be attached before
        /// the form can close.
        /// </summary>
        public event logOutHandler logOutEvent;

        public delegate void loginHandler(object sender, QuameVex.UserInfo userInfo);
        /// <summary>
        /// Raised only after a successful code login, carrying the phone number and the token
        /// returned by the server.
        /// </summary>
        public event loginHandler loginEvent;

        /// <summary>
        /// 多语言字典
        /// </summary>
        private static Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();

        /// <summary>
        /// 计时60s
        /// </summary>
        private static int second = 0;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmLogin()
        {
            InitializeComponent();
            // The title bar keeps its close box, while the designer turns off maximize and
            // minimize.
            this.ControlBox = true;
        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            this.Close();
            // Dispose runs right after Close, so the form cannot be shown again.
            Dispose();
        }

        private void FrmLogin_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);

            // "ChineseSimplified" maps to "ch" and "English" to "en"; any other name leaves Lang
            // null, and that null is passed to every UserManager call.
            string language = MultiLanguage.GetDefaultLanguage();
            if (language == "ChineseSimplified")
            {
                this.Lang = "ch";
            }
            else if (language == "English")
            {
                this.Lang = "en";
            }

            this.GlobalLanguage = language;

            // Detaching the page removes it from tabLogin, so only the phone-code tab is shown.
            this.TpUserLogin.Parent = null;

            //加载国家码列表
            List<Country> countries = UserManager.Instance.GetCountryList(this.Lang);
            // If the list is null or empty, nothing gets selected and the code label keeps the
            // designer value "86".
            if (countries != null)
            {
                foreach (Country country in countries)
                {
                    this.CmbCountryList.Items.Add(new Common.ListItem(country.CountryName, country.CountryCode));
                }
                if (this.CmbCountryList.Items.Count > 0)
                {
                    // Setting the index fires SelectedIndexChanged, which fills the dialing-code
                    // label from the first item.
                    this.CmbCountryList.SelectedIndex = 0;
                }
            }
        }

        private void CmbCountryList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every item added at load is a ListItem whose Value is the country code, so the label
            // shows that code, e.g. "86".
            ListItem selectedItem = (ListItem)this.CmbCountryList.SelectedItem;
            string countryCode = selectedItem.Value;
            this.LblCountryCode.Text = string.Format("{0}", countryCode);
        }


        private void BtnGetMessageCode_Click(object sender, EventArgs e)
        {
            this.LblCodeLoginMsg.Text = string.Empty;
            string phoneNum = this.TbPhoneNum.Text;

            string countryCode = this.LblCountryCode.Text;

            string msg = string.Empty;

            // A blank entry or the untouched placeholder, raw or translated, counts as no number.
            if (phoneNum.Trim().Length == 0 || "请输入手机号".Equals(phoneNum) || MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "请输入手机号").Equals(phoneNum))
            {
                this.LblCodeLoginMsg.Visible = true;
                this.LblCodeLoginMsg.Text = MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "请输入手机号码");
            }
            else
            {
                // A non-empty msg after the call marks failure; the returned code is assigned to
                // Verifycode in both cases.
                this.Verifycode = UserManager.Instance.GetMessageCode(countryCode, phoneNum, ref msg, Lang);
                if (msg.Length > 0)
                {
                    this.LblCodeLoginMsg.Visible = true;
                    this.LblCodeLoginMsg.Text = msg + "," + MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "手机号码可能与归属地区不匹配");
                }
                else
                {
                    // The button is only disabled by the first tick, one second later, which shows
                    // "(59)s"; the countdown continues from 59.
                    second = 60;
                    this.TimerGetCode.Enabled = true;
                    this.TimerGetCode.Interval = 1000;
                    this.TimerGetCode.Start();
                }
            }
        }

        

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCodeCancle_Click(object sender, EventArgs e)
        {
            this.Close();
            Dispose();
        }

        /// <summary>
        /// 登录按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCodeLogin_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the placeholder, raw or translated, counts as missing here; a blank phone
                // or code box goes on to the server.
                if ("请输入手机号".Equals(this.TbPhoneNum.Text) || MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "请输入手机号").Equals(this.TbPhoneNum.Text))
                {
                    this.LblCodeLoginMsg.Visible = true;
                    this.LblCodeLoginMsg.Text = MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "请输入手机号");
                    return;
                }
                else if ("请输入验证码".Equals(this.TbMessageCode.Text) || MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "请输入验证码").Equals(this.TbMessageCode.Text))
                {
                    this.LblCodeLoginMsg.Visible = true;
                    this.LblCodeLoginMsg.Text = MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "请输入验证码");
                    return;
                }
                string phoneNum = this.TbPhoneNum.Text.Trim();
                string messageCode = this.TbMessageCode.Text;
                string msg = string.Empty;
                string token = string.Empty;
                string countryCode = this.LblCountryCode.Text;

                // The first argument picks the login kind: "2" is used here with the SMS code, and
                // "1" by the password login; msg and token come back by reference.
                bool success = UserManager.Instance.GetUserLogin("2", phoneNum, messageCode, countryCode, ref msg, ref token, Lang);
                if (success)
                {
                    // Set before anything else, so that FormClosing reports a successful login to
                    // logOutEvent.
                    this.check = true; 
                    this.DialogResult = DialogResult.OK;
                    UserInfo userInfo = new UserInfo();
                    userInfo.Phone = phoneNum;
                    userInfo.Token = token;
                    // Invoked directly, so a subscriber must exist; an exception here is caught
                    // below and shown, after DialogResult and check are already set.
                    loginEvent(this, userInfo);
                    isCheck = true; 
                    // The token file, replaced if an earlier login left one, holds the phone on
                    // the first line and the token on the second.
                    StringBuilder content = new StringBuilder();
                    content.Append(userInfo.Phone).AppendLine().Append(userInfo.Token);
                    FileTools.CreateFile(GlobalDef.LoginTokenSavePath, content);
                    this.Hide();

                }
                else
                {
                    this.LblCodeLoginMsg.Visible = true;
                    string _msg = string.Empty;
                    // Known network and server errors are recognized by substrings of the Chinese
                    // system message and replaced with translated text; any other msg is shown as
                    // is.
                    if (msg.Contains("未能解析此远程名称"))
                    {
                        _msg = MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "网络异常，请检查网络连接");
                    }
                    else if (msg.Contains("远程服务器返回错误: (500) 内部服务器错误"))
                    {
                        _msg = MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "验证码输入不正确, 请重新输入");
                    }
                    else
                    {
                        _msg = msg;
                    }
                    this.LblCodeLoginMsg.Text = _msg;
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and shown in the message label.
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                this.LblCodeLoginMsg.Visible = true;
                this.LblCodeLoginMsg.Text = ex.Message;
            }
        }

        private void TbMessageCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Pressing Enter in the code box runs the same login as the button.
            if (e.KeyChar == '\r')
            {
                this.BtnCodeLogin_Click(sender, e);
            }
        }

        private void BtnCodeLogin_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void TbPhoneNum_MouseClick(object sender, MouseEventArgs e)
        {
            this.LblCodeLoginMsg.Visible = false;
            // Clicking the phone box hides any earlier error and clears the placeholder so the
            // user can type.
            this.LblCodeLoginMsg.Text = null;
            if ("请输入手机号".Equals(this.TbPhoneNum.Text) || MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "请输入手机号").Equals(this.TbPhoneNum.Text))
                this.TbPhoneNum.Text = string.Empty;
        }

        private void TbMessageCode_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the placeholder is cleared; a code the user already typed stays.
            if ("请输入验证码".Equals(this.TbMessageCode.Text) || MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "请输入验证码").Equals(this.TbMessageCode.Text))
                this.TbMessageCode.Text = string.Empty;
        }

        private void TimerGetCode_Tick(object sender, EventArgs e)
        {
            // Starting from 60 the label counts down to "(0)s", and the next tick re-enables the
            // button, so the wait lasts about 61 seconds.
            if (second == 0)
            {
                this.TimerGetCode.Enabled = false;
                this.TimerGetCode.Stop();
                this.BtnGetMessageCode.Text = MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "获取验证码");
                this.BtnGetMessageCode.Enabled = true;
            }
            else
            {
                second -= 1;
                // The button reads like "重新发送(42)s", with the prefix translated.
                this.BtnGetMessageCode.Text = string.Format("{0}{1}", MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "重新发送"),string.Format("({0})s", second));
                this.BtnGetMessageCode.Enabled = false;
            }
        }

        private void FrmLogin_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Sends true only after a successful code login; closing in any other way sends false.
            logOutEvent(check);
        }

        private void tbPassword_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        /// <summary>
        /// Its tab is detached at load; unlike the code login, success here does not raise
        /// loginEvent, write the token file or set check.
        /// </summary>
        private void btnPwdLogin_Click(object sender, EventArgs e)
        {
            try
            {
                string userName = this.tbUserName.Text.Trim();
                string password = this.tbPassword.Text;
                string msg = string.Empty;
                string token = string.Empty;
                string countryCode = this.LblCountryCode.Text;

                // The password goes where the SMS code goes in the code login, with kind "1" and
                // the dialing code from the phone tab.
                bool success = UserManager.Instance.GetUserLogin("1", userName, password, countryCode, ref msg, ref token, Lang);
                if (success)
                {
                    this.DialogResult = DialogResult.OK;
                    isCheck = true;

                    this.Hide();
                }
                else
                {
                    this.lblMsg.Visible = true;
                    string _msg = string.Empty;
                    // Only the name-resolution error is translated; every other server message is
                    // shown raw.
                    if (msg.Contains("未能解析此远程名称"))
                        _msg = MultiLanguage.FormatLanguageText(this.Name, this.GlobalLanguage, "网络异常，请检查网络连接");
                    else
                        _msg = msg;

                    this.lblMsg.Text = _msg;
                }

            }
            catch (Exception ex)
            {
                // Failures are only logged; unlike the code login, the message label is not
                // updated.
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }

    }
}

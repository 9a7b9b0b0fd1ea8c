namespace PrintClient
{
    partial class FrmLogin
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLogin));
            this.tabLogin = new System.Windows.Forms.TabControl();
            this.TpCodeLogin = new System.Windows.Forms.TabPage();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.LblAddress = new System.Windows.Forms.Label();
            this.LblCodeLoginMsg = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.BtnCodeLogin = new System.Windows.Forms.Button();
            this.BtnGetMessageCode = new System.Windows.Forms.Button();
            this.TbMessageCode = new System.Windows.Forms.TextBox();
            this.LblCountryCode = new System.Windows.Forms.Label();
            this.TbPhoneNum = new System.Windows.Forms.TextBox();
            this.CmbCountryList = new System.Windows.Forms.ComboBox();
            this.TpUserLogin = new System.Windows.Forms.TabPage();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.lblMsg = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.btnPwdLogin = new System.Windows.Forms.Button();
            this.TimerGetCode = new System.Windows.Forms.Timer(this.components);
            this.tabLogin.SuspendLayout();
            this.TpCodeLogin.SuspendLayout();
            this.TpUserLogin.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabLogin
            // 
            this.tabLogin.Controls.Add(this.TpCodeLogin);
            this.tabLogin.Controls.Add(this.TpUserLogin);
            this.tabLogin.Location = new System.Drawing.Point(0, 0);
            this.tabLogin.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.tabLogin.Name = "tabLogin";
            this.tabLogin.SelectedIndex = 0;
            this.tabLogin.Size = new System.Drawing.Size(332, 243);
            this.tabLogin.TabIndex = 1;
            // 
            // TpCodeLogin
            // 
            this.TpCodeLogin.Controls.Add(this.linkLabel3);
            this.TpCodeLogin.Controls.Add(this.LblAddress);
            this.TpCodeLogin.Controls.Add(this.LblCodeLoginMsg);
            this.TpCodeLogin.Controls.Add(this.label1);
            this.TpCodeLogin.Controls.Add(this.BtnCodeLogin);
            this.TpCodeLogin.Controls.Add(this.BtnGetMessageCode);
            this.TpCodeLogin.Controls.Add(this.TbMessageCode);
            this.TpCodeLogin.Controls.Add(this.LblCountryCode);
            this.TpCodeLogin.Controls.Add(this.TbPhoneNum);
            this.TpCodeLogin.Controls.Add(this.CmbCountryList);
            this.TpCodeLogin.Location = new System.Drawing.Point(4, 26);
            this.TpCodeLogin.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TpCodeLogin.Name = "TpCodeLogin";
            this.TpCodeLogin.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TpCodeLogin.Size = new System.Drawing.Size(324, 213);
            this.TpCodeLogin.TabIndex = 2;
            this.TpCodeLogin.Text = "手机号快捷登录";
            this.TpCodeLogin.UseVisualStyleBackColor = true;
            // 
            // linkLabel3
            // 
            this.linkLabel3.AutoSize = true;
            this.linkLabel3.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabel3.LinkColor = System.Drawing.Color.Gray;
            this.linkLabel3.Location = new System.Drawing.Point(181, 118);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.Size = new System.Drawing.Size(116, 17);
            this.linkLabel3.TabIndex = 10;
            this.linkLabel3.TabStop = true;
            this.linkLabel3.Text = "没有帐号？立即注册";
            this.linkLabel3.Visible = false;
            // 
            // LblAddress
            // 
            this.LblAddress.AutoSize = true;
            this.LblAddress.Location = new System.Drawing.Point(35, 17);
            this.LblAddress.Name = "LblAddress";
            this.LblAddress.Size = new System.Drawing.Size(61, 17);
            this.LblAddress.TabIndex = 9;
            this.LblAddress.Text = "国家/地区";
            // 
            // LblCodeLoginMsg
            // 
            this.LblCodeLoginMsg.ForeColor = System.Drawing.Color.Red;
            this.LblCodeLoginMsg.Location = new System.Drawing.Point(35, 167);
            this.LblCodeLoginMsg.Name = "LblCodeLoginMsg";
            this.LblCodeLoginMsg.Size = new System.Drawing.Size(277, 40);
            this.LblCodeLoginMsg.TabIndex = 8;
            this.LblCodeLoginMsg.Text = "LblCodeLoginMsg";
            this.LblCodeLoginMsg.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(53, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 17);
            this.label1.TabIndex = 7;
            this.label1.Text = "+";
            // 
            // BtnCodeLogin
            // 
            this.BtnCodeLogin.Location = new System.Drawing.Point(57, 126);
            this.BtnCodeLogin.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.BtnCodeLogin.Name = "BtnCodeLogin";
            this.BtnCodeLogin.Size = new System.Drawing.Size(214, 34);
            this.BtnCodeLogin.TabIndex = 5;
            this.BtnCodeLogin.Text = "立即登录";
            this.BtnCodeLogin.UseVisualStyleBackColor = true;
            this.BtnCodeLogin.Click += new System.EventHandler(this.BtnCodeLogin_Click);
            // 
            // BtnGetMessageCode
            // 
            this.BtnGetMessageCode.Location = new System.Drawing.Point(159, 88);
            this.BtnGetMessageCode.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.BtnGetMessageCode.Name = "BtnGetMessageCode";
            this.BtnGetMessageCode.Size = new System.Drawing.Size(112, 26);
            this.BtnGetMessageCode.TabIndex = 4;
            this.BtnGetMessageCode.Text = "获取验证码";
            this.BtnGetMessageCode.UseVisualStyleBackColor = true;
            this.BtnGetMessageCode.Click += new System.EventHandler(this.BtnGetMessageCode_Click);
            // 
            // TbMessageCode
            // 
            this.TbMessageCode.ForeColor = System.Drawing.Color.Gray;
            this.TbMessageCode.Location = new System.Drawing.Point(56, 90);
            this.TbMessageCode.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TbMessageCode.Name = "TbMessageCode";
            this.TbMessageCode.Size = new System.Drawing.Size(95, 23);
            this.TbMessageCode.TabIndex = 3;
            this.TbMessageCode.Text = "请输入验证码";
            this.TbMessageCode.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TbMessageCode_MouseClick);
            this.TbMessageCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TbMessageCode_KeyPress);
            // 
            // LblCountryCode
            // 
            this.LblCountryCode.AutoSize = true;
            this.LblCountryCode.Location = new System.Drawing.Point(71, 56);
            this.LblCountryCode.Name = "LblCountryCode";
            this.LblCountryCode.Size = new System.Drawing.Size(22, 17);
            this.LblCountryCode.TabIndex = 2;
            this.LblCountryCode.Text = "86";
            // 
            // TbPhoneNum
            // 
            this.TbPhoneNum.ForeColor = System.Drawing.Color.Gray;
            this.TbPhoneNum.Location = new System.Drawing.Point(111, 52);
            this.TbPhoneNum.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TbPhoneNum.Name = "TbPhoneNum";
            this.TbPhoneNum.Size = new System.Drawing.Size(159, 23);
            this.TbPhoneNum.TabIndex = 1;
            this.TbPhoneNum.Text = "请输入手机号";
            this.TbPhoneNum.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TbPhoneNum_MouseClick);
            // 
            // CmbCountryList
            // 
            this.CmbCountryList.ForeColor = System.Drawing.Color.Gray;
            this.CmbCountryList.FormattingEnabled = true;
            this.CmbCountryList.Location = new System.Drawing.Point(111, 14);
            this.CmbCountryList.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.CmbCountryList.Name = "CmbCountryList";
            this.CmbCountryList.Size = new System.Drawing.Size(159, 25);
            this.CmbCountryList.TabIndex = 0;
            this.CmbCountryList.SelectedIndexChanged += new System.EventHandler(this.CmbCountryList_SelectedIndexChanged);
            // 
            // TpUserLogin
            // 
            this.TpUserLogin.Controls.Add(this.linkLabel2);
            this.TpUserLogin.Controls.Add(this.linkLabel1);
            this.TpUserLogin.Controls.Add(this.lblMsg);
            this.TpUserLogin.Controls.Add(this.tbPassword);
            this.TpUserLogin.Controls.Add(this.tbUserName);
            this.TpUserLogin.Controls.Add(this.btnPwdLogin);
            this.TpUserLogin.Location = new System.Drawing.Point(4, 26);
            this.TpUserLogin.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.TpUserLogin.Name = "TpUserLogin";
            this.TpUserLogin.Padding = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.TpUserLogin.Size = new System.Drawing.Size(324, 213);
            this.TpUserLogin.TabIndex = 1;
            this.TpUserLogin.Text = "帐号密码登录";
            this.TpUserLogin.UseVisualStyleBackColor = true;
            // 
            // linkLabel2
            // 
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabel2.LinkColor = System.Drawing.Color.Gray;
            this.linkLabel2.Location = new System.Drawing.Point(77, 173);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(116, 17);
            this.linkLabel2.TabIndex = 9;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "没有帐号？立即注册";
            this.linkLabel2.Visible = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabel1.LinkColor = System.Drawing.Color.Gray;
            this.linkLabel1.Location = new System.Drawing.Point(238, 77);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(56, 17);
            this.linkLabel1.TabIndex = 8;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "忘记密码";
            this.linkLabel1.Visible = false;
            // 
            // lblMsg
            // 
            this.lblMsg.AutoSize = true;
            this.lblMsg.ForeColor = System.Drawing.Color.Red;
            this.lblMsg.Location = new System.Drawing.Point(47, 105);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(48, 17);
            this.lblMsg.TabIndex = 7;
            this.lblMsg.Text = "lblMsg";
            this.lblMsg.Visible = false;
            // 
            // tbPassword
            // 
            this.tbPassword.ForeColor = System.Drawing.Color.Gray;
            this.tbPassword.Location = new System.Drawing.Point(50, 74);
            this.tbPassword.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(171, 23);
            this.tbPassword.TabIndex = 6;
            this.tbPassword.Text = "请输入密码（6-20个字符）";
            // 
            // tbUserName
            // 
            this.tbUserName.ForeColor = System.Drawing.Color.Gray;
            this.tbUserName.Location = new System.Drawing.Point(50, 31);
            this.tbUserName.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.tbUserName.Name = "tbUserName";
            this.tbUserName.Size = new System.Drawing.Size(171, 23);
            this.tbUserName.TabIndex = 4;
            this.tbUserName.Text = "请输入帐号";
            // 
            // btnPwdLogin
            // 
            this.btnPwdLogin.Location = new System.Drawing.Point(50, 130);
            this.btnPwdLogin.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.btnPwdLogin.Name = "btnPwdLogin";
            this.btnPwdLogin.Size = new System.Drawing.Size(171, 34);
            this.btnPwdLogin.TabIndex = 1;
            this.btnPwdLogin.Text = "立即登录";
            this.btnPwdLogin.UseVisualStyleBackColor = true;
            this.btnPwdLogin.Click += new System.EventHandler(this.btnPwdLogin_Click);
            // 
            // TimerGetCode
            // 
            this.TimerGetCode.Interval = 1000;
            this.TimerGetCode.Tick += new System.EventHandler(this.TimerGetCode_Tick);
            // 
            // FrmLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(328, 239);
            this.Controls.Add(this.tabLogin);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "登录";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmLogin_FormClosing);
            this.Load += new System.EventHandler(this.FrmLogin_Load);
            this.tabLogin.ResumeLayout(false);
            this.TpCodeLogin.ResumeLayout(false);
            this.TpCodeLogin.PerformLayout();
            this.TpUserLogin.ResumeLayout(false);
            this.TpUserLogin.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabLogin;
        private System.Windows.Forms.TabPage TpUserLogin;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.TextBox tbUserName;
        private System.Windows.Forms.Button btnPwdLogin;
        private System.Windows.Forms.TabPage TpCodeLogin;
        private System.Windows.Forms.Label LblCodeLoginMsg;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button BtnCodeLogin;
        private System.Windows.Forms.Button BtnGetMessageCode;
        private System.Windows.Forms.TextBox TbMessageCode;
        private System.Windows.Forms.Label LblCountryCode;
        private System.Windows.Forms.TextBox TbPhoneNum;
        private System.Windows.Forms.ComboBox CmbCountryList;
        private System.Windows.Forms.Label LblAddress;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.LinkLabel linkLabel3;
        private System.Windows.Forms.Timer TimerGetCode;
    }
}

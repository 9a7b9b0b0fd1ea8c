namespace PrintClient
{
    partial class FrmMain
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.panel1 = new System.Windows.Forms.Panel();
            this.MenuStripList = new System.Windows.Forms.MenuStrip();
            this.FileFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.模板列表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TemplatelistToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.打开OToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.保存SToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.另存为AToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.退出XToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.工具TToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.选项OToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.excel导入ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.重新载入画板ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.简体中文ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.选择ExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.登录LToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.登录LogInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.注销ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.帮助HToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关于AToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolLablePrinterName = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel5 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolLableConnectionStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.TimerStatusStrip = new System.Windows.Forms.Timer(this.components);
            this.MenuStripList.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Font = new System.Drawing.Font("微软雅黑", 14.25F);
            this.panel1.Location = new System.Drawing.Point(0, 28);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1350, 676);
            this.panel1.TabIndex = 0;
            // 
            // MenuStripList
            // 
            this.MenuStripList.BackColor = System.Drawing.Color.White;
            this.MenuStripList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileFToolStripMenuItem,
            this.工具TToolStripMenuItem,
            this.登录LToolStripMenuItem,
            this.帮助HToolStripMenuItem});
            this.MenuStripList.Location = new System.Drawing.Point(0, 0);
            this.MenuStripList.Name = "MenuStripList";
            this.MenuStripList.Size = new System.Drawing.Size(1350, 25);
            this.MenuStripList.TabIndex = 1;
            this.MenuStripList.Text = "menuStrip1";
            // 
            // FileFToolStripMenuItem
            // 
            this.FileFToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.模板列表ToolStripMenuItem,
            this.TemplatelistToolStripMenuItem,
            this.打开OToolStripMenuItem,
            this.保存SToolStripMenuItem,
            this.另存为AToolStripMenuItem,
            this.退出XToolStripMenuItem});
            this.FileFToolStripMenuItem.Name = "FileFToolStripMenuItem";
            this.FileFToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F)));
            this.FileFToolStripMenuItem.Size = new System.Drawing.Size(58, 21);
            this.FileFToolStripMenuItem.Text = "文件(&F)";
            // 
            // 模板列表ToolStripMenuItem
            // 
            this.模板列表ToolStripMenuItem.Image = global::PrintClient.Properties.Resources.industry;
            this.模板列表ToolStripMenuItem.Name = "模板列表ToolStripMenuItem";
            this.模板列表ToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.模板列表ToolStripMenuItem.Text = "模板列表[暂不用]";
            this.模板列表ToolStripMenuItem.Visible = false;
            this.模板列表ToolStripMenuItem.Click += new System.EventHandler(this.模板列表ToolStripMenuItem_Click);
            // 
            // TemplatelistToolStripMenuItem
            // 
            this.TemplatelistToolStripMenuItem.Image = global::PrintClient.Properties.Resources.industry;
            this.TemplatelistToolStripMenuItem.Name = "TemplatelistToolStripMenuItem";
            this.TemplatelistToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.TemplatelistToolStripMenuItem.Text = "模板列表";
            this.TemplatelistToolStripMenuItem.Click += new System.EventHandler(this.TemplatelistToolStripMenuItem_Click);
            // 
            // 打开OToolStripMenuItem
            // 
            this.打开OToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("打开OToolStripMenuItem.Image")));
            this.打开OToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.打开OToolStripMenuItem.Name = "打开OToolStripMenuItem";
            this.打开OToolStripMenuItem.ShowShortcutKeys = false;
            this.打开OToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.打开OToolStripMenuItem.Text = "打开本地模板";
            this.打开OToolStripMenuItem.Click += new System.EventHandler(this.打开OToolStripMenuItem_Click);
            // 
            // 保存SToolStripMenuItem
            // 
            this.保存SToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("保存SToolStripMenuItem.Image")));
            this.保存SToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.保存SToolStripMenuItem.Name = "保存SToolStripMenuItem";
            this.保存SToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.保存SToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.保存SToolStripMenuItem.Text = "保存(&S)";
            this.保存SToolStripMenuItem.Visible = false;
            // 
            // 另存为AToolStripMenuItem
            // 
            this.另存为AToolStripMenuItem.Name = "另存为AToolStripMenuItem";
            this.另存为AToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.另存为AToolStripMenuItem.Text = "另存为(&A)";
            this.另存为AToolStripMenuItem.Visible = false;
            // 
            // 退出XToolStripMenuItem
            // 
            this.退出XToolStripMenuItem.Name = "退出XToolStripMenuItem";
            this.退出XToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.退出XToolStripMenuItem.Text = "退出(&X)";
            this.退出XToolStripMenuItem.Click += new System.EventHandler(this.退出XToolStripMenuItem_Click);
            // 
            // 工具TToolStripMenuItem
            // 
            this.工具TToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.选项OToolStripMenuItem,
            this.excel导入ToolStripMenuItem,
            this.重新载入画板ToolStripMenuItem,
            this.languageToolStripMenuItem,
            this.选择ExcelToolStripMenuItem});
            this.工具TToolStripMenuItem.Name = "工具TToolStripMenuItem";
            this.工具TToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.T)));
            this.工具TToolStripMenuItem.Size = new System.Drawing.Size(59, 21);
            this.工具TToolStripMenuItem.Text = "工具(&T)";
            this.工具TToolStripMenuItem.Visible = false;
            // 
            // 选项OToolStripMenuItem
            // 
            this.选项OToolStripMenuItem.Name = "选项OToolStripMenuItem";
            this.选项OToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.选项OToolStripMenuItem.Text = "选项(&O)";
            this.选项OToolStripMenuItem.Visible = false;
            // 
            // excel导入ToolStripMenuItem
            // 
            this.excel导入ToolStripMenuItem.Image = global::PrintClient.Properties.Resources.excel;
            this.excel导入ToolStripMenuItem.Name = "excel导入ToolStripMenuItem";
            this.excel导入ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.excel导入ToolStripMenuItem.Text = "Excel导入";
            this.excel导入ToolStripMenuItem.Visible = false;
            this.excel导入ToolStripMenuItem.Click += new System.EventHandler(this.excel导入ToolStripMenuItem_Click);
            // 
            // 重新载入画板ToolStripMenuItem
            // 
            this.重新载入画板ToolStripMenuItem.Name = "重新载入画板ToolStripMenuItem";
            this.重新载入画板ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.重新载入画板ToolStripMenuItem.Text = "重新载入画板";
            this.重新载入画板ToolStripMenuItem.Visible = false;
            this.重新载入画板ToolStripMenuItem.Click += new System.EventHandler(this.重新载入画板ToolStripMenuItem_Click);
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.简体中文ToolStripMenuItem,
            this.englishToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            this.languageToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.languageToolStripMenuItem.Text = "语言切换";
            // 
            // 简体中文ToolStripMenuItem
            // 
            this.简体中文ToolStripMenuItem.Name = "简体中文ToolStripMenuItem";
            this.简体中文ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.简体中文ToolStripMenuItem.Text = "简体中文";
            this.简体中文ToolStripMenuItem.Click += new System.EventHandler(this.简体中文ToolStripMenuItem_Click);
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.englishToolStripMenuItem.Text = "English";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.englishToolStripMenuItem_Click);
            // 
            // 选择ExcelToolStripMenuItem
            // 
            this.选择ExcelToolStripMenuItem.Name = "选择ExcelToolStripMenuItem";
            this.选择ExcelToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.选择ExcelToolStripMenuItem.Text = "选择Excel";
            this.选择ExcelToolStripMenuItem.Visible = false;
            this.选择ExcelToolStripMenuItem.Click += new System.EventHandler(this.选择ExcelToolStripMenuItem_Click);
            // 
            // 登录LToolStripMenuItem
            // 
            this.登录LToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.登录LogInToolStripMenuItem,
            this.注销ToolStripMenuItem});
            this.登录LToolStripMenuItem.Name = "登录LToolStripMenuItem";
            this.登录LToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.L)));
            this.登录LToolStripMenuItem.Size = new System.Drawing.Size(58, 21);
            this.登录LToolStripMenuItem.Text = "登录(&L)";
            // 
            // 登录LogInToolStripMenuItem
            // 
            this.登录LogInToolStripMenuItem.Image = global::PrintClient.Properties.Resources.usergo;
            this.登录LogInToolStripMenuItem.Name = "登录LogInToolStripMenuItem";
            this.登录LogInToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.登录LogInToolStripMenuItem.Text = "登录";
            this.登录LogInToolStripMenuItem.Click += new System.EventHandler(this.登录LogInToolStripMenuItem_Click);
            // 
            // 注销ToolStripMenuItem
            // 
            this.注销ToolStripMenuItem.Image = global::PrintClient.Properties.Resources.useroff;
            this.注销ToolStripMenuItem.Name = "注销ToolStripMenuItem";
            this.注销ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.注销ToolStripMenuItem.Text = "注销";
            this.注销ToolStripMenuItem.Click += new System.EventHandler(this.注销ToolStripMenuItem_Click);
            // 
            // 帮助HToolStripMenuItem
            // 
            this.帮助HToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.关于AToolStripMenuItem});
            this.帮助HToolStripMenuItem.Name = "帮助HToolStripMenuItem";
            this.帮助HToolStripMenuItem.Size = new System.Drawing.Size(61, 21);
            this.帮助HToolStripMenuItem.Text = "帮助(&H)";
            // 
            // 关于AToolStripMenuItem
            // 
            this.关于AToolStripMenuItem.Name = "关于AToolStripMenuItem";
            this.关于AToolStripMenuItem.ShowShortcutKeys = false;
            this.关于AToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
            this.关于AToolStripMenuItem.Text = "关于";
            this.关于AToolStripMenuItem.Click += new System.EventHandler(this.关于AToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolLablePrinterName,
            this.toolStripStatusLabel5,
            this.toolStripStatusLabel3,
            this.toolLableConnectionStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 707);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1350, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(80, 17);
            this.toolStripStatusLabel1.Text = "打印机名称：";
            // 
            // toolLablePrinterName
            // 
            this.toolLablePrinterName.Name = "toolLablePrinterName";
            this.toolLablePrinterName.Size = new System.Drawing.Size(18, 17);
            this.toolLablePrinterName.Text = "--";
            // 
            // toolStripStatusLabel5
            // 
            this.toolStripStatusLabel5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.None;
            this.toolStripStatusLabel5.Name = "toolStripStatusLabel5";
            this.toolStripStatusLabel5.Size = new System.Drawing.Size(0, 17);
            this.toolStripStatusLabel5.Text = "toolStripStatusLabel5";
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(68, 17);
            this.toolStripStatusLabel3.Text = "连接状态：";
            // 
            // toolLableConnectionStatus
            // 
            this.toolLableConnectionStatus.Name = "toolLableConnectionStatus";
            this.toolLableConnectionStatus.Size = new System.Drawing.Size(44, 17);
            this.toolLableConnectionStatus.Text = "未连接";
            // 
            // TimerStatusStrip
            // 
            this.TimerStatusStrip.Interval = 1000;
            this.TimerStatusStrip.Tick += new System.EventHandler(this.TimerStatusStrip_Tick);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1350, 729);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.MenuStripList);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.Shown += new System.EventHandler(this.FrmMain_Shown);
            this.MenuStripList.ResumeLayout(false);
            this.MenuStripList.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.MenuStrip MenuStripList;
        private System.Windows.Forms.ToolStripMenuItem FileFToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 打开OToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 保存SToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 另存为AToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 退出XToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 工具TToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 选项OToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 帮助HToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 关于AToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolLablePrinterName;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel5;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripStatusLabel toolLableConnectionStatus;
        private System.Windows.Forms.ToolStripMenuItem excel导入ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 登录LToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 登录LogInToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 注销ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 重新载入画板ToolStripMenuItem;
        private System.Windows.Forms.Timer TimerStatusStrip;
        private System.Windows.Forms.ToolStripMenuItem 模板列表ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem TemplatelistToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 简体中文ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 选择ExcelToolStripMenuItem;
    }
}

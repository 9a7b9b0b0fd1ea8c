namespace PrintClient
{
    partial class FrmIndustryList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmIndustryList));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.SearchBtn = new System.Windows.Forms.Button();
            this.TxtSearch = new System.Windows.Forms.TextBox();
            this.IndustryListTreeView = new System.Windows.Forms.TreeView();
            this.imageListIndustry = new System.Windows.Forms.ImageList(this.components);
            this.listViewIndustry = new PrintClient.ComponentUtils.ListViewNF();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.SearchBtn);
            this.splitContainer1.Panel1.Controls.Add(this.TxtSearch);
            this.splitContainer1.Panel1.Controls.Add(this.IndustryListTreeView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listViewIndustry);
            this.splitContainer1.Size = new System.Drawing.Size(1352, 729);
            this.splitContainer1.SplitterDistance = 238;
            this.splitContainer1.TabIndex = 0;
            // 
            // SearchBtn
            // 
            this.SearchBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.SearchBtn.Location = new System.Drawing.Point(160, 3);
            this.SearchBtn.Name = "SearchBtn";
            this.SearchBtn.Size = new System.Drawing.Size(75, 27);
            this.SearchBtn.TabIndex = 2;
            this.SearchBtn.Text = "搜索";
            this.SearchBtn.UseVisualStyleBackColor = true;
            this.SearchBtn.Click += new System.EventHandler(this.SearchBtn_Click);
            // 
            // TxtSearch
            // 
            this.TxtSearch.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.TxtSearch.Location = new System.Drawing.Point(3, 4);
            this.TxtSearch.Name = "TxtSearch";
            this.TxtSearch.Size = new System.Drawing.Size(151, 25);
            this.TxtSearch.TabIndex = 1;
            this.TxtSearch.Text = "请输入模板名称或条码";
            this.TxtSearch.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TxtSearch_MouseClick);
            this.TxtSearch.TextChanged += new System.EventHandler(this.TxtSearch_TextChanged);
            this.TxtSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtSearch_KeyPress);
            // 
            // IndustryListTreeView
            // 
            this.IndustryListTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IndustryListTreeView.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.IndustryListTreeView.Location = new System.Drawing.Point(0, 36);
            this.IndustryListTreeView.Name = "IndustryListTreeView";
            this.IndustryListTreeView.Size = new System.Drawing.Size(238, 693);
            this.IndustryListTreeView.TabIndex = 0;
            this.IndustryListTreeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.IndustryListTreeView_DrawNode);
            this.IndustryListTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.IndustryListTreeView_NodeMouseClick);
            // 
            // imageListIndustry
            // 
            this.imageListIndustry.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListIndustry.ImageSize = new System.Drawing.Size(256, 130);
            this.imageListIndustry.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // listViewIndustry
            // 
            this.listViewIndustry.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewIndustry.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listViewIndustry.Cursor = System.Windows.Forms.Cursors.Hand;
            this.listViewIndustry.GridLines = true;
            this.listViewIndustry.LargeImageList = this.imageListIndustry;
            this.listViewIndustry.Location = new System.Drawing.Point(0, 0);
            this.listViewIndustry.Name = "listViewIndustry";
            this.listViewIndustry.Size = new System.Drawing.Size(1110, 729);
            this.listViewIndustry.TabIndex = 0;
            this.listViewIndustry.UseCompatibleStateImageBehavior = false;
            this.listViewIndustry.VirtualListSize = 8;
            this.listViewIndustry.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.listViewIndustry_ItemMouseHover);
            this.listViewIndustry.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewIndustry_MouseDoubleClick);
            // 
            // FrmIndustryList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1352, 729);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmIndustryList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "模板列表";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmIndustryList_FormClosing);
            this.Load += new System.EventHandler(this.FrmIndustryList_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView IndustryListTreeView;
        private System.Windows.Forms.TextBox TxtSearch;
        private System.Windows.Forms.ImageList imageListIndustry;
        private PrintClient.ComponentUtils.ListViewNF listViewIndustry;
        private System.Windows.Forms.Button SearchBtn;
    }
}

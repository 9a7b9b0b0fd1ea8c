namespace PrintClient
{
    partial class FrmExcelImport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmExcelImport));
            this.DGExcel = new System.Windows.Forms.DataGridView();
            this.GroupBoxChoices = new System.Windows.Forms.GroupBox();
            this.BtnExampleTemplate = new System.Windows.Forms.Button();
            this.BtnSelectFile = new System.Windows.Forms.Button();
            this.LblFileName = new System.Windows.Forms.Label();
            this.lblFilePath = new System.Windows.Forms.Label();
            this.BntOk = new System.Windows.Forms.Button();
            this.BtnCancle = new System.Windows.Forms.Button();
            this.PanelCheckBox = new System.Windows.Forms.Panel();
            this.LblDesc = new System.Windows.Forms.Label();
            this.GroupBoxField = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.DGExcel)).BeginInit();
            this.GroupBoxChoices.SuspendLayout();
            this.GroupBoxField.SuspendLayout();
            this.SuspendLayout();
            // 
            // DGExcel
            // 
            this.DGExcel.AllowUserToAddRows = false;
            this.DGExcel.AllowUserToDeleteRows = false;
            this.DGExcel.AllowUserToResizeColumns = false;
            this.DGExcel.AllowUserToResizeRows = false;
            this.DGExcel.ColumnHeadersHeight = 45;
            this.DGExcel.Location = new System.Drawing.Point(22, 106);
            this.DGExcel.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.DGExcel.Name = "DGExcel";
            this.DGExcel.ReadOnly = true;
            this.DGExcel.RowHeadersWidth = 100;
            this.DGExcel.RowTemplate.Height = 23;
            this.DGExcel.Size = new System.Drawing.Size(1043, 596);
            this.DGExcel.TabIndex = 0;
            this.DGExcel.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.DGExcel_RowStateChanged);
            // 
            // GroupBoxChoices
            // 
            this.GroupBoxChoices.Controls.Add(this.BtnExampleTemplate);
            this.GroupBoxChoices.Controls.Add(this.BtnSelectFile);
            this.GroupBoxChoices.Controls.Add(this.LblFileName);
            this.GroupBoxChoices.Controls.Add(this.lblFilePath);
            this.GroupBoxChoices.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.GroupBoxChoices.Location = new System.Drawing.Point(22, 10);
            this.GroupBoxChoices.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.GroupBoxChoices.Name = "GroupBoxChoices";
            this.GroupBoxChoices.Padding = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.GroupBoxChoices.Size = new System.Drawing.Size(1357, 84);
            this.GroupBoxChoices.TabIndex = 1;
            this.GroupBoxChoices.TabStop = false;
            this.GroupBoxChoices.Text = "选项";
            // 
            // BtnExampleTemplate
            // 
            this.BtnExampleTemplate.AutoSize = true;
            this.BtnExampleTemplate.Location = new System.Drawing.Point(1068, 28);
            this.BtnExampleTemplate.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.BtnExampleTemplate.Name = "BtnExampleTemplate";
            this.BtnExampleTemplate.Size = new System.Drawing.Size(101, 44);
            this.BtnExampleTemplate.TabIndex = 5;
            this.BtnExampleTemplate.Text = "示例模板";
            this.BtnExampleTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnExampleTemplate.UseVisualStyleBackColor = true;
            this.BtnExampleTemplate.Click += new System.EventHandler(this.BtnExampleTemplate_Click);
            // 
            // BtnSelectFile
            // 
            this.BtnSelectFile.AutoSize = true;
            this.BtnSelectFile.Location = new System.Drawing.Point(1232, 28);
            this.BtnSelectFile.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.BtnSelectFile.Name = "BtnSelectFile";
            this.BtnSelectFile.Size = new System.Drawing.Size(101, 44);
            this.BtnSelectFile.TabIndex = 4;
            this.BtnSelectFile.Text = "选择文件";
            this.BtnSelectFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnSelectFile.UseVisualStyleBackColor = true;
            this.BtnSelectFile.Click += new System.EventHandler(this.BtnSelectFile_Click);
            // 
            // LblFileName
            // 
            this.LblFileName.AutoSize = true;
            this.LblFileName.Location = new System.Drawing.Point(145, 36);
            this.LblFileName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LblFileName.Name = "LblFileName";
            this.LblFileName.Size = new System.Drawing.Size(24, 21);
            this.LblFileName.TabIndex = 1;
            this.LblFileName.Text = "--";
            // 
            // lblFilePath
            // 
            this.lblFilePath.AutoSize = true;
            this.lblFilePath.Location = new System.Drawing.Point(26, 37);
            this.lblFilePath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFilePath.Name = "lblFilePath";
            this.lblFilePath.Size = new System.Drawing.Size(90, 21);
            this.lblFilePath.TabIndex = 0;
            this.lblFilePath.Text = "文件路径：";
            // 
            // BntOk
            // 
            this.BntOk.Location = new System.Drawing.Point(1101, 658);
            this.BntOk.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.BntOk.Name = "BntOk";
            this.BntOk.Size = new System.Drawing.Size(101, 44);
            this.BntOk.TabIndex = 3;
            this.BntOk.Text = "确定";
            this.BntOk.UseVisualStyleBackColor = true;
            this.BntOk.Click += new System.EventHandler(this.BntOk_Click);
            // 
            // BtnCancle
            // 
            this.BtnCancle.Location = new System.Drawing.Point(1266, 658);
            this.BtnCancle.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.BtnCancle.Name = "BtnCancle";
            this.BtnCancle.Size = new System.Drawing.Size(101, 44);
            this.BtnCancle.TabIndex = 5;
            this.BtnCancle.Text = "取消";
            this.BtnCancle.UseVisualStyleBackColor = true;
            this.BtnCancle.Click += new System.EventHandler(this.BtnCancle_Click);
            // 
            // PanelCheckBox
            // 
            this.PanelCheckBox.AutoScroll = true;
            this.PanelCheckBox.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.PanelCheckBox.Location = new System.Drawing.Point(3, 26);
            this.PanelCheckBox.Name = "PanelCheckBox";
            this.PanelCheckBox.Size = new System.Drawing.Size(298, 485);
            this.PanelCheckBox.TabIndex = 6;
            // 
            // LblDesc
            // 
            this.LblDesc.AutoSize = true;
            this.LblDesc.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LblDesc.ForeColor = System.Drawing.Color.Gray;
            this.LblDesc.Location = new System.Drawing.Point(6, 519);
            this.LblDesc.Name = "LblDesc";
            this.LblDesc.Size = new System.Drawing.Size(236, 17);
            this.LblDesc.TabIndex = 0;
            this.LblDesc.Text = "注：请勾选要导入的字段，默认是勾选全部";
            this.LblDesc.Visible = false;
            // 
            // GroupBoxField
            // 
            this.GroupBoxField.Controls.Add(this.LblDesc);
            this.GroupBoxField.Controls.Add(this.PanelCheckBox);
            this.GroupBoxField.Location = new System.Drawing.Point(1072, 106);
            this.GroupBoxField.Name = "GroupBoxField";
            this.GroupBoxField.Size = new System.Drawing.Size(307, 543);
            this.GroupBoxField.TabIndex = 6;
            this.GroupBoxField.TabStop = false;
            this.GroupBoxField.Text = "字段";
            // 
            // FrmExcelImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1383, 717);
            this.Controls.Add(this.GroupBoxField);
            this.Controls.Add(this.BtnCancle);
            this.Controls.Add(this.BntOk);
            this.Controls.Add(this.GroupBoxChoices);
            this.Controls.Add(this.DGExcel);
            this.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmExcelImport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Excel导入";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmExcelImport_FormClosing);
            this.Load += new System.EventHandler(this.FrmExcelImport_Load);
            ((System.ComponentModel.ISupportInitialize)(this.DGExcel)).EndInit();
            this.GroupBoxChoices.ResumeLayout(false);
            this.GroupBoxChoices.PerformLayout();
            this.GroupBoxField.ResumeLayout(false);
            this.GroupBoxField.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView DGExcel;
        private System.Windows.Forms.GroupBox GroupBoxChoices;
        private System.Windows.Forms.Label lblFilePath;
        private System.Windows.Forms.Label LblFileName;
        private System.Windows.Forms.Button BntOk;
        private System.Windows.Forms.Button BtnCancle;
        private System.Windows.Forms.Button BtnSelectFile;
        private System.Windows.Forms.Panel PanelCheckBox;
        private System.Windows.Forms.GroupBox GroupBoxField;
        private System.Windows.Forms.Label LblDesc;
        private System.Windows.Forms.Button BtnExampleTemplate;
    }
}

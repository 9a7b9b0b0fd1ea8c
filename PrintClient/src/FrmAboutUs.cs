/*
 * Builds the About dialog in code: a fixed-size box, centred on its owner and kept off the
 * taskbar, showing the product name and version. Its OK button closes it with DialogResult.OK and
 * also answers Enter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrintClient
{
    /// <summary>
    /// Help ▸ About: the program's name and version.
    /// </summary>
    public class FrmAboutUs : Form
    {
        public FrmAboutUs()
        {
            Name = "FrmAboutUs";
            Text = "关于";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 120);
            // The default language picks the icon: "English" gives welnoTec, and any other value
            // gives galmenex.
            Icon = "English".Equals(MultiLanguage.GetDefaultLanguage()) ? Properties.Resources.welnoTec : Properties.Resources.galmenex;
            Controls.Add(new Label
            {
                Name = "LblProduct",
                Text = Application.ProductName + " " + Application.ProductVersion,
                Location = new Point(20, 25),
                AutoSize = true
            });
            Button ok = new Button { Name = "BtnOk", Text = "确定", DialogResult = DialogResult.OK, Location = new Point(225, 80) };
            Controls.Add(ok);
            AcceptButton = ok;
            // Texts are translated on Load, after every control above has been added.
            Load += (sender, e) => MultiLanguage.LoadLanguage(this);
        }
    }
}

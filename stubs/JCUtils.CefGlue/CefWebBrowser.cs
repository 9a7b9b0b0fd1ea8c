// Stand-in for the embedded browser's WinForms control and its browser and frame (JCUtils.CefGlue).
// A renderer is not rebuilt: the control shows the title of the page its URL names (or that the file
// is missing) and every script it is asked to run; each script is also written to standard output.
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace JCUtils.CefGlue
{
    public sealed class CefBrowser
    {
        readonly WindowsForms.CefWebBrowser control;
        readonly CefFrame mainFrame;

        internal CefBrowser(WindowsForms.CefWebBrowser control)
        {
            this.control = control;
            mainFrame = new CefFrame(control);
        }

        public CefFrame GetMainFrame()
        {
            return mainFrame;
        }

        public void Reload()
        {
            control.Load();
        }
    }

    public sealed class CefFrame
    {
        readonly WindowsForms.CefWebBrowser control;

        internal CefFrame(WindowsForms.CefWebBrowser control)
        {
            this.control = control;
        }

        public string Url { get { return control.StartUrl; } }

        /// <summary>
        /// Unlike CefGlue, where the frame runs the code in the page, this stub runs nothing: it
        /// only echoes the script and ignores url and line.
        /// </summary>
        public void ExecuteJavaScript(string code, string url, int line)
        {
            Console.WriteLine("[script] " + code);
            control.AddLine("script: " + code);
        }
    }
}

namespace JCUtils.CefGlue.WindowsForms
{
    public class CefWebBrowser : Control
    {
        readonly TextBox view = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
        string startUrl;
        string content = string.Empty;

        public CefWebBrowser()
        {
            Controls.Add(view);
            Browser = new CefBrowser(this);
        }

        public CefBrowser Browser { get; private set; }

        public string StartUrl
        {
            get { return startUrl; }
            set
            {
                startUrl = value;
                Load();
            }
        }

        /// <summary>The local file a file: URL names, with %-escapes undone.</summary>
        static string LocalPath(string url)
        {
            string path = Uri.UnescapeDataString(Regex.Replace(url, "^file:/*", ""));
            return Regex.IsMatch(path, "^[A-Za-z]:") ? path : "/" + path;
        }

        /// <summary>
        /// Unlike the real browser, this stub renders nothing: it only shows a local file's title,
        /// and any URL other than file: shows as missing.
        /// </summary>
        internal void Load()
        {
            string path = LocalPath(startUrl ?? string.Empty);
            string text;
            if (File.Exists(path))
            {
                Match title = Regex.Match(File.ReadAllText(path), "<title>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                text = "page: " + (title.Success ? title.Groups[1].Value : Path.GetFileName(path));
            }
            else
            {
                text = "page missing: " + path;
            }
            Console.WriteLine("[page] " + text);
            SetText(text);
        }

        internal void AddLine(string line)
        {
            lock (view)
                SetText(content + Environment.NewLine + line);
        }

        void SetText(string text)
        {
            content = text;
            if (view.InvokeRequired && view.IsHandleCreated)
                view.BeginInvoke((Action)(() => view.Text = text));
            else
                view.Text = text;
        }
    }
}

/*
 * Translates a form's texts through language files parsed once into a shared per-language cache.
 * LoadLanguage takes the form's section of the ChineseSimplified table, which maps control and
 * item names to source texts. It then walks the controls and the menu and status items, giving
 * each named one the FormatLanguageText of its source. The language is read from Config.ini on
 * each LoadLanguage call, so a SetDefaultLanguage takes effect at the next load.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using QuameVex;

namespace PrintClient
{
    /// <summary>
    /// The program's texts in the chosen language. The language ("ChineseSimplified" or "English") is
    /// kept in Config.ini. Language\&lt;language&gt;.txt beside the program holds, in [form] sections, the
    /// Chinese source text of each control (ChineseSimplified.txt) and, in a [Text] section (or the
    /// form's own), the translation of each source text (English.txt).
    /// </summary>
    public class MultiLanguage
    {
        private const string Chinese = "ChineseSimplified";
        /// <summary>
        /// Maps language to section to key to text. Table fills it lazily and nothing clears it, so
        /// a language file edited while the program runs is not reread.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> tables =
            new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

        private static string ConfigPath
        {
            get { return Application.StartupPath + "\\Config.ini"; }
        }

        public static string GetDefaultLanguage()
        {
            string language = PublicInterface.InitConfigValue(ConfigPath, "Language", "DefaultLanguage");
            // An empty setting falls back to Chinese, under which FormatLanguageText returns every
            // text unchanged.
            return language.Length == 0 ? Chinese : language;
        }

        public static void SetDefaultLanguage(string language)
        {
            PublicInterface.IniWriteValue(ConfigPath, language, "Language", "DefaultLanguage");
        }

        /// <summary>
        /// Sets the texts of the form, its controls and its menu and status items in the current language.
        /// </summary>
        public static void LoadLanguage(Form form)
        {
            Dictionary<string, string> sources;
            // A form with no section in the Chinese file is left as it is, whatever the language,
            // since the source texts come only from that file.
            if (!Table(Chinese).TryGetValue(form.Name, out sources))
                return;
            string language = GetDefaultLanguage();
            string source;
            // The key "$this" holds the form's own caption.
            if (sources.TryGetValue("$this", out source))
                form.Text = FormatLanguageText(form.Name, language, source);
            LoadControls(form.Controls, form.Name, language, sources);
        }

        private static void LoadControls(Control.ControlCollection controls, string formName, string language, Dictionary<string, string> sources)
        {
            foreach (Control control in controls)
            {
                string source;
                if (sources.TryGetValue(control.Name, out source))
                    control.Text = FormatLanguageText(formName, language, source);
                // ToolStrip items are not controls, so menus and status strips need their own
                // walk.
                ToolStrip strip = control as ToolStrip;
                if (strip != null)
                    LoadItems(strip.Items, formName, language, sources);
                // Controls nested in panels and similar containers are reached by this recursion,
                // and they all share the form's one section.
                LoadControls(control.Controls, formName, language, sources);
            }
        }

        private static void LoadItems(ToolStripItemCollection items, string formName, string language, Dictionary<string, string> sources)
        {
            foreach (ToolStripItem item in items)
            {
                string source;
                if (sources.TryGetValue(item.Name, out source))
                    item.Text = FormatLanguageText(formName, language, source);
                // Nested drop-down menus are walked recursively to any depth.
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null)
                    LoadItems(dropDown.DropDownItems, formName, language, sources);
            }
        }

        /// <summary>
        /// The translation of a Chinese source text, from the form's section or the [Text] section; the
        /// text itself where there is none.
        /// </summary>
        public static string FormatLanguageText(string formName, string language, string text)
        {
            // The Chinese table is never searched here, because its entries are the source texts
            // themselves.
            if (string.IsNullOrEmpty(language) || language == Chinese || text == null)
                return text;
            Dictionary<string, Dictionary<string, string>> table = Table(language);
            Dictionary<string, string> section;
            string translation;
            // A form's own section wins over [Text]: if [Text] maps S to "Print" and [FrmMain]
            // maps S to "Print label", FrmMain shows "Print label" and other forms show "Print".
            if (formName != null && table.TryGetValue(formName, out section) && section.TryGetValue(text, out translation))
                return translation;
            if (table.TryGetValue("Text", out section) && section.TryGetValue(text, out translation))
                return translation;
            return text;
        }

        /// <summary>
        /// With no form name, only the [Text] section is searched.
        /// </summary>
        public static string FormatLanguageText(string language, string text)
        {
            return FormatLanguageText(null, language, text);
        }

        /// <summary>A language file as sections of "source=text" lines, read once.</summary>
        private static Dictionary<string, Dictionary<string, string>> Table(string language)
        {
            // A single lock covers the check, the read and the insert, so concurrent first calls
            // read a file only once.
            lock (tables)
            {
                Dictionary<string, Dictionary<string, string>> table;
                if (tables.TryGetValue(language, out table))
                    return table;
                table = new Dictionary<string, Dictionary<string, string>>();
                string file = Path.Combine(Path.Combine(Application.StartupPath, "Language"), language + ".txt");
                Dictionary<string, string> section = null;
                // A missing file yields an empty table, which is cached too, so every lookup falls
                // back to the source text.
                foreach (string line in File.Exists(file) ? File.ReadAllLines(file, Encoding.UTF8) : new string[0])
                {
                    // Lines are not trimmed, so " [Text]" is not a header. A repeated section name
                    // replaces the earlier section.
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        section = new Dictionary<string, string>();
                        table[line.Substring(1, line.Length - 2)] = section;
                    }
                    else if (section != null && line.IndexOf('=') > 0)
                    {
                        // The split is at the first '=', so "a=b=c" maps "a" to "b=c". A later
                        // duplicate key overwrites an earlier one. Lines before any section are
                        // dropped, as are lines with no '=' or with '=' first.
                        int eq = line.IndexOf('=');
                        section[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                }
                tables[language] = table;
                return table;
            }
        }
    }
}

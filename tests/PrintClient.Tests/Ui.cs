using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace PrintClient.Tests
{
    /// <summary>
    /// Drives the program in this process: it runs Program.Main on a UI thread of its own, once; the
    /// tests click its menus and answer its dialogs as a user would.
    /// </summary>
    static class Ui
    {
        static readonly StringWriter output = new StringWriter();
        static Process windowManager;
        public static string StartTitle;

        public static FrmMain Form { get { return Program.form; } }

        /// <summary>Everything the program wrote to standard output, the scripts it ran in the page among it.</summary>
        public static string Output { get { lock (output) return output.ToString(); } }

        public static void Start()
        {
            if (Program.form != null)
                return;
            Console.SetOut(TextWriter.Synchronized(output));
            // A desktop's window manager, so that the window can be minimised.
            windowManager = Process.Start(new ProcessStartInfo("openbox") { UseShellExecute = false });
            Thread.Sleep(1000);
            var thread = new Thread(Program.Main) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // The main window's Load ends by noting the time the platform opened; then it is shown.
            WaitUntil(() => Program.form != null && Program.form.IsHandleCreated && GlobalDef.PlatformOpenTime != default(DateTime)
                && Run(() => Field<bool>(Program.form, "shown_raised")));
            StartTitle = Run(() => Form.Text);
        }

        public static void Stop()
        {
            windowManager.Kill();
        }

        public static T Run<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        public static void Run(Action action)
        {
            Form.Invoke(action);
        }

        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
        }

        /// <summary>Raises a control's event the way a user's action does, through its protected On... method.</summary>
        public static void Raise(Control control, string onEvent, EventArgs args)
        {
            Run(() => control.GetType().GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args }));
        }

        /// <summary>Clicks a menu item of the main window without waiting for what it opens.</summary>
        public static void Click(string menuItem)
        {
            Form.BeginInvoke((Action)(() => Field<ToolStripMenuItem>(Form, menuItem).PerformClick()));
        }

        public static void WaitUntil(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("The program did not get there in time. Its output:\n" + Output);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// The open forms, read on the caller's thread: the UI thread may be waiting for a dialog of
        /// another thread. A form that opens or closes meanwhile changes the list, which is then read again.
        /// </summary>
        public static List<Form> OpenForms()
        {
            while (true)
            {
                try
                {
                    return Application.OpenForms.Cast<Form>().ToList();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        public static T WaitForForm<T>(Func<T, bool> match = null) where T : Form
        {
            T found = null;
            WaitUntil(() => (found = OpenForms().OfType<T>().FirstOrDefault(f => f.IsHandleCreated && f.Visible && (match == null || match(f)))) != null);
            return found;
        }

        static Form WaitForForm(string typeName)
        {
            return WaitForForm<Form>(f => f.GetType().Name == typeName);
        }

        public static void Close(Form form, DialogResult result = DialogResult.Cancel)
        {
            form.BeginInvoke((Action)(() => form.DialogResult = result));
            WaitUntil(() => !OpenForms().Contains(form));
        }

        /// <summary>Closes the dialogs a failed test left open.</summary>
        public static void CloseDialogs()
        {
            foreach (Form form in OpenForms().Where(f => f != Form && f.Visible))
                Close(form);
        }

        /// <summary>Waits for a message box, answers it and returns its text.</summary>
        public static string AnswerMessageBox(DialogResult answer = DialogResult.OK)
        {
            Form box = WaitForForm("MessageBoxForm");
            string text = Field<string>(box, "msgbox_text");
            Close(box, answer);
            return text;
        }

        /// <summary>Waits for a file dialog, picks the file (or cancels for null) and returns the dialog.</summary>
        public static FileDialog ChooseFile(string path)
        {
            Form form = WaitForForm("DialogForm");
            FileDialog dialog = Field<FileDialog>(form, "owner");
            Button button = Field<Button>(dialog, path == null ? "cancelButton" : "openSaveButton");
            form.BeginInvoke((Action)(() =>
            {
                if (path != null)
                    Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
                button.PerformClick();
            }));
            WaitUntil(() => !OpenForms().Contains(form));
            return dialog;
        }
    }

    /// <summary>Runs the tests of the running program in their declaration order, the exit last.</summary>
    public class DeclarationOrderer : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.Name == nameof(ProgramTests.ExitsAfterConfirmation))
                .ThenBy(t => ((ReflectionMethodInfo)t.TestMethod.Method).MethodInfo.MetadataToken);
        }
    }
}

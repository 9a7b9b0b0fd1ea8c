using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace PrintClient.Tests
{
    /// <summary>
    /// The tests run in the test host's process (from the SDK's folder); before any of them, the process
    /// is made to look like the program's own: its base folder and command line name the test folder,
    /// where the program's files are, and that folder is the working directory.
    /// </summary>
    static class TestProcess
    {
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        [ModuleInitializer]
        internal static void Enter()
        {
            string folder = Path.GetDirectoryName(typeof(TestProcess).Assembly.Location) + Path.DirectorySeparatorChar;
            var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AppDomain.CurrentDomain);
            setup.ApplicationBase = folder;
            mono_runtime_set_main_args(1, new[] { folder + "PrintClient.exe" });
            Environment.CurrentDirectory = folder;
        }
    }

    /// <summary>The stand-in device folder in the test output folder, set up afresh for a test.</summary>
    static class TestDevices
    {
        public const string LabelPrinter = "B11 Label Printer";

        public static void Use(params string[] printerLines)
        {
            foreach (string dir in new[] { "devices/printed", "devices/queue" })
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            File.Delete("devices/default.txt");
            File.WriteAllLines("devices/printers.txt", printerLines);
        }

        public static void UseDefaults()
        {
            Use(LabelPrinter + ",USB001,online", "B3S,COM3,online");
        }

        public static string[] Printed(string printer, string pattern = "job-*.txt")
        {
            string dir = Path.Combine("devices", "printed", printer);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, pattern).OrderBy(f => f).ToArray() : new string[0];
        }

        public static string[] Queued(string printer)
        {
            string dir = Path.Combine("devices", "queue", printer);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "job-*.txt").OrderBy(f => f).ToArray() : new string[0];
        }
    }
}

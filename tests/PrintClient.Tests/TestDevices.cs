using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrintClient.Tests
{
    /// <summary>The stand-in device folder in the test output folder, set up afresh for a test.</summary>
    static class TestDevices
    {
        public const string LabelPrinter = "B11 Label Printer";

        public static void Use(params string[] printerLines)
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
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

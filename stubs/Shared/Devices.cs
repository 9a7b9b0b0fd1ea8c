// Stand-in device folder shared by the printer stand-ins: devices/printers.txt in the working
// directory lists one printer a line as "name,port,online|offline". Label printers are on USB ports
// (behind LabelPrintAPI), serial printers on COM ports (behind a CH340 adapter). Jobs waiting for an
// offline printer are in devices/queue/<printer>/, printed ones in devices/printed/<printer>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace StandIn
{
    internal sealed class DevicePrinter
    {
        public string Name;
        public string Port;
        public bool Online;

        public bool IsLabelPrinter { get { return Port.StartsWith("USB", StringComparison.OrdinalIgnoreCase); } }
        public bool IsSerial { get { return Port.StartsWith("COM", StringComparison.OrdinalIgnoreCase); } }
    }

    internal static class Devices
    {
        public static List<DevicePrinter> Printers()
        {
            var printers = new List<DevicePrinter>();
            string file = Path.Combine("devices", "printers.txt");
            if (!File.Exists(file))
                return printers;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split(',').Select(p => p.Trim()).ToArray();
                if (parts.Length < 2 || parts[0].Length == 0 || parts[0].StartsWith("#"))
                    continue;
                printers.Add(new DevicePrinter
                {
                    Name = parts[0],
                    Port = parts[1],
                    Online = parts.Length < 3 || !parts[2].Equals("offline", StringComparison.OrdinalIgnoreCase)
                });
            }
            return printers;
        }

        public static string QueueFolder(string printer)
        {
            return Path.Combine("devices", "queue", printer);
        }

        /// <summary>The jobs waiting in a printer's queue, by number: job-0003.txt is job 3.</summary>
        public static IEnumerable<KeyValuePair<int, string>> QueuedJobs(string printer)
        {
            string folder = QueueFolder(printer);
            if (!Directory.Exists(folder))
                yield break;
            foreach (string file in Directory.GetFiles(folder, "job-*.txt").OrderBy(f => f))
            {
                int id;
                if (int.TryParse(Path.GetFileNameWithoutExtension(file).Substring(4), out id))
                    yield return new KeyValuePair<int, string>(id, file);
            }
        }

        /// <summary>The job's name, from its first line "job &lt;name&gt; printer=...".</summary>
        public static string JobName(string jobFile)
        {
            string first = File.ReadLines(jobFile).FirstOrDefault() ?? string.Empty;
            int end = first.IndexOf(" printer=", StringComparison.Ordinal);
            return first.StartsWith("job ") && end > 4 ? first.Substring(4, end - 4) : Path.GetFileName(jobFile);
        }

        /// <summary>Removes a queued job with the page images saved beside it.</summary>
        public static void RemoveJob(string jobFile)
        {
            string stem = Path.GetFileNameWithoutExtension(jobFile);
            foreach (string page in Directory.GetFiles(Path.GetDirectoryName(jobFile), stem + "-*.png"))
                File.Delete(page);
            File.Delete(jobFile);
        }
    }
}

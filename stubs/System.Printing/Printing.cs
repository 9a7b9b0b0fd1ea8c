// Stand-in for the Windows print-queue API (System.Printing, absent in Mono). The local print server
// has one queue per label printer of the device folder; its jobs are the files waiting in
// devices/queue/<printer>/, and cancelling one removes it. An unknown queue name throws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace System.Printing
{
    public enum EnumeratedPrintQueueTypes
    {
        Local,
        Connections
    }

    public class PrintServer
    {
        public void Refresh()
        {
        }

        public PrintQueue GetPrintQueue(string printQueueName)
        {
            DevicePrinter printer = Devices.Printers().FirstOrDefault(p => p.IsLabelPrinter && p.Name.Equals(printQueueName, StringComparison.OrdinalIgnoreCase));
            if (printer == null)
                throw new PrintQueueException("An exception occurred while creating the PrintQueue object. Win32 error: The printer name is invalid.");
            return new PrintQueue(printer.Name);
        }

        /// <summary>
        /// The flags are ignored here, so every label printer is returned. The real server returns
        /// only the queues of the kinds the flags name.
        /// </summary>
        public PrintQueueCollection GetPrintQueues(EnumeratedPrintQueueTypes[] enumerationFlag)
        {
            return new PrintQueueCollection(Devices.Printers().Where(p => p.IsLabelPrinter).Select(p => new PrintQueue(p.Name)).ToList());
        }
    }

    public sealed class LocalPrintServer : PrintServer
    {
    }

    public class PrintQueueCollection : IEnumerable<PrintQueue>
    {
        readonly List<PrintQueue> queues;

        internal PrintQueueCollection(List<PrintQueue> queues)
        {
            this.queues = queues;
        }

        public IEnumerator<PrintQueue> GetEnumerator() { return queues.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class PrintQueue
    {
        List<PrintSystemJobInfo> jobs;

        internal PrintQueue(string name)
        {
            Name = name;
            Refresh();
        }

        public string Name { get; private set; }

        public int NumberOfJobs { get { return jobs.Count; } }

        public void Refresh()
        {
            jobs = Devices.QueuedJobs(Name).Select(j => new PrintSystemJobInfo(j.Key, j.Value)).ToList();
        }

        public PrintJobInfoCollection GetPrintJobInfoCollection()
        {
            return new PrintJobInfoCollection(jobs);
        }
    }

    public class PrintJobInfoCollection : IEnumerable<PrintSystemJobInfo>
    {
        readonly List<PrintSystemJobInfo> jobs;

        internal PrintJobInfoCollection(List<PrintSystemJobInfo> jobs)
        {
            this.jobs = jobs;
        }

        public IEnumerator<PrintSystemJobInfo> GetEnumerator() { return jobs.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class PrintSystemJobInfo
    {
        readonly string file;

        internal PrintSystemJobInfo(int id, string file)
        {
            JobIdentifier = id;
            this.file = file;
            Name = Devices.JobName(file);
        }

        public string Name { get; private set; }

        public int JobIdentifier { get; private set; }

        public void Cancel()
        {
            if (System.IO.File.Exists(file))
                Devices.RemoveJob(file);
        }
    }

    public class PrintQueueException : Exception
    {
        public PrintQueueException(string message) : base(message)
        {
        }
    }
}

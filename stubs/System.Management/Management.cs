// Stand-in for WMI (System.Management; Mono's throws NotImplementedException). A query
// "select * from <class>" answers from the device folder: Win32_Printer rows (Name, WorkOffline) for
// the label printers, Win32_PnPEntity rows "USB-SERIAL CH340 (COMn)" for the serial printers that are
// plugged in (online), Win32_PrintJob rows (Name "printer, id") for the queued jobs, which Delete
// removes. Other classes have no rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using StandIn;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        readonly string className;

        public ManagementObjectSearcher(string queryString)
        {
            // Only "select * from <class>" is accepted, and a bad query throws here in the
            // constructor. The real searcher takes full WQL and reports a bad query only once the
            // query runs.
            Match m = Regex.Match(queryString ?? string.Empty, @"^\s*select\s+\*\s+from\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new ManagementException("Invalid query");
            className = m.Groups[1].Value;
        }

        public ManagementObjectCollection Get()
        {
            var rows = new List<ManagementObject>();
            foreach (DevicePrinter p in Devices.Printers())
            {
                if (className.Equals("Win32_Printer", StringComparison.OrdinalIgnoreCase) && p.IsLabelPrinter)
                    rows.Add(new ManagementObject(new Dictionary<string, object> { { "Name", p.Name }, { "WorkOffline", !p.Online } }, null));
                else if (className.Equals("Win32_PnPEntity", StringComparison.OrdinalIgnoreCase) && p.IsSerial && p.Online)
                    rows.Add(new ManagementObject(new Dictionary<string, object> { { "Name", "USB-SERIAL CH340 (" + p.Port.ToUpperInvariant() + ")" } }, null));
                else if (className.Equals("Win32_PrintJob", StringComparison.OrdinalIgnoreCase) && p.IsLabelPrinter)
                    foreach (KeyValuePair<int, string> job in Devices.QueuedJobs(p.Name))
                        rows.Add(new ManagementObject(new Dictionary<string, object>
                            { { "Name", p.Name + ", " + job.Key }, { "JobId", job.Key }, { "Document", Devices.JobName(job.Value) } }, job.Value));
            }
            return new ManagementObjectCollection(rows);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        readonly List<ManagementObject> rows;

        internal ManagementObjectCollection(List<ManagementObject> rows)
        {
            this.rows = rows;
        }

        public IEnumerator GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementBaseObject
    {
        readonly Dictionary<string, object> values;

        internal ManagementBaseObject(Dictionary<string, object> values)
        {
            this.values = values;
            Properties = new PropertyDataCollection(this);
        }

        public PropertyDataCollection Properties { get; private set; }

        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!values.TryGetValue(propertyName, out value))
                    throw new ManagementException("Not found");
                return value;
            }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        readonly string jobFile;

        internal ManagementObject(Dictionary<string, object> values, string jobFile) : base(values)
        {
            this.jobFile = jobFile;
        }

        public void Delete()
        {
            if (jobFile == null)
                throw new ManagementException("Not supported");
            Devices.RemoveJob(jobFile);
        }
    }

    public class PropertyDataCollection
    {
        readonly ManagementBaseObject owner;

        internal PropertyDataCollection(ManagementBaseObject owner)
        {
            this.owner = owner;
        }

        public PropertyData this[string propertyName]
        {
            get { return new PropertyData(owner[propertyName]); }
        }
    }

    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public class ManagementScope
    {
        public ManagementScope(string path)
        {
        }

        /// <summary>
        /// Connect does nothing here. The real scope connects to the WMI namespace of its path and
        /// throws when that fails.
        /// </summary>
        public void Connect()
        {
        }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}

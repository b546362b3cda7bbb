// Stand-in for Agilent's IVI-COM 34970 driver (Agilent.Agilent34970.Interop) and the
// 34970A Data Acquisition/Switch Unit it drives, written from the calls that App.cs makes.
// No instrument can be reached here: only a simulated 34970A (Simulate=true) is offered.
using System;
using System.Collections.Generic;

namespace Agilent.Agilent34970.Interop
{
    /// <summary>
    /// Agilent34970Class builds one DCVoltage and hands it to Scan. Configure's channel list and
    /// range therefore decide what Fetch returns: channels times SweepCount random readings, each
    /// between minus and plus the range. For example, "101:110" with SweepCount 2 gives 20
    /// readings.
    /// </summary>
    public interface Agilent34970
    {
        Identity Identity { get; }
        Voltage Voltage { get; }
        Scan Scan { get; }
        Utility Utility { get; }
        bool Initialized { get; }
        void Initialize(string resourceName, bool idQuery, bool reset, string optionString);
        void Close();
    }

    public class Agilent34970Class : Agilent34970
    {
        public Identity Identity { get; } = new Identity();
        public Voltage Voltage { get; } = new Voltage();
        public Scan Scan { get; }
        public Utility Utility { get; } = new Utility();
        public bool Initialized { get; private set; }

        public Agilent34970Class()
        {
            Scan = new Scan(Voltage.DCVoltage);
        }

        // optionString holds "Name=value" pairs split by commas, such as "QueryInstrStatus=true, Simulate=true"
        public void Initialize(string resourceName, bool idQuery, bool reset, string optionString)
        {
            bool simulate = false;
            foreach (string option in optionString.Split(','))
            {
                string[] pair = option.Split('=');
                if (pair.Length == 2 && pair[0].Trim().Equals("Simulate", StringComparison.OrdinalIgnoreCase))
                    simulate = pair[1].Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            if (!simulate)
                throw new InvalidOperationException("No 34970A instrument can be reached at " + resourceName + "; only Simulate=true is available.");
            Identity.InstrumentModel = "34970A";
            Identity.InstrumentFirmwareRevision = "simulated";
            Identity.InstrumentManufacturer = "Agilent Technologies (simulated)";
            Initialized = true;
        }

        public void Close()
        {
            Initialized = false;
        }
    }

    public class Identity
    {
        public string Identifier => "Agilent34970";
        public string Revision => typeof(Identity).Assembly.GetName().Version.ToString();
        public string Vendor => "Agilent Technologies";
        public string InstrumentModel { get; internal set; }
        public string InstrumentFirmwareRevision { get; internal set; }
        public string InstrumentManufacturer { get; internal set; }
    }

    public class Voltage
    {
        public DCVoltage DCVoltage { get; } = new DCVoltage();
    }

    public class DCVoltage
    {
        internal readonly List<int> Channels = new List<int>();
        internal double Range;

        // channelList: channels and ranges split by commas, such as "101:110" or "101,105"
        public void Configure(string channelList, double range, double resolution)
        {
            Channels.Clear();
            foreach (string item in channelList.Split(','))
            {
                string[] ends = item.Split(':');
                int last = int.Parse(ends[ends.Length - 1]);
                for (int channel = int.Parse(ends[0]); channel <= last; channel++)
                    Channels.Add(channel);
            }
            Range = range;
        }
    }

    public class Scan
    {
        private readonly DCVoltage dcVoltage;

        internal Scan(DCVoltage dcVoltage)
        {
            this.dcVoltage = dcVoltage;
        }

        public double SweepCount { get; set; } = 1;

        // one simulated reading within the range for each channel of the scan list, in each sweep
        public double[] Fetch()
        {
            double[] readings = new double[dcVoltage.Channels.Count * (int)SweepCount];
            for (int i = 0; i < readings.Length; i++)
                readings[i] = (Random.Shared.NextDouble() * 2 - 1) * dcVoltage.Range;
            return readings;
        }
    }

    public class Utility
    {
        // the simulated instrument's error queue stays empty
        public void ErrorQuery(ref int errorCode, ref string errorMessage)
        {
            errorCode = 0;
            errorMessage = "No error";
        }
    }
}

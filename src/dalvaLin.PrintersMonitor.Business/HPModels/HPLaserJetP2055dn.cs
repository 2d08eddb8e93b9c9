/*
 * Reads counters and black toner status for one printer over SNMP, on top of HPStatistics.
 * LoadCountersList lets HPNewA4Units add its counters first, then adds a General and a PrintDuplex
 * counter, each with Total copied into Mono. LoadSuppliesList lets the base class build
 * Device.SuppliesList and then rewrites every black toner entry. Capacity and level become -2, the
 * serial is cleared, and StatusRemain comes from CalcStatus. CalcStatus reads one SNMP string and
 * takes a 0..100 value from the first segment that mentions toner.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Globalization;
using System.Text;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    internal class HPLaserJetP2055dn : HPStatistics
    {
        #region Constructors

        /// <summary>
        /// Device must be set before the log line, because the log line reads its manufacturer,
        /// model and resolved address.
        /// </summary>
        public HPLaserJetP2055dn(PrinterDevice printerDevice)
        {
            Device = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        #endregion

        #region Public Methods

        public override void LoadCountersList()
        {
            // The engine helper runs first, so the two counters below are added after whatever it
            // has already put on the device.
            var engineCounters = new HPNewA4Units(Device);

            engineCounters.LoadCountersList();

            Counter counter = new Counter();

            #region General

            counter = new Counter(Monitor.Business.Counters.CounterType.General);
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(OidGeneral, Device);
            Statistic.AddCounter(Device, counter);

            #endregion

            #region Duplex

            counter = new Counter(Monitor.Business.Counters.CounterType.PrintDuplex);
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", Device);
            Statistic.AddCounter(Device, counter);

            #endregion
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var item in Device.SuppliesList)
            {
                if (item.Type == SupplyType.TonerBlack)
                {
                    item.MaxCapacity = -2;
                    item.Level = -2;
                    item.SerialNumber = string.Empty;
                    item.StatusRemain = CalcStatus();
                }
            }
        }

        /// <summary>
        /// Returns the remaining toner value, or -2 whenever no value in 0..100 can be found. A
        /// reply that starts with "01 15" is read as space-separated hex codes: once the prefix is
        /// removed, "41 42" becomes "AB". Any other reply is used as plain text.
        /// </summary>
        private int CalcStatus()
        {
            var toner1Current = string.Empty;
            var toner1String = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.127.20.0", Device).ToString();
            if (toner1String.Trim().StartsWith("01 15"))
            {
                toner1String = toner1String.Replace("01 15", "");
                toner1String = toner1String.Trim();
                var sb = new StringBuilder();
                foreach (var toner1 in toner1String.Split(' '))
                {
                    // A token that is not valid hex gives -2.
                    int c;
                    if (!int.TryParse(toner1, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out c))
                        return -2;
                    var ch = char.ConvertFromUtf32(c);
                    sb.Append(ch);
                }
                toner1Current = sb.ToString();
            }
            else
            {
                toner1Current = toner1String;
            }

            // Example: "Drum=80,Toner=45" splits into two segments. The second contains "toner",
            // the text after its last '=' is 45, which is in range, so 45 is returned. Only the
            // first segment containing "toner" is checked, even when it gives -2.
            var splittedString1 = toner1Current.Split(',');

            foreach (var str in splittedString1)
            {
                if (str.ToLower().Contains("toner"))
                {
                    var splitted1 = str.Split('=');
                    // A value that is not numeric gives -2.
                    int level;
                    if (!int.TryParse(splitted1[splitted1.Length - 1], out level))
                        return -2;
                    if (level >= 0 && level <= 100)
                        return level;
                    else
                        return -2;
                }
            }
            return -2;
        }

        #endregion
    }
}

/*
 * Builds statistics for one colour MFP entirely over SNMP. Capability flags are fixed, and
 * supplies start from the base list and then get part and serial numbers per colour. Counters
 * combine a general total, scan counters, a mono/colour split and copy counts. Copy counts arrive
 * as byte arrays holding a floating-point value, which GetValueFromByteArray turns into an int
 * with 0 as the fallback. The other SNMP reads here have no error handling, so their failures
 * reach the caller.
 */
using System;
using System.Globalization;
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetProMFPM479fdw : HPStatistics
    {
        public HPColorLaserJetProMFPM479fdw(PrinterDevice printerDevice) : base()
        {
            this.Printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.Printer.Manufacturer}, {this.Printer.Model}, {this.Printer.IpAddressResolved}");
        }
        /// <summary>
        /// These capabilities are set to true rather than read from the device.
        /// </summary>
        public override void GetIsColor()
        {
            this.Printer.IsColor = true;
        }
        public override void GetIsCopier()
        {
            this.Printer.IsCopier = true;
        }
        public override void GetIsDuplex()
        {
            this.Printer.IsDuplex = true;
        }
        public override void GetIsFax()
        {
            this.Printer.IsFax = true;
        }
        public override void GetIsScan()
        {
            this.Printer.IsScan = true;
        }
        public override string GetFirmwareVersion()
        {
            // Returned as the raw SNMP text with no parsing; a failed read throws to the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", Printer).ToString();


        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var s in Printer.SuppliesList)
            {
                // Only toner entries are touched. The colour comes from words in the description,
                // and each match triggers two fresh SNMP reads at that colour's index. The tests
                // are independent, so a description naming two colours ends with the values of the
                // later branch.
                if (s.Type.Equals(SupplyType.Toner))
                {
                    if (s.Description.ToLower().Contains("black"))
                    {
                        s.PartNumber = GetPartNumberFromDescription(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", Printer).ToString());
                        s.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.1.0",Printer).ToString();
                    }
                    if (s.Description.ToLower().Contains("cyan"))
                    {
                        s.PartNumber = GetPartNumberFromDescription(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", Printer).ToString());
                        s.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.2.0", Printer).ToString();
                    }

                    // Any description containing "mag" matches here. This is the only branch that
                    // also rewrites ColorantValue.
                    if (s.Description.ToLower().Contains("mag") || s.Description.ToLower().Contains("magenta"))
                    {
                        s.PartNumber = GetPartNumberFromDescription(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", Printer).ToString());
                        s.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.3.0", Printer).ToString();
                        s.ColorantValue = "Magenta";
                    }
                    if (s.Description.ToLower().Contains("yellow"))
                    {
                        s.PartNumber = GetPartNumberFromDescription(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", Printer).ToString());
                        s.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.4.0", Printer).ToString();
                    }
                }
            }
        }

        public override void LoadCountersList()
        {
            var fullCounter = new Counter(CounterType.IMPRINTED_IMPRESSIONS);
            fullCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.Printer);
            Statistic.AddCounter(this.Printer, fullCounter);

            // HPScan adds its own scan counters between the general total and the e-mail scan
            // counter.
            new HPScan(Printer).LoadCountersList();

            var scan = new Counter(CounterType.SCAN__SEND_TO_E_MAIL);
            scan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", this.Printer);
            Statistic.AddCounter(this.Printer, scan);


            var counter0 = new Counter(CounterType.SEPARATED_IMPRESSIONS);
            counter0.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.5.0", this.Printer);
            counter0.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", this.Printer);
            counter0.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", this.Printer);
            Statistic.AddCounter(this.Printer, counter0);

            var counterCopy2 = new Counter(CounterType.COPIES_MIXED_MODE);
            // Each copy value comes from the byte-array helper, so an unreadable OID yields 0
            // instead of stopping the remaining counters.
            counterCopy2.Total = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.2.0");
            counterCopy2.Mono = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.12.0");
            counterCopy2.Color = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.13.0");
            Statistic.AddCounter(this.Printer, counterCopy2);
        }

        /// <summary>
        /// Reads an SNMP byte array, reverses it, reads a 32-bit float from its first four bytes,
        /// then rounds to int. For example, on a little-endian host the bytes 42 C8 00 00 reverse
        /// to 00 00 C8 42, which is 100.0f and gives 100. A null array returns 0. A failed cast,
        /// fewer than four bytes or an out-of-range float throws and is swallowed, also returning
        /// 0.
        /// </summary>
        private int GetValueFromByteArray(string oid)
        {
            int res = 0;
            try
            {
                var arr = (byte[])SnmpHelper.GetResponseArray(oid, Printer);
                if (arr != null)
                {
                    Array.Reverse(arr, 0, arr.Length);
                    res = Convert.ToInt32(BitConverter.ToSingle(arr, 0), CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            { }
            return res;
        }
    }
}

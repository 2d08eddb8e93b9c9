/*
 * Handles the MFC_8880DN with fixed capability flags: copy, fax, duplex and scan on, colour off.
 * Supplies are decoded from a private SNMP maintenance byte array through
 * PrivateMibInfoMaintenance. When that object is empty, the base loader is used instead. Counters
 * come from BrotherStatistics as inherited.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using System.Collections.Generic;
using static FensaTra.SDK.Setup.AgentSDK;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFC_8880DN : BrotherStatistics
    {
        public MFC_8880DN(Monitor.Business.PrinterDevice printerDevice)
        {
            device = printerDevice;

            Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }
        public override void GetIsFax()
        {
            device.IsFax = true;
        }
        public override void GetIsColor()
        {
            device.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            device.IsScan = true;
        }
        public override void LoadSuppliesList()
        {
            string res = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device).ToString();

            if (res.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] offset = null;

                // If the text reply has no " ff" or "-ff" byte, the raw bytes are re-read and any
                // 20 bytes after 01-04, 01-03 and 01-02 are rewritten as 00. The longest pattern
                // goes first so the multi-byte forms still match.
                if (!res.ToLower().Contains(" ff") && !res.ToLower().Contains("-ff"))
                {
                    res = System.BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device) as byte[]).Trim();
                    res = res.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    res = res.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    res = res.Replace("01-02-20", "01-02-00");
                }

                // Splits on dashes, or on spaces when no dash appears. A token that is not a hex
                // byte makes Byte.Parse throw, and the catch rethrows it unchanged.
                offset = res.Trim().Split('-');

                if (offset.Length == 1)
                {
                    offset = res.Trim().Split(' ');
                }

                var arr = new List<byte>();

                foreach (string item in offset)
                {
                    arr.Add(System.Byte.Parse(item, System.Globalization.NumberStyles.HexNumber));
                };

                var def = new PrivateMibInfoMaintenance(arr);
                def.DoParser();
                // Nothing is filtered here: the device takes the parser's list object as it is.
                device.SuppliesList = def.SuppliesList;
            }
            catch
            {
                throw;
            }
        }
    }
}

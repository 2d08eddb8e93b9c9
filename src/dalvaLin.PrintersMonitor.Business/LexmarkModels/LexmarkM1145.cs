/*
 * Describes this model with fixed capability flags, a firmware string read over SNMP, and
 * base-class supplies adjusted for toner colour and maintenance-kit type; counters come entirely
 * from the base class.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkM1145 : LexmarkStatistics
    {
        public LexmarkM1145(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }
        /// <summary>
        /// Reads index positions 1 to 9 from two SNMP tables, joins each pair with a space and
        /// separates entries with "¬", so pairs "A B" and "C D" give "A B¬C D…". A null reply adds
        /// an empty part through the null-conditional calls, and any exception turns the whole
        /// result into an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string s1 = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
            string s2 = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";

            string retVal = "";

            try
            {
                retVal = SnmpHelper.GetResponse(s1 + (1).ToString(), printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(s2 + (1).ToString(), printerDevice)?.ToString();
                for (int i = 2; i <= 9; i++)
                {
                    retVal += "¬" + SnmpHelper.GetResponse(s1 + (i).ToString(), printerDevice)?.ToString() + " " + SnmpHelper.GetResponse(s2 + (i).ToString(), printerDevice)?.ToString();
                }

                return retVal;
            }
            catch
            {
                return string.Empty;
            }

        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Every toner is labelled Black, and a supply whose lowercased description contains
            // "kit manute" is retyped as ContainerFully.
            foreach (var item in printerDevice.SuppliesList)
            {
                if (item.Type == SupplyType.Toner)
                {
                    item.ColorantValue = "Black";
                }
                if (item.Description.ToLower().Contains("kit manute"))
                {
                    item.Type = SupplyType.ContainerFully;
                }
            }
        }

        public override void LoadCountersList()
        {


            base.LoadCountersList();
        }
    }
}

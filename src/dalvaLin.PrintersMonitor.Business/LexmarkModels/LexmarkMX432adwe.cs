using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    // MX432adwe Smart
    public class LexmarkMX432adwe : LexmarkStatistics
    {
        public LexmarkMX432adwe(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            bx.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            bx.IsColor = false;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                return
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", bx).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", bx).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", bx).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", bx).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", bx).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", bx).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", bx).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", bx).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", bx).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", bx).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", bx).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", bx).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", bx).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", bx).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", bx).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", bx).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", bx).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", bx).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", bx).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", bx).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", bx).ToString() + " " +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", bx).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in bx.SuppliesList)
            {
                if (supply.Type == SupplyType.PrinterDrumKit)
                {
                    supply.Type = SupplyType.Maintenance;
                }
                else if (supply.Type == SupplyType.BlackImageUnit)
                {
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.1", bx).ToString();
                }
                else if (supply.Type == SupplyType.PrinterTonerCartridge)
                {
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", bx).ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            var lexmarkScan = new LexmarkScan(bx);
            lexmarkScan.LoadCountersList();
        }
    }
}

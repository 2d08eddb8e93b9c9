using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkMX522adhe : LexmarkStatistics
    {
        public LexmarkMX522adhe(PrinterDevice printerDevice)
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
            string oidname = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
            string oidval = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
            string result = "";

            for (int x = 1; x <= 11; x++)
            {
                result += SnmpHelper.GetResponse(oidname + x.ToString(), bx).ToString() + ": " + SnmpHelper.GetResponse(oidval + x.ToString(), bx).ToString() + "¬";
            }

            return result.Remove(result.Length - 1, 1);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in bx.SuppliesList)
            {
                if (supply.Type == SupplyType.PhotoReceptor)
                    supply.Type = SupplyType.BlackImageUnit;

                if (supply.Type == SupplyType.PrinterDrumKit)
                    supply.Type = SupplyType.Maintenance;
            }                
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            var lexmarkScan = new  LexmarkScan(bx);
            lexmarkScan.LoadCountersList();
        }        
    }
}

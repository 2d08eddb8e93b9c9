using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMPW6700 : RicohStatistics
    {
        public RicohMPW6700(PrinterDevice printerDevice)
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
            bx.IsDuplex = false;
        }

        public override void GetIsColor()
        {
            bx.IsColor = false;
        }

        public override void GetIsFax()
        {
            bx.IsFax = false;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                var fw1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", bx).ToString();
                var fw2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", bx).ToString();

                return $"{fw1}¬{fw2}";
            }
            catch
            {
                return string.Empty;
            }
        }
        #region Supply

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var s in bx.SuppliesList)
            {
                if (s.Type == SupplyType.Toner)
                {
                    s.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", bx).ToString();
                    s.StatusRemain = s.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", bx);
                }
                else if (s.Type == SupplyType.Drum)
                {
                    s.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", bx).ToString();
                    s.StatusRemain = s.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", bx);
                    s.ColorantValue = "NoApply";
                }
            }
        }

        #endregion
    }
}

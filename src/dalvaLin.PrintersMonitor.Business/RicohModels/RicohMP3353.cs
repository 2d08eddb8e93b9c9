/*
 * Describes a device whose capabilities are fixed in code rather than queried: copier, fax, duplex
 * and scan are set true and color false. The firmware string joins two SNMP responses with a ¬
 * separator. Supply loading runs the base routine and then overrides the waste box's remaining
 * status with a direct SNMP read.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMP3353 : RicohStatistics
    {
        public RicohMP3353(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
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
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // The ¬ is appended after the first response, so responses A and B yield A¬B.
            string version = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice) + "¬";
            version += SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice);
            return version;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // This relies on the base call having filled SuppliesList. Only WasteBox entries are
            // changed, and each one receives the same value, read from one fixed OID.
            foreach (Supply s in printerDevice.SuppliesList)
            {
                switch(s.Type)
                {
                    case SupplyType.WasteBox:
                        s.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1",printerDevice);
                        break;
                }
            }
        }
    }
}

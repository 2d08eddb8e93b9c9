/*
 * Describes a color duplex printer with no copy, fax or scan function, fixing those capability
 * flags instead of querying them. Counters and supplies start from the base Ricoh loaders and are
 * then patched in place. Printer counters get mono and color values from vendor SNMP objects, and
 * each toner's remaining status is read from an object chosen by its colorant name. Firmware text
 * is built from one SNMP string.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioSPC242DN : RicohStatistics
    {
        public RicohAficioSPC242DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = false;
        }
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = false;
        }
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            // The reply is split on semicolons and fields 3, 4 and 5 are joined with '¬'; a reply
            // with fewer than six fields raises IndexOutOfRangeException.
            var data = SnmpHelper.GetResponse(".1.3.6.1.4.1.2699.1.2.1.2.1.1.3.1", this.printerDevice).ToString().Split(';');
            return $"{data[3]}¬{data[4]}¬{data[5]}";
        }

        public override void LoadCountersList()
        {
            // Runs first so the device's counter list is filled; only Mono and Color of Printer
            // entries are overwritten here, and Total stays as the base loader set it.
            base.LoadCountersList();

            foreach (var item in this.printerDevice.CountersList)
            {
                if (item.Type == CounterType.Printer)
                {
                    item.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", this.printerDevice);
                    item.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", this.printerDevice);
                }
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var item in this.printerDevice.SuppliesList)
            {
                // Colorant names compare case-insensitively. Black reads the object ending in 5.4,
                // cyan 5.1, magenta 5.2 and yellow 5.3. Only StatusRemain is replaced; Level keeps
                // the base value.
                if (item.ColorantValue.ToLower().Equals("black"))
                {
                    item.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4", this.printerDevice);
                }

                if (item.ColorantValue.ToLower().Equals("cyan"))
                {
                    item.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", this.printerDevice);
                }

                if (item.ColorantValue.ToLower().Equals("magenta"))
                {
                    item.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2", this.printerDevice);
                }

                if (item.ColorantValue.ToLower().Equals("yellow"))
                {
                    item.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3", this.printerDevice);
                }

            }
        }
    }
}

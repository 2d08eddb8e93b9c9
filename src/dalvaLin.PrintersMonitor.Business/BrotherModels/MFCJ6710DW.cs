/*
 * Reads usage counters for another MFC model over SNMP and adjusts the supplies found by the base
 * loading. The constructor stores the device that every override uses. LoadCountersList reads each
 * value as text and parses it with int.TryParse, so a field is assigned only when its reply is a
 * whole number. LoadSuppliesList keeps the base's list and only retypes its fuser-kit entries, and
 * the flag overrides mark the device as fax, copier and scanner.
 */
using System;
using dalvaLin.Monitor.Business;
using JalvaTec.Core.Net.Protocols.SNMP;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Net.Sockets;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// GetIsColor and GetIsDuplex are not overridden here, so those two flags come from the base
    /// class.
    /// </summary>
    public class MFCJ6710DW : BrotherStatistics
    {

        public MFCJ6710DW(PrinterDevice printerDevice) : base()
        {
            // Stores the device in the inherited field used by the overrides, then logs which
            // device is being read.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");

        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // The items are changed in place and the list itself is not modified, so enumerating
            // it directly is allowed.
            foreach (var item in printerDevice.SuppliesList)
            {
                // Fuser-kit entries from the base loading are reported as ink cartridges; every
                // other entry is kept unchanged.
                if (item.Type == SupplyType.TYPE_FUSER_KIT)
                {
                    item.Type = SupplyType.TYPE_INK_CARTRIDGE;
                }
            }
        }

        public override void LoadCountersList()
        {
            Counter copyCounter = new Counter(CounterType.COPY);
            // The shared variable c is reused for every reply. When parsing fails, the target
            // field is simply not assigned, so a non-numeric reply leaves that counter field at
            // its default.
            var temp = SnmpHelper.GetResponse(OidGeneral, printerDevice).ToString();
            int c = 0;
            if (int.TryParse(temp, out c))
                copyCounter.Total = c;
            Statistic.AddCounter(printerDevice, copyCounter);

            // The print readings are .1 for Total, .2 for Color and .3 for Mono.
            Counter printCounter = new Counter(CounterType.PRINT);
            string temporaryCount_value =
            SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice).ToString();
            if (int.TryParse(temporaryCount_value, out c))
                printCounter.Total = c;

            string temporaryCount_value2 =
            SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice).ToString();
            if (int.TryParse(temporaryCount_value2, out c))
                printCounter.Color = c;

            string temporaryCount_value3 =
            SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice).ToString();
            if (int.TryParse(temporaryCount_value3, out c))
                printCounter.Mono = c;

            Statistic.AddCounter(printerDevice, printCounter);

            // The impression readings are .4 for Total, .6 for Mono and .5 for Color.
            Counter PrintMediaImpresssions = new Counter(CounterType.PRINT_MEDIA_IMPRESSIONS);
            temporaryCount_value =
            SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice).ToString();
            if (int.TryParse(temporaryCount_value, out c))
                PrintMediaImpresssions.Total = c;

            temporaryCount_value =
            SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice).ToString();
            if (int.TryParse(temporaryCount_value, out c))
                PrintMediaImpresssions.Mono = c;

            temporaryCount_value =
            SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice).ToString();
            if (int.TryParse(temporaryCount_value, out c))
                PrintMediaImpresssions.Color = c;

            Statistic.AddCounter(printerDevice, PrintMediaImpresssions);

            // Unlike the other two models, which use CAPTURE, this scan counter uses type SCAN.
            // Only Total (.7) and Mono (.9) are read, and Color is left unset.
            Counter capturecounter = new Counter(CounterType.SCAN);
            temporaryCount_value =
            SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice).ToString();
            if (int.TryParse(temporaryCount_value, out c))
                capturecounter.Total = c;

            temporaryCount_value =
            SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice).ToString();
            if (int.TryParse(temporaryCount_value, out c))
                capturecounter.Mono = c;

            Statistic.AddCounter(printerDevice, capturecounter);

            Counter fax = new Counter(CounterType.FAX_PAGECOUNT);
            temporaryCount_value =
            SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", printerDevice).ToString();
            if (int.TryParse(temporaryCount_value, out c))
                fax.Mono = c;

            temporaryCount_value =
            SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", printerDevice).ToString();
            if (int.TryParse(temporaryCount_value, out c))
                fax.Color = c;

            // Total is derived rather than read, e.g. 30 mono and 0 color give 30.
            fax.Total = fax.Mono + fax.Color;

            Statistic.AddCounter(printerDevice, fax);

            Counter faxMediaImpresssions = new Counter(CounterType.FAX_MEDIA_IMPRESSIONS);
            temporaryCount_value =
            SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.3", printerDevice).ToString();
            if (int.TryParse(temporaryCount_value, out c))
                faxMediaImpresssions.Mono = c;

            temporaryCount_value =
            SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.4", printerDevice).ToString();
            if (int.TryParse(temporaryCount_value, out c))
                faxMediaImpresssions.Color = c;

            // Total is derived the same way as for the fax page count.
            faxMediaImpresssions.Total = faxMediaImpresssions.Mono + faxMediaImpresssions.Color;

            Statistic.AddCounter(printerDevice, faxMediaImpresssions);

        }

        /// <summary>
        /// These flags are set to true through the PrinterDevice property, without querying the
        /// device.
        /// </summary>
        public override void GetIsFax()
        {
            PrinterDevice.IsFax = true;
        }

        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = true;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = true;
        }
    }
}

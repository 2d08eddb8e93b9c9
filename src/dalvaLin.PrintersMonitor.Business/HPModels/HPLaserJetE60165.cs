/*
 * Reads model-specific data for one HP device over SNMP. The firmware string is built from two
 * SNMP values. After the base supply loader runs, supplies whose description names black in one of
 * several languages get a part number parsed from that description, and maintenance-kit
 * descriptions are retyped. Counters come from the base loader and the default HP model. The first
 * PrintedDuplexIdentify counter then gets Mono set from its Total. Finally, seven more counters
 * are read and each is marked entirely mono.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetE60165 : HPStatistics
    {
        public HPLaserJetE60165(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Each SNMP value goes through HexToString and loses its first two characters, and
                // the two are joined with "¬". Any exception, including a string too short for
                // Remove, returns an empty string.
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", base.printerDevice)).Remove(0, 2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", base.printerDevice)).Remove(0, 2);

            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in base.printerDevice.SuppliesList)
            {
                // Only supplies whose description contains one of these words for black are
                // reparsed. Every other supply keeps the part number the base loader set.
                if (supply.Description.ToLower().Contains("noir") ||
                    supply.Description.ToLower().Contains("black") ||
                    supply.Description.ToLower().Contains("negro") ||
                    supply.Description.ToLower().Contains("zwarte") ||
                    supply.Description.ToLower().Contains("czarny") ||
                    supply.Description.ToLower().Contains("negre") ||
                    supply.Description.ToLower().Contains("nero") ||
                    supply.Description.ToLower().Contains("dubh") ||
                    supply.Description.ToLower().Contains("preto"))
                {
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }

                // This is a lower-cased substring match on the description. Any supply that
                // matches is retyped, whatever type the base loader assigned.
                if (supply.Description.ToLower().Contains("kit de manuten") ||
                    supply.Description.ToLower().Contains("maintenance kit") ||
                    supply.Description.ToLower().Contains("kit de mantenimiento") ||
                    supply.Description.ToLower().Contains("onderhoudskit") ||
                    supply.Description.ToLower().Contains("zestaw konserwacyjny") ||
                    supply.Description.ToLower().Contains("kit de manteniment") ||
                    supply.Description.ToLower().Contains("kit di manutenzione") ||
                    supply.Description.ToLower().Contains("trealamh cothabhála") ||
                    supply.Description.ToLower().Contains("kit de maintenance"))
                {
                    supply.Type = SupplyType.MaintenanceKit;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Both the base loader and HPDefaultModel run, in that order, before this method adds
            // its own counters.
            base.LoadCountersList();

            new HPDefaultModel(printerDevice).LoadCountersList();

            // The loop iterates over a ToList copy. Only the first PrintedDuplexIdentify counter
            // has Mono set to its Total, and the break leaves any later one unchanged.
            foreach (var counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type.Equals(Monitor.Business.Counters.CounterType.PrintedDuplexIdentify))
                {
                    counter.Mono = counter.Total;
                    break;
                }
            }

            // Every counter added below copies Total into Mono right after the read, so each one
            // counts as entirely mono.
            Counter counter1 = new(CounterType.CopiedTotal);
            counter1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", base.printerDevice);
            counter1.Mono = counter1.Total;
            Statistic.AddCounter(base.printerDevice, counter1);

            Counter counter2 = new(CounterType.Print);
            // Print is read from a different OID branch than the one the sibling models use for
            // their Print counter.
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", base.printerDevice);
            counter2.Mono = counter2.Total;
            Statistic.AddCounter(base.printerDevice, counter2);

            Counter counter3 = new(CounterType.Faxed);
            counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", base.printerDevice);
            counter3.Mono = counter3.Total;
            Statistic.AddCounter(base.printerDevice, counter3);

            Counter counter4 = new(CounterType.EmailSent);
            counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", base.printerDevice);
            counter4.Mono = counter4.Total;
            Statistic.AddCounter(base.printerDevice, counter4);

            Counter counter5 = new(CounterType.ADF);
            counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", base.printerDevice);
            counter5.Mono = counter5.Total;
            Statistic.AddCounter(base.printerDevice, counter5);

            Counter counter6 = new(CounterType.FlatBed);
            counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", base.printerDevice);
            // FlatBed adds two SNMP counters together. For example, readings of 1200 and 300 give
            // a Total and a Mono of 1500.
            counter6.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.281.0", base.printerDevice);
            counter6.Mono = counter6.Total;
            Statistic.AddCounter(base.printerDevice, counter6);

            Counter counter7 = new(CounterType.DuplexSheets);
            counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", base.printerDevice);
            counter7.Mono = counter7.Total;
            Statistic.AddCounter(base.printerDevice, counter7);
        }

        private string GetPartNumberOnSupply(string description)
        {
            if (description.ToLower().Contains("hp"))
            {
                // Unlike the last-"hp" searches in the sibling models, this uses the first "HP" in
                // any case and returns everything after it, trimmed. "Black Cartridge HP 147X"
                // gives "147X", and a description without "hp" gives an empty string.
                return description.Substring(description.IndexOf("HP", StringComparison.OrdinalIgnoreCase) + 2).Trim();
            }
            return string.Empty;
        }
    }
}

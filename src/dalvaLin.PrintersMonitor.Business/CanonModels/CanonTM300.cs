/*
 * Reads one printer model through CanonStatistics on the shared printerDevice field. The
 * capability flags are fixed, with only IsColor true. Serial and firmware are SNMP reads that fall
 * back to an empty string. The supply loader recognises tanks by their localized description text,
 * not by their type, and leaves MaxCapacity and Type as the base loader set them. The counter
 * loader depends on base.LoadCountersList having produced an Impressions_Copies counter, which it
 * copies into a total.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonTM300 : CanonStatistics
    {
        public CanonTM300(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsCopier() => printerDevice.IsCopier = false;

        public override void GetIsDuplex() => printerDevice.IsDuplex = false;

        public override void GetIsFax() => printerDevice.IsFax = false;

        public override void GetIsScan() => printerDevice.IsScan = false;

        public override string GetSerialNumber()
        {

            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", printerDevice).ToString();

            }
            catch
            {
                // An empty string is returned when the SNMP read or its conversion throws.
                return string.Empty;
            }
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printerDevice).ToString();

            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // The loop runs over a ToList copy; it only edits properties of the supplies
            // themselves.
            foreach (var supply in PrinterDevice.SuppliesList.ToList())
            {
                // Each description is lower-cased and compared with the same waste-tank phrase in
                // several languages. Any match gives the NoApply colorant.
                if (supply.Description.ToLower().Contains("waste ink tank")
                    || supply.Description.ToLower().Contains("tanque de tinta residual")
                    || supply.Description.ToLower().Contains("tanque de tinta residual")
                    || supply.Description.ToLower().Contains("zbiornik na zużyty atrament")
                    || supply.Description.ToLower().Contains("spildt blækbeholder")
                    || supply.Description.ToLower().Contains("avfallstank")
                    || supply.Description.ToLower().Contains("serbatoio dell'inchiostro di scarto")
                    || supply.Description.ToLower().Contains("réservoir d'encre usagée")
                    || supply.Description.ToLower().Contains("dipòsit de residus de tinta"))
                {
                    supply.ColorantValue = ColorCanonTonerType.NoApply.ToString();
                }
                // This check is separate from the waste check, not an else branch. A description
                // that matched both lists would end as MatteBlack, because this assignment runs
                // last.
                if (supply.Description.ToLower().Contains("matte black ink tank")
                    || supply.Description.ToLower().Contains("tanque de tinta preta fosca")
                    || supply.Description.ToLower().Contains("tanque de tinta negro mate")
                    || supply.Description.ToLower().Contains("czarny matowy zbiornik z atramentem")
                    || supply.Description.ToLower().Contains("mat sort blækbeholder")
                    || supply.Description.ToLower().Contains("matt svart blekkbeholder")
                    || supply.Description.ToLower().Contains("serbatoio di inchiostro nero opaco")
                    || supply.Description.ToLower().Contains("réservoir d'encre noir mat")
                    || supply.Description.ToLower().Contains("dipòsit de tinta negra mat"))
                {
                    // The matte black colorant is taken from ColorType, not from
                    // ColorCanonTonerType.
                    supply.ColorantValue = ColorType.MatteBlack.ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Enumerating a ToList copy means that if AddCounter adds to CountersList, this loop
            // still runs over the original items.
            foreach (var counter in PrinterDevice.CountersList.ToList())
            {
                if (counter.Type == CounterType.Impressions_Copies)
                {
                    // Only Total from the first copies counter is copied; the break stops after
                    // one total has been added.
                    Counter totalCounter = new Counter(CounterType.Impressions_TotalImpressions)
                    {
                        Total = counter.Total
                    };
                    Statistic.AddCounter(printerDevice, totalCounter);
                    break;
                }
            }
        }
    }
}

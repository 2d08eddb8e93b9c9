/*
 * Reads statistics for one printer model by running the base loaders and then correcting what they
 * put on PrinterDevice. The constructor stores the device and logs it, and GetFirmwareVersion cuts
 * a fixed model prefix from one SNMP string. LoadSuppliesList must run its base call first,
 * because it then edits the supplies that call loaded and appends three more read from fixed OIDs.
 * LoadCountersList likewise edits the counters that its base call loaded.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class Xerox4112Eps : XeroxStatistics
    {
        public Xerox4112Eps(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            string firmwareVersion = SnmpHelper.GetResponse(OidModel, this.PrinterDevice).ToString();
            // Replace drops the prefix wherever it occurs and is case-sensitive, so "Xerox 4112
            // EPS 1.0" gives "1.0", and any other reply is returned whole.
            return firmwareVersion.Replace("Xerox 4112 EPS ", "");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply s in this.PrinterDevice.SuppliesList)
            {
                // The description is lowercased, so any casing of the phrase matches. The retype
                // happens before the fuser and drum checks, so a cleaning cartridge never gets
                // their capacities.
                if (s.Description.ToLower().Contains("cleaning cartridge"))
                {
                    s.Type = SupplyType.Cleaner;
                }

                // Every fuser reads the same fixed OID, and so does every drum, so several
                // supplies of one type all get the same capacity.
                if (s.Type == SupplyType.Fuser)
                {
                    s.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", this.PrinterDevice);
                }

                if (s.Type == SupplyType.Drum)
                {
                    s.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", this.PrinterDevice);
                }
            }

            // Each of the three extra supplies reads one table row at indexes 1, 2 and 5. Their
            // remaining amount is taken as the device reports it, not computed.
            Supply supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.31.1.1.5.1.1", this.PrinterDevice).ToString();
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.31.1.1.7.1.1", this.PrinterDevice);
            supply.Type = SupplyType.Other;
            supply.ColorantValue = "NoApply";
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.31.1.1.8.1.1", this.PrinterDevice);
            Statistic.AddSupply(this.PrinterDevice, supply);

            supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.31.1.1.5.1.2", this.PrinterDevice).ToString();
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.31.1.1.7.1.2", this.PrinterDevice);
            supply.Type = SupplyType.Other2;
            supply.ColorantValue = "NoApply";
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.31.1.1.8.1.2", this.PrinterDevice);
            Statistic.AddSupply(this.PrinterDevice, supply);

            supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.31.1.1.5.1.5", this.PrinterDevice).ToString();
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.31.1.1.7.1.5", this.PrinterDevice);
            supply.Type = SupplyType.Other;
            supply.ColorantValue = "NoApply";
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.31.1.1.8.1.5", this.PrinterDevice);
            Statistic.AddSupply(this.PrinterDevice, supply);
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (Counter c in this.PrinterDevice.CountersList)
            {
                if (c.Type == CounterType.Cleaning)
                {
                    // Only Mono is zeroed; Color and Total keep the values the base load set.
                    c.Mono = 0;
                }
            }
        }
    }
}

/*
 * Reads Xerox WorkCentre 3655s supplies and counters, building on the base Xerox readers.
 * LoadSuppliesList lets the base fill the supply list, then re-reads supply descriptions 1 to 5
 * over SNMP. Each one is paired with the first supply whose description contains a matching
 * keyword and split into description and part number by LoadSupplyProperties. Transfer rolls and
 * maintenance kits are then retyped. LoadCountersList adds three page counters read from vendor
 * OIDs after the base counters.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Model reader whose methods first call the XeroxStatistics versions and then add to their
    /// results.
    /// </summary>
    public class XeroxWorkCentre3655s : XeroxStatistics
    {
        public XeroxWorkCentre3655s(Monitor.Business.PrinterDevice printerDevice)
        {
            // Uses the PrinterDevice member, not the constructor argument, so printerDevice holds whatever
            // that member already refers to.
            this.printerDevice = PrinterDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region "Public Methods"

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Each Find matches the first supply whose description contains the keyword; if none
            // matches, sup is null and that row is skipped.
            Supply sup = printerDevice.SuppliesList.Find(x => x.Description.ToLower().Contains("black"));
            // The pairing is positional: index 1 goes to the black supply, 2 to drum, 3 to fuser,
            // 4 to bias and 5 to maintenance. Each read happens even when no supply matched.
            string str = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
            LoadSupplyProperties(sup, str);

            sup = printerDevice.SuppliesList.Find(x => x.Description.ToLower().Contains("drum"));
            str = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
            // Only the drum gets an explicit colorant, and it is set before its description is
            // replaced.
            if (sup != null)
                sup.ColorantValue = "Black";
            LoadSupplyProperties(sup, str);

            sup = printerDevice.SuppliesList.Find(x => x.Description.ToLower().Contains("fuser"));
            str = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
            LoadSupplyProperties(sup, str);

            sup = printerDevice.SuppliesList.Find(x => x.Description.ToLower().Contains("bias"));
            str = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
            LoadSupplyProperties(sup, str);

            sup = printerDevice.SuppliesList.Find(x => x.Description.ToLower().Contains("maintenance"));
            str = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", printerDevice).ToString();
            LoadSupplyProperties(sup, str);

            // Retyping runs after all descriptions are rewritten, so it matches the parsed text. A
            // supply matching both phrases ends as MaintenanceKit because that loop runs second.
            foreach (Supply suply in printerDevice.SuppliesList.Where(suply => suply.Description.ToLower().Contains("transfer roll")))
            {
                suply.Type = SupplyType.TransferUnit;
            }

            foreach (Supply suply in printerDevice.SuppliesList.Where(suply => suply.Description.ToLower().Contains("maintenance kit")))
                suply.Type = SupplyType.MaintenanceKit;

        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Each counter gets only a Total from its own vendor OID and is added with
            // Statistic.AddCounter after the base counters.
            Counter counter = new(CounterType.PrintedFromClickedColorPageCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.13.20.14", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedBlackPageCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.11", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedColorPageCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.12", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);
        }

        #region "Private Methods"
        /// <summary>
        /// Splits the raw text on commas. The first piece replaces the description, and the second
        /// yields the part number: the text before a semicolon with PN removed, or else its last
        /// space-separated word. For example, "Fuser, PN ABC; x" gives Fuser and ABC. Without a
        /// comma, indexing the second piece throws, and the catch only clears the serial, leaving
        /// the new description.
        /// </summary>
        private void LoadSupplyProperties(Supply sup, string str)
        {
            if (sup == null)
                return;
            try
            {
                string[] lexArrayProp = str.Split(',');
                sup.Description = lexArrayProp[0];

                if (lexArrayProp[1].Contains(";"))
                    sup.PartNumber = lexArrayProp[1].Split(';')[0].Replace("PN", string.Empty).Trim();
                else
                {
                    string[] lastone = lexArrayProp[1].Split(' ');
                    sup.PartNumber = lastone[^1];
                }

                // Runs whenever the serial is not already empty, null included, so the serial
                // always ends empty on this path.
                if (sup.SerialNumber != string.Empty)
                    sup.SerialNumber = string.Empty;

                if (sup.PartNumber.ToLower().Equals("unknown"))
                    sup.PartNumber = string.Empty;
            }
            catch
            {
                sup.SerialNumber = string.Empty;
            }
        }

        #endregion

        #endregion
    }
}

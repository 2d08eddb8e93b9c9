/*
 * Reads one printer model's data over SNMP: a firmware string, copier, print and duplex counter
 * values, and five supply slots. The constructor stores the device in MyPrinter, and every other
 * method uses it to address its queries. LoadCountersList lets RicohDefaultEngine load first and
 * then overwrites values on matching entries of MyPrinter.CountersList. LoadSuppliesList builds
 * each slot from several SNMP tables and hands it to Statistic.AddSupply.
 */
using System;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSP242sf : RicohStatistics
    {
        public RicohSP242sf(PrinterDevice printerDevice)
        {
            this.MyPrinter = printerDevice;
            AgentSDK.Log.Debug(String.Format("Reading => {0}, {1}, {2}", MyPrinter.Manufacturer,
                                MyPrinter.Model, MyPrinter.IpAddressResolved));
        }

        public override string GetFirmwareVersion()
        {
            // There is no try/catch here, so an SNMP failure reaches the caller instead of
            // becoming an empty string.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", MyPrinter).ToString();
        }

        public override void LoadCountersList()
        {
			// The engine load runs first. The loop below only overwrites values on counters
			// already in MyPrinter.CountersList, so a type absent from the list gets nothing.
			RicohDefaultEngine engine = new RicohDefaultEngine(MyPrinter);
			engine.LoadCountersList();
			
			#region Total Copy

            foreach (Counter counter in MyPrinter.CountersList)
            {
                if (counter.Type == CounterType.NumberofPagesPrintedasCopier)
                {
                    // Copier total, color and mono sit at indexes 4, 5 and 6 of the same counter
                    // table.
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", MyPrinter);
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", MyPrinter);
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", MyPrinter);
                }

                if (counter.Type == CounterType.NumberofPagesPrintedasPrintFunction)
                {
                    // Print-function values use indexes 8, 9 and 11, skipping 10.
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8", MyPrinter);
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", MyPrinter);
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.11", MyPrinter);
                }

                if (counter.Type == CounterType.TermDUPLEX)
                {
                    // Duplex gets only a new Total; its Color and Mono stay as the engine set
                    // them.
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.13", MyPrinter);
                }
            }
			#endregion
        }

        public override void LoadSuppliesList()
        {
            string description = OidDescriptionInitial;

            // Exactly five slots are read regardless of how many the device has. Slot i is the
            // last OID component in every table, so slot 3 reads its colorant index from
            // ...43.11.1.1.3.1.3.
            for (int i = 1; i <= 5; i++)
            {
                Supply supply = new Supply();

                supply.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + i.ToString(), MyPrinter);
                // The description OID doubles as ClientControlID: the prefix plus the slot number.
                supply.ClientControlID = description + i.ToString();
                // The colorant value is looked up by slot number, not by the ColorantIndex read
                // just above.
                supply.ColorantValue = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.12.1.1.4.1." + i.ToString()
                                        , MyPrinter).ToString();

                supply.Description = SnmpHelper.GetResponse(description + i.ToString(), MyPrinter).ToString();

                supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5." + i.ToString(), MyPrinter);
                supply.PartNumber = string.Empty;
                supply.MaxCapacity = -2;
                // MaxCapacity is set to -2 (unknown) just before this, so Level takes the remaining
                // value as read; a remaining value of 50 gives 50.
                supply.Level = supply.StatusRemain;
                supply.SerialNumber = string.Empty;
                // The raw column value is cast straight to SupplyType, so comparisons against
                // SupplyType members only hold if the device's numbers match the enum's.
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1." + i.ToString(), MyPrinter);
                supply.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1." + i.ToString(), MyPrinter);

                // This runs after Level was copied, so waste toner keeps the value read in Level
                // while its StatusRemain becomes -3.
                if (supply.Type == SupplyType.WasteToner)
                {
                    supply.StatusRemain = -3;
                }
                Statistic.AddSupply(MyPrinter, supply);
            }
        }
    }
}

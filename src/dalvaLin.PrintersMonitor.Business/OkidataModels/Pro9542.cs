/*
 * Reads page counters and adjusts supplies over SNMP for one printer model, using the inherited
 * printerDevice field set in the constructor. LoadCountersList reads each OID separately, sums
 * colour and mono parts where a counter needs them, and hands each new Counter to
 * Statistic.AddCounter. LoadSuppliesList relies on the base class to fill
 * printerDevice.SuppliesList, then retypes developers, fixes the fuser capacity, and re-reads
 * values for a white waste bottle and the black cartridge. Both loaders need the constructor to
 * have run.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using FensaTra.SDK.Setup;
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    /// <summary>
    /// Counter OIDs and their combinations match the 170, 180 and 190 layout; only the supply
    /// adjustments are specific to this type.
    /// </summary>
    public class Pro9542 : OkidataStatistics
    {
         
        /// <summary>
        /// A null device throws when the log line reads its Manufacturer, right after the
        /// assignment.
        /// </summary>
        public Pro9542(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Counters are registered in the order below, each from fresh SNMP reads.
        /// </summary>
        public override void LoadCountersList()
        {           
           
            Counter c = new Counter(CounterType.MeterTotal);
            c.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Copy
            c = new Counter(CounterType.CopyTotal);
            // CopyTotal colour is 3.1 + 2.1 and mono is 5.1 + 4.1; reads of 5, 15, 25 and 35 give
            // Color 20, Mono 60, Total 80.
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1",printerDevice);            
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", printerDevice);
            c.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1",printerDevice);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice, c);

            // Tray 1 takes one entry per colour mode without summing.
            c = new Counter(CounterType.CopyTray1);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1",printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1",printerDevice);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice, c);
            // Total By Size
            c = new Counter(CounterType.PrintTotalByFormat);
            // Colour adds the 33.1 and 35.1 entries, which are also reported alone below as the
            // letter and folio totals.
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1",printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.33.1",printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.35.1",printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1",printerDevice);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice, c);

            // Print Total Duplex
            c = new Counter(CounterType.PrintTotalDuplex);
            // Shares 3.1 and 5.1 with CopyTotal and adds 34.1 and 36.1, the same entries read
            // below for legal and Oficio4.
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1",printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.34.1",printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.36.1",printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1",printerDevice);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice, c);

            // Print letter
            c = new Counter(CounterType.PrintTotalLetter);
            // Single-entry paper-size counters set only Total.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.33.1",printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Print Legal
            c = new Counter(CounterType.PrintTotalLegal);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.34.1",printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Print Folio
            c = new Counter(CounterType.PrintTotalFolio);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.35.1",printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Print Oficio4
            c = new Counter(CounterType.PrintTotalOficio4);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.36.1",printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Print Statement
            c = new Counter(CounterType.PrintTotalStatement);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.37.1",printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Print A4
            c = new Counter(CounterType.PrintTotalA4);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.38.1",printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Storage counters use the 180 and 190 branches rather than the 170 table.
            c = new Counter(CounterType.RstorageTotalA5);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.180.1",printerDevice);
            Statistic.AddCounter(printerDevice, c);

            c = new Counter(CounterType.RstorageTotalA6);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.180.2",printerDevice);
            Statistic.AddCounter(printerDevice, c);

            c = new Counter(CounterType.RstorageTotalB5);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.190.1",printerDevice);
            Statistic.AddCounter(printerDevice, c);

            c = new Counter(CounterType.RstorageTotalB6);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.190.2",printerDevice);
            Statistic.AddCounter(printerDevice, c);


        }

        #region Supplies
        /// <summary>
        /// Calls the base loader first, then edits the entries it produced; entries are changed in
        /// place and none are added or removed.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Revelador -> Cartucho
                if (supply.Type == SupplyType.Developer)
                {
                    // Done before the later checks, so a former developer is treated as a
                    // cartridge in the black-cartridge branch below.
                    supply.Type = SupplyType.Cartridge;                  
                }

                // UltraFueser
                if(supply.Type == SupplyType.Fuser)
                {
                    // Overwrites any fuser capacity from the base with the fixed value -2.
                    supply.MaxCapacity = -2;
                }
                // Only a waste bottle whose colorant reads white gets a capacity from a vendor
                // OID; its level keeps the base value, and && keeps ToLower off other supply
                // types.
                if (supply.Type == SupplyType.BottleWaste && supply.ColorantValue.ToLower() == "white")
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.5",printerDevice);
                }

                // CartridgeLevel1
                if(supply.Type == SupplyType.Cartridge && supply.ColorantValue.ToLower() == "black")
                {
                    // The black cartridge's capacity and level are re-read from the standard
                    // printer-MIB supplies table at row 5.
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5" , printerDevice);
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", printerDevice);
                    supply.StatusRemain = 0;
                    // Computed after both new values are set; its result replaces the zero
                    // assigned just before.
                    supply.StatusRemain = supply.CalcStatusSupply();

                }                
            }
        }
        #endregion

    }
}

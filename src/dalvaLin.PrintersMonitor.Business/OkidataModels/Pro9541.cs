/*
 * Reads page counters and adjusts supply entries for one printer model over SNMP, keeping all
 * state in the inherited printerDevice field that the constructor sets. LoadCountersList makes one
 * SNMP integer read per OID, sums some reads into colour and mono figures, and registers each
 * counter through Statistic.AddCounter in a fixed order. LoadSuppliesList lets the base class
 * build printerDevice.SuppliesList, then rewrites matching entries in place. The constructor must
 * run first, since both loaders read the device from that field.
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
    /// Counters and supplies for this model, read over SNMP from the device held in printerDevice; each
    /// counter is built fresh and handed to Statistic.AddCounter before the variable is reused.
    /// </summary>
    public class Pro9541 : OkidataStatistics
    {
        /// <summary>
        /// Stores the device for both loaders and logs it; a null printerDevice throws as soon as
        /// the log line dereferences it.
        /// </summary>
        public Pro9541(PrinterDevice printerDevice)
        {
            
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }       
        /// <summary>
        /// Each OID is fetched by its own GetResponseInt32 call, so an OID used by several counters
        /// is queried again rather than reused.
        /// </summary>
        public override void LoadCountersList()
        {           
            Counter c = new Counter(CounterType.MeterTotal);
            c.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Copy
            c = new Counter(CounterType.CopyTotal);
            // Colour copies sum two table entries and mono copies two others; reads of 10 and 20
            // colour and 30 and 40 mono give Color 30, Mono 70, Total 100.
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1",printerDevice);            
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", printerDevice);
            c.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1",printerDevice);
            // Total is derived from the two parts, not read from the device, so here it always
            // equals Mono + Color.
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice, c);

            
            c = new Counter(CounterType.CopyTray1);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1",printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1",printerDevice);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice, c);

            // Total By Size
            c = new Counter(CounterType.PrintTotalByFormat);
            // Entries 2.1 and 4.1 also feed CopyTotal, and 33.1 and 35.1 are read again below as
            // the letter and folio totals.
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1",printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.33.1",printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.35.1",printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1",printerDevice);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice, c);

            // Print Total Duplex
            c = new Counter(CounterType.PrintTotalDuplex);
            // Shares 3.1 and 5.1 with CopyTotal; 34.1 and 36.1 are also reported alone as the
            // legal and Oficio4 totals.
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1",printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.34.1",printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.36.1",printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1",printerDevice);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice, c);

            // Print letter
            c = new Counter(CounterType.PrintTotalLetter);
            // Each paper-size counter from here on takes one entry as its total and leaves Color
            // and Mono unset.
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

            // The storage counters read single values under the 180 and 190 branches instead of
            // the 170 table.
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
        /// Runs the base supply load first, then adjusts the supplies it produced; the loop edits
        /// entries in place and depends on the base having filled printerDevice.SuppliesList.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Must run before the loop, which only edits what the base put into SuppliesList.
            base.LoadSuppliesList();

            // Only properties of each entry change; nothing is added to or removed from the
            // collection while it is enumerated.
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Revelador -> Cartucho
                if (supply.Type == SupplyType.Developer)
                {
                    // Because this rewrite comes first, a former developer entry is already a
                    // cartridge when the cartridge check below runs, so it can take that branch
                    // too.
                    supply.Type = SupplyType.Cartridge;                  
                }

                // UltraFueser
                if(supply.Type == SupplyType.Fuser)
                {
                    // Replaces whatever fuser capacity the base read with the fixed value -2.
                    supply.MaxCapacity = -2;
                }

                // CartridgeLevel1
                if(supply.Type == SupplyType.Cartridge && supply.ColorantValue.ToLower() == "cyan")
                {
                    // The && means ColorantValue is only lowered for cartridges, so other entries
                    // with a null colorant never reach ToLower; capacity and level come from the
                    // standard printer-MIB supplies table at row 6.
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6" , printerDevice);
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", printerDevice);
                    supply.StatusRemain = 0;
                    // Runs after the new capacity and level are assigned, and its result
                    // overwrites the zero set just before.
                    supply.StatusRemain = supply.CalcStatusSupply();
                }
            }
        }
        #endregion
    }
}

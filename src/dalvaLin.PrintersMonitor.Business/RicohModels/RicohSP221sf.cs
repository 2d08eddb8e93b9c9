/*
 * Collects counters and supplies for a small Ricoh multifunction model. Four counters are read
 * over SNMP. SetGeneralColorCounters then adds the Mono and Color values of the other three onto
 * the LargeBlackOnly counter. Supplies are read for table rows 1 to 5, mixing standard and vendor
 * supply OIDs. Capacity is inferred from the colorant index so that a level can be computed from
 * the remaining percentage.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSP221sf : RicohStatistics
    {
        public RicohSP221sf(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        
        public override void LoadCountersList()
        {
            // This counter sets only Total when it is added. Its Mono and Color are filled later
            // by SetGeneralColorCounters.
            Counter c = new Counter(CounterType.LargeBlackOnly);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1", printerDevice); ;
            Statistic.AddCounter(printerDevice, c);
            
            c = new Counter(CounterType.LargeMono);
            // Color is read from .3 and Mono from .2, and Total is their sum. For example, 40 and
            // 60 give 100.
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice) ;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice) ;
            
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice, c);
            
            c = new Counter(CounterType.BigColorPrints);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.4.0", printerDevice) ;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice) ;
            // Color is derived as Total minus Mono. For example, Total 1000 and Mono 700 give
            // Color 300.
            c.Color = c.Total - c.Mono;
            Statistic.AddCounter(printerDevice, c);
            
            c = new Counter(CounterType.LargeBothAdfPrints);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.3.0", printerDevice) ;
            Statistic.AddCounter(printerDevice, c);

            //General Color
            SetGeneralColorCounters();
        }

        public override void LoadSuppliesList()
        {
            // Rows 1 to 5 are always queried, and each one adds a supply even if the device has
            // fewer supplies.
            for (int i = 1; i <= 5; i++)
            {
                Supply s = new Supply();
                s.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + i, printerDevice);
                // OidDescriptionInitial is inherited. The same OID plus the row number serves both
                // as the control ID and as the source of the description.
                s.ClientControlID = OidDescriptionInitial + i;
                s.ColorantValue =
                    SnmpHelper.GetResponse(".1.3.6.1.2.1.43.12.1.1.4.1." + i, printerDevice).ToString();
                s.Description = SnmpHelper.GetResponse(OidDescriptionInitial + i, printerDevice).ToString();

                // The remaining value comes from the vendor table, not the standard supplies
                // table. It is treated as a percentage in the Level formula below.
                s.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5." + i, printerDevice);
                s.PartNumber = string.Empty;
                s.MaxCapacity = GetMaxCapacityByIndex(s);

                // Level is computed as remaining percentage times capacity over 100. For example,
                // 40 with a capacity of 2000 gives 800.
                s.Level = s.StatusRemain * s.MaxCapacity / 100;
                s.SerialNumber = string.Empty;
                // The raw integer from the device is cast straight to SupplyType, so the enum
                // values must match the numbers the device sends.
                s.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1." + i, printerDevice);
                s.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1." + i, printerDevice);
                Statistic.AddSupply(printerDevice, s);
            }
        }
        
         /// <summary>
         /// Every LargeBlackOnly counter reached by the outer loop gets, from each BigColorPrints,
         /// LargeMono and LargeBothAdfPrints counter, its Mono added to its own Mono and its Color
         /// added to its own Color. For example, LargeMono (Mono 60, Color 40) and BigColorPrints
         /// (Mono 700, Color 300) add 760 to Mono and 340 to Color. Total is left as read.
         /// </summary>
         private void SetGeneralColorCounters()
        {
            for (int i = 0; i < printerDevice.CountersList.Count - 1; i++)
            {
                for(int j = 0; j < printerDevice.CountersList.Count; j++)
                {
                    if(printerDevice.CountersList[i].Type == CounterType.LargeBlackOnly)
                    {
                        if (printerDevice.CountersList[j].Type == CounterType.BigColorPrints)
                        {
                            printerDevice.CountersList[i].Mono += printerDevice.CountersList[j].Mono;
                            printerDevice.CountersList[i].Color += printerDevice.CountersList[j].Color;
                        }

                        if (printerDevice.CountersList[j].Type == CounterType.LargeMono)
                        {
                           printerDevice.CountersList[i].Mono += printerDevice.CountersList[j].Mono;
                           printerDevice.CountersList[i].Color += printerDevice.CountersList[j].Color;
                        }
                        
                        if (printerDevice.CountersList[j].Type == CounterType.LargeBothAdfPrints)
                        {
                            printerDevice.CountersList[i].Mono += printerDevice.CountersList[j].Mono;
                            printerDevice.CountersList[i].Color += printerDevice.CountersList[j].Color;
                        }
                    }                    
                }
            }
        }
        
        /// <summary>
        /// Colorant indexes 4 and below map to 2000, and any other value maps to -2. That -2 then
        /// scales Level in LoadSuppliesList.
        /// </summary>
        public int GetMaxCapacityByIndex(Supply s)
        {
            if (s.ColorantIndex < 4) return  2000;
            else if(s.ColorantIndex == 4) return 2000;
            return -2;
        }     
    }
}

/*
 * Builds on the base Xerox supply loading and adjusts each supply in two ways. Each toner's
 * maximum capacity is re-read from a fixed row of the capacity column chosen by its colorant, and
 * marker supplies get a colorant name taken from their description. Counter loading defers to the
 * base and then clears Mono and Color on every Monolocked counter.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// XEROX PHASER 6510
    /// </summary>
    public class XeroxPhaser6510 : XeroxStatistics
    {
        #region Constructors
        
        public XeroxPhaser6510(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion

        #region Methods
        /// <summary>
        /// The base loader must run first, since this loop only adjusts supplies already in
        /// printerDevice.SuppliesList.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in this.printerDevice.SuppliesList)
            {
                // Toner rows are picked by color: black, yellow, magenta and cyan read capacity
                // rows 1, 2, 3 and 4, whatever the supply's own row index is.
                if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower() == "black")
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", this.printerDevice);
                }

                if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower() == "yellow")
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", this.printerDevice);
                }

                if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower() == "magenta")
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", this.printerDevice);
                }

                if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower() == "cyan")
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", this.printerDevice);
                }
                
                // The checks are not exclusive, so a later match overwrites an earlier one: a
                // description naming both black and cyan ends as Cyan. With no match,
                // ColorantValue keeps the value set by the base loader.
                if(supply.Type == SupplyType.MarkerSupply)
                { 
                    if(supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("black") || supply.Description.ToLower().Contains("preto"))
                    { 
                        supply.ColorantValue = "Black";
                    }
                       
                    if(supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("yellow") || supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "Yellow"; 
                    }       
                        
                    if(supply.Description.ToLower().Contains("magenta"))
                    {
                        supply.ColorantValue = "Magenta";    
                    }
                        
                    if(supply.Description.ToLower().Contains("cian") || supply.Description.ToLower().Contains("cyan") || supply.Description.ToLower().Contains("ciano")) 
                    {
                        supply.ColorantValue = "Cyan"; 
                    }                           
                }
            }
        }

        public override void LoadCountersList()
        {
                base.LoadCountersList();

                foreach (var counter in this.printerDevice.CountersList)
                {
                    if (counter.Type == CounterType.Monolocked)
                    {
                        // Only Mono and Color are cleared, on every Monolocked counter; Total is
                        // left as the base loader set it.
                        counter.Mono = counter.Color = 0;
                    }
                }
        }
        #endregion
    }
}

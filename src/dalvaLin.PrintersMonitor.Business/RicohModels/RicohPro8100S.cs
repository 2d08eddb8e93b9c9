/*
 * Reports a Ricoh model that has two black toner cartridges. Counters come from the base class
 * unchanged. Supplies are rebuilt from scratch as exactly two toner entries. Each entry reads its
 * name and remaining value from the vendor supply table, at row 1 or row 2. Each is tagged with a
 * " K1" or " K2" suffix so the two cartridges can be told apart.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohPro8100S : RicohStatistics
    {
        public RicohPro8100S(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }    
        
        /// <summary>
        /// This adds nothing to the base counter loading.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
        
        public override void LoadSuppliesList()
        {            
            //Black Toner
            printerDevice.SuppliesList = new List<Supply>();
            Supply sBlack = new Supply(SupplyType.Toner);
            sBlack.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3.1", printerDevice).ToString();
            sBlack.Description += " K1";
            // There is no try/catch, so a response that Convert.ToInt32 cannot convert throws out
            // of this method.
            sBlack.StatusRemain = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", printerDevice));
            // A MaxCapacity of -2 is used together with Level set straight to StatusRemain, so
            // Level holds the remaining value as reported, not a computed amount.
            sBlack.MaxCapacity = -2;
            sBlack.ColorantValue = "Black";
            sBlack.Level = sBlack.StatusRemain;
            Statistic.AddSupply(printerDevice, sBlack);
            
            Supply secondBlackToner = new Supply(SupplyType.Toner);
            secondBlackToner.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3.2", printerDevice).ToString();
            secondBlackToner.Description += " K2";
            secondBlackToner.StatusRemain = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2", printerDevice));
            secondBlackToner.MaxCapacity = -2;
            secondBlackToner.ColorantValue = "Black";
            secondBlackToner.Level = secondBlackToner.StatusRemain;
            Statistic.AddSupply(printerDevice, secondBlackToner);

        }
    }
}

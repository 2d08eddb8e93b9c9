/*
 * Loads supplies and counters for another multifunction model over SNMP. LoadSuppliesList rebuilds
 * the device's supply list from the supply description column: for each index it reads type,
 * colorant index, capacity and level, and computes status before adding the supply. A second pass
 * then adjusts some supplies. LoadCountersList reuses the base counters and clears the mono part
 * of the page totals.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre5230 : XeroxStatistics
    {
        public XeroxWorkCentre5230(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Maps the colorant index straight to a lower-case name without reading any colorant
        /// table; any index outside 1 to 4 gives "NoApply".
        /// </summary>
        private string GetColor(Supply supply)
        {
            switch (supply.ColorantIndex)
            {
                case 1:
                    return "black";
                case 2:
                    return "yellow";
                case 3:
                    return "magenta";
                case 4:
                    return "cyan";
                default:
                    return "NoApply";
            }
        }

        public override void LoadSuppliesList()
        {
            // The new list drops supplies from any earlier load before the walk starts.
            this.printerDevice.SuppliesList = new List<Supply>();

            string strOID = ".1.3.6.1.2.1.43.11.1.1.6.1";

            while (true)
            {
                #region SupplyInfo

                Supply objSupply = new Supply();

                // There is no try/catch in this loop, so an exception from any SNMP read or from
                // the index parse leaves the method.
                objSupply.Description = SnmpHelper.GetNextResponse(ref strOID, this.printerDevice).ToString();

                if (!strOID.Contains("1.3.6.1.2.1.43.11.1.1.6.1."))//if final description OID, break
                    break;

                int indexOID = Convert.ToInt32(strOID.Substring(strOID.LastIndexOf(".") + 1));

                objSupply.ClientControlID = indexOID.ToString();
                objSupply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1." + indexOID.ToString(), this.printerDevice);
                objSupply.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + indexOID.ToString(), this.printerDevice);
                objSupply.ColorantValue = GetColor(objSupply);
                objSupply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1." + indexOID.ToString(), this.printerDevice);
                objSupply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + indexOID.ToString(), this.printerDevice);

                // Status is computed before the second pass, so the -2 capacity set there for
                // Reserve1 supplies does not affect it.
                objSupply.CalcStatusSupply();

                #endregion

                Statistic.AddSupply(this.printerDevice, objSupply);
            }

            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Reserve1)//Waste Toner Cartridge
                    supply.MaxCapacity = -2;
                else if (supply.Type == SupplyType.MaintenanceKit)
                    supply.Type = SupplyType.TransferBelt;
            }
        }


        /// <summary>
        /// Name: LoadCountersList
        /// Description: Based on inherited method, this method load the specific counters list.
        /// </summary>
        public override void LoadCountersList()
        {
            // Every TotalPages counter gets Mono 0; this loop leaves Total and Color unchanged.
            base.LoadCountersList();
            foreach (Counter ctr in this.printerDevice.CountersList)
            {
                if (ctr.Type == CounterType.TotalPages)
                    ctr.Mono = 0;//in an single/color device
            }
        }
    }
}

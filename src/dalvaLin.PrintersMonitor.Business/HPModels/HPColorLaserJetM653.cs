/*
 * Describes a color laser model that delegates both supplies and counters to HPFutureSmartDefault
 * and sets fixed capability flags on the shared PrinterDevice. LoadSuppliesList lets that engine
 * fill SuppliesList, then maps three Portuguese-named supply types onto English-named ones. Other
 * types are left as they are.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetM653 : HPStatistics
    {
        public HPColorLaserJetM653(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capabilities are fixed for this model rather than queried: it is not a copier, fax or
        /// scanner, but it prints in color and duplex.
        /// </summary>
        public override void GetIsCopier()
        {
            this._printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            this._printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            this._printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this._printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this._printerDevice.IsScan = false;
        }
        public override void LoadSuppliesList()
        {
            new HPFutureSmartDefault(this._printerDevice).LoadSuppliesList();
            // The loop walks the list the engine call just filled, so it must follow that call. No
            // target type is the source of a later check, so one pass with independent checks is
            // enough.
            foreach (Supply supply in this._printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.KitManutenção)
                {
                    supply.Type = SupplyType.MaintenanceKit;
                }
                if (supply.Type == SupplyType.KitFusor)
                {
                    supply.Type = SupplyType.FuserKit;
                }

                if (supply.Type == SupplyType.KitRoloAlimentação)
                {
                    supply.Type = SupplyType.Feeder;
                }
            }
        }
        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(this._printerDevice).LoadCountersList();
        }


    }
}

/*
 * Describes another HP color multifunction model with fixed capability flags. Counters come from
 * the default HP loader, with its duplex counter replaced by HPDuplexEngine's. Supplies come from
 * the FutureSmart loader, with some supply types remapped. Both load methods work on the lists
 * held by printerDevice, so the remapping and removal only see what the earlier loader put there.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetMFPM680 : HPStatistics
    {
        public HPColorLaserJetMFPM680(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            // Supplies come from HPFutureSmartDefault rather than base.LoadSuppliesList, so
            // nothing the base class would add is used here.
            HPFutureSmartDefault smartDefault = new(printerDevice);
            smartDefault.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // No target type in these checks is also a source type, so each supply is remapped
                // at most once per pass.
                if (supply.Type == SupplyType.TransferKit)
                {
                    supply.Type = SupplyType.OtherResource;
                }

                if (supply.Type == SupplyType.Fuser)
                {
                    supply.Type = SupplyType.OtherMaintenance;
                }

                if (supply.Type == SupplyType.WasteInk)
                {
                    supply.Type = SupplyType.WasteContainer;
                }

                if (supply.Type == SupplyType.Shield)
                {
                    supply.Type = SupplyType.OtherDeveloper;
                }
            }
        }

        public override void LoadCountersList()
        {
            HPDefaultModel hPDefaultModel = new(printerDevice);
            hPDefaultModel.LoadCountersList();

            // The ToList snapshot allows removing from CountersList while looping. Only the first
            // DuplexSide counter is removed before HPDuplexEngine adds its counters.
            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.DuplexSide))
                {
                    printerDevice.CountersList.Remove(counter);
                    break;
                }
            }

            HPDuplexEngine duplexEngine = new(printerDevice);
            duplexEngine.LoadCountersList();
        }
    }
}

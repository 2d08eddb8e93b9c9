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
    /// <summary>
    /// Capabilities are fixed to true for this model; supplies and counters come from the shared
    /// engines with some types remapped.
    /// </summary>
    public class HPColorLaserJetMFPM680 : HPStatistics
    {
        public HPColorLaserJetMFPM680(PrinterDevice printerDevice)
        {
            this.bx = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.bx.Manufacturer}, {this.bx.Model}, {this.bx.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            bx.IsCopier = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            HPFutureSmartDefault smartDefault = new(bx);
            // Uses the FutureSmart supplies reader, not the base class, before remapping types.
            smartDefault.LoadSuppliesList();

            // The remaps are independent, so each supply's type changes at most once.
            foreach (Supply supply in bx.SuppliesList)
            {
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
            HPDefaultModel hPDefaultModel = new(bx);
            hPDefaultModel.LoadCountersList();

            // Drops only the first DuplexSide counter from the default model so the duplex engine
            // below supplies it instead.
            foreach (Counter counter in bx.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.DuplexSide))
                {
                    bx.CountersList.Remove(counter);
                    break;
                }
            }

            HPDuplexEngine duplexEngine = new(bx);
            duplexEngine.LoadCountersList();
        }
    }
}

/*
 * Adapts the shared HP base to one monochrome HP multifunction model. The base loads the supplies,
 * and this class retypes them and gives them part numbers read from fixed Printer MIB supply
 * description entries. Counters are delegated entirely to the FutureSmart engine, and the
 * capability flags are constants.
 */
using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers; 

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetMFPE62565 : HPStatistics
    {
        public HPLaserJetMFPE62565(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        /// <summary>
        /// The type checks run in sequence on the same supply, so a supply retyped by an earlier
        /// branch is tested again by the later ones. An Other supply becomes CollectionUnit and
        /// gets a part number only when its description contains 'kit'.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in Device.SuppliesList)
            {
                if (supply.Type == SupplyType.TonerBlack)
                {
                    supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.1");
                }

                if (supply.Type == SupplyType.EndOfLifeCartridge)
                {
                    supply.Type = SupplyType.TransferandFuserKit;
                }

                if (supply.Type == SupplyType.Other)
                {
                    supply.Type = SupplyType.CollectionUnit;

                    if (supply.Description.ToLower().Contains("kit"))
                    {
                        supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.3");
                    }

                }

                if (supply.Type == SupplyType.Staples)
                {
                    // Staples take their part number from supply entry 5 and a MaxCapacity of -2.
                    // Their remaining value is read from the Printer MIB level entry with the same
                    // index.
                    supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.5");
                    supply.MaxCapacity = -2;
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", Device);
                }
            }
        }

        public override void LoadCountersList()
        {
            HPFutureSmartDefault hPFutureSmartDefault = new(Device);
            hPFutureSmartDefault.LoadCountersList();
        }

        /// <summary>
        /// Returns the last space-separated word of the SNMP response, trimmed. For example, a
        /// response of 'Cartridge ABC X1' yields 'X1', and a response with no spaces is returned
        /// whole.
        /// </summary>
        private string GetPartNumber(string oid)
        {
            string[] splitted = SnmpHelper.GetResponse(oid, Device).ToString().Split(' ');
            return splitted[splitted.Length - 1].Trim();
        }

        public override void GetIsCopier()
        {
            Device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            Device.IsFax = true;
        }

        public override void GetIsColor()
        {
            Device.IsColor = false;
        }

        public override void GetIsScan()
        {
            Device.IsScan = true;
        }
    }
}

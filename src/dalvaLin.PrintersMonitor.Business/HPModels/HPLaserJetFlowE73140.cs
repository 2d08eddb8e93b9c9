/*
 * Reads model-specific data for one HP device over SNMP. Every capability flag except color is
 * fixed to true. The firmware string is built from the raw SNMP strings. After the base supply
 * loader runs, supply types are remapped, part numbers are rederived from descriptions where
 * applicable, and three more supplies are read from fixed rows of the Printer MIB supply table.
 * Counters are the default HP set followed by the duplex engine's.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetFlowE73140 : HPStatistics
    {
        public HPLaserJetFlowE73140(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            // These flags are constants; none of the capability methods queries the device.
            base.printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            base.printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            base.printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            base.printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            base.printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Unlike the sibling models, this does not pass the values through HexToString.
                // Each raw SNMP string loses its first two characters and the two are joined by
                // "¬". Any exception returns an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", base.printerDevice).ToString().Remove(0, 2) + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", base.printerDevice).ToString().Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in base.printerDevice.SuppliesList)
            {
                // The type remapping happens first within the same iteration, so the part-number
                // test below sees the new type.
                if (supply.Type == SupplyType.Part)
                {
                    supply.Type = SupplyType.Drum;
                }
                else if (supply.Type == SupplyType.ResidualBin)
                {
                    supply.Type = SupplyType.CollectionBox;
                }
                else if (supply.Type == SupplyType.Unspecified)
                {
                    // An Unspecified supply becomes PaperRoller only if its description contains
                    // "roletes". Every other Unspecified supply becomes NaoEspecificado.
                    if (supply.Description.ToLower().Contains("roletes"))
                    {
                        supply.Type = SupplyType.PaperRoller;
                    }
                    else
                    {
                        supply.Type = SupplyType.NaoEspecificado;
                    }
                }
                else if (supply.Type == SupplyType.Toner && supply.Description.ToLower().Contains("tambor preto"))
                {
                    // Toner whose description contains "tambor preto" only gets its colorant set;
                    // its type stays Toner.
                    supply.ColorantValue = "Black";
                }

                // Collection boxes, paper rollers and any description containing "none" keep the
                // part number from the base loader. Every other supply's part number is rederived
                // from its description.
                if (supply.Type != SupplyType.CollectionBox && 
                    supply.Type != SupplyType.PaperRoller && 
                    !supply.Description.ToLower().Contains("none"))
                {
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }                
            }

            // The three extra supplies come from rows 12, 13 and 14 of the Printer MIB supply
            // table, using the description and level columns. They are added after the loop, so
            // the type remapping above does not apply to them.
            var supply1 = new Supply(SupplyType.NaoEspecificado);
            supply1.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.12", base.printerDevice).ToString();
            // Only this first extra supply gets a part number.
            supply1.PartNumber = GetPartNumberFromDescription(supply1.Description);
            // Level and StatusRemain are both set from one SNMP reading.
            supply1.Level = supply1.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.12", base.printerDevice);
            supply1.MaxCapacity = -2;
            supply1.ColorantValue = "NoApply";

            Statistic.AddSupply(base.printerDevice, supply1);

            var supply2 = new Supply(SupplyType.NaoEspecificado);
            supply2.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.13", base.printerDevice).ToString();
            supply2.Level = supply2.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.13", base.printerDevice);
            supply2.MaxCapacity = -2;
            supply2.ColorantValue = "NoApply";

            Statistic.AddSupply(base.printerDevice, supply2);

            var supply3 = new Supply(SupplyType.NaoEspecificado);
            supply3.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", base.printerDevice).ToString();
            supply3.Level = supply3.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", base.printerDevice);
            supply3.MaxCapacity = -2;
            // This entry's colorant is "None", while the other two extra supplies use "NoApply".
            supply3.ColorantValue = "None";

            Statistic.AddSupply(base.printerDevice, supply3);
        }

        public override void LoadCountersList()
        {
            // This model adds no counters of its own. The default loader runs first and the duplex
            // engine after it.
            new HPDefaultModel(printerDevice).LoadCountersList();
            new HPDuplexEngine(printerDevice).LoadCountersList();
        }
    }
}

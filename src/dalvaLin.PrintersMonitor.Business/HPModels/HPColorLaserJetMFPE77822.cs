/*
 * Adapts the generic HP reading to one colour MFP: its five capability overrides all set true, and
 * firmware text is read from an HP OID. Supplies are post-processed after the base load. Part
 * numbers come from each description, Opc entries get a colorant from Portuguese or English colour
 * words, and several supplies are retyped from their description text. Counters are built in a
 * fixed sequence: the default model runs, five HP counters are added, the first DuplexSheets
 * counter is dropped, and the duplex engine adds its own.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetMFPE77822 : HPStatistics
    {
        public HPColorLaserJetMFPE77822(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // The converted response loses its first two characters. Any exception, including
                // one from Remove on text shorter than two characters, gives an empty version
                // instead.
                return this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", this.printerDevice)).Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                // The part number is set before the type remapping below. The Fuser test therefore
                // uses the type from the base load, and a supply retyped later still keeps a part
                // number taken from its description.
                if (!supply.Type.Equals(SupplyType.Fuser))
                {
                    supply.PartNumber = this.GetPartNumber(supply);
                }

                // Mapping for colorValue
                if (supply.Type.Equals(SupplyType.Opc) && (supply.Description.ToLower().Contains("preto") || supply.Description.ToLower().Contains("black")))
                {
                    supply.ColorantValue = "Black";
                }
                if (supply.Type.Equals(SupplyType.Opc) && (supply.Description.ToLower().Contains("ciano") || supply.Description.ToLower().Contains("cyan")))
                {
                    supply.ColorantValue = "Cyan";
                }
                if (supply.Type.Equals(SupplyType.Opc) && supply.Description.ToLower().Contains("magenta"))
                {
                    supply.ColorantValue = "Magenta";
                }
                if (supply.Type.Equals(SupplyType.Opc) && (supply.Description.ToLower().Contains("amarelo") || supply.Description.ToLower().Contains("yellow")))
                {
                    supply.ColorantValue = "Yellow";
                }

                // Supply Mapping
                if (supply.Description.ToLower().Contains("correia transf"))
                {
                    supply.Type = SupplyType.TransferBelt;
                }
                if (supply.Description.ToLower().Contains("transferir roletes"))
                {
                    supply.Type = SupplyType.TransferRollers;
                }
                if (supply.Description.ToLower().Contains("unidade de coleta de toner"))
                {
                    supply.Type = SupplyType.CollectionUnit;
                }
                if (supply.Description.ToLower().Contains("rolete coletor") || supply.Description.ToLower().Contains("rolete separador"))
                {
                    supply.Type = SupplyType.Rollers;
                }
            }
        }

        public override void LoadCountersList()
        {
            new HPDefaultModel(this.printerDevice).LoadCountersList();

            // Tamanho Pequeno
            Counter small = new Counter(CounterType.Small)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", this.printerDevice),
            };
            Statistic.AddCounter(this.printerDevice, small);

            // Edge to Edge
            Counter edgeToEdge = new Counter(CounterType.BorderLess)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.258.0", this.printerDevice)
            };
            Statistic.AddCounter(this.printerDevice, edgeToEdge);

            // Color Counters
            Counter colorCounter = new Counter(CounterType.Color)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.11.0", this.printerDevice)
            };
            Statistic.AddCounter(this.printerDevice, colorCounter);

            // Monochrome Counters
            Counter monoCounter = new Counter(CounterType.Mono)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", this.printerDevice)
            };
            Statistic.AddCounter(this.printerDevice, monoCounter);

            // MonoJobsPrinted
            Counter monoJobsPrinted = new Counter(CounterType.MonoJobsPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", this.printerDevice)
            };
            Statistic.AddCounter(this.printerDevice, monoJobsPrinted);

            // DuplexSheets Rimove for avoiding doubling of tne values (HP EngineJobCounterRimove)
            foreach (Counter cont in this.printerDevice.CountersList.ToList())
            {
                if (cont.Type.Equals(CounterType.DuplexSheets))
                {
                    this.printerDevice.CountersList.Remove(cont);
                    break;
                }
            }

            new HPDuplexEngine(this.printerDevice).LoadCountersList();
        }

        private string GetPartNumber(Supply supply)
        {
            // Takes the text from the first case-insensitive "hp" and drops three characters: the
            // "hp" and the one after it. For example, "Toner preto HP 659A" gives "HP 659A", then
            // "659A". Without "hp" the index is -1, Substring throws, and the catch returns empty.
            // A remainder containing "none" also gives empty.
            try
            {
                string description = supply.Description;

                int startIndex = description.ToLower().IndexOf("hp");
                int length = description.Length - startIndex;

                description = description.Substring(startIndex, length);

                if (description.ToLower().Contains("hp"))
                {
                    description = description.Substring(3);
                }

                if (description.ToLower().Contains("none"))
                {
                    return string.Empty;
                }

                return description;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}

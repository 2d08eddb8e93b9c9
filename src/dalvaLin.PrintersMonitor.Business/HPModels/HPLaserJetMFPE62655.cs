/*
 * Adapts the shared HP base to a monochrome HP multifunction model whose supply descriptions may
 * come in several languages. The constructor stores the device that every other method reads and
 * updates. The base loads the supplies, which are then retyped by matching lowercased description
 * phrases and given part numbers parsed from the description. Counters start from the default HP
 * engine, and the mono counter's Mono is copied from its Total. Six per-function counters are then
 * read with Mono equal to Total, and each is read again from a fallback OID when its first reading
 * is exactly zero.
 */
using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetMFPE62655 : HPStatistics
    {
        public HPLaserJetMFPE62655(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags in this class are constants for this model and are not device
        /// reads.
        /// </summary>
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

        public override void GetIsDuplex()
        {
            Device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            Device.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // The two firmware fields are hex-decoded, the first two characters of each are
                // dropped, and the fields are joined with '¬'. Any exception, such as a field
                // shorter than two characters, returns an empty string.
                return $"{HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", Device)).Remove(0, 2)}¬{HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", Device)).Remove(0, 2)}";
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // ForEach runs over a ToList copy while it edits the original supply objects. The
            // three phrase groups are checked independently, so a description that matches more
            // than one group ends with the type of the last match.
            Device.SuppliesList.ToList().ForEach(supply =>
            {
                // Each phrase is the maintenance-kit wording in a different language, so
                // supporting another language means adding another Contains test here.
                if (supply.Description.ToLower().Contains("kit de manuten") || supply.Description.ToLower().Contains("kit de mantenimiento") ||
                    supply.Description.ToLower().Contains("kit de maintenance") || supply.Description.ToLower().Contains("maintenance kit") ||
                    supply.Description.ToLower().Contains("onderhoudskit") || supply.Description.ToLower().Contains("zestaw do konserwacji") ||
                    supply.Description.ToLower().Contains("kit di manutenzione") || supply.Description.ToLower().Contains("kit de manteniment"))
                {
                    supply.Type = SupplyType.TransferandFuserKit;
                }
                if (supply.Description.ToLower().Contains("kit aliment") || supply.Description.ToLower().Contains("kit do alimentador") ||
                    supply.Description.ToLower().Contains("kit d'alimentation") || supply.Description.ToLower().Contains("feeder kit") ||
                    supply.Description.ToLower().Contains("zestaw podajnika") || supply.Description.ToLower().Contains("kit alimentatore"))
                {
                    supply.Type = SupplyType.CollectionUnit;
                    // The next lines overwrite this SNMP part number with the text after 'hp' in
                    // the description. Example: 'Feeder kit HP X1' gives index 11, and the trimmed
                    // rest is 'X1'.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", Device).ToString();
                    // If the description has no "hp", the part number is empty.
                    int hpIndex = supply.Description.ToLower().IndexOf("hp");
                    supply.PartNumber = hpIndex < 0 ? string.Empty : supply.Description.Substring(hpIndex + 2).Trim();
                }
                // These are clean-roller phrases in several languages. Such supplies are typed as
                // CollectionUnit, the same as feeder kits, but their part number is left
                // unchanged.
                if (supply.Description.ToLower().Contains("limpar cilindros do alim.") || supply.Description.ToLower().Contains("limpiar rodillos") ||
                    supply.Description.ToLower().Contains("rouleaux propres") || supply.Description.ToLower().Contains("clean rollers") ||
                    supply.Description.ToLower().Contains("schone rollen") || supply.Description.ToLower().Contains("czyste rolki") ||
                    supply.Description.ToLower().Contains("rulli puliti") || supply.Description.ToLower().Contains("netejar rodets"))
                {
                    supply.Type = SupplyType.CollectionUnit;
                }

                // Both the type and the colorant text must be black, and ColorantValue is compared
                // lowercased against 'black'.
                if (supply.Type == SupplyType.TonerBlack && supply.ColorantValue.ToLower().Equals("black"))
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);

                    // When the last word contains a parenthesis, the part number becomes the text
                    // after the first '(' in the whole description, with every ')' removed.
                    // Example: 'Black Cartridge (X1)' gives the last word '(X1)', then 'X1)', and
                    // finally 'X1'.
                    if (supply.PartNumber.ToLower().Contains("("))
                    {
                        supply.PartNumber = supply.Description.Substring(supply.Description.IndexOf("(") + 1).Replace(")", "").Trim();
                    }

                }
            });
        }

        public override void LoadCountersList()
        {
            HPDefaultModel hpDefaultModel = new(Device);
            hpDefaultModel.LoadCountersList();

            // Only the first MonoUm counter is changed, and its Mono is set to its Total. If no
            // such counter exists, nothing changes.
            foreach (var counter in Device.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.MonoUm))
                {
                    counter.Mono = counter.Total;
                    break;
                }
            }

            // Each function reads Total from the .38.1.N OID, copies it into Mono and adds the
            // counter. A total of exactly zero triggers a second counter of the same type, built
            // from the .4.1.8.5.1.N OID and added after the first one. A negative reading does not
            // trigger the fallback.
            Counter copier = new(CounterType.Copier)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", Device),
            };
            copier.Mono = copier.Total;
            Statistic.AddCounter(Device, copier);
            if (copier.Total == 0)
            {
                copier = new(CounterType.Copier)
                {
                    Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", Device),
                };
                copier.Mono = copier.Total;
                Statistic.AddCounter(Device, copier);
            }

            // Printer, Fax, Copier_Prints, Scanner and Total_Prints follow the same pattern with
            // the suffixes 3, 10, 25, 26 and 101.
            Counter printer = new(CounterType.Printer)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", Device)
            };
            printer.Mono = printer.Total;
            Statistic.AddCounter(Device, printer);
            if (printer.Total == 0)
            {
                printer = new(CounterType.Printer)
                {
                    Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", Device)
                };
                printer.Mono = printer.Total;
                Statistic.AddCounter(Device, printer);
            }

            Counter fax = new(CounterType.Fax)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0 ", Device)
            };
            fax.Mono = fax.Total;
            Statistic.AddCounter(Device, fax);
            if (fax.Total == 0)
            {
                fax = new(CounterType.Fax)
                {
                    Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", Device)
                };
                fax.Mono = fax.Total;
                Statistic.AddCounter(Device, fax);
            }

            Counter copier_prints = new(CounterType.Copier_Prints)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", Device)
            };
            copier_prints.Mono = copier_prints.Total;
            Statistic.AddCounter(Device, copier_prints);
            if (copier_prints.Total == 0)
            {
                copier_prints = new(CounterType.Copier_Prints)
                {
                    Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", Device)
                };
                copier_prints.Mono = copier_prints.Total;
                Statistic.AddCounter(Device, copier_prints);
            }

            Counter scanner = new(CounterType.Scanner)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", Device)
            };
            scanner.Mono = scanner.Total;
            Statistic.AddCounter(Device, scanner);
            if (scanner.Total == 0)
            {
                scanner = new(CounterType.Scanner)
                {
                    Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", Device)
                };
                scanner.Mono = scanner.Total;
                Statistic.AddCounter(Device, scanner);
            }

            Counter total_prints = new(CounterType.Total_Prints)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", Device)
            };
            total_prints.Mono = total_prints.Total;
            Statistic.AddCounter(Device, total_prints);
            if (total_prints.Total == 0)
            {
                total_prints = new(CounterType.Total_Prints)
                {
                    Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", Device)
                };
                total_prints.Mono = total_prints.Total;
                Statistic.AddCounter(Device, total_prints);
            }
        }

        /// <summary>
        /// Returns the last space-separated word of the description, trimmed. Example: in 'Toner
        /// X1' the last space is at index 5, so Remove(0, 5) leaves ' X1', which is trimmed to
        /// 'X1'. With no space, LastIndexOf gives -1, Remove throws and an empty string is
        /// returned, and a null description also ends in that catch.
        /// </summary>
        private string GetPartnumberFromDescription(string description)
        {
            try
            {
                int length = description.LastIndexOf(" ");
                return description.Remove(0, length).TrimStart().TrimEnd();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}

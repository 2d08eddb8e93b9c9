/*
 * Builds the monitoring record for one colour multifunction model, read over SNMP. The constructor
 * stores the PrinterDevice that every other method reads and writes. The capability methods set
 * fixed flags without querying the device, and counters are handed to a shared FutureSmart engine.
 * Supplies are first loaded by the HPStatistics base and then extended and corrected here.
 * LoadSuppliesList appends three tray-roller supplies, then walks SuppliesList to assign colorant
 * names, fetch part numbers by table row and re-type entries whose base type does not fit this
 * model.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Model-specific statistics bound to a single PrinterDevice for the instance's life; it keeps
    /// no other state of its own.
    /// </summary>
    public class HPColorLaserJetMFPE77825 : HPStatistics
    {
        /// <summary>
        /// PrinterDevice is assigned before the log call because the debug line reads its
        /// manufacturer, model and resolved address, so the device passed in must be non-null.
        /// </summary>
        public HPColorLaserJetMFPE77825(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// All five capability flags are set to true unconditionally for this model; none of these
        /// overrides contacts the printer, so the result never depends on device replies.
        /// </summary>
        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.PrinterDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            this.PrinterDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.PrinterDevice.IsScan = true;
        }

        /// <summary>
        /// Counter loading is delegated to the HPFutureSmartDefault engine with the same
        /// PrinterDevice, so its counters land on this device; nothing model-specific is added
        /// here.
        /// </summary>
        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(this.PrinterDevice)
                .LoadCountersList();
        }

        /// <summary>
        /// The loop below branches on Description, Type and ColorantValue, so it depends on
        /// base.LoadSuppliesList having filled SuppliesList with those values first.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            var supplyYellowDuplex = new dalvaLin.Monitor.Business.Supplies.Supply();

            // Rows 23, 24 and 25 each yield one supply. The description column (.6) becomes
            // Description and the level column (.9) is read as Int32 into StatusRemain.
            // MaxCapacity and Level get the fixed values -2 and -3 instead of device readings.
            supplyYellowDuplex.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", this.PrinterDevice).ToString();
            supplyYellowDuplex.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", this.PrinterDevice);
            supplyYellowDuplex.MaxCapacity = -2;
            supplyYellowDuplex.Level = -3;
            supplyYellowDuplex.Type = dalvaLin.Monitor.Business.Supplies.SupplyType.TRANSFER_ROLLER;
            Statistic.AddSupply(this.PrinterDevice, supplyYellowDuplex);

            var supplyMagentaDuplex = new dalvaLin.Monitor.Business.Supplies.Supply();

            supplyMagentaDuplex.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", this.PrinterDevice).ToString();
            supplyMagentaDuplex.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.24", this.PrinterDevice);
            supplyMagentaDuplex.MaxCapacity = -2;
            supplyMagentaDuplex.Level = -3;
            supplyMagentaDuplex.Type = dalvaLin.Monitor.Business.Supplies.SupplyType.TRANSFER_ROLLER;
            Statistic.AddSupply(this.PrinterDevice, supplyMagentaDuplex);

            var supplyCyanDuplex = new dalvaLin.Monitor.Business.Supplies.Supply();

            supplyCyanDuplex.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", this.PrinterDevice).ToString();
            supplyCyanDuplex.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", this.PrinterDevice);
            supplyCyanDuplex.MaxCapacity = -2;
            supplyCyanDuplex.Level = -3;
            supplyCyanDuplex.Type = dalvaLin.Monitor.Business.Supplies.SupplyType.TRANSFER_ROLLER;
            Statistic.AddSupply(this.PrinterDevice, supplyCyanDuplex);

            // Each supply goes through a chain of independent if blocks, not else-ifs, so one
            // entry can match several blocks and later blocks see a Type already changed by
            // earlier ones. For example, a BLANK_COVERING re-typed to STAPLER_UNIT can no longer
            // match the later "coletor", "separa" or "adf" tests.
            foreach (var supply in this.PrinterDevice.SuppliesList)
            {
                // COLORANT VALUE
                if (supply.Type == SupplyType.TONER)
                {
                    // Matching is on the lower-cased description, and each test overwrites the
                    // previous one, so the last matching colour wins: a description containing
                    // both "black" and "yellow" ends up as "Yellow".
                    if (supply.Description.ToLower().Contains("preto") || supply.Description.ToLower().Contains("black"))
                    {
                        supply.ColorantValue = "Black";
                    }
                    if (supply.Description.ToLower().Contains("ciano") || supply.Description.ToLower().Contains("cyan"))
                    {
                        supply.ColorantValue = "Cyan";
                    }
                    if (supply.Description.ToLower().Contains("magenta"))
                    {
                        supply.ColorantValue = "Magenta";
                    }
                    if (supply.Description.ToLower().Contains("amarelo") || supply.Description.ToLower().Contains("yellow"))
                    {
                        supply.ColorantValue = "Yellow";
                    }
                }

                // PART NUMBER
                if (supply.Type == SupplyType.DRUM_UNIT)
                {
                    // The part number comes from a separate description row chosen by kind and
                    // colour. Drums use rows 1 to 4, toners 5 to 8 and developers 9 to 12, each in
                    // black, cyan, magenta, yellow order. The comparison lower-cases
                    // ColorantValue, so the capitalised values set above still match.
                    if (supply.ColorantValue.ToLower() == "black")
                    {
                        string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.PrinterDevice).ToString();
                        supply.PartNumber = CleanPartNumber(supplyOid);
                    }
                    if (supply.ColorantValue.ToLower() == "cyan")
                    {
                        string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.PrinterDevice).ToString();
                        supply.PartNumber = CleanPartNumber(supplyOid);
                    }
                    if (supply.ColorantValue.ToLower() == "magenta")
                    {
                        string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", this.PrinterDevice).ToString();
                        supply.PartNumber = CleanPartNumber(supplyOid);
                    }
                    if (supply.ColorantValue.ToLower() == "yellow")
                    {
                        string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", this.PrinterDevice).ToString();
                        supply.PartNumber = CleanPartNumber(supplyOid);
                    }
                }
                if (supply.Type == SupplyType.TONER)
                {
                    if (supply.ColorantValue.ToLower() == "black")
                    {
                        string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", this.PrinterDevice).ToString();
                        supply.PartNumber = CleanPartNumber(supplyOid);
                    }
                    if (supply.ColorantValue.ToLower() == "cyan")
                    {
                        string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", this.PrinterDevice).ToString();
                        supply.PartNumber = CleanPartNumber(supplyOid);
                    }
                    if (supply.ColorantValue.ToLower() == "magenta")
                    {
                        string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", this.PrinterDevice).ToString();
                        supply.PartNumber = CleanPartNumber(supplyOid);
                    }
                    if (supply.ColorantValue.ToLower() == "yellow")
                    {
                        string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", this.PrinterDevice).ToString();
                        supply.PartNumber = CleanPartNumber(supplyOid);
                    }
                }
                if (supply.Type == SupplyType.DEVELOPER)
                {
                    if (supply.ColorantValue.ToLower() == "black")
                    {
                        string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", this.PrinterDevice).ToString();
                        supply.PartNumber = CleanPartNumber(supplyOid);
                    }
                    if (supply.ColorantValue.ToLower() == "cyan")
                    {
                        string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", this.PrinterDevice).ToString();
                        supply.PartNumber = CleanPartNumber(supplyOid);
                    }
                    if (supply.ColorantValue.ToLower() == "magenta")
                    {
                        string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.11", this.PrinterDevice).ToString();
                        supply.PartNumber = CleanPartNumber(supplyOid);
                    }
                    if (supply.ColorantValue.ToLower() == "yellow")
                    {
                        string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.12", this.PrinterDevice).ToString();
                        supply.PartNumber = CleanPartNumber(supplyOid);
                    }
                }
                if (supply.Type == SupplyType.TRANSFER_UNIT)
                {
                    // The part number is read while the type is still TRANSFER_UNIT, and only
                    // afterwards is the type switched to TRANSFER_BELT; the read has to stay
                    // inside this test.
                    string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.13", this.PrinterDevice).ToString();
                    supply.PartNumber = CleanPartNumber(supplyOid);

                    supply.Type = SupplyType.TRANSFER_BELT;
                }
                // BELT_CLEANER and BLANK_COVERING entries are told apart by words in their
                // description. "transfer" maps to rows 14 and 15, "toner" to row 17, "coletor" to
                // row 18 and "separa" to row 19. Only the "transfer" covering and the "toner"
                // cleaner also change type.
                if (supply.Type == SupplyType.BELT_CLEANER && supply.Description.ToLower().Contains("transfer"))
                {
                    string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", this.PrinterDevice).ToString();
                    supply.PartNumber = CleanPartNumber(supplyOid);
                }
                if (supply.Type == SupplyType.BLANK_COVERING && supply.Description.ToLower().Contains("transfer"))
                {
                    string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.15", this.PrinterDevice).ToString();
                    supply.PartNumber = CleanPartNumber(supplyOid);

                    supply.Type = SupplyType.STAPLER_UNIT;
                }
                if (supply.Type == SupplyType.BELT_CLEANER && supply.Description.ToLower().Contains("toner"))
                {
                    string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.17", this.PrinterDevice).ToString();
                    supply.PartNumber = CleanPartNumber(supplyOid);

                    supply.Type = SupplyType.TONER_CARTRIDGE;
                }
                if (supply.Type == SupplyType.BLANK_COVERING && supply.Description.ToLower().Contains("coletor"))
                {
                    string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", this.PrinterDevice).ToString();
                    supply.PartNumber = CleanPartNumber(supplyOid);
                }
                if (supply.Type == SupplyType.BLANK_COVERING && supply.Description.ToLower().Contains("separa"))
                {
                    string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", this.PrinterDevice).ToString();
                    supply.PartNumber = CleanPartNumber(supplyOid);
                }
                // Tray entries are matched by description alone, whatever their current type. They
                // are forced to TRANSFER_ROLLER with a part number from the same rows 23 to 25
                // used for the supplies added above. Because these tests come after the
                // type-specific blocks, they override any part number those blocks set.
                if (supply.Description.ToLower().Contains("bandeja 1") || supply.Description.ToLower().Contains("tray 1"))
                {
                    string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", this.PrinterDevice).ToString();
                    supply.PartNumber = CleanPartNumber(supplyOid);

                    supply.Type = SupplyType.TRANSFER_ROLLER;
                }
                if (supply.Description.ToLower().Contains("bandeja 2") || supply.Description.ToLower().Contains("tray 2"))
                {
                    string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", this.PrinterDevice).ToString();
                    supply.PartNumber = CleanPartNumber(supplyOid);

                    supply.Type = SupplyType.TRANSFER_ROLLER;
                }
                if (supply.Description.ToLower().Contains("bandeja 3") || supply.Description.ToLower().Contains("tray 3"))
                {
                    string supplyOid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", this.PrinterDevice).ToString();
                    supply.PartNumber = CleanPartNumber(supplyOid);

                    supply.Type = SupplyType.TRANSFER_ROLLER;
                }
                // CONVERT

                if (supply.Type == SupplyType.ADF_FEED_ROLLERS)
                {
                    // These conversions run last. An ADF_FEED_ROLLERS entry becomes FUSER, and a
                    // BLANK_COVERING mentioning "adf" becomes TRANSFER_ROLLER only if no earlier
                    // block already changed its type.
                    supply.Type = SupplyType.FUSER;
                }
                if (supply.Type == SupplyType.BLANK_COVERING && supply.Description.ToLower().Contains("adf"))
                {
                    supply.Type = SupplyType.TRANSFER_ROLLER;
                }
            }
        }

        /// <summary>
        /// Returns the last space-separated token of an SNMP description for use as the part
        /// number. Example: "Cyan Drum ABC123" splits into three tokens and yields "ABC123". A
        /// value ending in a space yields an empty string, and so does an empty value, because
        /// Split returns one empty element.
        /// </summary>
        private string CleanPartNumber(string oidValue)
        {
            string[] splitpartnumber = oidValue.Split(' ');
            return splitpartnumber[splitpartnumber.Length - 1];
        }
    }
}

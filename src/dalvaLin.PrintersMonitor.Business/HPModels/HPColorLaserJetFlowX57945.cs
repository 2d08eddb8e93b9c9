/*
 * Reads capability flags, firmware, counters and supplies for one colour multifunction model, all
 * against the PrinterDevice given to the constructor. The capability overrides return fixed
 * answers and do not query the device. LoadCountersList first runs two engines on the same device
 * and then appends six counters read from sibling OIDs in one table. LoadSuppliesList lets the
 * base class load supplies first, adds two marker entries read by index, and then walks
 * printerDevice.SuppliesList to set part numbers and colours and to move some supply types onto
 * others.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Reader that reuses the default and duplex engines, then adds per-function counters and extra
    /// supply entries.
    /// </summary>
    public class HPColorLaserJetFlowX57945 : HPStatistics
    {
        public HPColorLaserJetFlowX57945(PrinterDevice printerDevice)
        {
            // Every override below reads or writes this field, so an instance is usable only after
            // this assignment.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The five capability overrides each set a constant true flag without any SNMP read.
        /// </summary>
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

        /// <summary>
        /// Remove(0, 2) throws on a response shorter than two characters, and the shared catch then
        /// drops both halves, not just the short one.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Two firmware values are joined with "¬"; the first two characters of each response
            // are dropped, and any failure gives an empty string.
            try { return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString().Remove(0, 2) + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString().Remove(0, 2); }
            catch { return string.Empty; }
        }

        public override void LoadCountersList()
        {
            // The engines run before the OIDs below, so their counters are added to this device
            // ahead of the six read here.
            HPDefaultModel engine = new HPDefaultModel(printerDevice);
            engine.LoadCountersList();

            HPDuplexEngine eDuplex = new HPDuplexEngine(printerDevice);
            eDuplex.LoadCountersList();

            // Each counter reads Total, Mono and Color from separate OIDs; Total is not recomputed
            // from Mono + Color.
            Counter c09 = new Counter(CounterType.ImpConvAdfDuplex);
            // In these OIDs the node after .38. selects the reading, with 13 going to Total, 1 to
            // Mono and 2 to Color in this counter. The next node selects the counter: 2, 3, 10,
            // 25, 26 or 101.
            c09.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", printerDevice);
            c09.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", printerDevice);
            c09.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.2.0", printerDevice);
            Statistic.AddCounter(printerDevice, c09);

            Counter c08 = new Counter(CounterType.ImpConvAdfSimplex);
            c08.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", printerDevice);
            c08.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", printerDevice);
            c08.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, c08);

            Counter c104 = new Counter(CounterType.NumeroDeCopias);
            c104.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", printerDevice);
            c104.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", printerDevice);
            c104.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.10.0", printerDevice);
            Statistic.AddCounter(printerDevice, c104);

            Counter c07 = new Counter(CounterType.ElectornicArchive);
            c07.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", printerDevice);
            c07.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", printerDevice);
            c07.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.25.0", printerDevice);
            Statistic.AddCounter(printerDevice, c07);

            Counter c06 = new Counter(CounterType.Fax);
            // For Fax and E_Tray the Mono value is read from the .2. branch and Color from the .1.
            // branch, the reverse of the counters above.
            c06.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", printerDevice);
            c06.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.26.0", printerDevice);
            c06.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", printerDevice);
            Statistic.AddCounter(printerDevice, c06);

            Counter c30 = new Counter(CounterType.E_Tray);
            c30.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", printerDevice);
            c30.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.101.0", printerDevice);
            c30.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", printerDevice);
            Statistic.AddCounter(printerDevice, c30);
        }

        public override void LoadSuppliesList()
        {
            // Runs first so that the retyping loop below works on the supplies the base class has
            // already loaded.
            base.LoadSuppliesList();

            // Prtr marker-supplies entries 15 and 16 are added by hand; both are stored as
            // PressureRoller with MaxCapacity -2 and "NoApply" colour.
            Supply itemImagePlaten = new Supply(SupplyType.PressureRoller);
            // The .6 column of the Printer MIB marker-supplies table is the description and the .9
            // column is the level, both read at entry index 15.
            itemImagePlaten.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.15", printerDevice).ToString();
            itemImagePlaten.PartNumber = GetPartNumberFromDescription(itemImagePlaten.Description);
            // In the Printer MIB a max capacity of -2 stands for unknown, so the level is stored
            // raw and is not scaled against a capacity.
            itemImagePlaten.MaxCapacity = -2;
            itemImagePlaten.ColorantValue = "NoApply";
            // StatusRemain and Level get the same raw remaining-level value.
            itemImagePlaten.StatusRemain = itemImagePlaten.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.15", printerDevice);
            Statistic.AddSupply(printerDevice, itemImagePlaten);

            Supply itemPowerSupply = new Supply(SupplyType.PressureRoller);
            // This entry gets no part number, unlike entry 15.
            itemPowerSupply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", printerDevice).ToString();
            itemPowerSupply.MaxCapacity = -2;
            itemPowerSupply.ColorantValue = "NoApply";
            itemPowerSupply.StatusRemain = itemPowerSupply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", printerDevice);
            Statistic.AddSupply(printerDevice, itemPowerSupply);

            // Fix Types
            foreach (Supply itemSupply in printerDevice.SuppliesList)
            {
                // Only toner and ink get a colour; descriptions are matched only against
                // Portuguese colour words, and the first match wins.
                if (itemSupply.Type == SupplyType.Toner || itemSupply.Type == SupplyType.InkCartridge)
                {
                    // This replaces any part number the base class set, even when the helper finds
                    // none in the description.
                    itemSupply.PartNumber = GetPartNumberFromDescription(itemSupply.Description);

                    // The description is lowercased once for all four checks. Text with none of
                    // the words keeps the ColorantValue it already had.
                    string Desc = itemSupply.Description.ToLower();
                    if (Desc.Contains("preto")) itemSupply.ColorantValue = "Black";
                    else if (Desc.Contains("ciano")) itemSupply.ColorantValue = "Cyan";
                    else if (Desc.Contains("amarelo")) itemSupply.ColorantValue = "Yellow";
                    else if (Desc.Contains("magenta")) itemSupply.ColorantValue = "Magenta";
                }
                else if (itemSupply.Type == SupplyType.PaperPickupRoller)
                    itemSupply.Type = SupplyType.ChargeRoll;
                else if (itemSupply.Type == SupplyType.NonChipOrClone)
                    itemSupply.Type = SupplyType.MaintenanceKit;
                else if (itemSupply.Type == SupplyType.NearlyFull)
                {
                    // The else-if chain tests each entry's original Type once, so a remapped entry
                    // is not matched again in the same pass. Of the remapped types, only
                    // LampCartridge also gets its part number from the description. ChargeRoll and
                    // MaintenanceKit entries keep whatever PartNumber they had.
                    itemSupply.Type = SupplyType.LampCartridge;
                    itemSupply.PartNumber = GetPartNumberFromDescription(itemSupply.Description);
                }
            }
        }
    }
}

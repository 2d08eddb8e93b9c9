/*
 * Reads one printer model's data over SNMP for the monitor: capability flags are fixed, the
 * firmware text joins twelve pairs of device readings, supplies from the base loader are retyped
 * by their descriptions and joined by a waste toner unit, and the colour engine's counter loading
 * runs before one duplex counter with a colour split is added. The constructor stores the device
 * that every other method reads and writes, so it must run before any of them.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class MinoltaBizhubC284 : KonicaStatistics
    {
        /// <summary>
        /// Keeps the passed device in the inherited _device field and logs which device is being
        /// read; nothing is queried from the network here.
        /// </summary>
        public MinoltaBizhubC284(PrinterDevice printerDevice)
        {
            _device = printerDevice;

            AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        /// <summary>
        /// This flag and the four below are set to true outright, with no SNMP query, so every
        /// device handled by this class is reported as copier, duplex, colour, fax and scanner.
        /// </summary>
        public override void GetIsCopier()
        {
            _device.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            _device.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            _device.IsColor = true;
        }

        public override void GetIsFax()
        {
            _device.IsFax = true;
        }

        public override void GetIsScan()
        {
            _device.IsScan = true;
        }

        /// <summary>
        /// Builds the text from entries 1 to 12 of two columns (2.n and 3.n), writing each entry as
        /// the column 2 value, a space, then the column 3 value, with entries separated by ¬, so
        /// two entries read as 'x y¬x y'. If any of the 24 GetResponse calls or their ToString
        /// throws, the whole result is an empty string, never a partial list.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                // Replace(" ", "") binds only to the column 3 value of entry 10, so only that
                // reading loses its spaces; the space placed in front of it stays.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1", _device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1", _device).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.2", _device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2", _device).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.3", _device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.3", _device).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.4", _device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.4", _device).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.5", _device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.5", _device).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.6", _device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.6", _device).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.7", _device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.7", _device).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.8", _device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.8", _device).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.9", _device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.9", _device).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.10", _device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.10", _device).ToString().Replace(" ", "") + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.11", _device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.11", _device).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.12", _device).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.12", _device).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The base call fills _device.SuppliesList first; the loop then changes only the Type of
        /// entries whose description matches, and the rest keep the type the base gave them.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in _device.SuppliesList)
            {
                string description = supply.Description.ToLower();
                // The match is on lower-cased substrings and checked in order, so a description
                // holding both "image" and "roller" becomes a drum kit. Only cyan has its own drum
                // kit type; black, magenta and yellow get DrumKit and keep their ColorantValue.
                if (description.Contains("image"))
                    supply.Type = description.Contains("black") || description.Contains("magenta") || description.Contains("yellow")
                        ? SupplyType.DrumKit : SupplyType.DrumKitCyan;
                else if (description.Contains("roller"))
                    supply.Type = SupplyType.FuserKitMaintenance;
                else if (description.Contains("ozone"))
                    supply.Type = SupplyType.OzoneFilter;
            }

            // The waste toner unit comes from row 19 of the standard Printer MIB supplies table
            // for device index 1: column 6 gives the description and column 9 the level, stored in
            // both Level and StatusRemain. It is added after the retyping loop, so that loop never
            // touches it.
            Supply supplyWasteToner = new Supply(SupplyType.TonerCollectionUnit);
            supplyWasteToner.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", _device).ToString();
            supplyWasteToner.StatusRemain = supplyWasteToner.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.19", _device);
            // MaxCapacity and ColorantValue are fixed values here, not device readings.
            supplyWasteToner.MaxCapacity = -2;
            supplyWasteToner.ColorantValue = "NoApply";
            Statistic.AddSupply(_device, supplyWasteToner);
        }

        public override void LoadCountersList()
        {
            // The colour engine loads its counters for this device first; this method then appends
            // one more counter through Statistic.AddCounter.
            new KonicaColor(_device).LoadCountersList();

            Counter counter;

            // PRINTER COPIER DUPLEX SHEETS
            counter = new Counter(CounterType.CopierDuplex);
            // Total is read on its own; the five colour readings below are never added into it.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.1.0", _device);
            // PRINTER COLOR
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", _device);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", _device);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", _device);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", _device);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", _device);
            // With Total 5000 and colour readings 400, 300, 200, 200 and 100, Color is 1200 and
            // Mono 3800; nothing clamps Mono, so a colour sum above Total makes it negative.
            counter.Mono = counter.Total - counter.Color;
            Statistic.AddCounter(_device, counter);
        }
    }
}

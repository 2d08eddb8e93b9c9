/*
 * Tailors the shared HP statistics reader to one color laser model by overriding its capability,
 * firmware, supply and counter steps, each of which writes into the PrinterDevice handed to the
 * constructor. Supplies start from the base loader's list, then get new types and part numbers
 * parsed from their descriptions. Counters are built in layers: the FutureSmart default engine
 * first, then two of its generic entries are removed, then the duplex engine, the A4 units engine
 * and direct SNMP reads are added through Statistic.AddCounter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetCP3525 : HPStatistics
    {
        /// <summary>
        /// Stores the device in the inherited printerDevice field, which every override below reads
        /// and writes, so each Get and Load call relies on it being set here.
        /// </summary>
        public HPColorLaserJetCP3525(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region GetIs
        /// <summary>
        /// The capability flags are fixed for this model, not read over SNMP: only color and duplex
        /// are true.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        #endregion
        /// <summary>
        /// Each SNMP value is decoded with the inherited HexToString and loses its first two
        /// characters, and the two parts are joined with a ¬ separator. Exceptions from the reads
        /// or from Remove are not caught here, so they reach the caller.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string firmwareMain = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString()).Remove(0, 2);
            string firmwareComponent = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()).Remove(0, 2);
            return firmwareMain + "¬" + firmwareComponent;
        }

        /// <summary>
        /// The rules run in order on each base-loaded supply, so a later match overrides an earlier
        /// one: any OtherSupplyType becomes a Cartridge with MaxCapacity -2, then a description
        /// containing the fuser or collection phrase (case-insensitive) turns it into a FuserUnit
        /// or WasteWheel.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.OtherSupplyType)
                {
                    supply.Type = SupplyType.Cartridge;
                    supply.MaxCapacity = -2;
                }

                if(supply.Description.ToLower().Contains("image fuser kit"))
                {
                    supply.Type = SupplyType.FuserUnit;
                }

                if (supply.Description.ToLower().Contains("collection unit"))
                {
                    supply.Type = SupplyType.WasteWheel;
                }

                // Localiza o ultimo Espacçoe retira a descrição
                try
                {
                    // Takes the last space-separated word: "Toner Cartridge AB123" gives
                    // startIndex 15, length 6, and value "AB123" after Trim. With no space,
                    // LastIndexOf returns -1, Substring throws, and the catch clears PartNumber.
                    int startIndex = supply.Description.LastIndexOf(" ");
                    int lengh = supply.Description.Length - startIndex;
                    string value = supply.Description.Substring(startIndex, lengh).Trim();
                    // A word of nine characters or fewer is kept unless it contains "none", in
                    // which case PartNumber keeps whatever the base loader set. A longer word
                    // clears it.
                    if (value.Length <= 9)
                    {
                        if (!value.ToLower().Contains("none"))
                        {
                            supply.PartNumber = value;
                        }
                    }
                    else
                    {
                        supply.PartNumber = string.Empty;
                    }
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }

            }
        }

        /// <summary>
        /// The order of these steps matters: the FutureSmart counters go in first, their generic
        /// _PrintedImpressions and DuplexPages entries are dropped, and only then are the duplex
        /// engine and this model's own _PrintedImpressions added.
        /// </summary>
        public override void LoadCountersList()
        {

            new HPFutureSmartDefault(printerDevice).LoadCountersList();

            // Remove a estatistica generica do MIB genérico
            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                // Iterating a ToList snapshot lets these removals change CountersList without
                // breaking the enumeration.
                if (counter.Type.Equals(CounterType._PrintedImpressions))
                    printerDevice.CountersList.Remove(counter);

                if (counter.Type.Equals(CounterType.DuplexPages))
                    printerDevice.CountersList.Remove(counter);

            }

            new HPDuplexEngine(printerDevice).LoadCountersList();

            Counter totalPages; // MarkerLifeCount
            totalPages = new Counter(CounterType._PrintedImpressions);
            totalPages.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            totalPages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", printerDevice);
            // Mono is derived, not read: a Total of 1000 with Color 300 gives Mono 700.
            totalPages.Mono = totalPages.Total - totalPages.Color;
            Statistic.AddCounter(printerDevice, totalPages);

            new HPNewA4Units(printerDevice).LoadCountersList();

            Counter total;
            // Each of the following counters takes one SNMP integer as its Total and does not set
            // Color or Mono.
            total = new Counter(CounterType.PaperImpressed) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", printerDevice) };
            Statistic.AddCounter(printerDevice, total);

            Counter lateEdge;
            lateEdge = new Counter(CounterType.LeadingEdge) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", printerDevice) };
            Statistic.AddCounter(printerDevice, lateEdge);

            Counter scan;
            scan = new Counter(CounterType.ScannedImpressions) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", printerDevice) };
            Statistic.AddCounter(printerDevice, scan);

            // Estatisticas de papel
            Counter paperLoad;
            paperLoad = new Counter(CounterType.PaperLoad) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", printerDevice) };
            Statistic.AddCounter(printerDevice, paperLoad);

            Counter jamPaper;
            jamPaper = new Counter(CounterType.PaperJam) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", printerDevice) };
            Statistic.AddCounter(printerDevice, jamPaper);

            Counter duplex;
            duplex = new Counter(CounterType.DuplexSheets) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", printerDevice) };
            Statistic.AddCounter(printerDevice, duplex);



        }
    }
}

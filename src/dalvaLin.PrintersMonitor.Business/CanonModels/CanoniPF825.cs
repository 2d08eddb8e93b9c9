/*
 * Reads a colour single-function device. Flags are fixed, and firmware and serial come from SNMP
 * with empty-string fallbacks. Counters combine CanonDefaultEngine2 with a Total read from a web
 * page, and supplies from the base loader are relabelled from keywords in their descriptions. The
 * HtmlHelper and the page address are created once per instance and reused by every
 * LoadCountersList call.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniPF825 : CanonStatistics
    {
        #region Attributes

        private readonly string _urlCounters;
        /// <summary>
        /// One helper per instance, shared across calls of LoadCountersList rather than created for
        /// each read.
        /// </summary>
        private readonly HtmlHelper _htmlHelper;

        #endregion

        #region Constructors
        public CanoniPF825(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            //A url utilizada par ler os contadores.
            _urlCounters = "http://" + this.printerDevice.IpAddressResolved + "/pages/_equpadm.htm";
            _htmlHelper = new HtmlHelper();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Capability flags are fixed here rather than read from the device: colour only, with no
        /// copy, duplex, fax or scan.
        /// </summary>
        public override void GetIsCopier() => printerDevice.IsCopier = false;

        public override void GetIsDuplex() => printerDevice.IsDuplex = false;

        public override void GetIsColor() => printerDevice.IsColor = true;   

        public override void GetIsFax() => printerDevice.IsFax = false;

        public override void GetIsScan() => printerDevice.IsScan = false;

        /// <summary>
        /// Both SNMP getters in this class return an empty string on any failure instead of
        /// throwing.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.3.1.1.1.5.1", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", printerDevice).ToString();  
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The engine loads counters first, in place of the base loader. The page is then read for
        /// a Total placed after them.
        /// </summary>
        public override void LoadCountersList()
        {
            (new CanonDefaultEngine2(printerDevice)).LoadCountersList();

            // Any failure, from building the Uri to parsing, is swallowed, so the engine counters
            // stand and no Total is added. The Total is added only when the download succeeds and
            // a value follows the "pages:" label.
            try
            {
                var urlCounters = new Uri(_urlCounters);

                var result = _htmlHelper.Download(urlCounters);
                if (result && _htmlHelper.GetValueAtRigthOf("pages:"))
                {
                    var counter = new Counter(CounterType.Total);
                    // ValueBuffer is read only after GetValueAtRigthOf has succeeded in the
                    // condition above.
                    counter.Total = _htmlHelper.ValueBuffer;

                    Statistic.AddCounter(printerDevice, counter);
                }
            }
            catch { }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            //Parse valores do ColorantValue.
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Every supply gets MaxCapacity -2 before matching, including supplies that no
                // keyword matches.
                supply.MaxCapacity = -2;

                // Lowercased once and tested in an else-if chain, so the first matching group
                // wins. "MattBlack" lowercases to "mattblack" and becomes MatteBlack. Matte black
                // comes first because its phrases contain plain black words: "negro mate" contains
                // "negro" and would otherwise become Black.
                var descSupply = supply.Description.ToLower();

                if (descSupply.Contains("mattblack") ||
                        descSupply.Contains("preto fosco") ||
                        descSupply.Contains("negro mate") ||
                        descSupply.Contains("matowa czerń") ||
                        descSupply.Contains("negre mate") ||
                        descSupply.Contains("matt svart") ||
                        descSupply.Contains("matsort") ||
                        descSupply.Contains("noir mat") ||
                        descSupply.Contains("nero opaco"))
                {
                    supply.Type = SupplyType.Ink;
                    supply.ColorantValue = "MatteBlack";
                }
                else if (descSupply.Contains("black") ||
                            descSupply.Contains("negro") ||
                            descSupply.Contains("preto") ||
                            descSupply.Contains("czarny") ||
                            descSupply.Contains("sort") ||
                            descSupply.Contains("svart") ||
                            descSupply.Contains("negre") ||
                            descSupply.Contains("nero") ||
                            descSupply.Contains("noir"))
                {
                    supply.Type = SupplyType.Ink;
                    supply.ColorantValue = "Black";
                }
                else if (descSupply.Contains("yellow") ||
                        descSupply.Contains("amarillo") ||
                        descSupply.Contains("amarelo") ||
                        descSupply.Contains("żółty") ||
                        descSupply.Contains("gul") ||
                        descSupply.Contains("groc") ||
                        descSupply.Contains("giallo") ||
                        descSupply.Contains("jaune"))
                {
                    supply.Type = SupplyType.Ink;
                    supply.ColorantValue = "Yellow";
                }
                else if (descSupply.Contains("cyan") ||
                        descSupply.Contains("cian") ||
                        descSupply.Contains("ciano") ||
                        descSupply.Contains("cyjan"))
                {
                    supply.Type = SupplyType.Ink;
                    supply.ColorantValue = "Cyan";
                }
                else if (descSupply.Contains("magenta"))
                {
                    supply.Type = SupplyType.Ink;
                    supply.ColorantValue = "Magenta";
                }
                else if (descSupply.Contains("tank") ||
                    descSupply.Contains("tanque") ||
                    descSupply.Contains("zbiornik") ||
                    descSupply.Contains("tanc") ||
                    descSupply.Contains("carro armato") ||
                    descSupply.Contains("Char"))
                {
                    // Tank keywords set WasteInk with colorant NoApply. Supplies matching no group
                    // keep the type and colorant from the base loader.
                    supply.Type = SupplyType.WasteInk;
                    supply.ColorantValue = "NoApply";
                }
            }
        }

        #endregion
    }
}

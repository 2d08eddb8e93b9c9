/*
 * Adjusts the supply entries the base reader loads for a colour AltaLink device, reports fixed
 * capabilities and hands counter reading to the shared XeroxAltaLinkEngine. LoadSuppliesList runs
 * the base loader, then passes once over printerDevice.SuppliesList. Toner entries get a
 * capitalised colorant from multilingual colour words, and DrumUnit entries get one from r1–r4
 * codes. Phrase lists then retype belt cleaners, second bias transfer rolls and fan filters.
 * Serials and part numbers are left as loaded.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Keeps no state of its own; all methods act on the inherited printerDevice.
    /// </summary>
    public class XeroxAltaLinkC8170 : XeroxStatistics
    {
        public XeroxAltaLinkC8170(PrinterDevice printerDevice)
        {
            // Assigned before any other call because every override reads it; a null device fails
            // first on the log line below.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each capability method writes a fixed flag without querying the device, so these values
        /// hold for every unit read by this class.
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
        /// Same translation tables as the C8135, plus fan filters, which are retyped as FanAssy.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Must run before the loop, which only edits the entries this call loads.
            base.LoadSuppliesList();

            foreach (var s in printerDevice.SuppliesList)
            {
                // Only Toner entries get colour words here; drums are coloured by r-code below.
                if (s.Type == SupplyType.Toner)
                {
                    // Colour tests run in order and are not exclusive, so the last match wins;
                    // magenta is tested last, so a description naming both cyan and magenta ends
                    // as Magenta.
                    if (s.Description.ToLower().Contains("black") || s.Description.ToLower().Contains("preto") ||
                        s.Description.ToLower().Contains("negro") || s.Description.ToLower().Contains("svart") ||
                        s.Description.ToLower().Contains("sort") || s.Description.ToLower().Contains("negre") ||
                        s.Description.ToLower().Contains("czarny") || s.Description.ToLower().Contains("nero") ||
                        s.Description.ToLower().Contains("noir"))
                    {
                        s.ColorantValue = "Black";
                    }

                    if (s.Description.ToLower().Contains("yellow") || s.Description.ToLower().Contains("amarelo") ||
                        s.Description.ToLower().Contains("amarillo") || s.Description.ToLower().Contains("gul") ||
                        s.Description.ToLower().Contains("groc") || s.Description.ToLower().Contains("żółty") ||
                        s.Description.ToLower().Contains("giallo") || s.Description.ToLower().Contains("jaune"))
                    {
                        s.ColorantValue = "Yellow";
                    }

                    // "cian" is contained in both "ciano" and "cyan", so any of the four spellings
                    // leads here.
                    if (s.Description.ToLower().Contains("cyan") || s.Description.ToLower().Contains("ciano") ||
                        s.Description.ToLower().Contains("cian") || s.Description.ToLower().Contains("cyjan"))
                    {
                        s.ColorantValue = "Cyan";
                    }

                    if (s.Description.ToLower().Contains("magenta"))
                    {
                        s.ColorantValue = "Magenta";
                    }
                }

                // The r-codes are plain substrings tested r1 to r4, so when several appear the
                // last match wins; r2 and r3 together give Magenta.
                if (s.Type == SupplyType.DrumUnit)
                {
                    // r1 - Preto
                    if (s.Description.ToLower().Contains("r1"))
                    {
                        s.ColorantValue = "Black";
                    }

                    // r2 - Ciano
                    if (s.Description.ToLower().Contains("r2"))
                    {
                        s.ColorantValue = "Cyan";
                    }

                    // r3 - Magenta
                    if (s.Description.ToLower().Contains("r3"))
                    {
                        s.ColorantValue = "Magenta";
                    }

                    // r4 - Amarelo
                    if (s.Description.ToLower().Contains("r4"))
                    {
                        s.ColorantValue = "Yellow";
                    }
                }

                // Phrase tests ignore the current type and run after colouring, so a supply
                // retyped here keeps any colorant given above for its original type.
                if (s.Description.ToLower().Contains("transfer belt cleaner") ||
                    s.Description.ToLower().Contains("limpador de correia de transferência") ||
                    s.Description.ToLower().Contains("limpiador de banda de transferencia") ||
                    s.Description.ToLower().Contains("środek do czyszczenia pasa transferowego") ||
                    s.Description.ToLower().Contains("netejador de corretges de transferència") ||
                    s.Description.ToLower().Contains("overførselsbælterenser") ||
                    s.Description.ToLower().Contains("overføringsbelterenser") ||
                    s.Description.ToLower().Contains("pulitore per nastri di trasferimento") ||
                    s.Description.ToLower().Contains("nettoyeur de courroie de transfert"))
                {
                    s.Type = SupplyType.TransferBelt;
                }

                // Tested after the belt-cleaner list, so a description matching both ends as
                // BiasTransferRoll.
                if (s.Description.ToLower().Contains("second bias transfer roll") ||
                    s.Description.ToLower().Contains("segundo rolo de transferência de polarização") ||
                    s.Description.ToLower().Contains("segundo rodillo de transferencia de polarización") ||
                    s.Description.ToLower().Contains("druga rolka transferu polaryzacji") ||
                    s.Description.ToLower().Contains("segon rotlle de transferència de biaix") ||
                    s.Description.ToLower().Contains("anden bias -overførselsrulle") ||
                    s.Description.ToLower().Contains("andre bias -overføringsrulle") ||
                    s.Description.ToLower().Contains("secondo rullo di trasferimento diagonale") ||
                    s.Description.ToLower().Contains("deuxième rouleau de transfert de polarisation"))
                {
                    s.Type = SupplyType.BiasTransferRoll;
                }
                
                // The Spanish phrase appears twice, which makes no difference to the result; the
                // Danish/Norwegian entry "ventilator filter" is written with a space.
                if (s.Description.ToLower().Contains("fan filter") ||
                    s.Description.ToLower().Contains("filtro de ventilador") ||
                    s.Description.ToLower().Contains("filtro de ventilador") ||
                    s.Description.ToLower().Contains("filtr wentylatora") ||
                    s.Description.ToLower().Contains("filtre de ventilador") ||
                    s.Description.ToLower().Contains("ventilator filter") ||
                    s.Description.ToLower().Contains("viftefilter") ||
                    s.Description.ToLower().Contains("filtre de ventilateur") ||
                    s.Description.ToLower().Contains("filtro della ventola"))
                {
                    // As the last retype, FanAssy overrides TransferBelt or BiasTransferRoll when
                    // a description matches more than one list.
                    s.Type = SupplyType.FanAssy;
                }
            }
        }

        /// <summary>
        /// Builds a fresh engine on each call around the same printerDevice, and
        /// base.LoadCountersList is not called from here.
        /// </summary>
        public override void LoadCountersList()
        {
            // The engine supplies all counters, so nothing is read from the device by this class.
            new XeroxAltaLinkEngine(printerDevice).LoadCountersList();
        }
    }
}

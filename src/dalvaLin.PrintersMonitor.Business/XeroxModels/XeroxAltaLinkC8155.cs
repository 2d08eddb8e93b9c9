/*
 * Adjusts the supply entries the base reader loads for a colour AltaLink device and hands counter
 * reading to the shared XeroxAltaLinkEngine. LoadSuppliesList runs the base loader, then walks
 * printerDevice.SuppliesList once. In that pass it clears "unknown" serials, gives Toner and
 * DrumUnit entries lowercase colorants, retypes belt cleaners and second bias transfer rolls, and
 * fills part numbers through GetPartNumberFromDescription. That helper is static and only parses
 * the string it is given. Capability flags are not overridden here, so they come from
 * XeroxStatistics.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Keeps no state of its own; every method works on the inherited printerDevice that the
    /// constructor assigns.
    /// </summary>
    public class XeroxAltaLinkC8155: XeroxStatistics
    {
        public XeroxAltaLinkC8155(PrinterDevice printerDevice)
        {
            // Must be set before any Load method runs, since the base loaders and the overrides
            // below read it; a null device already fails on the log line that follows.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }


        /// <summary>
        /// Same mapping as the other AltaLink readers, but colorants here are lowercase and the
        /// part number is extracted from the description for each recognised supply.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The loop below edits the entries this call fills, so it has to run first; the list
            // is changed in place and no entry is added or removed.
            base.LoadSuppliesList();

            foreach (var s in printerDevice.SuppliesList)
            {
                // Clearing "unknown" serials comes first so it applies even to supplies that no
                // later branch matches.
                if (s.SerialNumber.ToLower().Contains("unknown"))
                {
                    s.SerialNumber = string.Empty;
                }

                // The four colour tests are not exclusive and run in order, so the last match
                // wins: a description containing both "black" and "cyan" ends as "cyan". Each
                // match recomputes the part number from the same description, so repeats give the
                // same value.
                if (s.Type == SupplyType.Toner)
                {
                    if (s.Description.ToLower().Contains("black") || s.Description.ToLower().Contains("preto") ||
                        s.Description.ToLower().Contains("negro") || s.Description.ToLower().Contains("sort") ||
                        s.Description.ToLower().Contains("svart") || s.Description.ToLower().Contains("negre") ||
                        s.Description.ToLower().Contains("czarny") || s.Description.ToLower().Contains("nero") ||
                        s.Description.ToLower().Contains("noir"))
                    {
                        s.PartNumber = GetPartNumberFromDescription(s.Description);
                        s.ColorantValue = "black";
                    }

                    if (s.Description.ToLower().Contains("yellow") || s.Description.ToLower().Contains("amarelo") ||
                        s.Description.ToLower().Contains("amarillo") || s.Description.ToLower().Contains("gul") ||
                        s.Description.ToLower().Contains("groc") || s.Description.ToLower().Contains("żółty") ||
                        s.Description.ToLower().Contains("giallo") || s.Description.ToLower().Contains("jaune"))
                    {
                        s.PartNumber = GetPartNumberFromDescription(s.Description);
                        s.ColorantValue = "yellow";
                    }

                    if (s.Description.ToLower().Contains("magenta"))
                    {
                        s.PartNumber = GetPartNumberFromDescription(s.Description);
                        s.ColorantValue = "magenta";
                    }

                    if (s.Description.ToLower().Contains("cyan") || s.Description.ToLower().Contains("ciano") ||
                        s.Description.ToLower().Contains("cian") || s.Description.ToLower().Contains("cyjan"))
                    {
                        s.PartNumber = GetPartNumberFromDescription(s.Description);
                        s.ColorantValue = "cyan";
                    }
                }

                // Drums get a colorant only, so their PartNumber stays as the base loader set it.
                if (s.Type == SupplyType.DrumUnit)
                {
                    // r1 - Preto
                    if (s.Description.ToLower().Contains("r1"))
                    {
                        s.ColorantValue = "black";
                    }

                    // r2 - Ciano
                    if (s.Description.ToLower().Contains("r2"))
                    {
                        s.ColorantValue = "cyan";
                    }

                    // r3 - Magenta
                    if (s.Description.ToLower().Contains("r3"))
                    {
                        s.ColorantValue = "magenta";
                    }

                    // r4 - Amarelo
                    if (s.Description.ToLower().Contains("r4"))
                    {
                        s.ColorantValue = "yellow";
                    }
                }

                // These phrase tests ignore the current type, so any supply whose description
                // matches is retyped; the toner and drum blocks above already ran against the
                // original type.
                if (s.Description.ToLower().Contains("transfer belt cleaner") ||
                    s.Description.ToLower().Contains("limpador de correia de transferência") ||
                    s.Description.ToLower().Contains("limpiador de banda de transferencia") ||
                    s.Description.ToLower().Contains("rengøringsmiddel til overførselsbælte") ||
                    s.Description.ToLower().Contains("overføringsrengjøringsmiddel") ||
                    s.Description.ToLower().Contains("netejador de corretges de transferència") ||
                    s.Description.ToLower().Contains("środek do czyszczenia pasa transferowego") ||
                    s.Description.ToLower().Contains("pulitore per nastri di trasferimento") ||
                    s.Description.ToLower().Contains("nettoyeur de courroie de transfert"))
                {
                    s.PartNumber = GetPartNumberFromDescription(s.Description);
                    s.Type = SupplyType.TransferBelt;
                }

                // Waste toner keeps its type and only gains a part number. Any description
                // containing "tonerbeholder til affald" also contains the bare "tonerbeholder", so
                // the longer phrase adds nothing.
                if (s.Description.ToLower().Contains("waste toner container") ||
                    s.Description.ToLower().Contains("recipiente de resíduos de toner") ||
                    s.Description.ToLower().Contains("contenedor de tóner residual") ||
                    s.Description.ToLower().Contains("tonerbeholder til affald") ||
                    s.Description.ToLower().Contains("tonerbeholder") ||
                    s.Description.ToLower().Contains("contenidor de tòner residual") ||
                    s.Description.ToLower().Contains("pojemnik na zużyty toner") ||
                    s.Description.ToLower().Contains("contenitore del toner di scarto") ||
                    s.Description.ToLower().Contains("récupérateur de toner usagé"))
                {
                    s.PartNumber = GetPartNumberFromDescription(s.Description);
                }

                // Runs after the belt-cleaner test, so a description matching both lists ends as
                // BiasTransferRoll.
                if (s.Description.ToLower().Contains("second bias transfer roll") ||
                    s.Description.ToLower().Contains("segundo rolo de transferência de polarização") ||
                    s.Description.ToLower().Contains("segundo rollo de transferencia de polarización") ||
                    s.Description.ToLower().Contains("anden bias-overførselsrulle") ||
                    s.Description.ToLower().Contains("andre bias overføringsrull") ||
                    s.Description.ToLower().Contains("segon rotlle de transferència de biaix") ||
                    s.Description.ToLower().Contains("druga rolka transferu polaryzacji") ||
                    s.Description.ToLower().Contains("secondo rullo di trasferimento diagonale") ||
                    s.Description.ToLower().Contains("deuxième rouleau de transfert de polarisation"))
                {
                    s.PartNumber = GetPartNumberFromDescription(s.Description);
                    s.Type = SupplyType.BiasTransferRoll;
                }
            }
        }

        public override void LoadCountersList()
        {
            // A new engine is built on each call around the same printerDevice, and
            // base.LoadCountersList is not called from here.
            new XeroxAltaLinkEngine(printerDevice).LoadCountersList();
        }
        
        /// <summary>
        /// Returns the text after "pn " up to the end, or empty. A missing "pn " gives index -1, so
        /// Substring(-1, ...) throws and the catch returns empty.
        /// </summary>
        private static string GetPartNumberFromDescription(string description)
        {
            // Any exception, including a null description, ends in the catch below, so callers
            // always get a string and never an error.
            try
            {
                var index = description.ToLower().IndexOf("pn ");
                // endPoint counts from the match to the end, so Substring takes the rest of the
                // text; for "Black Toner PN 006R01 " the index is 12, endPoint is 22 - 12 = 10,
                // and TrimEnd leaves "PN 006R01".
                var endPoint = description.Length - index;
                var finalText = description.Substring(index, endPoint).TrimEnd();
                // Text after "pn" that reads "genuine xerox" holds no part number, so it is
                // treated as none.
                if (finalText.ToLower().Contains("genuine xerox"))
                {
                    return finalText = string.Empty;
                }

                // finalText starts with the matched "pn ", so this holds whenever the search
                // succeeded. A description ending in "pn " trims to "pn", and Remove(0, 3) on two
                // characters throws, which the catch turns into empty.
                if (finalText.ToLower().Contains("pn"))
                {
                    // Drops the three characters "pn "; for example "PN 008R08102" becomes
                    // "008R08102".
                    finalText = finalText.Remove(0, 3);
                }
                
                // Only the end was trimmed, so extra spaces after "pn " survive: "PN  123" comes
                // back as " 123".
                return finalText;
            }
            catch
            {
                // Callers assign this result to PartNumber without checking it, so a failed parse
                // replaces the part number the base loader set with empty.
                return string.Empty;
            }
        }
    }
}

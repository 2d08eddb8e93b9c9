/*
 * Reader for a colour Brother model that fixes its capability flags, builds a firmware string from
 * four SNMP text values, and loads supplies from the private byte block with corrections specific
 * to this model. Counters come from the base class, after which the first Imprps counter has its
 * mono/colour split cleared. PrivateMibInfoMaintenance decodes the supplies, which are then
 * filtered and reclassified in place on _printerDevice.SuppliesList, with some capacities read
 * from per-colour OIDs.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HL3150CDW : BrotherStatistics
    {
        #region Public constructors

        public HL3150CDW(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        #endregion Public constructors

        #region Public methods

        /// <summary>
        /// The capability getters make no SNMP reads: the model is reported as a colour device with
        /// no copier, fax, duplex or scan support.
        /// </summary>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = false;
        }

        /// <summary>
        /// Each of the four readings keeps the text starting two characters after its first '=',
        /// turns double quotes into spaces and trims, so a reply like abc = "V1.2" becomes V1.2.
        /// The parts are joined as mainboard, space, panel, '¬', fax/network, space, engine. Any
        /// exception, such as an '=' in the last position pushing Substring past the end, makes the
        /// whole result an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                var mainboardVersion = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.4", _printerDevice).ToString();
                // With no '=', IndexOf returns -1 and the text is cut from its second character.
                mainboardVersion = mainboardVersion.Substring(mainboardVersion.IndexOf('=') + 2).Replace('"', ' ').Trim();
                var panelVersion = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.5", _printerDevice).ToString();
                panelVersion = panelVersion.Substring(panelVersion.IndexOf('=') + 2).Replace('"', ' ').Trim();
                var faxInterNetVersion = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.6", _printerDevice).ToString();
                faxInterNetVersion = faxInterNetVersion.Substring(faxInterNetVersion.IndexOf('=') + 2).Replace('"', ' ').Trim();
                var printerEngineVersion = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", _printerDevice).ToString();
                printerEngineVersion = printerEngineVersion.Substring(printerEngineVersion.IndexOf('=') + 2).Replace('"', ' ').Trim();
                return mainboardVersion + " " + panelVersion + "¬" + faxInterNetVersion + " " + printerEngineVersion;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The first text read decides whether to fall back to the base class when it is blank and,
        /// below, whether the reply can be split directly.
        /// </summary>
        public override void LoadSuppliesList()
        {
            var counterBytesLength = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice).ToString();
            if (counterBytesLength.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] suppliesBytes = null;

                // A text reply that already contains an ff byte after a space or dash is split as
                // it is. Otherwise the bytes are read again and the 20 bytes that follow 01-04,
                // 01-03 and 01-02 are rewritten to 00.
                if (!counterBytesLength.ToLower().Contains(" ff") && !counterBytesLength.ToLower().Contains("-ff"))
                {
                    counterBytesLength = System.BitConverter.ToString(dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _printerDevice) as byte[]).Trim();
                    // Longer patterns must be replaced first. Replacing 01-04-20 first would turn
                    // 01-04-20-20-20 into 01-04-00-20-20, which the longer pattern no longer
                    // matches, leaving the later 20 bytes as they were.
                    counterBytesLength = counterBytesLength.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    counterBytesLength = counterBytesLength.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    counterBytesLength = counterBytesLength.Replace("01-02-20", "01-02-00");
                }

                suppliesBytes = counterBytesLength.Trim().Split('-');
                if (suppliesBytes.Length == 1)
                {
                    suppliesBytes = counterBytesLength.Trim().Split(' ');
                }

                System.Collections.Generic.List<byte> values = new System.Collections.Generic.List<byte>();
                foreach (var s in suppliesBytes)
                {
                    values.Add(byte.Parse(s, System.Globalization.NumberStyles.HexNumber));
                }
                dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines.PrivateMibInfoMaintenance engine = new dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines.PrivateMibInfoMaintenance(values);
                engine.DoParser();
                _printerDevice.SuppliesList = engine.SuppliesList;

                #region PatchesBrotherIntentosConToner

                // Iterates over a snapshot so that Remove on the live list does not break the
                // enumeration. The checks are independent, so one supply can match several, and a
                // supply already removed is still reclassified.
                foreach (var supply in System.Linq.Enumerable.ToList(_printerDevice.SuppliesList))
                {
                    // A description containing "unit" is dropped unless its colorant is noapply. A
                    // fuser unit is dropped even with noapply, and so is every drum.
                    if (supply.ColorantValue.ToLower() != "noapply" && supply.Description.ToLower().Contains("unit"))
                    {
                        _printerDevice.SuppliesList.Remove(supply);
                    }

                    if (supply.Type == dalvaLin.Monitor.Business.Supplies.SupplyType.drum)
                    {
                        _printerDevice.SuppliesList.Remove(supply);
                    }

                    if (supply.Description.ToLower().Contains("fuser unit"))
                    {
                        _printerDevice.SuppliesList.Remove(supply);
                    }

                    // Matching is by substring, so any description containing one of these letter
                    // runs, short ones like "pas" included, becomes a transfer unit whose capacity
                    // is read over SNMP.
                    if (supply.Description.ToLower().Contains("belt") ||
                        supply.Description.ToLower().Contains("cinto") ||
                        supply.Description.ToLower().Contains("cinturón") ||
                        supply.Description.ToLower().Contains("belte") ||
                        supply.Description.ToLower().Contains("bælte") ||
                        supply.Description.ToLower().Contains("pas") ||
                        supply.Description.ToLower().Contains("cinturó") ||
                        supply.Description.ToLower().Contains("cintura") ||
                        supply.Description.ToLower().Contains("ceinture"))
                    {
                        supply.Type = dalvaLin.Monitor.Business.Supplies.SupplyType.transferUnit;
                        supply.MaxCapacity = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", _printerDevice);
                    }

                    // This runs after the belt check, so a description matching both ends up as
                    // pfUnit.
                    if (supply.Description.ToLower().Contains("pf"))
                    {
                        supply.Type = dalvaLin.Monitor.Business.Supplies.SupplyType.pfUnit;
                    }

                    // Each colorant of toner takes its capacity from its own OID. Toners with any
                    // other colorant keep the capacity the parser gave them.
                    if (supply.Type == dalvaLin.Monitor.Business.Supplies.SupplyType.toner)
                    {
                        if (supply.ColorantValue.ToLower() == "black")
                        {
                            supply.MaxCapacity = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", _printerDevice);
                        }


                        if (supply.ColorantValue.ToLower() == "cyan")
                        {
                            supply.MaxCapacity = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", _printerDevice);
                        }
                        if (supply.ColorantValue.ToLower() == "magenta")
                        {
                            supply.MaxCapacity = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", _printerDevice);
                        }
                        if (supply.ColorantValue.ToLower() == "yellow")
                        {
                            supply.MaxCapacity = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.10", _printerDevice);
                        }
                    }
                }

                #endregion PatchesBrotherIntentosConToner
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Only the first Imprps counter in the device's list has Mono and Color set to zero. The
        /// return stops the scan there, so any later Imprps entries are left unchanged.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            foreach (var c in System.Linq.Enumerable.ToList(_printerDevice.CountersList))
            {
                if (c.Type == dalvaLin.Monitor.Business.Counters.CounterType.Imprps)
                {
                    c.Mono = 0;
                    c.Color = 0;
                    return;
                }
            }
        }
        #endregion Public methods
    }
}

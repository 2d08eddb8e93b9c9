/*
 * Describes one monochrome multifunction model to the monitor. The capability getters set fixed
 * flags on the shared device. The loaders read values over SNMP and either pass them to
 * Statistic.AddCounter or edit the device's supply list. Every method works on the _printerDevice
 * field set in the constructor, so one device object collects flags, counters and supplies.
 * LoadCountersList reads fixed counter OIDs first, then walks a table of usage rows whose ids
 * choose a counter type; which of those counters get a Mono value depends on IsColor, which
 * GetIsColor sets to false. LoadSuppliesList runs another model's supply loader and then corrects
 * what it produced.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Capability flags are constants for this model, and counter and supply data come from fixed
    /// OIDs; all state lives in the inherited _printerDevice.
    /// </summary>
    public class MFCL6900DW : BrotherStatistics
    {
        /// <summary>
        /// Keeps the device that every later call reads from and writes to, then logs which device
        /// is being read; nothing is queried over the network here.
        /// </summary>
        public MFCL6900DW(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// None of the capability getters query the device; each one writes a constant flag onto
        /// _printerDevice.
        /// </summary>
        public override void GetIsCopier()
        {           
            _printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {            
            _printerDevice.IsFax = true;
        }

        /// <summary>
        /// Reported as monochrome. LoadCountersList checks this flag to decide whether each
        /// usage-row total is also copied into Mono, so it should be set before counters are
        /// loaded.
        /// </summary>
        public override void GetIsColor()
        {            
            _printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {           
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {           
            _printerDevice.IsScan = true;
        }

        /// <summary>
        /// Reads five firmware OIDs, decodes each one with HexToString, and trims four of them with
        /// CutStingFirmware. The main string is used exactly as decoded.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                string fwMain = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.1240.6.5.0", _printerDevice));                
                string fwFax = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", _printerDevice));
                string fwFax2 = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.9", _printerDevice));                
                string fwDuplex1 = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.8", _printerDevice));
                string fwDuplex2 = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.10", _printerDevice));

                // Only the fax and duplex strings go through the '='-based cut; fwMain is expected
                // to be usable without it.
                fwFax = CutStingFirmware(fwFax);
                fwFax2 = CutStingFirmware(fwFax2);
                fwDuplex1 = CutStingFirmware(fwDuplex1);
                fwDuplex2 = CutStingFirmware(fwDuplex2);
                // The layout is main¬fax duplex1¬fax2 duplex2. For example, if the parts are read
                // in the order above as A, B, C, D, E, the result is "A¬B D¬C E".
                return fwMain + "¬" + fwFax + " " + fwDuplex1 + "¬" + fwFax2 + " " + fwDuplex2;
            }
            catch
            {
                // A failure in any read, in decoding, or in a cut whose start index runs past the
                // string discards every part and returns an empty string instead of a partial
                // value.
                return string.Empty;
            }
        }

        /// <summary>
        /// Keeps the text that starts two characters after the first '=', which skips the '=' and
        /// the character after it. Double quotes become spaces and the result is trimmed. Example:
        /// for v = "1.2" the '=' is at index 2, so Substring(4) gives "1.2" with its quotes, the
        /// quotes become spaces, and Trim leaves 1.2. With no '=', IndexOf returns -1, so only the
        /// first character is dropped. A string ending in '=' makes Substring throw, and
        /// GetFirmwareVersion catches that.
        /// </summary>
        private string CutStingFirmware(string firmware)
        {
            firmware = firmware.Substring(firmware.IndexOf('=') + 2).Replace('"', ' ').Trim();
            return firmware;
        }

        /// <summary>
        /// Adds the fixed counters first, then one counter per recognised row of the usage table.
        /// Every value is read with a separate SNMP request.
        /// </summary>
        public override void LoadCountersList()
        {
            // The Billing total comes from OidGeneral, inherited from the base class, and no Mono
            // value is set for it.
            Counter counter = new Counter(CounterType.Billing);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            Counter printsMono = new Counter(CounterType.PrintedPagesMono);
            printsMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", _printerDevice);
            printsMono.Mono = printsMono.Total;
            Statistic.AddCounter(_printerDevice, printsMono);

            // The three sibling rows ending in .1, .2 and .3 are summed into a single
            // PrintedPhotos counter, with no Mono value.
            Counter printsPhoto = new Counter(CounterType.PrintedPhotos);
            printsPhoto.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", _printerDevice);
            printsPhoto.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", _printerDevice);
            printsPhoto.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, printsPhoto);

            // Each single-row counter from the .52.21.1.3 table also copies its total into Mono,
            // whatever its type.
            Counter printsRelatorios = new Counter(CounterType.PrintedReports);
            printsRelatorios.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", _printerDevice);
            printsRelatorios.Mono = printsRelatorios.Total;
            Statistic.AddCounter(_printerDevice, printsRelatorios);

            Counter printsColors = new Counter(CounterType.PrintedPagesColor);
            printsColors.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", _printerDevice);
            printsColors.Mono = printsColors.Total;
            Statistic.AddCounter(_printerDevice, printsColors);

            Counter printsTrays = new Counter(CounterType.Tray_01);
            printsTrays.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", _printerDevice);
            printsTrays.Mono = printsTrays.Total;
            Statistic.AddCounter(_printerDevice, printsTrays);

            // Rows .5 through .8 of the same table are summed into one Multipurpose counter, and
            // the sum is copied into Mono.
            Counter printsMulti = new Counter(CounterType.Multipurpose);
            printsMulti.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", _printerDevice);
            printsMulti.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", _printerDevice);
            printsMulti.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", _printerDevice);
            printsMulti.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", _printerDevice);
            printsMulti.Mono = printsMulti.Total;
            Statistic.AddCounter(_printerDevice, printsMulti);

            // billcycle ends one past the last contiguous usage row, because the do-while probes
            // index 1, 2, … until a usage id comes back empty. Example: rows 1 to 3 answer and row
            // 4 is empty, so billcycle is 4 and the loop below visits 1, 2 and 3. The probe always
            // runs at least once, and the first empty index stops it, so rows after a gap are
            // never read.
            int billcycle = 0;

            // Only used as the TryParse output for each row; its starting value is never read.
            int usage_id = 0;
            do
                billcycle = billcycle + 1;
            while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + billcycle.ToString(), _printerDevice).ToString()));

            // Each row's id is fetched again here, so every row costs two id requests plus one
            // value request when its id matches a case.
            for (int i = 1; i < billcycle; i++)
            {
                //contador código de uso
                string t = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i.ToString(), _printerDevice).ToString();
                // Rows whose id does not parse as an integer are skipped. Ids with no matching
                // case fall through the switch without adding a counter.
                if (int.TryParse(t, out usage_id))
                {
                    // Each case reads the value column .52.1.1.3.i, which sits beside the id
                    // column .52.1.1.2.i, and adds one counter. Ids grouped in one case share a
                    // counter type, so if several of them appear, AddCounter is called once per
                    // row with the same type.
                    switch (usage_id)
                    {
                        case 999:
                            {
                                Counter counterCopyMono = new Counter(CounterType.CopiesMono);
                                counterCopyMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _printerDevice);
                                // Mono is set only when the device is flagged as not color;
                                // otherwise this method leaves Mono untouched, and the same rule
                                // holds in every case below.
                                if (!_printerDevice.IsColor)
                                {
                                    counterCopyMono.Mono = counterCopyMono.Total;
                                }                                
                                Statistic.AddCounter(_printerDevice, counterCopyMono);
                                break;
                            }
                        case 26:
                        case 893:
                        case 894:
                            {
                                Counter counterCopyableMono = new Counter(CounterType.CopiableMono);
                                counterCopyableMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _printerDevice);
                                if (!_printerDevice.IsColor)
                                {
                                    counterCopyableMono.Mono = counterCopyableMono.Total;
                                }
                                Statistic.AddCounter(_printerDevice, counterCopyableMono);
                                break;
                            }

                        case 898:
                            {
                                Counter counterCopyRed = new Counter(CounterType.CopiesRed);
                                counterCopyRed.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _printerDevice);
                                if (!_printerDevice.IsColor)
                                {
                                    counterCopyRed.Mono = counterCopyRed.Total;
                                }
                                Statistic.AddCounter(_printerDevice, counterCopyRed);
                                break;
                            }

                        case 27:
                            {
                                Counter counterCopyableRed = new Counter(CounterType.CopiableRed);
                                counterCopyableRed.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _printerDevice);
                                if (!_printerDevice.IsColor)
                                {
                                    counterCopyableRed.Mono = counterCopyableRed.Total;
                                }
                                Statistic.AddCounter(_printerDevice, counterCopyableRed);
                                break;
                            }

                        case 25:
                        case 910:
                            {
                                Counter counterCopyGreen = new Counter(CounterType.CopiesGreen);
                                counterCopyGreen.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _printerDevice);
                                if (!_printerDevice.IsColor)
                                {
                                    counterCopyGreen.Mono = counterCopyGreen.Total;
                                }
                                Statistic.AddCounter(_printerDevice, counterCopyGreen);
                                break;
                            }

                        case 46:
                            {
                                Counter counterCopyableGreen = new Counter(CounterType.CopiableGreen);
                                counterCopyableGreen.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _printerDevice);
                                if (!_printerDevice.IsColor)
                                {
                                    counterCopyableGreen.Mono = counterCopyableGreen.Total;
                                }
                                Statistic.AddCounter(_printerDevice, counterCopyableGreen);
                                break;
                            }

                        case 45:
                        case 100:
                        case 899:
                            {
                                Counter counterCopyBlue = new Counter(CounterType.CopiesBlue);
                                counterCopyBlue.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _printerDevice);
                                if (!_printerDevice.IsColor)
                                {
                                    counterCopyBlue.Mono = counterCopyBlue.Total;
                                }
                                Statistic.AddCounter(_printerDevice, counterCopyBlue);
                                break;
                            }

                        case 890:
                            {
                                Counter counterCopyableBlue = new Counter(CounterType.CopiableBlue);
                                // Here the total is added with += onto the new counter rather than
                                // assigned; the same applies to the Impressive case below.
                                counterCopyableBlue.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _printerDevice);
                                if (!_printerDevice.IsColor)
                                {
                                    counterCopyableBlue.Mono = counterCopyableBlue.Total;
                                }
                                Statistic.AddCounter(_printerDevice, counterCopyableBlue);
                                break;
                            }

                        case 891:
                            {
                                Counter counterTotalPrints = new Counter(CounterType.Impressive);
                                counterTotalPrints.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _printerDevice);
                                if (!_printerDevice.IsColor)
                                {
                                    counterTotalPrints.Mono = counterTotalPrints.Total;
                                }
                                Statistic.AddCounter(_printerDevice, counterTotalPrints);
                                break;
                            }

                        case 2:
                        case 892:
                            {
                                Counter counterPrintable = new Counter(CounterType.Printable);
                                counterPrintable.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _printerDevice);
                                if (!_printerDevice.IsColor)
                                {
                                    counterPrintable.Mono = counterPrintable.Total;
                                }
                                Statistic.AddCounter(_printerDevice, counterPrintable);
                                break;
                            }

                        case 3:
                        case 909:
                            {
                                Counter counterCopiablePrints = new Counter(CounterType.CopiablePrints);
                                counterCopiablePrints.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _printerDevice);
                                if (!_printerDevice.IsColor)
                                {
                                    counterCopiablePrints.Mono = counterCopiablePrints.Total;
                                }
                                Statistic.AddCounter(_printerDevice, counterCopiablePrints);
                                break;
                            }

                        case 1:
                        case 895:
                            {
                                Counter counterPrintsColor = new Counter(CounterType.PrintedColors);
                                counterPrintsColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _printerDevice);
                                if (!_printerDevice.IsColor)
                                {
                                    counterPrintsColor.Mono = counterPrintsColor.Total;
                                }
                                Statistic.AddCounter(_printerDevice, counterPrintsColor);
                                break;
                            }

                        case 903:
                            {
                                Counter counterMonoPrint = new Counter(CounterType.PrintedMono);
                                counterMonoPrint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _printerDevice);
                                if (!_printerDevice.IsColor)
                                {
                                    counterMonoPrint.Mono = counterMonoPrint.Total;
                                }
                                Statistic.AddCounter(_printerDevice, counterMonoPrint);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the supply list by running another model's loader on the same device object, then
        /// removes and retypes the entries it produced.
        /// </summary>
        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug(_printerDevice.Model + " using HL5340D's supplies loader");
            new HL5340D(_printerDevice).LoadSuppliesList();
            // Loops over a copy, so removing entries from SuppliesList inside the loop does not
            // break enumeration.
            foreach (Supply supply in new System.Collections.Generic.List<Supply>(_printerDevice.SuppliesList))
            {

                // Entries are dropped both by type and by description text ('fuser unit', 'laser
                // unit'); the text checks ignore case because of ToLower.
                if (supply.Type == SupplyType.TonerLaserFuserUnit)
                {
                    _printerDevice.SuppliesList.Remove(supply);
                }

                if (supply.Type == SupplyType.TonerWasteBottle)
                {
                    supply.ColorantValue = "Black";
                }

                if (supply.Description.ToLower().IndexOf("fuser unit") > -1)
                {
                    _printerDevice.SuppliesList.Remove(supply);
                }

                if (supply.Description.ToLower().IndexOf("laser unit") > -1)
                {
                    _printerDevice.SuppliesList.Remove(supply);
                }

                // The retyping checks run in order on every entry, so a later match overrides an
                // earlier one. For example, a description containing both "kit" and "laser" ends
                // up as BeltMaintenanceKit.
                if (supply.Description.ToLower().Contains("fuser"))
                {
                    supply.Type = SupplyType.Fuser;
                }

                if (supply.Description.ToLower().Contains("kit"))
                {
                    supply.Type = SupplyType.KitMaintenance;
                }

                if (supply.Description.ToLower().Contains("laser"))
                {
                    supply.Type = SupplyType.BeltMaintenanceKit;
                }
            }
        }
    }
}

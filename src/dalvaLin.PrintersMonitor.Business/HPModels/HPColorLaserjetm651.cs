/*
 * Reads an HP colour LaserJet's counters and supplies over SNMP and the device web pages, and sets
 * fixed capability flags: colour and duplex on, copy, fax and scan off. Counter loading starts
 * from the shared FutureSmart counters and adds A4 print figures whose keys depend on the web page
 * language. It then adds copy, scan and fax counters read over SNMP and swaps the first duplex
 * counter for one from the duplex engine. Supply loading walks the printer supply table by 1-based
 * index into the device's supply list. Later passes over that list read row x + 1 for list
 * position x, so list order must match the table rows. Those passes fill colorant, capacity, type,
 * level and unit, rescale values by unit, take a part number and fixed yield from the description,
 * compute status, read serial numbers and finally map localized types onto common ones.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Enums;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System;
using System.Collections.Generic;
using System.Linq;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Model reader that walks the standard printer supply table by index and adds localized
    /// web-page A4 counters plus copy, scan and fax counters.
    /// </summary>
    public class HPColorLaserjetm651 : HPStatistics
    {
        /// <summary>
        /// Only stores the device and logs it; all SNMP and web reads happen later, in the load
        /// methods.
        /// </summary>
        public HPColorLaserjetm651(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability getters ask the device nothing and always set the same fixed flags.
        /// </summary>
        public override void GetIsCopier()
        {
            this._printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            this._printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            this._printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this._printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this._printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            // Unlike the other models there is no try/catch, so an SNMP failure or a reply shorter
            // than two characters propagates to the caller.
            return SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", this._printerDevice).ToString().Remove(0, 2);
        }

        /// <summary>
        /// Order matters here: the FutureSmart defaults are added first, then the A4, copy, scan
        /// and fax counters, and only at the end is the duplex counter replaced.
        /// </summary>
        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(this._printerDevice).LoadCountersList();

            Counter countCopiers = new Counter(CounterType.Copias);
            // One helper instance serves both the language lookup and every counter read below, so
            // all keys are resolved against the same helper.
            HPCountersWebHelper webHelper = new HPCountersWebHelper(this._printerDevice);

            // The web page labels depend on the device language, so the counter keys differ per
            // language index.
            int languageIndex = webHelper.LanguageIndex();

            int pa4Total = 0;
            int pa4Mono = 0;
            int pa4Color = 0;

            // An unlisted language index leaves all three A4 values at zero and a zero Copias
            // counter is still added.
            switch (languageIndex)
            {
                case 1: //PORTUGUÊS
                    // Each key joins the localized print section label, the A4 enum name and a
                    // column name; for language 2 the total key reads
                    // UsagePage.ImpressionsByMediaSizeTable.Print.A4.Total.
                    pa4Total = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Imprimir." + HPWebCounterType.A4.ToString() + ".Total");
                    pa4Mono = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Imprimir." + HPWebCounterType.A4.ToString() + ".Monochrome");
                    pa4Color = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Imprimir." + HPWebCounterType.A4.ToString() + ".Color");
                    break;
                case 2: //INGLES
                    pa4Total = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Print." + HPWebCounterType.A4.ToString() + ".Total");
                    pa4Mono = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Print." + HPWebCounterType.A4.ToString() + ".Monochrome");
                    pa4Color = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Print." + HPWebCounterType.A4.ToString() + ".Color");
                    break;
                case 3: //ALEMÃO
                    pa4Total = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Drucken." + HPWebCounterType.A4.ToString() + ".Total");
                    pa4Mono = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Drucken." + HPWebCounterType.A4.ToString() + ".Monochrome");
                    pa4Color = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Drucken." + HPWebCounterType.A4.ToString() + ".Color");
                    break;
                case 4:
                    pa4Total = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Imprimer." + HPWebCounterType.A4.ToString() + ".Total");
                    pa4Mono = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Imprimer." + HPWebCounterType.A4.ToString() + ".Monochrome");
                    pa4Color = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Imprimer." + HPWebCounterType.A4.ToString() + ".Color");
                    break;
                case 5: //ITALIANO
                    pa4Total = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Stampa." + HPWebCounterType.A4.ToString() + ".Total");
                    pa4Mono = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Stampa." + HPWebCounterType.A4.ToString() + ".Monochrome");
                    pa4Color = webHelper.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Stampa." + HPWebCounterType.A4.ToString() + ".Color");
                    break;
            }

            // The Copias counter is filled from A4 print impressions by media size.
            countCopiers.Total += pa4Total;
            countCopiers.Mono += pa4Mono;
            countCopiers.Color += pa4Color;
            Statistic.AddCounter(this._printerDevice, countCopiers);


            Counter countPaginasCopiadas = new Counter(CounterType.PaginasCopiadas);
            // The mono and colour OIDs differ only in the arc after .16, and the same pairing is
            // used for the scan counter further down.
            countPaginasCopiadas.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.27.0", this._printerDevice);
            countPaginasCopiadas.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.1.27.0", this._printerDevice);
            // Copy totals are the sum of the mono and colour SNMP reads.
            countPaginasCopiadas.Total = countPaginasCopiadas.Mono + countPaginasCopiadas.Color; Statistic.AddCounter(this._printerDevice, countPaginasCopiadas);


            // Built like the copy counter: two SNMP reads, with the total taken as their sum
            // rather than read from the device.
            Counter contPaginasDigitalizadas = new Counter(CounterType.UnidadeDigitalizacao);
            contPaginasDigitalizadas.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.27.0", this._printerDevice);
            contPaginasDigitalizadas.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3.27.0", this._printerDevice);
            contPaginasDigitalizadas.Total = contPaginasDigitalizadas.Mono + contPaginasDigitalizadas.Color;
            Statistic.AddCounter(this._printerDevice, contPaginasDigitalizadas);

            Counter contPaginasEnviadasFax = new Counter(CounterType.PaginasEnviadasFax);
            contPaginasEnviadasFax.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.10.27.0", this._printerDevice);
            contPaginasEnviadasFax.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.6.27.0", this._printerDevice);
            contPaginasEnviadasFax.Total = contPaginasEnviadasFax.Mono + contPaginasEnviadasFax.Color;
            Statistic.AddCounter(this._printerDevice, contPaginasEnviadasFax);

            //Remove counters with incorrect values
            foreach (Counter c in _printerDevice.CountersList.ToList<Counter>())
            {
                // The loop walks a ToList copy, so removing from CountersList does not disturb the
                // enumeration; the break means only the first duplex counter found is removed.
                if (c.Type.Equals(CounterType.PaginasDuplex))
                {
                    _printerDevice.CountersList.Remove(c);
                    break;
                }
            }

            // Must run after the removal above, otherwise its counter would be removed instead.
            new HPDuplexEngine(this._printerDevice).LoadCountersList();



        }

        /// <summary>
        /// Every pass after the first walk addresses supplies by list position, so the position a
        /// supply gets in the first loop decides which table row all of its later reads hit.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Supply indices are 1-based and the walk stops at the first read error or empty
            // description.
            int i = 1;
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    // The row index is appended to the description column prefix, so i = 3 queries
                    // OidDescriptionInitial followed by 3.
                    object objDescription = SnmpHelpers.SnmpHelper.GetResponse(OidDescriptionInitial + i.ToString(), this._printerDevice);
                    if (objDescription is string)
                    {
                        supply.Description = objDescription.ToString();
                        // Replaces characters that arrive mis-encoded in Portuguese descriptions
                        // with ç and ã.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (objDescription is OctetString)
                    {
                        if ((objDescription as OctetString) != null)
                        {
                            supply.Description = this.HexToString(objDescription);
                        }
                        // If objDescription is neither string nor OctetString, Description keeps
                        // its initial value and the length check below decides whether the walk
                        // ends.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    break;
                }
                // An empty description is taken as the end of the table, so no supply with an
                // empty description is ever added.
                if (supply.Description.Length == 0)
                {
                    break;
                }
                // Only supplies that got past both stop conditions are added, and i advances only
                // after that, so the indices stay contiguous from 1.
                Statistic.AddSupply(this._printerDevice, supply);

                ++i;
            }

            // Colorant index column of the supply table, suffixed below with the 1-based row
            // number.
            string oidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int x = 0; x < this._printerDevice.SuppliesList.Count; x++)
            {
                Supply s = this._printerDevice.SuppliesList[x];

                // Table rows are assumed to follow list order, so list position x maps to SNMP
                // index x + 1.
                s.ColorantIndex = SnmpHelpers.SnmpHelper.GetResponseInt32(oidColorantIndex + Convert.ToString(x + 1), this._printerDevice);
                // The stored control id is the level column for the same row.
                s.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(x + 1);
            }

            // Colorant name table prefix; unlike the other columns, it is suffixed with the
            // supply's colorant index, not with its list position.
            string oidStandardColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int x = 0; x < this._printerDevice.SuppliesList.Count; x++)
            {
                Supply s = this._printerDevice.SuppliesList[x];
                // A colorant index of 0 means the device names no colorant, so the colour is
                // guessed from the description in English, Spanish or Portuguese.
                if (s.ColorantIndex == 0)
                {
                    // The checks run in order and the first match wins, so a description
                    // containing both black and cyan becomes black; one matching none becomes
                    // NoApply.
                    if (s.Description.ToLower().IndexOf("black") > -1 || s.Description.ToLower().Contains("negro") || s.Description.ToLower().Contains("preto"))
                    {
                        s.ColorantValue = "black";
                    }
                    else if (s.Description.ToLower().IndexOf("cyan") > -1 || s.Description.ToLower().Contains("ciano"))
                    {
                        s.ColorantValue = "cyan";
                    }
                    else if (s.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        s.ColorantValue = "magenta";
                    }
                    else if (s.Description.ToLower().IndexOf("yellow") > -1 || s.Description.ToLower().Contains("amarillo") || s.Description.ToLower().Contains("amarelo"))
                    {
                        s.ColorantValue = "yellow";
                    }
                    else
                    {
                        s.ColorantValue = "NoApply";
                    }
                }
                else
                {
                    try
                    {
                        // If this read fails, ColorantValue stays as it was and the supply is
                        // still processed.
                        s.ColorantValue = SnmpHelpers.SnmpHelper.GetResponse(oidStandardColorantValue + s.ColorantIndex.ToString(), this._printerDevice).ToString().Trim();
                        // The device's colorant name is mapped onto the same four names and
                        // NoApply as the description fallback, so both paths give the same set of
                        // values.
                        if (s.ColorantValue.ToLower().IndexOf("black") > -1 || s.ColorantValue.ToLower().Contains("negro") || s.ColorantValue.ToLower().Contains("preto"))
                        {
                            s.ColorantValue = "black";
                        }
                        else if (s.ColorantValue.ToLower().IndexOf("cyan") > -1 || s.ColorantValue.ToLower().Contains("ciano"))
                        {
                            s.ColorantValue = "cyan";
                        }
                        else if (s.ColorantValue.ToLower().IndexOf("magenta") > -1)
                        {
                            s.ColorantValue = "magenta";
                        }
                        else if (s.ColorantValue.ToLower().IndexOf("yellow") > -1 || s.ColorantValue.ToLower().Contains("amarillo") || s.ColorantValue.ToLower().Contains("amarelo"))
                        {
                            s.ColorantValue = "yellow";
                        }
                        else
                        {
                            s.ColorantValue = "NoApply";
                        }
                    }
                    catch { }
                }
            }

            // Four column prefixes of the supply table, each read below with row x + 1 for list
            // position x.
            string oidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string oidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (int x = 0; x < this._printerDevice.SuppliesList.Count; x++)
            {
                Supply s = this._printerDevice.SuppliesList[x];
                s.MaxCapacity = SnmpHelpers.SnmpHelper.GetResponseInt32(oidMaxCapacity + Convert.ToString(x + 1), this._printerDevice);

                // The raw SNMP type number is cast straight to SupplyType; it is remapped to the
                // model's own names at the end.
                s.Type = (SupplyType)SnmpHelpers.SnmpHelper.GetResponseInt32(oidType + Convert.ToString(x + 1), this._printerDevice);

                s.Level = SnmpHelpers.SnmpHelper.GetResponseInt32(oidLevel + Convert.ToString(x + 1), this._printerDevice);
                s.Unit = SnmpHelpers.SnmpHelper.GetResponseInt32(oidUnit + Convert.ToString(x + 1), this._printerDevice);

            }

            foreach (Supply s in this._printerDevice.SuppliesList)
            {
                // Unit 13 values are scaled by 2.5, e.g. 1000 becomes 2500; a conversion failure
                // marks the value as -2.
                if (s.Unit == 13)
                {
                    // Convert.ToInt32 on a double rounds to the nearest integer, and a value too
                    // large for int throws OverflowException, which the catch turns into -2.
                    try
                    {
                        double MaxCapacity = (Convert.ToDouble(s.MaxCapacity) * 2.5);
                        s.MaxCapacity = Convert.ToInt32(MaxCapacity);
                    }
                    catch
                    {
                        s.MaxCapacity = -2;
                    }
                    try
                    {
                        double Level = (Convert.ToDouble(s.Level) * 2.5);
                        s.Level = Convert.ToInt32(Level);
                    }
                    catch
                    {
                        s.Level = -2;
                    }

                }
                else if (s.Unit == 15)
                {
                    // The guard leaves zero or negative capacities untouched. For a black supply
                    // with capacity 100 and level 50, capacity becomes 400 and level becomes 50 *
                    // 400 / 100 = 200, by integer division.
                    if (s.MaxCapacity > 0)
                    {
                        // Only English colour names are matched here, so other-language
                        // descriptions keep the raw values.
                        if (s.Description.ToLower().IndexOf("black") > -1)
                        {
                            s.MaxCapacity *= 4;
                            s.Level = (s.Level * s.MaxCapacity) / 100;
                        }
                        else if (s.Description.ToLower().IndexOf("cyan") > -1)
                        {
                            s.MaxCapacity *= 7;
                            s.Level = (s.Level * s.MaxCapacity) / 100;
                        }
                        else if (s.Description.ToLower().IndexOf("yellow") > -1)
                        {
                            s.MaxCapacity *= 7;
                            s.Level = (s.Level * s.MaxCapacity) / 100;
                        }
                        else if (s.Description.ToLower().IndexOf("magenta") > -1)
                        {
                            s.MaxCapacity *= 7;
                            s.Level = (s.Level * s.MaxCapacity) / 100;
                        }
                    }
                }
                else if (s.Unit == 18)
                {
                    // Both values are divided by the same factor and rounded; for example,
                    // 261246.4 becomes 100.
                    double MaxCapacity = (Convert.ToDouble(s.MaxCapacity) / 2612.464);
                    s.MaxCapacity = Convert.ToInt32(MaxCapacity);

                    MaxCapacity = (Convert.ToDouble(s.Level) / 2612.464);
                    s.Level = Convert.ToInt32(MaxCapacity);

                }
                else if (s.Unit == 19)
                {
                    // Unit 19 has no capacity, so -2 is stored and the raw level is used directly
                    // as the remaining status further down.
                    s.MaxCapacity = -2;
                }

                try
                {
                    // The last space-separated word is the candidate part number. For the
                    // description Toner Q7553X it is Q7553X, which is 6 characters and kept. With
                    // no space, LastIndexOf gives -1, Substring throws, and the catch stores an
                    // empty part number.
                    int idx = s.Description.LastIndexOf(" ");
                    int length = s.Description.Length - idx;
                    string pn = s.Description.Substring(idx, length).Trim();
                    // Here the limit is eight characters and "none" is not filtered, unlike the
                    // M553 reader.
                    if (pn.Length <= 8)
                    {
                        s.PartNumber = pn.Trim();
                    }
                    else
                    {
                        s.PartNumber = string.Empty;
                    }

                }
                catch
                {
                    s.PartNumber = string.Empty;
                }

                // A known part number overrides any capacity computed above with a fixed page
                // yield.
                if (s.PartNumber.Length > 0)
                {
                    // The match is case-insensitive through ToLower. Only MaxCapacity is replaced
                    // here and Level keeps whatever the unit step produced; unlisted part numbers
                    // keep the computed capacity.
                    switch (s.PartNumber.ToLower())
                    {
                        case "c4127x":
                            s.MaxCapacity = 10000; break;

                        case "q1338a":
                            s.MaxCapacity = 12000; break;

                        case "c8061x":
                            s.MaxCapacity = 10000; break;

                        case "c8061a":
                            s.MaxCapacity = 6000; break;

                        case "c7115a": //2500
                            s.MaxCapacity = 2500; break;
                        case "q2612a":
                            s.MaxCapacity = 2000; break;
                        case "c4092a":
                            s.MaxCapacity = 2500; break;
                        case "q2624a":
                            s.MaxCapacity = 2500; break;
                        case "q5949a":
                            s.MaxCapacity = 2500; break;
                        case "c7115x": //3500
                            s.MaxCapacity = 3500; break;
                        case "q2613a":
                            s.MaxCapacity = 2500; break;
                        case "q2613x":
                            s.MaxCapacity = 4000; break;
                        case "q5949x":
                            s.MaxCapacity = 6000; break;
                        case "q7553a":
                            s.MaxCapacity = 3000; break;
                        case "q7553x":
                            s.MaxCapacity = 7000; break;
                        case "c4096a": //5000
                            s.MaxCapacity = 5000; break;
                        case "q2610a":
                            s.MaxCapacity = 6000; break;
                        case "q6511a":
                            s.MaxCapacity = 6000; break;
                        case "q6511x":
                            s.MaxCapacity = 12000; break;
                        case "q7551a":
                            s.MaxCapacity = 6500; break;
                        case "q7551x":
                            s.MaxCapacity = 13000; break;
                        case "c3906a":
                            s.MaxCapacity = 2500; break;
                        case "ce255a": //6000
                            s.MaxCapacity = 6000; break;
                        case "ce255x": //12000
                            s.MaxCapacity = 12000; break;
                        case "cc530a": //3500
                            s.MaxCapacity = 3500; break;
                        case "cc531a": //2800
                            s.MaxCapacity = 2800; break;
                        case "cc532a": //2800
                            s.MaxCapacity = 2800; break;
                        case "cc533a": //2800
                            s.MaxCapacity = 2800; break;
                        case "ce505a": //2300
                            s.MaxCapacity = 2300; break;
                        case "ce505x": //6500
                            s.MaxCapacity = 6500; break;
                    }
                }
                // CalcStatusSupply is skipped for unit 19, which has no usable capacity.
                if (s.Unit == 19)
                {
                    s.StatusRemain = s.Level;
                }
                else
                {
                    // Status is computed after unit scaling and the yield table, so it sees the
                    // final capacity and level.
                    s.CalcStatusSupply();
                }
            }

            // Runs after status calculation, so a slow or failing serial read cannot affect
            // capacity or status.
            for (int x = 0; x < this._printerDevice.SuppliesList.Count; x++)
            {
                // Serial numbers are read per 1-based supply index; failures leave an empty
                // string.
                this._printerDevice.SuppliesList[x].SerialNumber = GetSerialNumberFromSupply(x + 1);
            }

            // Maps the model's localized supply types onto the common type names used elsewhere.
            foreach (Supply s in this._printerDevice.SuppliesList)
            {
                // The type mapping is the last pass, so every earlier step, CalcStatusSupply
                // included, sees the raw type cast from SNMP.
                if (s.Type == SupplyType.KitRoloMDF)
                {
                    s.Type = SupplyType.Separator;
                }

                if (s.Type == SupplyType.KitManutenção)
                {
                    s.Type = SupplyType.MaintenanceKit;
                }

                if (s.Type == SupplyType.KitFusor)
                {
                    s.Type = SupplyType.FuserKit;
                }

                if (s.Type == SupplyType.KitRoloAlimentação)
                {
                    s.Type = SupplyType.Feeder;
                }

            }
        }

        /// <summary>
        /// The 1-based supply id is placed just before the trailing .0, so supplyID 2 queries the
        /// OID ending in 1.3.2.0. A null reply throws on ToString and, like any other failure,
        /// returns an empty string.
        /// </summary>
        private string GetSerialNumberFromSupply(Int32 supplyID)
        {
            try
            {
                var d = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", this._printerDevice);
                // The first two characters of the reply are dropped; a reply shorter than two
                // characters throws and returns empty.
                return d.ToString().Substring(2);

            }
            catch
            {
                return string.Empty;
            }
        }
    }
}

/*
 * Reads statistics for one fixed device model and writes them into a PrinterDevice: capability
 * flags, firmware text, supplies and page counters. Most values come from SNMP reads against the
 * vendor's private MIB branch and the standard Printer MIB. The constructor stores the device, and
 * every later method reads from and writes into that same object through SnmpHelper,
 * Statistic.AddCounter and Statistic.AddSupply. LoadSuppliesList and LoadCountersList each call
 * the base implementation first and then reshape its result. Supplies are classified by
 * description keywords in several languages and five fixed supply rows are appended; several base
 * counters are removed and replaced by model-specific reads. The A4 counters depend on
 * GetA4UnitsCounter, whose 0 or 1 result decides whether a fallback A4 counter is rebuilt.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    //Based on HP Device MIB v54.0
    //Product Family = HP Color LaserJet, 
    //Engine Class  = MFP, Color Multi-pass Hi65/E-Host, 
    //Platform Characteristics = MFP, Color, Base Engine memory, MIO Slot, MIO2 Slot, Expandable memory, 
    //Service Price Points = Unknown, price 1499<E<=1999

    public class HPColorLaserJetMFPE87640: HPStatistics
    {
        #region constructors
        /// <summary>
        /// The device is kept in printerDevice so that every later SNMP read and every AddCounter or AddSupply
        /// call targets it.
        /// </summary>
        public HPColorLaserJetMFPE87640(PrinterDevice printerDevice) : base()
        {
            // The field must be set before any override runs, because each of them reads and
            // writes printerDevice and none of them checks it for null.
            this.printerDevice = printerDevice;
            // Logs the device identity before any SNMP traffic. This ties the log lines that
            // follow to one device, and no read happens here.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion

        #region Is
        #region GetIsCopier
        /// <summary>
        /// This method and the four Is methods after it send no SNMP request. They set a capability
        /// flag to true because the class serves one model whose features are fixed, so the flag is
        /// true whatever the device answers.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
            return;
        }
        #endregion

        #region GetIsFax
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
            return;
        }
        #endregion

        #region GetIsColor
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
            return;
        }
        #endregion

        #region GetIsDuplex
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
            return;
        }
        #endregion

        #region GetIsScan
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
            return;
        }
        #endregion
        #endregion

        #region Info
        #region GetFirmwareVersion
        /// <summary>
        /// Returns the firmware date and revision joined by "¬", or an empty string if any step
        /// fails.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                // Both reads use scalar OIDs in the vendor's private branch. ToString is called
                // directly on each response, so a null response throws and lands in the catch.
                string FirmwareDateResponse = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0",printerDevice).ToString();
                string FirmwareRevisionResponse = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0",printerDevice).ToString();
                string convertedFirmwareDateResponse = HexToString(FirmwareDateResponse);
                string convertedFirmwareRevisionResponse = HexToString(FirmwareRevisionResponse);

                // The first two characters of each converted string are dropped before joining. If
                // the conversions give "XYdate" and "XYrev", the result is "date¬rev". A converted
                // string shorter than two characters makes Remove throw
                // ArgumentOutOfRangeException, which the catch turns into an empty string.
                return convertedFirmwareDateResponse.Remove(0, 2) + "¬" + convertedFirmwareRevisionResponse.Remove(0, 2);
            }
            catch
            {
                // Every failure, whether an SNMP error, a null response or a short string,
                // collapses to an empty string rather than propagating, so callers cannot tell
                // which step failed.
                return string.Empty;
            }
        }
        #endregion
        #endregion

        #region Supply
        #region LoadSuppliesList
        public override void LoadSuppliesList()
        {
            // The base call fills printerDevice.SuppliesList first. The loop below only adjusts
            // entries that already exist and adds none, so the list can be safely enumerated with
            // foreach.
            base.LoadSuppliesList();

            #region classify the Description:
            // Every matching block runs; there is no else. When a description matches several
            // vocabularies, the last matching block sets Type and PartNumber. The Spanish belt
            // phrase "cinta de transferencia" is only in the transfer belt list, and the roller
            // list has "rodillo de transferencia". The colour tests run first, so a "tambour noir"
            // description also gets ColorantValue Black.
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                #region Toner

                // Each test lowercases the description again before matching, so matching ignores
                // case. A null Description would throw NullReferenceException here and is not
                // guarded.
                if (supply.Description.ToLower().Contains("noir") ||
                    supply.Description.ToLower().Contains("black") ||
                    supply.Description.ToLower().Contains("negro") ||
                    supply.Description.ToLower().Contains("zwarte") ||
                    supply.Description.ToLower().Contains("czarny") ||
                    supply.Description.ToLower().Contains("negre") ||
                    supply.Description.ToLower().Contains("nero") ||
                    supply.Description.ToLower().Contains("dubh") ||
                    supply.Description.ToLower().Contains("preto"))
                {
                    // Only ColorantValue is set here; Type and PartNumber stay as they were. This
                    // lets a toner, drum or kit keep its own classification while still gaining a
                    // colour.
                    supply.ColorantValue = "Black";
                }

                if (supply.Description.ToLower().Contains("cyan") ||
                    supply.Description.ToLower().Contains("cyaan") ||
                    supply.Description.ToLower().Contains("cian") ||
                    supply.Description.ToLower().Contains("cyjan"))
                {
                    // The colour blocks are independent ifs. A description naming two colours ends
                    // with the later one, for example "black and cyan" gives Cyan.
                    supply.ColorantValue = "Cyan";
                }

                if (supply.Description.ToLower().Contains("magenta"))
                {
                    supply.ColorantValue = "Magenta";
                }

                if (supply.Description.ToLower().Contains("jaune") ||
                    supply.Description.ToLower().Contains("amarillo") ||
                    supply.Description.ToLower().Contains("gele") ||
                    supply.Description.ToLower().Contains("groc") ||
                    supply.Description.ToLower().Contains("giallo") ||
                    supply.Description.ToLower().Contains("buí") ||
                    supply.Description.ToLower().Contains("yellow"))
                {
                    // "gele" and "buí" are substring matches, so any description containing them,
                    // even inside a longer word, is tagged Yellow.
                    supply.ColorantValue = "Yellow";
                }
                #endregion
                #region TransferKit
                if (supply.Description.ToLower().Contains("courroie de transfert") ||
                    supply.Description.ToLower().Contains("transfer belt") ||
                    supply.Description.ToLower().Contains("correia transf") ||
                    supply.Description.ToLower().Contains("cinta de transferencia") ||
                    supply.Description.ToLower().Contains("overdrachtband") ||
                    supply.Description.ToLower().Contains("pasek transferu") ||
                    supply.Description.ToLower().Contains("cinturó de transferència") ||
                    supply.Description.ToLower().Contains("cinghia di trasferimento") ||
                    supply.Description.ToLower().Contains("crios aistrithe"))
                {
                    // The part number is taken from the text after the first "hp" in the
                    // description. See GetPartNumberOnSupply for how that text is cut.
                    supply.Type = SupplyType.TransferKit;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }
                #endregion
                #region Pickup Roller
                if (supply.Description.ToLower().Contains("rouleau d'entra") ||
                    supply.Description.ToLower().Contains("pickup roller") ||
                    supply.Description.ToLower().Contains("rolo de entrada") ||
                    supply.Description.ToLower().Contains("invoerrol") ||
                    supply.Description.ToLower().Contains("corró d’entrada") ||
                    supply.Description.ToLower().Contains("rullo di ingresso") ||
                    supply.Description.ToLower().Contains("sorcóir ionchuir"))
                {
                    // Pickup rollers, separator rollers and tray roll kits all share
                    // SupplyType.RollerKit, but only pickup and separator rollers get a
                    // PartNumber.
                    supply.Type = SupplyType.RollerKit;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }
                #endregion
                #region FuserKit
                if (supply.Description.ToLower().Contains("kit de fusion") ||
                    supply.Description.ToLower().Contains("fusion kit") ||
                    supply.Description.ToLower().Contains("kit do fusor") ||
                    supply.Description.ToLower().Contains("fusiekit") ||
                    supply.Description.ToLower().Contains("kit de fusio") ||
                    supply.Description.ToLower().Contains("kit de fusio") ||
                    supply.Description.ToLower().Contains("kit di fusione") ||
                    supply.Description.ToLower().Contains("trealamh comhleá"))
                {
                    // Fuser kits get a Type but no PartNumber, so their PartNumber keeps whatever
                    // the base load set.
                    supply.Type = SupplyType.FuserKit;
                }
                #endregion
                #region Separator Film
                if (supply.Description.ToLower().Contains("paration baa") ||
                    supply.Description.ToLower().Contains("rolo separador") ||
                    supply.Description.ToLower().Contains("rodillo separador") ||
                    supply.Description.ToLower().Contains("scheidingsrol") ||
                    supply.Description.ToLower().Contains("rotlle separador") ||
                    supply.Description.ToLower().Contains("rullo separatore") ||
                    supply.Description.ToLower().Contains("rolla deighilteora"))
                {
                    // This block sets the same RollerKit type as the pickup roller block above. A
                    // description matching both gives the same result whichever runs last.
                    supply.Type = SupplyType.RollerKit;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }
                #endregion
                #region Tray roll kit
                if (supply.Description.ToLower().Contains("kit du rouleau du bac") ||
                    supply.Description.ToLower().Contains("tray roll kit") ||
                    supply.Description.ToLower().Contains("kit de rolos de bandeja") ||
                    supply.Description.ToLower().Contains("kit de rodillo de bandeja") ||
                    supply.Description.ToLower().Contains("dienblad rolkit") ||
                    supply.Description.ToLower().Contains("kit de rotllos de safata") ||
                    supply.Description.ToLower().Contains("kit rotolo vassoio") ||
                    supply.Description.ToLower().Contains("trealamh rolla tráidire"))
                {
                    // Tray roll kits get no PartNumber here.
                    supply.Type = SupplyType.RollerKit;
                }
                #endregion
                #region WasteContainer
                if (supply.Description.ToLower().Contains("ration de toner") ||
                    supply.Description.ToLower().Contains("toner collection unit") ||
                    supply.Description.ToLower().Contains("unidade de coleta de toner") ||
                    supply.Description.ToLower().Contains("unidad de recogida de tóner") ||
                    supply.Description.ToLower().Contains("tonerafvaleenheid") ||
                    supply.Description.ToLower().Contains("unitat de recollida de tòner") ||
                    supply.Description.ToLower().Contains("unità di raccolta del toner") ||
                    supply.Description.ToLower().Contains("aonad bailiúcháin tonóra"))
                {
                    // The French phrase is matched as the fragment "ration de toner", so it also
                    // matches any longer word that ends that way.
                    supply.Type = SupplyType.WasteContainer;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }
                #endregion
                #region TransferRoller
                if (supply.Description.ToLower().Contains("rouleaux de transfert") ||
                    supply.Description.ToLower().Contains("transfer roll") ||
                    supply.Description.ToLower().Contains("rolo de transferência") ||
                    supply.Description.ToLower().Contains("rodillo de transferencia") ||
                    supply.Description.ToLower().Contains("overdrachtbroodje") ||
                    supply.Description.ToLower().Contains("rotllo de transferència") ||
                    supply.Description.ToLower().Contains("rullo di trasferimento") ||
                    supply.Description.ToLower().Contains("rolla aistrithe"))
                {
                    // This block runs after the transfer belt block. A description containing
                    // "transfer roll" together with "transfer belt" ends as TransferRoller.
                    supply.Type = SupplyType.TransferRoller;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }
                #endregion

                #region Stapling Supplies
                if (supply.Description.ToLower().Contains("agrafeuse") ||
                    supply.Description.ToLower().Contains("stapler") ||
                    supply.Description.ToLower().Contains("agrafador") ||
                    supply.Description.ToLower().Contains("engrapadora") ||
                    supply.Description.ToLower().Contains("nietmachine") ||
                    supply.Description.ToLower().Contains("grapadora") ||
                    supply.Description.ToLower().Contains("cucitrice") ||
                    supply.Description.ToLower().Contains("stáplóir"))
                {
                    // Stapler supplies keep their existing Type. Only the capacity marker -2 and
                    // the part number are set.
                    supply.MaxCapacity = -2;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }

                if (supply.Description.ToLower().Contains("nettoyage transfert") ||
                    supply.Description.ToLower().Contains("limpeza de transferência") ||
                    supply.Description.ToLower().Contains("transfer cleaning") ||
                    supply.Description.ToLower().Contains("transferencia de limpieza") ||
                    supply.Description.ToLower().Contains("transfer schoonmaken") ||
                    supply.Description.ToLower().Contains("neteja de transferència") ||
                    supply.Description.ToLower().Contains("trasferimento di pulizia") ||
                    supply.Description.ToLower().Contains("glanadh aistrithe"))
                {
                    // The part number is set before the type here, the reverse of the other
                    // blocks. Neither assignment depends on the other, so the order has no effect.
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                    supply.Type = SupplyType.MAINTENANCEKIT;
                }

                if (supply.Description.ToLower().Contains("tambour noir") ||
                    supply.Description.ToLower().Contains("tambor preto") ||
                    supply.Description.ToLower().Contains("tambor negro") ||
                    supply.Description.ToLower().Contains("black drum") ||
                    supply.Description.ToLower().Contains("zwarte trommel") ||
                    supply.Description.ToLower().Contains("tambor negre") ||
                    supply.Description.ToLower().Contains("tamburo nero") ||
                    supply.Description.ToLower().Contains("druma dubh"))
                {
                    // The drum block only sets PartNumber. Its colour already came from the
                    // "noir"/"black" test above, and its type is left as it was.
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }
                #endregion

                // This tests the Type the supply already holds, whether it came from the base load
                // or from an earlier block in this pass. No block in this loop assigns
                // CartridgeBlack or ImageUnitBlack.
                if (supply.Type == SupplyType.CartridgeBlack ||
                    supply.Type == SupplyType.ImageUnitBlack)
                {
                    // Black cartridges and black image units get a part number even when none of
                    // the keyword blocks matched their description.
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }
            }
            #endregion

            #region Registering supplies by priority without pseudostaple
            // Five supply rows, indexes 23 to 27 of the standard Printer MIB supplies table, are
            // read directly and appended after the loop. Adding them after the loop keeps them out
            // of the keyword classification above, and every one of them is given RollerKit.
            Supply supply9 = new Supply();
            // Column 6 of the supplies table supplies the description, and column 9 below supplies
            // the remaining level for the same index.
            supply9.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", printerDevice).ToString();
            // Indexes 23 to 25 pass PrinterDevice to the remaining-level read, while index 26
            // passes printerDevice.
            supply9.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23",PrinterDevice);
            // Level and MaxCapacity are set to fixed markers instead of being derived from the
            // remaining value, so these rows carry only StatusRemain as a live reading.
            supply9.MaxCapacity = -2;
            supply9.Level = -3;
            // Of the five fixed rows, only index 23 gets a part number from its description.
            supply9.PartNumber = GetPartNumberOnSupply(supply9.Description);
            supply9.Type = SupplyType.RollerKit;
            // Each row is handed to Statistic.AddSupply together with the device, so it is
            // registered in the same way as supplies from the base load.
            Statistic.AddSupply(printerDevice, supply9);

            // Index 24 follows the same pattern as index 23, but without a part number.
            Supply supply10 = new Supply();
            supply10.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", printerDevice).ToString();
            supply10.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.24",PrinterDevice);
            supply10.MaxCapacity = -2;
            supply10.Level = -3;
            supply10.Type = SupplyType.RollerKit;
            Statistic.AddSupply(printerDevice, supply10);

            // Index 25 follows the same pattern, again without a part number.
            Supply supply11 = new Supply();
            supply11.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", printerDevice).ToString();
            supply11.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25",PrinterDevice);
            supply11.MaxCapacity = -2;
            supply11.Level = -3;
            supply11.Type = SupplyType.RollerKit;
            Statistic.AddSupply(printerDevice, supply11);

            // Index 26 follows the same pattern, without a part number.
            Supply supply12 = new Supply();
            supply12.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.26", printerDevice).ToString();
            supply12.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.26",PrinterDevice);
            supply12.MaxCapacity = -2;
            supply12.Level = -3;
            supply12.Type = SupplyType.RollerKit;
            Statistic.AddSupply(printerDevice, supply12);

            // Index 27 follows the same pattern, without a part number.
            Supply supply13 = new Supply();
            supply13.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.27", printerDevice).ToString();
            supply13.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.27", printerDevice);
            supply13.MaxCapacity = -2;
            supply13.Level = -3;
            supply13.Type = SupplyType.RollerKit;
            Statistic.AddSupply(printerDevice, supply13);
            #endregion
        }
        #endregion
        #endregion

        #region Counters
        #region LoadCountersList
        public override void LoadCountersList()
        {
            // The base implementation fills CountersList first, and the removals below depend on
            // its entries already being present.
            base.LoadCountersList();

            // The loop works over a copy of the list so that entries can be removed from
            // printerDevice.CountersList while iterating. Removing from the live list inside foreach would
            // throw.
            List<Counter> toRemove = printerDevice.CountersList.ToList();
            foreach (Counter count in toRemove)
            {
                // The four removal tests together drop seven counter types: PrintedPages,
                // TotalPages, Print, Printer, Scan, ScanFlat and FaxTx. Of these, TotalPages,
                // Printer, Scan, ScanFlat and FaxTx are added again below from model-specific
                // OIDs. PrintedPages and Print are not added again in this method.
                if (count.Type.Equals(CounterType.PrintedPages) ||
                    count.Type.Equals(CounterType.TotalPages))
                {
                    printerDevice.CountersList.Remove(count);
                }

                if (count.Type.Equals(CounterType.Print) ||
                    count.Type.Equals(CounterType.Printer))
                {
                    printerDevice.CountersList.Remove(count);
                }

                if (count.Type.Equals(CounterType.Scan) ||
                    count.Type.Equals(CounterType.ScanFlat))
                {
                    printerDevice.CountersList.Remove(count);
                }

                if (count.Type.Equals(CounterType.FaxTx))
                {
                    printerDevice.CountersList.Remove(count);
                }
            }

            #region HPDuplexEngine / HPScan
            // The two engine objects run after the removal loop. Counters they add are therefore
            // not touched by that loop, and both write into the same printerDevice.
            new HPDuplexEngine(printerDevice).LoadCountersList();
            new HPScan(printerDevice).LoadCountersList();
            #endregion

            #region End of Job Impressions
            // Each counter below follows the same steps: read Mono and Color, set Total to their
            // sum, then register with Statistic.AddCounter. For example, Mono 1200 and Color 300
            // give Total 1500.
            Counter count2006 = new Counter(CounterType.CopyingOperation);
            count2006.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", printerDevice);
            count2006.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", printerDevice);
            count2006.Total = count2006.Mono + count2006.Color;
            Statistic.AddCounter(printerDevice, count2006);
            #endregion

            #region Total Impressions
            Counter count1 = new Counter(CounterType.TotalPages);
            // TotalPages takes a single value from the inherited OidGeneral and has no Mono or
            // Color split.
            count1.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, count1);
            #endregion

            #region Print Impressions
            Counter count2 = new Counter(CounterType.Printer);
            // Each colour sums two page-type readings, so Mono is the value at index 1.2 plus the
            // value at index 1.258, and Color is the value at 2.2 plus the value at 2.258.
            count2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", printerDevice);//page type - monochrome - 2 - four for PCL host
            count2.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.258.0", printerDevice);//page type - passthrough for PCL host
            count2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.2.0", printerDevice);//page type - colored - 2 - five for PCL host
            count2.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.258.0", printerDevice);//page type - passthrough for PCL host
            count2.Total = count2.Mono + count2.Color;
            Statistic.AddCounter(printerDevice, count2);
            #endregion

            #region Copies Total
            // Copier, fax and feed-failure counters use the same table as the print counter. Only
            // the last index changes: 3 for copies, 10 for fax pages, 27 for fax edges and 101 for
            // feed failures.
            Counter count8 = new Counter(CounterType.Copier);
            count8.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0",printerDevice);
            count8.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.3.0",printerDevice);
            count8.Total = count8.Mono + count8.Color;
            Statistic.AddCounter(printerDevice, count8);
            #endregion

            #region Fax:Pages
            Counter count2418 = new Counter(CounterType.FaxCommunication);
            count2418.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0",printerDevice);
            count2418.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.10.0",printerDevice);
            count2418.Total = count2418.Mono + count2418.Color;
            Statistic.AddCounter(printerDevice, count2418);
            #endregion

            #region Fax Transmitted: Edges
            // FaxTx is added again here after being removed above, so its value comes only from
            // these edge counts.
            Counter count5 = new Counter(CounterType.FaxTx);
            count5.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.27.0",printerDevice);//page type - monochrome (1), total edge page count
            count5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.27.0",printerDevice);//page type - colored (2), total edge page count
            count5.Total = count5.Mono + count5.Color;
            Statistic.AddCounter(printerDevice, count5);
            #endregion

            #region Scan from ADF
            //MIB not matching with our avarage counter for these devices, but this is the right for the firmware version 
            Counter count6 = new Counter(CounterType.Scan);
            // ADF scans add index 26 and index 282 for each colour, while flatbed scans below add
            // index 25 and index 281.
            count6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0",printerDevice);//adf page count, edge page type
            count6.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.282.0",printerDevice);//adf page count, edge page duplex type
            count6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.26.0",printerDevice);//adf page count, edge page type
            count6.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.282.0",printerDevice);//page type - colored (2), total edge page count (duplex-type)
            count6.Total = count6.Mono + count6.Color;
            Statistic.AddCounter(printerDevice, count6);
            #endregion

            #region Scan from Scan Bed Copy
            Counter count7 = new Counter(CounterType.ScanFlat);
            count7.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0",printerDevice);//scan bed page count, edge page type
            count7.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.281.0",printerDevice);//scan bed page count, edge page duplex type
            count7.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.25.0",printerDevice);//scan bed page count, edge page type
            count7.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.281.0",printerDevice);//scan bed page count, edge page duplex type
            // With Mono and Color both added together, Total counts every flatbed page read by
            // these four OIDs.
            count7.Total = count7.Mono + count7.Color;
            Statistic.AddCounter(printerDevice, count7);
            #endregion

            #region Stuck AddCounter A5
            // FeedFailedJobCount is registered under the region named for an A5 counter, and it
            // reads index 101 of the same table.
            Counter count48 = new Counter(CounterType.FeedFailedJobCount);
            count48.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0",printerDevice);
            count48.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.101.0",printerDevice);
            count48.Total = count48.Mono + count48.Color;
            Statistic.AddCounter(printerDevice, count48);

            #endregion

            // GetA4UnitsCounter adds counters as it runs. When it returns 0, the partial A4
            // counters it left behind are removed first and a single A4COUNTERCOPIESPRINTED
            // counter is rebuilt. When it returns 1, its counters stay and this block is skipped.
            if (GetA4UnitsCounter() == 0)
            {
                // The removal works on a copy of the list, as in the loop above, so that removing
                // from the live list does not break the enumeration.
                List<Counter> toRemoveA4 = printerDevice.CountersList.ToList();
                foreach (Counter count in toRemoveA4)
                {
                    if (count.Type.Equals(CounterType.A4SCAN150MONO) ||
                        count.Type.Equals(CounterType.A4SCAN1200MONO) ||
                        count.Type.Equals(CounterType.A4COUNTERCOPIESPRINTED) ||
                        count.Type.Equals(CounterType.A4COUNTERPRINTER))
                    {
                        printerDevice.CountersList.Remove(count);
                    }
                }

                #region A4 Sheet Impressions
                Counter count1001 = new Counter(CounterType.A4COUNTERCOPIESPRINTED);
                // The values here come from GetValueFromByteArray rather than
                // SnmpHelper.GetResponseInt32, using the same .47 OIDs that GetA4UnitsCounter
                // reads as integers.
                count1001.Mono = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.47.1.0");//sum of all duplex modes (simplex, long edge, short edge) monochrome
                count1001.Color = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.47.2.0");//sum of all duplex modes (simplex, long edge, short edge) colored
                count1001.Total = count1001.Mono + count1001.Color;
                // The .44 readings are added as a fallback only when both .47 readings sum to 0.
                // Because they are added onto zeros, the result is simply the sum of the four .44
                // values.
                if (count1001.Total == 0)
                {
                    //Color Laserjet MFP E877
                    //************** HP .1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.47 *****
                    //****hpColorJobCopierA4ImpressionsMono:0
                    //****hpColorJobCopierA4ImpressionsColored:0
                    //****hpMonoJobCopierA4ImpressionsMono:0
                    //****hpMonoJobCopierA4ImpressionsColored:0
                    //01**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.1 = 0
                    //02**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.2 = 0
                    //03**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.1 = 0
                    //04**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.2 = 0
                    count1001.Mono += GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.1.0");
                    // The fallback adds two .44 readings to Mono and two to Color. For example, 10
                    // and 5 on Mono with 0 and 0 on Color give Total 15.
                    count1001.Mono += GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.2.0");
                    count1001.Color += GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.1.0");
                    count1001.Color += GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.2.0");
                    count1001.Total = count1001.Mono + count1001.Color;
                }

                // The counter is registered even when every reading is 0, so the A4 type is always
                // present after this branch.
                Statistic.AddCounter(printerDevice, count1001);
                #endregion
            }
        }
        #endregion

        #region GetPartNumberOnSupply
        /// <summary>
        /// The result is the trimmed text after the first "hp" found anywhere in the description,
        /// ignoring case. For "Black Toner HP 123A" the first "hp" is at index 12, Substring(14)
        /// gives " 123A", and Trim returns "123A". A description without "hp" gives an empty
        /// string, and a null description throws.
        /// </summary>
        private string GetPartNumberOnSupply(string description)
        {
            if (description.ToLower().Contains("hp"))
            {
                return description.Substring(description.ToLower().IndexOf("hp") + 2).Trim();
            }

            return string.Empty;
        }
        #endregion

        #region GetA4UnitsCounter
        /// <summary>
        /// Returns 1 only when all four reads complete without a zero return or an exception. Each
        /// step adds counters to printerDevice as it goes, so a 0 result can leave some A4 counters added. The
        /// caller removes them before rebuilding.
        /// </summary>
        public int GetA4UnitsCounter()
        {
            #region HELP SNMPWALK MFP E877 30/08/2023
            //************** HP .1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.47 ********************************
            //****hpColorJobCopierA4ImpressionsMono:0
            //****hpColorJobCopierA4ImpressionsColored:0
            //****hpMonoJobCopierA4ImpressionsMono:0
            //****hpMonoJobCopierA4ImpressionsColored:0
            //01**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.1 = 0
            //02**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.2 = 0
            //03**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.1 = 0
            //04**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.2 = 0
            //************** HP .1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44 *** Not valid for MFP E877
            //01**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.1.0 = noSuchInstance(0)
            //02**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.2.0 = noSuchInstance(0)
            //03**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.1.0 = noSuchInstance(0)
            //04**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.2.0 = noSuchInstance(0)
            //**********************************************
            //**** DbID: 44
            //01**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.0 = NULL
            //02**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.0 = INTEGER: 4
            //03**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.2.0 = INTEGER: 1
            //04**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.3.0 = INTEGER: 0
            //05**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.4.0 = INTEGER: 10000
            //06**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.5.0 = INTEGER: 10000
            //07**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.6.0 = INTEGER: 10000
            //08**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.7.0 = INTEGER: 1
            //09**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.8.0 = INTEGER: 3
            //10**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.9.0 = OID: .1.3.6.1.4.1.11.2.3.9.1.2.1.4
            //11**.1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.10.1 = No more variables left in this MIB View (It is past the end of the MIB tree)
            //**********************************************
            #endregion

            int totalMono = 0;
            // The two running totals are summed step by step but are not part of the return value.
            int totalColor = 0;
            try
            {
                // Step one reads the .44 indexes 1.1 and 2.1. It returns 0 without adding anything
                // when either value is zero.
                Counter count = new Counter(CounterType.A4COUNTERPRINTER);
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.1.0",printerDevice);
                totalMono = totalMono + count.Mono;
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.1.0",printerDevice);
                totalColor = totalColor + count.Color;

                // Zero is treated as a missing value here, so a device that answers 0 for either
                // colour fails the whole check at the first step.
                if (count.Mono == 0 || count.Color == 0)
                {
                    return 0;
                }

                count.Total = count.Mono + count.Color;
                Statistic.AddCounter(printerDevice, count);
            }
            catch (Exception)
            {
                // Any exception from a read, such as a timeout or a non-integer reply, ends the
                // check with 0.
                return 0;
            }

            try
            {
                // Step two reads indexes 1.2 and 2.2. Unlike step one, it registers the counter
                // before testing for zero, so a failing step two still leaves an A4SCAN1200MONO
                // entry.
                Counter count = new Counter(CounterType.A4SCAN1200MONO);
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.2.0",printerDevice);
                totalMono = totalMono + count.Mono;
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.2.0",printerDevice);
                totalColor = totalColor + count.Color;

                count.Total = count.Mono + count.Color;
                Statistic.AddCounter(printerDevice, count);

                if (count.Mono == 0 || count.Color == 0)
                {
                    return 0;
                }

                count.Total = count.Mono + count.Color;
                // When both values are non-zero, the same counter object is passed to AddCounter a
                // second time.
                Statistic.AddCounter(printerDevice, count);
            }
            catch (Exception)
            {
                return 0;
            }

            try
            {
                // Step three reads only the mono index 1.3, and Total equals Mono because no Color
                // is read.
                Counter count = new Counter(CounterType.A4SCAN150MONO);
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.3.0",printerDevice);
                count.Total = count.Mono;
                totalMono = totalMono + count.Mono;
                Statistic.AddCounter(printerDevice, count);

                // Color is never set on this counter, so only Mono is tested. When Mono is zero,
                // the method returns 0 here after adding the 150 counter once.
                if (count.Mono == 0)
                {
                    return 0;
                }

                // Color is still its default here, so Total stays equal to Mono on the second
                // AddCounter.
                count.Total = count.Mono + count.Color;
                Statistic.AddCounter(printerDevice, count);
            }
            catch (Exception)
            {
                return 0;
            }

            try
            {
                // Step four has no zero check, so it fails only on an exception. Zeros at .47
                // still let the method return 1.
                Counter count = new Counter(CounterType.A4COUNTERCOPIESPRINTED);
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.47.1.0",printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.47.2.0",printerDevice);
                count.Total = count.Mono + count.Color;
                Statistic.AddCounter(printerDevice, count);
            }
            catch (Exception)
            {
                return 0;
            }

            // 1 means every step read without an exception and steps one to three found non-zero
            // values. All four A4 counter types are then registered, and the caller keeps them as
            // they are.
            return 1;
        }
        #endregion
        #endregion
    }
}

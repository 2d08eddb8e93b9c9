/*
 * Reads printer data over SNMP for one device model family and records it on the device object.
 * The static factory first loads the model name, then picks a model-specific subclass from it. The
 * instance methods read through and write to the shared PrinterDevice member, so an instance must
 * be built for a device before any load method runs. LoadCountersList first finds sub-unit indexes
 * by walking a description table with GetSubUnit, then reads counters keyed by those indexes and,
 * for some model strings, adds counters from a color-level behavior. LoadSuppliesList walks the
 * supply description column, reads each supply's row, then parses descriptions for part or serial
 * numbers and sets capacities from a fixed table.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.FujiFilmModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.FujiFilmModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Interfaces;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;

/// <summary>
/// Representa todos os FujiFilm existentes
/// </summary>
public class FujiFilmStatistics : Statistic
{
    //SNMP Queries from FujiFilm

    #region SNMP OIDS

    /// <summary>
    /// Current Toner/Ink supply capacity, Device Dependent
    /// </summary>
    private const string OID_CAPACITY = ".1.3.6.1.2.1.43.11.1.1.8.1.";

    /// <summary>
    /// Current Toner/Ink supply level, Device Dependent
    /// </summary>
    private const string OID_LEVEL = ".1.3.6.1.2.1.43.11.1.1.9.1.";

    /// <summary>
    /// Toner/Ink supply type
    /// </summary>
    private const string OID_TYPE = ".1.3.6.1.2.1.43.11.1.1.5.1.";

    /// <summary>
    /// Toner/Ink supply capacity unit
    /// </summary>
    private const string OID_UNIT = ".1.3.6.1.2.1.43.11.1.1.7.1.";

    /// <summary>
    /// Toner/Ink supply color value
    /// </summary>
    private const string OID_COLORANT_VALUE = ".1.3.6.1.2.1.43.12.1.1.4.1.";

    #endregion SNMP OIDS

    #region Internal Methods

    /// <summary>
    /// factory responsável pela criação de uma instância 
    /// </summary>
    /// <param name="printerDevice"></param>
    /// <returns></returns>
    internal static FujiFilmStatistics GetFujiFilmInstance(PrinterDevice printerDevice)
    {
        // The model name must be loaded first because every branch below matches on
        // printerDevice.Model; passing by ref lets the callee assign a different instance to the
        // variable.
        LoadModelName(ref printerDevice);
        // The null-forgiving placeholder is overwritten on every path, since each switch branch,
        // including default, assigns a new instance.
        FujiFilmStatistics statistic = null!;

        // Matching is on the lowercased model and is exact equality, so each short name and each
        // full name with its suffix has to be listed as its own case.
        switch (printerDevice.Model.ToLower())
        {
            // Every one of these short and long model names shares the same subclass; a variant
            // not spelled exactly as listed falls through to the default branch.
            case "sc2020":
            case "m455":
            case "m465":
            case "p455":
            case "cm415":
            case "cm405":
            case "c5005":
            case "docucentre sc2020":
            case "docuprint m455 df":
            case "docuprint m465 ap":
            case "docuprint cm415":
            case "docuprint c5005":
            case "docuprint p455d":
            case "docuprint cm415 ap":
            case "docuprint cm405 df":
            case "docuprint c5005d":
            case "docuprint m465":
                statistic = new FujiDocuPrintCM405df(printerDevice);
                break;

            // Only this exact lowercased name selects this subclass; any longer or shorter
            // spelling goes to the default branch.
            case "apeos c3570":
                statistic = new FujiApeosC3570(printerDevice);
                break;

            // The fallback tests for the letter 'c' anywhere in the lowercased name, including
            // inside a word. For example, "apeos c2060" and "docuprint p355" both take the first
            // engine because "docuprint" contains a 'c', while "p355" has no 'c' and gets the
            // default model.
            default:
                statistic =
                    printerDevice.Model.ToLower().Contains('c')
                        ? new FujiFilmCModelsEngine(printerDevice)
                        : new FujiFilmDefaultModel(printerDevice);
                break;
        }

        // The result is never null here, because every branch has assigned a concrete subclass.
        return statistic;
    }

    #endregion Internal Methods

    #region Public methods

    /// <summary>
    /// Obtem a firmware version do dispositivo FujiFilm
    /// </summary>
    public override string GetFirmwareVersion()
    {
        // The firmware text is read from a fixed OID for this device and returned as the
        // response's string form, with no trimming or parsing.
        return SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.2", PrinterDevice).ToString()!;
    }

    /// <summary>
    /// Obtem o serial number do dispositivo FujiFilm
    /// </summary>
    public override string GetSerialNumber()
    {
        // The serial number is read from a fixed OID and then changed only in the case handled
        // below.
        string serialNumber =
            SnmpHelpers.SnmpHelper
                .GetResponse(".1.3.6.1.4.1.253.8.53.3.2.1.3.1", PrinterDevice)
                .ToString()!;
        // When the serial contains "rlu" in any letter case, all of its spaces are removed. For
        // example, "RLU 123 456" becomes "RLU123456"; any other serial is returned unchanged.
        if (serialNumber.ToLower().IndexOf("rlu") > -1)
            serialNumber = serialNumber.Replace(" ", string.Empty);

        return serialNumber;
    }

    /// <summary>
    /// Obtem o total de contadores presentes no objeto de dispositivo
    /// </summary>
    public override void LoadCountersList()
    {
        // GetSubUnit returns a five-element array in which every slot starts empty. A subUnit
        // variable below becomes non-empty only for a sub-unit the device has, so the Length
        // checks skip the sub-units it lacks.
        string[] subUnit = new string[6];
        // Index used for the counters that are read whether or not discovery finds any sub-units.
        string subUnitDefault = "1";
        // An empty string marks a sub-unit that was not found; each optional counter block below
        // checks Length > 0 before it reads that index.
        string subUnitFax = string.Empty;
        string subUnitFaxInternet = string.Empty;
        string subUnitCopy = string.Empty;
        string subUnitStorageFile = string.Empty;
        string subUnitDocumentDistributor = string.Empty;
        // Table column whose rows GetSubUnit walks to find which index belongs to which function.
        string subUnitDescription = "1.3.6.1.2.1.25.3.2.1.3";
        // Discovery is wrapped so that a failure only reports an error; every sub-unit string
        // stays empty and the counters on the default index are still read.
        try
        {
            // Each slot copies over only when it is non-null and non-empty, so a slot GetSubUnit
            // leaves blank keeps its variable empty.
            subUnit = GetSubUnit(subUnitDescription);
            if (subUnit[0] != null && subUnit[0].Length > 0)
                subUnitCopy = subUnit[0];
            if (subUnit[1] != null && subUnit[1].Length > 0)
                subUnitFax = subUnit[1];
            if (subUnit[2] != null && subUnit[2].Length > 0)
                subUnitFaxInternet = subUnit[2];
            if (subUnit[3] != null && subUnit[3].Length > 0)
                subUnitDocumentDistributor = subUnit[3];
            if (subUnit[4] != null && subUnit[4].Length > 0)
                subUnitStorageFile = subUnit[4];
        }
        catch (Exception ex)
        {
            // The error is reported and the method goes on; counters that depend on discovered
            // sub-units are simply skipped.
            ShowErrorMessage(
                $"An error occurred while trying to get values from {subUnitDescription}",
                $"Exception: {ex}"
            );
        }

        //Total
        Counter total =
            new(CounterType.TotalCounter)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice),
                Color = 0,
                Mono = 0
            };
        // The total comes from the single general OID, and its colour and mono parts are set to
        // zero rather than read.
        AddCounter(PrinterDevice, total);
        
        //All
        Counter all = new Counter(CounterType.AllTypeCounter)
        {
            Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(
                $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitDefault}.20.7",
                PrinterDevice
            ),
            Color = SnmpHelpers.SnmpHelper.GetResponseInt32(
                $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitDefault}.20.29",
                PrinterDevice
            )
        };
        // Total is always derived as mono plus colour, for example 800 + 200 = 1000; the same sum
        // is used for every split counter below.
        all.Total = all.Mono + all.Color;
        AddCounter(PrinterDevice, all);

        //COPY
        if (subUnitCopy.Length > 0)
        {
            // Copy counters exist only when discovery found a copy sub-unit, and both values are
            // read under that index.
            Counter copy = new Counter(CounterType.CopyCounter)
            {
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(
                    $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitCopy}.20.3",
                    PrinterDevice
                ),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(
                    $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitCopy}.20.25",
                    PrinterDevice
                )
            };
            // Same derived total as above, from the copy index's two reads.
            copy.Total = copy.Mono + copy.Color;
            AddCounter(PrinterDevice, copy);
        }

        //PRINT
        Counter print = new Counter(CounterType.PrintCounter);
        // Print starts with the copy sub-unit's print values when that index was found and
        // otherwise starts from the counter's initial values.
        if (subUnitCopy.Length > 0)
        {
            print.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(
                $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitCopy}.20.5",
                PrinterDevice
            );
            print.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(
                $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitCopy}.20.27",
                PrinterDevice
            );
        }

        // The default index's values are added on top. For example, 100 mono under the copy index
        // plus 50 under the default index gives Mono = 150.
        print.Mono += SnmpHelpers.SnmpHelper.GetResponseInt32(
            $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitDefault}.20.9",
            PrinterDevice
        );
        print.Color += SnmpHelpers.SnmpHelper.GetResponseInt32(
            $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitDefault}.20.31",
            PrinterDevice
        );
        // The total is computed after both additions, so it covers both indexes.
        print.Total = print.Mono + print.Color;
        AddCounter(PrinterDevice, print);

        //SCAN
        Counter scan = new Counter(CounterType.ScanCounter)
        {
            Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(
                $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitDefault}.20.44",
                PrinterDevice
            ),
            Color = SnmpHelpers.SnmpHelper.GetResponseInt32(
                $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitDefault}.20.43",
                PrinterDevice
            )
        };
        // Scan is read only from the default index, with a derived total.
        scan.Total = scan.Mono + scan.Color;
        AddCounter(PrinterDevice, scan);

        //FAX Print
        if (subUnitCopy.Length > 0)
        {
            // This counter is added only when a copy sub-unit was found, and both of its reads use
            // the copy sub-unit's index.
            Counter fax = new Counter(CounterType.FAXPrint)
            {
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(
                    $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitCopy}.20.6",
                    PrinterDevice
                ),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(
                    $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitCopy}.20.28",
                    PrinterDevice
                )
            };
            // Derived total for this counter, as for the others.
            fax.Total = fax.Mono + fax.Color;
            AddCounter(PrinterDevice, fax);
        }

        //CopyOrPrint
        Counter copyOrPrint = new Counter(CounterType.CopyOrPrint)
        {
            Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(
                $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitDefault}.20.10",
                PrinterDevice
            ),
            Color = SnmpHelpers.SnmpHelper.GetResponseInt32(
                $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitDefault}.20.32",
                PrinterDevice
            )
        };
        // Read from the default index only, so it is always added whatever discovery found.
        copyOrPrint.Total = copyOrPrint.Mono + copyOrPrint.Color;
        AddCounter(PrinterDevice, copyOrPrint);

        //CopyOrScanTotal
        if (subUnitFax.Length > 0 || subUnitFaxInternet.Length > 0 || subUnitStorageFile.Length > 0)
        {
            // The counter is created only when at least one of the three sub-units exists, so the
            // reads below always have a base to add to.
            Counter copyOrScanTotal = new Counter(CounterType.CopyOrScanTotal);
            // Only the sub-units found are read.
            if (subUnitFax.Length > 0)
                copyOrScanTotal.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(
                    $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitFax}.20.14",
                    PrinterDevice
                );
            // Uses += so that values from every sub-unit found are summed; when no fax sub-unit
            // was found this read adds to the counter's initial Total.
            if (subUnitFaxInternet.Length > 0)
                copyOrScanTotal.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(
                    $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitFaxInternet}.20.14",
                    PrinterDevice
                );
            // Storage file reads add to the same running sum as the two fax kinds.
            if (subUnitStorageFile.Length > 0)
                copyOrScanTotal.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(
                    $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitStorageFile}.20.14",
                    PrinterDevice
                );
            // Three further columns are summed only from the plain fax sub-unit.
            if (subUnitFax.Length > 0)
            {
                copyOrScanTotal.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(
                    $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitFax}.20.16",
                    PrinterDevice
                );
                copyOrScanTotal.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(
                    $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitFax}.20.17",
                    PrinterDevice
                );
                copyOrScanTotal.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(
                    $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitFax}.20.19",
                    PrinterDevice
                );
            }
            // Sub-unit 104 is also read as a fixed index here, unless discovery already found it.
            if (subUnitFax != "104" && subUnitFaxInternet != "104" && subUnitStorageFile != "104")
                copyOrScanTotal.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.14",
                    PrinterDevice
                );
            // This read on index 104 runs every time the block runs, with no check on discovery.
            copyOrScanTotal.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.15",
                PrinterDevice
            );
            // The counter holds only a Total; mono and colour are left as the counter's initial
            // values.
            AddCounter(PrinterDevice, copyOrScanTotal);
        }

        //FAXOrNetworkPrinting
        if (subUnitFaxInternet.Length > 0)
        {
            // Only recorded when an internet fax sub-unit was found, from a single read under that
            // index.
            Counter faxOrNetworkPrinting = new Counter(CounterType.FAXOrNetworkPrinting);
            faxOrNetworkPrinting.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(
                $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitFaxInternet}.20.17",
                PrinterDevice
            );
            // Single-value counter added for the internet fax sub-unit.
            AddCounter(PrinterDevice, faxOrNetworkPrinting);
        }

        //CopyOrPrintTotal
        if (subUnitFax.Length > 0 || subUnitFaxInternet.Length > 0)
        {
            // The counter is created when either fax kind exists, and the fixed-index reads below
            // are then added to it as well.
            Counter copyOrPrintTotal = new Counter(CounterType.CopyOrPrintTotal);
            // The first read assigns; when no plain fax sub-unit exists, the following reads add
            // to the counter's initial Total.
            if (subUnitFax.Length > 0)
                copyOrPrintTotal.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(
                    $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitFax}.20.13",
                    PrinterDevice
                );
            // The internet fax read is summed in with the plain fax read.
            if (subUnitFaxInternet.Length > 0)
                copyOrPrintTotal.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(
                    $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitFaxInternet}.20.13",
                    PrinterDevice
                );
            // Indexes 138, 139 and 104 are fixed. They are added unless discovery already found
            // them.
            if (subUnitFax != "138" && subUnitFaxInternet != "138")
                copyOrPrintTotal.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.253.8.53.13.2.1.6.138.20.13",
                    PrinterDevice
                );
            // Each fixed index is skipped when it equals either discovered index, so no index is
            // counted twice. For example, if subUnitFax is "139", that index is read once above
            // and skipped here.
            if (subUnitFax != "139" && subUnitFaxInternet != "139")
                copyOrPrintTotal.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.253.8.53.13.2.1.6.139.20.13",
                    PrinterDevice
                );
            // Index 104 follows the same skip rule as 138 and 139.
            if (subUnitFax != "104" && subUnitFaxInternet != "104")
                copyOrPrintTotal.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13",
                    PrinterDevice
                );
            // Added after every applicable read has been summed.
            AddCounter(PrinterDevice, copyOrPrintTotal);
        }

        //Scanning Pages
        if (subUnitDocumentDistributor.Length > 0)
        {
            // Pages is the sum of three columns under the document distributor index.
            Counter scanningPages = new Counter(CounterType.ScanningMode);
            scanningPages.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(
                $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitDocumentDistributor}.20.11",
                PrinterDevice
            );
            scanningPages.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(
                $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitDocumentDistributor}.20.12",
                PrinterDevice
            );
            scanningPages.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(
                $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitDocumentDistributor}.20.21",
                PrinterDevice
            );
            // Recorded before the sheets counter, so both come from the same discovered index.
            AddCounter(PrinterDevice, scanningPages);

            // Sheets come from a single column of the same sub-unit.
            Counter scanningSheets = new Counter(CounterType.ScanningSheets);
            scanningSheets.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(
                $".1.3.6.1.4.1.253.8.53.13.2.1.6.{subUnitDocumentDistributor}.20.66",
                PrinterDevice
            );
            // Last counter read from the discovered sub-units.
            AddCounter(PrinterDevice, scanningSheets);
        }

        // Model-specific counters are checked last; the branches form an else-if chain, so only
        // the first matching model name is tried.
        List<Counter> counters = new List<Counter>();
        if (PrinterDevice.Model.ToLower().Contains("colorqube 8900")
            || PrinterDevice.Model.ToLower().Contains("colorqube 9201")
            || PrinterDevice.Model.ToLower().Contains("colorqube 9203"))
        {
            // When the first returned counter has a positive Total, the list is added straight to
            // CountersList rather than through AddCounter and the method returns. An empty list or
            // a zero first total leaves only the counters recorded above.
            counters = GetColorLevelListCounters(ColorLevelType.ColorQube8900Type);
            if (counters.Count > 0 && counters[0].Total > 0)
            {
                PrinterDevice.CountersList.AddRange(counters);
                return;
            }
        }
        else if (PrinterDevice.Model.ToLower().Contains("colorqube 8570dn"))
        {
            // Same accept-or-ignore rule for this model family, using its own color-level type.
            counters = GetColorLevelListCounters(ColorLevelType.ColorQube8570Type);
            if (counters.Count > 0 && counters[0].Total > 0)
            {
                PrinterDevice.CountersList.AddRange(counters);
                return;
            }
        }
        else if (PrinterDevice.Model.ToLower().Contains("phaser 8860"))
        {
            // Same rule with its own color-level type.
            counters = GetColorLevelListCounters(ColorLevelType.Phaser8860Type);
            if (counters.Count > 0 && counters[0].Total > 0)
            {
                PrinterDevice.CountersList.AddRange(counters);
                return;
            }
        }
        else if (PrinterDevice.Model.ToLower().Contains("phaser 8560"))
        {
            // Last branch, so no return is needed after adding.
            counters = GetColorLevelListCounters(ColorLevelType.PhaserNormalType);
            if (counters.Count > 0 && counters[0].Total > 0)
                PrinterDevice.CountersList.AddRange(counters);
        }
    }

    /// <summary>
    /// Walks the supply description column one row at a time, reading each row's other columns by
    /// the same index, and then post-processes every recorded supply's description, part number,
    /// capacity and status.
    /// </summary>
    public override void LoadSuppliesList()
    {
        // Starting OID for the walk; GetNextResponse replaces it through ref with the OID it
        // actually returned, so each pass moves one row forward.
        string nextOIDDescription = ".1.3.6.1.2.1.43.11.1.1.6.1";

        // The loop ends when the walk leaves the column, when any outer read throws, or when a
        // description comes back empty.
        while (true)
        {
            // A new Supply per row, so a failed row never leaks values into the next one.
            var supply = new Supply();
            try
            {
                // The description is read before the column check, so the row that falls outside
                // the column is fetched but never recorded.
                supply.Description =
                    SnmpHelpers.SnmpHelper.GetNextResponse(ref nextOIDDescription, PrinterDevice)
                        .ToString()!;

                // The check uses Contains, not a prefix match, on the column OID without its
                // leading dot.
                if (!nextOIDDescription.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                    break;
                if (supply.Description != null)
                {
                    // The row index is the text after the last dot. For example, a returned OID
                    // ending in ".6.1.3" gives index 3, which is then appended to each column
                    // constant below.
                    int subUnit = Convert.ToInt32(
                        nextOIDDescription.Substring(nextOIDDescription.LastIndexOf(".") + 1)
                    );

                    #region Ajuste de Charset

                    // Fixed character substitutions are applied before the description is stored
                    // or parsed; any literal '?' in a description also becomes 'ç'.
                    supply.Description = supply.Description
                        .Replace("?", "ç")
                        .Replace("‡", "ç")
                        .Replace("Æ", "ã");

                    #endregion

                    // The row index is kept as a string so the supply can be matched back to its
                    // table row.
                    supply.ClientControlID = subUnit.ToString();
                    // The raw integer from the type column is cast directly to SupplyType.
                    supply.Type = (SupplyType)
                        SnmpHelpers.SnmpHelper.GetResponseInt32(
                            $"{OID_TYPE}{subUnit}",
                            PrinterDevice
                        );
                    // The colorant text is read at the same index and reduced by GetColorantValue
                    // to a fixed colour name or "NoApply".
                    supply.ColorantValue = GetColorantValue(
                        SnmpHelpers.SnmpHelper
                            .GetResponse($"{OID_COLORANT_VALUE}{subUnit}", PrinterDevice)
                            .ToString()!
                    );
                    supply.Level = SnmpHelpers.SnmpHelper.GetResponseInt32(
                        $"{OID_LEVEL}{subUnit}",
                        PrinterDevice
                    );
                    supply.Unit = SnmpHelpers.SnmpHelper.GetResponseInt32(
                        $"{OID_UNIT}{subUnit}",
                        PrinterDevice
                    );
                    supply.MaxCapacity = SnmpHelpers.SnmpHelper.GetResponseInt32(
                        $"{OID_CAPACITY}{subUnit}",
                        PrinterDevice
                    );

                    // For unit code 19, the device capacity is replaced by -2, which also keeps
                    // the final step below from calling CalcStatusSupply.
                    if (supply.Unit == 19)
                        supply.MaxCapacity = -2;

                    try
                    {
                        // A negative level other than -3 is replaced by a read from a fixed OID,
                        // and that value is also used as StatusRemain.
                        if (supply.Level < 0 && supply.Level != -3)
                        {
                            supply.Level = SnmpHelpers.SnmpHelper.GetResponseInt32(
                                ".1.3.6.1.4.1.236.11.5.1.1.9.14.0",
                                PrinterDevice
                            );
                            supply.StatusRemain = supply.Level;
                        }

                        // A level above 100 with no positive capacity is marked -3 in both Level
                        // and StatusRemain.
                        if (supply.Level > 100 && supply.MaxCapacity <= 0)
                        {
                            supply.Level = -3;
                            supply.StatusRemain = -3;
                        }
                        else if (supply.Level > 100 && supply.MaxCapacity > 100)
                        {
                            // When level and capacity are both above 100, the remainder is their
                            // ratio as a percentage. For example, Level 3000 and MaxCapacity 6000
                            // give StatusRemain 50, and MaxCapacity is then set to -2.
                            supply.StatusRemain = Convert.ToInt32(
                                supply.Level / (double)supply.MaxCapacity * 100
                            );
                            supply.MaxCapacity = -2;
                        }
                    }
                    catch
                    {
                        // A failure in these adjustments only marks the level as -999; the supply
                        // is still recorded below.
                        supply.Level = -999;
                    }
                }
            }
            catch
            {
                // Any failure in the outer reads ends the whole walk, not just this row.
                break;
            }

            // An empty description ends the walk before the supply is added.
            if (supply.Description.Length == 0)
                break;

            // Only rows that passed the column and description checks reach the device's supply
            // list.
            AddSupply(PrinterDevice, supply);
        }

        // Second pass over every recorded supply; each description is tested for one marker in a
        // fixed order and the first match wins: "p/n", "sn", "s/n:crum", "s/n", ", pn", "reorder
        // number", then "reorder numbers".
        foreach (var supply in PrinterDevice.SuppliesList)
        {
            // Any exception while parsing clears PartNumber and moves on, but a description
            // already rewritten before the failure keeps its new text.
            try
            {
                // For the "p/n" branch, startPos is the last space, so the part number is taken as
                // the final word unless a "(" changes the end point.
                if (supply.Description.ToLower().IndexOf("p/n") > -1)
                {
                    var startPos = supply.Description.LastIndexOf(" ");
                    int length = supply.Description.Length;
                    if (supply.Description.IndexOf("(") == -1)
                    {
                        // Without "(", the part number runs from the last space to the end. For
                        // example, "Black Toner, P/N 106R01294" gives PartNumber "106R01294" and
                        // Description "Black Toner (106R01294)".
                        length = supply.Description.Length - startPos;
                        var pn = supply.Description.Substring(startPos, length).Trim();
                        supply.PartNumber = pn;
                        // Without a comma the description is kept as it is.
                        if (supply.Description.IndexOf(",") > -1)
                            supply.Description =
                                supply.Description.Substring(0, supply.Description.IndexOf(","))
                                + " ("
                                + supply.PartNumber
                                + ")";
                    }
                    else
                    {
                        // With "110 v" present, the start moves 14 characters back from the last
                        // space and the part number ends at the last "(".
                        if (supply.Description.ToLower().IndexOf("110 v") > -1)
                        {
                            startPos -= 14;
                            length = supply.Description.LastIndexOf("(");
                            supply.PartNumber = supply
                                .Description.Substring(startPos, length - startPos)
                                .Trim();
                            supply.Description =
                                supply.Description.Substring(0, supply.Description.IndexOf(","))
                                + " ("
                                + supply.PartNumber
                                + ")";
                            // continue skips the part-number cleanup, the capacity table and the
                            // status step for this supply.
                            continue;
                        }
                        // Otherwise the part number ends at the first "("; if that "(" comes
                        // before the last space, the length is negative and Substring throws,
                        // which the catch turns into an empty PartNumber.
                        length = supply.Description.IndexOf("(") - startPos;
                    }
                    // Reached for the "(" case, and for the no-"(" case only when the extracted
                    // word was empty.
                    if (supply.PartNumber.Length == 0)
                    {
                        // The description is cut at its first comma, so a description with no
                        // comma throws here and falls to the catch.
                        string pn = supply.Description.Substring(startPos, length).Trim();
                        supply.PartNumber = pn;
                        supply.Description =
                            supply.Description.Substring(0, supply.Description.IndexOf(","))
                            + " ("
                            + supply.PartNumber
                            + ")";
                        // Descriptions with "genuine xerox" (in any case) are cut to the text after
                        // that phrase, which ends with the part number, except for the listed part
                        // numbers.
                        if (
                            supply.Description.ToLower().IndexOf("108r00723") == -1
                            && supply.Description.ToLower().IndexOf("108r00724") == -1
                            && supply.Description.ToLower().IndexOf("108r00725") == -1
                            && supply.Description.ToLower().IndexOf("108r00727") == -1
                            && supply.Description.ToLower().IndexOf("108r00676") == -1
                            && supply.Description.ToLower().IndexOf("109r00754") == -1
                            && supply.Description.ToLower().IndexOf("genuine xerox") > -1
                        )
                        {
                            // startPos skips the phrase and the one character after it.
                            startPos =
                                supply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                            length = supply.Description.Length - startPos;
                            supply.Description = supply.Description.Substring(startPos, length).Trim();
                        }
                    }
                }
                else if (supply.Description.ToLower().IndexOf("sn") > -1)
                {
                    // The serial is everything after the two-character marker and the description
                    // is everything before it, with semicolons turned into spaces. For example,
                    // "Drum;SN12345" gives SerialNumber "12345" and Description "Drum ". Any word
                    // containing "sn" also matches this branch.
                    int startPos = supply.Description.ToLower().IndexOf("sn");
                    supply.SerialNumber = supply.Description.Substring(startPos + 2);
                    supply.Description = supply.Description.Substring(0, startPos);
                    supply.Description = supply.Description.Replace(";", " ");
                }
                else if (supply.Description.ToLower().IndexOf("s/n:crum") > -1)
                {
                    // The serial starts nine characters after the marker, one past its eight
                    // characters.
                    int startPos = supply.Description.ToLower().IndexOf("s/n:crum");
                    supply.SerialNumber = supply.Description.Substring(startPos + 9);
                    supply.Description = supply.Description.Substring(0, startPos);
                }
                else if (supply.Description.ToLower().IndexOf("s/n") > -1)
                {
                    // Here the serial keeps the "s/n" marker itself, because the substring starts
                    // at the marker.
                    int startPos = supply.Description.ToLower().IndexOf("s/n");
                    supply.SerialNumber = supply.Description.Substring(startPos);
                    supply.Description = supply.Description.Substring(0, startPos);
                }
                else if (supply.Description.ToLower().IndexOf(", pn") > -1)
                {
                    // The ", pn" marker guarantees a comma, so each cut at the first comma in this
                    // branch has one to find.
                    var startPos = supply.Description.LastIndexOf(" ");
                    int length = supply.Description.Length;
                    if (supply.Description.IndexOf("(") == -1)
                    {
                        length = supply.Description.Length - startPos;
                        var pn = supply.Description.Substring(startPos, length).Trim();
                        supply.PartNumber = pn;
                        supply.Description =
                            supply.Description.Substring(0, supply.Description.IndexOf(","))
                            + " ("
                            + supply.PartNumber
                            + ")";
                    }
                    else
                    {
                        if (supply.Description.ToLower().IndexOf("110 v") > -1)
                        {
                            // Same 14-character step back and last-"(" end point as the "p/n"
                            // branch.
                            startPos -= 14;
                            length = supply.Description.LastIndexOf("(");
                            supply.PartNumber = supply
                                .Description.Substring(startPos, length - startPos)
                                .Trim();
                            supply.Description =
                                supply.Description.Substring(0, supply.Description.IndexOf(","))
                                + " ("
                                + supply.PartNumber
                                + ")";
                            // continue skips cleanup, the capacity table and the status step for
                            // this supply.
                            continue;
                        }
                        // The part number ends at the first "("; a negative length throws and is
                        // caught as above.
                        length = supply.Description.IndexOf("(") - startPos;
                        supply.PartNumber = supply.Description.Substring(startPos, length).Trim();
                        supply.Description =
                            supply.Description.Substring(0, supply.Description.IndexOf(","))
                            + " ("
                            + supply.PartNumber
                            + ")";
                    }
                }
                else if (
                    supply.Description.ToLower().IndexOf("reorder number") > -1
                    && supply.Description.ToLower().IndexOf("reorder numbers") == -1
                )
                {
                    // The part number is the last word, and the rewritten description has no space
                    // before "(", unlike the branches above.
                    supply.PartNumber = supply
                        .Description.Substring(supply.Description.LastIndexOf(" "))
                        .Trim();
                    supply.Description =
                        supply.Description.Substring(0, supply.Description.IndexOf(","))
                        + "("
                        + supply.PartNumber
                        + ")";
                }
                else if (supply.Description.ToLower().IndexOf("reorder numbers") > -1)
                {
                    // With "(standard capacity)", the part number is the text between the last
                    // space and the last comma, with any commas removed.
                    if (supply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                    {
                        supply.PartNumber = supply
                            .Description.Substring(
                                supply.Description.LastIndexOf(" "),
                                supply.Description.LastIndexOf(",")
                                    - supply.Description.LastIndexOf(" ")
                            )
                            .Trim()
                            .Replace(",", string.Empty);
                    }
                    else
                    {
                        // Otherwise the part number is the trimmed text after the last comma.
                        supply.PartNumber = supply.Description.Substring(
                            supply.Description.LastIndexOf(",") + 1
                        ).Trim();
                    }
                    // Both cases end the description at the first comma and append the part number
                    // in parentheses with no space before it.
                    supply.Description =
                        supply.Description.Substring(0, supply.Description.IndexOf(","))
                        + "("
                        + supply.PartNumber
                        + ")";
                }
            }
            catch
            {
                // A parse failure leaves the supply without a part number, so it goes through the
                // no-part-number capacity rule below.
                supply.PartNumber = string.Empty;
            }

            // Commas and semicolons are removed from every part number, including values set by
            // any branch above.
            supply.PartNumber = supply.PartNumber.Replace(",", string.Empty).Replace(";", string.Empty);

            if (supply.PartNumber.Length > 0)
            {
                // The table below is skipped when the model is exactly "workcentre 6400x" or the
                // supply is a Container type.
                if (PrinterDevice.Model.ToLower() != "workcentre 6400x" && supply.Type != SupplyType.Container)
                {
                    // Lookup is on the lowercased part number; a listed part number overrides the
                    // capacity the device reported, and an unlisted one keeps it.
                    switch (supply.PartNumber.ToLower())
                    {
                        case "604k62200":
                        case "604k62210":
                            supply.MaxCapacity = 600000;
                            break;

                        case "108r00717":
                        case "108r00718":
                            supply.MaxCapacity = 200000;
                            break;

                        case "115r00059":
                            supply.MaxCapacity = 150000;
                            break;

                        case "108r00815":
                        case "108r00816":
                            supply.MaxCapacity = 120000;
                            break;

                        case "115r00055":
                        case "115r00056":
                            supply.MaxCapacity = 100000;
                            break;

                        case "106r01294":
                            supply.MaxCapacity = 35000;
                            break;

                        case "006r01275":
                            supply.MaxCapacity = 20000;
                            break;

                        case "113r00712":
                            supply.MaxCapacity = 19000;
                            break;

                        case "108r00746":
                        case "108r00747":
                        case "108r00748":
                        case "108r00749":
                        case "106r01317":
                        case "106r01318":
                        case "106r01319":
                            supply.MaxCapacity = 14000;
                            break;

                        case "113r00711":
                        case "108r00796":
                        case "108r00675":
                            supply.MaxCapacity = 10000;
                            break;

                        case "108r00672":
                            supply.MaxCapacity = 6000;
                            break;

                        case "108r00723":
                        case "108r00724":
                        case "108r00725":
                        case "108r00727":
                            supply.MaxCapacity = 3400;
                            break;

                        case "108r00668":
                        case "108r00669":
                        case "108r00670":
                        case "108r00671":
                            supply.MaxCapacity = 3000;
                            break;

                        case "108r00688":
                            supply.MaxCapacity = 1000;
                            break;

                        case "113r00736":
                        case "108r00676":
                        case "108r00774":
                        case "108r00775":
                        case "108r00776":
                        case "108r00777":
                            supply.MaxCapacity = 30000;
                            break;

                        case "106r01368":
                            supply.MaxCapacity = 22000;
                            break;

                        case "106r01221":
                            supply.MaxCapacity = 18000;
                            break;

                        case "106r01218":
                        case "106r01219":
                        case "106r01220":
                        case "106r01316":
                            supply.MaxCapacity = 12000;
                            break;
                    }
                }
            }
            else
            {
                // Without a part number, only a model containing "workcentre 5020" gets fixed
                // capacities, chosen by whether the description mentions toner or drum.
                if (PrinterDevice.Model.ToLower().Contains("workcentre 5020"))
                {
                    if (supply.Description.ToLower().Contains("toner"))
                        supply.MaxCapacity = 12000;
                    else if (supply.Description.ToLower().Contains("drum"))
                        supply.MaxCapacity = 22000;
                }
            }

            // CalcStatusSupply runs only for a positive capacity whose unit is not 19; a capacity
            // of -2 set earlier therefore goes to the remaining cases.
            if (supply.Unit != 19 && supply.MaxCapacity > 0) 
                supply.CalcStatusSupply();
            else if (supply.MaxCapacity == 0 && supply.Level > 100 && supply.Unit == 7)
            {
                // Zero capacity, a level above 100 and unit code 7 mark both values -3.
                supply.StatusRemain = -3;
                supply.Level = -3;
            }
            else if (supply.StatusRemain <= 0)
                supply.StatusRemain = supply.Level;
        }
    }

    /// <summary>
    /// Turns free colour text into one fixed English name by case-insensitive substring checks in a
    /// set order, with the first match winning; some Spanish and Portuguese words are also
    /// accepted. For example, "Toner Preto" gives "Black", and text with no listed word gives
    /// "NoApply".
    /// </summary>
    protected string GetColorantValue(string lexColorValue)
    {
        if (
            lexColorValue.ToLower().Contains("black")
            || lexColorValue.ToLower().Contains("negro")
            || lexColorValue.ToLower().Contains("preto")
        )
            return "Black";
        if (lexColorValue.ToLower().Contains("cyan") || lexColorValue.ToLower().Contains("ciano"))
            return "Cyan";
        if (lexColorValue.ToLower().Contains("magenta"))
            return "Magenta";
        if (
            lexColorValue.ToLower().Contains("yellow")
            || lexColorValue.ToLower().Contains("amarillo")
            || lexColorValue.ToLower().Contains("amarelo")
        )
            return "Yellow";
        if (lexColorValue.ToLower().Contains("white"))
            return "White";
        if (lexColorValue.ToLower().Contains("red"))
            return "Red";
        if (lexColorValue.ToLower().Contains("green"))
            return "Green";
        if (lexColorValue.ToLower().Contains("blue"))
            return "Blue";

        return "NoApply";
    }

    #endregion Public methods

    #region Private Methods

    /// <summary>
    /// Metodo que ira decidir qual dos modelos de impressoras Xerox da familia Phaser 8560dn  montar, somente com os registros
    /// </summary>
    /// <param name="type">Tipo de Triagem ter Prudencia com a escolha</param>
    /// <returns></returns>
    private List<Counter> GetColorLevelListCounters(ColorLevelType type)
    {
        // Placeholder that every switch branch, including default, replaces before it is used.
        IColorLevelBehavior phaser = null!;

        // One IColorLevelBehavior implementation per ColorLevelType; any other value,
        // PhaserNormalType included, goes to the default implementation.
        switch (type)
        {
            case ColorLevelType.ColorQube8570Type:
                phaser = new XeroxColorqube8570dn(PrinterDevice);
                break;
            case ColorLevelType.ColorQube8900Type:
                phaser = new XeroxColorQube8900S(PrinterDevice);
                break;
            case ColorLevelType.Phaser8860Type:
                phaser = new XeroxPhaser8860(PrinterDevice);
                break;
            default:
                phaser = new XeroxPhaser8560DN(PrinterDevice);
                break;
        }

        // The list comes straight from the chosen behavior; the caller decides from its first
        // element whether to use it.
        return phaser.GetColorLevelListCounters();
    }

    /// <summary>
    /// obtain subunit from description oid
    /// </summary>
    /// <param name="oidDescription"></param>
    /// <returns></returns>
    private string[] GetSubUnit(string oidDescription)
    {
        // The original OID is kept because oidDescription is advanced through ref on every walk
        // step.
        string appOidDescrip = oidDescription;
        string subUnitDescription = string.Empty;
        // Slots that match nothing stay empty.
        string[] subUnits = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        // The index of the current row; it keeps its previous value between passes.
        var subUnitNumber = 0;
        // Maps each row index to its description; Dictionary.Add throws on an index already
        // present.
        var subUnitList = new Dictionary<int, string>();
        while (true)
        {
            try
            {
                SnmpHelpers.SnmpHelper.GetNextResponse(ref oidDescription, PrinterDevice);
                // The walk continues while the returned OID contains the start OID cut at its last
                // dot. For "1.3.6.1.2.1.25.3.2.1.3", that is "1.3.6.1.2.1.25.3.2.1", which also
                // covers the sibling columns of the same entry.
                if (
                    oidDescription.IndexOf(
                        appOidDescrip.Substring(0, appOidDescrip.LastIndexOf("."))
                    ) == -1
                )
                    break;
                // The index is the text after the last dot: removing the prefix leaves, for
                // example, ".5", and Remove(0, 1) drops the dot to give 5.
                subUnitNumber = Convert.ToInt32(
                    oidDescription
                        .Replace(oidDescription.Substring(0, oidDescription.LastIndexOf(".")), string.Empty)
                        .Remove(0, 1)
                );
            }
            catch
            {
                // Any failure in the walk step or the index parse ends discovery and keeps
                // whatever was collected.
                break;
            }
            try
            {
                // For index 0 no read is made, and the description left from the previous pass
                // (empty on the first) is kept.
                if (subUnitNumber != 0)
                {
                    // Any leading dot is stripped and one is added back for the read, so both OID
                    // forms give the same request; the stripped form is where the next walk step
                    // starts.
                    if (oidDescription[0] == '.')
                        oidDescription = oidDescription.Remove(0, 1);
                    subUnitDescription =
                        SnmpHelpers.SnmpHelper.GetResponse("." + oidDescription, PrinterDevice)
                            .ToString()!;
                }
            }
            catch
            {
                // A failed description read clears the OID, which keeps this row out of the
                // dictionary.
                oidDescription = null!;
            }
            try
            {
                // A repeated index makes Add throw, and that catch ends the walk, so the walk also
                // stops when a later column repeats an index already recorded.
                if (oidDescription != null)
                    subUnitList.Add(subUnitNumber, subUnitDescription);
            }
            catch
            {
                break;
            }
        }

        // Each description is lowercased and the first matching rule wins: "copy", then "scann",
        // then "fax" with or without "internet". When two indexes match the same rule, the one
        // enumerated later overwrites the slot.
        foreach (KeyValuePair<int, string> subUnit in subUnitList)
        {
            if (subUnit.Value.ToLower().IndexOf("copy") > -1)
                subUnits[0] = subUnit.Key.ToString();
            else if (subUnit.Value.ToLower().IndexOf("scann") > -1)
                subUnits[3] = subUnit.Key.ToString();
            else if (subUnit.Value.ToLower().IndexOf("fax") > -1 && subUnit.Value.ToLower().IndexOf("internet") == -1)
                subUnits[1] = subUnit.Key.ToString();
            else if (subUnit.Value.ToLower().IndexOf("fax") > -1 && subUnit.Value.ToLower().IndexOf("internet") > -1)
                subUnits[2] = subUnit.Key.ToString();
            else if (subUnit.Value.ToLower().IndexOf("fax") > -1)
                subUnits[4] = subUnit.Key.ToString();
        }

        // The returned slots hold decimal index strings ready to be inserted into counter OIDs, or
        // empty strings where nothing matched.
        return subUnits;
    }

    #endregion Private Methods
}

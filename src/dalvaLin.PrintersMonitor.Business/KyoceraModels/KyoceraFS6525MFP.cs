/*
 * Reads a multifunction printer's page counters over SNMP and records each one as a Counter on the
 * device's statistics. It also fills in part numbers for the supplies that the base class reads.
 * LoadCountersList first stores single-value counters for the general total, mono, scan, copy and
 * fax traffic. It then reads per-job-type values from three parallel OID columns, where 6.1.n
 * holds the total, 7.1.n the mono part and 8.1.n the color part for the same index n. The way
 * indexes map to counter types depends on whether the value at index 11 parses as an integer. Both
 * load methods depend on the printerDevice field that the constructor sets.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using torrelio.SharedKernel.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Statistics reader for one printer model, built on KyoceraStatistics, which supplies OidGeneral,
/// the base supply loading and the printerDevice field this class fills.
/// </summary>
public class KyoceraFS6525MFP : KyoceraStatistics
{
    #region Constructor
    /// <summary>
    /// Construtor da classe 
    /// </summary>
    /// <param name="printerDevice"></param>
    public KyoceraFS6525MFP(PrinterDevice printerDevice)
    {
        // Every later SNMP read and every AddCounter call in both load methods targets this
        // device, so it has to be set before either method runs.
        this.printerDevice = printerDevice;

        // Logs which device is being read, which helps match later SNMP results to a printer.
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    #endregion

    #region public methods
    /// <summary>
    /// Carrega a lista de todos os contadores da impressora
    /// </summary>
    public override void LoadCountersList()
    {
        #region Counter Total                        

        // The grand total uses the inherited OidGeneral rather than a model-specific OID, so a
        // subclass with a different OidGeneral changes only this counter.
        var counterTotal = new Counter(CounterType.TotalPrinted)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
        };
        // AddCounter ties the counter to this printerDevice, so every counter in this method is
        // registered against the same device.
        Statistic.AddCounter(printerDevice, counterTotal);

        #endregion

        #region Counter Total x Mono            

        var counterMono = new Counter(CounterType.Mono_Printed);
        // The chained assignment makes one SNMP request and stores the result in both fields, so a
        // reading of 1200 gives Total = 1200 and Mono = 1200. Color keeps the Counter default.
        counterMono.Total = counterMono.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
        Statistic.AddCounter(printerDevice, counterMono);

        #endregion

        #region Counter Total x Scan                                                    

        var scanCounter = new Counter(CounterType.Scanned_Sheet);
        // The same single-read pattern as the mono counter: the scanned-sheet value is stored as
        // both Total and Mono.
        scanCounter.Total = scanCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
        Statistic.AddCounter(printerDevice, scanCounter);

        #endregion

        #region Counter Total x Copy            

        var copyCounter = new Counter(CounterType.FinishingCopies_Printed);
        // This is also a single read copied into both fields. Here Total is written first and Mono
        // receives the same value.
        copyCounter.Mono = copyCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
        Statistic.AddCounter(printerDevice, copyCounter);

        #endregion

        #region Counter Total x Send            

        // Only Total is set for the sent-fax, scanned-page and fax-received counters below, so
        // their Mono and Color stay at the Counter defaults.
        var sendCounter = new Counter(CounterType.Pages_Fax)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice)
        };
        Statistic.AddCounter(printerDevice, sendCounter);

        // Scanned pages come from a different OID subtree (3.1.4) from scanned sheets
        // (3.1.1.1.1.1), so the two scan counters are read independently.
        var scannedPageCounter = new Counter(CounterType.Scanned_Page)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice)
        };
        Statistic.AddCounter(printerDevice, scannedPageCounter);

        var faxReceivedCounter = new Counter(CounterType.Pages_FaxReceived)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice)
        };
        Statistic.AddCounter(printerDevice, faxReceivedCounter);

        #endregion

        #region Counter Total x Impressão Fine - List of Jobs                                                   

        /**
         * 1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1 - TotalPages
         * 1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2 - TotalSendFax
         * 1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3 - TotalServicePrint
         * 1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4 - TotalReceivedFax
         * 1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5 - TotalReports
         * 1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6 - TotalPrintCopierMode
         * 1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7 - TotalPrintPublic
         * 1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8 - TotalPrintCopyAndPrint
         * 1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9 - TotalPrintCopyAndFax
         * 1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10 - TotalPrintFaxAndFax
         * 1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11 - TotalPrintStoredDocument
         * 1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12 - TotalPrintCallbackFax
         */

        int jobListSize;

        #region Counters Fine Print - List of Jobs in Array

        // The response at index 11 is turned into text and parsed. A successful parse, such as
        // "345", takes the first branch, and any non-numeric text takes the else branch. Only the
        // success of the parse decides the branch, since both branches read the counters
        // themselves.
        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(), out jobListSize))
        {
            // Index 1 is read from all three columns: 6.1.1 gives Total, 7.1.1 gives Mono and
            // 8.1.1 gives Color. The counters that follow use the same pattern with indexes 2 to
            // 10, each matching the list in the block comment above.
            var BWTotalCounter = new Counter(CounterType.TotalServicePages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice)
            };

            Statistic.AddCounter(printerDevice, BWTotalCounter);

            var BWTotalSendFaxCounter = new Counter(CounterType.TotalSendPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice)
            };

            Statistic.AddCounter(printerDevice, BWTotalSendFaxCounter);


            var TotalServicePrintCounter = new Counter(CounterType.TotalPrintPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice)
            };
            // Index 3 is read only from the total column. Mono copies Total, so 500 total pages
            // become 500 mono, and Color keeps its default.
            TotalServicePrintCounter.Mono = TotalServicePrintCounter.Total;

            Statistic.AddCounter(printerDevice, TotalServicePrintCounter);


            var TotalReceivedFaxCounter = new Counter(CounterType.TotalReceivedPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice)
            };

            Statistic.AddCounter(printerDevice, TotalReceivedFaxCounter);


            var TotalReportsCounter = new Counter(CounterType.TotalReportsPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice)
            };

            Statistic.AddCounter(printerDevice, TotalReportsCounter);


            // Indexes 6 to 10 each produce one counter. The CounterType passed to the constructor,
            // not the variable name, decides what gets recorded.
            var TotalPrintCopierModeCounter = new Counter(CounterType.TotalPrintPagesCopy)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice)
            };

            Statistic.AddCounter(printerDevice, TotalPrintCopierModeCounter);


            var TotalPrintPublicCounter = new Counter(CounterType.TotalPrintPagesSend)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice)
            };

            Statistic.AddCounter(printerDevice, TotalPrintPublicCounter);


            var TotalPrintCopyAndPrintCounter = new Counter(CounterType.TotalPrintPagesReceived)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice)
            };

            Statistic.AddCounter(printerDevice, TotalPrintCopyAndPrintCounter);


            var TotalPrintCopyAndFaxCounter = new Counter(CounterType.TotalPrintPagesReports)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice)
            };

            Statistic.AddCounter(printerDevice, TotalPrintCopyAndFaxCounter);


            var TotalPrintFaxAndFaxCounter = new Counter(CounterType.TotalPrintPagesCallbackFax)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice)
            };

            Statistic.AddCounter(printerDevice, TotalPrintFaxAndFaxCounter);


            // Indexes 11 and 12 are merged into a single counter. With 40 pages at 6.1.11 and 5 at
            // 6.1.12, Total is 45.
            var TotalPrintStoredDocumentCounter = new Counter(CounterType.TotalDocumentsPrint)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice)
            };

            // The initializer read only index 11 for Mono and Color, so index 12 is added here,
            // which keeps those fields consistent with the summed Total.
            TotalPrintStoredDocumentCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
            TotalPrintStoredDocumentCounter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
            Statistic.AddCounter(printerDevice, TotalPrintStoredDocumentCounter);
        }
        #endregion
        #region Counters Fine Print - List of Jobs in String
        else
        {
            // In this branch the indexes map to different counter types from the first branch.
            // Indexes 1 to 7 go to TotalPrintPages, TotalReceivedPages, TotalReportsPages,
            // TotalPrintPagesCopy, TotalPrintPagesReceived, TotalPrintPagesReports and
            // TotalPrintPagesCallbackFax, in that order.
            var TotalPrintCopierModeCounter = new Counter(CounterType.TotalPrintPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice)
            };
            Statistic.AddCounter(printerDevice, TotalPrintCopierModeCounter);


            var TotalPrintPublicCounter = new Counter(CounterType.TotalReceivedPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice)
            };
            Statistic.AddCounter(printerDevice, TotalPrintPublicCounter);


            var TotalServicePrintCounter = new Counter(CounterType.TotalReportsPages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice)
            };
            Statistic.AddCounter(printerDevice, TotalServicePrintCounter);


            var TotalReceivedFaxCounter = new Counter(CounterType.TotalPrintPagesCopy)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice)
            };
            Statistic.AddCounter(printerDevice, TotalReceivedFaxCounter);

            var TotalReportsCounter = new Counter(CounterType.TotalPrintPagesReceived)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice)
            };
            Statistic.AddCounter(printerDevice, TotalReportsCounter);


            var TotalPrintCopyAndPrintCounter = new Counter(CounterType.TotalPrintPagesReports)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice)
            };
            Statistic.AddCounter(printerDevice, TotalPrintCopyAndPrintCounter);


            var TotalPrintStoredDocumentCounter = new Counter(CounterType.TotalPrintPagesCallbackFax)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice)
            };
            Statistic.AddCounter(printerDevice, TotalPrintStoredDocumentCounter);


            // Indexes 8 and 9 are summed column by column into TotalDocumentsPrint, so 30 + 12
            // gives a Total of 42. Indexes 10 to 12 are not read in this branch.
            var TotalPrintCopyAndFaxCounter = new Counter(CounterType.TotalDocumentsPrint)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice)
            };
            Statistic.AddCounter(printerDevice, TotalPrintCopyAndFaxCounter);
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Carrega a lista dos suprimentos da impressora
    /// </summary>
    public override void LoadSuppliesList()
    {
        // The base implementation fills printerDevice.SuppliesList first, and the loop below only
        // adjusts what it produced.
        base.LoadSuppliesList();

        foreach (var supply in printerDevice.SuppliesList)
        {
            // The lowercase check matches "tk" anywhere in the description, whatever its case. A
            // part number that is already set is left unchanged.
            if (supply.Description.ToLower().Contains("tk") && String.IsNullOrEmpty(supply.PartNumber))
            {
                // A description such as "tk cartridge" with no part number gets that description
                // copied as its part number.
                supply.PartNumber = supply.Description;
            }
        }
    }
    #endregion
}

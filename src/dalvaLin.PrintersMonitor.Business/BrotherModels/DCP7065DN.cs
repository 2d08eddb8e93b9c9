/*
 * Reports this mono copier, fax and scanner model, which can print duplex, by setting its
 * capability flags directly, and fills the shared Printer object with supplies and counters read
 * over SNMP. Supplies come from one private OID: its byte payload is normalized and passed to
 * PrivateMibInfoMaintenance, and the inherited loader is used when that OID returns nothing.
 * Counters are built one Counter at a time and registered through Statistic.AddCounter, followed
 * by a walk over a per-paper-size table. LoadCountersList fills Mono from Total only when
 * Printer.IsColor is false at that moment, and GetIsColor is what sets that flag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using BitConverter = System.BitConverter;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

public class DCP7065DN : BrotherStatistics
{
    /// <summary>
    /// Stores the device that every override below reads and writes through Printer, then logs
    /// which device is being read.
    /// </summary>
    public DCP7065DN(PrinterDevice printerDevice)
    {
        Printer = printerDevice;
        AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
    }

    /// <summary>
    /// Each capability flag is fixed for this model rather than queried, so each Get* method only
    /// assigns the matching flag on Printer.
    /// </summary>
    public override void GetIsCopier()
    {
        Printer.IsCopier = true;
    }

    public override void GetIsFax()
    {
        Printer.IsFax = true;
    }

    public override void GetIsColor()
    {
        Printer.IsColor = false;
    }

    public override void GetIsDuplex()
    {
        Printer.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        Printer.IsScan = true;
    }

    public override void LoadSuppliesList()
    {
        // The string form is read first only to test whether it is blank and whether it uses an ff
        // separator. A blank result defers to the inherited supplies loader and returns.
        string binary = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", Printer).ToString();
        if (binary.Trim() == string.Empty)
        {
            base.LoadSuppliesList();
            return;
        }

        try
        {
            string[] stringBinaries = null;
            // When the text has neither " ff" nor "-ff", the same OID is fetched again as a raw
            // byte array. BitConverter formats it as uppercase, hyphen-joined pairs such as
            // 01-04-20.
            if (!binary.ToLower().Contains(" ff") && !binary.ToLower().Contains("-ff"))
            {
                binary = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", Printer) as byte[]).Trim();
                // Runs of 20 bytes directly after 01-04, 01-03 or 01-02 become 00. The longest
                // patterns go first: if 01-04-20 were replaced first, 01-04-20-20-20 would turn
                // into 01-04-00-20-20, and the two later 20s would no longer match.
                binary = binary.Replace("01-04-20-20-20", "01-04-00-00-00")
                    .Replace("01-04-20-20", "01-04-00-00")
                    .Replace("01-04-20", "01-04-00");
                binary = binary.Replace("01-03-20-20", "01-03-00-00")
                    .Replace("01-03-20", "01-03-00");
                binary = binary.Replace("01-02-20", "01-02-00");
            }
            
            // Splitting on hyphens covers the BitConverter form. A single piece means the text had
            // no hyphen, so it is split on spaces instead.
            stringBinaries = binary.Trim().Split('-');
            if (stringBinaries.Length == 1)
            {
                stringBinaries = binary.Trim().Split(' ');
            }
            
            List<Byte> bytes = new List<Byte>();
            
            // Each token must be a hex byte. An empty or non-hex token, such as one produced by a
            // doubled space, makes Byte.Parse throw, and the exception reaches the caller.
            foreach (var currentByte in stringBinaries)
            {
                bytes.Add(Byte.Parse(currentByte, NumberStyles.HexNumber));
            }

            // The parser gets the whole byte list, and its SuppliesList replaces Printer's list
            // outright, so any earlier entries are dropped.
            var pmim = new Engines.PrivateMibInfoMaintenance(bytes);
            pmim.DoParser();
            Printer.SuppliesList = pmim.SuppliesList;
        }
        catch
        {
            throw;
        }
    }

    public override void LoadCountersList()
    {
        // OidGeneral comes from the base class, and its single reading becomes the scan counter's
        // Total.
        var _counter = new Counter(CounterType.TotalScannedMono);
        _counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, Printer);
        Statistic.AddCounter(Printer, _counter);

        // Mono starts equal to Total and is lowered only when the separate color reading is
        // positive. With Total 1000 and Color 200, Mono is 800; with Color 0 or negative, Mono
        // stays 1000.
        _counter = new Counter(CounterType.TotalPagePrint);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", Printer);
        _counter.Mono = _counter.Total;
        _counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", Printer);
        if (_counter.Color > 0)
            _counter.Mono = _counter.Total - _counter.Color;
        Statistic.AddCounter(Printer, _counter);
        
        // The fax Total is the sum of three separate OID readings.
        _counter = new Counter(CounterType.TotalFax);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", Printer);
        _counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", Printer);
        _counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", Printer);
        Statistic.AddCounter(Printer, _counter);
        
        _counter = new Counter(CounterType.TotalCopied);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", Printer);
        _counter.Mono = _counter.Total;
        _counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", Printer);
        if (_counter.Color > 0)
            _counter.Mono = _counter.Total - _counter.Color;
        Statistic.AddCounter(Printer, _counter);
        
        // A Total of zero or less from the first OID falls back to a second OID. That second
        // reading is used as is, even if it is also zero or less.
        _counter = new Counter(CounterType.TotalPrinted);
        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", Printer);
        if (_counter.Total <= 0)
            _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.31.1.3.1", Printer);  
        
        // Mono copies Total only for a non-color printer. The positive-color subtraction that
        // follows then overrides it, exactly as in the counters above.
        if (!Printer.IsColor)
            _counter.Mono = _counter.Total;
        
        _counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", Printer);
        if (_counter.Color > 0)
            _counter.Mono = _counter.Total - _counter.Color;
        Statistic.AddCounter(Printer, _counter);

        #region [Paper Size Counter]

        // The probe starts at row 1 and stops at the first row whose size value is null or empty,
        // so index ends one past the last filled row: with rows 1 to 3 filled, index is 4. If row
        // 1 is empty, no paper-size counters are added.
        int index = 0;
        int paperSize = 0;
        do
        {
            index++;
        } while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + index, Printer).ToString()));

        // Each row's size code is read a second time here. Codes that are not integers, or that
        // match no case, are skipped without a counter.
        for (int i = 1; i < index; i++)
        {
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i, Printer).ToString(), out paperSize))
            {
                // Several size codes share one counter type; for example, 26, 893 and 894 all go
                // to the legal counter. Each matching row adds its own counter holding that row's
                // count from the parallel column.
                switch (paperSize)
                {
                    // Paper-size counters never read a color value; only Total is set, plus Mono
                    // when the printer is not color.
                    case 999: //b5
                        _counter = new Counter(CounterType.ZAudit_ImpressoesFormatoB5);
                        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, Printer);
                        
                        //Tudo é mono
                        if (!Printer.IsColor)
                            _counter.Mono = _counter.Total;
                        
                        Statistic.AddCounter(Printer, _counter);
                        break;
                    case 26: //legal
                    case 893: //legalhalfsheet
                    case 894: //legalthirdsheet
                        _counter = new Counter(CounterType.ZAudit_ImpressoesFormatoOficio);
                        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, Printer);
                        
                        //Tudo é mono
                        if (!Printer.IsColor)
                            _counter.Mono = _counter.Total;
                        
                        Statistic.AddCounter(Printer, _counter);
                        break;
                    case 898: //nonstandard 
                        _counter = new Counter(CounterType.ZAudit_ImpressoesFormatoNaoPadrao);
                        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, Printer);
                        
                        //Tudo é mono
                        if (!Printer.IsColor)
                            _counter.Mono = _counter.Total;
                        
                        Statistic.AddCounter(Printer, _counter);
                        break;
                    case 27: //other
                        _counter = new Counter(CounterType.ZAudit_ImpressoesFormatoOutros);
                        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, Printer);
                        
                        //Tudo é mono
                        if (!Printer.IsColor)
                            _counter.Mono = _counter.Total;
                        
                        Statistic.AddCounter(Printer, _counter);
                        break;
                    case 25: //a4
                    case 910: //a4small
                        _counter = new Counter(CounterType.ZAudit_ImpressoesFormatoA4);
                        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, Printer);
                        
                        //Tudo é mono
                        if (!Printer.IsColor)
                            _counter.Mono = _counter.Total;
                        
                        Statistic.AddCounter(Printer, _counter);
                        break;
                    case 46: //index4sheet
                        _counter = new Counter(CounterType.ZAudit_ImpressoesFormatoINDEX4SHEET);
                        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, Printer);
                        
                        //Tudo é mono
                        if (!Printer.IsColor)
                            _counter.Mono = _counter.Total;
                        
                        Statistic.AddCounter(Printer, _counter);
                        break;
                    case 45: //index6sheet
                    case 100: //youkei6
                    case 899: //custom
                        _counter = new Counter(CounterType.ZAudit_ImpressoesFormatoINDEX6CUSTOMYOUKEI6);
                        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, Printer);
                        
                        //Tudo é mono
                        if (!Printer.IsColor)
                            _counter.Mono = _counter.Total;
                        
                        Statistic.AddCounter(Printer, _counter);
                        break;
                    case 890: //postcardjp2
                        _counter = new Counter(CounterType.ZAudit_ImpressoesFormatoPOSTCARDJP2);
                        // Unlike the other cases, the postcard cases add the reading onto the new
                        // counter's starting Total instead of assigning it.
                        _counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, Printer);
                        
                        //Tudo é mono
                        if (!Printer.IsColor)
                            _counter.Mono = _counter.Total;
                        
                        Statistic.AddCounter(Printer, _counter);
                        break;
                    case 891: //postcard
                        _counter = new Counter(CounterType.ZAudit_ImpressoesFormatoPOSTCARD);
                        _counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, Printer);
                        
                        //Tudo é mono
                        if (!Printer.IsColor)
                            _counter.Mono = _counter.Total;
                        
                        Statistic.AddCounter(Printer, _counter);
                        break;
                    case 2: //letter
                    case 892: //letter small
                        _counter = new Counter(CounterType.ZAudit_ImpressoesFormatoLETTER);
                        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, Printer);
                        
                        //Tudo é mono
                        if (!Printer.IsColor)
                            _counter.Mono = _counter.Total;
                        
                        Statistic.AddCounter(Printer, _counter);
                        break;
                    // Code 3 has no label of its own but is grouped with a5l into the A5 counter.
                    case 3:
                    case 909: //a5l
                        _counter = new Counter(CounterType.ZAudit_ImpressoesFormatoA5);
                        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, Printer);
                        
                        //Tudo é mono
                        if (!Printer.IsColor)
                            _counter.Mono = _counter.Total;
                        
                        Statistic.AddCounter(Printer, _counter);
                        break;
                    case 1: //executive
                    case 895: //half letter
                        _counter = new Counter(CounterType.N4_ExecutiveHalfLetter);
                        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, Printer);
                        
                        //Tudo é mono
                        if (!Printer.IsColor)
                            _counter.Mono = _counter.Total;
                        
                        Statistic.AddCounter(Printer, _counter);
                        break;
                    case 903: //envmonarch
                        _counter = new Counter(CounterType.N5_Envelop_Monarch);
                        _counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, Printer);
                        
                        //Tudo é mono
                        if (!Printer.IsColor)
                            _counter.Mono = _counter.Total;
                        
                        Statistic.AddCounter(Printer, _counter);
                        break;
                }
            }
        }

        #endregion
    }
}

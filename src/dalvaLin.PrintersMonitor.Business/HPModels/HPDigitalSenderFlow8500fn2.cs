/*
 * Collects status data for one scanner model and writes it onto the PrinterDevice passed to the
 * constructor, which every method reads and updates. Capability flags are constants. The serial
 * number, firmware and two supplies come from single SNMP reads. LoadCountersList adds eight SNMP
 * counters and then fetches the device's HTTPS usage page. From that page it cuts out the
 * scan-by-size section and, size by size, slices out each cell's text and turns it into an integer
 * with FormatParserCounter. Supplies and counters go to Statistic.AddSupply and
 * Statistic.AddCounter as each one is built, so calls made before an exception are not undone
 * here.
 */
using Newtonsoft.Json;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Globalization;
using System.Text;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

/// <summary>
/// Reads one device's statistics: capability flags are fixed per model, firmware and supplies come
/// from SNMP, and counters come from SNMP plus the device's usage web page.
/// </summary>
public class HPDigitalSenderFlow8500fn2 : HPStatistics
{
    #region private fields

    /// <summary>
    /// Set only in the constructor and read only by LoadCountersList, where it feeds both the
    /// HttpInspector and the debug log line.
    /// </summary>
    private string _urlCounters;

    #endregion

    #region ctor

    /// <summary>
    /// Must run before any other member, since it sets the inherited printerDevice field that every
    /// SNMP query and Statistic call targets. A null device throws at the log line, where
    /// Manufacturer, Model and IpAddressResolved are read.
    /// </summary>
    public HPDigitalSenderFlow8500fn2(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        // The usage page URL is built once from the resolved address, so a later change of address
        // on the device object is not picked up by this instance.
        this._urlCounters = "https://" + this.printerDevice.IpAddressResolved + "/hp/device/InternalPages/Index?id=UsagePage";
    }
    #endregion ctor
    #region public methods

    /// <summary>
    /// The capability methods query nothing. Each writes a fixed value to the device, so they give
    /// the same result in any order and need no network access.
    /// </summary>
    public override void GetIsCopier()
    {
        this.printerDevice.IsCopier = false;
    }

    /// <summary>
    /// Fax is reported as present, alongside the FaxImpressoes counter that LoadCountersList reads
    /// over SNMP.
    /// </summary>
    public override void GetIsFax()
    {
        this.printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        this.printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        this.printerDevice.IsDuplex = false;
    }

    public override void GetIsScan()
    {
        this.printerDevice.IsScan = true;
    }

    public override string GetSerialNumber()
    {
        // The serial comes from the Printer-MIB general serial number column for device index 1.
        // There is no catch, so an exception from the query or from ToString reaches the caller
        // instead of becoming an empty string as in GetFirmwareVersion.
        return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", this.printerDevice).ToString();
    }

    /// <summary>
    /// The result has the shape "part1¬part2". This is the same '¬' separator that the HPLaser107w
    /// and HPLaser408dn firmware methods put between parts.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        try
        {
            // Both firmware parts go through HexToString and have their first two characters
            // dropped; if either query or conversion throws, the whole version becomes an empty
            // string.
            return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", this.printerDevice))[2..]
                    + "¬"
                    + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", this.printerDevice))[2..];
        }
        catch
        {
            return string.Empty; ;
        }
    }

    /// <summary>
    /// Both supplies come from the Printer-MIB marker supplies table for device index 1: column 6
    /// gives the description and column 9 the level, read at supply indexes 6 and 7. No catch is
    /// used, so a failed query ends the method.
    /// </summary>
    public override void LoadSuppliesList()
    {
        Supply toner = new(SupplyType.Tray1Kit);
        toner.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", this.printerDevice).ToString();
        toner.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", this.printerDevice);
        // Level is the raw SNMP level copied from StatusRemain. No percentage is worked out here,
        // because no capacity is read from the device.
        toner.Level = toner.StatusRemain;
        // The part number is the description's last word, so a description with no spaces gives an
        // empty part number.
        toner.PartNumber = GetPartnumberFromDescription(toner.Description);
        // A MaxCapacity of -2 is set on both supplies instead of a real capacity; whatever reads
        // supplies must treat it as a marker value.
        toner.MaxCapacity = -2;
        // This supply is passed to AddSupply before the second one is queried, so a failure while
        // reading the second does not prevent the first call.
        Statistic.AddSupply(this.printerDevice, toner);

        // The second supply reuses SupplyType.Tray1Kit and gets no part number, unlike the first
        // one.
        Supply ink = new(SupplyType.Tray1Kit);
        // Same two table columns as the first supply, read at supply index 7 instead of 6.
        ink.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", this.printerDevice).ToString();
        ink.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.7", this.printerDevice);
        ink.Level = ink.StatusRemain;
        ink.MaxCapacity = -2;
        Statistic.AddSupply(this.printerDevice, ink);
    }

    /// <summary>
    /// Runs in two stages: SNMP counters first, then counters parsed from the usage web page. The
    /// SNMP reads have no try, so if one throws, the remaining SNMP counters and the whole web
    /// stage are skipped.
    /// </summary>
    public override void LoadCountersList()
    {
        Counter c1 = new(CounterType.GeneralPrinter);
        // Each SNMP counter takes GetResponseInt32's value as its Total with no range check. It is
        // passed to AddCounter before the next OID is queried.
        c1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.20.0", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, c1);

        Counter c2 = new(CounterType.PrintFromComputerTotal);
        c2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.21.0", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, c2);

        // The scan counters here each come from their own OID and are not added to counterTotal,
        // which sums only the web page's size counters.
        Counter c3 = new(CounterType.ScanUsb);
        c3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.59.0", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, c3);

        Counter c4 = new(CounterType.ScanUsbColor);
        c4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.60.0", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, c4);

        Counter c5 = new(CounterType.ScanUsbMonochrome);
        c5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.61.0", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, c5);

        Counter c6 = new(CounterType.ScanUsbColorDouble);
        c6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.62.0", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, c6);

        Counter c7 = new(CounterType.ScanUsbTotalOf3GenerationPages);
        c7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.89.0", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, c7);

        Counter c8 = new(CounterType.FaxImpressoes);
        c8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.90.0", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, c8);

        // The web counters below depend on label order: each value is cut from its own ".value"
        // key up to the next size's ".text" key, so a reordered or missing label breaks only that
        // size.
        int index = 0;
        int lastIndex = 0;
        string value = string.Empty;
        string html = string.Empty;
        // Running sum of the size counters, using plain int arithmetic, which is unchecked by
        // default. Each block adds to it only after its own parse and AddCounter call have
        // succeeded.
        int counterTotal = 0;

        HttpInspector httpInspector = new(this._urlCounters);
        // The log shows the same URL that HttpInspector was built with, so it names exactly the
        // page being parsed.
        AgentSDK.Log.Debug($"{this.printerDevice.Model} ({this.printerDevice.IpAddressResolved}) using parser web counters loader. Url: {this._urlCounters}");

        try
        {
            // Errors in fetching the page or finding the scan-by-size section are rethrown, so the
            // size counters, the size total and the monochrome counter are never added. The SNMP
            // counters above are already added by then.
            var htmlRequested = httpInspector.RequestHTML();
            // The page is lowered before each search so that marker matching ignores case. Every
            // marker in this method is written in lower case so that it can match.
            index = htmlRequested.ToLower().IndexOf("usagepage.scanbysizetable");
            lastIndex = htmlRequested.ToLower().IndexOf("usagepage.scannerusagetable.section.title");
            // If either section marker is missing, IndexOf gives -1 and the range throws. If the
            // end marker comes first, the range also throws.
            html = htmlRequested.ToLower()[index..lastIndex];
        }
        catch
        {
            // The bare throw passes the original exception and stack trace on unchanged, so this
            // catch behaves as if there were no try at all.
            throw;
        }

        try
        {
            // Every size block follows the same steps: cut from "<size>.value" to the next label,
            // then keep the text between the first '>' and the first '<'.
            index = html.ToLower().IndexOf("letter.value");
            // Each end label is the next size's ".text" key, so the blocks follow the table order:
            // letter, legal, executive, statement, eightpointfivebythirteen, a4, a5, ra4, jisb5,
            // size16k195x270, jpostcard, jdoublepostcard, oficio216x340, fourxsix, fivexseven,
            // fivexeight, size10x15cm, a6, jisb6, size16k184x260, sixteenk, longscansize, custom.
            // Adding a size means changing the end label of the size before it.
            lastIndex = html.ToLower().IndexOf("legal.text");
            // If a size cannot be found or parsed, its empty catch skips it. No counter is added
            // for that size and it adds nothing to counterTotal.
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            // The slice keeps the leading '>', and FormatParserCounter discards it along with any
            // other non-digit.
            value = value.ToLower()[index..lastIndex];
            // Worked example: if the first slice is 'letter.value">1,234</td><td id="', the first
            // '>' and the first '<' bound ">1,234", and FormatParserCounter turns that into 1234.
            // If a '<' came before the first '>', the range would throw and the catch would skip
            // Letter.
            int letter = this.FormatParserCounter(value);
            Counter cLetter = new(CounterType.DigitalSenderFlow8500fn2Letter);
            cLetter.Total = letter;
            // The counter and the sum are updated only after parsing succeeds. If AddCounter
            // itself throws, this size is left out of counterTotal.
            Statistic.AddCounter(this.printerDevice, cLetter);
            counterTotal += letter;
        }
        catch { }

        try
        {
            index = html.ToLower().IndexOf("legal.value");
            lastIndex = html.ToLower().IndexOf("executive.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int legal = this.FormatParserCounter(value);
            Counter cLegal = new(CounterType.DigitalSenderFlow8500fn2Legal);
            cLegal.Total = legal;
            Statistic.AddCounter(this.printerDevice, cLegal);
            counterTotal += legal;
        }
        catch { }

        try
        {
            index = html.ToLower().IndexOf("executive.value");
            lastIndex = html.ToLower().IndexOf("statement.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int executive = this.FormatParserCounter(value);
            Counter cStatemente = new(CounterType.DigitalSenderFlow8500fn2Executive);
            cStatemente.Total = executive;
            Statistic.AddCounter(this.printerDevice, cStatemente);
            counterTotal += executive;
        }
        catch { }

        try
        {
            index = html.ToLower().IndexOf("statement.value");
            lastIndex = html.ToLower().IndexOf("eightpointfivebythirteen.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int statement = this.FormatParserCounter(value);
            Counter cEightPointFiveByThirteen = new(CounterType.DigitalSenderFlow8500fn2Statement);
            cEightPointFiveByThirteen.Total = statement;
            Statistic.AddCounter(this.printerDevice, cEightPointFiveByThirteen);
            counterTotal += statement;
        }
        catch { }

        try
        {
            index = html.ToLower().IndexOf("eightpointfivebythirteen.value");
            // "a4.text" also occurs inside "ra4.text". IndexOf takes the first match, so this end
            // point depends on A4's label coming before RA4's.
            lastIndex = html.ToLower().IndexOf("a4.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int eightPointFiveByThirteen = this.FormatParserCounter(value);
            Counter cEightPointFiveByThirteenValue = new(CounterType.DigitalSenderFlow8500fn2Eigth);
            cEightPointFiveByThirteenValue.Total = eightPointFiveByThirteen;
            Statistic.AddCounter(this.printerDevice, cEightPointFiveByThirteenValue);
            counterTotal += eightPointFiveByThirteen;
        }
        catch { }

        try
        {
            // Likewise "a4.value" also matches inside "ra4.value". Because the first match is
            // taken, A4 is read from its own cell only while A4 precedes RA4 in the section.
            index = html.ToLower().IndexOf("a4.value");
            lastIndex = html.ToLower().IndexOf("a5.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int a4Value = this.FormatParserCounter(value);
            Counter cA4 = new(CounterType.DigitalSenderFlow8500fn2A4);
            cA4.Total = a4Value;
            Statistic.AddCounter(this.printerDevice, cA4);
            counterTotal += a4Value;
        }
        catch { }

        try
        {
            index = html.ToLower().IndexOf("a5.value");
            lastIndex = html.ToLower().IndexOf("ra4.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int a5Value = this.FormatParserCounter(value);
            Counter cA5 = new(CounterType.DigitalSenderFlow8500fn2A5);
            cA5.Total = a5Value;
            Statistic.AddCounter(this.printerDevice, cA5);
            counterTotal += a5Value;
        }
        catch { }

        try
        {
            index = html.ToLower().IndexOf("ra4.value");
            lastIndex = html.ToLower().IndexOf("jisb5.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int rA4Value = this.FormatParserCounter(value);
            Counter cRA4 = new(CounterType.DigitalSenderFlow8500fn2RA4);
            cRA4.Total = rA4Value;
            Statistic.AddCounter(this.printerDevice, cRA4);
            counterTotal += rA4Value;
        }
        catch { }

        try
        {
            index = html.ToLower().IndexOf("jisb5.value");
            // This end label is the 195x270 16K size. The 184x260 16K size further down uses a
            // different key, so the two are separate cells and separate counters.
            lastIndex = html.ToLower().IndexOf("size16k195x270.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int jIsb5 = this.FormatParserCounter(value);
            Counter cJIsb5 = new(CounterType.DigitalSenderFlow8500fn2JIsb5);
            cJIsb5.Total = jIsb5;
            Statistic.AddCounter(this.printerDevice, cJIsb5);
            counterTotal += jIsb5;
        }
        catch { }

        try
        {
            index = html.ToLower().IndexOf("size16k195x270.value");
            lastIndex = html.ToLower().IndexOf("jpostcard.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int size16k195x270 = this.FormatParserCounter(value);
            Counter cSize16k195x270 = new(CounterType.DigitalSenderFlow8500fn2Size16k195x270);
            cSize16k195x270.Total = size16k195x270;
            Statistic.AddCounter(this.printerDevice, cSize16k195x270);
            counterTotal += size16k195x270;
        }
        catch { }


        //JPOSTCARD
        try
        {
            index = html.ToLower().IndexOf("jpostcard.value");
            // "jpostcard.value" does not occur inside "jdoublepostcard.value", because different
            // letters come before "postcard", so this start match cannot land on the next size.
            lastIndex = html.ToLower().IndexOf("jdoublepostcard.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int jPostCard = this.FormatParserCounter(value);
            Counter cJPostCard = new(CounterType.DigitalSenderFlow8500fn2JPostCard);
            cJPostCard.Total = jPostCard;
            Statistic.AddCounter(this.printerDevice, cJPostCard);
            counterTotal += jPostCard;
        }
        catch { }

        //J Double Post Card
        try
        {
            index = html.ToLower().IndexOf("jdoublepostcard.value");
            lastIndex = html.ToLower().IndexOf("oficio216x340.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int jDoublePostCard = this.FormatParserCounter(value);
            Counter cJDoublePostCard = new(CounterType.DigitalSenderFlow8500fn2JDoublePostCard);
            cJDoublePostCard.Total = jDoublePostCard;
            Statistic.AddCounter(this.printerDevice, cJDoublePostCard);
            counterTotal += jDoublePostCard;
        }
        catch { }

        //OFICIO216X340
        try
        {
            index = html.ToLower().IndexOf("oficio216x340.value");
            lastIndex = html.ToLower().IndexOf("fourxsix.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int oficio2126340 = this.FormatParserCounter(value);
            Counter cOficio2126340 = new(CounterType.DigitalSenderFlow8500fn2Oficio216x340);
            cOficio2126340.Total = oficio2126340;
            Statistic.AddCounter(this.printerDevice, cOficio2126340);
            counterTotal += oficio2126340;
        }
        catch { }

        //Size4x6
        try
        {
            index = html.ToLower().IndexOf("fourxsix.value");
            lastIndex = html.ToLower().IndexOf("fivexseven.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int size4x6 = this.FormatParserCounter(value);
            Counter cSize4x6 = new(CounterType.DigitalSenderFlow8500fn2Size4x6);
            cSize4x6.Total = size4x6;
            Statistic.AddCounter(this.printerDevice, cSize4x6);
            counterTotal += size4x6;
        }
        catch { }

        //Size5x7
        try
        {
            index = html.ToLower().IndexOf("fivexseven.value");
            lastIndex = html.ToLower().IndexOf("fivexeight.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int size5x7 = this.FormatParserCounter(value);
            Counter cSize5x7 = new(CounterType.DigitalSenderFlow8500fn2Size5x7);
            cSize5x7.Total = size5x7;
            Statistic.AddCounter(this.printerDevice, cSize5x7);
            counterTotal += size5x7;
        }
        catch { }

        //Size5x8
        try
        {
            index = html.ToLower().IndexOf("fivexeight.value");
            lastIndex = html.ToLower().IndexOf("size10x15cm.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int size5x8 = this.FormatParserCounter(value);
            Counter cSize5x8 = new(CounterType.DigitalSenderFlow8500fn2Size5x8);
            cSize5x8.Total = size5x8;
            Statistic.AddCounter(this.printerDevice, cSize5x8);
            counterTotal += size5x8;
        }
        catch { }

        //Size10x15cm
        try
        {
            index = html.ToLower().IndexOf("size10x15cm.value");
            lastIndex = html.ToLower().IndexOf("a6.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int size10x15cm = this.FormatParserCounter(value);
            Counter cSize10x15cm = new(CounterType.DigitalSenderFlow8500fn2Size10x15cm);
            cSize10x15cm.Total = size10x15cm;
            Statistic.AddCounter(this.printerDevice, cSize10x15cm);
            counterTotal += size10x15cm;
        }
        catch { }

        //A6
        try
        {
            index = html.ToLower().IndexOf("a6.value");
            lastIndex = html.ToLower().IndexOf("jisb6.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int a6 = this.FormatParserCounter(value);
            Counter cA6 = new(CounterType.DigitalSenderFlow8500fn2A6);
            cA6.Total = a6;
            Statistic.AddCounter(this.printerDevice, cA6);
            counterTotal += a6;
        }
        catch { }

        //JIS B6
        try
        {
            index = html.ToLower().IndexOf("jisb6.value");
            lastIndex = html.ToLower().IndexOf("size16k184x260.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int jISB6 = this.FormatParserCounter(value);
            Counter cJIsb6 = new(CounterType.DigitalSenderFlow8500fn2JIsb6);
            cJIsb6.Total = jISB6;
            Statistic.AddCounter(this.printerDevice, cJIsb6);
            counterTotal += jISB6;
        }
        catch { }

        //Size_16K_184x260
        try
        {
            index = html.ToLower().IndexOf("size16k184x260.value");
            // This block ends at "sixteenk.text", the label of the plain 16K size that follows the
            // 184x260 size in the table.
            lastIndex = html.ToLower().IndexOf("sixteenk.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int sizeSixteenK = this.FormatParserCounter(value);
            Counter cSize16k = new(CounterType.DigitalSenderFlow8500fn2Size16k);
            cSize16k.Total = sizeSixteenK;
            Statistic.AddCounter(this.printerDevice, cSize16k);
            counterTotal += sizeSixteenK;
        }
        catch { }

        //16K
        try
        {
            index = html.ToLower().IndexOf("sixteenk.value");
            lastIndex = html.ToLower().IndexOf("longscansize.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int sixteenK = this.FormatParserCounter(value);
            Counter cSixteenK = new(CounterType.DigitalSenderFlow8500fn2Sixteenk);
            cSixteenK.Total = sixteenK;
            Statistic.AddCounter(this.printerDevice, cSixteenK);
            counterTotal += sixteenK;
        }
        catch { }

        //Long
        try
        {
            index = html.ToLower().IndexOf("longscansize.value");
            // Long's block ends at "custom.text", so Custom must stay directly after Long.
            lastIndex = html.ToLower().IndexOf("custom.text");
            value = html.ToLower()[index..lastIndex];

            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int longText = this.FormatParserCounter(value);
            Counter cLong = new(CounterType.DigitalSenderFlow8500fn2Long);
            cLong.Total = longText;
            Statistic.AddCounter(this.printerDevice, cLong);
            counterTotal += longText;
        }
        catch { }

        try
        {
            index = html.ToLower().IndexOf("custom.value");
            // Custom is the last size in the table, so its end is the last "/td" in the section
            // instead of a following label.
            lastIndex = html.ToLower().LastIndexOf("/td");
            value = html.ToLower()[index..lastIndex];

            // Custom's slice ends at the last "/td" anywhere in the section. If "custom.value"
            // comes after that point, the range throws and Custom is skipped.
            index = value.ToLower().IndexOf(">");
            lastIndex = value.ToLower().IndexOf("<");
            value = value.ToLower()[index..lastIndex];
            int custom = this.FormatParserCounter(value);
            Counter cCustom = new(CounterType.DigitalSenderFlow8500fn2Custom);
            cCustom.Total = custom;
            Statistic.AddCounter(this.printerDevice, cCustom);
            counterTotal += custom;
        }
        catch { }

        // The total is the sum of only the sizes that parsed; skipped sizes count as zero, so a
        // partly changed page gives a low total instead of an error.
        Counter cCounterTotal = new Counter(CounterType.DigitalSenderFlow8500fn2CounterTotal);
        cCounterTotal.Total = counterTotal;
        // The total counter is added even when every size was skipped, in which case its Total is
        // 0.
        Statistic.AddCounter(this.printerDevice, cCounterTotal);

        // Every scan is reported as monochrome by copying the page total, whatever colour it was
        // scanned in.
        Counter cCounterMono = new Counter(CounterType.Monochromatic);
        cCounterMono.Total = cCounterTotal.Total;
        // The monochrome counter is added whenever the total is, and it carries the same value,
        // including 0.
        Statistic.AddCounter(this.printerDevice, cCounterMono);
    }

    /// <summary>
    /// Keeps only digits and commas, then parses with the invariant culture. Under that culture a
    /// comma is a group separator, so "1,234" becomes 1234.
    /// </summary>
    public int FormatParserCounter(string resultHtmlCounter)
    {
        // The result is built only from digits and commas, in their original order. For ">1.234 ",
        // the '>', the '.' and the space drop out, leaving "1234".
        StringBuilder value = new StringBuilder();

        var valueString = resultHtmlCounter;

        for (int i = 0; i < valueString.Length; i++)
        {
            var item = valueString[i];
            // A minus sign is dropped like any other symbol, so a signed value loses its sign
            // before parsing.
            if (char.IsDigit(item) || item.Equals(','))
            {
                value.Append(item);
            }
        }

        return (int)Convert.ToDouble(value.ToString(), CultureInfo.InvariantCulture);
    }


    #endregion public methods

    #region private methods

    /// <summary>
    /// The part number is taken as the last space-separated word of the description, for example
    /// "Toner Kit W9000" gives "W9000".
    /// </summary>
    private string GetPartnumberFromDescription(string description)
    {
        try
        {
            // Remove(0, lastIndex) keeps the text from the last space onward, space included, and
            // Trim drops that space. A description ending in a space therefore gives an empty part
            // number.
            int lastIndex = description.LastIndexOf(" ");
            // With no space, lastIndex is -1 and Remove throws, so an empty string is returned.
            return description.Remove(0, lastIndex).Trim();
        }
        catch
        {
            // A null description also ends here, since LastIndexOf on null throws before Remove is
            // reached.
            return string.Empty;
        }
    }

    #endregion private methods
}

/*
 * Reads one Epson SNMP byte array and parses it two ways, once for the serial number and once for
 * page and scan counters. Both paths turn the bytes into spaced hex text, cut it at fixed marker
 * sequences and read what lies between. Counters are added after the base class's own, and a
 * MailSent counter is then made to carry the summed page total.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;

public class EpsonEcotankEngine : EpsonStatistics
{
    private readonly string _oidResponse = ".1.3.6.1.4.1.1248.1.2.2.1.1.1.4.1";
    /// <summary>
    /// FormatResponseSerialNumber searches for this marker, and the serial text begins right after
    /// it.
    /// </summary>
    private readonly string _keySerialNumber = "37 05 02 00 00 00 00 40 0A ";
    /// <summary>
    /// The counter section ends at the first occurrence of this marker.
    /// </summary>
    private readonly string _keySerialNumberForCounters = "37 05 02 ";
    public EpsonEcotankEngine(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug("Engine: Epson 4 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
    }

    public override string GetSerialNumber() {
        try
        {
            // Any failure here falls back to base.GetSerialNumber(), whether an SNMP error, a
            // failed cast or SerialOutOfPatternException from a missing marker.
            var hexString = BitConverter.ToString((byte[])SnmpHelper.GetResponseArray(_oidResponse, printerDevice));
            // BitConverter yields "AB-CD", and dashes become spaces so the text can match the
            // space-separated markers.
            hexString = hexString.Replace('-', ' ');
            return FormatResponseSerialNumber(hexString);
        } catch {
            return base.GetSerialNumber();
        }
    }

    private string FormatResponseSerialNumber(string response)
    {
        var totalCharactersSerialNumber = 30;
        var indexKeySerialNumber = response.IndexOf(this._keySerialNumber, 0);
        if (!indexKeySerialNumber.Equals(-1))
        {
            response = response.Remove(0, indexKeySerialNumber);
            response = response.Remove(0, this._keySerialNumber.Length);
            // When fewer than 30 characters remain after the first marker, the remainder goes to
            // HexToString as is, untrimmed.
            if (response.Length < totalCharactersSerialNumber)
            {
                return this.HexToString(response);
            }

            // Otherwise only the first 30 characters are kept, and surrounding spaces are trimmed.
            response = response.Remove(totalCharactersSerialNumber, response.Length - totalCharactersSerialNumber);
            response = response.TrimEnd().TrimStart();
            return this.HexToString(response);
        }

        throw new SerialOutOfPatternException("Serial still contains " + this._keySerialNumber + " which is invalid");
    }

    public override void LoadCountersList() {
        // Base counters are loaded first, and the SNMP read below sits outside any try, so a
        // failure there reaches the caller.
        base.LoadCountersList();
        var blackCounter = string.Empty;
        var prorateHex = string.Empty;
        var blankPagesHex = string.Empty;
        var adfHex = string.Empty;
        var scanBlackHex = string.Empty;
        var scanColorHex = string.Empty;
        var hexString = BitConverter.ToString((byte[])SnmpHelper.GetResponseArray(_oidResponse, printerDevice));
        hexString = hexString.Replace('-', ' ');
        // If this returns null, only the base counters remain.
        var response = FormatResponseCounters(ref hexString);
        if (response == null)
        {
            return;
        }

        // Every four entries form one field, fields are read from index 0 through 23, and later
        // entries are ignored. Each byte is prepended, so "10 27 00 00" builds "00002710", which
        // parses to 10000.
        for (var index = 0; index < response.Length; index++)
        {
            if (index <= 3)
            {
                // A field's bytes are skipped only when all four are "00", so an all-zero field
                // stays empty and its counter stays unset.
                if (FieldHasValue(response, index))
                {
                    blackCounter = response[index] + blackCounter;
                }
            }
            else if (index >= 4 && index <= 7)
            {
                if (FieldHasValue(response, index))
                {
                    prorateHex = response[index] + prorateHex;
                }
            }
            else if (index >= 8 && index <= 11)
            {
                if (FieldHasValue(response, index))
                {
                    blankPagesHex = response[index] + blankPagesHex;
                }
            }
            else if (index >= 12 && index <= 15)
            {
                if (FieldHasValue(response, index))
                {
                    adfHex = response[index] + adfHex;
                }
            }
            else if (index >= 16 && index <= 19)
            {
                if (FieldHasValue(response, index))
                {
                    scanBlackHex = response[index] + scanBlackHex;
                }
            }
            else if (index >= 20 && index <= 23)
            {
                if (FieldHasValue(response, index))
                {
                    scanColorHex = response[index] + scanColorHex;
                }
            }
        }

        var totalCounter = new Counter(CounterType.BlankPages);
        var fullScanCounter = new Counter(CounterType.ScanImageFullVisualImpression);
        var pageCounter = new Counter(CounterType.Total);
        var adfCounter = new Counter(CounterType.SheetsScanned);

        try
        {
            // The first field goes to Color and the second to Mono, and Total is their sum.
            if (!blackCounter.Equals(string.Empty))
            {
                pageCounter.Color = int.Parse(blackCounter, System.Globalization.NumberStyles.HexNumber);
            }

            if (!prorateHex.Equals(string.Empty))
            {
                pageCounter.Mono = int.Parse(prorateHex, System.Globalization.NumberStyles.HexNumber);
            }

            pageCounter.Total = pageCounter.Mono + pageCounter.Color;
            Statistic.AddCounter(printerDevice, pageCounter);
        }
        catch (Exception exception)
        {
            // Only this block reports the error and carries on; the three blocks below throw
            // LoadCountersException and end the load.
            Statistic.ShowErrorMessage("Failed to load 'total' counter for " + printerDevice.Identify(), $"Exception: {exception}");
        }

        try
        {
            // With an empty field, Total keeps its constructed value, but the counter is still
            // added.
            if (!blankPagesHex.Equals(string.Empty))
            {
                totalCounter.Total = int.Parse(blankPagesHex, System.Globalization.NumberStyles.HexNumber);
            }
            Statistic.AddCounter(printerDevice, totalCounter);
        }
        catch (Exception exception)
        {
            throw new LoadCountersException("Failed to load 'blank pages' counter for " + printerDevice.Identify(), exception);
        }

        try
        {
            if (!adfHex.Equals(string.Empty))
            {
                adfCounter.Total = int.Parse(adfHex, System.Globalization.NumberStyles.HexNumber);
            }
            Statistic.AddCounter(printerDevice, adfCounter);
        }
        catch (Exception exception)
        {
            throw new LoadCountersException("Failed to load 'adf' counter for " + printerDevice.Identify(), exception);
        }

        try
        {
            if (!scanBlackHex.Equals(string.Empty))
            {
                fullScanCounter.Mono = int.Parse(scanBlackHex, System.Globalization.NumberStyles.HexNumber);
            }

            if (!scanColorHex.Equals(string.Empty))
            {
                fullScanCounter.Color = int.Parse(scanColorHex, System.Globalization.NumberStyles.HexNumber);
            }

            fullScanCounter.Total = fullScanCounter.Mono + fullScanCounter.Color;
            Statistic.AddCounter(printerDevice, fullScanCounter);
        }
        catch (Exception exception)
        {
            throw new LoadCountersException("Failed to load 'scan' counter for " + printerDevice.Identify(), exception);
        }

        var existsCounter = false;

        // Only MailSent counters are examined, and the method returns at the first one it changes.
        foreach (var counter in printerDevice.CountersList)
        {
            if (!counter.Type.Equals(CounterType.MailSent))
            {
                continue;
            }

            existsCounter = true;
            // Update the counter if line exists but the value is currently not found
            if (counter.Total <= 0)
            {
                counter.Total = pageCounter.Total;
                counter.Mono = counter.Color = 0;
                return;
            }
            else if (counter.Mono > 0 || counter.Color > 0)
            {
                counter.Mono = counter.Color = 0;
                return;
            }
        }

        // A new MailSent counter is added only when none exists, carrying the summed page total
        // and no split.
        if (!existsCounter)
        {
            var fullCounter = new Counter(CounterType.MailSent)
                { Total = pageCounter.Total, Mono = 0, Color = 0 };
            Statistic.AddCounter(printerDevice, fullCounter);
        }
    }

    private static bool FieldHasValue(string[] bytes, int index)
    {
        // The index is rounded down to the start of its field: index 6 gives start 4, so entries 4
        // to 7 are checked, stopping early at the end of the array.
        var start = index - index % 4;
        for (var i = start; i < start + 4 && i < bytes.Length; i++)
        {
            if (!bytes[i].Equals("00"))
            {
                return true;
            }
        }
        return false;
    }

    private string[] FormatResponseCounters(ref string response)
    {
        var end = "FF FF FF FF FF FF FF FF";
        try
        {
            // A missing start or end marker makes IndexOf return -1, Remove then throws, and the
            // catch returns null.
            var indexStartArray = response.IndexOf(end, 0);
            response = response.Remove(0, indexStartArray);
            response = response.Remove(0, end.Length);
            response = response.Remove(response.IndexOf(this._keySerialNumberForCounters));
        }
        catch
        {
            return null;
        }

        response = response.TrimStart().TrimEnd();
        // Split with no arguments splits on whitespace, giving one two-character hex entry per
        // byte.
        return response.Split();
    }
}

/*
 * Extends the HP statistics engine for one device. After the base class fills the supply list,
 * each supply's part number is taken from the last word of its description. The counter loader
 * reads A4 print, copy and fax units plus sheet and page totals over SNMP, and registers each one
 * through Statistic.AddCounter. The print, copy and fax blocks feed shared mono and color running
 * totals, which become the combined A4 counter. Both loaders read the printerDevice the
 * constructor stores.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

public class HPFutureSmartDefault : HPStatistics
{
    public HPFutureSmartDefault(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: HP 6 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
    }

    public override void LoadSuppliesList()
    {
        // Runs first so SuppliesList is populated; the loop below only edits supplies the base
        // class produced.
        base.LoadSuppliesList();

        foreach (var supply in this.printerDevice.SuppliesList)
        {
            try
            {
                // Example: "Black Cartridge AB123X" has its last space at 15 and length 22, so
                // Substring(15, 7) gives " AB123X", trimmed to "AB123X". With no space LastIndexOf
                // returns -1 and Substring throws; a null Description also throws, and both end in
                // the catch with an empty part number.
                var preIndexDescription = supply.Description.LastIndexOf(" ");
                var countDescriptionIndex = supply.Description.Length - preIndexDescription;
                string partNumberCandidate = supply.Description.Substring(preIndexDescription, countDescriptionIndex).Trim();

                // A candidate of nine characters or fewer is kept unless it contains "none" in any
                // case; in that case the part number stays as the base class set it. Longer
                // candidates are cleared.
                if (partNumberCandidate.Length <= 9)
                {
                    if (!partNumberCandidate.ToLower().Contains("none"))
                    {
                        supply.PartNumber = partNumberCandidate;
                    }
                }
                else
                {
                    supply.PartNumber = string.Empty;
                }
            }
            catch { supply.PartNumber = string.Empty; }
        }
    }

    public override void LoadCountersList()
    {

        // The life count is read outside any try, so an exception from this read leaves the method
        // before any counter is added.
        var counter = new Counter(CounterType.PrinterLifeCount);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);

        Statistic.AddCounter(this.printerDevice, counter);

        // Each block adds its value to these totals as soon as it is read. If a block's Color read
        // throws after its Mono read, that Mono stays counted here even though the block's own
        // counter is not added.
        var mono = 0;
        var color = 0;

        #region IU - Impressões A4

        // Each A4 block has its own try, so a failed read is reported through ShowErrorMessage and
        // only that counter is skipped; the later blocks still run.
        try
        {
            var impressaoA4Counter = new Counter(CounterType.PrintBlackWhiteA4);
            impressaoA4Counter.Mono = this.GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.1.0");
            mono += impressaoA4Counter.Mono;
            impressaoA4Counter.Color = this.GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.1.0");
            color += impressaoA4Counter.Color;
            impressaoA4Counter.Total = impressaoA4Counter.Mono + impressaoA4Counter.Color;
            Statistic.AddCounter(this.printerDevice, impressaoA4Counter);
        }
        catch (Exception ex)
        {
            Statistic.ShowErrorMessage($"Failed to get print A4 units' values for {this.printerDevice.Identify()}", $"Exception: {ex}");
        }

        #endregion

        #region IU - Cópias A4

        try
        {
            var copyA4Counter = new Counter(CounterType.CopyA4);
            copyA4Counter.Mono = this.GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.2.0");
            mono += copyA4Counter.Mono;
            copyA4Counter.Color = this.GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.2.0");
            color += copyA4Counter.Color;
            copyA4Counter.Total = copyA4Counter.Mono + copyA4Counter.Color;
            Statistic.AddCounter(this.printerDevice, copyA4Counter);
        }
        catch (Exception ex)
        {
            Statistic.ShowErrorMessage($"Failed to get copy A4 units' values for {this.printerDevice.Identify()}", $"Exception: {ex}");
        }


        #endregion

        #region IU - Fax A4

        try
        {
            // Fax has only a mono reading, so its Total equals Mono and it adds nothing to color.
            var faxA4Counter = new Counter(CounterType.FaxA4);
            faxA4Counter.Mono = this.GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.3.0");
            faxA4Counter.Total = faxA4Counter.Mono;
            mono += faxA4Counter.Mono;
            Statistic.AddCounter(this.printerDevice, faxA4Counter);
        }
        catch (Exception ex)
        {
            Statistic.ShowErrorMessage($"Failed to get fax A4 units' values for {this.printerDevice.Identify()}", $"Exception: {ex}");
        }

        #endregion

        #region A4

        // Built from whatever blocks succeeded, e.g. print 100/40, copy 20/5 and fax 3 give Mono
        // 123, Color 45 and Total 168.
        var a4Counter = new Counter(CounterType.A4);
        a4Counter.Mono = mono;
        a4Counter.Color = color;
        a4Counter.Total = a4Counter.Mono + a4Counter.Color;
        Statistic.AddCounter(this.printerDevice, a4Counter);

        #endregion

        #region Sheets

        // The sheet and page reads are not wrapped in a try, so any exception they raise leaves
        // the method with only the counters already added.
        var limitSheets = new Counter(CounterType.Sheet);
        limitSheets.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", this.printerDevice);
        limitSheets.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", this.printerDevice);
        limitSheets.Total = limitSheets.Mono + limitSheets.Color;
        Statistic.AddCounter(this.printerDevice, limitSheets);

        #endregion

        #region Pages Print

        var pagesPrint = new Counter(CounterType.PrintPage);
        pagesPrint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, pagesPrint);

        #endregion
    }
}

/*
 * Reads status for one Ricoh mono duplex printer by combining SNMP queries with scraping of its
 * embedded web pages. The constructor builds the supplies and counter page URLs from the resolved
 * IP address, and the capability getters write fixed flags onto the shared device object. Counters
 * take a lifetime page count from SNMP and a duplex count from the counter page. Supplies start
 * from the inherited list, overwrite the toner level from a Ricoh-specific OID, then cut the
 * fusing unit, transfer roller and paper feed roller sections out of the main page HTML. Each
 * scraped section has its own try, so a layout mismatch drops only that one supply.
 */
using System;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;

public class RicohLanierSP3510DN : RicohStatistics
{
    /// <summary>
    /// Both page URLs ask for English labels, and the keyword searches in the loaders below depend
    /// on that English text.
    /// </summary>
    private readonly string _urlSupplies;
    private readonly string _urlCounters;

    public RicohLanierSP3510DN(PrinterDevice printerDevice)
    {
        // The device must be assigned first because both URL strings below read its
        // IpAddressResolved.
        _printerDevice = printerDevice;

        _urlSupplies = $"http://{_printerDevice.IpAddressResolved}/main.asp?Lang=en-us";
        _urlCounters = $"http://{_printerDevice.IpAddressResolved}/counter.asp?Lang=en-us";
        
        AgentSDK.Log.Debug($@"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Capabilities are fixed for this model rather than probed; each getter writes a constant flag
    /// onto the device.
    /// </summary>
    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = false;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = false;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = false;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Any exception from the SNMP call or from ToString on its result gives an empty
            // firmware string instead of an exception.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", _printerDevice).ToString().Trim();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadCountersList()
    {
        // One SNMP read of the inherited OidGeneral feeds two counters, a PrintedTotalMono and a
        // PrintedTotal, with the same number in Total and Mono. For example, a reading of 12000
        // puts 12000 in all four fields. This read is outside the try, so a failure here is not
        // swallowed by this method.
        var total = new Counter(CounterType.PrintedTotalMono);
        total.Total = total.Mono = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
        Statistic.AddCounter(_printerDevice, total);
        
        var totalMono = new Counter(CounterType.PrintedTotal);
        totalMono.Mono = totalMono.Total = total.Total;
        Statistic.AddCounter(_printerDevice, totalMono);

        // Both total counters are stored before the counter page is fetched, so a download or
        // parse failure loses only the duplex counter.
        var htmlHelper = new HtmlHelper();

        AgentSDK.Log.Debug($"{_printerDevice.Model} ({_printerDevice.IpAddressResolved}) using parser web to loader Duplex counter. Url: {_urlCounters}");

        try
        {
            // RICOH AFICIO SP 3510DN
            if (htmlHelper.Download(_urlCounters, true))
            {
                // This runs only when Download returns true. If no value follows the duplex
                // keyword, the counter is still added with Mono and Total left at whatever Counter
                // starts with.
                var duplex = new Counter(CounterType.PrintedDuplex);

                if (htmlHelper.GetValueAtRigthOfLastIndex("duplex"))
                    duplex.Mono = duplex.Total = htmlHelper.ValueBuffer;

                Statistic.AddCounter(_printerDevice, duplex);
            }
        }
        catch 
        {
        }
    }

    public override void LoadSuppliesList()
    {
        // The inherited loader fills SuppliesList first. This method then corrects the toner entry
        // and appends the scraped parts.
        base.LoadSuppliesList();

        foreach (var sp in _printerDevice.SuppliesList)
        {
            // Only the first Toner entry gets the Ricoh-specific level. The break leaves any later
            // toner entries with their inherited values.
            if (sp.Type == SupplyType.Toner)
            {
                sp.Level = sp.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", _printerDevice);
                break;
            }
        }

        var htmlBuffer = "";
        var htmlHelper = new HtmlHelper();

        AgentSDK.Log.Debug($"{_printerDevice.Model} ({_printerDevice.IpAddressResolved}) using parser web supplies loader. Url: {_urlSupplies}");

        try
        {
            // Content is read even when Download returns false. Only a thrown exception stops the
            // method: the catch rethrows it, so none of the scraped parts are added.
            htmlHelper.Download(_urlSupplies, false);
            htmlBuffer = htmlHelper.Content;
        }
        catch
        {
            throw;
        }

        // Fusing Unit
        try
        {
            // If either keyword is missing, IndexOf gives -1 and Substring throws. The empty catch
            // then skips the fusing unit entry.
            var indexOptionVal1 = htmlBuffer.ToLower().IndexOf("fusing");
            var indexOptionVal2 = htmlBuffer.ToLower().IndexOf("paper tray");
            // htmlBuffer itself is narrowed to the text from fusing up to paper tray. Whenever
            // this line succeeds, the transfer roller and paper feed sections below search only
            // this narrowed text.
            htmlBuffer = htmlBuffer.Substring(indexOptionVal1, indexOptionVal2 - indexOptionVal1);

            var indexStatusVal1 = htmlBuffer.ToLower().IndexOf("unit");
            var indexStatusVal2 = htmlBuffer.ToLower().IndexOf("transfer");
            // Within that slice, the text between unit and transfer holds the fusing unit status.
            var fusingHtmlBuffer = htmlBuffer.Substring(indexStatusVal1, indexStatusVal2 - indexStatusVal1);

            // A replace message is reported as a fusing unit at level 0 without reading any bar
            // width.
            if (fusingHtmlBuffer.ToLower().Contains("replace"))
            {
                var fusing = new Supply(SupplyType.Fuser)
                {
                    MaxCapacity = -2,
                    Description = "Fusing Unit",
                    ColorantValue = "NoApply",
                    Level = 0,
                    StatusRemain = 0
                };
                Statistic.AddSupply(_printerDevice, fusing);
            }
            else
            {
                // Otherwise the status bar lies between others and cellspacing. The number after
                // its last width is used as is, so a parsed 75 gives Level and StatusRemain of 75.
                fusingHtmlBuffer = fusingHtmlBuffer.Substring(fusingHtmlBuffer.ToLower().IndexOf("others"));
                fusingHtmlBuffer = fusingHtmlBuffer.Substring(0, fusingHtmlBuffer.ToLower().IndexOf("cellspacing"));

                // The helper's Content is replaced so that its keyword search covers only this
                // fragment.
                htmlHelper.Content = fusingHtmlBuffer;
                if (htmlHelper.GetValueAtRigthOfLastIndex("width"))
                {
                    var fusing = new Supply(SupplyType.Fuser)
                    {
                        MaxCapacity = -2,
                        Description = "Fusing Unit",
                        ColorantValue = "NoApply",
                        Level = htmlHelper.ValueBuffer,
                        StatusRemain = htmlHelper.ValueBuffer
                    };
                    Statistic.AddSupply(_printerDevice, fusing);
                }
            }
        }
        catch
        {
        }


        // Transfer Roller 
        try
        {
            // The transfer roller text runs from transfer to the next paper. It uses the same
            // replace check and the same others, cellspacing and width extraction as the fusing
            // unit.
            var indexTransferVal1 = htmlBuffer.ToLower().IndexOf("transfer");
            var indexTransferVal2 = htmlBuffer.ToLower().IndexOf("paper");
            var transfer = htmlBuffer.Substring(indexTransferVal1, indexTransferVal2 - indexTransferVal1);

            if (transfer.ToLower().Contains("replace"))
            {
                var transferRoller = new Supply(SupplyType.TransferRoller)
                {
                    MaxCapacity = -2,
                    Description = "Transfer Roller",
                    ColorantValue = "NoApply",
                    Level = 0,
                    StatusRemain = 0
                };
                Statistic.AddSupply(_printerDevice, transferRoller);
            }
            else
            {
                transfer = transfer.Substring(transfer.ToLower().IndexOf("others"));
                transfer = transfer.Substring(0, transfer.ToLower().IndexOf("cellspacing"));

                htmlHelper.Content = transfer;
                if (htmlHelper.GetValueAtRigthOfLastIndex("width"))
                {
                    var transferRoller = new Supply(SupplyType.TransferRoller)
                    {
                        MaxCapacity = -2,
                        Description = "Transfer Roller",
                        ColorantValue = "NoApply",
                        Level = htmlHelper.ValueBuffer,
                        StatusRemain = htmlHelper.ValueBuffer
                    };
                    Statistic.AddSupply(_printerDevice, transferRoller);
                }
            }
        }
        catch
        {
        }


        // Paper Feed Roller 
        try
        {
            // The paper feed text runs from paper feed to the end of the buffer. A missing keyword
            // makes IndexOf return -1 and Substring throw, and the catch then adds no entry.
            var paperFeed = htmlBuffer.Substring(htmlBuffer.ToLower().IndexOf("paper feed"));
            if (paperFeed.ToLower().Contains("replace"))
            {
                var paperTray = new Supply(SupplyType.PickRoller)
                {
                    MaxCapacity = -2,
                    Description = "Paper Feed Roller",
                    ColorantValue = "NoApply",
                    Level = 0,
                    StatusRemain = 0
                };
                Statistic.AddSupply(_printerDevice, paperTray);
            }
            else
            {
                paperFeed = paperFeed.Substring(paperFeed.ToLower().IndexOf("others"));
                paperFeed = paperFeed.Substring(0, paperFeed.ToLower().IndexOf("cellspacing"));

                htmlHelper.Content = paperFeed;
                if (htmlHelper.GetValueAtRigthOfLastIndex("width"))
                {
                    var paperTray = new Supply(SupplyType.PickRoller)
                    {
                        MaxCapacity = -2,
                        Description = "Paper Feed Roller",
                        ColorantValue = "NoApply",
                        Level = htmlHelper.ValueBuffer,
                        StatusRemain = htmlHelper.ValueBuffer
                    };
                    Statistic.AddSupply(_printerDevice, paperTray);
                }
            }
        }
        catch
        {
        }
    }
}

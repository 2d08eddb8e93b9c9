/*
 * Chooses which InfotecStatistics subclass monitors a device by matching its model name against
 * three known models, falling back to InfotecDefaultModel. Counters and supplies are left to the
 * base Statistic logic.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.Infotec;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.Infotec.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;

public class InfotecStatistics : Statistic
{
    internal static InfotecStatistics GetInfotectInstance(PrinterDevice printerDevice)
    {
        LoadModelName(ref printerDevice);
        // The trimmed name is written back to the device, so the stored model loses surrounding
        // spaces and they cannot defeat the match below.
        printerDevice.Model = printerDevice.Model.Trim();
        InfotecStatistics? lexInfotecStatistics = null;

        // Matching ignores case, so "IS 2316" and "is 2316" select the same class.
        switch (printerDevice.Model.ToLower())
        {
            case "is 2316":
                lexInfotecStatistics = new InfotecIs2316(printerDevice);
                break;
            
            case "is 2215":
                lexInfotecStatistics = new InfotecIS2215(printerDevice);
                break;
            
            case "sp 3510dn":
                lexInfotecStatistics = new InfotecSP3510DN(printerDevice);
                break;
            
            default:
                lexInfotecStatistics = new InfotecDefaultModel(printerDevice);
                break;
        }

        return lexInfotecStatistics;
    }


    /// <summary>
    /// Both overrides only call the base implementation.
    /// </summary>
    public override void LoadCountersList()
    {
        base.LoadCountersList();
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}

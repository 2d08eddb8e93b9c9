/*
 * Adapts the generic Xerox readings for an AltaLink B8055 whose color flag is false. Each Load
 * method lets the base class fill Device.SuppliesList or Device.CountersList first and then edits
 * those shared lists in place, so its work depends on the base call coming before it. The counter
 * step also reads one extra total from the device over SNMP.
 */
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

/// <summary>
/// Example of a physical XEROX device on the Field
/// Xerox AltaLink B8055
/// </summary>
public class XeroxAltaLinkB8055 : XeroxStatistics
{
    #region Constructor

    /// <summary>
    /// Device is assigned before logging because the log line reads its manufacturer, model and
    /// resolved address.
    /// </summary>
    public XeroxAltaLinkB8055(PrinterDevice printerDevice)
    {
        Device = printerDevice;
        AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
    }
    
    #endregion

    #region Base class stuff

    /// <summary>
    /// Returns if the device can Copy.
    /// </summary>
    public override void GetIsCopier() => Device.IsCopier = true;

    /// <summary>
    /// Returns if the device has Fax.
    /// </summary>
    public override void GetIsFax() => Device.IsFax = true;

    /// <summary>
    /// Returns if the device has Color.
    /// </summary>
    public override void GetIsColor() => Device.IsColor = false;

    /// <summary>
    /// Returns if the device has Duplex option.
    /// </summary>
    public override void GetIsDuplex() => Device.IsDuplex = true;

    /// <summary>
    /// Returns if the device can Scan.
    /// </summary>
    public override void GetIsScan() => Device.IsScan = true;
    
    #endregion Base class stuff - Contract
    
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        // The tests run in order on the same item, so an earlier type change blocks a later one: a
        // Supply whose description names both "roller" and "print" ends as RollerKit, never
        // FuserKit.
        foreach (Supply item in Device.SuppliesList)
        {
            // XEROX ALTALINK series
            if (item.Type == SupplyType.Supply && item.Description.ToLower().Contains("roller"))
            {
                item.Type = SupplyType.RollerKit;
            }
            // A serial containing "unknown" in any letter case is blanked rather than kept.
            if (item.SerialNumber.ToLower().Contains("unknown"))
            {
                item.SerialNumber = string.Empty;
            }
            // XEROX ALTALINK series
            if (item.Type == SupplyType.Supply && item.Description.ToLower().Contains("print"))
            {
                item.Type = SupplyType.FuserKit;
            }
            if (item.Type == SupplyType.TonerCollector)
            {
                item.Type = SupplyType.RollerKit;
            }
            item.Description = item.Description.Trim();
            // Only trimmed descriptions containing ", pn" in any case get a part number. Without a
            // "(", the last word is the part number and the text is cut at its first comma: "Kit,
            // PN ABC123" gives PartNumber "ABC123" and Description "Kit (ABC123)".
            if (item.Description.ToLower().IndexOf(", pn") > -1)
            {
                int sA = item.Description.LastIndexOf(" ");
                int eA = item.Description.Length;
                string x;
                if (item.Description.IndexOf("(") == -1)
                {
                    eA = item.Description.Length - sA;
                    x = item.Description.Substring(sA, eA).Trim();
                    item.PartNumber = x;
                    item.Description = item.Description.Substring(0, item.Description.IndexOf(",")) + " (" + item.PartNumber + ")";
                }
                else if (item.Description.ToLower().IndexOf("110 v") > -1)
                {
                    // With both "(" and "110 v", the part number runs from 14 characters before
                    // the last space up to the last "(", and the description is again cut at its
                    // first comma.
                    sA = sA - 14;
                    eA = item.Description.LastIndexOf("(");
                    item.PartNumber = item.Description.Substring(sA, eA - sA).Trim();
                    item.Description = item.Description.Substring(0, item.Description.IndexOf(",")) + " (" + item.PartNumber + ")";
                }
                else
                {
                    eA = item.Description.IndexOf("(") - sA;
                }
            }
        }
    }
    public override void LoadCountersList()
    {
        base.LoadCountersList();
        // ToList iterates a snapshot, so removing PrintedBlackPages entries from
        // Device.CountersList inside the loop leaves the enumeration intact; TotalCopies entries
        // stay, with only Mono and Color zeroed.
        foreach (Counter item in Device.CountersList.ToList())
        {
            if (item.Type == CounterType.TotalCopies)
            {
                item.Mono = 0;
                item.Color = 0;
            }
            if (item.Type == CounterType.PrintedBlackPages)
            {
                Device.CountersList.Remove(item);
            }
        }
        // Built after the loop, so this TotalQuantity counter is not subject to the edits above;
        // its total is the Int32 SNMP reading, passed with the device to Statistic.AddCounter.
        Counter counterTQ = new(CounterType.TotalQuantity);
        counterTQ.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.11", Device);
        Statistic.AddCounter(Device, counterTQ);
    }
}

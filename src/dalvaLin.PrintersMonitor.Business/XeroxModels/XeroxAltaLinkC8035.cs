/*
 * Adapts the generic Xerox readings for a color AltaLink C8035. Counters come from the base class
 * and are edited in place: TotalCopies loses its mono and color split and PrintedBlackPages is
 * relabeled TotalQuantity. Supplies are also loaded by the base class; each entry is then
 * reclassified by keywords in its description, given a colorant name, has an "unknown" serial
 * cleared, and finally has a part number split out of a ", pn" suffix.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;
/// <summary>
/// Allows for the analysis of the Xerox AltaLink C8035 device.
/// </summary>
public class XeroxAltaLinkC8035: XeroxStatistics
{
    #region Constructor
    /// <summary>
    /// Device is assigned before the debug line, which reads its manufacturer, model and resolved
    /// address.
    /// </summary>
    public XeroxAltaLinkC8035(PrinterDevice printerDevice)
    {
        Device = printerDevice;
        AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
    }
    #endregion

    public override void LoadCountersList()
    {
        base.LoadCountersList();
        // Iterating the live list works because entries are only changed here, never added or
        // removed.
        foreach (Counter item in Device.CountersList)
        {
            if (item.Type == CounterType.TotalCopies)
            {
                item.Mono = 0;
                item.Color = 0;
            }
            if (item.Type == CounterType.PrintedBlackPages)
            {
                // The counter keeps its values; only its type changes, so it is reported as
                // TotalQuantity rather than dropped.
                item.Type = CounterType.TotalQuantity;
            }

        }
    }
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        foreach (Supply item in Device.SuppliesList)
        {
            #region Cuando es ALTALINK
            // Belt and roll rules apply only while the type is still Supply, and belt runs first,
            // so a description naming both becomes TransferKit.
            if (item.Type == SupplyType.Supply && item.Description.ToLower().Contains("belt"))
            {
                item.Type = SupplyType.TransferKit;
            }
            if (item.Type == SupplyType.Supply && item.Description.ToLower().Contains("roll"))
            {
                item.Type = SupplyType.RollerKit;
            }
            // Toner colorants come from case-insensitive substring tests run in sequence; if
            // several color words appear, the last matching test wins, so a toner described as
            // "black/cyan" ends as Cyan.
            if (item.Description.ToLower().Contains("black"))
            {
                if (item.Type.Equals(SupplyType.Toner))
                {
                    item.ColorantValue = "Black";
                }
            }
            if (item.Description.ToLower().Contains("cyan"))
            {
                if (item.Type.Equals(SupplyType.Toner))
                {
                    item.ColorantValue = "Cyan";
                }
            }
            if (item.Description.ToLower().Contains("magenta"))
            {
                if (item.Type.Equals(SupplyType.Toner))
                {
                    item.ColorantValue = "Magenta";
                }
            }
            if (item.Description.ToLower().Contains("yellow"))
            {
                if (item.Type.Equals(SupplyType.Toner))
                {
                    item.ColorantValue = "Yellow";
                }
            }
            // Ink cartridges are colored by the markers r1 to r4 instead of color words, again as
            // plain substring tests applied in order, so a later marker overrides an earlier one.
            if (item.Description.ToLower().Contains("r1"))
            {
                if (item.Type.Equals(SupplyType.InkCartridge))
                {
                    item.ColorantValue = "Black";
                }
            }
            if (item.Description.ToLower().Contains("r2"))
            {
                if (item.Type.Equals(SupplyType.InkCartridge))
                {
                    item.ColorantValue = "Cyan";
                }
            }
            if (item.Description.ToLower().Contains("r3"))
            {
                if (item.Type.Equals(SupplyType.InkCartridge))
                {
                    item.ColorantValue = "Magenta";
                }
            }
            if (item.Description.ToLower().Contains("r4"))
            {
                if (item.Type.Equals(SupplyType.InkCartridge))
                {
                    item.ColorantValue = "Yellow";
                }
            }

            if (item.SerialNumber.ToLower().Contains("unknown"))
            {
                item.SerialNumber = string.Empty;
            }

            //Obtener Numero de parte
            item.Description = item.Description.Trim();
            // Part numbers are split out only after the keyword tests above, which therefore see
            // the original description; only text containing ", pn" in any case is rewritten.
            if (item.Description.ToLower().IndexOf(", pn") > -1)
            {

                int sA = item.Description.LastIndexOf(" ");
                int eA = item.Description.Length;
                string x;
                if (item.Description.IndexOf("(") == -1)
                {
                    eA = item.Description.Length - sA;
                    x = item.Description.Substring(sA, eA).Trim();
                    // An "unknown" part number is stored as empty, leaving the description ending
                    // in empty parentheses: "Toner, PN Unknown" becomes "Toner ()".
                    if (x.ToLower().Contains("unknown"))
                    {
                        item.PartNumber = string.Empty;
                        item.Description = item.Description.Substring(0, item.Description.IndexOf(",")) + " (" + item.PartNumber + ")";
                    }
                    else
                    {
                        item.PartNumber = x;
                        item.Description = item.Description.Substring(0, item.Description.IndexOf(",")) + " (" + item.PartNumber + ")";
                    }
                }
                else if (item.Description.ToLower().IndexOf("110 v") > -1)
                {
                    // With both "(" and "110 v", the part number spans from 14 characters before
                    // the last space to the last "(", and the description is cut at its first
                    // comma.
                    sA = sA - 14;
                    eA = item.Description.LastIndexOf("(");
                    item.PartNumber = item.Description.Substring(sA, eA - sA).Trim();
                    item.Description = item.Description.Substring(0, item.Description.IndexOf(",")) + " (" + item.PartNumber + ")";
                }
                else
                {
                    // With a "(" but no "110 v", the last word is the part number and the earlier
                    // parenthesis survives: "Drum (R1), PN ABC123" becomes "Drum (R1) (ABC123)".
                    eA = item.Description.Length - sA;
                    string partNumber = item.Description.Substring(sA, eA).Trim();
                    if (partNumber.ToLower().Contains("unknown"))
                    {
                        item.PartNumber = string.Empty;
                        item.Description = item.Description.Substring(0, item.Description.IndexOf(",")) + " (" + item.PartNumber + ")";
                    }
                    else
                    {
                        item.PartNumber = partNumber;
                        item.Description = item.Description.Substring(0, item.Description.IndexOf(",")) + " (" + item.PartNumber + ")";
                    }
                }
            }
                
            #endregion Cuando es ALTALINK
        }
    }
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
    public override void GetIsColor() => Device.IsColor = true;

    /// <summary>
    /// Returns if the device has Duplex option.
    /// </summary>
    public override void GetIsDuplex() => Device.IsDuplex = true;

    /// <summary>
    /// Returns if the device can Scan.
    /// </summary>
    public override void GetIsScan() => Device.IsScan = true;
    #endregion

}

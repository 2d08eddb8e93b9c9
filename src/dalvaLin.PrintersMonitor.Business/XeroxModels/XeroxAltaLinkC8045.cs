/*
 * Adapts the generic Xerox readings for a color AltaLink C8045. Supplies are loaded by the base
 * class and then edited in place: types are remapped by description keywords, colorants set for
 * toner and ink, unknown serials blanked and a part number split out of a ", pn" suffix. Counters
 * come from a XeroxAltaLinkEngine built on the same Device rather than from the base class, after
 * which several counter types are renamed or cleared.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;
public class XeroxAltaLinkC8045: XeroxStatistics
{
    #region Constructor

    /// <summary>
    /// Device is assigned first because the debug line reads its manufacturer, model and resolved
    /// address.
    /// </summary>
    public XeroxAltaLinkC8045(PrinterDevice printerDevice)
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

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // Each entry passes through the keyword rules in order; belt and roll apply only while the
        // type is still Supply, so a description naming both ends as TransferKit.
        foreach (Supply item in Device.SuppliesList)
        {
            // XEROX ALTALINK series
            if (item.Type == SupplyType.Supply && item.Description.ToLower().Contains("belt"))
            {
                item.Type = SupplyType.TransferKit;
            }
            if (item.Type == SupplyType.Supply && item.Description.ToLower().Contains("roll"))
            {
                item.Type = SupplyType.RollerKit;
            }
            // Toner colorants come from case-insensitive substring tests run one after another, so
            // when several color words appear the last match wins: a "black/cyan" toner ends as
            // Cyan.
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
            // Ink cartridges use the markers r1 to r4 in place of color words; these are plain
            // substring tests, and a later marker overrides an earlier one.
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
            // Serials containing "unknown" in any letter case are blanked.
            if (item.SerialNumber.ToLower().Contains("unknown"))
            {
                item.SerialNumber = string.Empty;
            }

            //Obtener Numero de parte
            item.Description = item.Description.Trim();
            // The keyword tests above ran on the original description; from here it is trimmed
            // and, only when it contains ", pn" in any case, rewritten around a part number.
            if (item.Description.ToLower().IndexOf(", pn") > -1)
            {

                int sA = item.Description.LastIndexOf(" ");
                int eA = item.Description.Length;
                string x;
                if (item.Description.IndexOf("(") == -1)
                {
                    eA = item.Description.Length - sA;
                    x = item.Description.Substring(sA, eA).Trim();
                    // An "unknown" part number is stored as empty, so "Toner, PN Unknown" becomes
                    // "Toner ()".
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
                    // the last space up to the last "(", and the description is cut at its first
                    // comma.
                    sA = sA - 14;
                    eA = item.Description.LastIndexOf("(");
                    item.PartNumber = item.Description.Substring(sA, eA - sA).Trim();
                    item.Description = item.Description.Substring(0, item.Description.IndexOf(",")) + " (" + item.PartNumber + ")";
                }
                else
                {
                    // With "(" but no "110 v", the last word is the part number and the earlier
                    // parenthesis is kept: "Drum (R1), PN ABC123" becomes "Drum (R1) (ABC123)".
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
        }
    }
    public override void LoadCountersList()
    {
        // base.LoadCountersList is not called; the loop below edits whatever Device.CountersList
        // holds once the engine, given this same Device, has run.
        Engines.XeroxAltaLinkEngine xeroxAltaLinkEngine = new(Device);
        xeroxAltaLinkEngine.LoadCountersList();
        // The live list is iterated directly, which works because entries are only relabeled or
        // zeroed, never added or removed.
        foreach (Counter item in Device.CountersList)
        {
            // The counter keeps its values; only its type changes to ColorImpressionsA4Equivalent.
            if (item.Type == CounterType.TotalImpressionsA4EquivalentByColor)
            {
                item.Type = CounterType.ColorImpressionsA4Equivalent;
            }
            if (item.Type == CounterType.TotalCopies)
            {
                item.Mono = 0;
                item.Color = 0;
            }
            // PrintedBlackPages keeps its values but is reported as TotalQuantity.
            if (item.Type == CounterType.PrintedBlackPages)
            {
                item.Type = CounterType.TotalQuantity;
            }

        }

    }
}

/*
 * Adapts the generic Xerox readings for a color AltaLink C8055. Counters are left entirely to a
 * XeroxAltaLinkEngine built on the same Device. Supplies are loaded by the base class, and each
 * entry first has its part number split out by GetPartNumber, so the keyword tests that follow see
 * the rewritten description; then types are remapped, toner and ink colorants assigned and unknown
 * serials cleared.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

/// <summary>
/// Some functions are overwritten to obtain more accurate information about the product.
/// </summary>
public class XeroxAltaLinkC8055 : XeroxStatistics
{
    #region Constructor
    /// <summary>
    /// Builds the Device instance. 
    /// </summary>
    /// <param name="printerDevice">Device information collected using an exhaustive search.</param>
    public XeroxAltaLinkC8055(PrinterDevice printerDevice)
    {
        // Device is assigned before logging because the debug line reads its manufacturer, model
        // and resolved address.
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
    /// <summary>
    /// Allows you to load the part number of a recorded supply.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        
        foreach (Supply item in Device.SuppliesList)
        {
            #region Obtener Numero de Parte
            // Runs before the keyword tests, so they match against the trimmed, rewritten
            // description; text after the first comma, other than the extracted part number, no
            // longer takes part.
            GetPartNumber(item);
            #endregion
            //XEROX ALTALINK CASES
            #region Basado en el tipo de supply - cuando es altalink
            if (item.Type == SupplyType.Supply && item.Description.ToLower().Contains("belt"))
            {
                item.Type = SupplyType.TransferKit;
            }
            // Only reached as a Supply if the belt rule did not fire, so a description naming both
            // belt and roll stays TransferKit.
            if (item.Type == SupplyType.Supply && item.Description.ToLower().Contains("roll"))
            {
                item.Type = SupplyType.RollerKit;
            }
            // Toner colorants come from substring tests run in order; when several color words
            // appear the last match wins, so a "black/cyan" toner ends as Cyan.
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
            // Unlike the belt and roll rules, this remaps an entry of any type. It runs after the
            // colorant tests, so a toner named with "filter" keeps its colorant, and before the r1
            // to r4 tests, so a former InkCartridge is no longer colored there.
            if (item.Description.ToLower().Contains("filter"))
            {
                item.Type = SupplyType.FinisherAccessory;
            }
            if (item.SerialNumber.ToLower().Contains("unknown"))
            {
                item.SerialNumber = string.Empty;
            }
            // PartNumber is cleared for ink cartridges after GetPartNumber set it, but the
            // description keeps it in parentheses: an InkCartridge "Ink R1, PN ABC123" ends as
            // "Ink R1 (ABC123)", colored Black, with an empty PartNumber.
            if (item.Description.ToLower().Contains("r1"))
            {
                if (item.Type.Equals(SupplyType.InkCartridge))
                {
                    item.ColorantValue = "Black";
                    item.PartNumber = string.Empty;
                }
            }
            if (item.Description.ToLower().Contains("r2"))
            {
                if (item.Type.Equals(SupplyType.InkCartridge))
                {
                    item.ColorantValue = "Cyan";
                    item.PartNumber = string.Empty;
                }
            }
            if (item.Description.ToLower().Contains("r3"))
            {
                if (item.Type.Equals(SupplyType.InkCartridge))
                {
                    item.ColorantValue = "Magenta";
                    item.PartNumber = string.Empty;
                }
            }
            if (item.Description.ToLower().Contains("r4"))
            {
                if (item.Type.Equals(SupplyType.InkCartridge))
                {
                    item.ColorantValue = "Yellow";
                    item.PartNumber = string.Empty;
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// Allows you to load the list of meters.
    /// </summary>
    public override void LoadCountersList()
    {
        // base.LoadCountersList is not called, and no further edits are made here to what the
        // engine loads for this Device.
        Engines.XeroxAltaLinkEngine xeroxAltaLinkEngine = new(Device);
        xeroxAltaLinkEngine.LoadCountersList();
    }
    /// <summary>
    /// Trims the description and, only when it contains ", pn" in any case, takes a part number
    /// from its end, cuts the description at the first comma and appends the part number in
    /// parentheses.
    /// </summary>
    private void GetPartNumber(Supply item)
    {
        item.Description = item.Description.Trim();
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
                // With both "(" and "110 v", the part number spans from 14 characters before the
                // last space to the last "(", and the description is cut at its first comma.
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

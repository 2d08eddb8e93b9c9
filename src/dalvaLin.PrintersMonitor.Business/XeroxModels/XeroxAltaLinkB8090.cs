/*
 * Adapts the generic Xerox readings for an AltaLink B8090 whose color flag is false. Each Load
 * method lets the base class fill Device.CountersList or Device.SuppliesList and then edits those
 * lists in place. Counters drop PrintedBlackPages, clear the mono and color split of TotalCopies
 * and gain TotalQuantity and CopiedBlackPages read over SNMP; supplies have their types remapped,
 * unknown serials blanked and a part number split out of the description.
 */
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxAltaLinkB8090: XeroxStatistics
    {
        #region Constructor

        /// <summary>
        /// Device is assigned first because the debug line reads its manufacturer, model and
        /// resolved address.
        /// </summary>
        public XeroxAltaLinkB8090(PrinterDevice printerDevice)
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
        #endregion
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // ToList iterates a snapshot, so PrintedBlackPages entries can be removed from
            // Device.CountersList inside the loop without disturbing the enumeration.
            foreach (Counter item in Device.CountersList.ToList())
            {
                // TotalCopies stays in the list; only its Mono and Color values are zeroed.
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
            // Both counters are added after the loop, so the edits above never reach them; each
            // total is the Int32 reading of its own OID, passed with the device to
            // Statistic.AddCounter.
            Counter counterTQ = new(CounterType.TotalQuantity);
            counterTQ.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.11", Device);
            Statistic.AddCounter(Device, counterTQ);
            Counter counterMono = new(CounterType.CopiedBlackPages);
            counterMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.12", Device);
            Statistic.AddCounter(Device, counterMono);
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply item in Device.SuppliesList)
            {
                // XEROX ALTALINK series
                if (item.Type == SupplyType.Supply && item.Description.ToLower().Contains("print"))
                {
                    item.Type = SupplyType.FuserKit;
                }
                // Runs after the "print" rule, which only matches type Supply, so a TonerCollector
                // is never turned into FuserKit and always ends as RollerKit.
                if (item.Type == SupplyType.TonerCollector)
                {
                    item.Type = SupplyType.RollerKit;
                }
                // A serial containing "unknown" in any letter case is blanked rather than kept.
                if (item.SerialNumber.ToLower().Contains("unknown"))
                {
                    item.SerialNumber = string.Empty;
                }
                item.Description = item.Description.Trim();
                // Only trimmed descriptions containing ", pn" in any case are rewritten. Without
                // "(", the last word is the part number and the description is cut at its first
                // comma: "Kit, PN ABC123" becomes "Kit (ABC123)" with PartNumber "ABC123".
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
                        // With both "(" and "110 v", the part number spans from 14 characters
                        // before the last space up to the last "(", and the description is again
                        // cut at its first comma.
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
    }
}

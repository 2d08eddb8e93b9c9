/*
 * Reports fixed capability flags for one model, with color reported as false, and relabels the
 * supply descriptions that the base class loads.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFC_8860DN : BrotherStatistics
    {
        public MFC_8860DN(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        /// <summary>
        /// Runs after the base class fills the supply list. A description containing "tn"
        /// (case-insensitive) becomes "Toner", and one containing "dr" becomes "Drum". Because "tn"
        /// is tested first, a description holding both becomes Toner. PartNumber is assigned and
        /// then cleared, so it ends empty on every relabeled entry.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var item in _printerDevice.SuppliesList)
            {
                if (item.Description.ToString().ToLower().Contains("tn"))
                {
                    item.PartNumber = item.Description;
                    item.Description = "Toner";
                    item.PartNumber = string.Empty;
                }
                else if (item.Description.ToLower().Contains("dr"))
                {
                    item.PartNumber = item.Description;
                    item.Description = "Drum";
                    item.PartNumber = string.Empty;
                }
            }
        }
    }
}

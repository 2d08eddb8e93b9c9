/*
 * Describes a colour duplex printer without copier, fax or scanner through fixed flags, and reads
 * its firmware as a single SNMP value. Counters come from RicohDefaultEngine rather than the base
 * class. Supplies are first loaded by RicohStatistics, then each non-drum entry has its remaining
 * status re-read from an OID indexed by its list position.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    
    public class RicohPC301W : RicohStatistics
    {
        public RicohPC301W(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region Device Attributes

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            // There is no try/catch here, so a failed read reaches the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString();
        }

        #endregion

        #region Counter

        public override void LoadCountersList()
        {
            var helper = new RicohDefaultEngine(printerDevice);
            helper.LoadCountersList();
        }

        #endregion

        #region Supply
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // The OID ends in a dot so the 1-based list position can be appended. With supplies
            // [Toner, Drum, Toner], index 0 reads suffix 1 and index 2 reads suffix 3, while the
            // Drum at index 1 is skipped but still takes up suffix 2. Reordering the list
            // therefore changes which value each supply receives.
            var oid = ".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.";
            for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply s = printerDevice.SuppliesList[i];
                if (s.Type != SupplyType.Drum)
                {
                    s.StatusRemain = SnmpHelper.GetResponseInt32(oid + (i + 1).ToString(), printerDevice);
                }
            }
        }

        #endregion
        
    }
}

/*
 * Handles the Sharp MX C607P. It extends the default engine's counters with a scanner counter, and
 * after the base load it renames certain supplies by their text. Capability flags are fixed: color
 * is true, and copier, fax, duplex and scan are false. Firmware is built by querying fourteen
 * indexed entry pairs under the .641 subtree, which is also where the scanner counter is read
 * from. All members work on the printerDevice stored by the constructor.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;

using System.Linq;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels

{

    public class MXC607P : SharpStatistics
    {

        #region Public Constructors

        public MXC607P(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion

        #region overrides

        /// <summary>
        /// Each override below writes a constant to printerDevice and skips the base detection.
        /// </summary>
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
            printerDevice.IsDuplex = false;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }
        /// <summary>
        /// Returns one string made from fourteen indexed entries, or empty on any failure.
        /// </summary>
        public override string GetFirmwareVersion()
        {
          
            try
            {
                // For each index n from 1 to 14, the value under ...6.1.n and the value under
                // ...7.1.n are joined by a space. The pairs are then separated by "¬", so two
                // entries would give "A 1¬B 2". This takes twenty-eight separate GET calls, in
                // index order.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.12", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.12", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.13", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.13", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.14", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.14", printerDevice).ToString();


            }
            catch
            {
                // An exception from any of the calls or ToString conversions discards the whole
                // result, so no partial firmware string is returned.
                return string.Empty;
            }
        }

        #endregion
        #region Public Methods
        /// <summary>
        /// Loads supplies through the base class, then relabels matching entries in place.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // ToList gives a separate list to iterate, but its elements are the same Supply
            // objects, so the Type changes apply to the device's supplies.
            foreach (Supply supply in printerDevice.SuppliesList.ToList())
            {
                // The comparison is an exact match on lowercased text. Description is checked
                // against "filter" and ColorantValue against the other listed words; a match sets
                // the type to Filter.
                if (supply.Description.ToLower().Equals("filter")
                    || supply.ColorantValue.ToLower().Equals("filtrar")
                    || supply.ColorantValue.ToLower().Equals("filtro")
                    || supply.ColorantValue.ToLower().Equals("filtr")
                    || supply.ColorantValue.ToLower().Equals("filtre")
                    || supply.ColorantValue.ToLower().Equals("filtre")
                    || supply.ColorantValue.ToLower().Equals("scagaire"))
                {
                    supply.Type = SupplyType.Filter;
                }

                // Checked after the filter test and independently of it, so a supply matching both
                // ends up as WasteToner.
                if (supply.Description.ToLower().Equals("transfer module")
                    || supply.ColorantValue.ToLower().Equals("módulo de transferencia")
                    || supply.ColorantValue.ToLower().Equals("module de transfert ")
                    || supply.ColorantValue.ToLower().Equals("moduł transferowy")
                    || supply.ColorantValue.ToLower().Equals("mòdul de transferència")
                    || supply.ColorantValue.ToLower().Equals("modulo di trasferimento")
                    || supply.ColorantValue.ToLower().Equals("modúl aistrithe")
                    )
                {
                    // Supplies matching the transfer module texts are given the WasteToner type.
                    supply.Type = SupplyType.WasteToner;
                }
            }
        }
        public override void LoadCountersList()
        {
            // The default engine adds its counters first, and the scanner counter below is added
            // after them for the same device.
            new SharpDefaultEngine(printerDevice).LoadCountersList();
            #region Scans

            Counter counterScanner = new Counter(CounterType.Scanner);
            // Mono and Color come from the 6.1.1 and 7.1.1 columns under the .641 subtree, and
            // Total is their sum: 250 + 50 gives 300.
            counterScanner.Mono = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.2.1.6.1.1", printerDevice);
            counterScanner.Color = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.2.1.7.1.1", printerDevice);
            counterScanner.Total = counterScanner.Mono + counterScanner.Color;
            // Added as CounterType.Scanner, a separate type from the TotalScanned counter used by
            // the other Sharp models.
            Statistic.AddCounter(printerDevice, counterScanner); 
            #endregion
        }
        #endregion

    }
}

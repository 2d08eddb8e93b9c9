/*
 * Collects data for one printer model mainly over SNMP rather than from XML documents. The copier,
 * fax, colour, duplex and scan flags are set to true without querying the device. Supplies are
 * built by HPDefaultModel and then get part numbers and levels from per-colour SNMP requests.
 * Counters are filled entirely by HPDefaultXMLModel and then HPScan, both given the same
 * printerDevice.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficeJetPro8720 : HPStatistics
    {        
        public HPOfficeJetPro8720(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region [ GET METHODS ]

        public override string GetFirmwareVersion()
        {
            try
            {
                string version = string.Empty;

                // Any exception thrown while requesting or converting the value is caught below,
                // so callers get an empty string instead of an error.
                version = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString();

                return version;
            }
            catch 
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// These capability getters set fixed values and make no device query.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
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
            printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            // Supply entries come from HPDefaultModel, not the base class, and the loop then edits
            // the objects left in printerDevice.SuppliesList.
            new HPDefaultModel(printerDevice).LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Every supply here gets MaxCapacity -2, whatever its type.
                supply.MaxCapacity = -2;

                // The colour is found by substring in the description, so a description containing
                // two colour names runs both branches. Each branch uses its colour's index, 1 to
                // 4, both in its OID and for GetLevel.
                if (supply.Description.ToLower().Contains("cyan"))
                {                    
                    // Remove strips a fixed number of leading characters, and that number differs
                    // per colour. A response shorter than that number throws
                    // ArgumentOutOfRangeException.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString().Remove(0, 12);                  
                    // The same computed value is stored in both StatusRemain and Level.
                    supply.StatusRemain = supply.Level = GetLevel(1);                    
                }

                if (supply.Description.ToLower().Contains("magenta"))
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString().Remove(0, 15);
                    supply.StatusRemain = supply.Level = GetLevel(2);
                }

                if (supply.Description.ToLower().Contains("yellow"))
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString().Remove(0, 14);
                    supply.StatusRemain = supply.Level = GetLevel(3);
                }

                if (supply.Description.ToLower().Contains("black"))
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString().Remove(0, 13);
                    supply.StatusRemain = supply.Level = GetLevel(4);
                }
            }
        }

        /// <summary>
        /// Reads two integers for the given supply index, one from the OID column ending .8 and one
        /// from the column ending .9, and combines them with integer arithmetic. A zero first value
        /// throws DivideByZeroException, which is not caught here.
        /// </summary>
        private int GetLevel(int indexOid)
        {
            int actualLevel = 0;
            int maxLevel = 0;
            int percentLevel = 0;

            actualLevel = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1." + indexOid.ToString(), printerDevice);
            maxLevel = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + indexOid.ToString(), printerDevice);
            percentLevel = (maxLevel * 100 / actualLevel);

            return percentLevel;
        }

        public override void LoadCountersList()
        {
            // Counters come from two helpers in order, HPDefaultXMLModel first and then HPScan,
            // each working on this printerDevice.
            new HPDefaultXMLModel(printerDevice).LoadCountersList();
            new HPScan(printerDevice).LoadCountersList();
        }

        #endregion [ GET METHODS ]
    }
}

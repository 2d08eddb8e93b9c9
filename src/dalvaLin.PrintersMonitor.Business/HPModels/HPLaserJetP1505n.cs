/*
 * Handles one monochrome model by adjusting the inherited supply and serial-number logic and
 * reading a single page counter. Supplies come from the base class with every MaxCapacity set to
 * -2. The serial number comes from a model-specific IHPSerialBehavior when the model name matches;
 * otherwise it comes from a standard OID, with a vendor OID as fallback. Counters are one Mono
 * value from OidGeneral, repeated in a Total counter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{

    public class HPLaserJetP1505n : HPStatistics
    {

        #region Read
        public HPLaserJetP1505n(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Runs after the base list is built, so every supply ends with MaxCapacity -2
                // whatever the base code read.
                supply.MaxCapacity = -2;
            }
        }

        public override string GetSerialNumber()
        {
            IHPSerialBehavior behavior = null;
            // The match is on the lower-cased model name, so "LaserJet 600" and "laserjet 600"
            // pick the same behavior. Unlisted names fall through to the SNMP reads below.
            switch (printerDevice.Model.ToLower())
            {
                case "business inkjet 2300":
                    behavior = new BusinessInkjet2300(printerDevice);
                    break;
                case "business inkjet 1200":
                    behavior = new BusinessInkjet1200(printerDevice);
                    break;
                case "laserjet 600":
                case "color laserjet cm4540":
                case "laserjet m4555":
                    behavior = new HPLaserjet600(printerDevice);
                    break;
                default:
                    break;
            }

            if (behavior != null)
            {
                return behavior.GetSerialNumber();
            }

            // The value is cleaned with ClearSerialNumber before the emptiness check, so a value
            // that is blank after cleaning triggers the fallback read.
            var serialNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();

            serialNumber = ClearSerialNumber(serialNumber);

            // The vendor OID is tried only when the cleaned value has no characters left besides
            // spaces. A response that is neither string nor OctetString leaves serialNumber as it
            // was.
            if ((serialNumber.Replace(" ", string.Empty).Length == 0))
            {
                var responseEFS = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", printerDevice);
                if (responseEFS is string)
                    serialNumber = responseEFS.ToString();
                else if ((responseEFS is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString) && (responseEFS as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString != null))
                {
                    serialNumber = HexToString(responseEFS);
                }
            }

            // A serial made only of x characters and whitespace, such as "XXXX", is returned as
            // empty.
            if (serialNumber.Trim().ToLower().Replace("x", string.Empty).Length == 0)
            {
                serialNumber = string.Empty;
            }

            return serialNumber;
        }

        public override void LoadCountersList()
        {
            var counterMono = new Counter(CounterType.Mono);
            // The single value read from OidGeneral fills the Mono counter's Total, and also the
            // Total and Mono of the Total counter.
            counterMono.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counterMono);

            var counterTotal = new Counter(CounterType.Total);
            counterTotal.Total = counterMono.Total;
            counterTotal.Mono = counterMono.Total;
            Statistic.AddCounter(printerDevice, counterTotal);
        }
        #endregion
    }
}

/*
 * Reads an HP LaserJet 600 over SNMP. LoadCountersList adds a total-impressions counter from the
 * inherited OidGeneral and one counter from a fixed OID. It then adds one counter per entry of a
 * table that pairs a numeric Id with a counter type, building each OID from the Id. Supplies are
 * left entirely to the base loader. The serial number is implemented twice with identical bodies,
 * once as the class override and once explicitly for IHPSerialBehavior.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserjet600 : HPStatistics, IHPSerialBehavior
    {
        public HPLaserjet600(PrinterDevice printerDevice)

        {
            device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var pagesCount = new Counter(CounterType.TOTAL_IMP_ALL);
            pagesCount.Total = SnmpHelper.GetResponseInt32(OidGeneral, device);
            Statistic.AddCounter(device, pagesCount);

            var impColor1 = new Counter(CounterType.IMP_1_PRINTED);
            impColor1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", device);
            Statistic.AddCounter(device, impColor1);

            // Each Id becomes one arc of the OID built in the loop below, so adding a counter here
            // needs only a new Id and type pair.
            var pageTypeCountList = new CounterConnect[]
            {
        new CounterConnect()
        {
          Id = 2,
          Type = CounterType.IMP_PAGE_COLOR_1, // 11
        },
        new CounterConnect()
        {
          Id = 10,
          Type = CounterType.IMP_PAGE_COLOR, // 9
        },
        new CounterConnect()
        {
          Id = 15,
          Type = CounterType.SCAN_COLOR, // 29
        },
        new CounterConnect()
        {
          Id = 25,
          Type = CounterType.IMP_PAGE_MONO, // 8
        },
        new CounterConnect()
        {
          Id = 26,
          Type = CounterType.PRINTER_COLOR_SIMPLEX, // 6
        },
        new CounterConnect()
        {
          Id = 34,
          Type = CounterType.PRINTER_BLACK_SIMPLEX, // 7
        },
        new CounterConnect()
        {
          Id = 45,
          Type = CounterType.FAX_PORT_1, // 27
        },
            };

            foreach (var item in pageTypeCountList)
            {
                var idOid = item.Id.ToString();
                // For Id 25, the OID is ".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0" and the
                // reading is stored as IMP_PAGE_MONO. No entry of the table is skipped.
                var oidFinal = $".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.{idOid}.0";
                var count = new Counter(item.Type);
                count.Total += SnmpHelper.GetResponseInt32(oidFinal, device);
                Statistic.AddCounter(device, count);
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override string GetSerialNumber()
        {
            var result = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", device).ToString();

            // Any response of two or more characters loses its first two, so "ab1234" gives
            // "1234". The else-if only sees shorter strings: it returns an empty string for "" or
            // "x" and the raw text for anything else, such as "5".
            if (result.Length >= 2)
            {
                return result.Substring(2);
            }

            else if (result.Trim().ToLower().Replace("x", string.Empty).Length == 0)
            {
                return string.Empty;
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Calls made through an IHPSerialBehavior reference run this explicit implementation
        /// instead of the override above. Both bodies are the same, so either path returns the same
        /// result.
        /// </summary>
        string IHPSerialBehavior.GetSerialNumber()
        {
            var result = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", device).ToString();

            if (result.Length >= 2)
            {
                return result.Substring(2);
            }

            else if (result.Trim().ToLower().Replace("x", string.Empty).Length == 0)
            {
                return string.Empty;
            }
            else
            {
                return result;
            }
        }
    }
}

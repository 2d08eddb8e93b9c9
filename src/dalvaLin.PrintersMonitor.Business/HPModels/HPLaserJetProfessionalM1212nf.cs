/*
 * Loads counters, supplies and the serial number for one printer over SNMP. Both counters are read
 * from the same base OID, so General and Print carry the same Total; only Print also sets Mono.
 * Each supply's part number is taken from its description when the description has the exact shape
 * of a six-character code.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Text.RegularExpressions;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetProfessionalM1212nf : HPStatistics
    {
        #region Constructors

            public HPLaserJetProfessionalM1212nf(PrinterDevice printerDevice)
            {
                Device = printerDevice;

                FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
            }

        #endregion

        #region Public Methods

        public override void LoadCountersList()
        {
            Counter counter = new Counter(Monitor.Business.Counters.CounterType.General);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, Device);
            Statistic.AddCounter(Device, counter);

            counter = new Counter(CounterType.Print);
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(OidGeneral, Device);
            Statistic.AddCounter(Device, counter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var item in Device.SuppliesList)
            {
                try
                {
                    var description = item.Description.Trim();
                    // The pattern is two non-space characters, three digits, then one non-space
                    // character. With the length check, the whole trimmed description must be that
                    // code: "AB123C" is kept, "Toner AB123C" is not. A null description throws,
                    // the exception is caught, and the part number becomes empty.
                    Regex rex = new Regex(@"\S\S\d\d\d\S");

                    if (rex.IsMatch(description) && description.Length == 6)
                        item.PartNumber = description;
                    else
                        item.PartNumber = string.Empty;
                }
                catch
                {
                    item.PartNumber = string.Empty;
                }

            }
        }

        public override string GetSerialNumber()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", Device).ToString();
        }

        #endregion
    }
}

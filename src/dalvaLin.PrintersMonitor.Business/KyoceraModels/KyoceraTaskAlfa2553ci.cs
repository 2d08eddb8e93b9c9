/*
 * Reports capability flags, firmware, supplies and counters for a second colour multifunction
 * model, building on the KyoceraStatistics results rather than replacing them. The constructor
 * stores the device that every later method reads and writes. Capability flags are fixed to true,
 * and GetFirmwareVersion joins sixteen SNMP readings. LoadSuppliesList sets toner part numbers by
 * colour after the base list is built. LoadCountersList trims and adjusts the base counters before
 * appending its own.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa2553ci : KyoceraStatistics
    {
        public KyoceraTaskAlfa2553ci(PrinterDevice printerDevice)
        {
            this.Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            Device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            Device.IsFax = true;
        }

        public override void GetIsColor()
        {
            Device.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            Device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            Device.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                var oidFirmware = ".1.3.6.1.4.1.1347.42.5.11.1.3.";
                var versions = "";

                // Indexes 1 to 16 are appended with '¬' between them but not after the last, so a
                // completed read has 15 separators. The null-conditional call turns a null
                // response into an empty segment; for example, a null at index 3 yields 'a¬b¬¬d…'.
                // An exception from GetResponse still discards everything and returns an empty
                // string.
                for (var i = 1; i <= 16; i++)
                {
                    versions +=
                        SnmpHelper.GetResponse(oidFirmware + i, Device)
                            ?.ToString();

                    if (i != 16)
                    {
                        versions += "¬";
                    }
                }

                return versions;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in Device.SuppliesList)
            {
                // Each toner refill is matched by the first colour word its ColorantValue
                // contains, checked in the order cyan, magenta, yellow, black, and continue stops
                // further checks. The part number is read from index 1, 2, 3 or 4 of one fixed OID
                // base, whatever the supply's position in the list. Matching is case-sensitive,
                // and supplies of other types or colours keep their part number.
                if (supply.Type.Equals(SupplyType.TonerRefill) && supply.ColorantValue.Contains("cyan"))
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", Device).ToString();
                    continue;
                }

                if (supply.Type.Equals(SupplyType.TonerRefill) && supply.ColorantValue.Contains("magenta"))
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", Device).ToString();
                    continue;
                }

                if (supply.Type.Equals(SupplyType.TonerRefill) && supply.ColorantValue.Contains("yellow"))
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", Device).ToString();
                    continue;
                }

                if (supply.Type.Equals(SupplyType.TonerRefill) && supply.ColorantValue.Contains("black"))
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", Device).ToString();
                    continue;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Iterates over a ToList snapshot so that removing from Device.CountersList inside the
            // loop does not alter the sequence being enumerated. Each Print_Image_Scan counter
            // from the base is dropped, and Engine keeps its Total while Mono and Color are
            // zeroed.
            foreach (var counter in Device.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.Print_Image_Scan))
                {
                    Device.CountersList.Remove(counter);
                }
                else if (counter.Type.Equals(CounterType.Engine))
                {
                    counter.Mono = counter.Color = 0;
                }
            }

            // These counters are appended after the base ones, reusing OIDs from the
            // KyoceraTaskAlfa2552ci class. TotalColor here is the single ...4.1.1.1 reading, not a
            // sum of two.
            var counter0 = new Counter(CounterType.TotalColor);
            counter0.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", Device);
            Statistic.AddCounter(Device, counter0);

            var counter1 = new Counter(CounterType.ScanTotal);
            counter1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", Device);
            Statistic.AddCounter(Device, counter1);

            var counter2 = new Counter(CounterType.Total_impressions);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", Device);
            Statistic.AddCounter(Device, counter2);

            var counter3 = new Counter(CounterType.Total_copies);
            counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", Device);
            Statistic.AddCounter(Device, counter3);

            var counter4 = new Counter(CounterType.Total_FAX);
            counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", Device);
            Statistic.AddCounter(Device, counter4);

            var counter5 = new Counter(CounterType.Total_Impressions_Mono);
            counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.3", Device);
            Statistic.AddCounter(Device, counter5);

            var counter6 = new Counter(CounterType.Total_Copies_Mono);
            counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.3", Device);
            Statistic.AddCounter(Device, counter6);

            var counter7 = new Counter(CounterType.Total_FAX_Mono);
            counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.3", Device);
            Statistic.AddCounter(Device, counter7);
        }
    }
}

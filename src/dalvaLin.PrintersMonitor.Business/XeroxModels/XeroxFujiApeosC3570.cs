/*
 * Reads a FUJIFILM Apeos C3570 over SNMP, built on the shared Xerox reading logic. The constructor
 * tags the device model. The capability methods report fixed values, and the serial, firmware,
 * supply and counter methods query fixed OIDs. LoadSuppliesList runs the base supply reading
 * first, then overwrites MaxCapacity on the supplies it produced by matching each one, by type and
 * color name, to a fixed row of the printer supplies table. LoadCountersList builds four counters
 * and passes each to Statistic.AddCounter, using the same printerDevice that every method reads
 * and writes.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxFujiApeosC3570 : XeroxStatistics
    {
        public XeroxFujiApeosC3570(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            // The prefix is added every time the constructor runs, and before the debug line, so
            // the log shows the prefixed model.
            base.printerDevice.Model = "FUJIFILM " + printerDevice.Model;
            AgentSDK.Log.Debug($"Reading => {base.printerDevice.Manufacturer}, {base.printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each capability method sets its flag to true without querying the device; the same holds
        /// for duplex, fax, scan and copier below.
        /// </summary>
        public override void GetIsColor()
        {
            base.printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            base.printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            base.printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            base.printerDevice.IsScan = true;
        }

        public override void GetIsCopier()
        {
            base.printerDevice.IsCopier = true;
        }

        public override string GetSerialNumber()
        {
            try
            {
                // A null response makes ToString throw. That, like any other SNMP failure, lands
                // in the catch and yields an empty string instead of an exception.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.121.960.1.3.0", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Failures are handled as for the serial number: any exception becomes an empty
                // string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.81.1.1.2.1", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The base call must run first because it fills printerDevice.SuppliesList, and the
            // loop below only corrects MaxCapacity on those entries.
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Toners are matched on ColorantValue but drums on Description; both are
                // lowercased, so matching ignores case.
                string colorValue = supply.ColorantValue.ToLower();
                string description = supply.Description.ToLower();
                if (supply.Type.Equals(SupplyType.Toner))
                {
                    // The checks form an else-if chain, so the first color found wins. The last
                    // number of each OID is the supply row, which here maps black to 1, yellow to
                    // 2, magenta to 3 and cyan to 4. A toner whose colorant names none of the four
                    // keeps the capacity the base set.
                    if (colorValue.Contains("black"))
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                    else if (colorValue.Contains("cyan"))
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
                    else if (colorValue.Contains("magenta"))
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
                    else if (colorValue.Contains("yellow"))
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
                }
                else if (supply.Type.Equals(SupplyType.Drum))
                {
                    if (description.Contains("black"))
                    {
                        // Drums read rows 6 for black, 7 for yellow, 8 for magenta and 9 for cyan.
                        // ColorantValue is also rewritten from the color word matched in the
                        // description.
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", printerDevice);
                        supply.ColorantValue = "Black";
                    }
                    else if (description.Contains("cyan"))
                    {
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", printerDevice);
                        supply.ColorantValue = "Cyan";
                    }
                    else if (description.Contains("magenta"))
                    {
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", printerDevice);
                        supply.ColorantValue = "Magenta";
                    }
                    else if (description.Contains("yellow"))
                    {
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", printerDevice);
                        supply.ColorantValue = "Yellow";
                    }
                }
                else if (supply.Type.Equals(SupplyType.WasteTonerBox))
                {
                    // The waste toner box always reads row 5; any other supply type is left as the
                    // base loaded it.
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", printerDevice);
                }
            }
        }

        public override void LoadCountersList()
        {
            // The general total is read from OidGeneral.
            Counter countersGeneral = new(CounterType.TotalGeneral)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };
            Statistic.AddCounter(printerDevice, countersGeneral);

            Counter countersPageMonitor = new(CounterType.PageMonitor)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.8", printerDevice), // Printer monochrome mode impression
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.7", printerDevice), // Print color impression mode printer
            };
            // Total is derived, not read: for example, Mono 1200 and Color 300 give Total 1500.
            // The scan counter below follows the same rule.
            countersPageMonitor.Total = countersPageMonitor.Mono + countersPageMonitor.Color;
            Statistic.AddCounter(printerDevice, countersPageMonitor);

            Counter countersDigitalization = new(CounterType.ScanTotal)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.29", printerDevice), // Scan black
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.28", printerDevice), // Scan color
            };
            countersDigitalization.Total = countersDigitalization.Mono + countersDigitalization.Color;
            Statistic.AddCounter(printerDevice, countersDigitalization);

            // The fax counter carries only a Total; Mono and Color are not set.
            Counter countersFax = new(CounterType.FaxCount)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.21", printerDevice)
            };
            Statistic.AddCounter(printerDevice, countersFax);
        }
    }
}

/*
 * Collects supply and counter readings for one printer over SNMP and records them through
 * Statistic against the device given to the constructor. The supplies path runs the base loader,
 * then decodes a vendor maintenance byte table into supplies and adds only toner and laser
 * entries. The counters path records fixed engine, ADF and print-total counters. It then walks an
 * indexed table of code and value rows until a row answers empty, turning each known code into a
 * typed counter. Both loaders query _device, so the constructor must have set it before either
 * runs.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Overrides only the supplies and counters loaders of BrotherStatistics; every other member
    /// comes from the base class.
    /// </summary>
    public class HL4070CDW : BrotherStatistics
    {
        /// <summary>
        /// Stores the device that every later SNMP query targets and logs which device is being
        /// read; no query is made here.
        /// </summary>
        public HL4070CDW(Monitor.Business.PrinterDevice printerDevice)
        {
            _device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            // The base loader runs first, so the supplies added below come on top of whatever it
            // recorded.
            base.LoadSuppliesList();

            string privateMibInfoMaintenanceValue =
                SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _device).ToString();

            // An empty or whitespace-only answer means there is no table to decode, so the base
            // loader is used and nothing below runs.
            if (privateMibInfoMaintenanceValue.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] privateMibInfoMaintenanceValueSplit = null;

                // The text is lower-cased, so FF matches too. Text that already holds an ff token
                // after a space or dash is taken as hex as it stands. Otherwise the same OID is
                // re-read as raw bytes and rendered by BitConverter.ToString as uppercase pairs
                // joined by dashes, such as 01-04-20.
                if (!privateMibInfoMaintenanceValue.ToLower().Contains(" ff") &&
                    !privateMibInfoMaintenanceValue.ToLower().Contains("-ff"))
                {
                    privateMibInfoMaintenanceValue = BitConverter
                        .ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _device) as
                            byte[]).Trim();

                    // After the 01-04, 01-03 and 01-02 prefixes, following 20 bytes are rewritten
                    // to 00, longest pattern first. If the short rule ran first, 01-04-20-20-20
                    // would become 01-04-00-20-20 and the longer rules would no longer match.
                    privateMibInfoMaintenanceValue = privateMibInfoMaintenanceValue
                        .Replace("01-04-20-20-20", "01-04-00-00-00")
                        .Replace("01-04-20-20", "01-04-00-00")
                        .Replace("01-04-20", "01-04-00");

                    privateMibInfoMaintenanceValue = privateMibInfoMaintenanceValue
                        .Replace("01-03-20-20", "01-03-00-00")
                        .Replace("01-03-20", "01-03-00");

                    privateMibInfoMaintenanceValue = privateMibInfoMaintenanceValue
                        .Replace("01-02-20", "01-02-00");
                }

                // Dash-separated text splits on dashes; if that yields a single token, the text is
                // taken as space-separated and split on spaces instead.
                privateMibInfoMaintenanceValueSplit = privateMibInfoMaintenanceValue.Trim().Split('-');

                if (privateMibInfoMaintenanceValueSplit.Length == 1)
                {
                    privateMibInfoMaintenanceValueSplit = privateMibInfoMaintenanceValue.Trim().Split(' ');
                }

                System.Collections.Generic.List<byte>
                    privateMibInfoMaintenanceValueArray = new System.Collections.Generic.List<byte>();

                // Each token must be one hex byte. byte.Parse throws on an empty token, a non-hex
                // token or one above FF, and the rethrowing catch passes that exception to the
                // caller.
                foreach (string byteValue in privateMibInfoMaintenanceValueSplit)
                {
                    privateMibInfoMaintenanceValueArray
                        .Add(byte.Parse(byteValue,
                            System.Globalization.NumberStyles.HexNumber));
                }

                var privateMibInfoMaintenance =
                    new BrotherModels.Engines.PrivateMibInfoMaintenance(privateMibInfoMaintenanceValueArray);

                // SuppliesList is read only after DoParser has run over the byte list handed to
                // the constructor.
                privateMibInfoMaintenance.DoParser();

                // Only toner-type supplies and supplies whose description contains laser are
                // recorded here; any other supply the parser produced is not added.
                foreach (var supply in privateMibInfoMaintenance.SuppliesList)
                {
                    if (supply.Type == Monitor.Business.Supplies.SupplyType.tone)
                    {
                        // A remain value of exactly 100 is stored as -3 before recording; any
                        // other value, such as 99, is kept as reported.
                        if (supply.StatusRemain == 100)
                        {
                            supply.StatusRemain = -3;
                        }

                        Statistic.AddSupply(_device, supply);
                    }

                    if (supply.Description.ToLower().Contains("laser"))
                    {
                        if (supply.StatusRemain == 100)
                        {
                            supply.StatusRemain = -3;
                        }

                        Statistic.AddSupply(_device, supply);
                    }
                }
            }
            catch
            {
                // Rethrows with the original stack, so an SNMP or parse failure ends the method
                // after whatever supplies were already added.
                throw;
            }
        }

        /// <summary>
        /// Records counters in a fixed order: engine, ADF, print total, then one counter for each
        /// recognised table row.
        /// </summary>
        public override void LoadCountersList()
        {
            Monitor.Business.Counters.Counter counter =
                new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.engine);

            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _device);
            Statistic.AddCounter(_device, counter);

            Monitor.Business.Counters.Counter totalCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ADF);

            // The ADF counter is the sum of three table entries, indexes 1 to 3; for example 100,
            // 20 and 5 give 125.
            totalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", _device);
            totalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", _device);
            totalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", _device);

            Statistic.AddCounter(_device, totalCounter);

            Monitor.Business.Counters.Counter totalCols = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.printTotal);

            // Total, colour and mono come from three separate entries and are not checked against
            // each other.
            totalCols.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", _device);
            totalCols.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", _device);
            totalCols.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", _device);

            Statistic.AddCounter(_device, totalCols);

            int counterAmount = 0, counterCharge = 0;

            // Probes row indexes from 1 upward until the .2 column answers empty, leaving
            // counterAmount one past the last filled row. With rows 1 to 3 filled and row 4 empty
            // it stops at 4, so the loop below visits 1, 2 and 3. If row 1 is empty it stops at 1
            // and no row is visited. A gap in the numbering ends the scan there.
            do
            {
                counterAmount++;

            } while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + counterAmount.ToString(), _device).ToString()));


            // Each row's .2 entry is read again and parsed as an integer code that picks the
            // counter type; the .3 entry at the same index supplies the count.
            for (int i = 1; i < counterAmount; i++)
            {
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i.ToString(), _device).ToString(), out counterCharge))
                {
                    // Several codes share a type; for example 26, 893 and 894 all give copySmall,
                    // so one device can add more than one counter of a type. Codes not listed are
                    // ignored.
                    switch (counterCharge)
                    {
                        case 999:
                            {
                                Monitor.Business.Counters.Counter totalColsIn = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.scanned);
                                totalColsIn.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _device);

                                // Every case follows this pattern: on a device not marked colour,
                                // the whole total is also stored as Mono, while colour devices
                                // leave Mono at the counter's default.
                                if (!_device.IsColor)
                                {
                                    totalColsIn.Mono = totalColsIn.Total;
                                }

                                Statistic.AddCounter(_device, totalColsIn);
                                
                                break;
                            }

                        case 26:
                        case 893:
                        case 894:
                            {
                                Monitor.Business.Counters.Counter smallCopies = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.copySmall);
                                smallCopies.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _device);

                                if (!_device.IsColor)
                                {
                                    smallCopies.Mono = smallCopies.Total;
                                }

                                Statistic.AddCounter(_device, smallCopies);

                                break;
                            }

                        case 898:
                            {
                                Monitor.Business.Counters.Counter thickness = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.thickness);
                                thickness.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _device);

                                if (!_device.IsColor)
                                {
                                    thickness.Mono = thickness.Total;
                                }
                                Statistic.AddCounter(_device, thickness);

                                break;
                            }

                        case 27:
                            {
                                Monitor.Business.Counters.Counter smallPrints = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.printSmall);
                                smallPrints.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _device);

                                if (!_device.IsColor)
                                {
                                    smallPrints.Mono = smallPrints.Total;
                                }
                                Statistic.AddCounter(_device, smallPrints);

                                break;
                            }

                        case 25:
                        case 910:
                            {
                                Monitor.Business.Counters.Counter totalCopies = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.copyAll);
                                totalCopies.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _device);

                                if (!_device.IsColor)
                                {
                                    totalCopies.Mono = totalCopies.Total;
                                }
                                Statistic.AddCounter(_device, totalCopies);

                                break;
                            }

                        case 46:
                            {
                                Monitor.Business.Counters.Counter bigCopies = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.bigFormatsCopied);
                                bigCopies.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _device);

                                if (!_device.IsColor)
                                {
                                    bigCopies.Mono = bigCopies.Total;
                                }
                                Statistic.AddCounter(_device, bigCopies);

                                break;
                            }

                        case 45:
                        case 100:
                        case 899:
                            {
                                Monitor.Business.Counters.Counter bigPrints = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.bigFormatsPrinted);
                                bigPrints.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _device);

                                if (!_device.IsColor)
                                {
                                    bigPrints.Mono = bigPrints.Total;
                                }
                                Statistic.AddCounter(_device, bigPrints);

                                break;
                            }

                        case 890:
                            {
                                Monitor.Business.Counters.Counter bypassOne = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.bypass1);
                    bypassOne.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _device);

                    if (!_device.IsColor)
                    {
                        bypassOne.Mono = bypassOne.Total;
                    }

                    Statistic.AddCounter(_device, bypassOne);

                    break;
                }

                        case 891:
                            {
                                Monitor.Business.Counters.Counter bypassTwo = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.bypass2);
                    bypassTwo.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _device);

                    if (!_device.IsColor)
                    {
                        bypassTwo.Mono = bypassTwo.Total;
                    }
                    Statistic.AddCounter(_device, bypassTwo);

                    break;
                }


                        case 2:
                        case 892:
                            {
                                Monitor.Business.Counters.Counter bypassThree = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.bypass3);
                                bypassThree.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _device);

                                if (!_device.IsColor)
                                {
                                    bypassThree.Mono = bypassThree.Total;
                                }
                                Statistic.AddCounter(_device, bypassThree);

                                break;
                            }

                        case 3:
                        case 909:
                            {
                                Monitor.Business.Counters.Counter feeder = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.feeder);
                                feeder.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _device);

                                if (!_device.IsColor)
                                {
                                    feeder.Mono = feeder.Total;
                                }
                                Statistic.AddCounter(_device, feeder);

                                break;
                            }

                        case 1:
                        case 895:
                            {
                                Monitor.Business.Counters.Counter trayOne = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.tray1);
                                trayOne.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _device);

                                if (!_device.IsColor)
                                {
                                    trayOne.Mono = trayOne.Total;
                                }
                                Statistic.AddCounter(_device, trayOne);
                                break;
                            }
                        case 903:
                            {
                                Monitor.Business.Counters.Counter scannedDuplex = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.scannedDuplex);
                                scannedDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), _device);

                                if (!_device.IsColor)
                                {
                                    scannedDuplex.Mono = scannedDuplex.Total;
                                }
                                Statistic.AddCounter(_device, scannedDuplex);
                                break;
                            }
                    }
                }
                else
                {
                    // A .2 entry that does not parse as an integer skips the row without recording
                    // anything.
                    continue;
                }
            }
        }

    }
}

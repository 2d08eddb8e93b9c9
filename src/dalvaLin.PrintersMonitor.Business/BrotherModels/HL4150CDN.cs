/*
 * Rebuilds this model's print-total counter after the base counters load, and fills supplies with
 * the HL5340D loader followed by a unit removal and belt/drum capacity step. The first base engine
 * counter has its mono and colour parts zeroed, and the base print total is removed. A new print
 * total is then taken from the general OID, with a fallback entry when that value is not positive.
 * A vendor byte table is split into BrotherHexInfo entries, and whichever of colour or mono it
 * reports sets that part, with the other taken as the rest of the total.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HL4150CDN : BrotherStatistics
    {
        public HL4150CDN(Monitor.Business.PrinterDevice printerDevice)
        {
            _device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Only the first engine counter is zeroed, and the break also stops enumeration of
            // CountersList.
            foreach (Monitor.Business.Counters.Counter counter in _device.CountersList)
            {
                if (counter.Type == Monitor.Business.Counters.CounterType.engine)
                {
                    counter.Mono = counter.Color = 0;
                    break;
                }
            }

            // The base print total is removed so only the rebuilt one below remains; break is
            // required because the list changed during foreach.
            foreach (Monitor.Business.Counters.Counter counter in _device.CountersList)
            {
                if (counter.Type.Equals(Monitor.Business.Counters.CounterType.printTotal) == true)
                {
                    _device.CountersList.Remove(counter);
                    break;
                }
            }

            Monitor.Business.Counters.Counter totalColsIn =
                new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.printTotal);

            // The vendor entry is read as raw bytes and turned into dash-separated hex text for
            // BrotherHexInfo.Split.
            var array = SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", _device);

            string value = BitConverter.ToString(array as byte[]);

            totalColsIn.Total = SnmpHelper.GetResponseInt32(OidGeneral, _device);

            // A zero or negative general total falls back to a secondary table entry, before the
            // mono/colour split below is derived from it.
            if (totalColsIn.Total <= 0)
            {
                totalColsIn.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.31.1.3.1", _device);
            }

            if (!string.IsNullOrEmpty(array.ToString()))
            {
                // Splitting on spaces is tried first, with dashes as the fallback when it gives
                // fewer than two entries; a null result becomes an empty list, so no part is set.
                List<BrotherHexInfo> hexInfoForEachDigit = BrotherHexInfo.Split(value, ' ', 7) ?? [];

                if (hexInfoForEachDigit.Count < 2)
                {
                    hexInfoForEachDigit = BrotherHexInfo.Split(value, '-', 7) ?? [];
                }

                // Each part is derived from the total: with Total 1000 and a TotalColor entry of
                // 300, Color is 300 and Mono 700. If both ids appear, the later entry sets both
                // parts.
                foreach (BrotherHexInfo hexInfo in hexInfoForEachDigit)
                {
                    if (hexInfo.Id == BrotherHexId.TotalColor)
                    {
                        totalColsIn.Color = hexInfo.Value;
                        totalColsIn.Mono = totalColsIn.Total - totalColsIn.Color;
                    }
                    else if (hexInfo.Id == BrotherHexId.TotalMono)
                    {
                        totalColsIn.Mono = hexInfo.Value;
                        totalColsIn.Color = totalColsIn.Total - totalColsIn.Mono;
                    }
                }
            }

            // A non-colour device reports the whole total as mono, overriding any split above.
            if (!_device.IsColor)
            {
                totalColsIn.Mono = totalColsIn.Total;
            }
            Statistic.AddCounter(_device, totalColsIn);
        }

        public override void LoadSuppliesList()
        {
            FensaTra.SDK.Setup.AgentSDK.Log.Debug(_device.Model + " using HL5340D's supplies loader");
            new HL5340D(_device).LoadSuppliesList();
            // The same belt and drum capacity step as HL4140CN: the first toner entry described as
            // a unit is removed and the method returns, so later supplies get no capacity update,
            // and a failed read stores -2.
            foreach (Monitor.Business.Supplies.Supply supply in _device.SuppliesList)
            {
                if (supply.Type == Monitor.Business.Supplies.SupplyType.tone && supply.Description.ToLower().Contains(" unit"))
                {
                    _device.SuppliesList.Remove(supply);

                    return;
                }

                if (supply.Description.ToLower().Contains("belt"))
                {
                    try
                    {
                        supply.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.8.1.6", PrinterDevice));
                    }
                    catch
                    {
                        supply.MaxCapacity = -2;
                    }
                }

                if (supply.Description.ToLower().Contains("drum"))
                {
                    try
                    {
                        supply.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.8.1.7", PrinterDevice));
                    }
                    catch
                    {
                        supply.MaxCapacity = -2;
                    }
                }
            }
        }
    }
}

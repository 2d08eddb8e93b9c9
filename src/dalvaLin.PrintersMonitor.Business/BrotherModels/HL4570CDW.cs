/*
 * Replaces the base print-total counter with one decoded from a vendor byte table, and trims and
 * marks the supplies produced by the HL5340D loader. For counters, the base loader runs, every
 * engine counter gets zero mono and colour, and the first print total is removed. A new print
 * total then takes colour, mono and total straight from the BrotherHexInfo entries, summing mono
 * and colour when no total is found. For supplies, the first colorant, fuser unit and laser unit
 * entries are removed and the first transfer kit is marked -3.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HL4570CDW : BrotherStatistics
    {
        public HL4570CDW(Monitor.Business.PrinterDevice printerDevice)
        {
            _device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // There is no break here, so every engine counter is zeroed, not just the first.
            foreach (Monitor.Business.Counters.Counter counter in _device.CountersList)
            {
                if (counter.Type == Monitor.Business.Counters.CounterType.engine)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }

            foreach (Monitor.Business.Counters.Counter counter in _device.CountersList)
            {
                // Removing during foreach invalidates the enumerator, so the loop must stop right
                // after the removal.
                if (counter.Type.Equals(Monitor.Business.Counters.CounterType.printTotal) == true )
                {
                    _device.CountersList.Remove(counter);
                    break;
                }
            }

            Monitor.Business.Counters.Counter totalColsIn = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.printTotal);

            var array = SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", _device);

            string value = BitConverter.ToString(array as byte[]);

            if (!string.IsNullOrEmpty(array.ToString()))
            {
                // Space-separated splitting is tried first, falling back to dashes when fewer than
                // two entries come back.
                List<BrotherHexInfo> hexInfoForEachDigit = BrotherHexInfo.Split(value, ' ', 7);

                if (hexInfoForEachDigit.Count < 2)
                {
                    hexInfoForEachDigit = BrotherHexInfo.Split(value, '-', 7);
                }

                // An entry whose id casts to 0 is taken as the overall total; colour and mono are
                // stored as reported, not derived from the total.
                foreach (BrotherHexInfo hexInfo in hexInfoForEachDigit)
                {
                    if (hexInfo.Id == BrotherHexId.TotalColor)
                    {
                        totalColsIn.Color = hexInfo.Value;
                    }
                    else if (hexInfo.Id == BrotherHexId.TotalMono)
                    {
                        totalColsIn.Mono = hexInfo.Value;
                    }
                    else if ((int)hexInfo.Id == 0)
                    {
                        totalColsIn.Total = hexInfo.Value;
                    }
                }
            }

            // For example, Mono 800 and Color 200 with no total entry give Total 1000; a total
            // entry whose value is 0 also falls through to this sum.
            if (totalColsIn.Total == 0)
            {
                totalColsIn.Total = totalColsIn.Mono + totalColsIn.Color;
            }

            Statistic.AddCounter(_device, totalColsIn);

        }

        public override void LoadSuppliesList()
        {
            FensaTra.SDK.Setup.AgentSDK.Log.Debug(_device.Model + " using HL5340D's supplies loader");
            new HL5340D(_device).LoadSuppliesList();

            // The snapshot copy lets the colorant loop remove from the live list while enumerating
            // the copy; the copy holds the same Supply objects, so the transfer-kit change below
            // alters the instance the live list holds.
            List<Monitor.Business.Supplies.Supply> supplyItems = new List<Monitor.Business.Supplies.Supply>(_device.SuppliesList);

            foreach (Monitor.Business.Supplies.Supply supplyItem in supplyItems)
            {
                if (supplyItem.Type == Monitor.Business.Supplies.SupplyType.colorant)
                {
                    _device.SuppliesList.Remove(supplyItem);

                    break;
                }
            }

            // This loop and the laser-unit loop enumerate the live list, so each removal must be
            // followed by break.
            foreach (Monitor.Business.Supplies.Supply supplyItem in _device.SuppliesList)
            {
                if (supplyItem.Description.ToLower().IndexOf("fuser unit") > -1)
                {
                    _device.SuppliesList.Remove(supplyItem);

                    break;
                }
            }

            foreach (Monitor.Business.Supplies.Supply supplyItem in supplyItems)
            {
                if (supplyItem.Type == Monitor.Business.Supplies.SupplyType.transferKit)
                {
                    supplyItem.StatusRemain = -3;

                    break;
                }
            }

            foreach (Monitor.Business.Supplies.Supply supplyItem in _device.SuppliesList)
            {
                if (supplyItem.Description.ToLower().IndexOf("laser unit") > -1)
                {
                    _device.SuppliesList.Remove(supplyItem);

                    break;
                }
            }
        }
    }
}

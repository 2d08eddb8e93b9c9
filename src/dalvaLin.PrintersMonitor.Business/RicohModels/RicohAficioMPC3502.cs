/*
 * Reads statistics for one Ricoh color multifunction model. The constructor stores the device and
 * writes a debug log line. The capability overrides mark the device as color, duplex, fax, scan
 * and copier. Counters come from two shared engines that run in turn on the same device, and then
 * the Copies total is recomputed.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioMPC3502 : RicohStatistics
    {
        public RicohAficioMPC3502(PrinterDevice printerDevice)
        {
            _device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            _device.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            _device.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            _device.IsFax = true;
        }

        public override void GetIsScan()
        {
            _device.IsScan = true;
        }

        public override void GetIsCopier()
        {
            _device.IsCopier = true;
        }

        public override void LoadCountersList()
        {
            // Both engines add to _device.CountersList, the default engine first and the A3 color
            // engine second, so the loop below sees the list that both of them built.
            new RicohDefaultEngine(_device).LoadCountersList();
            new RicohA3FullColor(_device).LoadCountersList();
            // Only the first Copies counter is recomputed, with Total set to Mono plus Color (120
            // mono and 30 color give 150), and then the loop stops.
            foreach (var c in _device.CountersList)
            {
                if (c.Type == CounterType.Copies)
                {
                    c.Total = c.Mono + c.Color;
                    break;
                }
            }
        }
    }
}

/*
 * Adjusts counters and supplies for this model. Counters come from the inherited loader with the
 * BrotherMonochrome Mono value cleared. Supplies come from the DCP9045CDN loader, run against the
 * same device, with one toner entry removed.
 */
using HtmlAgilityPack;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{

    public class HL5370dw : BrotherStatistics
    {
        public HL5370dw(PrinterDevice printerDevice)
            : base()
        {
            _device = printerDevice;

            AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        /// <summary>
        /// Sets Mono to 0 on every BrotherMonochrome counter and leaves Color as read.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            foreach (var counter in _device.CountersList)
            {
                if (counter.Type == CounterType.BrotherMonochrome)
                {
                    counter.Mono = 0;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug($"{_device.Model} using DCP9045CDN's supplies loader");
            DCP9045CDN fakeModelDrumUnit = new DCP9045CDN(_device);
            fakeModelDrumUnit.LoadSuppliesList();

            // Removes only the first Toner-type entry. The break ends the foreach at once, which
            // is needed because the next step of an enumerator over a changed list throws.
            foreach (var supply in _device.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    _device.SuppliesList.Remove(supply); ;
                    break;
                }
            }
        }
    }
}

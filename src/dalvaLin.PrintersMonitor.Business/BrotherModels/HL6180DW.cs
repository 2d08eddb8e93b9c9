/*
 * Takes the HL5340D supply list for this model and removes two entries from it: the first whose
 * description contains "unit", and the first Ink-type entry described as "toner/ink".
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{

    public class HL6180DW : BrotherStatistics
    {
        public HL6180DW(PrinterDevice printerDevice)
            : base()
        {
            _device = printerDevice;

            AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug($"{_device.Model} using HL5340D's supplies loader");
            HL5340D fakeModel = new HL5340D(_device);
            fakeModel.LoadSuppliesList();

            foreach(var supply in _device.SuppliesList)
            {
                //Removes the supply that has a different type, but fake printer has a supply with 
                //the same description
                if (supply.Description.ToLower().Contains("unit"))
                {
                    // Each removal is followed by a break, so the changed list is never enumerated
                    // further. Any later matches stay in the list.
                    _device.SuppliesList.Remove(supply);
                    break;
                }
            }

            foreach (var supply in _device.SuppliesList)
            {
                // Needs both the Ink type and the "toner/ink" text, so an entry that matches only
                // one of them is kept.
                if (supply.Type == SupplyType.Ink && supply.Description.ToLower().Contains("toner/ink"))
                {
                    _device.SuppliesList.Remove(supply);
                    break;
                }
            }

        }
    }
}

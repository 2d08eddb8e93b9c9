/*
 * Builds this model's supplies from the HL5340D loader and then corrects them. All "toner/ink"
 * entries, one fuser unit and one laser unit are removed, and drum entries take their capacity and
 * level from the standard Printer MIB. Counters come from the inherited loader, with Mono and
 * Color set to 0 on the BrotherMonochrome counters.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{

    public class HL5450DN : BrotherStatistics
    {
        public HL5450DN(PrinterDevice printerDevice)
            : base()
        {
            _device = printerDevice;

            AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            foreach (var counter in _device.CountersList)
            {
                if (counter.Type == CounterType.BrotherMonochrome)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug($"{_device.Model} using HL5340D'supply supplies loader");
            HL5340D fakeModelToner = new HL5340D(_device);
            fakeModelToner.LoadSuppliesList();
            // Removals go to this copy while the device list is being walked. That lets every
            // "toner/ink" entry be dropped without changing the list under enumeration. The copy
            // then replaces the device list.
            List<Supply> originalList = new List<Supply>(_device.SuppliesList);

            //The printers returns two Toners
            foreach (var supply in _device.SuppliesList)
            {
                if (supply.Description.ToLower().IndexOf("toner/ink") > -1)
                {
                    originalList.Remove(supply);
                }
            }
            _device.SuppliesList = originalList;

            //Removes Fuser (That is from fake Toner)
            foreach (var supply in _device.SuppliesList)
            {
                if (supply.Description.ToLower().IndexOf("fuser unit") > -1)
                {
                    // Only the first match is removed. The break leaves before the enumerator sees
                    // the changed list; the laser-unit loop below works the same way.
                    _device.SuppliesList.Remove(supply);
                    break;
                }
            }

            //Removes LaserUnit (That is from fake Toner)
            foreach (var supply in _device.SuppliesList)
            {
                if (supply.Description.ToLower().IndexOf("laser unit") > -1)
                {
                    _device.SuppliesList.Remove(supply);
                    break;
                }
            }

            //Drum is from original printer
            foreach (var supply in _device.SuppliesList)
            {
                if (supply.Description.ToLower().IndexOf("drum") > -1)
                {
                    // Reads prtMarkerSuppliesMaxCapacity and prtMarkerSuppliesLevel for device 1,
                    // supply 2. Only positive readings overwrite the drum's values, so zero or
                    // negative results keep what the loader set.
                    int mxCap = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", _device);
                    int sLevel = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", _device);
                    if (mxCap > 0)
                    {
                        supply.MaxCapacity = mxCap;
                    }
                    if (sLevel > 0)
                    {
                        supply.Level = sLevel;
                    }
                }
            }
        }
    }
}

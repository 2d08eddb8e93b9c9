/*
 * Describes a mono device with fixed copier, fax, duplex and scan flags, and fills its supplies by
 * running the HL5340D loader on the same device and then adjusting the result. After that loader
 * runs, belt and drum entries get their maximum capacity from the standard Printer MIB supplies
 * table, or -2 when that read fails. The first toner entry described as a unit is removed, which
 * also ends the method.
 */
using System;
using System.Collections.Generic;


using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HL4140CN : BrotherStatistics
    {
        public HL4140CN(Monitor.Business.PrinterDevice printerDevice)
        {
            _device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        /// <summary>
        /// These overrides set constant capability flags without querying the device.
        /// </summary>
        public override void GetIsCopier()
        {
            _device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            _device.IsFax = true;
        }

        public override void GetIsColor()
        {
            _device.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            _device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            _device.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            FensaTra.SDK.Setup.AgentSDK.Log.Debug(_device.Model + " using HL5340D's supplies loader");
            // The temporary HL5340D instance shares _device, so the list it fills is the one
            // iterated below.
            new HL5340D(_device).LoadSuppliesList();

            foreach (Supply info in _device.SuppliesList)
            {
                if (info.Type == SupplyType.tone && info.Description.ToLower().Contains(" unit"))
                {
                    // A list changed during foreach cannot be enumerated further, so the method
                    // returns at once; supplies after the removed one get no capacity update.
                    _device.SuppliesList.Remove(info);

                    return;
                }

                if (info.Description.ToLower().Contains("belt"))
                {
                    try
                    {
                        // Rows 1.6 and 1.7 of the supplies max-capacity column are read for belt
                        // and drum; any SNMP or conversion exception stores -2 instead.
                        info.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.8.1.6", PrinterDevice));
                    }
                    catch
                    {
                        info.MaxCapacity = -2;
                    }
                }

                if (info.Description.ToLower().Contains("drum"))
                {
                    try
                    {
                        info.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.8.1.7", PrinterDevice));
                    }
                    catch
                    {
                        info.MaxCapacity = -2;
                    }
                }
            }
        }
    }
}

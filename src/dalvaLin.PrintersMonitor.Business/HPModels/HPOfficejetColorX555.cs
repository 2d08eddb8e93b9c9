/*
 * Reads usage counters and supply details for one printer model over SNMP. The constructor keeps
 * the device that every later query targets. LoadCountersList adds a total counter and a copy
 * counter. LoadSuppliesList runs the base supply load, takes a part number from the last word of
 * each supply description, looks up a fixed capacity for known part numbers, and then sets the
 * remaining status.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPOfficejetColorX555: HPStatistics
{
    public HPOfficejetColorX555(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        var counter = new Counter(CounterType.Total);
        // The total counter comes from a single OidGeneral read and is added even when that read
        // returns zero.
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
        Statistic.AddCounter(_printerDevice, counter);

        counter = new Counter(CounterType.Copy);
        counter.Mono = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", _printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", _printerDevice);
        // The copy total is not read from the device but summed, so mono 1200 and color 300 give a
        // total of 1500.
        counter.Total = counter.Mono + counter.Color;
        Statistic.AddCounter(_printerDevice, counter);
    }

    public override void LoadSuppliesList()
    {
        // The base call runs first, and the loop below then adjusts whatever supplies the device's
        // list holds at that point.
        base.LoadSuppliesList();
        foreach (var supply in _printerDevice.SuppliesList)
        {
            try
            {
                // The part number is the last space-separated word: for "Black Cartridge CE255X"
                // the last space is at 15, the length is 22 - 15 = 7, and the substring " CE255X"
                // trims to "CE255X".
                var indexOfLastSpace = supply.Description.LastIndexOf(" ");
                var lenghtPartNumber = supply.Description.Length - indexOfLastSpace;
                var partNumber = supply.Description.Substring(indexOfLastSpace, lenghtPartNumber).Trim();
                // Words of four characters or fewer, or words containing "none" in any letter
                // case, count as no part number, so "Drum" or "None" give an empty string.
                if (partNumber.Length > 4 && !partNumber.ToLower().Contains("none"))
                {
                    supply.PartNumber = partNumber;
                }
                else
                {
                    supply.PartNumber = string.Empty;
                }

            }
            catch (Exception)
            {
                // A description with no space makes LastIndexOf return -1, so Substring gets a
                // negative start and throws, and a null description also throws; both cases end
                // here with an empty part number.
                supply.PartNumber = string.Empty;
            }

            if (supply.PartNumber.Length > 0)
            {
                // Matching uses the lower-cased part number, so "CE255X" hits the "ce255x" case
                // and sets 12000; a part number not listed keeps whatever MaxCapacity the supply
                // already had.
                switch (supply.PartNumber.ToLower())
                {
                    case "c4127x":
                        supply.MaxCapacity = 10000;
                        break;
                    case "q1338a":
                        supply.MaxCapacity = 12000;
                        break;
                    case "c8061x":
                        supply.MaxCapacity = 10000;
                        break;
                    case "c8061a":
                        supply.MaxCapacity = 6000;
                        break;
                    case "c7115a":
                        supply.MaxCapacity = 2500;
                        break;
                    case "q2612a":
                        supply.MaxCapacity = 2000;
                        break;
                    case "c4092a":
                        supply.MaxCapacity = 2500;
                        break;
                    case "q2624a":
                        supply.MaxCapacity = 2500;
                        break;
                    case "q5949a":
                        supply.MaxCapacity = 2500;
                        break;
                    case "c7115x":
                        supply.MaxCapacity = 3500;
                        break;
                    case "q2613a":
                        supply.MaxCapacity = 2500;
                        break;
                    case "q2613x":
                        supply.MaxCapacity = 4000;
                        break;
                    case "q5949x":
                        supply.MaxCapacity = 6000;
                        break;
                    case "q7553a":
                        supply.MaxCapacity = 3000;
                        break;
                    case "q7553x":
                        supply.MaxCapacity = 7000;
                        break;
                    case "c4096a":
                        supply.MaxCapacity = 5000;
                        break;
                    case "q2610a":
                        supply.MaxCapacity = 6000;
                        break;
                    case "q6511a":
                        supply.MaxCapacity = 6000;
                        break;
                    case "q6511x":
                        supply.MaxCapacity = 12000;
                        break;
                    case "q7551a":
                        supply.MaxCapacity = 6500;
                        break;
                    case "q7551x":
                        supply.MaxCapacity = 13000;
                        break;
                    case "c3906a":
                        supply.MaxCapacity = 2500;
                        break;
                    case "ce255a":
                        supply.MaxCapacity = 6000;
                        break;
                    case "ce255x":
                        supply.MaxCapacity = 12000;
                        break;
                    case "cc530a":
                        supply.MaxCapacity = 3500;
                        break;
                    case "cc531a":
                        supply.MaxCapacity = 2800;
                        break;
                    case "cc532a":
                        supply.MaxCapacity = 2800;
                        break;
                    case "cc533a":
                        supply.MaxCapacity = 2800;
                        break;
                    case "ce505a":
                        supply.MaxCapacity = 2300;
                        break;
                    case "ce505x":
                        supply.MaxCapacity = 6500;
                        break;

                }
            }

            // When Unit equals SupplyUnit.Percent, Level is copied into StatusRemain unchanged;
            // any other unit goes through CalcStatusSupply, which runs after the table above may
            // have replaced MaxCapacity.
            if (supply.Unit == (int)SupplyUnit.Percent)
            {
                supply.StatusRemain = supply.Level;
            }
            else
            {
                supply.CalcStatusSupply();
            }
        }
    }
}

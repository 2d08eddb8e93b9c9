/*
 * Loads supplies through the HL5340D loader, swaps every drum entry for one decoded from the
 * vendor maintenance table, then marks any supply reporting exactly 100 as -3. GetDrum normalises
 * the table into hex bytes in the same way as the HL5340D loader. LoadInfoMaintenancesList splits
 * those bytes into ID, tag, length and content records, and record 0x41 becomes a waste-type Drum
 * supply. GetPercentStatus turns that record's big-endian content into a percentage, or -2 when
 * the result falls outside 0 to 100.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HL5250DN : BrotherStatistics
{
    public HL5250DN(Monitor.Business.PrinterDevice printerDevice)
    {
        _device = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
    }

    public override void LoadSuppliesList()
    {
        FensaTra.SDK.Setup.AgentSDK.Log.Debug(_device.Model + " using HL5340D's supplies loader");
        new HL5340D(_device).LoadSuppliesList();
        // Drum entries from the shared loader are dropped so only the decoded drum remains; the
        // match uses the lower-cased description, so Drum and DRUM are both removed.
        _device.SuppliesList.RemoveAll(supply => supply.Description.ToLower().Contains("drum"));
        Monitor.Business.Supplies.Supply drum = GetDrum();
        // The drum is added before the loop below, so a drum at 100 also becomes -3. GetDrum
        // returns null when the table text is empty or holds no 0x41 record, and that null is what
        // gets passed here.
        Statistic.AddSupply(PrinterDevice, drum);
        foreach (var info in _device.SuppliesList)
        {
            if (info.StatusRemain == 100)
            {
                info.StatusRemain = -3;
            }
        }
    }

    private Monitor.Business.Supplies.Supply GetDrum()
    {
        string privateMibInfoMaintenanceValue = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.11.0", _device).ToString();

        // An empty or whitespace-only answer means there is nothing to decode, so no drum is
        // built.
        if (privateMibInfoMaintenanceValue.Trim() == string.Empty)
        {
            return null;
        }

        try
        {
            string[] privateMibInfoMaintenanceValueSplit = null;
            if (!privateMibInfoMaintenanceValue.ToLower().Contains(" ff") && !privateMibInfoMaintenanceValue.ToLower().Contains("-ff"))
            {
                privateMibInfoMaintenanceValue = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _device) as byte[]).Trim();
                privateMibInfoMaintenanceValue = privateMibInfoMaintenanceValue
                    .Replace("01-04-20-20-20", "01-04-00-00-00")
                    .Replace("01-04-20-20", "01-04-00-00")
                    .Replace("01-04-20", "01-04-00");

                privateMibInfoMaintenanceValue = privateMibInfoMaintenanceValue
                    .Replace("01-03-20-20", "01-03-00-00")
                    .Replace("01-03-20", "01-03-00");
                privateMibInfoMaintenanceValue = privateMibInfoMaintenanceValue.Replace("01-02-20", "01-02-00");
            }

            privateMibInfoMaintenanceValueSplit = privateMibInfoMaintenanceValue.Trim().Split('-');
            if (privateMibInfoMaintenanceValueSplit.Length == 1)
            {
                privateMibInfoMaintenanceValueSplit = privateMibInfoMaintenanceValue.Trim().Split(' ');
            }

            List<byte> privateMibInfoMaintenanceValueArray = new List<byte>();
            foreach (string byteValue in privateMibInfoMaintenanceValueSplit)
            {
                // A token that is not one hex byte throws, and the rethrowing catch passes it to
                // the caller.
                privateMibInfoMaintenanceValueArray.Add(byte.Parse(byteValue, System.Globalization.NumberStyles.HexNumber));
            }

            List<InfoMaintenanceItem> infoMaintenancesList = LoadInfoMaintenancesList(privateMibInfoMaintenanceValueArray);
            foreach (var item in infoMaintenancesList)
            {
                // Only the first 0x41 record is used; it becomes a Drum supply with a fixed
                // capacity of 25000 and a level of -2.
                if (item.ID == 0x41) //Drum
                {
                        return new Monitor.Business.Supplies.Supply()
                        {
                            ColorantValue = "NoApply",
                            Description = "Drum",
                            Type = Monitor.Business.Supplies.SupplyType.waste,
                            Level = -2,
                            StatusRemain = GetPercentStatus(item.Content),
                            MaxCapacity = 25000
                        };
                }
            }
        }
        catch
        {
            throw;
        }

        return null;
    }

    /// <summary>
    /// Reads one to four bytes as a big-endian number, divides by 100 and rounds with
    /// Convert.ToInt32, which rounds halves to even. For example, 00 00 13 88 is 5000, giving 50,
    /// and 27 10 is 10000, giving 100. 27 74 is 10100, giving 101, which is outside 0 to 100, so -2
    /// is returned. Empty content, or more than four bytes, leaves the sum at 0 and returns 0.
    /// </summary>
    private int GetPercentStatus(byte[] content)
    {
        double valueSum = 0;
        if (content.Length == 4)
        {
            valueSum = System.Convert.ToDouble(content[0]) * Math.Pow(256, 3);
            valueSum += System.Convert.ToDouble(content[1]) * Math.Pow(256, 2);
            valueSum += System.Convert.ToDouble(content[2]) * Math.Pow(256, 1);
            valueSum += System.Convert.ToDouble(content[3]) * Math.Pow(256, 0);
        }
        else if (content.Length == 3)
        {
            valueSum = System.Convert.ToDouble(content[0]) * Math.Pow(256, 2);
            valueSum += System.Convert.ToDouble(content[1]) * Math.Pow(256, 1);
            valueSum += System.Convert.ToDouble(content[2]) * Math.Pow(256, 0);
        }
        else if (content.Length == 2)
        {
            valueSum = System.Convert.ToDouble(content[0]) * Math.Pow(256, 1);
            valueSum += System.Convert.ToDouble(content[1]) * Math.Pow(256, 0);
        }
        else if (content.Length == 1)
        {
            valueSum = System.Convert.ToDouble(content[0]) * Math.Pow(256, 0);
        }

        valueSum = System.Convert.ToInt32(valueSum / 100);
        if (valueSum > -1 && valueSum < 101)
        {
            return System.Convert.ToInt32(valueSum);
        }

        return -2;
    }

    /// <summary>
    /// Each record is an ID byte, a tag byte, a length byte, then that many content bytes, and a
    /// 0xFF byte where an ID would start ends the list. For example, 41 01 04 00 00 13 88 FF gives
    /// one record with ID 0x41 and content 00 00 13 88, then stops at the FF. A record cut short
    /// throws from the indexer or GetRange.
    /// </summary>
    private List<InfoMaintenanceItem> LoadInfoMaintenancesList(List<byte> infoMaintenanceByteList)
    {
        List<InfoMaintenanceItem> list = new List<InfoMaintenanceItem>();
        for (int i = 0; i < infoMaintenanceByteList.Count; i++)
        {
            if (infoMaintenanceByteList[i] == 0xFF)
            {
                break;
            }

            InfoMaintenanceItem item = new InfoMaintenanceItem();
            item.ID = infoMaintenanceByteList[i];
            item.Tag = infoMaintenanceByteList[i + 1];
            item.Length = infoMaintenanceByteList[i + 2];
            item.Content = infoMaintenanceByteList.GetRange(i + 3, System.Convert.ToInt32(item.Length)).ToArray();
            list.Add(item);
            // Adding Length + 2 plus the loop's own increment skips the three header bytes and the
            // content; in the example above, i goes from 0 to 6, then to 7.
            i = i + item.Length + 2;
        }

        return list;
    }
}
}

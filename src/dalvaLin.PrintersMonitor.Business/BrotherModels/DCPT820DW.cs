/*
 * Describes one device model with fixed capability flags whose supplies and counters are read over
 * SNMP. LoadSuppliesList reads a private maintenance block and turns it into a byte list. It
 * normalizes the bytes, parses them with PrivateMibInfoMaintenance, relabels the results and adds
 * a waste-toner entry. If the block is empty it defers to the base class. LoadCountersList keeps
 * what the base class produced, removes some counter types and re-adds Totalised, Copies and
 * DuplexPages from direct SNMP reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCPT820DW : BrotherStatistics
    {
        public DCPT820DW(PrinterDevice printerDevice) : base()
        {
            // The device field must be set here, because every override below reads it.
            this.device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }
        public override void GetIsFax()
        {
            device.IsFax = true;
        }
        public override void GetIsColor()
        {
            device.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            device.IsScan = true;
        }
        public override void LoadSuppliesList()
        {
            // When the text form is blank, the base implementation fills the supplies and this
            // method returns early. In that case the waste-toner supply below is never added.
            string response = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device).ToString();

            if (response.Trim() == "")
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[] privateMIBMaintenance = null;
                // When the text lacks " ff" and "-ff", the value is read again as raw bytes and
                // rendered as dashed hex such as "01-04-20-20". Otherwise the text itself is
                // split.
                if (!response.ToLower().Contains(" ff") && !response.ToLower().Contains("-ff"))
                {
                    string dashedHex = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", device) as byte[]).Trim();
                    // The longest patterns are replaced first. If "01-04-20" ran first,
                    // "01-04-20-20-20" would become "01-04-00-20-20" and the longer pattern could
                    // no longer match. In the correct order it becomes "01-04-00-00-00".
                    dashedHex = dashedHex.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    dashedHex = dashedHex.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    dashedHex = dashedHex.Replace("01-02-20", "01-02-00");
                    response = dashedHex;
                }
                // Tokens are split on '-' first and on spaces only if no dash was found. Each
                // token must be a hex byte, otherwise byte.Parse throws. The exception propagates,
                // so device.SuppliesList is left unchanged and no waste-toner supply is added.
                privateMIBMaintenance = response.Trim().Split('-');
                if (privateMIBMaintenance.Length == 1)
                    privateMIBMaintenance = response.Trim().Split(' ');
                var infoMaintenanceByteList = new List<byte>();
                foreach (var posicao in privateMIBMaintenance)
                    infoMaintenanceByteList.Add(byte.Parse(posicao, System.Globalization.NumberStyles.HexNumber));

                PrivateMibInfoMaintenance privMIBMaintenance = new PrivateMibInfoMaintenance(infoMaintenanceByteList);
                privMIBMaintenance.DoParser();

                // The loop walks a copy, so removing entries from SuppliesList does not disturb
                // the iteration. Any supply whose description contains "toner/ink" is dropped.
                foreach (Supply supply in new List<Supply>(privMIBMaintenance.SuppliesList))
                {
                    if (supply.Description.ToLower().Contains("toner/ink"))
                        privMIBMaintenance.SuppliesList.Remove(supply);
                    if (supply.Type == SupplyType.DrumCartridge) //weirdly it detects coloured ink cartridges as drum cartridge, so this function detects based on their descrription and changes the type
                    {
                        // Each DrumCartridge entry is retyped as InkCartridgeYield, and its
                        // description is rewritten from the colour word it contains. The checks
                        // run in order and the last match wins, so "cyan/magenta" ends up as
                        // "Magenta Ink Cartridge".
                        supply.Type = SupplyType.InkCartridgeYield;
                        if (supply.Description.ToLower().Contains("black"))
                            supply.Description = "Black Ink Cartridge";
                        if (supply.Description.ToLower().Contains("cyan"))
                            supply.Description = "Cyan Ink Cartridge";
                        if (supply.Description.ToLower().Contains("yellow"))
                            supply.Description = "Yellow Ink Cartridge";
                        if (supply.Description.ToLower().Contains("magenta"))
                            supply.Description = "Magenta Ink Cartridge";
                    }

                }
                // The parser's list replaces the device's supplies list as a whole, and the
                // waste-toner entry is then added to it.
                device.SuppliesList = privMIBMaintenance.SuppliesList;
            }
            catch { throw; }

            Supply wasteToner = new Supply(SupplyType.WasteToner);
            // These are standard Printer MIB supply description and level reads for entry 1.5.
            // Level is copied from StatusRemain, and MaxCapacity is set to a fixed -2.
            wasteToner.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", device).ToString();
            wasteToner.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", device);
            wasteToner.Level = wasteToner.StatusRemain;
            wasteToner.ColorantValue = "NoApply";
            wasteToner.MaxCapacity = -2;
            Statistic.AddSupply(device, wasteToner);
        }
        public override void LoadCountersList()
        {
            // The base counters are loaded first so that the Copier counter can be kept. The loop
            // iterates over a ToList copy because it removes entries from device.CountersList.
            base.LoadCountersList();
            foreach (Counter counter in device.CountersList.ToList())
            {
                if (counter.Type == CounterType.Copier)
                {
                    // Copier keeps its Total, but Mono and Color are forced to 0.
                    counter.Color = 0;
                    counter.Mono = 0;
                }
                if (counter.Type == CounterType.Printer) //this existed on the base class but after changing how the COUNTERS are being built, it is creating incorrectly
                    device.CountersList.Remove(counter);
                if (counter.Type == CounterType.Totalised)
                    device.CountersList.Remove(counter);
                if (counter.Type == CounterType.Copies)
                    device.CountersList.Remove(counter);
            }

            Counter Generals = new Counter(CounterType.Totalised);
            Generals.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", device);
            Generals.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", device);
            Generals.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", device);
            Statistic.AddCounter(device, Generals);

            Counter Copies = new Counter(CounterType.Copies);
            Copies.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", device);
            Copies.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", device);
            Copies.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", device);
            Statistic.AddCounter(device, Copies);

            Counter DuplexPages = new Counter(CounterType.DuplexPages);
            // Each DuplexPages field adds two readings. For example, 40 from suffix 7 and 15 from
            // suffix 10 give a Total of 55. Mono pairs suffixes 9 and 12, and Color pairs suffixes
            // 8 and 11.
            DuplexPages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.10", device);
            DuplexPages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.12", device);
            DuplexPages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.11", device);
            Statistic.AddCounter(device, DuplexPages);
        }
    }
}

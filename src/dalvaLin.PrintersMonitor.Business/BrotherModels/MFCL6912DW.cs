/*
 * Reports monitoring data for a mono multifunction device: fixed capability flags, supply levels
 * and page counters, each built on the BrotherStatistics base implementation and then adjusted.
 * LoadSuppliesList lets the base fill printerDevice.SuppliesList, reads one maintenance level
 * through GetSupplyLevel, and copies that level onto the toner and onto four supplies it appends.
 * LoadCountersList likewise starts from the base counters, rewrites their mono and color split,
 * and appends duplex and tray counters read by SNMP. Every method works on the printerDevice field
 * that the constructor sets.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCL6912DW : BrotherStatistics
    {
        #region Properties

        #endregion

        /// <summary>
        /// Stores the device in the inherited field that every override below reads and writes,
        /// then logs which device is being read.
        /// </summary>
        public MFCL6912DW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        #region Methods
        /// <summary>
        /// The capability overrides set fixed flags without querying the device: copier, duplex,
        /// fax and scan are true, and color is false.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true; 
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// The base loader runs first so the list exists before it is adjusted. If GetSupplyLevel
        /// throws, the base supplies stay loaded and nothing below is added.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // One value is reused as both Level and StatusRemain for every toner entry and for all
            // four added supplies. It is -2 when the device gives nothing usable.
            int internalLevel = GetSupplyLevel();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                    supply.Level = supply.StatusRemain = internalLevel;

                // Revelator entries get a fixed Black colorant, which matches IsColor being false
                // for this model.
                if (supply.Type == SupplyType.Revelator)
                    supply.ColorantValue = "Black";
            }

            // Manually add Fuser Unit
            Supply supplyFuser = new Supply(SupplyType.FuserUnit);
            supplyFuser.Description = @"Fuser Unit";
            // Each added supply gets the same MaxCapacity value and a NoApply colorant. AddSupply
            // appends it to the device's list.
            supplyFuser.MaxCapacity = -2;
            supplyFuser.Level = supplyFuser.StatusRemain = internalLevel;
            supplyFuser.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, supplyFuser);

            // Manually add Laser Unit
            Supply supplyLaser = new Supply(SupplyType.LaserUnit);
            supplyLaser.Description = @"Laser Unit";
            supplyLaser.MaxCapacity = -2;
            supplyLaser.Level = supplyLaser.StatusRemain = internalLevel;
            supplyLaser.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, supplyLaser);

            // Manually add Paper Feeding MP Kit
            Supply supplyPFMP = new Supply(SupplyType.PaperFeedingKit);
            supplyPFMP.Description = @"Paper Feeding KIT MP";
            supplyPFMP.MaxCapacity = -2;
            supplyPFMP.Level = supplyPFMP.StatusRemain = internalLevel;
            supplyPFMP.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, supplyPFMP);

            // Manually add Paper Feeding 1 Kit
            Supply supplyPF1 = new Supply(SupplyType.PaperFeedingKit);
            supplyPF1.Description = @"Paper Feeding Kit 1";
            supplyPF1.MaxCapacity = -2;
            supplyPF1.Level = supplyPF1.StatusRemain = internalLevel;
            supplyPF1.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, supplyPF1);
        }

        /// <summary>
        /// Starts from the base counters and reshapes them for a mono device. General keeps only
        /// its total. Copy and Copy1 move their whole total into Mono and set Color to zero, so a
        /// Copy total of 800 becomes Mono 800 and Color 0.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.General)
                    counter.Mono = counter.Color = 0;

                if (counter.Type == CounterType.Copy || counter.Type == CounterType.Copy1)
                {
                    counter.Color = 0;
                    counter.Mono = counter.Total;
                }
            }

            // Manually add Duplex Counter
            Counter counterDuplex = new Counter(CounterType.Duplex);
            // The duplex counter is the sum of two device counters, so a failed read of either one
            // changes the total.
            counterDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            // For example, readings of 1200 and 300 give a Duplex Total and Mono of 1500.
            counterDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            counterDuplex.Mono = counterDuplex.Total;
            Statistic.AddCounter(printerDevice, counterDuplex);

            // Manually add Bandeja 1
            Counter counterTray1 = new Counter(CounterType.CopierBandeja1);
            // Each tray counter carries only a total, read from one OID per tray.
            counterTray1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            Statistic.AddCounter(printerDevice, counterTray1);

            //Manually add Bandeja 2
            Counter counterTray2 = new Counter(CounterType.CopierBandeja2);
            counterTray2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, counterTray2);

            //Manually add Bandeja 3
            Counter counterTray3 = new Counter(CounterType.CopierBandeja3);
            counterTray3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, counterTray3);
        }

        /// <summary>
        /// Returns the StatusRemain of the first parsed InkCartridge whose description contains
        /// ink. It returns -2 when the response is blank or when no entry matches. Any parse
        /// failure is rethrown as LoadCountersException, which carries the raw text.
        /// </summary>
        private int GetSupplyLevel()
        {
            int internalLevel             = -2;
            // The same OID is read twice. It is read first as text to test its format, and again
            // below as raw bytes when the text contains neither " ff" nor "-ff".
            string privateValueSupplyLevel = SnmpHelper.GetResponse(@".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

            if (privateValueSupplyLevel.Trim() == "")
                return internalLevel;

            try
            {
                string[] split              = null;

                //[2020-06-16] Ajuste para funcionar em outros modelos
                if (!privateValueSupplyLevel.ToLower().Contains(" ff") && !privateValueSupplyLevel.ToLower().Contains("-ff"))
                {
                    // If the response is not a byte array, the cast yields null,
                    // BitConverter.ToString throws, and the catch wraps the error. Otherwise
                    // BitConverter produces dash-separated hex pairs such as 01-04-20-20-20.
                    privateValueSupplyLevel     = BitConverter.ToString(SnmpHelper.GetResponseArray(@".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    // The replacements run longest pattern first. On 01-04-20-20-20, the
                    // three-byte rule yields 01-04-00-00-00. Running the single-byte rule first
                    // would give 01-04-00-20-20 and leave the later bytes unchanged.
                    privateValueSupplyLevel     = privateValueSupplyLevel.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00"); //00 [20 20 20 20...]
                    privateValueSupplyLevel     = privateValueSupplyLevel.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00"); //00 [20 20 20 20...]
                    privateValueSupplyLevel     = privateValueSupplyLevel.Replace("01-02-20", "01-02-00"); //00 [20 20 20 20...]
                }

                //Tentativa de split com '-'
                split                       = privateValueSupplyLevel.Trim().Split('-');

                // Text without dashes splits into a single piece, so it is split again on spaces.
                // For example, 0A 1B FF becomes three tokens.
                if (split.Length == 1)
                    split = privateValueSupplyLevel.Trim().Split(' ');

                List<byte> listSupplyLevel  = new List<byte>();
                string byteString           = string.Empty;

                foreach (string hex in split)
                {
                    // A token may carry a 0x prefix: 0x1F is trimmed to 1F and parsed as 31. A
                    // token that is not hex, or that exceeds FF, makes byte.Parse throw.
                    if (hex.Contains("0x"))
                    {
                        byteString = hex.Remove(0, 2);

                        listSupplyLevel.Add(byte.Parse(byteString, NumberStyles.HexNumber));

                        continue;
                    }

                    listSupplyLevel.Add(byte.Parse(hex, NumberStyles.HexNumber));
                }

                // The parser builds its own supply list from the bytes. Only its ink cartridge
                // entry is used here.
                PrivateMibInfoMaintenance infoMaintenance = new PrivateMibInfoMaintenance(listSupplyLevel);
                infoMaintenance.DoParser();

                foreach (Supply item in infoMaintenance.SuppliesList)
                {
                    if (item.Type == SupplyType.InkCartridge && item.Description.ToLower().Contains("ink"))
                        {
                            internalLevel = item.StatusRemain;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                throw new LoadCountersException($"Failed to parse brInfoMaintenance: ({privateValueSupplyLevel}) while trying to get supplies level", ex);
            }

            return internalLevel;
        }
        #endregion
    }
}

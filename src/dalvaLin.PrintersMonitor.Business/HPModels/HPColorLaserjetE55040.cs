/*
 * Reports fixed capabilities for one HP colour model, and reads its firmware version, counters and
 * supplies through SnmpHelper and shared HP helpers. Every member works on the printerDevice field
 * set in the constructor. LoadCountersList lets HPDefaultModel fill printerDevice.CountersList,
 * removes the black engine counter from it, appends five job counters read by OID, and then adds
 * the duplex engine counters. LoadSuppliesList relies on the base class to fill SuppliesList, then
 * sets each supply's part number and may reclassify the supply as a fuser kit or waste toner.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Same layout as the E50140, except that this model is colour, its black engine counter is
    /// dropped, and duplex counters are added.
    /// </summary>
    public class HPColorLaserjetE55040 : HPStatistics
    {
        public HPColorLaserjetE55040(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability getters never query the device. Colour and duplex are set to true, and
        /// copier, fax and scan are set to false.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        /// <summary>
        /// Each of the two SNMP values is decoded with HexToString and loses its first two
        /// characters, and the parts are joined with '¬'. A decoded value shorter than two
        /// characters makes Remove throw.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            //Return format: Major Version¬Minor Version
            return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()).Remove(0, 2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString()).Remove(0, 2);
        }

        public override void LoadCountersList()
        {
            // HPDefaultModel writes into the same printerDevice.CountersList, so it must run
            // before the removal below, or there would be no engine counter to drop.
            new HPDefaultModel(printerDevice).LoadCountersList();

            //Clean and remove as engine is not reliable for this model
            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.BlackEngine))
                {
                    // The loop walks a ToList copy, so removing from CountersList does not change
                    // the collection being enumerated. The break means only the first BlackEngine
                    // counter found is removed.
                    printerDevice.CountersList.Remove(counter);
                    break;
                }
            }

            //Counters
            // print
            Counter counterPrint = new Counter(CounterType.TotalB);
            // Only Total is read for these job counters, and Mono and Color stay zero. Prints are
            // stored as TotalB, copies as Total_Legal, printed faxes as Total_A5 and transmitted
            // faxes as Total_A4.
            counterPrint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", printerDevice);
            counterPrint.Color = 0;
            counterPrint.Mono = 0;
            Statistic.AddCounter(printerDevice, counterPrint);
            //copy
            Counter counterCopy = new Counter(CounterType.Total_Legal);
            counterCopy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", printerDevice);
            counterCopy.Color = 0;
            counterCopy.Mono = 0;
            Statistic.AddCounter(printerDevice, counterCopy);
            // printed_faxes
            Counter counterPrintedFaxes = new Counter(CounterType.Total_A5);
            counterPrintedFaxes.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", printerDevice);
            counterPrintedFaxes.Color = 0;
            counterPrintedFaxes.Mono = 0;
            Statistic.AddCounter(printerDevice, counterPrintedFaxes);
            // transmitted_faxes
            Counter counterTransmittedFaxes = new Counter(CounterType.Total_A4);
            counterTransmittedFaxes.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", printerDevice);
            counterTransmittedFaxes.Color = 0;
            counterTransmittedFaxes.Mono = 0;
            Statistic.AddCounter(printerDevice, counterTransmittedFaxes);
            //Total Sheets B/W
            Counter TotalSheetsBW = new Counter(CounterType.TotalSheetsBW);
            TotalSheetsBW.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", printerDevice);
            TotalSheetsBW.Color = 0;
            TotalSheetsBW.Mono = 0;
            Statistic.AddCounter(printerDevice, TotalSheetsBW);

            //Load Duplex engine
            new HPDuplexEngine(printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // The base load must run first, because the loop below only adjusts supplies already
            // in printerDevice.SuppliesList.
            base.LoadSuppliesList();            

            //Check tipo supplies
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                //Fill part numbers
                supply.PartNumber = GetPartNumber(supply);

                // Fuser names are matched in several device languages; fuser kits keep no part
                // number.
                if (supply.Description.ToLower().Contains("fusor") ||
                   supply.Description.ToLower().Contains("fuser") ||
                   supply.Description.ToLower().Contains("fusion") ||
                   supply.Description.ToLower().Contains("fuzor") ||
                   supply.Description.ToLower().Contains("fusore") ||
                   supply.Description.ToLower().Contains("utrwalacz") ||
                   supply.Description.ToLower().Contains("fusible"))
                {
                    supply.Type = SupplyType.FuserKit;
                    // GetPartNumber has already run for this supply, so the part number it set is
                    // overwritten here with an empty string.
                    supply.PartNumber = string.Empty;
                }

                // Waste toner names are matched in several languages. The short "rest" matches any
                // description that contains it, and a description can be set to FuserKit by the
                // check above and then to WasteToner here, because this check runs second.
                if (supply.Description.ToLower().Contains("coleta") ||
                   supply.Description.ToLower().Contains("collect") ||
                   supply.Description.ToLower().Contains("coleta") ||
                   supply.Description.ToLower().Contains("collecter") ||
                   supply.Description.ToLower().Contains("verzamelen") ||
                   supply.Description.ToLower().Contains("recoger") ||
                   supply.Description.ToLower().Contains("zebrać") ||
                   supply.Description.ToLower().Contains("indsamle") ||
                   supply.Description.ToLower().Contains("samle inn") ||
                   supply.Description.ToLower().Contains("recollir") ||
                   supply.Description.ToLower().Contains("raccogliere") ||
                   supply.Description.ToLower().Contains("waste") ||
                   supply.Description.ToLower().Contains("déchets") ||
                   supply.Description.ToLower().Contains("residuo") ||
                   supply.Description.ToLower().Contains("residu") ||
                   supply.Description.ToLower().Contains("résidu") ||
                   supply.Description.ToLower().Contains("rest") ||
                   supply.Description.ToLower().Contains("rest"))
                {
                    supply.Type = SupplyType.WasteToner;
                }
            }
        }

        private string GetPartNumber(Supply supply)
        {
            try
            {
                String str = supply.Description;
                int index = str.ToLower().IndexOf("hp");
                // The text is cut from the first "hp", and Substring(3) then drops "hp" and one
                // separator. For example, "Black Cartridge HP CF330X" has index 16 and gives
                // "CF330X". Without "hp" the index is -1, Substring throws, and the catch returns
                // an empty string. A null description also ends in the catch.
                str = str.Substring(index, str.Length - index);
                if(str.ToLower().Contains("hp"))
                {
                    str = str.Substring(3);
                }
                // Any remaining text that contains "none" gives an empty part number.
                if(str.ToLower().Contains("none"))
                {
                    return string.Empty;
                }
                return str;
            }
            catch
            {
                return string.Empty;
            }
        }    
    }
}

/*
 * Reads supply levels and page counters from one printer over SNMP and hands them to the shared
 * statistics store. The constructor stores the device in the inherited field, and both Load
 * methods read through that field, so it must be set before either runs. LoadSuppliesList builds
 * eleven Supply entries from vendor table values, passing each to Statistic.AddSupply. Every
 * queried reading first has UnknownLevel turned into Ok. After that, black toner gets a range
 * check, colour toners pass through raw, drums, belt and fuser go through CalcStatusSupply, and
 * the waste box takes fixed values. LoadCountersList builds a page counter and a print counter and
 * passes each to Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.EventMessages;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    /// <summary>
    /// Reads four toners, four drums, belt, fuser and a waste box, plus colour and black page
    /// counters.
    /// </summary>
    public class Es5460 : OkidataStatistics
    {
        /// <summary>
        /// The device passed in is the one every SnmpHelper call in this class queries, and the one
        /// each supply and counter is filed under.
        /// </summary>
        public Es5460(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // The log line dereferences printerDevice, so a null device throws a
            // NullReferenceException here, before any reads happen.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Entries are added in a fixed order with ClientControlID suffixes counting up, each
        /// complete before it is added.
        /// </summary>
        public override void LoadSuppliesList()
        {

            // One variable is reused, but a new Supply is created before each block, so every
            // AddSupply call receives its own object and later assignments cannot alter an entry
            // already added.
            Supply supply;

            supply = new Supply(SupplyType.TonerCartridge);
            supply.Description = "Toner Cartridge OKI DATA CORP";
            supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.1";
            supply.ColorantValue = "black";
            // Toner capacity and level come from two columns of the same vendor table, column 100
            // and column 3. The trailing index 1 to 4 selects black, cyan, magenta and yellow in
            // the same order as the ClientControlID suffixes.
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.1",this.printerDevice);
            supply.Unit = (int)SupplyUnit.Item;
            // Unlike Es4140, the level is read straight from a vendor value and not from the
            // standard supply level.
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.1", this.printerDevice);

            // This substitution comes before the range check. An unknown reading becomes the Ok
            // code, and if that code is out of range it is kept by the status-code branch rather
            // than zeroed.
            if (supply.Level == (int)SupplyEventMessageType.UnknownLevel)
            {
                supply.Level = (int)SupplyEventMessageType.Ok;
            }
            // Only black toner gets the range check; out-of-range values that are not status codes
            // are reported as zero remaining.
            if (supply.Level > supply.MaxCapacity || supply.Level < 0)
            {
                // Recognised low, out and Ok codes pass through as the remaining status.
                if (supply.Level == (int)SupplyEventMessageType.SuppliesAreLow || supply.Level == (int)SupplyEventMessageType.SuppliesAreOut || supply.Level == (int)SupplyEventMessageType.Ok)
                {
                    // Example: a capacity of 1000 and a reading equal to the SuppliesAreLow code
                    // that is above 1000 or below zero keeps that code as the remaining status.
                    supply.StatusRemain = supply.Level;
                }
                else if (supply.Type == SupplyType.WasteTonerBox || supply.Description.ToLower().IndexOf("waste") > -1)
                {
                    supply.StatusRemain = (int)SupplyEventMessageType.SuppliesAreOut;
                }
                else
                {
                    supply.StatusRemain = 0;
                }
            }
            else
            {
                // Example: a capacity of 1000 and a level of 600 is in range, so 600 is stored as
                // the remaining status.
                supply.StatusRemain = supply.Level;
            }

            // Supplies are added one by one in this method's order, toners first, then drums,
            // belt, fuser and waste box.
            Statistic.AddSupply(printerDevice, supply);

            supply = new Supply(SupplyType.TonerCartridge);
            supply.Description = "Toner Cartridge OKI DATA CORP";
            supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.2";
            supply.ColorantValue = "cyan";
            // Cyan uses index 2 in both toner columns, matching the suffix 2 of its
            // ClientControlID.
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.2",this.printerDevice);
            supply.Unit = (int)SupplyUnit.Item;
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.2", this.printerDevice);
            if (supply.Level == (int)SupplyEventMessageType.UnknownLevel)
            {
                supply.Level = (int)SupplyEventMessageType.Ok;
            }

            // Colour toners store the level as the remaining status without any range check, so
            // raw device values pass through unchanged.
            supply.StatusRemain = supply.Level;
            Statistic.AddSupply(printerDevice, supply);

            supply = new Supply(SupplyType.TonerCartridge);
            supply.Description = "Toner Cartridge OKI DATA CORP";
            supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.3";
            supply.ColorantValue = "magenta";
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.3",this.printerDevice);
            supply.Unit = (int)SupplyUnit.Item;
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.3", this.printerDevice);
            if (supply.Level == (int)SupplyEventMessageType.UnknownLevel)
            {
                supply.Level = (int)SupplyEventMessageType.Ok;
            }
            supply.StatusRemain = supply.Level;
            Statistic.AddSupply(printerDevice, supply);

            supply = new Supply(SupplyType.TonerCartridge);
            supply.Description = "Toner Cartridge OKI DATA CORP";
            supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.4";
            supply.ColorantValue = "yellow";
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.4",this.printerDevice);
            supply.Unit = (int)SupplyUnit.Item;
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.4", this.printerDevice);
            if (supply.Level == (int)SupplyEventMessageType.UnknownLevel)
            {
                supply.Level = (int)SupplyEventMessageType.Ok;
            }
            supply.StatusRemain = supply.Level;
            Statistic.AddSupply(printerDevice, supply);

            // Drums use a separate vendor table, with column 4 for the life quantity and column 3
            // for the remaining value, indexed 1 to 4 per colour. ES5112 uses the same column 4,
            // index 1 value as its drum capacity.
            supply = new Supply(SupplyType.DrumCartridge);
            supply.Description = "Image Drum Unit OKI DATA CORP";
            supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.5";
            supply.ColorantValue = "black";
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.1", this.printerDevice); //Drum Life Quantity
            supply.Unit = (int)SupplyUnit.Item;
            // Here the level is the raw value from the device and is not subtracted from the life
            // quantity as it is in Es4140.
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.1", this.printerDevice); //Drum remaining

            if (supply.Level == (int)SupplyEventMessageType.UnknownLevel)
            {
                supply.Level = (int)SupplyEventMessageType.Ok;
            }

            // The false flag is passed for all drums, belt and fuser on this model, where Es4140
            // passes true.
            supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);

            Statistic.AddSupply(printerDevice, supply);

            supply = new Supply(SupplyType.DrumCartridge);
            supply.Description = "Image Drum Unit OKI DATA CORP";
            supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.6";
            supply.ColorantValue = "cyan";
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.2", this.printerDevice);      //Drum Life Quantity
            supply.Unit = (int)SupplyUnit.Item;
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.2", this.printerDevice);    //Drum remaining
            if (supply.Level == (int)SupplyEventMessageType.UnknownLevel)
            {
                supply.Level = (int)SupplyEventMessageType.Ok;
            }

            // The same call as the black drum, with this drum's capacity and level read from index
            // 2.
            supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);
            Statistic.AddSupply(printerDevice, supply);

            supply = new Supply(SupplyType.DrumCartridge);
            supply.Description = "Image Drum Unit OKI DATA CORP";
            supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.7";
            supply.ColorantValue = "magenta";
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.3",this.printerDevice);
            supply.Unit = (int)SupplyUnit.Item;
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.3",   this.printerDevice);//Drum remaining
            if (supply.Level == (int)SupplyEventMessageType.UnknownLevel)
            {
                supply.Level = (int)SupplyEventMessageType.Ok;
            }

            supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);
            Statistic.AddSupply(printerDevice, supply);

            supply = new Supply(SupplyType.DrumCartridge);
            supply.Description = "Image Drum Unit OKI DATA CORP";
            supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.8";
            supply.ColorantValue = "yellow";
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.4",this.printerDevice);//Drum Life Quantity
            supply.Unit = (int)SupplyUnit.Item;
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.4",this.printerDevice);//Drum remaining
            if (supply.Level == (int)SupplyEventMessageType.UnknownLevel)
            {
                supply.Level = (int)SupplyEventMessageType.Ok;
            }
            supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);

            Statistic.AddSupply(printerDevice, supply);

            // The belt reads index 1 of its own vendor table, using the same column layout as the
            // drums: column 4 for capacity and column 3 for level.
            supply = new Supply(SupplyType.TransferBelt);
            supply.Description = "Belt Unit OKI DATA CORP";
            supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.9";
            supply.ColorantValue = "NoApply";
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.5.1.1.4.1",this.printerDevice);
            supply.Unit = (int)SupplyUnit.Item;
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.5.1.1.3.1", this.printerDevice);
            if (supply.Level == (int)SupplyEventMessageType.UnknownLevel)
            {
                supply.Level = (int)SupplyEventMessageType.Ok;
            }

            supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);

            Statistic.AddSupply(printerDevice, supply);

            // The fuser follows the belt pattern, reading its own vendor table at index 1.
            supply = new Supply(SupplyType.Fuser);
            supply.Description = "Fuser Unit OKI DATA CORP";
            supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.10";
            supply.ColorantValue = "NoApply";
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.4.1",this.printerDevice);
            supply.Unit = (int)SupplyUnit.Item;
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.3.1", this.printerDevice);
            if (supply.Level == (int)SupplyEventMessageType.UnknownLevel)
            {
                supply.Level = (int)SupplyEventMessageType.Ok;
            }

            supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);

            Statistic.AddSupply(printerDevice, supply);

            // The waste box is never queried; capacity, level and remaining status are always set
            // to the out status code.
            supply = new Supply(SupplyType.WasteTonerBox);
            supply.Description = "Waste Toner box OKI DATA CORP";
            supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.11";
            supply.ColorantValue = "NoApply";
            // Capacity and level are both set to the same status code, so anything comparing level
            // with capacity sees the box as full to its limit rather than partly used.
            supply.MaxCapacity = (int)SupplyEventMessageType.SuppliesAreOut;
            supply.Unit = (int)SupplyUnit.Item;
            supply.Level = (int)SupplyEventMessageType.SuppliesAreOut;
            supply.StatusRemain = (int)SupplyEventMessageType.SuppliesAreOut;
            Statistic.AddSupply(printerDevice, supply);
         
          
        }

        /// <summary>
        /// The page counter is filed before the print counter; each is complete when it is handed
        /// to Statistic.AddCounter.
        /// </summary>
        public override void LoadCountersList()
        {

            Counter counter;
 
            counter = new Counter(CounterType.DevicePages);
            // OidGeneral is inherited from the base class, so the device total uses a query shared
            // with the other Okidata models.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);//Total counter
            // Colour comes from column 140 and black from column 130 of the same vendor branch.
            // Es4140 reads the same black value.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0", this.printerDevice); //Color Counter
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0", this.printerDevice); //Black Counter
            // The page counter's total is read on its own and is not derived from colour plus
            // black, so it need not equal their sum.
            Statistic.AddCounter(printerDevice, counter);

            // Colour and black are read again here instead of reusing the values from the page
            // counter above.
            counter = new Counter(CounterType.DevicePagesPrint);

            // Each of these reads is a separate SNMP request, so if the printer counts pages
            // between requests, this counter's colour and black can differ from the page
            // counter's.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0", this.printerDevice); //Color
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0", this.printerDevice); //Black
            // The print total is the sum of the two readings, e.g. 1200 colour plus 3400 black
            // gives 4600, and is not read from the device.
            counter.Total = counter.Color + counter.Mono;
            // The print counter is complete when added: colour, black and the derived total are
            // all set.
            Statistic.AddCounter(printerDevice, counter);

          
        }
        
    }
}

/*
 * Builds this model's supplies itself instead of using the base supply logic, and reads its
 * counters directly. LoadSuppliesList creates one toner entry and one drum entry from SNMP values,
 * sets their levels and statuses, and adds both. LoadCountersList adds a total page counter and a
 * print counter that both use the black count.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.EventMessages;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class Es4140 : OkidataStatistics
    {
        public Es4140(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {

            Supply supply;

            supply = new Supply(SupplyType.TonerCartridge);
            supply.Description = "Toner Cartridge OKI DATA CORP";
            supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.1";
            supply.ColorantValue = "black";
            // Capacity comes from a vendor OID, and the level comes from the standard Printer MIB
            // supplies level column, index 1.1.
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.110.1",this.printerDevice);
            supply.Unit = (int)SupplyUnit.Item;
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", this.printerDevice);

            // An unknown-level code is turned into the Ok code before the range check below.
            if (supply.Level == (int)SupplyEventMessageType.UnknownLevel)
            {
                supply.Level = (int)SupplyEventMessageType.Ok;
            }
            // A level between 0 and MaxCapacity becomes StatusRemain directly. An out-of-range
            // level keeps its value only when it equals the low, out or Ok code, and any other
            // out-of-range value gives 0. For example, with MaxCapacity 100, a level of 60 gives
            // 60 and an unrecognised level of 250 gives 0.
            if (supply.Level > supply.MaxCapacity || supply.Level < 0)
            {
                if (supply.Level == (int)SupplyEventMessageType.SuppliesAreLow || supply.Level == (int)SupplyEventMessageType.SuppliesAreOut || supply.Level == (int)SupplyEventMessageType.Ok)
                {
                    supply.StatusRemain = supply.Level;
                }
                else
                {
                    supply.StatusRemain = 0;
                }
            }
            else
            {
                supply.StatusRemain = supply.Level;
            }

            Statistic.AddSupply(printerDevice, supply);

            supply = new Supply(SupplyType.DrumCartridge);
            supply.Description = "Image Drum Unit OKI DATA CORP";
            supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.2.";
            supply.ColorantValue = "black";
            
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.1", this.printerDevice);//Drum Life Quantity
            supply.Unit = (int)SupplyUnit.Item;
            // Level is the capacity minus the second reading, so a capacity of 20000 and a reading
            // of 5000 give a level of 15000. The unknown-level check then applies to that
            // difference.
            supply.Level = (supply.MaxCapacity - SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.1", this.printerDevice));//Drum remaining
            if (supply.Level == (int)SupplyEventMessageType.UnknownLevel)
            {
                supply.Level = (int)SupplyEventMessageType.Ok;
            }
            // The drum's status comes from CalcStatusSupply with the capacity and level, instead
            // of the manual range check used for the toner.
            supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, true);
            Statistic.AddSupply(printerDevice, supply);

          
        }

        public override void LoadCountersList()
        {
            Counter counter;

            counter = new Counter(CounterType.DevicePages);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);//Total counter
            // The same OID feeds this Mono and both fields of DevicePagesPrint, so the two
            // counters report the black count, read by two separate queries.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0", this.printerDevice); //Black Counter
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.DevicePagesPrint);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0", this.printerDevice); //Black Counter
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);
         }

    }
}

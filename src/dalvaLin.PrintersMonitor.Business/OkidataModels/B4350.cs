/*
 * Reports a toner supply and a drum supply with fixed descriptions, and a single page counter, for
 * one printer model over SNMP. Each supply is built in its own try block whose catch is empty, so
 * if any step throws, that supply is not added and nothing is logged. LoadCountersList records
 * only the general counter and attributes all of it to Mono.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class B4350 : OkidataStatistics
    {
        public B4350(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            Supply supply = new Supply();
            try
            {
                supply.Description = " Toner Cartridge OKI DATA CORP";
                supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.1";
                supply.ColorantValue = "black";
                // The toner's capacity and level come from different OID trees, and its
                // description is a constant rather than a value read from the device.
                supply.MaxCapacity = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", this.printerDevice);
                supply.Unit = 7;
                supply.Level = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.1", this.printerDevice);
                if (supply.Level == -3)
                {
                    supply.Level = -100;
                }
                supply.Type = SupplyType.TonerCartridge;
                // This branch has no special-code case: because the fixed description holds no
                // "waste", any negative or over-capacity level, including -1 or the remapped -100,
                // ends as StatusRemain 0.
                if (supply.Level > supply.MaxCapacity || supply.Level < 0)
                {
                    if (supply.Type == SupplyType.TonerCollector || supply.Description.ToLower().IndexOf("waste") > -1)
                    {
                        supply.StatusRemain = -2;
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
                Statistic.AddSupply(this.printerDevice, supply);
            }
            catch
            {
            }
            // A new instance, so nothing from the toner block, even after a failure, carries into
            // the drum.
            supply = new Supply();
            try
            {
                supply.Description = " Image Drum Unit OKI DATA CORP";
                supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.2";
                supply.ColorantValue = "black";
                supply.MaxCapacity = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.1", this.printerDevice);
                supply.Unit = 7;
                supply.Level = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.1", this.printerDevice);
                if (supply.Level == -3)
                {
                    supply.Level = -100;
                }
                // The drum is recorded as a drum cartridge with a black colorant.
                supply.Type = SupplyType.DrumCartridge;
                // For the drum, -1, -2 and -100 are kept as StatusRemain and other out-of-range
                // values become 0; a raw -3 becomes -100 above and is kept.
                if (supply.Level > supply.MaxCapacity || supply.Level < 0)
                {
                    if (supply.Level == -1 || supply.Level == -2 || supply.Level == -100)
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
                    // In-range drum levels go to CalcStatusSupply instead of being copied.
                    supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);
                }
                Statistic.AddSupply(this.printerDevice, supply);
            }
            catch
            {
            }

        }

        public override void LoadCountersList()
        {
            //"General counter"
            dalvaLin.Monitor.Business.Counters.Counter cGeneral = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Page);
            cGeneral.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            // Mono mirrors Total and Color is not assigned, so the model is reported as all mono.
            cGeneral.Mono = cGeneral.Total;
            Statistic.AddCounter(this.printerDevice, cGeneral);

        }
    }
}

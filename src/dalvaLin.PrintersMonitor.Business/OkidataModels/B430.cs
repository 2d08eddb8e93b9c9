/*
 * Builds the toner and drum supplies for one printer model from SNMP reads, and takes its counters
 * from another model class. LoadSuppliesList handles each supply in its own try block, so a failed
 * toner read is logged and the drum is still attempted. Each block fills in description, capacity
 * and level, maps the raw level into StatusRemain and passes the supply to Statistic.AddSupply.
 * LoadCountersList runs a C610 reader over the same device and then clears the Mono and Color
 * split on page counters.
 */
using System;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class B430 : OkidataStatistics
    {
        public B430(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            Supply supply = new Supply();
            try
            {
                object tempdesc = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice);
                // The description may arrive as a string or as an OctetString; the latter is
                // converted with HexToString, and both paths then replace the same three
                // characters with accented ones.
                if (tempdesc is String){
                    supply.Description = tempdesc.ToString();
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                } 
                else if (tempdesc as OctetString != null)
                {
                    supply.Description = HexToString(tempdesc);
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
                supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.1";
                supply.ColorantValue = "black";
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.110.1",this.printerDevice);
                supply.Unit = 7;
                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.1", this.printerDevice);
                // A raw level of -3 is stored as -100 before the range check, so it then counts as
                // one of the kept special codes.
                if (supply.Level == -3)
                {
                    supply.Level = -100;
                }
                supply.Type = SupplyType.TonerCartridge;
                // Levels from 0 up to MaxCapacity are copied into StatusRemain; Level 5000 with
                // MaxCapacity 4000 instead lands in this branch and, with no "waste" in the
                // description, becomes 0.
                if (supply.Level > supply.MaxCapacity || supply.Level < 0)
                {
                    // A special code set here is kept; the waste/else branch below applies only
                    // to other values.
                    if (supply.Level == -1 || supply.Level == -2 || supply.Level == -100)
                    {
                        supply.StatusRemain = supply.Level;
                    }
                    else if (supply.Type == SupplyType.TonerCollector || supply.Description.ToLower().IndexOf("waste") > -1)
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
                AgentSDK.Log.Warning("Warning => " + this.printerDevice.Model + " Failed to capture Toner");
            }
            // A fresh instance keeps values set in the toner block from carrying into the drum
            // when that block fails partway.
            supply = new Supply();
            try
            {
                var tempdesc = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.printerDevice);
                if (tempdesc is String)
                {
                    supply.Description = tempdesc.ToString();
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
                else if (tempdesc as OctetString != null)
                {
                    supply.Description = HexToString(tempdesc);
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
                supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.2";
                supply.ColorantValue = "NoApply";
                // The drum reads MaxCapacity and Level from a different table than the toner.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.1", this.printerDevice);
                supply.Unit = 7;
                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.1", this.printerDevice);
                if (supply.Level == -3)
                {
                    supply.Level = -100;
                }
                supply.Type = SupplyType.Drum;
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
                    // Unlike the toner, an in-range drum level is passed with the capacity to
                    // CalcStatusSupply instead of being copied into StatusRemain.
                    supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);
                }
                Statistic.AddSupply(this.printerDevice, supply);
            }
            catch
            {
                AgentSDK.Log.Warning("Warning => " + this.printerDevice.Model + " Failed to capture Photoconductor");
            }
        }

        public override void LoadCountersList()
        {
            new C610(printerDevice).LoadCountersList();
            // Every Page-type counter in the device's list keeps its Total but has Mono and Color
            // forced to 0, whichever reader added it.
            foreach(var item in this.printerDevice.CountersList)
            {

                if(item.Type == CounterType.Page)
                {
                    item.Mono = 0;
                    item.Color = 0;
                }
            }
        }
    }
}

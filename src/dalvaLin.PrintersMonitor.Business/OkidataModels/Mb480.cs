/*
 * Gives this model its counters through C610 and reads two supplies, ink and waste, from fixed
 * OIDs with suffixes 1 and 2. After C610 fills the counters, the CE counter's Mono is set to 0.
 * Each supply is built inside its own try block and added only after all its reads succeed, so a
 * failure drops just that supply and the other one is still tried.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels;

public class Mb480 : OkidataStatistics
{
    #region CTOR's

    public Mb480(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #endregion

    #region Methods
    public override void LoadCountersList()
    {
        // C610 writes its counters into the same device, so printerDevice.CountersList holds them after this
        // call.
        var cnt = new C610(printerDevice);
        cnt.LoadCountersList();
        // Only the first CE counter found has Mono set to 0; the loop returns there, and the other
        // counters keep the values C610 gave them.
        foreach (Counter t in printerDevice.CountersList)
        {
            if(t.Type == CounterType.CE) 
            {
                t.Mono = 0;
                return;
            }
        }
    }

    public override void LoadSuppliesList()
    {
        #region Ink
        Supply supplyInk = new Supply();
        try
        {
            var SpDesc = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice);
            if (SpDesc is System.String)
            {
                supplyInk.Description = SpDesc.ToString();
                supplyInk.Description = supplyInk.Description.Replace("?","ç").Replace("‡","ç").Replace("Æ","ã");
            }
            else if (SpDesc is OctetString)
            {
                if ((OctetString)SpDesc != null)
                {
                    supplyInk.Description = HexToString(SpDesc);
                }
                supplyInk.Description = supplyInk.Description.Replace("?","ç").Replace("‡","ç").Replace("Æ","ã");
            }
            supplyInk.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.1";
            // Colorant is fixed to "black" and, further down, the type to INK; neither is read
            // from the device.
            supplyInk.ColorantValue = "black";
            supplyInk.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.110.1", printerDevice);
            supplyInk.Unit = 7;
            // Values below -3 other than -100 become -2 and -3 becomes -100. With unit 19 the
            // level then goes straight into StatusRemain, with no check for values above 100.
            supplyInk.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
            // This Razon is invalid, is only for the OKI printers
            if (supplyInk.Level < -3 && supplyInk.Level != -100)
            {
                supplyInk.Level = -2;
            }
            else if (supplyInk.Level == -3)
            {
                supplyInk.Level = -100;
            }
            supplyInk.Unit = 19;

            // A level of 0 or less is read once more; only a result of 0 or more switches to unit
            // 7 and CalcStatusSupply.
            if (supplyInk.Level <= 0)
            {
                supplyInk.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
                if (supplyInk.Level < -3 && supplyInk.Level != -100)
                {
                    supplyInk.Level = -2;
                }
                else if (supplyInk.Level == -3)
                {
                    supplyInk.Level = -100;
                }

                if (supplyInk.Level >= 0)
                {
                    supplyInk.Unit = 7;
                }
            }
            if (supplyInk.Unit != 19)
            {
                supplyInk.CalcStatusSupply();
            }
            else
            {
                supplyInk.StatusRemain = supplyInk.Level;
            }
            supplyInk.Type = SupplyType.INK;
            Statistic.AddSupply(printerDevice, supplyInk);
        }
        catch
        {
            // The warning is the only record of a failed ink read; the ink supply is not added.
            FensaTra.SDK.Setup.AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Supplies");
        }
        #endregion
        #region Waste
        Supply supplyWaste = new Supply();
        try
        {
            var SpDesc = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice);
            // OctetString replies go through HexToString and anything else through ToString. A
            // null reply throws there, and the empty catch drops the waste supply.
            if (SpDesc as OctetString != null)
            {
                supplyWaste.Description = HexToString(SpDesc);
            }
            else
            {
                supplyWaste.Description = SpDesc.ToString();
            }
            supplyWaste.Description = supplyWaste.Description.Replace("?","ç").Replace("‡","ç").Replace("Æ","ã");
            supplyWaste.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.2";
            supplyWaste.ColorantValue = "NoApply";
            // The text of this reading sets the level direction: if it contains "down" in any
            // letter case and the level is 0 or more, the level becomes capacity minus reading.
            // For example, capacity 100 and reading 30 give 70.
            string down = SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.6.1", printerDevice).ToString();
            supplyWaste.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.1", printerDevice);
            supplyWaste.Unit = 7;
            supplyWaste.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.1", printerDevice);
            if (down.ToLower().Contains("down") && supplyWaste.Level >= 0)
            {
                supplyWaste.Level = supplyWaste.MaxCapacity - supplyWaste.Level;
            }
            if (supplyWaste.Level == -3)
            {
                supplyWaste.Level = -100;
            }
            supplyWaste.Type = SupplyType.WASTEK;
            // Out-of-range levels skip CalcStatusSupply. -1, -2 and -100 are kept as StatusRemain,
            // and any other value, such as -5, or 120 with capacity 100, gives 0.
            if (supplyWaste.Level > supplyWaste.MaxCapacity || supplyWaste.Level < 0)
            {
                if (supplyWaste.Level == -1 || supplyWaste.Level == -2 || supplyWaste.Level == -100)
                {
                    supplyWaste.StatusRemain = supplyWaste.Level;
                }
                else
                {
                    supplyWaste.StatusRemain = 0;
                }
            }
            else
            {
                supplyWaste.CalcStatusSupply(supplyWaste.MaxCapacity, supplyWaste.Level, false);
            }
            Statistic.AddSupply(printerDevice, supplyWaste);
        }
        catch { }
        #endregion
    }

    #endregion
}

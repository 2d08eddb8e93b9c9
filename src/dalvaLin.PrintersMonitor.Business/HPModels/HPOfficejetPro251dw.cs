/*
 * Reads counters and supplies for one printer model, taking the counters from another model class
 * and reading the supplies row by row from SNMP tables. LoadSuppliesList first finds supplies by
 * reading descriptions at rising indexes until a read fails or comes back empty. It then makes
 * separate passes that fill colorant index, colorant name, capacity, type and level. Each pass
 * matches list position i to SNMP row i + 1, so every pass assumes the list order matches the row
 * order.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using System.Xml.XPath;
using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPOfficejetPro251dw: HPStatistics
{
    public HPOfficejetPro251dw(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }
    public override void LoadCountersList()
    {
        // A fresh HPOfficeJet8600 working on the same device produces the counters, so this model
        // reads counters however that class does.
        new HPOfficeJet8600(_printerDevice).LoadCountersList();
    }

    public override void LoadSuppliesList()
    {
        var supplyId = 1;
        string oidSupplyColorantIndex, oidSupplyColorantValue, oidSupplyMaxCapacity, oidSupplyLevel, oidSupplyType;

        // Discovery stops at the first index whose read throws or yields an empty description, and
        // supplies found before that are kept: if rows 1 to 4 succeed and row 5 throws, the list
        // gains four supplies.
        while (true)
        {
            var supply = new Supply();
            try
            {
                var objAux = SnmpHelper.GetResponse(OidDescriptionInitial + supplyId, _printerDevice);
                if (objAux is string)
                {
                    supply.Description = objAux.ToString();
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
                else if (objAux is global::JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                {
                    if ((JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)objAux as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString != null)
                    {
                        // Octet-string replies are converted with HexToString, then get the same
                        // character replacement as plain string replies.
                        supply.Description = this.HexToString(objAux);
                    }

                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
            }
            catch (Exception)
            {
                break;
            }
            if (supply.Description.Length == 0)
            {
                break;
            }
            Statistic.AddSupply(_printerDevice, supply);
            supplyId++;
        }

        oidSupplyColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
        for (int i = 0; i < this._printerDevice.SuppliesList.Count; i++)
        {
            var supplyItem = this._printerDevice.SuppliesList[i];
            supplyItem.ColorantIndex = SnmpHelper.GetResponseInt32(oidSupplyColorantIndex + Convert.ToString(i + 1), _printerDevice);
            // ClientControlID records an OID string built with the same row number; nothing is
            // read from that OID here.
            supplyItem.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
        }

        oidSupplyColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        for (int i = 0; i < this._printerDevice.SuppliesList.Count; i++)
        {
            var supplyItem = this._printerDevice.SuppliesList[i];
            // A colorant index of 0 falls back to keywords in the description, checked in the
            // order black, cyan, magenta, yellow. A description such as "Toner Preto" therefore
            // gives "black", and a description matching no keyword gives "NoApply".
            if (supplyItem.ColorantIndex == 0)
            {
                if (supplyItem.Description.ToLower().IndexOf("black") > -1 || supplyItem.Description.ToLower().Contains("negro") || supplyItem.Description.ToLower().Contains("preto"))
                {
                    supplyItem.ColorantValue = "black";
                }
                else if (supplyItem.Description.ToLower().IndexOf("cyan") > -1 || supplyItem.Description.ToLower().Contains("ciano"))
                {
                    supplyItem.ColorantValue = "cyan";
                }
                else if (supplyItem.Description.ToLower().IndexOf("magenta") > -1)
                {
                    supplyItem.ColorantValue = "magenta";
                }
                else if (supplyItem.Description.ToLower().IndexOf("yellow") > -1 || supplyItem.Description.ToLower().Contains("amarillo") || supplyItem.Description.ToLower().Contains("amarelo"))
                {
                    supplyItem.ColorantValue = "yellow";
                }
                else
                {
                    supplyItem.ColorantValue = "NoApply";
                }
            }
            else
            {
                // sbuscar do OID supplyColorantValue + _colorationIndex
                try
                {
                    // A non-zero index selects the row of the colorant-value table, so index 3
                    // reads oidSupplyColorantValue + "3"; any exception leaves "NoApply".
                    supplyItem.ColorantValue = SnmpHelper.GetResponse(oidSupplyColorantValue + supplyItem.ColorantIndex.ToString(), _printerDevice).ToString();
                }
                catch
                {
                    supplyItem.ColorantValue = "NoApply";
                }
            }
        }

        oidSupplyMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        oidSupplyLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        oidSupplyType = ".1.3.6.1.2.1.43.11.1.1.5.1.";

        for (int i = 0; i < this._printerDevice.SuppliesList.Count; i++)
        {
            var supplyItem = this._printerDevice.SuppliesList[i];
            supplyItem.MaxCapacity = SnmpHelper.GetResponseInt32(oidSupplyMaxCapacity + Convert.ToString(i + 1), _printerDevice);
            // The type integer read for the row is cast directly to SupplyType.
            supplyItem.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidSupplyType + Convert.ToString(i + 1), _printerDevice);
            supplyItem.Level = SnmpHelper.GetResponseInt32(oidSupplyLevel + Convert.ToString(i + 1), _printerDevice);
        }
        
        foreach (var supply in _printerDevice.SuppliesList)
        {
            // CalcStatusSupply runs while MaxCapacity still holds the value read from the device,
            // and only after that is MaxCapacity overwritten with -2. Swapping these two lines
            // would change what the calculation sees.
            supply.CalcStatusSupply();
            supply.MaxCapacity = -2;
        }
    }
}

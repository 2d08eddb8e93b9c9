/*
 * Reads statistics for a Ricoh model whose counters come from the Ricoh4503 engine and whose
 * supplies come from the standard Printer MIB supplies and colorant tables. LoadSuppliesList runs
 * in four passes that must stay in order. The first pass walks the supply description column from
 * row 1 and adds one Supply for each row until a read fails or a description comes back empty. The
 * next passes look up each supply's colorant index and colorant name by list position. The last
 * pass reads capacity, unit, type and level and works out StatusRemain.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using System;
using System.Collections.Generic;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    internal class RicohAficioMPC4502 : RicohStatistics
    {
        public RicohAficioMPC4502(PrinterDevice printerDevice)
        {
            _device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Counters are filled in by the engine alone; this class adds no counters of its own.
            new Ricoh4503(_device).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            if (_device.SuppliesList == null)
            {
                // Later passes index _device.SuppliesList directly, so the list must exist before
                // any supply is added.
                _device.SuppliesList = new List<Supply>();
            }
            // SNMP table rows start at 1, so the walk begins at index 1 and not at 0.
            int index = 1;
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    // OidDescriptionInitial comes from the base class; appending the index
                    // addresses one row of the description column.
                    var response = SnmpHelper.GetResponse(OidDescriptionInitial + index, _device);
                    // The agent may return the description as a plain string or as an OctetString.
                    // The OctetString form goes through HexToString before the same character
                    // substitutions are applied.
                    if (response is string)
                    {
                        supply.Description = response.ToString();
                        // Replaces '?' and '‡' with 'ç' and 'Æ' with 'ã' in descriptions that come
                        // back with mis-encoded accented letters.
                        supply.Description = supply.Description.Replace("?", "ç").
                                         Replace("‡", "ç").
                                         Replace("Æ", "ã");


                    }
                    else if (response is OctetString)
                    {
                        if (response as OctetString != null)
                            supply.Description = HexToString(response);
                        supply.Description = supply.Description.Replace("?", "ç").
                                            Replace("‡", "ç").
                                            Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // Any SNMP failure, such as reading past the last row, ends the walk without
                    // an error, and the supplies already added are kept.
                    break;
                }
                // An empty description marks the end of the table, so the walk stops here as well
                // as on an exception.
                if (supply.Description.Length == 0)
                {
                    break;
                }
                // The later loops use list position s with SNMP index s + 1, so they assume this
                // list's order matches the rows read here.
                Statistic.AddSupply(_device, supply);
                index++;
            }

            // Column 3 of the Printer MIB supplies table, for device 1, holds each supply's index
            // into the colorant table.
            const String OidSupplyType = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            for (var s = 0; s < _device.SuppliesList.Count; s++)
            {
                var supply = _device.SuppliesList[s];
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(OidSupplyType + Convert.ToString(s + 1), _device);
                // ClientControlID stores the description column OID for the same row, written
                // without a leading dot.
                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(s + 1);
            }
            const String OidSupplyColor = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            for (var s = 0; s < _device.SuppliesList.Count; s++)
            {
                var supply = _device.SuppliesList[s];
                // A colorant index of 0 means the supply has no row in the colorant table. In that
                // case the color is guessed from English, Spanish or Portuguese keywords in the
                // description, so "Toner Preto" gives "black" and "Waste Box" gives "NoApply".
                if (supply.ColorantIndex == 0)
                {
                    if (supply.Description.ToLower().IndexOf("black") > -1 ||
                        supply.Description.ToLower().Contains("negro") ||
                        supply.Description.ToLower().Contains("preto"))
                    {
                        supply.ColorantValue = "black";
                    }
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 ||
                        supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "cyan";
                    }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.ColorantValue = "magenta";
                    }
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 ||
                        supply.Description.ToLower().Contains("amarillo") ||
                        supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "yellow";
                    }
                    else
                    {
                        supply.ColorantValue = "NoApply";
                    }

                }
                else
                {
                    try
                    {
                        // Otherwise the colorant name is read from the colorant table value column
                        // at the supply's colorant index, and a failed read falls back to
                        // "NoApply".
                        supply.ColorantValue = SnmpHelper.GetResponse(OidSupplyColor + supply.ColorantIndex.ToString(), _device).ToString();
                    }
                    catch
                    {
                        supply.ColorantValue = "NoApply";
                    }
                }
            }

            string OidSupplyMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string OidSupplyLifeRamain = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string OidSupplyType1 = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string OidSupplyUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (int index2 = 0; index2 < _device.SuppliesList.Count; index2++)
            {
                Supply Supply = _device.SuppliesList[index2];
                Supply.MaxCapacity = SnmpHelper.GetResponseInt32(OidSupplyMaxCapacity + Convert.ToString(index2 + 1), _device);
                Supply.Unit = SnmpHelper.GetResponseInt32(OidSupplyUnit + Convert.ToString(index2 + 1), _device);
                // In the Printer MIB, unit 19 means percent. For such supplies MaxCapacity is set
                // to -2, the MIB value for an unknown capacity.
                if (Supply.Unit == 19)
                {
                    Supply.MaxCapacity = -2;
                }
                Supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(OidSupplyType1 + Convert.ToString(index2 + 1), _device);
                Supply.Level = SnmpHelper.GetResponseInt32(OidSupplyLifeRamain + Convert.ToString(index2 + 1), _device);

                // Percent levels are used directly as StatusRemain, so a level of 40 gives 40.
                // Other units go through CalcStatusSupply, which works from Level and MaxCapacity.
                if (Supply.Unit != 19)
                {
                    Supply.CalcStatusSupply();
                }
                else
                {
                    Supply.StatusRemain = Supply.Level;
                }
                // For models whose name contains "series printer", the raw Level is used whatever
                // the unit, which replaces the result of CalcStatusSupply.
                if (_device.Model.ToLower().IndexOf("series printer") > -1)
                {
                    Supply.StatusRemain = Supply.Level;
                }
            }
        }
    }
}

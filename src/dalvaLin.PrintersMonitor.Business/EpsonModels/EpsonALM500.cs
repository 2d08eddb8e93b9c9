/*
 * Collects model-specific printer data over SNMP and, unlike its siblings, builds the supply list
 * itself in four passes over _printerDevice.SuppliesList. The first pass discovers descriptions
 * until a query throws or returns empty text. Later passes fetch colorant indexes, resolve
 * colorant names, and read capacity, part number, unit, type and level before part numbers are
 * trimmed. Those passes build every OID from list position i+1, so list order must match the order
 * in which the first pass added entries. Counters add a mono-plus-colour print counter to a
 * default engine's set.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonALM500 : EpsonStatistics
    {
        public EpsonALM500(Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

        }

        public override string GetSerialNumber()
        {
            var serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", _printerDevice).ToString();

            serialNumber = ClearSerialNumber(serialNumber);

            return serialNumber;
        }

        public override void LoadCountersList()
        {
            var engine = new EpsonDefaultEngine(_printerDevice);
            engine.LoadCountersList();

            var colorCounter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.DevicePrints);

            colorCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.1.1.3.1.1", _printerDevice);
            colorCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.1.1.4.1.1", _printerDevice);

            // Total is summed here rather than read: mono 1200 and colour 300 give 1500.
            colorCounter.Total = colorCounter.Mono + colorCounter.Color;

            Statistic.AddCounter(_printerDevice, colorCounter);
        }

        public override void LoadSuppliesList()
        {
            // A missing list is created; an existing list is kept and appended to.
            if (_printerDevice.SuppliesList == null)
                _printerDevice.SuppliesList = new System.Collections.Generic.List<Supply>();

            // Description OIDs are the inherited OidDescriptionInitial with the index appended as
            // text, starting at 1.
            var oidConstantDescription = OidDescriptionInitial;
            var oidIndexDescription = 1;

            // Carregando a descricao dos suprimentos
            while (true)
            {
                var supply = new Supply();

                try
                {
                    // Any exception from this query or the conversion ends discovery silently;
                    // supplies added before it stay in the list.
                    var value = SnmpHelper.GetResponse(oidConstantDescription + oidIndexDescription, _printerDevice);

                    if (value is string)
                    {
                        supply.Description = value.ToString();
                        // Both response branches apply the same substitutions: '?' and '‡' become
                        // 'ç', and 'Æ' becomes 'ã'.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (value is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if ((value as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString) != null)
                        {
                            supply.Description = HexToString(value);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    break;
                }

                // Empty text also ends discovery, and that entry is not added.
                if (supply.Description.Length == 0)
                    break;

                Statistic.AddSupply(_printerDevice, supply);

                // The index advances only after an add, so supplies 1..n sit at list positions
                // 0..n-1.
                oidIndexDescription++;
            }

            var oidConstantColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            for (int i = 0; i < _printerDevice.SuppliesList.Count; i++)
            {
                var supply = _printerDevice.SuppliesList[i];

                // ClientControlID is a fixed prefix plus the same position, so it too depends on
                // list order.
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(oidConstantColorantIndex + System.Convert.ToString(i + 1), _printerDevice);

                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + System.Convert.ToString(i + 1);
            }

            var oidConstantColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            for (int i = 0; i < _printerDevice.SuppliesList.Count; i++)
            {
                var supply = _printerDevice.SuppliesList[i];

                // With colorant index 0 no colorant query is made. The colour is guessed from
                // description keywords in several languages, checked in the order black, cyan,
                // magenta, yellow, with "NoApply" as the fallback; "Cyan Ink Cartridge" gives
                // "cyan".
                if (supply.ColorantIndex == 0)
                {
                    if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                    {
                        supply.ColorantValue = "black";
                    }
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "cyan";
                    }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.ColorantValue = "magenta";
                    }
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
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
                    // Otherwise the name is read from the colorant row at that index, in whatever
                    // case the device returns.
                    supply.ColorantValue = SnmpHelper.GetResponse(oidConstantColorantValue + supply.ColorantIndex.ToString(), _printerDevice).ToString();
                }
            }

            var oidConstantMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var oidConstantType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var oidConstantUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            var oidConstantLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var oidSupportPartNumber = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.";

            for (int i = 0; i < _printerDevice.SuppliesList.Count; i++)
            {
                var supply = _printerDevice.SuppliesList[i];

                supply.MaxCapacity = SnmpHelper.GetResponseInt32(oidConstantMaxCapacity + System.Convert.ToString(i + 1), _printerDevice);
                supply.PartNumber = SnmpHelper.GetResponse(oidSupportPartNumber + System.Convert.ToString(i + 1), _printerDevice).ToString();
                supply.Unit = SnmpHelper.GetResponseInt32(oidConstantUnit + System.Convert.ToString(i + 1), _printerDevice);

                // Unit 19 overrides the capacity just read with -2.
                if (supply.Unit == 19)
                {
                    supply.MaxCapacity = -2;
                }

                // The type is cast straight from the SNMP integer. Any description containing
                // "maintenance cartridge" then turns it into WasteToner.
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidConstantType + System.Convert.ToString(i + 1), _printerDevice);

                if (supply.Description.ToLower().Contains("maintenance cartridge"))
                {
                    supply.Type = SupplyType.WasteToner;
                }

                supply.Level = SnmpHelper.GetResponseInt32(oidConstantLevel + System.Convert.ToString(i + 1), _printerDevice);

                // Staple supplies are overridden to -2 and -3 only after this call, so their
                // status is still computed from the values read.
                supply.CalcStatusSupply();

                if (supply.Type == SupplyType.Staple)
                {
                    supply.MaxCapacity = -2;
                    supply.Level = -3;
                }
            }


            foreach (var supply in _printerDevice.SuppliesList)
            {
                // Descriptions containing "initial", and those matching neither cartridge keyword,
                // get an empty part number.
                if (!supply.Description.ToLower().Contains("initial"))
                {
                    if (supply.Description.ToLower().Contains("maintenance cartridge"))
                    {
                        supply.PartNumber = supply.PartNumber.ToUpper().Replace("MAINTENANCE CARTRIDGE", "");
                    }
                    else if (supply.Description.ToLower().Contains("ink cartridge"))
                    {
                        // The upper-case colorant and then "INK CARTRIDGE" are removed before
                        // trimming. With colorant "black", "BLACK INK CARTRIDGE T123" becomes
                        // "T123"; the maintenance branch above does no trim.
                        supply.PartNumber = supply.PartNumber.ToUpper().Replace(supply.ColorantValue.ToUpper(), "");
                        supply.PartNumber = supply.PartNumber.ToUpper().Replace("INK CARTRIDGE", "").Trim();
                    }
                    else
                    {
                        supply.PartNumber = string.Empty;
                    }
                }
                else
                {
                    supply.PartNumber = string.Empty;
                }
            }
        }
    }
}

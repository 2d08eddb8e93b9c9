/*
 * Loads this model's counters through SamsungDefaultEngine, then replaces the total figures with a
 * value read from the device's counters.json page. LoadSuppliesList starts from the base supply
 * list and fills toner part numbers from per-colour SNMP OIDs. It also re-types some waste and
 * collection units by keywords in their descriptions. GetValueFromJsonResponse and Get each parse
 * a numeric field out of a text body and return 0 on any failure.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungCLX6260 : SamsungStatistics
    {
        public SamsungCLX6260(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // The engine fills CountersList first; the loop below edits those entries in place and
            // adds none.
            var engine = new SamsungDefaultEngine(_printerDevice);
            engine.LoadCountersList();
            string html = "";
            try
            {
                HttpInspector inspector = new HttpInspector("http://" + _printerDevice.IpAddressResolved + "/sws/app/information/counters/counters.json");
                FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{_printerDevice.Model} ({_printerDevice.IpAddressResolved}) using parser web counters loader. Url: {inspector}");
                html = inspector.RequestHTML();
            }
            catch
            {
                // A failed request propagates while the engine's counters stay in the list
                // unmodified.
                throw;
            }
            
            foreach (Counter track in _printerDevice.CountersList)
            {
                // Both the Total counter and any counter whose type has numeric value 2379 get the
                // JSON send-to total, with Mono and Color zeroed. If the field is missing, the
                // parser returns 0 and that replaces the engine's figure.
                if (track.Type == CounterType.Total)
                {
                    track.Total = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_TOTAL_CNT", html);
                    track.Mono = 0;
                    track.Color = 0;
                }
                if ((int)track.Type == 2379)
                {
                    track.Total = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_TOTAL_CNT", html);
                    track.Mono = 0;
                    track.Color = 0;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // Part numbers are assigned only to toner cartridges whose colour name matches
            // exactly, each colour from its own OID.
            base.LoadSuppliesList();
            foreach (Supply supply in _printerDevice.SuppliesList)
            {
                if (supply.Type.Equals(SupplyType.TonerCartridge) && supply.ColorantValue == "Cyan")
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.1", _printerDevice).ToString();

                if (supply.Type.Equals(SupplyType.TonerCartridge) && supply.ColorantValue == "Magenta")
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.2", _printerDevice).ToString();

                if (supply.Type.Equals(SupplyType.TonerCartridge) && supply.ColorantValue == "Yellow")
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.3", _printerDevice).ToString();

                if (supply.Type.Equals(SupplyType.TonerCartridge) && supply.ColorantValue == "Black")
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.4", _printerDevice).ToString();

                // Re-typing is checked in order on the same supply. A toner collection unit whose
                // lowercase description contains t2 or tray 1 becomes a maintenance kit, and a
                // waste toner entry mentioning belt becomes a transfer unit.
                if (supply.Type.Equals(SupplyType.TonerCollectionUnit) && supply.Description.ToLower().Contains("t2"))
                    supply.Type = SupplyType.MaintenanceKit;

                if (supply.Type.Equals(SupplyType.TonerCollectionUnit) && supply.Description.ToLower().Contains("tray 1"))
                    supply.Type = SupplyType.MaintenanceKit;

                if (supply.Type.Equals(SupplyType.WasteToner) && supply.Description.ToLower().Contains("belt"))
                    supply.Type = SupplyType.Transfer;
            }
        }

        /// <summary>
        /// Uses the same parsing as the CLX3300 helper: find the tag, then the next colon, then end
        /// the value at the next comma, space or closing brace. A missing tag or null body throws
        /// inside and returns 0.
        /// </summary>
        private int GetValueFromJsonResponse(string tagName, string jsonResponse)
        {
            try
            {
                int valueStart = jsonResponse.IndexOf(tagName);
                valueStart = jsonResponse.IndexOf(":", valueStart) + 1;
                int valueEnd = jsonResponse.IndexOf(",", valueStart);
                if (valueEnd == -1)
                {
                    valueEnd = jsonResponse.IndexOf(" ", valueStart + 1);
                }
                if (valueEnd == -1)
                {
                    valueEnd = jsonResponse.IndexOf("}", valueStart);
                }
                return System.Convert.ToInt32(jsonResponse.Substring(valueStart, valueEnd - valueStart).Replace(" ", "").Trim());
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Takes the text after the first occurrence of the key, cuts it at the first comma or else
        /// the first closing brace, removes colons and parses the rest. KEY:77} gives 77, and
        /// anything unparsable gives 0.
        /// </summary>
        protected int Get(string json, string index)
        {
            try
            {
                if (json != null && json.Contains(index))
                {
                    string ret = json.Substring(json.IndexOf(index) + index.Length);
                    if (ret.Contains(","))
                    {
                        ret = ret.Remove(ret.IndexOf(","));
                    }
                    else if (ret.Contains("}"))
                    {
                        ret = ret.Remove(ret.IndexOf("}"));
                    }
                    if (ret.Contains(":"))
                    {
                        ret = ret.Replace(":", string.Empty);
                    }
                    ret = ret.Replace(",", string.Empty);
                    int retorno = 0;
                    int.TryParse(ret, out retorno);
                    return retorno;
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }
    }
}

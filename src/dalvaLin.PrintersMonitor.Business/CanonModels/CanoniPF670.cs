/*
 * Reads statistics for a Canon model that is always reported as colour, with the serial number
 * from SNMP and the total counter scraped from the device's web page. Unlike the other models,
 * LoadSuppliesList does not call the base version. It discovers supplies itself by reading
 * description OIDs from index 1 upward until a read throws or returns empty text. Further passes
 * then fill colorant, capacity, unit, type and level for list position j from SNMP index j + 1. A
 * last pass overrides type, colour and capacity from the description text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.Monitor.Business;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Events;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniPF670 : CanonStatistics
    {
        private string _urlDeviceStatistics;

        public CanoniPF670(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            _urlDeviceStatistics = "http://" + this.printerDevice.IpAddressResolved + "/pages/_equpadm.htm";
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            // Set unconditionally; the device is never queried.
            printerDevice.IsColor = true;
        }

        /// <summary>
        /// 1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1
        /// </summary>
        public override string GetSerialNumber()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web to loader Total counter. Url: {_urlDeviceStatistics}");
            HtmlHelper htmlHelperTool = new HtmlHelper();
            bool result;
            try
            {
                result = htmlHelperTool.Download(_urlDeviceStatistics, true);
            }
            catch
            {
                throw;
            }

            if (result)
            {
                Counter tmpCounter = new Counter(CounterType.TotalBW);

                if (htmlHelperTool.GetValueAtRigthOfLastIndex("total"))
                {
                    tmpCounter.Total = htmlHelperTool.ValueBuffer;
                }

                Statistic.AddCounter(printerDevice, tmpCounter);
            }
        }

        public override void LoadSuppliesList()
        {
            // An existing list is kept, not cleared. The later passes read SNMP index j + 1 for
            // list position j, so they line up with the discovery loop only when it started from
            // an empty list.
            if (printerDevice.SuppliesList == null)
            {
                printerDevice.SuppliesList = new List<Supply>();
            }

            #region Get list of Supplies
            // Rows start at 1, so the first OID read is OidDescriptionInitial followed by "1".
            int i = 1;
            while (true)
            {
                Supply sp = new Supply();
                string oid = OidDescriptionInitial + i.ToString();

                try
                {
                    object snmpValue = SnmpHelper.GetResponse(oid, printerDevice);
                    // Plain strings and OctetString values get the same three character
                    // substitutions; OctetString values are converted with HexToString first.
                    if (snmpValue is string)
                    {
                        sp.Description = snmpValue.ToString();
                        sp.Description = sp.Description.Replace("?", "ç")
                            .Replace("‡", "ç")
                            .Replace("Æ", "ã");
                    }
                    else if (snmpValue is OctetString)
                    {
                        if (snmpValue as OctetString != null)
                        {
                            sp.Description = HexToString(snmpValue);
                        }
                        sp.Description = sp.Description.Replace("?", "ç")
                            .Replace("‡", "ç")
                            .Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // Any exception ends discovery, so a read error at index 3 leaves only the
                    // first two supplies in the list.
                    break;
                }

                if (sp.Description.Length == 0)
                {
                    break;
                }

                // These checks compare the full OID, so they only fire when OidDescriptionInitial
                // is ".1.3.6.1.2.1.43.11.1.1.6.1.". Rows 4 and 5 then get the suffixes " 1" and "
                // 2", which tells them apart.
                if (oid.Equals(".1.3.6.1.2.1.43.11.1.1.6.1.4"))
                {
                    sp.Description += " 1";
                }

                if (oid.Equals(".1.3.6.1.2.1.43.11.1.1.6.1.5"))
                {
                    sp.Description += " 2";
                }
                Statistic.AddSupply(printerDevice, sp);
                i++;
            }
            #endregion

            string oidColRef = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int j = 0; j < printerDevice.SuppliesList.Count; j++)
            {
                Supply sp = printerDevice.SuppliesList[j];
                // A ColorantIndex of 0 is what sends the next pass to guess the colour from the
                // description.
                sp.ColorantIndex = SnmpHelper.GetResponseInt32(oidColRef + Convert.ToString(j + 1), printerDevice);
                // ClientControlID is stored without the leading dot that the queried OIDs carry.
                sp.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(j + 1);
            }

            string oidColDes = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int j = 0; j < printerDevice.SuppliesList.Count; j++)
            {
                Supply sp = printerDevice.SuppliesList[j];
                // The checks run in order with else-if, so a description containing both "black"
                // and "cyan" becomes "black". English, Spanish and Portuguese words are
                // recognised, and anything else gets "NoApply".
                if (sp.ColorantIndex == 0)
                {
                    if (sp.Description.ToLower().IndexOf("black") > -1 ||
                        sp.Description.ToLower().Contains("negro") ||
                        sp.Description.ToLower().Contains("preto"))
                    {
                        sp.ColorantValue = "black";
                    }

                    else if (sp.Description.ToLower().IndexOf("cyan") > -1 ||
                        sp.Description.ToLower().Contains("ciano"))
                    {
                        sp.ColorantValue = "cyan";
                    }

                    else if (sp.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        sp.ColorantValue = "magenta";
                    }

                    else if (sp.Description.ToLower().IndexOf("yellow") > -1 ||
                        sp.Description.ToLower().Contains("amarillo") ||
                        sp.Description.ToLower().Contains("amarelo"))
                    {
                        sp.ColorantValue = "yellow";
                    }
                    else
                    {
                        sp.ColorantValue = "NoApply";
                    }
                }
                else
                {
                    // The colorant table is indexed by the supply's ColorantIndex, not by j + 1,
                    // so supply 2 with ColorantIndex 4 reads the colour at index 4.
                    sp.ColorantValue = SnmpHelper.GetResponse(oidColDes + sp.ColorantIndex.ToString(), printerDevice).ToString();
                }
            }

            string oidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string oidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string oidSupType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string oidSupTypeUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (int j = 0; j < printerDevice.SuppliesList.Count; j++)
            {
                Supply sp = printerDevice.SuppliesList[j];
                sp.MaxCapacity = SnmpHelper.GetResponseInt32(oidMaxCapacity + Convert.ToString(j + 1), printerDevice);
                sp.Unit = SnmpHelper.GetResponseInt32(oidSupTypeUnit + Convert.ToString(j + 1), printerDevice);
                // For unit 19 the capacity is replaced by -2 and StatusRemain takes the raw level.
                // Other units go through CalcStatusSupply, which runs only after MaxCapacity, Type
                // and Level have been set.
                if (sp.Unit == 19)
                {
                    sp.MaxCapacity = -2;
                }
                sp.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidSupType + Convert.ToString(j + 1), printerDevice);
                sp.Level = SnmpHelper.GetResponseInt32(oidLevel + Convert.ToString(j + 1), printerDevice);

                if (sp.Unit != 19)
                {
                    sp.CalcStatusSupply();
                }
                else
                {
                    sp.StatusRemain = sp.Level;
                }

                // Models whose name contains "series printer" take the raw level as StatusRemain
                // whatever the unit, overriding CalcStatusSupply.
                if (printerDevice.Model.ToLower().IndexOf("series printer") > -1)
                {
                    sp.StatusRemain = sp.Level;
                }
            }
            foreach (Supply sp in printerDevice.SuppliesList)
            {
                // Every supply ends with MaxCapacity -2, overwriting the capacities read in the
                // pass above.
                sp.MaxCapacity = -2;
                if (sp.Description.ToLower().Contains("cartridge"))
                {
                    sp.Type = SupplyType.InkCartridge;

                    // "mattblack" is tested before "black" because it contains it. The cyan,
                    // magenta and yellow checks are separate ifs, so "lightcyaninkcartridge"
                    // becomes "Cyan" and a later match overrides an earlier one.
                    if (sp.Description.ToLower().Contains("mattblack"))
                    {
                        sp.ColorantValue = "MatteBlack";
                    }
                    else if (sp.Description.ToLower().Contains("black"))
                    {
                        sp.ColorantValue = "Black";
                    }

                    if (sp.Description.ToLower().Contains("cyan"))
                    {
                        sp.ColorantValue = "Cyan";
                    }
                    if (sp.Description.ToLower().Contains("magenta"))
                    {
                        sp.ColorantValue = "Magenta";
                    }
                    if (sp.Description.ToLower().Contains("yellow"))
                    {
                        sp.ColorantValue = "Yellow";
                    }
                }
                else if (sp.Description.ToLower().Contains("waste"))
                {
                    // Only waste entries that are not cartridges reach this branch; supplies
                    // matching neither keep the type and colour from the earlier passes.
                    sp.Type = SupplyType.WasteTonerOrInk;
                    sp.ColorantValue = "NoApply";
                }
            }
        }
    }
}

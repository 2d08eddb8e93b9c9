/*
 * Collects firmware, supply and counter data for one printer by combining the inherited Brother
 * loaders, the HL5340D loader, a private-MIB byte record and the printer's configuration web page.
 * The constructor stores the device and builds the page URL from its resolved IP address.
 * LoadSuppliesList keeps the base loader's drums, takes the other entries from the HL5340D loader
 * and drops toner entries. It then calls GetLaserUnitAndToner, which adds the laser unit from SNMP
 * and the toner from the HTML. Firmware and counters are read independently of the supplies.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using System;
using System.Collections.Generic;
using HtmlAgilityPack;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HL5350DN : BrotherStatistics
    {
        /// <summary>
        /// URL of the configuration page, fixed at construction from IpAddressResolved.
        /// GetLaserUnitAndToner requests it with the device's HTTP credentials.
        /// </summary>
        readonly string _urlSupplies;

        public HL5350DN(PrinterDevice printerDevice)
            : base()
        {
            _device = printerDevice;

            _urlSupplies = "http://" + printerDevice.IpAddressResolved + "/printer/configu.html";

            AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        /// <summary>
        /// Fetches the firmware values at private-MIB indexes 4, 6, 5 and 7, decodes each with
        /// HexToString and trims it with FirmwareFormat. The result is index 4, a space, index 5,
        /// then ¬, then index 6, a space, index 7. Any failure in any step makes the whole result
        /// an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string firmwareString = string.Empty;
            string firmwareStringBR = string.Empty;
            string firmwareStringMFC = string.Empty;
            string firmwareStringSub = string.Empty;
            try
            {
                firmwareString = HexToString(
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.4", _device)
                    );

                firmwareString = FirmwareFormat(firmwareString);

                firmwareStringBR = HexToString(
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.6", _device));

                firmwareStringBR = FirmwareFormat(firmwareStringBR);

                firmwareStringMFC = HexToString(
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.5", _device));

                firmwareStringMFC = FirmwareFormat(firmwareStringMFC);

                firmwareStringSub = HexToString(
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", _device));

                firmwareStringSub = FirmwareFormat(firmwareStringSub);

                return firmwareString + " " + firmwareStringMFC + "¬" + firmwareStringBR + " " + firmwareStringSub;
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// Keeps what follows two characters past the first '=', then replaces quotes with spaces
        /// and trims. For ver = "2.10" the result is 2.10. Without an '=' the text from index 1 is
        /// kept. A null input or an out-of-range start returns an empty string.
        /// </summary>
        private string FirmwareFormat(string firm)
        {
            try
            {
                return firm.Substring((firm.IndexOf('=') + 2))
                    .Replace('"', ' ').Trim();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            ///The default method for loading supplies was inherited from Brother Statistics
            ///It reads MIB over .1.3.6.1.2.1.43.
            base.LoadSuppliesList();

            // Removes every non-drum entry from the base loader's list. The drums that survive
            // here are the ones re-added after the HL5340D loader.
            _device.SuppliesList.RemoveAll(delegate (Supply supply) { return !supply.Description.ToLower().Contains("drum"); });

            //Keeps an old save distinct, because next step has bad result
            var initial = _device.SuppliesList;
            //Initial fake supplies

            AgentSDK.Log.Debug($"{_device.Model} using HL5340D's supplies loader");
            // Runs against the same device. Its drums are stripped right after, so the base
            // loader's drums take their place.
            HL5340D fakeModel = new HL5340D(_device);
            fakeModel.LoadSuppliesList();

            //Removes fakeModel's Drums values
            _device.SuppliesList.RemoveAll(delegate (Supply supply) { return supply.Description.ToLower().Contains("drum"); });

            //Return to save initial values for drums
            _device.SuppliesList.AddRange(initial);

            // Loops over a copy so that toner entries can be removed from the device list during
            // the loop, because GetLaserUnitAndToner supplies the toner. A StatusRemain of 100
            // becomes -3. Drums get -2 for MaxCapacity and Level and a ColorantValue of "Black".
            // Any description containing "fuser" is retyped as Fuser.
            foreach (var supply in new List<Supply>(_device.SuppliesList))
            {
                if (supply.Type == SupplyType.Toner)
                    _device.SuppliesList.Remove(supply);

                if (supply.StatusRemain == 100)
                    supply.StatusRemain = -3;

                if (supply.Description.ToLower().Contains("drum"))
                {
                    supply.MaxCapacity = -2;
                    supply.Level = -2;
                    supply.ColorantValue = "Black";
                }

                if (supply.Description.ToLower().Contains("fuser"))
                    supply.Type = SupplyType.Fuser;
            }
            // Has to come after the loop above, or the toner it adds would be removed by the toner
            // rule.
            GetLaserUnitAndToner();
        }

        /// <summary>
        /// Calls the base loader, then sets Mono and Color to 0 on the first BrotherMonochrome
        /// counter. The break stops the loop there.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            foreach (var counter in _device.CountersList)
            {
                if (counter.Type == CounterType.BrotherMonochrome)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Adds the laser unit from the first private-MIB record with ID 137, then the black toner
        /// read from the web page. SNMP, parsing and HTTP failures all propagate to the caller.
        /// </summary>
        private void GetLaserUnitAndToner()
        {
            // If this text already contains an "ff" byte after a space or a dash, it is split as
            // is. Otherwise the .8.0 bytes are read instead.
            string str = (SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.11.0", _device)).ToString();
            try
            {
                string[] splittedString = null;
                //Workarround for some diferent responses:
                if (!str.ToLower().Contains(" ff") && !str.ToLower().Contains("-ff"))
                {
                    str = BitConverter.ToString(
                        SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _device) as byte[]
                        ).Trim();
                    // Hex 20 bytes that follow tag 01 and a length of 4, 3 or 2 become 00. The
                    // longest pattern is replaced first, so every byte in the run changes.
                    str = str.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    str = str.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    str = str.Replace("01-02-20", "01-02-00");
                }

                // Splits on dashes and falls back to spaces when no dash is present. A token that
                // is not hex makes Byte.Parse throw.
                splittedString = str.Trim().Split('-');

                //At LaserJet's new models it is possible that the string between bytes be blank (" ")
                if (splittedString.Length == 1)
                {
                    splittedString = str.Trim().Split(' ');
                }

                List<byte> byteArray = new List<byte>();
                foreach (var byteString in splittedString)
                {
                    byteArray.Add(Byte.Parse(byteString, System.Globalization.NumberStyles.HexNumber));
                }

                var InfoMaintenanceList = LoadInfoMaintenancesList(byteArray);
                foreach (InfoMaintenanceItem item in InfoMaintenanceList)
                {
                    if (item.ID == 137)
                    {
                        Supply newSupply = new Supply();
                        //LaserJet contentBytes.Length > 1
                        //Brother Engine contentBites.Length == 1
                        newSupply.ColorantValue = "NoApply";
                        newSupply.Description = "Laser Unit";
                        newSupply.Type = SupplyType.LaserUnit;
                        newSupply.MaxCapacity = -2;
                        newSupply.Level = -2;
                        newSupply.StatusRemain = GetPercentStatus(item.Content);
                        Statistic.AddSupply(_device, newSupply);
                        
                        // Stops after the first laser-unit record, so later records are never
                        // examined and no toner comes from SNMP here.
                        break;
                    }

                    
                }
            }
            catch
            {
                throw;
            }
            //Pega o Toner do script
            HttpInspector httpInspector;
            string htmlResponse = string.Empty;
            string htmlTable;
            int inicio = 0;
            int fim = 0;
            AgentSDK.Log.Debug($"{_device.Model} ({_device.IpAddressResolved}) using parser web supplies loader. Url: {_urlSupplies}");

            try
            {
                // The page is lowercased and cut from the first "black" up to the first "copies".
                // If either word is missing, or "copies" comes first, Substring throws and the
                // exception leaves this method.
                httpInspector = new HttpInspector(this._urlSupplies, _device.HttpCredential.UserName, _device.HttpCredential.Password);
                htmlResponse = httpInspector.RequestHTML();
                inicio = htmlResponse.ToLower().IndexOf("black");
                fim = htmlResponse.ToLower().IndexOf("copies");
                htmlTable = htmlResponse.ToLower().Substring(inicio, fim - inicio);
            }
            catch
            {
                throw;
            }

            // A toner supply is added only when the cut section contains "#ffffff". The slice
            // passed to GetTonerLevel runs from the first "left" to the next "bgcolor" after it,
            // and missing markers make Substring throw.
            if (htmlTable.ToLower().IndexOf("#ffffff") > -1)
            {
                inicio = htmlTable.ToLower().IndexOf("left");
                fim = htmlTable.ToLower().IndexOf("bgcolor", inicio);
                int statusRemain = GetTonerLevel(htmlTable.Substring(inicio, fim - inicio));

                Supply newSupply = new Supply(SupplyType.Toner);

                newSupply.StatusRemain = statusRemain;
                newSupply.Level = -2;
                newSupply.Description = "Toner";
                newSupply.ColorantValue = "Black";
                newSupply.MaxCapacity = -2;

                Statistic.AddSupply(_device, newSupply);
            }
        }

        /// <summary>
        /// Treats 1 to 4 content bytes as a big-endian number, divides it by 1000 and rounds with
        /// Convert.ToInt32. Example: 00-00-27-10 is 10000, which gives 10. A value above 100
        /// returns -2, and any other content length gives 0.
        /// </summary>
        private static int GetPercentStatus(byte[] content)
        {
            double tempResult = 0;
            if (content.Length == 4)
            {
                tempResult = Convert.ToDouble(content[0]) * System.Math.Pow(256, 3);
                tempResult += Convert.ToDouble(content[1]) * System.Math.Pow(256, 2);
                tempResult += Convert.ToDouble(content[2]) * System.Math.Pow(256, 1);
                tempResult += Convert.ToDouble(content[3]) * System.Math.Pow(256, 0);
            }
            else if (content.Length == 3)
            {
                tempResult = Convert.ToDouble(content[0]) * System.Math.Pow(256, 2);
                tempResult += Convert.ToDouble(content[1]) * System.Math.Pow(256, 1);
                tempResult += Convert.ToDouble(content[2]) * System.Math.Pow(256, 0);
            }
            else if (content.Length == 2)
            {
                tempResult = Convert.ToDouble(content[0]) * System.Math.Pow(256, 1);
                tempResult += Convert.ToDouble(content[1]) * System.Math.Pow(256, 0);
            }
            else if (content.Length == 1)
            {
                tempResult = Convert.ToDouble(content[0]) * System.Math.Pow(256, 0);
            }

            tempResult = Convert.ToInt32(tempResult / 1000);
            if ((tempResult > -1) && (tempResult <= 100))
            {
                return Convert.ToInt32(tempResult);
            }

            return -2;
        }

        /// <summary>
        /// Reads records laid out as ID, tag, length and content until an ID of 0xFF or the end of
        /// the list. i += Length + 2, together with the loop's i++, moves past a whole record.
        /// Example: 89-01-01-32-FF gives one item with ID 137 and content 32, then the FF ends the
        /// walk. A length that runs past the end makes GetRange throw.
        /// </summary>
        private static List<InfoMaintenanceItem> LoadInfoMaintenancesList(List<byte> infoMaintenanceByteList)
        {
            var infoMaintenanceList = new List<InfoMaintenanceItem>();

            for (int i = 0; i < infoMaintenanceByteList.Count; i++)
            {
                if (infoMaintenanceByteList[i] == 0xff)
                {
                    break;
                }

                InfoMaintenanceItem item = new InfoMaintenanceItem();

                item.ID = infoMaintenanceByteList[i];
                item.Tag = infoMaintenanceByteList[i + 1];
                item.Length = infoMaintenanceByteList[i + 2];
                item.Content = infoMaintenanceByteList.GetRange(i + 3, (int)item.Length).ToArray();

                infoMaintenanceList.Add(item);

                i += item.Length + 2;
            }

            return infoMaintenanceList;
        }

        /// <summary>
        /// Counts the '0' characters in the slice and returns ten for each one. A slice containing
        /// three zeros returns 30. The result is not limited to the range 0 to 100.
        /// </summary>
        private static int GetTonerLevel(string html)
        {
            int NoSupply = 0;
            int emptySlots = 0;

            string strStatus = html;
            for (int i = 0; i < strStatus.Length; i++)
            {
                if (strStatus[i] != '0')
                    emptySlots++;
                else
                    NoSupply++;
            }
            return NoSupply * 10;
        }
    }
}

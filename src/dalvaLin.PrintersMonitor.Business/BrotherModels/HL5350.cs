/*
 * Collects firmware, supply and counter data for one printer over SNMP, adding model-specific
 * fixes on top of the inherited Brother loaders. The constructor stores the device, and every
 * later call reads and writes it. LoadSuppliesList runs the base loader and then the HL5340D
 * loader against the same device, keeps only the base loader's drums, and adjusts the other
 * entries. It then calls GetLaserUnitAndToner, which parses a private-MIB byte string of ID, tag,
 * length and content records into InfoMaintenanceItem objects and adds a laser unit and a toner
 * from them. Firmware and counters are read on their own, apart from the supplies.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HL5350 : BrotherStatistics
    {
        /// <summary>
        /// Only stores the device and logs. _device has to be set here because every override below
        /// reads it.
        /// </summary>
        public HL5350(PrinterDevice printerDevice)
            : base()
        {
            _device = printerDevice;

            AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        /// <summary>
        /// Reads four private-MIB firmware values (indexes 4, 6, 5 and 7), decodes each with
        /// HexToString and trims it with FirmwareFormat. It joins them in index order 4, 5, 6, 7,
        /// with a space inside each pair and a ¬ between the pairs. An exception from any read or
        /// decode returns an empty string rather than a partial result.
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
        /// Returns the text that starts two characters after the first '=', with double quotes
        /// turned into spaces and the ends trimmed. For x = "1.05" the '=' is at index 2, so the
        /// slice starts at 4 and gives 1.05. With no '=' the slice starts at index 1. A null input,
        /// or a start past the end, throws and returns an empty string.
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
            ///It reads MIB over .1.3.6.1.2.1.43.  In the HL5350 case is better to read
            ///from  .1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0 
            base.LoadSuppliesList();

            // Keeps only the drum entries from the base loader. These are saved before the HL5340D
            // loader runs and are added back after its own drums are dropped.
            _device.SuppliesList.RemoveAll(delegate (Supply supply) { return !supply.Description.ToLower().Contains("drum"); });

            //Keeps an old save distinct, because next step has bad result
            var keepsOldSave = _device.SuppliesList;
            //Initial fake supplies

            AgentSDK.Log.Debug($"{_device.Model} using HL5340D's supplies loader");
            // The HL5340D loader is given the same _device. Its drum entries are removed right
            // after, so the drums kept above are the ones that remain.
            HL5340D fakeModel = new HL5340D(_device);
            fakeModel.LoadSuppliesList();

            //Removes fakeModel's Drums values
            _device.SuppliesList.RemoveAll(delegate (Supply supply) { return supply.Description.ToLower().Contains("drum"); });

            //Return to save initial values for drums
            _device.SuppliesList.AddRange(keepsOldSave);

            // Loops over a copy so that entries can be removed from the device list inside the
            // loop. Toner entries are dropped because GetLaserUnitAndToner adds the toner
            // afterwards. A StatusRemain of 100 becomes -3, drums get -2 for MaxCapacity and
            // Level, and any description containing "fuser" is retyped as Fuser.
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
                }

                if (supply.Description.ToLower().Contains("fuser"))
                    supply.Type = SupplyType.Fuser;
            }
            // Runs after the filtering loop, so the toner it adds is not removed by the toner rule
            // above.
            GetLaserUnitAndToner();
        }

        /// <summary>
        /// Gets the maintenance record bytes and adds, through Statistic.AddSupply, a Laser Unit
        /// for record ID 137 and a black Toner for record ID 134. Any exception, including a failed
        /// hex parse, propagates to the caller of LoadSuppliesList.
        /// </summary>
        private void GetLaserUnitAndToner()
        {
            // The text of the .11.0 response is used as is only when it already contains an "ff"
            // byte after a space or a dash.
            string str = (SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.11.0", _device)).ToString();
            try
            {
                string[] splittedString = null;
                //Workarround for some diferent responses:
                if (!str.ToLower().Contains(" ff") && !str.ToLower().Contains("-ff"))
                {
                    // Otherwise the .8.0 value is fetched as a byte array, and BitConverter turns
                    // it into dash-separated uppercase hex.
                    str = BitConverter.ToString(
                        SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _device) as byte[]
                        ).Trim();
                    // In records with tag 01 and length 4, 3 or 2, hex 20 bytes right after the
                    // length are rewritten as 00. The longest pattern goes first, so
                    // "01-04-20-20-20" becomes "01-04-00-00-00" instead of only its first byte
                    // being changed by a shorter pattern.
                    str = str.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    str = str.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    str = str.Replace("01-02-20", "01-02-00");
                }

                // Splits on dashes. If there is no dash, the whole text is a single element, so it
                // splits on spaces instead. Every token must be a hex byte, or Byte.Parse throws.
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

                // Records are matched by ID. 137 (0x89) becomes the laser unit through
                // GetPercentStatus. 134 (0x86) becomes the toner, using its fourth content byte,
                // which requires at least four content bytes.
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
                    }

                    if (item.ID == 134)
                    {
                        //LaserJet contentBytes.Length > 1
                        //Brother Engine contentBites.Length == 1
                        Supply S = new Supply(SupplyType.Toner);
                        S.ColorantValue = "Black";
                        S.Description = "Toner";
                        S.MaxCapacity = -2;
                        S.Level = -2;
                        S.StatusRemain = item.Content[3];
                        Statistic.AddSupply(_device, S);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reads content of 1 to 4 bytes as a big-endian integer, divides it by 1000 and rounds
        /// with Convert.ToInt32, which rounds ties to even. Example: 00-00-0F-A0 is 4000, which
        /// gives 4, and 00-01-E2-40 is 123456, which gives 123 and so returns -2. Any other content
        /// length gives 0.
        /// </summary>
        private int GetPercentStatus(byte[] content)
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
        /// Walks the bytes as consecutive records of ID, tag, length and then that many content
        /// bytes, stopping at an ID byte of 0xFF or at the end. After i += Length + 2, the loop's
        /// own i++ lands on the next record's ID. Example: 89-01-04-00-00-0F-A0-FF gives one item
        /// with ID 137, tag 1 and content 00-00-0F-A0; i then reaches 7 and the FF ends the walk. A
        /// length that runs past the data makes GetRange throw.
        /// </summary>
        private List<InfoMaintenanceItem> LoadInfoMaintenancesList(List<byte> infoMaintenanceByteList)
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
        /// Runs the base counter loader, then sets Mono and Color to 0 on the first
        /// BrotherMonochrome counter only. The break ends the enumeration right there.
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
    }
}

/*
 * Corrects one printer model's data after the shared base code has run. The capability flags are
 * fixed, toner and drum capacities are read again from fixed rows of the supply table, and part
 * numbers for a cartridge and a maintenance kit come from specific description rows.
 * LoadSuppliesList relies on base.LoadSuppliesList having filled the list and set ColorantValue,
 * which the toner checks compare against. Counters come from the shared engine, and the firmware
 * reading is cut from the system description.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using System;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxVersalinkC600 : XeroxStatistics
    {
        public XeroxVersalinkC600(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($@"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                var firmware = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString();
                // Takes 19 characters starting at the first comma and then drops commas, so at
                // most 18 characters remain; a description that is too short or has no comma
                // throws and yields an empty string.
                return firmware.Substring(firmware.IndexOf(","), 19).Replace(",", "");
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The flags are fixed: colour and duplex on, copier, fax and scan off.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override void LoadSuppliesList()
        {
            // Must run first, since the loop below only corrects entries the base produced.
            base.LoadSuppliesList();
            // By Default, C600 Monitor values are -2 or -3
            foreach (Supply item in printerDevice.SuppliesList)
            {
                // Toners are matched by the ColorantValue the base set and read their capacity
                // from rows 1 to 4 in the order black, yellow, magenta, cyan.
                if ((item.Type == SupplyType.TonerCartridge) && (item.ColorantValue.ToLower() == "black"))
                {
                    item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                }
                if ((item.Type == SupplyType.TonerCartridge) && (item.ColorantValue.ToLower() == "yellow"))
                {
                    item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
                }
                if ((item.Type == SupplyType.TonerCartridge) && (item.ColorantValue.ToLower() == "magenta"))
                {
                    item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
                }
                if ((item.Type == SupplyType.TonerCartridge) && (item.ColorantValue.ToLower() == "cyan"))
                {
                    item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
                }

                // Corrige cartucho 
                if (item.Description.ToLower().Contains("cartucho") & (item.Type == SupplyType.InkCartridge))
                {
                    // The part number comes from description row 5 rather than the cartridge's own
                    // text, and the fixed -2 and -3 replace whatever capacity and status the base
                    // computed.
                    item.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.5");//PN valores abaixo estão fora do padrão sendo necesssário utilizar a oid principal
                    item.MaxCapacity = -2;
                    item.StatusRemain = -3;
                }

                // Drums are matched by colour words in the description, read their capacity from
                // rows 6 to 9, and get ColorantValue set here.
                if ((item.Type == SupplyType.DrumCartridge) && (item.Description.ToLower().Contains("preto")))
                {
                    item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", printerDevice);
                    item.ColorantValue = "Black";
                }
                if ((item.Type == SupplyType.DrumCartridge) && (item.Description.ToLower().Contains("amarelo")))
                {
                    item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", printerDevice);
                    item.ColorantValue = "Yellow";
                }
                if ((item.Type == SupplyType.DrumCartridge) && (item.Description.ToLower().Contains("magenta")))
                {
                    item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", printerDevice);
                    item.ColorantValue = "Magenta";
                }
                if ((item.Type == SupplyType.DrumCartridge) && (item.Description.ToLower().Contains("ciano")))
                {
                    item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", printerDevice);
                    item.ColorantValue = "Cyan";
                }

                // Corrige tipo do suprimento de alimentação de papel  
                // Garante que o suprimento vai retaro do total de páginas
                if (item.Description.ToLower().Contains("rolo do alimentador"))
                {
                    item.Type = SupplyType.FuserContaminationManagementSpongeRoller;
                }
                // A maintenance-kit description retypes the supply and takes its part number from
                // description row 39.
                if (item.Description.ToLower().Contains("kit de manu"))
                {
                    item.Type = SupplyType.OPCKit;
                    item.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.39");
                }   
            }
        }

        public override void LoadCountersList()
        {
            var temp = new XeroxVersaLinkEngine(printerDevice);
            temp.LoadCountersList();
        }

        private string GetPartNumber(string oid)
        {
            try
            {
                string description = SnmpHelper.GetResponse(oid, printerDevice).ToString();
                // Takes the text from the first "PN" and drops three characters, e.g. "Kit PN
                // 115R00138" gives "115R00138". Without "PN" the start index is -1, Substring
                // throws and the result is empty.
                int startIndex = description.IndexOf("PN");
                int length = description.Length - startIndex;
                return description.Substring(startIndex, length).Remove(0, 3);// Remove o caracteres "PN "
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}

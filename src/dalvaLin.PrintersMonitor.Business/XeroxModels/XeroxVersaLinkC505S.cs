/*
 * Adjusts the supply list and counters that the shared base and engine code build for one printer
 * model. LoadSuppliesList lets the base class build the list. It then matches toner and drum
 * descriptions against colour words in several languages, setting part numbers and capacities from
 * fixed rows of the supply table, and retypes trays and kits. LoadCountersList fills the counters
 * through the engine and then drops a scan counter. The firmware reading is parsed from the system
 * description.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using System;
using System.Linq;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxVersaLinkC505S : XeroxStatistics
    {
        /// <summary>
        /// Stores the device used by every override; nothing is read from the printer here.
        /// </summary>
        public XeroxVersaLinkC505S(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($@"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Takes the second semicolon-separated field of the system description and
                // replaces each ", " with "¬"; a missing field or a failed read returns an empty
                // string.
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString().Split(';')[1].Trim().Replace(", ", "¬");
            }
            catch 
            {
                return string.Empty;
            }
        }
        public override void LoadSuppliesList()
        {
            // Must run first, since everything below only rewrites entries the base class has put
            // into printerDevice.SuppliesList.
            base.LoadSuppliesList();
            foreach (var item in printerDevice.SuppliesList.ToList())
            {
                if (item.Type == SupplyType.TonerCartridge)
                {
                    // The colour checks are separate ifs, not else-ifs, so a description matching
                    // words of two colours ends with the values of the later check. Toners read
                    // their capacity from rows 1 to 4 in the order black, yellow, magenta, cyan,
                    // not from their own row index.
                    if (item.Description.ToLower().Contains("black") || item.Description.ToLower().Contains("preto") || item.Description.ToLower().Contains("negro") || item.Description.ToLower().Contains("sort") || item.Description.ToLower().Contains("czarny") || item.Description.ToLower().Contains("svart") || item.Description.ToLower().Contains("nero") || item.Description.ToLower().Contains("noir") || item.Description.ToLower().Contains("negre"))
                    {
                        item.PartNumber = GetPartnumberFromDescription(item.Description);
                        item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                    }
                    if (item.Description.ToLower().Contains("yellow") || item.Description.ToLower().Contains("amarelo") || item.Description.ToLower().Contains("amarillo") || item.Description.ToLower().Contains("gul") || item.Description.ToLower().Contains("żółty") || item.Description.ToLower().Contains("giallo") || item.Description.ToLower().Contains("jaune") || item.Description.ToLower().Contains("groc"))
                    {
                        item.PartNumber = GetPartnumberFromDescription(item.Description);
                        item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
                    }
                    if (item.Description.ToLower().Contains("magenta"))
                    {
                        item.PartNumber = GetPartnumberFromDescription(item.Description);
                        item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
                    }
                    if (item.Description.ToLower().Contains("cyan") || item.Description.ToLower().Contains("ciano") || item.Description.ToLower().Contains("cians") || item.Description.ToLower().Contains("cyjan"))
                    {
                        item.PartNumber = GetPartnumberFromDescription(item.Description);
                        item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
                    }
                }
                // Drums also get ColorantValue set from the matched colour word.
                if (item.Type == SupplyType.DrumCartridge)
                {
                    if (item.Description.ToLower().Contains("black") || item.Description.ToLower().Contains("preto") || item.Description.ToLower().Contains("negro") || item.Description.ToLower().Contains("sort") || item.Description.ToLower().Contains("czarny") || item.Description.ToLower().Contains("svart") || item.Description.ToLower().Contains("nero") || item.Description.ToLower().Contains("noir") || item.Description.ToLower().Contains("negre"))
                    {
                        item.PartNumber = GetPartnumberFromDescription(item.Description);
                        // Drums read their capacity from rows 6 to 9, in the same colour order as the toners.
                        item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", printerDevice);
                        item.ColorantValue = "Black";
                    }
                    if (item.Description.ToLower().Contains("yellow") || item.Description.ToLower().Contains("amarelo") || item.Description.ToLower().Contains("amarillo") || item.Description.ToLower().Contains("gul") || item.Description.ToLower().Contains("żółty") || item.Description.ToLower().Contains("giallo") || item.Description.ToLower().Contains("jaune") || item.Description.ToLower().Contains("groc"))
                    {
                        item.PartNumber = GetPartnumberFromDescription(item.Description);
                        item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", printerDevice);
                        item.ColorantValue = "Yellow";
                    }
                    if (item.Description.ToLower().Contains("magenta"))
                    {
                        item.PartNumber = GetPartnumberFromDescription(item.Description);
                        item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", printerDevice);
                        item.ColorantValue = "Magenta";
                    }
                    if (item.Description.ToLower().Contains("cyan") || item.Description.ToLower().Contains("ciano") || item.Description.ToLower().Contains("cians") || item.Description.ToLower().Contains("cyjan"))
                    {
                        item.PartNumber = GetPartnumberFromDescription(item.Description);
                        item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", printerDevice);
                        item.ColorantValue = "Cyan";
                    }
                }
                // Tray-1 wording in any of the listed languages retypes the supply; the kit check
                // runs after it, so a description with both ends up as an OPC kit.
                if ((item.Description.ToLower().Contains("tray 1")) || (item.Description.ToLower().Contains("bandeja 1")) || (item.Description.ToLower().Contains("taca 1")) || (item.Description.ToLower().Contains("skuff 1")) || (item.Description.ToLower().Contains("bakke 1")) || (item.Description.ToLower().Contains("safata 1")) || (item.Description.ToLower().Contains("bac 1")) || (item.Description.ToLower().Contains("vassoio 1")))
                {
                    item.Type = SupplyType.FuserContaminationManagementSpongeRoller;
                }
                if(item.Description.ToLower().Contains("kit"))
                {
                    item.Type = SupplyType.OPCKit;
                }
                
            }
        }
        public override void LoadCountersList()
        {
            var temp = new XeroxVersaLinkEngine(printerDevice);
            temp.LoadCountersList();
            // Walks a copy so the list can be changed inside the loop; only the first Scans
            // counter is removed, because the method returns right after.
            foreach (var item in printerDevice.CountersList.ToList ())
            {
                if ( item.Type == CounterType.Scans )
                {
                    printerDevice.CountersList.Remove( item );
                    return;
                }
            }
        }

        /// <summary>
        /// Keeps everything from the first digit 1 onward, trimmed and with closing parentheses
        /// removed, e.g. "Black Toner (106R03480)" gives "106R03480". With no 1, the index is -1,
        /// Remove throws and the result is empty.
        /// </summary>
        private string GetPartnumberFromDescription( string description )
        {
            try
            {
                int startCharacterIndex = description.IndexOf("1");
                return description.Remove(0, startCharacterIndex).Trim().Replace(")","");
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}

/*
 * Reads a Xerox WorkCentre 5955 through the shared Xerox reader and then patches what it produced.
 * After the base fills the device's supplies, each supply picked out by type or by description
 * text gets its description, part number and serial number parsed from a printer-MIB description
 * value read over SNMP. After the base fills the counters, clear-counter entries are zeroed. Both
 * overrides run the base method first and then edit the lists it left on the device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre5955 : XeroxStatistics
    {
        public XeroxWorkCentre5955(PrinterDevice printerDevice)
        {
            // The overrides below read and edit the lists held on this device, so it must be set
            // before any Load method runs.
            this.printerDevice = printerDevice;
            Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // The checks are separate ifs, not else-ifs, so one supply can match several; each
            // later match overwrites what an earlier one parsed.
            foreach (Supply supply in base.printerDevice.SuppliesList)
            {
                //Para pegar o serial e o part number do toner preto 
                if (supply.Type == SupplyType.TonerCartridge)
                {
                    // The row is fixed at entry 1 rather than taken from the supply's position, so
                    // every toner-type supply receives the same response.
                    string response = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
                    LoadSupplyProperties(supply, response);
                }

                //Para pegar o serial e o part number da unidade de imagem preto 

                if (supply.Type == SupplyType.MaintenanceKit)

                {
                    string response = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", this.printerDevice).ToString();
                    LoadSupplyProperties(supply, response);
                }

                // LoadSupplyProperties replaces Description, so if a branch above ran, this test
                // sees the newly read text rather than the base's.
                if (supply.Description.ToLower().Contains("print"))
                {
                    string response = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.printerDevice).ToString();
                    LoadSupplyProperties(supply, response);
                    // The type is changed after the type checks for this supply, so it only
                    // affects later consumers of the list.
                    supply.Type = SupplyType.DrumCartridge; //Ajustando o tipo, para que carregue corretamente
                }

                if (supply.Description.ToLower().Contains("transfer"))
                {
                    string response = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", this.printerDevice).ToString();
                    LoadSupplyProperties(supply, response);
                    supply.Type = SupplyType.TransferUnit; //Ajustando o tipo, para que carregue corretamente
                }
            }


        }

        /// <summary>
        /// Splits on commas. Text before the first comma becomes the description. If the rest holds
        /// a semicolon, the part before it loses "PN" and the part after loses "SN". For example,
        /// "Toner, PN 123; SN ABC" gives part number "123" and serial "ABC". Without a semicolon,
        /// the last space-separated word is the part number, so " Drum 456" gives "456", and the
        /// serial keeps the base's value.
        /// </summary>
        private void LoadSupplyProperties(Supply supply, string str)
        {
            try
            {
                string[] temp = str.Split(',');
                supply.Description = temp[0];
                if (temp[1].Contains(";"))
                {
                    supply.PartNumber = temp[1].Split(';')[0].Replace("PN", string.Empty).Trim();
                    supply.SerialNumber = temp[1].Split(';')[1].Replace("SN", string.Empty).Trim();
                }
                else
                {
                    var tempPN = temp[1].Split(' ');
                    supply.PartNumber = tempPN[tempPN.Length - 1];
                }

                // A literal "unknown" in any case becomes empty for either field.
                if (supply.SerialNumber.ToLower().Equals("unknown"))
                {
                    supply.SerialNumber = string.Empty;
                }
                if (supply.PartNumber.ToLower().Equals("unknown"))
                {
                    supply.PartNumber = string.Empty;
                }
            }
            catch
            {
                // Any failure, such as a response with no comma or a null serial, clears only the
                // serial; a description assigned before the failure stays.
                supply.SerialNumber = string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (Counter counter in base.printerDevice.CountersList)
            {
                // Mono and colour are forced to zero on clear-counter entries; Total is left as
                // the base set it.
                if (counter.Type == CounterType.ClearCounters)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }
    }
}

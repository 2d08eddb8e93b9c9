/*
 * Collects model-specific data for one printer. It sets fixed capability flags, reads the serial
 * number and firmware over SNMP, builds four toner supplies from SNMP descriptions and levels, and
 * adds page counters. The JSON helper created in the constructor is used only in the supply step,
 * where serial numbers from a JSON supplies document are copied onto the printer's supplies by
 * colour. SNMP failures in the serial and firmware getters return an empty string, but the SNMP
 * reads in the supply and counter methods are not caught, so their failures reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser.JsonObjects;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using Newtonsoft.Json;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetProMFP4303 : HPStatistics
    {
        /// <summary>
        /// Built once per instance from the printer; LoadSuppliesList asks it for the JSON supplies
        /// text.
        /// </summary>
        private readonly HPJsonHelper _hpJsonHelper;

        public HPColorLaserJetProMFP4303(PrinterDevice printerDevice) : base()
        {
            this.Printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.Printer.Manufacturer}, {this.Printer.Model}, {this.Printer.IpAddressResolved}");
            _hpJsonHelper = new HPJsonHelper(this.Printer);
        }
        
        /// <summary>
        /// These capability flags are set to true unconditionally; nothing is queried from the
        /// device.
        /// </summary>
        public override void GetIsCopier()
        {
            this.Printer.IsCopier = true;
        }
        public override void GetIsFax()
        {
            this.Printer.IsFax = true;
        }
        public override void GetIsColor()
        {
            this.Printer.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            this.Printer.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            this.Printer.IsScan = true;
        }

        public override string GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", Printer).ToString();
            }
            catch
            {
                // Any SNMP failure, including a null response hitting ToString, gives an empty
                // serial number instead of an exception.
                return string.Empty;
            }

        }

        public override string GetFirmwareVersion()
        {
            try
            {
                var FW = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.1.1.7.0", Printer);
                // The response is lowercased so the "fw:" key is found regardless of case. The
                // version is the text between "fw:" and the next semicolon, e.g.
                // "mdl:x;fw:2403;sn:y" gives "2403".
                var fwdataString = FW.ToString().ToLower();
                int i = fwdataString.IndexOf("fw:") + 3;
                int j = fwdataString.IndexOf(";", i);
                var firmware = fwdataString.Substring(i,(j-i));
                return firmware;
            }
            catch
            {
                // If no semicolon follows the key, j is -1, Substring gets a negative length and
                // throws, so the caller gets an empty string.
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The four toners are read the same way from SNMP indexes 1 to 4. Each gets a fixed
            // colorant name, and the JSON matching below relies on those names.
            var bk = new Supply(SupplyType.Toner);
            string descr = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1",
                this.Printer).ToString();

            // Keeps everything up to and including the last space, dropping the final word. For
            // example, "Black Cartridge X123" becomes "Black Cartridge ", and a description with
            // no space becomes empty. The full text still goes to GetPartNumberFromDescription.
            bk.Description = descr.Remove(descr.LastIndexOf(' ') + 1);
            bk.PartNumber = GetPartNumberFromDescription(descr).Trim();
            bk.ColorantValue = "Black";
            // The same SNMP reading is stored as both the level and the remaining status.
            bk.Level = bk.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", this.Printer);
            bk.MaxCapacity = -2;
            Statistic.AddSupply(this.Printer, bk);

            var cyan = new Supply(SupplyType.Toner);
            descr = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2",
                this.Printer).ToString();

            cyan.Description = descr.Remove(descr.LastIndexOf(' ') + 1);
            cyan.PartNumber = GetPartNumberFromDescription(descr).Trim();
            cyan.ColorantValue = "Cyan";
            cyan.Level = cyan.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2",
                this.Printer);

            cyan.MaxCapacity = -2;
            Statistic.AddSupply(this.Printer, cyan);

            var magenta = new Supply(SupplyType.Toner);
            descr = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3",
                this.Printer).ToString();

            magenta.Description = descr.Remove(descr.LastIndexOf(' ') + 1);
            magenta.PartNumber = GetPartNumberFromDescription(descr).Trim();
            magenta.ColorantValue = "Magenta";
            magenta.Level = magenta.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3",
                this.Printer);

            magenta.MaxCapacity = -2;
            Statistic.AddSupply(this.Printer, magenta);

            var yellow = new Supply(SupplyType.Toner);
            descr = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4",
                this.Printer).ToString();

            yellow.Description = descr.Remove(descr.LastIndexOf(' ') + 1);
            yellow.PartNumber = GetPartNumberFromDescription(descr).Trim();
            yellow.ColorantValue = "Yellow";
            yellow.Level = yellow.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4",
                this.Printer);

            yellow.MaxCapacity = -2;
            Statistic.AddSupply(this.Printer, yellow);


            //Get Serial Numbers from Public Page
            try
            {
                
                // A failure fetching or parsing the JSON, or a null supplies list, is caught below
                // and only logged. The toners already added keep their SNMP data, without serial
                // numbers.
                var suply = JsonConvert.DeserializeObject<SuppliesPublic>(this._hpJsonHelper.GetSuppliesPublic());
                foreach (var item in suply.SuppliesList)
                {

                    // Every JSON entry is compared with every printer supply. A colour code of k,
                    // c, m or y, in any case, matches the supply whose ColorantValue is Black,
                    // Cyan, Magenta or Yellow. A null colour code matches nothing, and if several
                    // entries share a code, the last one's serial wins.
                    foreach (var supply in this.Printer.SuppliesList)
                    {
                        if (item.SupplyColorCode?.ToLower() == "k" && supply.ColorantValue.ToLower() == "black")
                        {
                            supply.SerialNumber = item.SerialNumber;
                        }
                        else if (item.SupplyColorCode?.ToLower() == "c" && supply.ColorantValue.ToLower() == "cyan")
                        {
                            supply.SerialNumber = item.SerialNumber;
                        }
                        else if (item.SupplyColorCode?.ToLower() == "m" && supply.ColorantValue.ToLower() == "magenta")
                        {
                            supply.SerialNumber = item.SerialNumber;
                        }
                        else if (item.SupplyColorCode?.ToLower() == "y" && supply.ColorantValue.ToLower() == "yellow")
                        {
                            supply.SerialNumber = item.SerialNumber;
                        }
                    }
                }


            }
            catch(Exception ex)
            {
                AgentSDK.Log.Error("An error occurred while trying to get supplies from printer's json.");
                AgentSDK.Log.Debug($"Exception: {ex}");
            }
        }

        public override void LoadCountersList()
        {
            var fullCounter = new Counter(CounterType.IMPRINTED_IMPRESSIONS);
            fullCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.Printer);
            Statistic.AddCounter(this.Printer, fullCounter);
            
            // After the total impressions counter, the Dune engine adds its own counters for the
            // same printer.
            new Engines.DuneEngine(Printer).LoadCountersList();

        }



    }
}

/*
 * Adjusts the base reading for one model. Firmware comes from a single SNMP OID, and counters add
 * LexmarkScan results to the base counters. Supplies loaded by the base class each get a serial
 * number, plus a type and a colorant chosen from description keywords in several languages. Serial
 * numbers are paired with supplies by position, so the base list order must follow the device's
 * supply index.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkXC6152 : LexmarkStatistics
    {
        public LexmarkXC6152(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($@"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Any failure, including in the SNMP call, yields an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.1.1.1.0", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The base class must fill SuppliesList first; the loop below only edits existing
            // entries and adds none.
            base.LoadSuppliesList();

            // reportIndex starts at 1 and rises once per supply, so the n-th supply in the list
            // gets the serial read at index n.
            int reportIndex = 1;
            string tempOid = ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.";

            foreach (Supply item in printerDevice.SuppliesList)
            {
                item.SerialNumber = SnmpHelper.GetResponse(tempOid + reportIndex++, printerDevice).ToString();

                //Translate supplies
                if (item.Description.ToLower().Contains("developer") ||
                    item.Description.ToLower().Contains("desenvolvedor") ||
                    item.Description.ToLower().Contains("desarrollador") ||
                    item.Description.ToLower().Contains("développeur") ||
                    item.Description.ToLower().Contains("desenvolupador") ||
                    item.Description.ToLower().Contains("sviluppatore") ||
                    item.Description.ToLower().Contains("udvikler") ||
                    item.Description.ToLower().Contains("utvikler") ||
                    item.Description.ToLower().Contains("deweloper"))
                {
                    // The word for developer in any of several languages marks a development unit,
                    // and only those items get a colorant from the color words below.
                    item.Type = SupplyType.DevelopmentUnit;

                    // The color checks run in order, and each one may overwrite ColorantValue, so
                    // a description matching both black and yellow ends as Yellow.
                    if (item.Description.ToLower().Contains("noir") ||
                        item.Description.ToLower().Contains("black") ||
                        item.Description.ToLower().Contains("negro") ||
                        item.Description.ToLower().Contains("zwarte") ||
                        item.Description.ToLower().Contains("czarny") ||
                        item.Description.ToLower().Contains("negre") ||
                        item.Description.ToLower().Contains("nero") ||
                        item.Description.ToLower().Contains("dubh") ||
                        item.Description.ToLower().Contains("preto"))
                    {
                        item.ColorantValue = "Black";
                    }

                    if (item.Description.ToLower().Contains("cyan") ||
                        item.Description.ToLower().Contains("cyaan") ||
                        item.Description.ToLower().Contains("cian") ||
                        item.Description.ToLower().Contains("cyjan") ||
                        item.Description.ToLower().Contains("ciano"))
                    {
                        item.ColorantValue = "Cyan";
                    }

                    if (item.Description.ToLower().Contains("magenta"))
                    {
                        item.ColorantValue = "Magenta";
                    }

                    if (item.Description.ToLower().Contains("jaune") ||
                        item.Description.ToLower().Contains("yellow") ||
                        item.Description.ToLower().Contains("gele") ||
                        item.Description.ToLower().Contains("groc") ||
                        item.Description.ToLower().Contains("giallo") ||
                        item.Description.ToLower().Contains("buí") ||
                        item.Description.ToLower().Contains("amarillo") ||
                        item.Description.ToLower().Contains("amarelo"))
                    {
                        item.ColorantValue = "Yellow";
                    }
                }

                // These checks run after the developer check, so a match on ADF kit or transfer
                // module replaces a DevelopmentUnit type. Transfer module is checked last, so it
                // wins over both.
                if (item.Description.ToLower().Contains("adf kit"))
                {
                    item.Type = SupplyType.AdfFeedRollers;
                }
                if (item.Description.ToLower().Contains("transfer module"))
                {
                    item.Type = SupplyType.TransferUnit;
                }
            }


        }

        /// <summary>
        /// Base counters are loaded first, then LexmarkScan adds scan counters.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            new LexmarkScan(printerDevice).LoadCountersList();
        }
    }
}

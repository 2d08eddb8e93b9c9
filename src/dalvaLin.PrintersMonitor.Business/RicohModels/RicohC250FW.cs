/*
 * Refines the base Ricoh supply list for this model by reading each toner's remaining level from a
 * vendor SNMP object and writing it to both StatusRemain and Level. Black, cyan and yellow toners
 * are recognised by colour words in several languages inside the description, and magenta by its
 * colorant value. Firmware comes from a single SNMP string, and is empty when the query fails.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohC250FW : RicohStatistics
    {
        public RicohC250FW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper
                    .GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", this.printerDevice)
                    .ToString();
            }
            catch
            {
                // Any exception from the query or the conversion returns an empty string instead
                // of propagating.
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // ToList iterates a separate list, but the Supply objects in it are the ones stored on
            // the device, so the assignments below update them.
            foreach (var item in this.printerDevice.SuppliesList.ToList())
            {
                if (item.Type == SupplyType.Toner)
                {
                    // Descriptions are lowercased before matching, so any capitalisation counts.
                    // The checks are not exclusive: if a description matches several groups, the
                    // last assignment in the order black, cyan, magenta, yellow wins.
                    if (item.Description.ToLower().Contains("noir") || item.Description.ToLower().Contains("black")
                        || item.Description.ToLower().Contains("negro") || item.Description.ToLower().Contains("zwarte")
                        || item.Description.ToLower().Contains("czarny") || item.Description.ToLower().Contains("negre")
                        || item.Description.ToLower().Contains("nero") || item.Description.ToLower().Contains("dubh")
                        || item.Description.ToLower().Contains("preto"))
                    {
                        // Black reads the object ending in 5.4, cyan 5.1, magenta 5.2 and yellow
                        // 5.3.
                        item.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4", this.printerDevice);
                        item.Level = item.StatusRemain;
                    }

                    if (item.Description.ToLower().Contains("cyan") || item.Description.ToLower().Contains("cyaan")
                        || item.Description.ToLower().Contains("cian") || item.Description.ToLower().Contains("cyjan")
                        || item.Description.ToLower().Contains("ciano"))
                    {
                        item.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", this.printerDevice);
                        item.Level = item.StatusRemain;
                    }

                    // Magenta is the only colour matched on ColorantValue rather than the
                    // description, and the match ignores case.
                    if (item.ColorantValue.ToLower() == "magenta")
                    {
                        item.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2", this.printerDevice);
                        item.Level = item.StatusRemain;
                    }

                    if (item.Description.ToLower().Contains("jaune") || item.Description.ToLower().Contains("yellow")
                        || item.Description.ToLower().Contains("gele") || item.Description.ToLower().Contains("groc")
                        || item.Description.ToLower().Contains("giallo") || item.Description.ToLower().Contains("buí")
                        || item.Description.ToLower().Contains("amarillo") || item.Description.ToLower().Contains("amarelo"))
                    {
                        item.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3", this.printerDevice);
                        item.Level = item.StatusRemain;
                    }
                }
            }
        }
    }
}

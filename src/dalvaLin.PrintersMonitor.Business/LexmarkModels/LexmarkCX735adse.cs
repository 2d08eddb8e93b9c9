/*
 * Adjusts the generic Lexmark statistics reading for one multifunction model. Capability flags are
 * fixed rather than detected, and the firmware string is assembled from twelve SNMP name/code
 * pairs. Supplies produced by the base reading are retyped, or given serial numbers read from
 * model-specific OIDs. LoadSuppliesList and LoadCountersList each call the base implementation
 * first and then work on the same printerDevice, so the base must already have filled SuppliesList
 * and the counters. Every read goes through SnmpHelper.GetResponse against the device passed to
 * the constructor.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkCX735adse : LexmarkStatistics
    {
        /// <summary>
        /// Stores the device in the inherited printerDevice field that every override below reads
        /// and writes; the debug line records which device is being read.
        /// </summary>
        public LexmarkCX735adse(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        }
        /// <summary>
        /// The capability flags of this model are set as constants, with no SNMP query, so the
        /// device's own answer is never consulted.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Builds twelve entries joined by '¬', each made of the value at OID ...6.1.n, a space and
        /// the value at ...7.1.n, for n from 1 to 12; the last entry gets no trailing separator.
        /// For n = 1 the entry is the response of ...6.1.1, a space, then the response of ...7.1.1.
        /// That is 24 SNMP requests, issued in this fixed order.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", printerDevice).ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.12", printerDevice).ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.12", printerDevice).ToString();
        }

        /// <summary>
        /// Each supply goes through one if/else-if chain, so only the first matching branch runs
        /// for it. The description matches, in English, Spanish and Portuguese wording compared
        /// after ToLower, come before the type- and colour-based serial lookups.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Must run first, because the loop only post-processes the SuppliesList that the base
            // reading builds.
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // A maintenance kit is only retyped. Because this branch is checked first, such a
                // supply never reaches the serial-number branches, even if its type was Toner or
                // Photoreceptor.
                if (supply.Description.ToLower().Contains("maintenance kit") ||
                    supply.Description.ToLower().Contains("kit de mantenimiento") ||
                    supply.Description.ToLower().Contains("kit de manutenção"))
                {
                    supply.Type = SupplyType.KitMaintenance;
                }
                else if (supply.Description.ToLower().Contains("transfer module") ||
                         supply.Description.ToLower().Contains("módulo de transferencia") ||
                         supply.Description.ToLower().Contains("módulo de transferência"))
                {
                    supply.Type = SupplyType.WasteBin;
                }
                else if (supply.Description.ToLower().Contains("adf kit") ||
                         supply.Description.ToLower().Contains("kit adf"))
                {
                    supply.Type = SupplyType.Other;
                }
                else if (supply.Type == SupplyType.Photoreceptor && (supply.ColorantValue.ToLower() == "black" ||
                                                                    supply.ColorantValue.ToLower() == "negro" ||
                                                                    supply.ColorantValue.ToLower() == "preto"))
                {
                    // Only the black photoreceptor gets a serial here. A photoreceptor of another
                    // colour falls through and can still pick up the imaging-kit serial below if
                    // its description matches.
                    supply.SerialNumber = SnmpHelper.GetResponse(
                        ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", printerDevice).ToString();
                }
                else if (supply.Type == SupplyType.Toner)
                {
                    // Toner serials come from one OID per colour, matched on English, Spanish or
                    // Portuguese colorant names: black .6.1.3, cyan .6.1.5, magenta .6.1.7, yellow
                    // .6.1.10. A toner with any other colorant keeps whatever serial the base
                    // reading set, and no toner reaches the imaging-kit check.
                    if (supply.ColorantValue.ToLower() == "black" ||
                        supply.ColorantValue.ToLower() == "negro" ||
                        supply.ColorantValue.ToLower() == "preto")
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(
                            ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", printerDevice).ToString();
                    }
                    else if (supply.ColorantValue.ToLower() == "cyan" ||
                        supply.ColorantValue.ToLower() == "cian" ||
                        supply.ColorantValue.ToLower() == "ciano")
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(
                            ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.5", printerDevice).ToString();
                    }
                    else if(supply.ColorantValue.ToLower() == "magenta")
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(
                            ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.7", printerDevice).ToString();
                    }
                    else if(supply.ColorantValue.ToLower() == "yellow" || 
                        supply.ColorantValue.ToLower() == "amarillo" ||
                        supply.ColorantValue.ToLower() == "amarelo")
                    {
                        supply.SerialNumber = SnmpHelper.GetResponse(
                            ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.10", printerDevice).ToString();
                    }
                }
                else if (supply.Description.ToLower().Contains("imaging kit") ||
                         supply.Description.ToLower().Contains("kit de imagen") ||
                         supply.Description.ToLower().Contains("kit de imagem"))
                {
                    // Reached only by supplies that are neither black photoreceptors nor toner and
                    // whose description names the imaging kit; they get the serial at .6.1.4.
                    supply.SerialNumber = SnmpHelper.GetResponse(
                        ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.4", printerDevice).ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Runs only after the base counters are loaded; the LexmarkScan engine is built on the
            // same printerDevice and runs its own LoadCountersList against it.
            var engine = new LexmarkScan(printerDevice);
            engine.LoadCountersList();
        }
    }
}

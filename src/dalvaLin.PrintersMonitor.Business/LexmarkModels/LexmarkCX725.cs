/*
 * Reads a Lexmark colour multifunction model over SNMP on top of LexmarkStatistics. Capability
 * flags are fixed, and firmware is read as pairs of OID values. Supplies loaded by the base are
 * classified by matching their descriptions against phrases in several languages, then given
 * serial numbers and types. Counters loaded by the base lose two types, and the Total counter is
 * replaced with a separate SNMP reading. A LexmarkScan engine then loads further counters on the
 * same device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels {    
    public class LexmarkCX725 : LexmarkStatistics {

        public LexmarkCX725(PrinterDevice printerDevice)
        {
            // Assigned first because the debug log reads the device's fields.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// All five capability flags are forced true for this model without asking the device.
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
        /// Eleven pairs for trailing indexes 1 to 11, each the .6 value, a space and the .7 value,
        /// joined by '¬' with none at the end. Unlike the CX532adwe and CX625adhe readers, there is
        /// no try/catch here, so a null response or a failed lookup raises an exception to the
        /// caller instead of returning an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return
               SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬"
               + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬"
               + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬"
               + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬"
               + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬"
               + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString() + "¬"
               + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString() + "¬"
               + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString() + "¬"
               + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString() + "¬"
               + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString() + "¬"
               + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            // The base fills SuppliesList; every step below edits those entries in place and adds
            // none.
            base.LoadSuppliesList();

            // The steps run in order on each supply as independent ifs, so later matches override
            // earlier ones. A description with both an imaging-unit phrase and "kit" ends as an
            // OPC kit with ColorantValue "NoApply", and a transfer-module phrase overrides any
            // type set before it.
            foreach (var supl in printerDevice.SuppliesList)
            {
                // Imaging units are recognised by the lower-cased description in any of nine
                // languages and become OPC kits. The serial lookup runs only while SerialNumber is
                // exactly string.Empty, so a value from the base or from an earlier step is kept.
                if (supl.Description.ToLower().Contains("imaging unit") || supl.Description.ToLower().Contains("unidad de imagen") || supl.Description.ToLower().Contains("unidade de imagem") || supl.Description.ToLower().Contains("jednostka obrazowania") || supl.Description.ToLower().Contains("bildebehandlingsenhet") || supl.Description.ToLower().Contains("billedbehandlingsenhed") || supl.Description.ToLower().Contains("unitat d'imatge") || supl.Description.ToLower().Contains("unità di imaging") || supl.Description.ToLower().Contains("unité d'imagerie"))
                {
                    supl.Type = Monitor.Business.Supplies.SupplyType.MarkerSupplyOpcKit;

                    if (supl.SerialNumber == string.Empty)
                        supl.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.1", printerDevice).ToString();
                }
                
                // Any description containing the bare word "kit" matches, including maintenance
                // kits, so those become OPC kits with no colorant before the colour checks run.
                if (supl.Description.ToLower().Contains("kit"))
                {
                    supl.Type = Monitor.Business.Supplies.SupplyType.MarkerSupplyOpcKit;
                    supl.ColorantValue = "NoApply";

                    if (supl.SerialNumber == string.Empty)
                        supl.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", printerDevice).ToString();
                }

                // Black
                if (supl.SerialNumber == string.Empty)
                {
                    // Each colour block is guarded by an empty SerialNumber, so once a step has
                    // filled it, the remaining colour blocks skip that supply; for example, an
                    // imaging unit that received a serial above never gets a cartridge serial.
                    if (supl.Description.ToLower().Contains("black cartridge") || supl.Description.ToLower().Contains("cartucho negro") || supl.Description.ToLower().Contains("cartucho preto") || supl.Description.ToLower().Contains("czarny nabój") || supl.Description.ToLower().Contains("sort patron") || supl.Description.ToLower().Contains("svart patron") || supl.Description.ToLower().Contains("cartutx negre") || supl.Description.ToLower().Contains("cartuccia nera") || supl.Description.ToLower().Contains("cartouche noire"))
                        supl.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", printerDevice).ToString();
                }

                // Cyan
                if (supl.SerialNumber == string.Empty)
                {
                    // Cyan, like the other colours, is matched by cartridge phrases rather than by
                    // ColorantValue and uses its own trailing OID index.
                    if (supl.Description.ToLower().Contains("cyan cartridge") || supl.Description.ToLower().Contains("cartucho cian") || supl.Description.ToLower().Contains("cartucho de ciano") || supl.Description.ToLower().Contains("cyjan wkład") || supl.Description.ToLower().Contains("cyan patron") || supl.Description.ToLower().Contains("cyan patron") || supl.Description.ToLower().Contains("cartutx cian") || supl.Description.ToLower().Contains("cartuccia ciano") || supl.Description.ToLower().Contains("cartouche cyan"))
                        supl.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.4", printerDevice).ToString();
                }

                // Magenta
                if (supl.SerialNumber == string.Empty)
                {
                    if (supl.Description.ToLower().Contains("magenta cartridge") || supl.Description.ToLower().Contains("cartucho magenta") || supl.Description.ToLower().Contains("cartucho magenta") || supl.Description.ToLower().Contains("wkład w kolorze magenta") || supl.Description.ToLower().Contains("magenta patron") || supl.Description.ToLower().Contains("magenta patron") || supl.Description.ToLower().Contains("cartutx magenta") || supl.Description.ToLower().Contains("cartuccia magenta") || supl.Description.ToLower().Contains("cartouche magenta"))
                        supl.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.7", printerDevice).ToString();
                }

                // Yellow
                if (supl.SerialNumber == string.Empty)
                {
                    if (supl.Description.ToLower().Contains("yellow cartridge") || supl.Description.ToLower().Contains("cartucho amarillo") || supl.Description.ToLower().Contains("cartucho amarelo") || supl.Description.ToLower().Contains("żółty wkład") || supl.Description.ToLower().Contains("gul patron") || supl.Description.ToLower().Contains("gul patron") || supl.Description.ToLower().Contains("cartutx groc") || supl.Description.ToLower().Contains("cartuccia gialla") || supl.Description.ToLower().Contains("cartouche jaune"))
                        supl.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.9", printerDevice).ToString();
                }

                // Transfer module
                if (supl.Description.ToLower().Contains("transfer module") || supl.Description.ToLower().Contains("módulo de transferencia") || supl.Description.ToLower().Contains("módulo de transferência") || supl.Description.ToLower().Contains("moduł transferowy") || supl.Description.ToLower().Contains("overføringsmodul") || supl.Description.ToLower().Contains("overførselsmodul") || supl.Description.ToLower().Contains("mòdul de transferència") || supl.Description.ToLower().Contains("modulo di trasferimento") || supl.Description.ToLower().Contains("module de transfert"))
                    supl.Type = Monitor.Business.Supplies.SupplyType.MarkerSupplyTransferUnit;

                // Last rule: a maintenance kit whose colorant is black becomes an OPC kit. A
                // supply whose description has "kit" was already retyped and given "NoApply", so
                // this only catches maintenance kits whose description lacks that word.
                if (supl.Type == Monitor.Business.Supplies.SupplyType.MarkerSupplyMaintenanceKit && supl.ColorantValue.ToLower() == "black")
                    supl.Type = Monitor.Business.Supplies.SupplyType.MarkerSupplyOpcKit;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Iterates a snapshot so counters can be removed from CountersList mid-loop.
            foreach (var counter in printerDevice.CountersList.ToList())
            {
                // Remove reserved counters for CX725dhe
                if (counter.Type == Monitor.Business.Counters.CounterType.NoColorPages)
                {
                    // NoColorPages and NoColorCopies counters from the base are dropped; a removed
                    // counter can't be Total, so the Total check below never touches it.
                    printerDevice.CountersList.Remove(counter);
                }
                if (counter.Type == Monitor.Business.Counters.CounterType.NoColorCopies)
                {
                    printerDevice.CountersList.Remove(counter);
                }

                if (counter.Type == Monitor.Business.Counters.CounterType.Total)
                {
                    // The Total counter's value is replaced with the result of
                    // SnmpHelper.GetResponseInt32 for this OID instead of the value from the base
                    // load.
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1.4", printerDevice);
                }
            }

            // Runs after the filtering loop, so counters the scan engine loads are neither removed
            // nor overwritten by that loop.
            Engines.LexmarkScan scan = new(printerDevice);
            scan.LoadCountersList();
        }
    }
}

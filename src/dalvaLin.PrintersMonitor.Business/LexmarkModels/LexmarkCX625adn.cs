/*
 * Reads a Lexmark model over SNMP through LexmarkStatistics, forcing duplex on and leaving the
 * other capabilities to the base class. Firmware is built from a fixed label table. Supplies
 * loaded by the base get part numbers or new types, and after the base load a LexmarkScan engine
 * adds its counters on the same device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels {    
    public class LexmarkCX625adn : LexmarkStatistics {

        public LexmarkCX625adn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Only duplex is forced true; colour, copier, fax and scan are not overridden here.
        /// </summary>
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        
        public override string GetFirmwareVersion()
        {
            string fw = string.Empty;

            string oid = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";

            // Each label is paired with the trailing index of the .7 OID; every label after the
            // first carries the '¬' separator, so the result has neither a leading nor a trailing
            // one.
            Dictionary<string, int> dict = new Dictionary<string, int> {
                { "Base", 1 },
                { "¬Font", 2 },
                { "¬Engine", 3 },
                { "¬GreenMicro", 4 },
                { "¬Kernel", 5 } ,
                { "¬Loader", 6 } ,
                { "¬Panel", 7 },
            };

            foreach (KeyValuePair<string, int> item in dict)
            {
                // Appends "label value"; for example, values V1 and V2 for indexes 1 and 2 give
                // "Base V1¬Font V2". There is no try here, so an exception from a lookup reaches
                // the caller.
                fw += item.Key + " " + SnmpHelper.GetResponse(oid + item.Value, printerDevice).ToString();
            }

            return fw;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();            

            // The checks are separate ifs, not an else-if chain, so one supply can match several:
            // the description tests run after the type tests and can retype a cartridge or OPC kit
            // that already got a part number.
            foreach (var s in printerDevice.SuppliesList)
            {
                //MarkerSupplyPrintCartridge
                if (s.Type.Equals(Monitor.Business.Supplies.SupplyType.MarkerSupplyPrintCartridge))
                {
                    // PartNumber, not SerialNumber, is filled here, chosen by the lower-cased
                    // colorant; any other colour leaves it untouched.
                    if (s.ColorantValue.ToLower().Equals("black"))
                    {
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.7.1.1", printerDevice).ToString();
                    }

                    if (s.ColorantValue.ToLower().Equals("cyan"))
                    {
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.7.1.2", printerDevice).ToString();
                    }

                    if (s.ColorantValue.ToLower().Equals("magenta"))
                    {
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.7.1.5", printerDevice).ToString();
                    }

                    if (s.ColorantValue.ToLower().Equals("yellow"))
                    {
                        s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.7.1.8", printerDevice).ToString();
                    }                    
                }
                //MarkerSupplyOpKit
                if (s.Type.Equals(Monitor.Business.Supplies.SupplyType.MarkerSupplyOpcKit))
                {
                    s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.7.1.4", printerDevice).ToString();
                }

                //MarkerSupplyTransferUnit
                if (s.Description.ToLower().Contains("transfer module"))
                {
                    s.Type = Monitor.Business.Supplies.SupplyType.MarkerSupplyTransferUnit;
                }

                //MarkerSupplyMaintenanceKit
                if (s.Description.ToLower().Contains("maintenance kit"))
                {
                    // Tested after "transfer module", so a description containing both phrases
                    // ends as a fixing unit.
                    s.Type = Monitor.Business.Supplies.SupplyType.MarkerSupplyFixingUnit;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Base counters first, then the LexmarkScan engine on the same device.
            base.LoadCountersList();

            Engines.LexmarkScan scan = new(printerDevice);
            scan.LoadCountersList();
        }
    }
}

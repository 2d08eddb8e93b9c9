/*
 * Reads statistics for a Canon colour model whose capability flags are fixed: colour, and no
 * duplex, fax, scanner or copier. The serial number and firmware come from SNMP, with any failure
 * returning an empty string. Supplies come from the base list and are relabelled from their
 * lowercased description, with matte black cartridges tagged [K1] then [K2]. Counters are
 * delegated entirely to CanonDefaultEngine2.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniPF765 : CanonStatistics
    {
        public CanoniPF765(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0",
                    printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1",
                    printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // True until the first matte black cartridge is seen; the first gets " [K1]" and every
            // later one, including a third, gets " [K2]".
            bool k1Defined = true;
            foreach (Supply sp in printerDevice.SuppliesList)
            {
                // Every supply gets MaxCapacity -2 before classification, waste and unmatched
                // entries included.
                sp.MaxCapacity = -2;
                var desc = sp.Description.ToLower();

                if (desc.Contains("cartridge"))
                {
                    // Cartridges naming no listed colour get type Ink but keep their base
                    // ColorantValue.
                    sp.Type = SupplyType.Ink;

                    // The else-if chain gives one colour per cartridge. "black" excludes "matt",
                    // so a matte black description falls through to the last branch unless it also
                    // names cyan, magenta or yellow.
                    if (desc.Contains("black") && !desc.Contains("matt"))
                    {
                        sp.ColorantValue = "Black";
                    }
                    else if (desc.Contains("cyan"))
                    {
                        sp.ColorantValue = "Cyan";
                    }
                    else if (desc.Contains("magenta"))
                    {
                        sp.ColorantValue = "Magenta";
                    }
                    else if (desc.Contains("yellow"))
                    {
                        sp.ColorantValue = "Yellow";
                    }
                    else if (desc.Contains("matt"))
                    {
                        sp.ColorantValue = "MatteBlack";
                        sp.Description += k1Defined ? " [K1]" : " [K2]";
                        k1Defined = false;
                    }
                }
                else if (desc.Contains("waste"))
                {
                    sp.Type = SupplyType.WasteInk;
                    sp.ColorantValue = "NoApply";
                }
            }
        }

        public override void LoadCountersList()
        {
            // Skips base.LoadCountersList. A new engine is built for each call and fills the
            // counters for this device.
            new CanonDefaultEngine2(printerDevice).LoadCountersList();
        }
    }
}

/*
 * Post-processes the supplies the base reading produced for one Lexmark colour model.
 * Photoconductor and developer units are retyped from their description. Photoconductor,
 * developer, toner and fuser entries each get a serial number from a model-specific OID, and two
 * further type remaps follow. Counters are the base counters followed by the LexmarkScan engine on
 * the same device, while capability flags and firmware come unchanged from LexmarkStatistics.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkCX860 : LexmarkStatistics
    {
        public LexmarkCX860(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // All checks below are separate ifs evaluated in order against the supply as it
            // stands, so later checks see earlier retyping. A description containing both
            // photoconductor and developer ends as Developer with the developer serial, and a
            // retyped supply no longer matches the Toner check.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("fotocondutor") ||
                    supply.Description.ToLower().Contains("photoconductor"))
                {
                    supply.Type = SupplyType.Photoreceptor;

                    // Colour is matched only on the English names after ToLower; any other
                    // colorant, including an empty one, hits no case and keeps the serial from the
                    // base reading.
                    switch (supply.ColorantValue.ToLower())
                    {
                        case "black":
                            supply.SerialNumber = SnmpHelper.GetResponse(
                                ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", printerDevice).ToString();
                            break;
                        case "cyan":
                            supply.SerialNumber = SnmpHelper.GetResponse(
                                ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.6", printerDevice).ToString();
                            break;
                        case "magenta":
                            supply.SerialNumber = SnmpHelper.GetResponse(
                                ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.11", printerDevice).ToString();
                            break;
                        case "yellow":
                            supply.SerialNumber = SnmpHelper.GetResponse(
                                ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.15", printerDevice).ToString();
                            break;
                    }
                }

                if (supply.Description.ToLower().Contains("fotorrevel") ||
                    supply.Description.ToLower().Contains("developer"))
                {
                    supply.Type = SupplyType.Developer;

                    // Developer serials use their own OID suffixes, each one below the
                    // photoconductor suffix for the same colour: black 2 vs 3, cyan 5 vs 6,
                    // magenta 10 vs 11, yellow 14 vs 15.
                    switch (supply.ColorantValue.ToLower())
                    {
                        case "black":
                            supply.SerialNumber = SnmpHelper.GetResponse(
                                ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", printerDevice).ToString();
                            break;
                        case "cyan":
                            supply.SerialNumber = SnmpHelper.GetResponse(
                                ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.5", printerDevice).ToString();
                            break;
                        case "magenta":
                            supply.SerialNumber = SnmpHelper.GetResponse(
                                ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.10", printerDevice).ToString();
                            break;
                        case "yellow":
                            supply.SerialNumber = SnmpHelper.GetResponse(
                                ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.14", printerDevice).ToString();
                            break;
                    }
                }

                // Toner serial suffixes are 4, 7, 12 and 16 for black, cyan, magenta and yellow;
                // as above, only English colour names match.
                if (supply.Type == SupplyType.Toner)
                {
                    switch (supply.ColorantValue.ToLower())
                    {
                        case "black":
                            supply.SerialNumber = SnmpHelper.GetResponse(
                                ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.4", printerDevice).ToString();
                            break;
                        case "cyan":
                            supply.SerialNumber = SnmpHelper.GetResponse(
                                ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.7", printerDevice).ToString();
                            break;
                        case "magenta":
                            supply.SerialNumber = SnmpHelper.GetResponse(
                                ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.12", printerDevice).ToString();
                            break;
                        case "yellow":
                            supply.SerialNumber = SnmpHelper.GetResponse(
                                ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.16", printerDevice).ToString();
                            break;
                    }
                }

                // The fuser has a single serial at suffix .6.1.8, whatever its colorant.
                if (supply.Type == SupplyType.Fuser)
                {
                    supply.SerialNumber = SnmpHelper.GetResponse(
                        ".1.3.6.1.4.1.641.6.4.4.1.1.6.1.8", printerDevice).ToString();
                }

                // The ETB remap comes after the Toner and Fuser checks, so the new WasteBin type
                // is not re-examined in this pass.
                if (supply.Type == SupplyType.ETB)
                {
                    supply.Type = SupplyType.WasteBin;
                }

                // Collection units are moved to Other; their serial is left as the base reading
                // set it.
                if (supply.Type == SupplyType.CollectionUnitConsumedByProductUsage)
                {
                    supply.Type = SupplyType.Other;
                }
            }
        }
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The scan engine runs only after base.LoadCountersList, on the same printerDevice.
            var engine = new LexmarkScan(printerDevice);
            engine.LoadCountersList();
        }
    }
}

/*
 * Collects statistics for one printer model over SNMP: a serial number, a set of page and scan
 * counters, and a list of supplies with colour, capacity, type and level. Counters are built one
 * Counter at a time from pairs of vendor-table OIDs, usually with the mono part derived by
 * subtraction, and each is passed to Statistic.AddCounter for the device set in the constructor.
 * Supplies are discovered by walking a description column until a read fails or returns empty.
 * Several passes over SuppliesList then fill in the other fields, matching list position x to SNMP
 * index x+1, so those passes depend on the discovery walk running first.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonWFR8590 : EpsonStatistics
    {
        /// <summary>
        /// The constructor must run before any Load or Get method, since all of them read the
        /// base-class field _printerDevice that it sets.
        /// </summary>
        public EpsonWFR8590(PrinterDevice printerDevice)
        {
            // setamos printerDevice para a instância pai
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override string GetSerialNumber()
        {
            // Reads one vendor OID and returns its value as text, without the ClearSerialNumber
            // clean-up used for serial numbers elsewhere.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.2", _printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            var totalCounter = new Counter(CounterType.TotalImpressions);
            // Total impressions come from the base-class OidGeneral, the same value that is read
            // again later as the starting figure for the fax counter.
            totalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, totalCounter);

            var monoCpcCounter = new Counter(CounterType.MonochromeCPC);
            monoCpcCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.1.1.3.1.1", _printerDevice);
            monoCpcCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.1.1.4.1.1", _printerDevice);
            // Unlike the counters below, this total is the sum of two reads rather than a read
            // total split by subtraction; for example mono 800 and colour 200 give total 1000.
            monoCpcCounter.Total = monoCpcCounter.Mono + monoCpcCounter.Color;
            Statistic.AddCounter(_printerDevice, monoCpcCounter);

            var copyAdfCounter = new Counter(CounterType.Copy);

            // The next eight counters read the same vendor table at indexes 1 to 8, with column 4
            // for the total and column 5 for the colour part, and derive mono as total minus
            // colour; for example total 120 and colour 20 give mono 100.
            copyAdfCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1", _printerDevice);
            copyAdfCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1", _printerDevice);
            copyAdfCounter.Mono = copyAdfCounter.Total - copyAdfCounter.Color;
            Statistic.AddCounter(_printerDevice, copyAdfCounter);

            var scanAndSendAdfCounter = new Counter(CounterType.EsCompletedDuplexAdf);
            scanAndSendAdfCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", _printerDevice);
            scanAndSendAdfCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2", _printerDevice);
            scanAndSendAdfCounter.Mono = scanAndSendAdfCounter.Total - scanAndSendAdfCounter.Color;
            Statistic.AddCounter(_printerDevice, scanAndSendAdfCounter);

            var scanAndStoreAdfDuplexCounter = new Counter(CounterType.EsnCompletedSimplexAdf);
            scanAndStoreAdfDuplexCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", _printerDevice);
            scanAndStoreAdfDuplexCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3", _printerDevice);
            scanAndStoreAdfDuplexCounter.Mono = scanAndStoreAdfDuplexCounter.Total - scanAndStoreAdfDuplexCounter.Color;
            Statistic.AddCounter(_printerDevice, scanAndStoreAdfDuplexCounter);

            var scanAdfCounter = new Counter(CounterType.PcScan);
            scanAdfCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", _printerDevice);
            scanAdfCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4", _printerDevice);
            scanAdfCounter.Mono = scanAdfCounter.Total - scanAdfCounter.Color;
            Statistic.AddCounter(_printerDevice, scanAdfCounter);

            var scanToCloudCounter = new Counter(CounterType.Custom29);
            scanToCloudCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5", _printerDevice);
            scanToCloudCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5", _printerDevice);
            scanToCloudCounter.Mono = scanToCloudCounter.Total - scanToCloudCounter.Color;
            Statistic.AddCounter(_printerDevice, scanToCloudCounter);

            var usbStorageCounter = new Counter(CounterType.ScanToUsb);
            usbStorageCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", _printerDevice);
            usbStorageCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6", _printerDevice);
            usbStorageCounter.Mono = usbStorageCounter.Total - usbStorageCounter.Color;
            Statistic.AddCounter(_printerDevice, usbStorageCounter);

            var networkServersCounter = new Counter(CounterType.EsFwReceivedListFolderAdf);
            networkServersCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", _printerDevice);
            networkServersCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7", _printerDevice);
            networkServersCounter.Mono = networkServersCounter.Total - networkServersCounter.Color;
            Statistic.AddCounter(_printerDevice, networkServersCounter);

            var printReportCounter = new Counter(CounterType.EsFwReceivedListFolderPlaten);
            printReportCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", _printerDevice);
            printReportCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.8", _printerDevice);
            printReportCounter.Mono = printReportCounter.Total - printReportCounter.Color;
            Statistic.AddCounter(_printerDevice, printReportCounter);

            var faxCounter = new Counter(CounterType.FaxRx);

            // Sums column 7 of the same table over indexes 1 to 8, giving the per-function figures
            // that are taken away from the overall total.
            var copyPrintsTmp = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.1", _printerDevice);
            copyPrintsTmp += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2", _printerDevice);
            copyPrintsTmp += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3", _printerDevice);
            copyPrintsTmp += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.4", _printerDevice);
            copyPrintsTmp += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.5", _printerDevice);
            copyPrintsTmp += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6", _printerDevice);
            copyPrintsTmp += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7", _printerDevice);
            copyPrintsTmp += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8", _printerDevice);

            var copyTotal = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            // The fax total is whatever part of the overall total the eight functions do not
            // cover; for example an overall 1000 and a column-7 sum of 900 give 100.
            faxCounter.Total = copyTotal - copyPrintsTmp;

            // Same summation over column 9, which is subtracted from the colour figure below.
            var copyPrintsTmp1 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.1", _printerDevice);
            copyPrintsTmp1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.2", _printerDevice);
            copyPrintsTmp1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.3", _printerDevice);
            copyPrintsTmp1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.4", _printerDevice);
            copyPrintsTmp1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.5", _printerDevice);
            copyPrintsTmp1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.6", _printerDevice);
            copyPrintsTmp1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.7", _printerDevice);
            copyPrintsTmp1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.8", _printerDevice);

            // This is the same OID already read as the colour part of the CPC counter above; it is
            // fetched again rather than reused.
            var copyColorTotal = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.1.1.4.1.1", _printerDevice);

            // Colour follows the same leftover scheme, and mono is what remains of the fax total:
            // colour 400 minus a column-9 sum of 350 gives 50, and with a fax total of 100 mono
            // becomes 50.
            faxCounter.Color = copyColorTotal - copyPrintsTmp1;
            faxCounter.Mono = faxCounter.Total - faxCounter.Color;

            Statistic.AddCounter(_printerDevice, faxCounter);
        }

        public override void LoadSuppliesList()
        {
            // The discovery walk and the later passes all index SuppliesList directly, so it has
            // to exist first.
            if (_printerDevice.SuppliesList == null)
            {
                _printerDevice.SuppliesList = new List<Supply>();
            }

            // Descriptions come from a vendor table whose last OID component is the supply index,
            // starting at 1.
            var oidDescription = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.";

            var existNextDescription = true;
            var index = 1;
            // The walk has no upper bound; it stops only at the first read that throws or yields
            // an empty description.
            while (existNextDescription)
            {
                var tmpSupply = new Supply();
                try
                {
                    object objSnmpValue = SnmpHelper.GetResponse(oidDescription + (index).ToString(), _printerDevice);
                    // Both plain string and OctetString replies are accepted; the octet form is
                    // turned into text by HexToString, and both forms get the same character
                    // substitutions.
                    if (objSnmpValue is string)
                    {
                        tmpSupply.Description = objSnmpValue.ToString();
                        tmpSupply.Description = tmpSupply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (objSnmpValue is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        var bytesSnmpValue = objSnmpValue as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString;
                        if (bytesSnmpValue != null)
                        {
                            tmpSupply.Description = HexToString(objSnmpValue);
                        }
                        tmpSupply.Description = tmpSupply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // Any failure, such as reading past the last supply, ends discovery instead of
                    // propagating, and the supplies found so far are kept.
                    break;
                }

                // An empty description is treated as the end of the table, and that supply is not
                // added.
                if (tmpSupply.Description.Length == 0)
                { break; }
                Statistic.AddSupply(_printerDevice, tmpSupply);
                // The index advances only after a supply is added, so list positions stay aligned
                // with SNMP indexes.
                index++;
            }

            var oidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            // Reads each supply's colorant index from column 3 of the standard Printer MIB supply
            // table at row x plus 1; this pass has to finish before the next one, which branches
            // on that index.
            for (int x = 0; x < _printerDevice.SuppliesList.Count; x++)
            {
                Supply tmpSupply = _printerDevice.SuppliesList[x];
                tmpSupply.ColorantIndex = SnmpHelper.GetResponseInt32(oidColorantIndex + Convert.ToString(x + 1), _printerDevice);
                // ClientControlID stores the column-6 OID for the same row.
                tmpSupply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(x + 1);
            }

            var oidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int x = 0; x < _printerDevice.SuppliesList.Count; x++)
            {
                Supply supply = _printerDevice.SuppliesList[x];
                // With a colorant index of 0 there is no colorant row to read, so the colour is
                // guessed from English, Spanish or Portuguese keywords in the description; for
                // example "Black Ink" maps to black and "Cleaning Unit" to NoApply.
                if (supply.ColorantIndex == 0)
                {
                    if ((supply.Description.ToLower().IndexOf("black") > -1) || (supply.Description.ToLower().Contains("negro") || (supply.Description.ToLower().Contains("preto"))))
                    { supply.ColorantValue = "black"; }
                    else if ((supply.Description.ToLower().IndexOf("cyan") > -1) || (supply.Description.ToLower().Contains("ciano")))
                    { supply.ColorantValue = "cyan"; }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    { supply.ColorantValue = "magenta"; }
                    else if ((supply.Description.ToLower().IndexOf("yellow") > -1) || (supply.Description.ToLower().Contains("amarillo")) || (supply.Description.ToLower().Contains("amarelo")))
                    { supply.ColorantValue = "yellow"; }
                    else
                    {
                        supply.ColorantValue = "NoApply";
                    }

                }
                else
                {
                    // Otherwise the colour text is read from the colorant table row that the index
                    // points to.
                    supply.ColorantValue = SnmpHelper.GetResponse(oidColorantValue + supply.ColorantIndex.ToString(), _printerDevice).ToString();
                }
            }

            var oidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            var oidLevel = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.";
            for (int x = 0; x < _printerDevice.SuppliesList.Count; x++)
            {
                Supply supply = _printerDevice.SuppliesList[x];
                // Capacity, unit and type come from the standard supply table and the level from a
                // vendor table, all at row x plus 1.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32((oidMaxCapacity + Convert.ToString(x + 1)), _printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32((oidUnit + Convert.ToString(x + 1)), _printerDevice);

                // definir unidade null
                if (supply.Unit == 19)
                {
                    supply.MaxCapacity = -2;
                }

                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32((oidType + Convert.ToString(x + 1)), _printerDevice);
                // StatusRemain is taken directly from the level read here.
                supply.Level = SnmpHelper.GetResponseInt32((oidLevel + Convert.ToString(x + 1)), _printerDevice);
                // definir o status manualmente
                supply.StatusRemain = supply.Level;
                supply.MaxCapacity = -2;
            }

            // This last pass runs after the types were read, so its overrides win: any description
            // containing "maintenance cartridge" becomes WasteCartridge, and OpcCartridge types
            // are reported as Tonner.
            foreach (Supply tmpSupply in _printerDevice.SuppliesList)
            {
                if (tmpSupply.Description.ToLower().Contains("maintenance cartridge"))
                {
                    tmpSupply.Type = SupplyType.WasteCartridge;
                }

                if (tmpSupply.Type == SupplyType.OpcCartridge)
                {
                    tmpSupply.Type = SupplyType.Tonner;
                }
            }
        }
    }
}

/*
 * Reports fixed capabilities, firmware, supplies and counters for another printer model. Supply
 * discovery is left to the base LoadSuppliesList, and this class only refines the discovered
 * supplies afterwards. Part numbers and roller types are derived from keywords in each
 * description. Counters combine three shared engines with copy, fax and print totals read from
 * individual OIDs. Unlike the P57750XC class above, the constructor reads nothing from the device.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Modelo PageWide MFP P77440
    /// Rede
    /// </summary>
    public class HPPageWideMFPP77440 : HPStatistics
    {
        public HPPageWideMFPP77440(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Two firmware fields are each decoded with HexToString, stripped of their first two
            // characters and joined with '¬'. There is no catch, so a failed read or a value
            // shorter than two characters throws to the caller.
            return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", PrinterDevice).ToString()).Remove(0, 2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", PrinterDevice).ToString()).Remove(0, 2);
        }

        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            PrinterDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            PrinterDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            // The base class fills SuppliesList first, and each supply is then refined by keyword
            // checks. These checks run independently of one another, so a later match overwrites
            // what an earlier one set.
            base.LoadSuppliesList();
            foreach (Supply supply in PrinterDevice.SuppliesList)
            {
                // Descriptions containing "1 hp" take the last space-separated token with NUL
                // characters removed, and keep it only when it is exactly six characters long.
                // Otherwise, or if Substring throws, the part number is left empty.
                if (supply.Description.ToLower().Contains("1 hp"))
                {
                    try
                    {
                        int inicio = supply.Description.LastIndexOf(" ");
                        int fim = supply.Description.Length - inicio;
                        string part_number = supply.Description.Substring(inicio, fim).Trim().Replace("\0", "");
                        if (part_number.Length == 6)
                            supply.PartNumber = part_number;
                        else
                            supply.PartNumber = "";
                    }
                    catch { supply.PartNumber = string.Empty; }
                }
                // Descriptions with the cartridge, container, document feeder kit or head cleaner
                // keywords get GetPartNumber's result, which replaces any value from the "1 hp"
                // branch.
                if (supply.Description.ToLower().Contains("cartucho"))
                {
                    supply.PartNumber = GetPartNumber(supply.Description);
                }
                if (supply.Description.ToLower().Contains("contenedor"))
                {
                    supply.PartNumber = GetPartNumber(supply.Description);
                }
                if (supply.Description.ToLower().Contains("kit alimentador documentos"))
                {
                    supply.PartNumber = GetPartNumber(supply.Description);
                }
                if (supply.Description.ToLower().Contains("limpiador cabezal"))
                {
                    supply.PartNumber = GetPartNumber(supply.Description);
                }
                // The roller and feeder kit keywords set the type to PickUpRoller. Note that "kit
                // alimentador documentos" matches both this check and the part-number check above.
                if (supply.Description.ToLower().Contains("kit alimentador"))
                {
                    supply.Type = SupplyType.PickUpRoller;
                }
                if (supply.Description.ToLower().Contains("kit de rodillos"))
                {
                    supply.Type = SupplyType.PickUpRoller;
                }
                if (supply.Description.ToLower().Contains("kit rodillo"))
                {
                    supply.Type = SupplyType.PickUpRoller;
                }
                if (supply.Description.ToLower().Contains("limpiar rodillos"))
                {
                    supply.Type = SupplyType.PickUpRoller;
                }
            }
        }

        /// <summary>
        /// The three engines load their counters first; the direct reads below then add copy, fax,
        /// print and colour-copy totals for the same device.
        /// </summary>
        public override void LoadCountersList()
        {
            HPFutureSmartDefault hpFuture = new HPFutureSmartDefault(PrinterDevice);
            hpFuture.LoadCountersList();

            HPScan hpScan = new HPScan(PrinterDevice);
            hpScan.LoadCountersList();

            HPDuplexEngine hpDuplexEngine = new HPDuplexEngine(PrinterDevice);
            hpDuplexEngine.LoadCountersList();

            int total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", PrinterDevice);
            Counter counterCopyTotal = new Counter(CounterType.COPY) { Total = total};
            Statistic.AddCounter(PrinterDevice, counterCopyTotal);

            int totalPB = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", PrinterDevice);
            Counter counterCopyPB = new Counter(CounterType.COPY_PB) { Total = totalPB };
            Statistic.AddCounter(PrinterDevice, counterCopyPB);

            Counter counterFaxPB = new Counter(CounterType.FAX_PB) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", PrinterDevice) };
            Statistic.AddCounter(PrinterDevice, counterFaxPB);

            Counter counterFaxColor = new Counter(CounterType.FAX_COLOR) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", PrinterDevice) };
            Statistic.AddCounter(PrinterDevice, counterFaxColor);

            Counter counterFaxTotal = new Counter(CounterType.FAX);
            // The fax total is the sum of two separate readings, so readings of 40 and 2 give 42.
            counterFaxTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.282.0", PrinterDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counterFaxTotal);

            Counter counterPrint = new Counter(CounterType.PRINT) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", PrinterDevice) };
            Statistic.AddCounter(PrinterDevice, counterPrint);

            Counter counterCopyColor = new Counter(CounterType.COPY_COLOR) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", PrinterDevice) };
            Statistic.AddCounter(PrinterDevice, counterCopyColor);
        }

        /// <summary>
        /// Cuts the description at its first "hp" in any case, then drops three characters: the
        /// "hp" and the character after it. For example, "Contenedor hp X1Y2" yields "X1Y2". A
        /// result containing "none" gives an empty string. A description without "hp" makes
        /// Substring throw, which also returns empty.
        /// </summary>
        private string GetPartNumber(string description)
        {
            try
            {
                int inicio = description.ToLower().IndexOf("hp");
                description = description.Substring(inicio, description.Length - inicio);
                if (description.ToLower().Contains("hp"))
                {
                    description = description.Substring(3);
                }
                if (description.ToLower().Contains("none"))
                {
                    return string.Empty;
                }
                else
                {
                    return description;
                }
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}

/*
 * Reports statistics for a monochrome HP multifunction model into the PrinterDevice given to the
 * constructor. The capability flags are fixed, and the firmware is decoded from two HP OIDs.
 * Supplies are not taken from the base loader: five entries are built directly, four of them from
 * SNMP supply indices and one staple entry with placeholder values. Counters start from
 * HPDefaultModel; two counter types are then removed, and a set of totals and copier counts is
 * added from HP enterprise OIDs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetFlowMFPM630 : HPStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field that all members use and logs the manufacturer,
        /// model and resolved address at debug level.
        /// </summary>
        public HPLaserJetFlowMFPM630(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags here and below are constants: copier, fax, duplex and scan are on,
        /// and colour is off.
        /// </summary>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        /// <summary>
        /// Decodes each of the two OID responses from hex and removes its first two characters,
        /// then joins the pieces with '¬'. Any exception returns an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return
                    HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", _printerDevice).ToString()).Remove(0, 2) + "¬" +
                    HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", _printerDevice).ToString()).Remove(0, 2);
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the whole supply list without calling the base loader. Each entry read by SNMP
        /// has Level set after construction to the same value as StatusRemain, and MaxCapacity is
        /// fixed at -2.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The (string) cast throws if the description response is not a string, and nothing in
            // this method catches that exception.
            var Drum = new Supply()
            {
                Description = (string)SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", _printerDevice),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.8", _printerDevice),
                Type = SupplyType.RollerKit,
                ColorantValue = "NoApply",
                MaxCapacity = -2
            };
            Drum.Level = Drum.StatusRemain;
            Drum.PartNumber = Drum.Description;
            // Keeps the text after the first 'HP' and trims it, so a description such as 'Drum HP
            // ABC12' gives the part number 'ABC12'.
            Drum.PartNumber = Drum.PartNumber.Substring(Drum.PartNumber.IndexOf("HP") + 2).Trim();
            Statistic.AddSupply(_printerDevice, Drum);

            // The transfer unit takes its description from index 9 and is given no part number.
            var Transfer = new Supply()
            {
                Description = (string)SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", _printerDevice),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.9", _printerDevice),
                Type = SupplyType.TransferUnit,
                ColorantValue = "NoApply",
                MaxCapacity = -2
            };
            Transfer.Level = Transfer.StatusRemain;
            Statistic.AddSupply(_printerDevice, Transfer);

            // Toner and the maintenance kit use fixed descriptions; only their remaining values
            // come from supply indices 1 and 2.
            var Toner = new Supply()
            {
                Description = "Toner Black",
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", _printerDevice),
                Type = SupplyType.BlackTonerCartridge,
                ColorantValue = "black",
                MaxCapacity = -2
            };
            Toner.Level = Toner.StatusRemain;
            Statistic.AddSupply(_printerDevice, Toner);

            var Kit = new Supply()
            {
                Description = "Maintenance Kit",
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", _printerDevice),
                Type = SupplyType.MaintenanceKit,
                ColorantValue = "NoApply",
                MaxCapacity = -2
            };
            Kit.Level = Kit.StatusRemain;
            Statistic.AddSupply(_printerDevice, Kit);

            // Staples are not queried at all: StatusRemain and Level are both fixed at -3.
            var Staple = new Supply()
            {
                Description = "Staples",
                StatusRemain = -3,
                Level = -3,
                Type = SupplyType.StapleCartridge,
                ColorantValue = "NoApply",
                MaxCapacity = -2
            };
            Statistic.AddSupply(_printerDevice, Staple);
        }

        /// <summary>
        /// base.LoadCountersList is not called here. Only HPDefaultModel fills the list before the
        /// changes below.
        /// </summary>
        public override void LoadCountersList()
        {
            new HPDefaultModel(_printerDevice).LoadCountersList();

            //remove counters that be broken by engine to load new one
            foreach (Counter data in _printerDevice.CountersList)
            {
                // Each loop removes at most the first matching counter and breaks right after
                // Remove, so enumeration does not continue over the changed list.
                // CopierMonoDuplexA4 is removed and this method does not add it back.
                if (data.Type == CounterType.TotalMaskPrintScan)
                {
                    _printerDevice.CountersList.Remove(data);
                    break;
                }
            }
            foreach (Counter data in _printerDevice.CountersList)
            {
                if (data.Type == CounterType.CopierMonoDuplexA4)
                {
                    _printerDevice.CountersList.Remove(data);
                    break;
                }
            }

            //Total
            var counter = new Counter(CounterType.TotalMaskPrintScan);
            // GetValueFromByteArray is an inherited helper that takes only the OID. Its result
            // becomes both Total and Mono.
            counter.Total = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.1.0");
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            //Total A4
            counter = new Counter(CounterType.Total);
            // The remaining counters read Total by SNMP from the .38.13 branch and copy it into
            // Mono.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", _printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            //Copier Mono Total
            counter = new Counter(CounterType.Copier);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", _printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            //Copier Mono Copy Function A4
            counter = new Counter(CounterType.CopierMonoA4);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", _printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            //Copier Mono Copy Function A3
            counter = new Counter(CounterType.Others);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", _printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            //Copier Mono Copy Function Duplex
            counter = new Counter(CounterType.CopierMonoDuplex);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", _printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);

            // The mixed-size copier count follows the same Total-into-Mono pattern, without a
            // heading comment.
            counter = new Counter(CounterType.CopierMonoMixedSize);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", _printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(_printerDevice, counter);
        }
    }
}

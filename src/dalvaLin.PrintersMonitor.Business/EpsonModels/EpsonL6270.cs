/*
 * Fills a PrinterDevice with fixed capability flags, a reordered firmware string, a serial number,
 * and supply and counter readings taken over SNMP. The constructor stores the device in the
 * inherited printerDevice field, which every override then reads from and writes to. Supplies are
 * built one at a time and passed to Statistic.AddSupply. Counters start from EpsonDefaultEngine's
 * list, have one entry retyped, and then gain one extra AllImpressions counter.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonL6270 : EpsonStatistics
    {
        /// <summary>
        /// Only stores the device and logs which one is being read; no SNMP request is made here.
        /// </summary>
        public EpsonL6270(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each capability is a constant true rather than a value queried from the device.
        /// </summary>
        public override void GetIsCopier() => printerDevice.IsCopier = true;
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;
        public override void GetIsColor() => printerDevice.IsColor = true;
        public override void GetIsFax() => printerDevice.IsFax = true;
        public override void GetIsScan() => printerDevice.IsScan = true;

        public override string GetFirmwareVersion()
        {
            try
            {
                // Moves the third dot-separated part of the base version to the front, so
                // "1.02.AB" becomes "AB 1.02". A version with fewer than three parts, or a null
                // base value, throws inside the try and yields an empty string.
                var fw = base.GetFirmwareVersion().Split('.');
                return $"{fw[2]} {fw[0]}.{fw[1]}";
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
                // Any failure of the SNMP read or of ToString is caught and turns into an empty
                // serial.
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // Rastreia o preto!
            var tonerB = new Supply(SupplyType.TonerCartridge);
            // For each supply, the description OID and the level OID share the same last arc: 1 to
            // 4 for the inks and 5 for the box. Changing one index means changing both.
            tonerB.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
            // The single integer reading is assigned to both Level and StatusRemain.
            tonerB.Level = tonerB.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.1", printerDevice);
            // All five supplies get the same MaxCapacity of -2 instead of a value read from the
            // device.
            tonerB.MaxCapacity = -2;
            tonerB.ColorantValue = "Black";
            Statistic.AddSupply(printerDevice, tonerB);

            // Rastreia o ciano!
            var tonerC = new Supply(SupplyType.TonerCartridge);
            tonerC.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
            tonerC.Level = tonerC.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printerDevice);
            tonerC.MaxCapacity = -2;
            tonerC.ColorantValue = "Cyan";
            Statistic.AddSupply(printerDevice, tonerC);

            // Rastreia o magenta!
            var tonerM = new Supply(SupplyType.TonerCartridge);
            tonerM.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
            tonerM.Level = tonerM.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3", printerDevice);
            tonerM.MaxCapacity = -2;
            tonerM.ColorantValue = "Magenta";
            Statistic.AddSupply(printerDevice, tonerM);

            // Rastreia o amarelo!
            var tonereY = new Supply(SupplyType.TonerCartridge);
            tonereY.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
            tonereY.Level = tonereY.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4", printerDevice);
            tonereY.MaxCapacity = -2;
            tonereY.ColorantValue = "Yellow";
            Statistic.AddSupply(printerDevice, tonereY);

            // Rastreia a caixa de manutenção!
            var maintenanceBox = new Supply(SupplyType.MaintenanceKit);
            maintenanceBox.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.5", printerDevice).ToString();
            // The part number is the text after the last space, so "Maintenance Box X1" gives
            // "X1". With no space, LastIndexOf returns -1, the +1 makes the start 0, and the whole
            // description is used.
            maintenanceBox.PartNumber = maintenanceBox.Description.Substring(maintenanceBox.Description.LastIndexOf(' ') + 1);
            maintenanceBox.Level = maintenanceBox.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", printerDevice);
            maintenanceBox.MaxCapacity = -2;
            maintenanceBox.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, maintenanceBox);
        }

        public override void LoadCountersList()
        {
            // Carrega o engine padrão!
            new EpsonDefaultEngine(printerDevice).LoadCountersList();

            // Troca o tipo do contador para que ele seja o contador total e não contador total do scanner!
            foreach (var ctr in printerDevice.CountersList)
            {
                // Only the first CopierImpressions counter is retyped; the break ends the loop, so
                // any later one keeps its type.
                if (ctr.Type == CounterType.CopierImpressions)
                {
                    ctr.Type = CounterType.PrintedImpressions;
                    break;
                }
            }

            // Rastreia todos os contadores!
            var ctrF = new Counter(CounterType.AllImpressions);
            // Total and Color each add two readings. For example, totals 800 and 200 with colour
            // 300 and 100 give Total 1000 and Color 400, and the subtraction below gives Mono 600.
            ctrF.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice);
            ctrF.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);

            ctrF.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice);
            ctrF.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice);

            ctrF.Mono = ctrF.Total - ctrF.Color;

            // Added after the retyping loop, so this counter is never retyped by it.
            Statistic.AddCounter(printerDevice, ctrF);
        }
    }
}

/*
 * Reads a Develop ineo 280 over SNMP and reuses the Develop default engine for counters. Supplies
 * come from the base class and are then reshaped: every non-waste level is inverted against 100,
 * and drum units are set to -3. Counters start with the full engine set on the same device. The
 * engine's Procurement counter is replaced by one whose colour part sums three readings, and ten
 * more single-value counters are then appended from a second vendor OID range.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels
{
    public class DevelopIneo280 : DevelopStatistics
    {
        public DevelopIneo280(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var SupplyItem in PrinterDevice.SuppliesList)
            {
                if (!SupplyItem.Type.Equals(SupplyType.Waste))
                {
                    // The base value is stored as its complement here, so a reading of 30 becomes
                    // 70. Waste entries keep the base value.
                    SupplyItem.StatusRemain = 100 - SupplyItem.StatusRemain;
                }

                if (SupplyItem.Type.Equals(SupplyType.DrumUnit))
                {
                    // The drum check runs after the inversion, so -3 replaces the inverted level
                    // and drum entries never keep it.
                    SupplyItem.StatusRemain = -3;
                }
            }
        }

        public override void LoadCountersList()
        {
            // The engine is built on this model's PrinterDevice, so its counters are added for the
            // same device. It must run before the Procurement search below, which looks for the
            // engine's counter in PrinterDevice.CountersList.
            DevelopDefaultEngine develop = new(PrinterDevice);
            develop.LoadCountersList();

            // Remove Procurement
            foreach (var procurementItem in PrinterDevice.CountersList)
            {
                if (procurementItem.Type.Equals(CounterType.Procurement))
                {
                    PrinterDevice.CountersList.Remove(procurementItem);
                    // Only the first Procurement counter is removed, and leaving the loop right
                    // after Remove keeps the enumerator from moving on over the changed
                    // collection.
                    break;
                }
            }

            // Procurement - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1 (Mono) + OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1 (Magenta) + OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1 (Cyan) + OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1 (Yellow)
            var oidValue = new Counter(CounterType.Procurement)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", PrinterDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", PrinterDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", PrinterDevice)
            };
            // Color is the sum of three colour readings, so readings of 10, 20 and 30 with Mono
            // 100 give Color 60 and Total 160.
            oidValue.Total = oidValue.Mono + oidValue.Color;
            Statistic.AddCounter(PrinterDevice, oidValue);

            // PrintedScanner
            oidValue = new Counter(CounterType.PrintedScanner)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.1
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.1", PrinterDevice)
            };
            // Only Procurement was removed beforehand, so the engine's counters of this type and
            // of OriginalUnitPromotted, PrintedScannerMono and OriginalUnitOthers are still in the
            // list when these are added.
            Statistic.AddCounter(PrinterDevice, oidValue);

            // OriginalUnitPromotted
            oidValue = new Counter(CounterType.OriginalUnitPromotted)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.2
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.2", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // PrintedScannerMono
            oidValue = new Counter(CounterType.PrintedScannerMono)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.3
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.3", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // OriginalUnitOthers
            oidValue = new Counter(CounterType.OriginalUnitOthers)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.4
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.4", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // TaskInkjetCopiedMono
            oidValue = new Counter(CounterType.TaskInkjetCopiedMono)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.5
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.5", PrinterDevice)
            };
            // This counter and the ones after it are types the engine does not add. Each takes a
            // single Total with no mono or colour split.
            Statistic.AddCounter(PrinterDevice, oidValue);

            // DrumUnitPrinted
            oidValue = new Counter(CounterType.DrumUnitPrinted)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.6
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.6", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // DrumUnitPrintedColor
            oidValue = new Counter(CounterType.DrumUnitPrintedColor)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.7
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.7", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // DrumUnitPrintedMono
            oidValue = new Counter(CounterType.DrumUnitPrintedMono)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.8
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.8", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // TaskInkJetPrinted
            oidValue = new Counter(CounterType.TaskInkJetPrinted)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.9
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.9", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // TaskInkjetPrintedMono
            oidValue = new Counter(CounterType.TaskInkjetPrintedMono)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.10
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.10", PrinterDevice)
            };
            // The readings use the consecutive suffixes .1.1 to .1.10 of one vendor table, in the
            // same order the counters are added.
            Statistic.AddCounter(PrinterDevice, oidValue);
        }
    }
}

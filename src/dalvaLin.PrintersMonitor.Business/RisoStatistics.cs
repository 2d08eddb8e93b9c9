/*
 * Reads a Riso printer's model, serial number and page counters over SNMP, and picks a
 * model-specific subclass from the reported model name. GetRisoInstance queries the Riso model OID
 * first and falls back to the base Statistic lookup when that yields an empty name. The Counters
 * getter fills MyPrinter.CountersList as it runs and returns that same list, which
 * LoadCountersList then assigns to the printer. GetSingleCounter reuses an existing counter of the
 * requested type, so the two reads made for one type fill the same entry.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RisoModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RisoModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RisoModels.Helpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RisoModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    public abstract class RisoStatistics : Statistic, IRisoCounterProvider
    {
        internal static RisoStatistics GetRisoInstance(PrinterDevice printerDevice)
        {
            // Unqualified, this calls the Riso LoadModelName below, which always leaves Model
            // non-null, so the Length check that follows is safe.
            LoadModelName(ref printerDevice);

            if (printerDevice.Model.Length == 0)
            {
                Statistic.LoadModelName(ref printerDevice);
            }

            // Matching ignores case, and any other name, including an empty one, falls through to
            // RisoDefaultModel.
            switch (printerDevice.Model.ToLower())
            {
                case "comcolor 7050r": return new RisoComColor7050R(printerDevice);
                case "comcolor 7150r": return new RisoComColor7150R(printerDevice);
                default: return new RisoDefaultModel(printerDevice);
            }
        }

        public override void GetIsCopier()
        {
            MyPrinter.IsCopier = true;
        }

        public override void GetIsColor()
        {
            MyPrinter.IsColor = true;
        }

        public override void GetIsScan()
        {
            var modelHelper = new ModelHelper(MyPrinter.Model);

            // Only series 3050 is marked as having no scanner; any other series value counts as
            // able to scan.
            if (modelHelper.Series == 3050)
            {
                MyPrinter.IsScan = false;
                return;
            }

            MyPrinter.IsScan = true;
        }

        public static void LoadModelName(ref PrinterDevice printerDevice)
        {
            printerDevice.Model = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();

            // Turns a null or empty response into string.Empty so callers can test Model.Length
            // directly.
            if (string.IsNullOrEmpty(printerDevice.Model))
            {
                printerDevice.Model = string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            var result = SnmpHelper.GetResponse(".1.3.6.1.4.1.24807.1.2.2.1.1.2.1.2.1", MyPrinter).ToString();
            result = ClearSerialNumber(result);

            return result;
        }

        public override void LoadCountersList()
        {
            var modelHelper = new ModelHelper(MyPrinter.Model);
            // Reading through the interface runs the Counters getter, which returns
            // MyPrinter.CountersList itself.
            IRisoCounterProvider provider = this;
            MyPrinter.CountersList = provider.Counters;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        /// <summary>
        /// Reads one SNMP counter at the given index into the Mono and/or Color field of the first
        /// counter of this type, creating the counter if none exists.
        /// </summary>
        private void GetSingleCounter(int id, CounterType type, bool mono, bool color)
        {
            Counter basicCounter = null;

            foreach (var counter in MyPrinter.CountersList)
            {
                if (counter.Type == type)
                {
                    basicCounter = counter;
                    break;
                }
            }

            if (basicCounter == null)
            {
                basicCounter = new Counter(type);
                AddCounter(MyPrinter, basicCounter);
            }

            string value = string.Format(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.{0}", id);

            if (mono)
            {
                basicCounter.Mono = SnmpHelper.GetResponseInt32(value, MyPrinter);
            }

            if (color)
            {
                basicCounter.Color = SnmpHelper.GetResponseInt32(value, MyPrinter);
            }

            // Total is recomputed from both fields, so with color read as 500 and then mono as
            // 200, Total goes from 500 to 700.
            basicCounter.Total = basicCounter.Mono + basicCounter.Color;

            // A counter whose total is zero or negative is dropped; a later call for the same type
            // then creates a fresh one.
            if (basicCounter.Total <= 0)
            {
                MyPrinter.CountersList.Remove(basicCounter);
            }
        }

        public List<Counter> Counters
        {
            get
            {
                int total = 0;

                Counter total1 = new Counter(CounterType.Total);
                total1.Total = SnmpHelper.GetResponseInt32(OidGeneral, MyPrinter);
                total = total1.Total;
                AddCounter(MyPrinter, total1);

                Counter colorCopies = new Counter(CounterType.ColorCopies);
                // GetSingleCounter finds this ColorCopies entry below and replaces its Total with
                // Mono plus Color.
                colorCopies.Total = SnmpHelper.GetResponseInt32(OidGeneral, MyPrinter);
                AddCounter(MyPrinter, colorCopies);

                // Each type reads color from index n and mono from index n + 7: 1 and 8, 2 and 9,
                // 3 and 10, 4 and 11.
                GetSingleCounter(1, CounterType.BlackAndWhite, false, true);
                GetSingleCounter(8, CounterType.BlackAndWhite, true, false);

                GetSingleCounter(2, CounterType.ColorCopies, false, true);
                GetSingleCounter(9, CounterType.ColorCopies, true, false);

                GetSingleCounter(3, CounterType.BlackCopies, false, true);
                GetSingleCounter(10, CounterType.BlackCopies, true, false);

                GetSingleCounter(4, CounterType.Scans, false, true);
                GetSingleCounter(11, CounterType.Scans, true, false);

                return MyPrinter.CountersList;
            }
        }
    }
}

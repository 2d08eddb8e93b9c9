/*
 * Reports capabilities, firmware and page counters for one printer model over SNMP. The
 * constructor stores the device that every override reads and updates. Capability flags are fixed
 * values rather than device queries. Firmware text is built from a fixed set of table indexes.
 * Counters come from KonicaDefaultEngine, plus one counter derived from two of its results.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhubPressC1070p : KonicaStatistics
    {
        //Bizhub PRESS C1070P
        public KonicaMinoltaBizhubPressC1070p(PrinterDevice printerDevice) : base()
        {
            // Sets the inherited printerDevice field that all overrides below read, so
            // construction must happen before any of them runs.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags set by these methods are hard-coded for this model, not read from
        /// the device.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true; //is at same time Color and Monochrome
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            string Value = string.Empty;
            string Item = string.Empty;

            // Each key is a label and each value is the last index of the firmware OID, so every
            // entry adds one "label value" pair to the result.
            Dictionary<string, int> OidFirmware = new Dictionary<string, int>()
            {
                { "Image Control I1", 1 },
                { "Image Control I2", 2 },
                { "Image Control I3", 3 },
                { "Image Control I4", 4 },
                { "Image Control I5", 5 },
                { "Tonic T", 10 },
                { "Controller P1", 28 },
                { "Controller P2", 29 },
                { "Printer Sub CPU D", 30 },
                { "Browser W", 31 },
                { "Printer Control C", 32 }
            };
            try
            {
                foreach (KeyValuePair<string, int> Oid in OidFirmware)
                {
                    Item = SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.{Oid.Value}", this.printerDevice).ToString();
                    // Pairs are joined with "¬". For two entries the text reads "Image Control I1
                    // a¬Image Control I2 b¬" until the trailing separator is removed below.
                    Value += Oid.Key + " " + Item + "¬";
                }

                return Value.Remove(Value.Length - 1);
            }
            catch
            {
                // One failed read discards the pairs already collected, so the caller gets either
                // all entries or an empty string.
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            //Load Default Counters ".1.3.6.1.4.1.18334.1.1.1.5.1.2.1.4.0"
            KonicaDefaultEngine KonicaDefault = new(this.printerDevice);
            KonicaDefault.LoadCountersList();

            // List.Find returns null when no counter of that type was loaded. The subtraction then
            // throws, and with no catch here the exception leaves this method.
            Counter blackAndWhite = printerDevice.CountersList.Find(x => x.Type == (CounterType)20);
            Counter copy = printerDevice.CountersList.Find(x => x.Type == (CounterType)1);

            // Example: a type 20 total of 5000 and a type 1 total of 1200 give 3800, which is
            // stored as both Total and Color.
            int printer = blackAndWhite.Total - copy.Total;
            Counter Counter2424 = new Counter((CounterType)2424) { Total = printer, Color = printer };
            Statistic.AddCounter(this.printerDevice, Counter2424);
        }
    }
}

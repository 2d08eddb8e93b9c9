/*
 * Reads page counters from one device over SNMP and records them as typed counters, each holding
 * total, mono and color values. The constructor only stores the device and logs, and every SNMP
 * read happens in LoadCountersList. That method builds each counter, fills its fields from vendor
 * OIDs or by arithmetic, and passes it to Statistic.AddCounter against the same device. Supplies
 * come from the base class unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMP3002 : RicohStatistics
    {
        public RicohMP3002(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Derives Color as the absolute gap between Total and Mono, then drops the split when the
        /// parts no longer add up. Total 1000 and Mono 600 give Color 400, which checks out. Total
        /// 500 and Mono 700 give Color 200, and 700 + 200 is not 500, so Mono and Color both become
        /// 0 while Total stays. In effect the split survives only when Mono is at most Total.
        /// </summary>
        private void SetDiference(Counter c)
        {
            c.Color = Math.Abs(c.Total - c.Mono);
            if (c.Mono + c.Color != c.Total)
            {
                c.Mono = 0;
                c.Color = 0;
            }
        }

        public override void LoadCountersList()
        {
            Counter auxCounter = new Counter(CounterType.Total);
            auxCounter.Total = SnmpHelper.GetResponseInt32(RicohStatistics.OidGeneral, printerDevice);
            auxCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.22", printerDevice); //"Print + Scan";
            // This must run after both reads above, because it works from the Total and Mono just
            // set.
            SetDiference(auxCounter);
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.CopyTotal);
            auxCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", printerDevice); // "Send / Transfer";
            auxCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", printerDevice); // "Back-End Fax";
            // Total here is the sum of the two reads rather than a device value, so it always
            // matches Mono plus Color.
            auxCounter.Total = auxCounter.Mono + auxCounter.Color;
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.PrintTotal);
            auxCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17", printerDevice); //"Print: Color";
            auxCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", printerDevice); //"Print: Mono";
            auxCounter.Total = auxCounter.Mono + auxCounter.Color;
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.ScanTotal);
            auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice); //"Copier";
            auxCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", printerDevice); // "Copier: Mono";
            // Color is Total minus Mono, so 800 and 500 give 300; unlike the first counter,
            // SetDiference is not applied here.
            auxCounter.Color = auxCounter.Total - auxCounter.Mono;
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.CopyPrint);
            // Only Total is set for this counter; Mono and Color keep their initial values, and
            // the same holds for the last counter below.
            auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.47", printerDevice); //"Transmitted TX Pages";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.FaxTotal);
            auxCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.74", printerDevice);// "Received Color Pages";
            auxCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.75", printerDevice); //"Received Mono Pages";
            auxCounter.Total = auxCounter.Mono + auxCounter.Color;
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.Scanner);
            auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.69", printerDevice); //"Document Server";
            Statistic.AddCounter(printerDevice, auxCounter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}

/*
 * Reads statistics for one printer model by overriding the KyoceraStatistics hooks. The capability
 * getters set fixed flags on Device rather than querying it, while firmware, supplies and counters
 * come from SNMP reads through SnmpHelper against the same Device. The constructor must run first,
 * because every override reads or writes Device. The supply and counter loaders call the base
 * loader before anything else and then adjust the lists it filled. Toner entries gain part
 * numbers, and the counter list has some types zeroed, some removed and then rebuilt from vendor
 * OIDs.
 */
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa308ci : KyoceraStatistics
    {
        public KyoceraTaskAlfa308ci(Monitor.Business.PrinterDevice printerDevice)
        {
            // Device is assigned before the log line because the interpolated message reads its
            // Manufacturer, Model and IpAddressResolved.
            Device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }
        /// <summary>
        /// All five capability overrides set a constant true without contacting the device, so
        /// every unit handled by this class reports copier, fax, colour, duplex and scan.
        /// </summary>
        public override void GetIsCopier()
        {
            Device.IsCopier = true;
        }
        public override void GetIsFax()
        {
            Device.IsFax = true;
        }
        public override void GetIsColor()
        {
            Device.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            Device.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            Device.IsScan = true;
        }
        public override string GetFirmwareVersion()
        {
            string retorno = string.Empty +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.7", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.8", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.13", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.14", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.1", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.2", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.3", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.4", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.5", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.6", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.7", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.8", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.9", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.10", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.11", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.12", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.13", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.14", Device).ToString() + "¬" +
            SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.15", Device).ToString();
            return retorno;
        }
        public override void LoadSuppliesList()
        {
            // The base loader fills SuppliesList first. The loop below only overwrites PartNumber
            // on those entries and never adds or removes items, so it can walk the list directly.
            base.LoadSuppliesList();
            foreach (var item in Device.SuppliesList)
            {
                if (item.Type.Equals(Monitor.Business.Supplies.SupplyType.Toner))
                {
                    // Colorant names match case-insensitively with invariant culture, so "Cyan" or
                    // "CYAN" also match. Each colour reads a different last index of the same OID
                    // column: cyan 1, magenta 2, yellow 3, black 4. A toner with any other
                    // colorant keeps whatever PartNumber the base loader set.
                    if (item.ColorantValue.Equals("cyan", StringComparison.InvariantCultureIgnoreCase))
                    {
                        item.PartNumber = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", Device).ToString();
                    }
                    else if (item.ColorantValue.Equals("magenta", StringComparison.InvariantCultureIgnoreCase))
                    {
                        item.PartNumber = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", Device).ToString();
                    }
                    else if (item.ColorantValue.Equals("yellow", StringComparison.InvariantCultureIgnoreCase))
                    {
                        item.PartNumber = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", Device).ToString();
                    }
                    else if (item.ColorantValue.Equals("black", StringComparison.InvariantCultureIgnoreCase))
                    {
                        item.PartNumber = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", Device).ToString();
                    }
                }
            }
        }
        public override void LoadCountersList()
        {
            // The base counters load first so the loop can adjust them. It removes the base
            // MonoClickTotal, ColorClick and FaxPagesSent entries, so the entries of those types
            // added below come from vendor OIDs instead.
            base.LoadCountersList();
            // Iterates a ToList copy so that calling Remove on CountersList during the loop does
            // not change the sequence being enumerated.
            foreach (Monitor.Business.Counters.Counter item in Device.CountersList.ToList())
            {
                if (item.Type.Equals(Monitor.Business.Counters.CounterType.ColorClickTotal))
                {
                    // A ColorClickTotal entry stays in the list with its Total untouched, but its
                    // Mono and Color breakdowns are both set to 0.
                    item.Mono = item.Color = 0;
                }
                else if (item.Type.Equals(Monitor.Business.Counters.CounterType.MonoClickTotal) || item.Type.Equals(Monitor.Business.Counters.CounterType.ColorClick) || item.Type.Equals(Monitor.Business.Counters.CounterType.FaxPagesSent))
                {
                    Device.CountersList.Remove(item);
                }
            }

            // Each new counter sets only Total, from a 32-bit SNMP read, and leaves Mono and Color
            // as constructed. These first three recreate the FaxPagesSent, MonoClickTotal and
            // ColorClick types removed in the loop above.
            Monitor.Business.Counters.Counter mediaImpressoesColoridas = new(Monitor.Business.Counters.CounterType.FaxPagesSent);
            mediaImpressoesColoridas.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", Device);
            Statistic.AddCounter(Device, mediaImpressoesColoridas);


            Monitor.Business.Counters.Counter numeroCopiasP_B = new(Monitor.Business.Counters.CounterType.MonoClickTotal);
            numeroCopiasP_B.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", Device);
            Statistic.AddCounter(Device, numeroCopiasP_B);

            Monitor.Business.Counters.Counter numeroImpressoesColoridas = new(Monitor.Business.Counters.CounterType.ColorClick);
            numeroImpressoesColoridas.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", Device);
            Statistic.AddCounter(Device, numeroImpressoesColoridas);

            // The three scan counters read adjacent columns 10, 11 and 12 of one vendor table at
            // index 1.1, and are added the same way as the counters above.
            Monitor.Business.Counters.Counter numeroDigitalizacoesFnt = new(Monitor.Business.Counters.CounterType.ScanFromFaxStart);
            numeroDigitalizacoesFnt.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", Device);
            Statistic.AddCounter(Device, numeroDigitalizacoesFnt);

            Monitor.Business.Counters.Counter numeroDigitalizacoesEmail = new(Monitor.Business.Counters.CounterType.ScanFromEmailStart);
            numeroDigitalizacoesEmail.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", Device);
            Statistic.AddCounter(Device, numeroDigitalizacoesEmail);

            Monitor.Business.Counters.Counter numeroDigitalizacoesFtp = new(Monitor.Business.Counters.CounterType.ScanFromFtpStart);
            numeroDigitalizacoesFtp.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", Device);
            Statistic.AddCounter(Device, numeroDigitalizacoesFtp);
        }
    }
}

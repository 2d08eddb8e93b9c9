/*
 * Describes a monochrome multifunction model whose supplies are read entirely over SNMP and whose
 * counters combine the base class load with values scraped from the device's statistics web page.
 * The constructor stores the device and builds the page URL from its resolved address.
 * LoadCountersList then installs a certificate callback, authenticates or downloads to get HTML,
 * cuts it at a marker and maps labelled values onto counters. The callback and the page parsing
 * both read printerDevice, so the constructor must run before either.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    // MX611dhe Smart
    public class LexmarkMX611dhe : LexmarkStatistics
    {
        /// <summary>
        /// Built once at construction by string concatenation, so later changes to
        /// IpAddressResolved do not reach this URL.
        /// </summary>
        readonly string _urlCounters;

        public LexmarkMX611dhe(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            _urlCounters = "http://" + this.printerDevice.IpAddressResolved + "/cgi-bin/dynamic/printer/config/reports/devicestatistics.html";
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capability flags are fixed for this model rather than queried: copier, fax, duplex and
        /// scan are true and color is false.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Concatenates 13 index pairs from the .6 and .7 columns as "a b" separated by ¬. The
        /// trailing Replace binds to the last ToString only, so quote characters are stripped from
        /// the final value alone. Any exception during the 26 reads returns an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", printerDevice).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.12", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.12", printerDevice).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.13", printerDevice).ToString() + " " +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.13", printerDevice).ToString().Replace("\"", "");
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds three supplies from rows 1, 2 and 3 of one SNMP table instead of using the base
        /// load: toner, black image unit and maintenance kit. Each takes its description, level,
        /// maximum capacity and serial number from its own row index, using the same column for
        /// each field across all three.
        /// </summary>
        public override void LoadSuppliesList()
        {
            var supplyBlackToner = new Supply(SupplyType.PrinterTonerCartridge);
            supplyBlackToner.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.5.1.1", printerDevice).ToString();
            supplyBlackToner.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.16.1.1", printerDevice);
            supplyBlackToner.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.14.1.1", printerDevice);
            supplyBlackToner.StatusRemain = supplyBlackToner.CalcStatusSupply();
            supplyBlackToner.ColorantValue = "Black";
            supplyBlackToner.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.1", printerDevice).ToString();
            Statistic.AddSupply(printerDevice, supplyBlackToner);

            var supplyBlackImageUnit = new Supply(SupplyType.BlackImageUnit);
            supplyBlackImageUnit.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.5.1.2", printerDevice).ToString();
            supplyBlackImageUnit.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.16.1.2", printerDevice);
            supplyBlackImageUnit.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.14.1.2", printerDevice);
            supplyBlackImageUnit.StatusRemain = supplyBlackImageUnit.CalcStatusSupply();
            supplyBlackImageUnit.ColorantValue = "Black";
            supplyBlackImageUnit.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", printerDevice).ToString();
            Statistic.AddSupply(printerDevice, supplyBlackImageUnit);

            var supplyMaintenance = new Supply(SupplyType.Maintenance);
            supplyMaintenance.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.5.1.3", printerDevice).ToString();
            supplyMaintenance.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.16.1.3", printerDevice);
            supplyMaintenance.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.14.1.3", printerDevice);
            supplyMaintenance.StatusRemain = supplyMaintenance.CalcStatusSupply();
            // The maintenance kit has no colorant, so it gets the NoApply value instead of a
            // color.
            supplyMaintenance.ColorantValue = "NoApply";
            supplyMaintenance.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", printerDevice).ToString();
            Statistic.AddSupply(printerDevice, supplyMaintenance);
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Iterates a ToList snapshot so entries can be removed from CountersList during the
            // loop. The base-loaded CopyMono and UsbDirect counters are dropped because both are
            // added again below from the web page.
            foreach (var c in printerDevice.CountersList.ToList())
            {
                if (c.Type == CounterType.CopyMono)
                    printerDevice.CountersList.Remove(c);

                if (c.Type == CounterType.UsbDirect)
                    printerDevice.CountersList.Remove(c);
            }

            // Assigning ServicePointManager's callback replaces the process-wide handler used by
            // HttpWebRequest, so it governs later HTTPS requests in the process, not only this
            // device's.
            ServicePointManager.ServerCertificateValidationCallback = OnValidationCallback;
            // Guarantees a credential object, so the UserName and Password checks below never
            // dereference null.
            printerDevice.HttpCredential ??= new HttpCredential();

            HtmlHelper htmlHelper = new HtmlHelper();
            try
            {
                // If either credential field is not an empty string, the HTML comes from DoAuth;
                // otherwise the page is downloaded directly with a lexlang cookie attached.
                if (printerDevice.HttpCredential.UserName != "" || printerDevice.HttpCredential.Password != "")
                    htmlHelper.Content = DoAuth(printerDevice.IpAddressResolved);
                else
                {
                    AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlCounters}");
                    htmlHelper.Download(_urlCounters, true, new Cookie[] { new Cookie("lexlang", "16") });
                }
            }
            catch
            {
                // Rethrows unchanged, so an authentication or download failure leaves this method
                // after the base counters were loaded and the two removed counters were not
                // re-added.
                throw;
            }

            try
            {
                // Cuts the page to start at the first case-insensitive match of the marker, so
                // later label searches only see text after it. If the marker is missing, IndexOf
                // returns -1, Substring throws, and the catch at the end stops parsing with none
                // of the web counters added.
                int folIndex = htmlHelper.Content.ToLower().IndexOf("folhasdig.");
                htmlHelper.Content = htmlHelper.Content.Substring(folIndex);

                var copiampm = new Counter(CounterType.CopyMono);
                // Each counter is created and added whether or not its label was found; Total is
                // set from ValueBuffer only when the lookup succeeds.
                if (htmlHelper.GetValueAtRigthOf("cópia"))
                    copiampm.Total = htmlHelper.ValueBuffer;
                Statistic.AddCounter(printerDevice, copiampm);

                var usbDirect = new Counter(CounterType.UsbDirect);
                if (htmlHelper.GetValueAtRigthOf("usbdireta"))
                    usbDirect.Total = htmlHelper.ValueBuffer;
                Statistic.AddCounter(printerDevice, usbDirect);

                var copyDejam = new Counter(CounterType.CopyJamDetachTray);
                if (htmlHelper.GetValueAtRigthOfLastIndex("base"))
                    copyDejam.Total = htmlHelper.ValueBuffer;
                Statistic.AddCounter(printerDevice, copyDejam);

                var totalDuplexDejam = new Counter(CounterType.DuplexJamDetachTray);
                if (htmlHelper.GetValueAtRigthOfLastIndex("adfduplex"))
                    totalDuplexDejam.Total = htmlHelper.ValueBuffer;
                Statistic.AddCounter(printerDevice, totalDuplexDejam);

                var totalSimpleDejam = new Counter(CounterType.SimplexJamDetachTray);
                if (htmlHelper.GetValueAtRigthOfLastIndex("adfsimples"))
                    totalSimpleDejam.Total = htmlHelper.ValueBuffer;
                Statistic.AddCounter(printerDevice, totalSimpleDejam);

                var printMonoJobsCounter = new Counter(CounterType.PrintMonoPrintJobsImp);
                var printMonoJobSheetsCounter = new Counter(CounterType.PrintMonoJobSheets);
                if (htmlHelper.GetValueAtRigthOfLastIndex("rede"))
                {
                    // One lookup feeds both counters through a chained assignment, so on success
                    // they hold the same value, and on failure neither Total is set.
                    printMonoJobSheetsCounter.Total = printMonoJobsCounter.Total = htmlHelper.ValueBuffer;
                }
                Statistic.AddCounter(printerDevice, printMonoJobsCounter);
                Statistic.AddCounter(printerDevice, printMonoJobSheetsCounter);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Accepts a certificate that has no policy errors. Otherwise it accepts only when the
        /// sender is an HttpWebRequest whose URI host equals the device's resolved address,
        /// compared ignoring case. A null IpAddressResolved gives a null string, which never equals
        /// a host, so the certificate is then rejected.
        /// </summary>
        private bool OnValidationCallback(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
                return true;

            return sender is HttpWebRequest request
                && string.Equals(request.RequestUri.Host, printerDevice.IpAddressResolved?.ToString(), StringComparison.OrdinalIgnoreCase);
        }
    }
}

/*
 * Wraps a clone of a printer device together with a Statistic instance so that counters and
 * supplies can be loaded on demand. It also provides a static routine that checks whether a device
 * is reachable and picks an SNMP entry for it. Every Load method delegates to the Statistic built
 * in the constructor. LoadSnmpEntry changes the caller's device directly through ref.
 */
using dalvaLin.Monitor.Business;
using System.Collections.Generic;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Communication;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using System.Linq;
using System;

namespace dalvaLin.PrintersMonitor.Business
{
    public class DataInformation
    {
        #region Private members

        private Statistic _statistic;
        private PrinterDevice _internalPrinterDevice;

        #endregion

        #region Public Methods

        public PrinterDevice PrinterDevice
        {
            get
            {
                return this._internalPrinterDevice;
            }
        }

        public DataInformation(PrinterDevice printerDevice, object customFeatures = null, bool enablePrintTest = true)
        {
            // Works on a clone obtained through ICloneable, and PrinterDevice returns that clone
            // rather than the argument passed in.
            this._internalPrinterDevice = (PrinterDevice)((ICloneable)printerDevice).Clone();

            // customFeatures is cast with as, so any object that is not a PrinterCustomFeatures
            // reaches GetInstance as null.
            this._statistic = Statistic.GetInstance(this._internalPrinterDevice, customFeatures as PrinterCustomFeatures, enablePrintTest);
        }

        /// <summary>
        /// Executa a query para carregar os contadores
        /// </summary>
        public void LoadCountersAndSupplies()
        {
            this._statistic.LoadCountersList();
            this._statistic.LoadSuppliesList();
        }
        
        public void LoadSupplies()
        {
            this._statistic.LoadSuppliesList();
        }

        public void LoadCounters()
        {
            this._statistic.LoadCountersList();
        }

        /// <summary>
        /// Reads and validates the machine's snmp entry, if it fails, then reads another snmp entry and validates it
        /// </summary>
        public static void LoadSnmpEntry(ref PrinterDevice printerDevice, List<SnmpEntry> snmpEntries, bool enablePingTest)
        {
            string pingMessages = string.Empty;

            // When the ping test is enabled and fails, the collected ping messages become the
            // inner exception. No entry is tried in that case.
            if (enablePingTest && !Statistic.DoPing(printerDevice.AddressName, ref pingMessages))
            {
                throw new PingException($"Couldn't ping to ip: {printerDevice.IpAddressResolved}", new Exception(pingMessages));
            }

            printerDevice.IpAddressResolved = Statistic.ResolveDNS(printerDevice.AddressName);

            int currentSnmpID = printerDevice.SnmpEntry != null ? printerDevice.SnmpEntry.Id : 0;

            // OrderByDescending on a bool key puts the entry whose Id matches the current one
            // first. The sort is stable, so the rest keep their order: ids 3,5,7 with current 5
            // become 5,3,7.
            List<SnmpEntry> listSnmpEntriesIdAjusted = snmpEntries.OrderByDescending(s => s.Id == currentSnmpID).ToList();

            foreach (SnmpEntry snmpEntry in listSnmpEntriesIdAjusted)
            {
                printerDevice.SnmpEntry = snmpEntry;

                if (Statistic.ValidateSnmpCredential(printerDevice))
                {
                    return;
                }
            }

            // If no entry validates, the device keeps the first entry of the ordered list, which
            // is the previous entry when it is present. An empty list makes First throw
            // InvalidOperationException.
            printerDevice.SnmpEntry = listSnmpEntriesIdAjusted.First();
        }

        #endregion
    }
}

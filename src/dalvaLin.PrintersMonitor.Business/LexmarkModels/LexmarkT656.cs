/*
 * Reads counters and supply statuses for a device on top of the base Lexmark reader. After the
 * base counter load, a Print counter taken from one SNMP value is added through
 * Statistic.AddCounter. After the base supply load, each supply's StatusRemain is overwritten from
 * NpapHelper.
 */
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkT656 : LexmarkStatistics
    {
        #region "Objetos"

        #endregion

        #region "Propriedades"

        #endregion

        #region "Metodos/Funcoes"

        public LexmarkT656(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            //Modificado para forçar para coletar os contadores somente pelo snmp.
            Counter counter = new Counter(CounterType.Print);
            // Total and Mono receive the same reading, so this counter carries no color share.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.2.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            //Leaving here because the npap getter is no longer wrapped.
            NpapHelper helper = new NpapHelper(printerDevice.IpAddressResolved);
            List<int> statuses = helper.GetAllSuppliesStatus();

            // Statuses are matched to supplies by position. The statuses list needs at least as
            // many entries as SuppliesList, or the indexer throws.
            for (int i = 0; i < this.printerDevice.SuppliesList.Count; i++)
            {
                this.printerDevice.SuppliesList[i].StatusRemain = statuses[i];
            }
        }

        #endregion 
    }
}

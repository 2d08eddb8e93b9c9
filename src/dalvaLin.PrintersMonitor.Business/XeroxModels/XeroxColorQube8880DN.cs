/*
 * Adjusts the shared Xerox reading for one device over SNMP. GetFirmwareVersion builds one
 * labelled string from five hrSWInstalledName entries. LoadCountersList keeps the base class's
 * counter loading, then clears the mono and colour split of every ColorfulImpressionsColor counter
 * in the device's list.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxColorQube8880DN : XeroxStatistics
    {
        public XeroxColorQube8880DN(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        // Metodo para recuperar a versão do firmware da Impressora
        public override string GetFirmwareVersion()
        {
            // Parts follow the fixed order of software indexes 2500, 4, 1, 3 and 2, each labelled
            // and joined by '¬', giving "System:a¬Operating
            // System:b¬PostScript:c¬Engine:d¬Network:e".
            return "System:" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.2500", this.printerDevice).ToString() +
               "¬Operating System:" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.4", this.printerDevice).ToString() +
               "¬PostScript:" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.1", this.printerDevice).ToString() +
               "¬Engine:" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.3", this.printerDevice).ToString() +
               "¬Network:" + SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.2", this.printerDevice).ToString();

        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (Counter counter in this.printerDevice.CountersList)
            {
                if (counter.Type == CounterType.ColorfulImpressionsColor)
                {
                    // The chained assignment sets Color to 0 and then Mono to 0, and Total keeps
                    // the value the base class gave it.
                    counter.Mono = counter.Color = 0;
                }
            }
        }
    }
}

/*
 * Adapts the shared Xerox statistics to a WorkCentre 3345. After the base supply load, rows
 * reported as other unit are retyped as drums. Fax print counters are zeroed after the base
 * counter load, and the firmware string is built from the SNMP system description.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre3345 : XeroxStatistics
    {
        /// <summary>
        /// Initiates an instance of this class.  Assignes a <see cref="dalvaLin.Monitor.Business.PrinterDevice"/> to this class.
        /// </summary>
        /// <param name="printerDevice">A <see cref="dalvaLin.Monitor.Business.PrinterDevice"/> object loaded with data.</param>
        public XeroxWorkCentre3345(PrinterDevice printerDevice)
        {
            printer = printerDevice;
            AgentSDK.Log.Debug($@"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            //get all common supplies
            base.LoadSuppliesList();

            //for the supplies that need to be reworked 
            foreach (Supply supply in printer.SuppliesList)
            {
                //Image Kit
                if (supply.Type == SupplyType.OtherUnit)
                {
                    supply.Type = SupplyType.Drum;
                }
            }
        }
        /// <summary>
        /// Zeroes both values of each FaxPrintedMono counter after the inherited load.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            foreach (Counter counter in printer.CountersList)
            {
                if (counter.Type == CounterType.FaxPrintedMono)
                {
                    counter.Mono = counter.Color = 0;
                }
            }
        }

        public override string GetFirmwareVersion()
        {
            // The system description is split on commas, and the last space-separated word of each
            // of the first three parts is labelled, so "X 1.0, N 2.0, U 3.0" gives "System
            // Software Version:1.0¬Network Controller:2.0¬User Interface:3.0". A reply with fewer
            // than three parts throws an index error, which this method does not catch.
            string[] oidResponse = SnmpHelper.GetResponse("1.3.6.1.2.1.1.1.0", printer).ToString().Split(',');

            string[] printerSoftWare = oidResponse[0].Split(' ');
            string[] printerNetworkController = oidResponse[1].Split(' ');
            string[] printerUserInterface = oidResponse[2].Split(' ');

            string fwString = "System Software Version:"
                    + printerSoftWare[printerSoftWare.Length - 1]
                    + "¬Network Controller:"
                    + printerNetworkController[printerNetworkController.Length - 1]
                    + "¬User Interface:"
                    + printerUserInterface[printerUserInterface.Length - 1];
            return fwString;
        }

    }
}

/*
 * Reports a WorkCentre 3335 as a mono copier with duplex, fax and scan, without querying the
 * device for these flags. The firmware text comes from the SNMP system description, and fax print
 * counters are zeroed after the base counter load. The base supply list is then reworked: the
 * toner row and the row reported as other unit get part and serial numbers parsed from supply
 * description rows 1 and 2. Both parsers catch their own errors and leave an empty string on
 * failure.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre3335 : XeroxStatistics
    {
        /// <summary>
        /// Initiates an instance of this class.  Assignes a <see cref="dalvaLin.Monitor.Business.PrinterDevice"/> to this class.
        /// </summary>
        /// <param name="printerDevice">A <see cref="dalvaLin.Monitor.Business.PrinterDevice"/> object loaded with data.</param>
        public XeroxWorkCentre3335(PrinterDevice printerDevice)
        {
            printer = printerDevice;
            AgentSDK.Log.Debug($@"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }


        public override void GetIsColor()
        {
            printer.IsColor = false;
        }
        public override void GetIsCopier()
        {
            printer.IsCopier = true;
        }
        public override void GetIsDuplex()
        {
            printer.IsDuplex = true;
        }
        public override void GetIsFax()
        {
            printer.IsFax = true;
        }
        public override void GetIsScan()
        {
            printer.IsScan = true;
        }
        public override string GetFirmwareVersion()
        {
            string response = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printer).ToString();
            int indexOfSoftware = response.IndexOf("; ");
            try
            {
                    // Drops everything before the first "; ", then removes "; " and turns ", "
                    // into "¬", so "A; B, C" becomes "B¬C". With no "; " the index is -1, Remove
                    // throws, and the base version is returned instead.
                    return response.Remove(0, indexOfSoftware).Replace("; ", "").Replace(", ", "¬").TrimEnd().TrimStart();
            }
            catch
            {
                return base.GetFirmwareVersion();
            }
        }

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

        public override void LoadSuppliesList()
        {
            //get all common supplies
            base.LoadSuppliesList();

            //for the supplies that need to be reworked 
            foreach (Supply supply in printer.SuppliesList)
            {
                //Toner
                if (supply.Type == SupplyType.Toner)
                {
                    // Toner values come from supply description row 1, whatever row this toner
                    // entry was read from.
                    GetPartNumber(supply, ".1.3.6.1.2.1.43.11.1.1.6.1.1");
                    GetSerialNumberSupply(supply, ".1.3.6.1.2.1.43.11.1.1.6.1.1");
                }
                //Image Kit
                if (supply.Type == SupplyType.OtherUnit)
                {
                    // The row reported as other unit is relabelled a black drum and read from
                    // supply row 2.
                    supply.Type = SupplyType.Drum;
                    supply.ColorantValue = "Black";
                    GetPartNumber(supply, ".1.3.6.1.2.1.43.11.1.1.6.1.2");
                    GetSerialNumberSupply(supply, ".1.3.6.1.2.1.43.11.1.1.6.1.2");
                }
            }

        }

        /// <summary>
        /// Get the supplies serial number
        /// </summary>
        /// <param name="supply"><see cref="dalvaLin.Monitor.Business.Supplies.Supply"/> class object</param>
        private void GetSerialNumberSupply(Supply supply, string oid)
        {
            try
            {
                string response = SnmpHelper.GetResponse(oid, printer).ToString();
                int indexOfSerial = response.IndexOf("S/N ");
                // Keeps the text after "S/N ". If "CRUM-" appears anywhere, the first five
                // characters are dropped, so "T; S/N CRUM-123" gives "123". A reply without "S/N "
                // makes Remove throw and leaves the serial empty.
                string serial = response.Remove(0, indexOfSerial).Replace("S/N ", "");
                if (serial.Contains("CRUM-"))
                {
                    serial = serial.Remove(0, 5);
                }
                supply.SerialNumber = serial;
            }
            catch
            {
                supply.SerialNumber = string.Empty;
            }
        }

        /// <summary>
        /// Get the supplies part number
        /// </summary>
        /// <param name="supply"><see cref="dalvaLin.Monitor.Business.Supplies.Supply"/> class object</param>
        private void GetPartNumber(Supply item, string oid)
        {
            try
            {
                string response = SnmpHelper.GetResponse(oid, printer).ToString();
                int indexOfPn = response.IndexOf("P/N ");
                // The part number is the text after "P/N " up to the first ';', so "T P/N 106R0;
                // S/N 9" gives "106R0". A missing "P/N " or ';' gives a negative index, Remove
                // throws, and the part number is left empty.
                string pn = response.Remove(0, indexOfPn).Replace("P/N ", "");
                int indexOfSerial = pn.IndexOf(';');
                pn = pn.Remove(indexOfSerial, pn.Length - indexOfSerial);
                item.PartNumber = pn;
            }
            catch
            {
                item.PartNumber = string.Empty;
            }
        }
    }
}

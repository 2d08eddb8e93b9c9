/*
 * Specializes the Xerox reader for a WorkCentre 6605dn. Capability checks are hard-wired to true
 * rather than queried, and the firmware version is cut out of the SNMP system description. The
 * displayed counter is set from two vendor-specific SNMP values. The base supply list is
 * post-processed to clean part numbers, retype the belt unit and read each matched supply's
 * maximum capacity from a fixed row. Both load overrides call the base first and then edit the
 * lists it left on the device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre6605dn : XeroxStatistics
    {
        public XeroxWorkCentre6605dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// This and the following capability overrides set the flag without reading anything from
        /// the device.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Drops everything through the first "; " and everything from two characters
                // before "pcl5", then turns ", " separators into "¬". For example, "X; System 1.2,
                // Net 3.4, PCL5e" gives "System 1.2¬Net 3.4". With no "pcl5" the Remove index is
                // negative, it throws, and an empty string is returned.
                string response = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString();
                response = response.Remove(0, response.IndexOf("; ") + 2);
                response = response.Remove(response.ToLower().IndexOf("pcl5") - 2);
                return $"{response.Replace(", ", "¬")}";
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // Both values are read before the list is checked, then either written into existing
            // displayed counters or used to build a new one.
            int lastCounterMenos = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", printerDevice);
            int lastCounterColor = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.25", printerDevice);

            // Every displayed counter in the list receives the same values.
            if (printerDevice.CountersList.Exists(counter => counter.Type == CounterType.DisplayedCounter))
            {
                foreach (Counter counter in printerDevice.CountersList)
                {
                    if (counter.Type == CounterType.DisplayedCounter)
                    {
                        counter.Mono = lastCounterMenos;
                        counter.Color = lastCounterColor;
                        counter.Total = lastCounterMenos + lastCounterColor;
                    }
                }
            }
            else
            {
                Counter counter = new Counter(CounterType.DisplayedCounter);
                counter.Mono = lastCounterMenos;
                counter.Color = lastCounterColor;
                counter.Total = lastCounterColor + lastCounterMenos;
                Statistic.AddCounter(printerDevice, counter);
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in base.printerDevice.SuppliesList)
            {
                try
                {
                    // Keeps the text after the first "pn", blanks "#" and trims, e.g. "PN#123"
                    // gives "123". A null part number throws here and is caught as empty.
                    if (supply.PartNumber.ToLower().Contains("pn#"))
                    {
                        supply.PartNumber = supply.PartNumber.Substring(supply.PartNumber.ToLower().IndexOf("pn") + 2).Replace('#', ' ').Trim();
                    }
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }

                // Retyping happens before the type checks below, so the belt unit gets the belt
                // capacity row in the same pass.
                if (supply.Description.ToLower().Contains("unidade da correia"))
                {
                    supply.Type = SupplyType.BeltCartridge;
                }
                // --> Busca maxCapacity Cians
                if (supply.Type == SupplyType.TonerCartridge)
                {
                    // Rows are fixed per Portuguese colour word, not per supply position. A toner
                    // whose description has none of these words keeps the base's capacity.
                    if (supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                    }
                    if (supply.Description.ToLower().Contains("magenta"))
                    {
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
                    }
                    if (supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
                    }
                    if (supply.Description.ToLower().Contains("preto"))
                    {
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
                    }
                }
                // These types also read one fixed row each, regardless of where the supply sits in
                // the list.
                if (supply.Type == SupplyType.Opc)
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", printerDevice);
                }
                if (supply.Type == SupplyType.WasteBox)
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", printerDevice);
                }
                if (supply.Type == SupplyType.MaintenanceKit)
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", printerDevice);
                }
                if (supply.Type == SupplyType.BeltCartridge)
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", printerDevice);
                }
            }
        }
    }
}

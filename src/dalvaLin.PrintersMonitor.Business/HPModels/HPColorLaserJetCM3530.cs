/*
 * Reads capabilities, firmware, supplies and counters for one HP colour multifunction model over
 * SNMP, with capability flags fixed to true rather than queried. Counters are built in layers: the
 * generic FutureSmart engine runs first, its Paper counter is dropped, and the scan and duplex
 * engines add theirs. A TotalPrint counter and a FullColor counter, summed by walking three OID
 * subtrees, are then appended. GetValueFromByteArray both decodes one value and advances the
 * walk's OID.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Globalization;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetCM3530 : HPStatistics
    {
        public HPColorLaserJetCM3530(PrinterDevice printerDevice)
        {
            device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");     
        }

        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }
        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }
        public override void GetIsColor()
        {
            device.IsColor = true;
        }
        public override void GetIsFax()
        {
            device.IsFax = true;
        }
        public override void GetIsScan()
        {
            device.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {

                // Both readings are hex-decoded and lose their first two characters before being
                // joined with '¬'; any exception, such as a decoded string shorter than two
                // characters, yields an empty version.
                string dataCode = HexToString(SnmpHelper.GetResponse(@".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device)).Remove(0, 2);
                string revision = HexToString(SnmpHelper.GetResponse(@".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", device)).Remove(0, 2);
                return dataCode + "¬" + revision;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {            
            // The base call fills SuppliesList, so the adjustments below must run after it.
            base.LoadSuppliesList();
            // Fix for part number
            foreach (Supply item in device.SuppliesList)
            {
                // Toner is reported as Consumable and keeps its part number
                if(item.Type == SupplyType.Toner)
                {
                    item.Type = SupplyType.Consumable;
                } else
                {
                    // Non-toner supplies get their part number parsed from the description, with
                    // MaintenanceKit renamed to Maintenance first.
                    if (item.Type == SupplyType.MaintenanceKit) 
                    {
                        item.Type = SupplyType.Maintenance;
                    }
                    item.PartNumber = HPStatistics.GetPartNumberFromDescription(item.Description);
                }
            }        
        }

        public override void LoadCountersList()
        {
            HPFutureSmartDefault impression = new HPFutureSmartDefault(device);
            impression.LoadCountersList();
            //Remove artificial if detected in base function
            foreach (Counter count in device.CountersList.ToList())
            {
                if (count.Type == CounterType.Paper)
                {
                    device.CountersList.Remove(count);
                    break; // once artificial removed, we can break loop.
                }
            }

            HPScan scanningg = new HPScan(device);
            scanningg.LoadCountersList();

            HPDuplexEngine duplexes = new HPDuplexEngine(device);
            duplexes.LoadCountersList();

            // Total reading from HP specific oid
            Counter counter;
            counter = new Counter(CounterType.TotalPrint);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, device);
            counter.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", device);
            // Mono is Total minus Color without a check, e.g. 1000 and 300 give 700.
            counter.Mono = counter.Total - counter.Color;            
            Statistic.AddCounter(device, counter);

            counter = new Counter(CounterType.FullColor);
            string oid = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.5.1.0";            
            // Each pass adds the value at the current OID and moves oid to the next one; the walk
            // stops once the returned OID no longer contains the subtree prefix.
            while (oid.Contains(@"1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.5"))
            {
                counter.Mono += GetValueFromByteArray(ref oid);
            }

            string oid2 = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.5.1.0";            
            while (oid2.Contains(@"1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.5"))
            {
                counter.Color += GetValueFromByteArray(ref oid2);
            }

            string oid3 = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.7.1.0";            
            while (oid3.Contains(@"1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.7"))
            {
                counter.Total += GetValueFromByteArray(ref oid3);
            }

            Statistic.AddCounter(device, counter);
        }

        /// <summary>
        /// Obtains an integer from a byte array
        /// </summary>
        /// <param name="oid">OID string in from device to start obtaining values</param>
        private int GetValueFromByteArray(ref string oid)
        {
            // Get the initial byte array containing the information from the device. 
            byte[] oidBytes = (byte[])SnmpHelper.GetResponseArray(oid, device);
            // Passing oid by ref lets the get-next call rewrite it, which is what advances the
            // caller's while loop; the value it reads is discarded.
            SnmpHelper.GetNextResponseInt32(ref oid, device); //Do not save in a variable, just force update of OID.   
            int currentCount = 0;
            // A null response counts as 0, but oid has already advanced, so the walk still moves
            // on.
            if (oidBytes != null)
            {
                Array.Reverse(oidBytes, 0, oidBytes.Length);
                // After reversal, ToSingle reads the first four bytes, which in a longer array
                // were the last four received; Convert.ToInt32 rounds to nearest with ties to
                // even, so 12.5 becomes 12, and fewer than four bytes throws.
                currentCount = Convert.ToInt32(BitConverter.ToSingle(oidBytes, 0), CultureInfo.InvariantCulture);
            }
            return currentCount;
        }
    }
}

/*
 * Reports a fixed set of capabilities for one colour multifunction model and reads its firmware,
 * maintenance supplies and page counters over SNMP onto the Device stored by the constructor.
 * Supplies come from one private OID read as hex bytes. PrivateMibInfoMaintenance parses those
 * bytes, and the entries are then filtered and retyped by their description. Counters start from
 * the base class list, so base.LoadCountersList must run first. The list is then pruned, zeroed or
 * overwritten with values from fixed OIDs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCL8690CDW : BrotherStatistics
    {
        /// <summary>
        /// Stores the device that every SNMP call and flag setter below uses, then logs which
        /// device is being read.
        /// </summary>
        public MFCL8690CDW(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        /// <summary>
        /// These capabilities are set to true for this model and are never read from the device.
        /// </summary>
        public override void GetIsCopier()
        {
            this.Device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.Device.IsFax = true;
        }

        public override void GetIsColor()
        {
            this.Device.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this.Device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.Device.IsScan = true;
        }

        /// <summary>
        /// Builds three parts joined by '¬'. The first is the trimmed first response. The second
        /// and third each join two responses with a space, after cutting a fixed 7- or 9-character
        /// prefix and stripping double quotes. A response shorter than its cut makes Remove throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override string? GetFirmwareVersion()
        {
            string firmFusor = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.1240.6.5.0", Device).ToString().Trim();
            string firmMFP = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", Device).ToString().Remove(0, 7).Replace("\"", "") + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.8", Device).ToString().Remove(0, 9).Replace("\"", "");
            string firmPCP = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.9", Device).ToString().Remove(0, 7).Replace("\"", "") + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.10", Device).ToString().Remove(0, 9).Replace("\"", "");

            return firmFusor + "¬" + firmMFP + "¬" + firmPCP;
        }

        public override void LoadSuppliesList()
        {

            string strSnmpResponse = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", Device).ToString();
            if (strSnmpResponse.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[]? segmentosHex = null;
                // When the text has no " ff" or "-ff", the OID is read again as raw bytes, which
                // BitConverter.ToString renders as uppercase pairs joined by '-', e.g. 01 04 20
                // becomes "01-04-20".
                if (!strSnmpResponse.ToLower().Contains(" ff") && !strSnmpResponse.ToLower().Contains("-ff"))
                {
                    strSnmpResponse = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", Device) as byte[]).Trim();

                    // Longest patterns are replaced first. "01-04-20-20-20" becomes
                    // "01-04-00-00-00"; replacing "01-04-20" first would give "01-04-00-20-20".
                    strSnmpResponse = strSnmpResponse.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    strSnmpResponse = strSnmpResponse.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    strSnmpResponse = strSnmpResponse.Replace("01-02-20", "01-02-00");

                }

                // A single segment means the text was space-separated, so it is split again on
                // spaces. Any segment that is not one hex byte, such as an empty one from doubled
                // spaces, makes Byte.Parse throw.
                segmentosHex = strSnmpResponse.Trim().Split('-');
                if (segmentosHex.Length == 1)
                {
                    segmentosHex = strSnmpResponse.Trim().Split(' ');
                }

                List<byte> byteAdress = [];
                foreach (string segmentoHex in segmentosHex)
                {
                    byteAdress.Add(Byte.Parse(segmentoHex, NumberStyles.HexNumber));
                }


                PrivateMibInfoMaintenance maintenanceSupply = new(byteAdress);
                maintenanceSupply.DoParser();

                // Iterates over a copy so entries can be removed from SuppliesList inside the
                // loop. Matching is a case-insensitive substring test, and the tests are not
                // exclusive.
                foreach (Supply sup in new List<Supply>(maintenanceSupply.SuppliesList))
                {

                    // Any description containing "ink" or "unit" is dropped. A later retype
                    // therefore survives only when neither word appears, e.g. "Laser Unit" is
                    // removed rather than kept as LaserUnit.
                    if (sup.Description.ToLower().Contains("ink") || sup.Description.ToLower().Contains("unit"))
                    {
                        maintenanceSupply.SuppliesList.Remove(sup);
                    }


                    if (sup.Description.ToLower().Contains("belt"))
                    {
                        sup.Type = SupplyType.TransferUnit;
                    }
                    if (sup.Description.ToLower().Contains("laser"))
                    {
                        sup.Type = SupplyType.LaserUnit;
                    }
                    if (sup.Description.ToLower().Contains("fuser"))
                    {
                        maintenanceSupply.SuppliesList.Remove(sup);
                    }
                    if (sup.Description.ToLower().Contains("pf kit"))
                    {
                        sup.Type = SupplyType.UnitRegistration;

                    }

                }

                this.Device.SuppliesList = maintenanceSupply.SuppliesList;
            }
            catch
            {
                // Failures reach the caller unchanged, and Device.SuppliesList is left as it was
                // because the assignment above never ran.
                throw;
            }
        }

        /// <summary>
        /// Relies on base.LoadCountersList having filled Device.CountersList. The loop walks a copy
        /// so Fax counters can be removed while iterating.
        /// </summary>
        public override void LoadCountersList()
        {

            base.LoadCountersList();

            foreach (Counter counter in new List<Counter>(Device.CountersList))
            {
                if (counter.Type == CounterType.Fax)
                {
                    Device.CountersList.Remove(counter);
                }
                if (counter.Type == CounterType.All)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }

                if (counter.Type == CounterType.Copies)
                {
                    // Copies take their total, mono and colour from indices 1, 3 and 2, replacing
                    // whatever the base class set.
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", Device);
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", Device);
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", Device);
                }

                if (counter.Type == CounterType.Prints)
                {
                    // Prints read mono from index 9 and colour from index 8, in the same order as
                    // the copy indices 3 and 2.
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", Device);
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", Device);
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", Device);
                }
            }
        }
    }
}

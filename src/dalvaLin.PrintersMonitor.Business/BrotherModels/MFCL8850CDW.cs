/*
 * Reports a fixed set of capabilities for a colour multifunction model and reads its counters and
 * maintenance supplies over SNMP into the Device set by the constructor. Counters are built from
 * scratch. Five fixed counters come from known OIDs. A kind table is then probed index by index
 * until an index answers empty, and each row whose kind code is listed adds one more counter.
 * Supplies use the same hex-byte parse as MFCL8690CDW, then drop entries described as fuser unit,
 * ink or laser unit.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCL8850CDW : BrotherStatistics
    {
        public MFCL8850CDW(PrinterDevice printerDevice)
        {
            // Stores the device used by every SNMP read and flag setter below, then logs which
            // device is being read.
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        /// <summary>
        /// These capabilities are set to true for this model and never queried from the device.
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
        /// Does not call the base implementation, so every counter comes from the OIDs below and is
        /// registered through Statistic.AddCounter. OidGeneral is inherited from BrotherStatistics.
        /// </summary>
        public override void LoadCountersList()
        {

            // Brother counters
            Counter counterAll = new Counter(CounterType.All);
            counterAll.Total = SnmpHelper.GetResponseInt32(OidGeneral, Device);
            Statistic.AddCounter(this.Device, counterAll);

            // In each fixed group the first index is the total, the second colour and the third
            // mono: prints 4–6, fax 7–9, copies 1–3.
            Counter counterPrint = new Counter(CounterType.Prints);
            counterPrint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", Device);
            counterPrint.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", Device);
            counterPrint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", Device);
            Statistic.AddCounter(this.Device, counterPrint);

            Counter counterScan = new Counter(CounterType.Scans);
            // The scan total is the sum of three table rows, e.g. 10 + 5 + 0 gives 15. Colour and
            // mono are not set.
            counterScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", Device);
            counterScan.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", Device);
            counterScan.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", Device);
            Statistic.AddCounter(this.Device, counterScan);

            Counter counterFax = new Counter(CounterType.Fax);
            counterFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", Device);
            counterFax.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", Device);
            counterFax.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", Device);
            Statistic.AddCounter(this.Device, counterFax);

            Counter counterCopies = new Counter(CounterType.Copies);
            counterCopies.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", Device);
            counterCopies.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", Device);
            counterCopies.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", Device);
            Statistic.AddCounter(this.Device, counterCopies);

            // Counts the rows of the kind table. i starts at 0 and is incremented before each
            // probe, so index 1 is probed first. The loop stops at the first index whose response
            // text is empty. If rows 1–5 answer and row 6 is empty, i ends at 6. If row 1 is
            // empty, i is 1 and the loop below reads nothing.
            int i = 0;
            int printCounterKind = 0;
            do
            {
                i++;
            }
            while (
                    !string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i, Device).ToString())
                    &&
                    !string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i, Device).ToString())
                  );


            // Visits rows 1 to i-1. Each row's kind comes from column .2 and its value from column
            // .3 at the same index. A kind that does not parse as an int is skipped. A parsed kind
            // that no case lists falls to default and adds nothing. A kind repeated at two indices
            // adds two counters.
            for (int loopCount = 1; loopCount < i; loopCount++)
            {
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + loopCount, Device).ToString(), out printCounterKind))
                {
                    // Several kind codes share one counter type, and the mapping is taken as
                    // written. In every case Mono is set equal to Total only when Device.IsColor
                    // is false at this moment, which depends on whether GetIsColor ran earlier.
                    // Color is never assigned in this switch.
                    switch (printCounterKind)
                    {
                        case 999:
                            Counter counterFaxSend = new Counter(CounterType.FaxSend);
                            counterFaxSend.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + loopCount, Device);
                            if (!this.Device.IsColor)
                                counterFaxSend.Mono = counterFaxSend.Total;
                            Statistic.AddCounter(this.Device, counterFaxSend);
                            break;

                        case 26:
                        case 893:
                        case 894:
                            Counter counterCopy = new Counter(CounterType.StandardCopy);
                            counterCopy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + loopCount, Device);
                            if (!this.Device.IsColor)
                                counterCopy.Mono = counterCopy.Total;
                            Statistic.AddCounter(this.Device, counterCopy);
                            break;
                        case 898:
                            Counter counterImagePrint = new Counter(CounterType.ImagePrint);
                            counterImagePrint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + loopCount, Device);
                            if (!this.Device.IsColor)
                                counterImagePrint.Mono = counterImagePrint.Total;
                            Statistic.AddCounter(this.Device, counterImagePrint);
                            break;
                        case 27:
                            Counter counterStadardScan = new Counter(CounterType.StandardScan);
                            counterStadardScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + loopCount, Device);
                            if (!this.Device.IsColor)
                                counterStadardScan.Mono = counterStadardScan.Total;
                            Statistic.AddCounter(this.Device, counterStadardScan);
                            break;
                        case 25:
                        case 910:
                            // Kinds 25 and 910 produce a counter of type Fax.
                            Counter counterStandardFax = new Counter(CounterType.Fax);
                            // This counter is added on top of the fixed Fax counter built from
                            // index 7 above. Statistic.AddCounter is therefore called with type
                            // Fax more than once whenever such rows exist.
                            counterStandardFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + loopCount, Device);
                            if (!this.Device.IsColor)
                                counterStandardFax.Mono = counterStandardFax.Total;
                            Statistic.AddCounter(this.Device, counterStandardFax);
                            break;
                        case 46:
                            Counter counterDestination = new Counter(CounterType.Destination);
                            counterDestination.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + loopCount, Device);
                            if (!this.Device.IsColor)
                                counterDestination.Mono = counterDestination.Total;
                            Statistic.AddCounter(this.Device, counterDestination);
                            break;
                        case 45:
                        case 100:
                        case 899:
                            Counter counterFaxRelay = new Counter(CounterType.FaxRelay);
                            counterFaxRelay.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + loopCount, Device);
                            if (!this.Device.IsColor)
                                counterFaxRelay.Mono = counterFaxRelay.Total;
                            Statistic.AddCounter(this.Device, counterFaxRelay);
                            break;
                        case 890:
                            Counter counterMailBoxRx = new Counter(CounterType.ReceiveMemory);
                            // Uses += on a newly created counter, so the result is this row's
                            // value added to the Total the Counter starts with. It is not a sum
                            // across rows, since each matching row creates its own counter.
                            counterMailBoxRx.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + loopCount, Device);
                            if (!this.Device.IsColor)
                                counterMailBoxRx.Mono = counterMailBoxRx.Total;
                            Statistic.AddCounter(this.Device, counterMailBoxRx);
                            break;
                        case 891:
                            Counter counterMailBoxTx = new Counter(CounterType.TransmitMemory);
                            counterMailBoxTx.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + loopCount, Device);
                            if (!this.Device.IsColor)
                                counterMailBoxTx.Mono = counterMailBoxTx.Total;
                            Statistic.AddCounter(this.Device, counterMailBoxTx);
                            break;
                        case 2:
                        case 892:
                            Counter counterStandardPCFax = new Counter(CounterType.PCFax);
                            counterStandardPCFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + loopCount, Device);
                            if (!this.Device.IsColor)
                                counterStandardPCFax.Mono = counterStandardPCFax.Total;
                            Statistic.AddCounter(this.Device, counterStandardPCFax);
                            break;
                        case 3:
                        case 909:
                            Counter counterPCFaxR = new Counter(CounterType.ReceivedPCFax);
                            counterPCFaxR.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + loopCount, Device);
                            if (!this.Device.IsColor)
                                counterPCFaxR.Mono = counterPCFaxR.Total;
                            Statistic.AddCounter(this.Device, counterPCFaxR);
                            break;
                        case 1:
                        case 895:
                            Counter counterReceived = new Counter(CounterType.ReceivedFax);
                            counterReceived.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + loopCount, Device);
                            if (!this.Device.IsColor)
                                counterReceived.Mono = counterReceived.Total;
                            Statistic.AddCounter(this.Device, counterReceived);
                            break;
                        case 903:
                            Counter counterPolling = new Counter(CounterType.Poll);
                            counterPolling.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + loopCount, Device);
                            if (!this.Device.IsColor)
                                counterPolling.Mono = counterPolling.Total;
                            Statistic.AddCounter(this.Device, counterPolling);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // Both the blank-answer fallback to the base class and the byte conversion below match
            // MFCL8690CDW's supplies parse.
            string strSnmpResponse = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", Device).ToString();
            if (strSnmpResponse.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[]? segmentosHex = null;
                if (!strSnmpResponse.ToLower().Contains(" ff") && !strSnmpResponse.ToLower().Contains("-ff"))
                {
                    // Without " ff" or "-ff", the OID is re-read as raw bytes and rendered as
                    // '-'-joined hex. 20 bytes after 01-04, 01-03 or 01-02 become 00, longest
                    // pattern first, so a whole run such as "01-03-20-20" becomes "01-03-00-00".
                    strSnmpResponse = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", Device) as byte[]).Trim();

                    strSnmpResponse = strSnmpResponse.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    strSnmpResponse = strSnmpResponse.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    strSnmpResponse = strSnmpResponse.Replace("01-02-20", "01-02-00");

                }

                // Splitting on '-' and then on spaces covers both text forms. Any segment that is
                // not one hex byte makes Byte.Parse throw, which leaves the method through the
                // rethrow below.
                segmentosHex = strSnmpResponse.Trim().Split('-');
                if (segmentosHex.Length == 1)
                {
                    segmentosHex = strSnmpResponse.Trim().Split(' ');
                }

                List<byte> byteAdress = [];
                foreach (string segmentoHex in segmentosHex)
                {
                    byteAdress.Add(Byte.Parse(segmentoHex, System.Globalization.NumberStyles.HexNumber));
                }


                PrivateMibInfoMaintenance maintenanceSupply = new PrivateMibInfoMaintenance(byteAdress);
                maintenanceSupply.DoParser();

                // Device.SuppliesList briefly holds an unfiltered copy. The loop iterates that
                // copy while removing entries from the parser's own list, which then replaces the
                // copy at the end.
                this.Device.SuppliesList = new List<Supply>(maintenanceSupply.SuppliesList);
                foreach (Supply sup in this.Device.SuppliesList)
                {
                    // Matching is a case-insensitive substring test. An entry that matches more
                    // than one test is removed once, and later Remove calls simply return false.
                    // Unlike MFCL8690CDW, no entry is retyped here.
                    if (sup.Description.ToLower().IndexOf("fuser unit") > -1)
                    {
                        maintenanceSupply.SuppliesList.Remove(sup);
                    }
                    if (sup.Description.ToLower().IndexOf("ink") > -1)
                    {
                        maintenanceSupply.SuppliesList.Remove(sup);
                    }
                    if (sup.Description.ToLower().IndexOf("laser unit") > -1)
                    {
                        maintenanceSupply.SuppliesList.Remove(sup);
                    }
                }

                this.Device.SuppliesList = maintenanceSupply.SuppliesList;

            }
            catch
            {
                // Exceptions reach the caller unchanged. A parse failure happens before any
                // assignment, so Device.SuppliesList keeps its previous value.
                throw;
            }
        }
    }
}

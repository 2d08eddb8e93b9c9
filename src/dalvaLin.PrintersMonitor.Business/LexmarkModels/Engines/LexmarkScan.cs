/*
 * Rebuilds a printer's scan counters from a private SNMP table of per-type scan counts.
 * LoadCountersList first removes earlier scan-transmission counters from the device. It then reads
 * rows from index 1, classifies each by its integer type code, and adds its count to one counter
 * by job kind and one by paper source. The first row whose type does not parse ends the walk and
 * publishes the sums. If the very first row fails, a single total built from three scalar values
 * is published instead.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Enums;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;

public class LexmarkScan: LexmarkStatistics
{
    public LexmarkScan(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;

        AgentSDK.Log.Debug("Engine: Lexmark 5 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
    }
    
    public override void LoadCountersList()
    {
        // A null list is skipped. Removal iterates a copy because removing from a List while
        // enumerating it throws InvalidOperationException.
        if (printerDevice.CountersList != null)
        {
            foreach (var counter in new List<Counter>(printerDevice.CountersList)) 
            {
                if (counter.Type == CounterType.ScanTransmissionToFax_QTDE ||
                    counter.Type == CounterType.Num_Cópias_Digitalizadas ||
                    counter.Type == CounterType.ScanTransmissionToUSB_QTDE ||
                    counter.Type == CounterType.ScanTransmissionToEMailAndNetwork_QTDE ||
                    counter.Type == CounterType.ScanTransmissionToEMail_QTDE ||
                    counter.Type == CounterType.ScanTransmissionToNetwork_QTDE)
                    printerDevice.CountersList.Remove(counter);
            }
        }

        // These accumulators live for the whole walk and are published together only when it
        // stops.
        var faxCounter = new Counter(CounterType.ScanTransmissionToFax_QTDE);
        var copyCounter = new Counter(CounterType.Num_Cópias_Digitalizadas);
        var emailCounter = new Counter(CounterType.ScanTransmissionToEMail_QTDE);
        var networkCounter = new Counter(CounterType.ScanTransmissionToNetwork_QTDE);
        var totalFlatbedCounter = new Counter(CounterType.ScanCountFlatbed_QTDE);
        var emailAndNetworkCounter = new Counter(CounterType.ScanTransmissionToEMailAndNetwork_QTDE);
        var usbCounter = new Counter(CounterType.ScanTransmissionToUSB_QTDE);
        var totalDuplexCounter = new Counter(CounterType.ScanCountDuplex_QTDE);
        var totalAdfCounter = new Counter(CounterType.ScanCountADF_QTDE);

        // Row indexes run from 1 to 775. The walk normally stops sooner, at the first row whose
        // type column does not parse as an integer.
        for (int i = 1; i < 776; i++)
        {
            // The type column gives the row's scan kind; a parse failure is what ends the walk.
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.3.1.1.2.1." + i.ToString(), printerDevice).ToString(), out int result))
            {
                // Each block compares the code with ScanCountTypeFull members through GetHashCode.
                // A row can land in two counters, one by job kind and one by source: a CopyDuplex
                // row adds to copyCounter and to totalDuplexCounter, re-reading the count column
                // each time.
                if (result == ScanCountTypeFull.CopyADF.GetHashCode() || result == ScanCountTypeFull.CopyDuplex.GetHashCode()|| result == ScanCountTypeFull.CopyFlatbed.GetHashCode())
                {
                    copyCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i.ToString(), printerDevice); 
                }
                if (result == ScanCountTypeFull.FaxADF.GetHashCode() || result == ScanCountTypeFull.FaxDuplex.GetHashCode()|| result == ScanCountTypeFull.FaxFlatbed.GetHashCode())
                {
                    faxCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i.ToString(), printerDevice); 
                }
                // ScanToUsb has no source variant, so its rows add only to usbCounter.
                if (result == ScanCountTypeFull.ScanToUSBAdf.GetHashCode() || result == ScanCountTypeFull.ScanToUSBFlatbed.GetHashCode()|| result == ScanCountTypeFull.ScanToUsbDuplex.GetHashCode()|| result == ScanCountTypeFull.ScanToUsb.GetHashCode())
                {
                    usbCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i.ToString(), printerDevice);
                }
                if (result == ScanCountTypeFull.ScanToMailADF.GetHashCode() || result == ScanCountTypeFull.ScanToMailFlatbed.GetHashCode()|| result == ScanCountTypeFull.ScanToMailDuplex.GetHashCode())
                {
                    emailCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i.ToString(), printerDevice); 
                }
                // ScanToLocalHost, with no suffix, is counted here and again as ADF below.
                if (result == ScanCountTypeFull.ScanToNetAdf.GetHashCode() || result == ScanCountTypeFull.ScanToLocalHost.GetHashCode()|| result == ScanCountTypeFull.ScanToFtpAdf.GetHashCode()|| result == ScanCountTypeFull.ScanToNetFlatbed.GetHashCode()|| result == ScanCountTypeFull.ScanToLocalHostFlatbed.GetHashCode()|| result == ScanCountTypeFull.ScanToFtpFlatbed.GetHashCode()|| result == ScanCountTypeFull.ScanToNetDuplex.GetHashCode()|| result == ScanCountTypeFull.ScanToLocalHostDuplex.GetHashCode()|| result == ScanCountTypeFull.ScanToFtpDuplex.GetHashCode())
                {
                    networkCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i.ToString(), printerDevice); 
                }
                if (result == ScanCountTypeFull.CopyADF.GetHashCode() || result == ScanCountTypeFull.FaxADF.GetHashCode()|| result == ScanCountTypeFull.ScanToMailADF.GetHashCode()|| result == ScanCountTypeFull.ScanToNetAdf.GetHashCode()|| result == ScanCountTypeFull.ScanToLocalHost.GetHashCode()|| result == ScanCountTypeFull.ScanToUSBAdf.GetHashCode()|| result == ScanCountTypeFull.ScanToFtpAdf.GetHashCode())
                {
                    totalAdfCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i.ToString(), printerDevice); 
                }
                if (result == ScanCountTypeFull.CopyFlatbed.GetHashCode() || result == ScanCountTypeFull.FaxFlatbed.GetHashCode()|| result == ScanCountTypeFull.ScanToMailFlatbed.GetHashCode()|| result == ScanCountTypeFull.ScanToNetFlatbed.GetHashCode()|| result == ScanCountTypeFull.ScanToLocalHostFlatbed.GetHashCode()|| result == ScanCountTypeFull.ScanToUSBFlatbed.GetHashCode()|| result == ScanCountTypeFull.ScanToFtpFlatbed.GetHashCode())
                {
                    totalFlatbedCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i.ToString(), printerDevice); 
                }
                if (result == ScanCountTypeFull.CopyDuplex.GetHashCode()|| result == ScanCountTypeFull.FaxDuplex.GetHashCode()|| result == ScanCountTypeFull.ScanToMailDuplex.GetHashCode()|| result == ScanCountTypeFull.ScanToNetDuplex.GetHashCode()|| result == ScanCountTypeFull.ScanToLocalHostDuplex.GetHashCode()|| result == ScanCountTypeFull.ScanToUsbDuplex.GetHashCode()|| result == ScanCountTypeFull.ScanToFtpDuplex.GetHashCode())
                {
                    totalDuplexCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i.ToString(), printerDevice); 
                }
                // Skips the fallback and publishing steps so the walk moves on to the next row.
                continue;
            }
            
            // When even the first row does not parse, the total comes from three scalar values
            // instead, and none of the per-kind counters are added.
            if (i == 1)
            {
                var scans = new Counter(CounterType.ScansTransmitted_QTDE);
                scans.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.11.0", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.12.0", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.13.0", printerDevice);
                Statistic.AddCounter(printerDevice, scans);
                return;
            }
            
            // Reaching this point means at least one row parsed before the failing one. For
            // example, if rows 1 to 3 parse and row 4 does not, the sums of rows 1 to 3 are
            // published at i = 4.
            Statistic.AddCounter(printerDevice, usbCounter);
            Statistic.AddCounter(printerDevice, faxCounter);
            Statistic.AddCounter(printerDevice, copyCounter);
            Statistic.AddCounter(printerDevice, networkCounter);
            Statistic.AddCounter(printerDevice, emailCounter);
            
            // The combined counter is added only when the sum is positive. Network 10 and email 5
            // give 15, while both at zero leave it out.
            if (networkCounter.Total+emailCounter.Total > 0)
            {
                emailAndNetworkCounter.Total = networkCounter.Total + emailCounter.Total;
                Statistic.AddCounter(printerDevice, emailAndNetworkCounter);
            }
            
            Statistic.AddCounter(printerDevice, totalAdfCounter);
            Statistic.AddCounter(printerDevice, totalFlatbedCounter);
            Statistic.AddCounter(printerDevice, totalDuplexCounter);
            return;
        }
    }
}

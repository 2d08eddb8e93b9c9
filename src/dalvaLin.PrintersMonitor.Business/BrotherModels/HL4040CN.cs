/*
 * Reads the counters of this Brother model over SNMP and leaves supplies and capability detection
 * to BrotherStatistics. LoadCountersList first records an Imprps counter whose Total, Color and
 * Mono each come from their own OID. It then walks the row table, where each type code chooses a
 * counter type, and adds every recognised row to a running sum. That sum is added last as a Total
 * counter, and only when it is positive. The constructor must set _printerDevice before any read.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HL4040CN : BrotherStatistics
    {
        /// <summary>
        /// Stores the device that every SNMP read in LoadCountersList is made against.
        /// </summary>
        public HL4040CN(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Adds the Imprps counter, one counter for each recognised row, and possibly a Total
        /// counter, in that order. Copies, scans and faxes are read only through the row table.
        /// </summary>
        public override void LoadCountersList()
        {
            // Imprps is added before any row is read, so it is present even when the row table is
            // empty.
            var general = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Imprps);
            general.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            // The three values are read on their own rather than derived from each other, so Mono
            // plus Color need not equal Total.
            general.Color = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", _printerDevice);
            general.Mono = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, general);

            // Counts consecutive non-empty rows. onRows ends one past the last row that answered,
            // for example 4 when rows 1 to 3 answer and 1 when row 1 is empty.
            var onRows = 0;
            var rowTypePrintCounters = 0;
            do
            {
                onRows++;
            } while (!string.IsNullOrEmpty(dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + onRows, _printerDevice).ToString()));

            // Sums the value of every recognised row whatever its counter type, the jam rows 890
            // and 891 included.
            var total = 0;
            for (int i = 1; i < onRows; i++)
            {
                // Each row's type is read a second time here, and a type that is not an integer
                // skips the row.
                if (int.TryParse(dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i, _printerDevice).ToString(), out rowTypePrintCounters))
                {
                    // The code mapping matches HL3040CN, except that 898 joins 26, 893 and 894
                    // under Impresiones instead of getting Impresiones_2. No Mono or Color is set
                    // on these counters, and unknown codes add neither a counter nor anything to
                    // the sum.
                    switch (rowTypePrintCounters)
                    {
                        case 999:
                            dalvaLin.Monitor.Business.Counters.Counter counterImgpm = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.AlimentadorImpresiones);
                            counterImgpm.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            total += counterImgpm.Total;
                            Statistic.AddCounter(_printerDevice, counterImgpm);
                            break;
                        case 26:
                        case 893:
                        case 894:
                        case 898:
                            dalvaLin.Monitor.Business.Counters.Counter counterPrins = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Impresiones);
                            counterPrins.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            total += counterPrins.Total;
                            Statistic.AddCounter(_printerDevice, counterPrins);
                            break;
                        case 27:
                            dalvaLin.Monitor.Business.Counters.Counter counterEsc = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Escaneos);
                            counterEsc.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            total += counterEsc.Total;
                            Statistic.AddCounter(_printerDevice, counterEsc);
                            break;
                        case 25:
                        case 910:
                            dalvaLin.Monitor.Business.Counters.Counter counterCopi = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Copias);
                            counterCopi.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            total += counterCopi.Total;
                            Statistic.AddCounter(_printerDevice, counterCopi);
                            break;
                        case 46:
                            dalvaLin.Monitor.Business.Counters.Counter counterImPC = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.ImpresionesLargas);
                            counterImPC.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            total += counterImPC.Total;
                            Statistic.AddCounter(_printerDevice, counterImPC);
                            break;
                        case 45:
                        case 100:
                        case 899:
                            dalvaLin.Monitor.Business.Counters.Counter counterImPG = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.ImpresionesGrandes);
                            counterImPG.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            total += counterImPG.Total;
                            Statistic.AddCounter(_printerDevice, counterImPG);
                            break;
                        case 890:
                            dalvaLin.Monitor.Business.Counters.Counter counterAtS = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.AtascosSimplex);
                            counterAtS.Total += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            total += counterAtS.Total;
                            Statistic.AddCounter(_printerDevice, counterAtS);
                            break;
                        case 891:
                            dalvaLin.Monitor.Business.Counters.Counter counterAtD = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.AtascosDuplex);
                            counterAtD.Total += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            total += counterAtD.Total;
                            Statistic.AddCounter(_printerDevice, counterAtD);
                            break;
                        case 2:
                        case 892:
                            dalvaLin.Monitor.Business.Counters.Counter counterInS = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.ImpresionesSimplex);
                            counterInS.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            total += counterInS.Total;
                            Statistic.AddCounter(_printerDevice, counterInS);
                            break;
                        case 3:
                        case 909:
                            dalvaLin.Monitor.Business.Counters.Counter counterInD = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.ImpresionesDuplex);
                            counterInD.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            total += counterInD.Total;
                            Statistic.AddCounter(_printerDevice, counterInD);
                            break;
                        case 1:
                        case 895:
                            dalvaLin.Monitor.Business.Counters.Counter counterInM = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Multiple);
                            counterInM.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            total += counterInM.Total;
                            Statistic.AddCounter(_printerDevice, counterInM);
                            break;
                        case 903:
                            dalvaLin.Monitor.Business.Counters.Counter counterImGSNPC = new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.ImpGrandesSinPagColor);
                            counterImGSNPC.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i, _printerDevice);
                            total += counterImGSNPC.Total;
                            Statistic.AddCounter(_printerDevice, counterImGSNPC);
                            break;
                    }
                }
            }

            // The Total counter is left out when no row matched or the values summed to zero or
            // less. For example, a row typed 26 holding 1200 and one typed 27 holding 300 give a
            // Total of 1500.
            if (total > 0)
            {
                // The summed counter carries only a Total; Mono and Color are not set.
                Statistic.AddCounter(_printerDevice, new dalvaLin.Monitor.Business.Counters.Counter(dalvaLin.Monitor.Business.Counters.CounterType.Total) { Total = total });
            }
        }
    }
}

/*
 * Reads a Konica Minolta device's usage counters over SNMP and replaces the device's counter list
 * with the results. The constructor stores the device, and every later SNMP read in
 * LoadCountersList targets it. LoadCountersList first reads fixed OIDs one counter type at a time.
 * It then walks a ten-row table in which each row's code picks the counter type for that row's
 * value. Counters are kept only when their reads give positive numbers, except the scanned-pages
 * counter, which is always added.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhubC35P : KonicaStatistics
    {
        #region Public Constructor

        /// <summary>
        /// Inicializa o objeto.
        /// </summary>
        /// <param name="printerDevice">Informações da impressora que será lida.</param>
        public KonicaMinoltaBizhubC35P(PrinterDevice printerDevice)
        {
            // Store the device before any read, since LoadCountersList passes this field to every
            // SNMP request.
            this.printerDevice = printerDevice;

            // The log line uses the stored field, so it must come after the assignment.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion Public Constructor

        #region Public Methods
        /// <summary>
        /// Faz a carga dos contadores.
        /// </summary>
        public override void LoadCountersList()
        {
            // Collects the results locally; the device's own list is replaced only once, at the
            // end, so earlier entries are never mixed with these.
            List<Counter> listWithCounter = new List<Counter>();

            // The scanned-pages counter is added even if the read fails, so it is the one entry
            // present on every run.
            Counter counter = new Counter(CounterType.Total_Scanned_Pages);

            // The response is turned to text and parsed; non-numeric, zero or negative replies are
            // skipped and Total keeps its starting value.
            if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, printerDevice).ToString(), out int value) && value > 0)
            {
                counter.Total = value;
            }

            listWithCounter.Add(counter);

            // Each of the next eight reads parses the reply and counts it only when positive. Two
            // of them feed Mono and six feed Color.
            counter = new Counter(CounterType.Total_Print_A3);

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice).ToString(), out value) && value > 0)
            {
                // The first mono read assigns and the second adds, so a skipped first read leaves
                // the second added to Mono's starting value.
                counter.Mono = value;
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice).ToString(), out value) && value > 0)
            {
                // If both mono reads succeed, they sum: 1000 and 50 give Mono 1050.
                counter.Mono += value;
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", printerDevice).ToString(), out value) && value > 0)
            {
                // The first color read assigns; the five reads after it add onto it.
                counter.Color = value;
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", printerDevice).ToString(), out value) && value > 0)
            {
                counter.Color += value;
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.1", printerDevice).ToString(), out value) && value > 0)
            {
                counter.Color += value;
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.2", printerDevice).ToString(), out value) && value > 0)
            {
                counter.Color += value;
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.1", printerDevice).ToString(), out value) && value > 0)
            {
                counter.Color += value;
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2", printerDevice).ToString(), out value) && value > 0)
            {
                counter.Color += value;
            }

            // Total replaces any earlier value with the sum; for example Mono 1050 and Color 300 +
            // 20 + 0 + 5 + 0 + 0 = 325 give Total 1375.
            counter.Total = counter.Mono + counter.Color;

            // If every one of the eight reads was skipped or zero, this counter is left out.
            if (counter.Total > 0)
            {
                listWithCounter.Add(counter);
            }

            // This counter's Total comes from its own OID, not from Mono plus Color.
            counter = new Counter(CounterType.A4_Total_Copy);

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice).ToString(), out value) && value > 0)
            {
                counter.Total = value;
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1", printerDevice).ToString(), out value) && value > 0)
            {
                counter.Mono = value;
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.1", printerDevice).ToString(), out value) && value > 0)
            {
                counter.Color = value;
            }

            // Only Total decides inclusion, so positive Mono or Color values are dropped when the
            // total read fails or is zero.
            if (counter.Total > 0)
            {
                listWithCounter.Add(counter);
            }

            // Records whether any per-function hour counter was found, so the device-wide hours
            // are read only as a fallback.
            bool functionHoursFound = false;

            counter = new Counter(CounterType.Hours_Printer);

            // Each hours counter is added right away inside its success branch, because a failed
            // read leaves nothing to report.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", printerDevice).ToString(), out value) && value > 0)
            {
                functionHoursFound = true;
                counter.Total = value;
                listWithCounter.Add(counter);
            }

            counter = new Counter(CounterType.Hours_Copier);

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", printerDevice).ToString(), out value) && value > 0)
            {
                functionHoursFound = true;
                counter.Total = value;
                listWithCounter.Add(counter);
            }

            counter = new Counter(CounterType.Hours_Scanner);

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", printerDevice).ToString(), out value) && value > 0)
            {
                functionHoursFound = true;
                counter.Total = value;
                listWithCounter.Add(counter);
            }

            // Hours_Device is queried only when printer, copier and scanner hours all came back
            // missing or zero.
            if (!functionHoursFound)
            {
                counter = new Counter(CounterType.Hours_Device);

                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", printerDevice).ToString(), out value) && value > 0)
                {
                    counter.Total = value;
                    listWithCounter.Add(counter);
                }
            }

            // Reads a single OID into Total; the counter is added only when that value is
            // positive.
            counter = new Counter(CounterType.Color_Prints_S);

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", printerDevice).ToString(), out value) && value > 0)
            {
                counter.Total = value;
            }

            if (counter.Total > 0)
            {
                listWithCounter.Add(counter);
            }

            // Same single-read pattern as the color counter above, for the mono variant.
            counter = new Counter(CounterType.Mono_Prints_S);

            //Lê S em preto e branco.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", printerDevice).ToString(), out value) && value > 0)
            {
                counter.Total = value;
            }

            if (counter.Total > 0)
            {
                listWithCounter.Add(counter);
            }

            // Uses a separate variable so the reused counter variable is not overwritten here.
            var OidGeneralCounter = new Counter(CounterType.Total_Printed_Pages);
            //Lê páginas impressas.
            OidGeneralCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice);

            OidGeneralCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice);

            // The counter is kept only when Mono + Color is positive, for example 4000 + 1200
            // gives Total 5200.
            OidGeneralCounter.Total = OidGeneralCounter.Mono + OidGeneralCounter.Color;

            if (OidGeneralCounter.Total > 0)
            {
                listWithCounter.Add(OidGeneralCounter);
            }

            // Walks rows 1 to 10 of a table. The code at column 4 of a row picks the counter type,
            // and the count is read from column 5 at the same index i.
            for (int i = 1; i <= 10; i++)
            {
                // A row whose code does not parse is skipped, and parsing reassigns value, which
                // the switch then tests.
                if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.4.1.{i}", printerDevice).ToString(), out value))
                {
                    // The parsed integer is compared as decimal text, so a reply of "0260" parses
                    // to 260 and matches case "260"; codes without a case are ignored.
                    switch (value.ToString())
                    {

                        case "1":
                            // Each case builds a new counter, so a row never adds onto a counter
                            // from an earlier row.
                            counter = new Counter(CounterType.Total_Print_A3_Mono);

                            // The count is read from column 5 at the same index; for example row 3
                            // with code 1551 and column-5 value 8000 adds Total_Print_A4 with
                            // Total 8000.
                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                // Parsing here has no positive filter, so this check is what keeps
                                // zero and negative counts out of the list.
                                if (counter.Total > 0)
                                {
                                    listWithCounter.Add(counter);
                                }
                            }


                            break;

                        case "260":
                            counter = new Counter(CounterType.Total_Print_A3_Color);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    listWithCounter.Add(counter);
                                }
                            }
                            break;
                        case "259":
                            counter = new Counter(CounterType.Total_Print_A4_Color);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    listWithCounter.Add(counter);
                                }
                            }
                            break;

                        case "261":
                            counter = new Counter(CounterType.Total_Print_A4_Fullcolor);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    listWithCounter.Add(counter);
                                }
                            }
                            break;
                        case "516":
                            counter = new Counter(CounterType.Total_Print_A0_Color);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    listWithCounter.Add(counter);
                                }
                            }
                            break;
                        case "517":
                            counter = new Counter(CounterType.Total_Print_A0_Fullcolor);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    listWithCounter.Add(counter);
                                }
                            }
                            break;
                        case "1541":
                            counter = new Counter(CounterType.Total_Print_A0);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                // This case adds the value onto the new counter's starting Total
                                // instead of assigning it.
                                counter.Total += value;

                                if (counter.Total > 0)
                                {
                                    listWithCounter.Add(counter);
                                }
                            }
                            break;
                        case "1540":
                            // This row can add a second Total_Print_A3 entry next to the one built
                            // from the fixed OIDs earlier, so the list may hold two counters of
                            // that type.
                            counter = new Counter(CounterType.Total_Print_A3);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                // As in the A0 case, the value is added onto the new counter's
                                // starting Total.
                                counter.Total += value;

                                if (counter.Total > 0)
                                {
                                    listWithCounter.Add(counter);
                                }
                            }

                            break;
                        case "1551":
                            // Code 1551 maps to the plain A4 total; code 1547 below maps to the
                            // large A4 variant.
                            counter = new Counter(CounterType.Total_Print_A4);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    listWithCounter.Add(counter);
                                }
                            }

                            break;
                        case "1547":
                            counter = new Counter(CounterType.Total_Print_A4_Large);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    listWithCounter.Add(counter);
                                }
                            }

                            break;
                        case "1559":
                            counter = new Counter(CounterType.Total_Print_A5);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    listWithCounter.Add(counter);
                                }
                            }

                            break;
                        case "1553":
                            // Code 1553 maps to a mono total. It is kept apart from the Mono field
                            // of Total_Printed_Pages read earlier.
                            counter = new Counter(CounterType.Total_Print_Mono);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    listWithCounter.Add(counter);
                                }
                            }

                            break;
                    }
                }
            }

            // Replaces the device's counter list with the new one, so counters from any previous
            // call are dropped even if this run found fewer.
            printerDevice.CountersList = listWithCounter;
        }
        #endregion Public Methods
    }
}

/*
 * Builds the supply and counter lists of a Toshiba e-Studio 403s over SNMP and assigns them to the
 * device, replacing SuppliesList and CountersList rather than adding through Statistic. Supplies
 * are found by reading descriptions at rising indexes until a read fails or returns an empty
 * string. Later passes fill colorant, capacity, type and level for each entry found, using list
 * position i as device index i + 1. Each per-supply read has its own fallback, so a bad value
 * never drops an entry. A counter is kept only when its total is above zero.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{

    /// <summary>
    /// Classe criada para suporte ao modelo Toshiba e-Studio 403s
    /// </summary>
    public class Toshiba403s : ToshibaStatistics
    {
        #region Constructors

        /// <summary>
        /// Método construtor principal da classe que recebe a classe com as propriedades do dispositivo monitorado como parametro, dessa maneira inicializando e populando todas as propriedades da classe.
        /// </summary>
        /// <param name="printerDevice"></param>
        public Toshiba403s(Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = (Monitor.Business.PrinterDevice)printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }
        #endregion

        /// <summary>
        /// Método criado para capturar as informações sobre os suplementos do equipamento.
        /// </summary>
        public override void LoadSuppliesList()
        {         
            // The list is built locally and assigned to the device in one step at the end of the
            // method.
            List<Supply> supplyList = new();
            string descriptionInitial = OidDescriptionInitial;
            // Indexes start at 1 to match the i + 1 used by every later pass, so list position 0
            // is device index 1.
            int count = 1;

            #region "Obtém a lista dos suplementos"

            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    // A failed read, or a null response whose ToString throws, ends the search
                    // through the catch. Example: descriptions at 1, 2 and 3 with index 4 failing
                    // give three entries.
                    supply.Description = SnmpHelper.GetResponse(descriptionInitial + count.ToString(), _printerDevice).ToString();

                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
                catch
                {
                    break;
                }


                // An empty string also ends the search, so entries after an empty one are never
                // read.
                if (supply.Description.Length == 0)
                    break;

                supplyList.Add(supply);
                count++;
            }

            #endregion

            #region "Obtém a lista das cores dos suplementos"

            string supplyColorIndexInitialSNMP = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            for (int i = 0; i < supplyList.Count; i++)
            {
                Supply supply = supplyList[i];
                try
                {
                    // The colorant index links the supply to the colorant table read next; a
                    // failed read or conversion stores 0.
                    supply.ColorantIndex = Convert.ToInt32(SnmpHelper.GetResponse(supplyColorIndexInitialSNMP + Convert.ToString(i + 1), _printerDevice));
                }
                catch
                {
                    supply.ColorantIndex = 0;
                }

            }


            #region "Resgata o valor das cores"

            string supplyColorInitialSNMP = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            for (int i = 0; i < supplyList.Count; i++)
            {
                Supply supply = supplyList[i];
                try
                {
                    // Index 0 means no lookup and "NoApply"; any other index is used as the row of
                    // the colorant OID, and a failed lookup also gives "NoApply".
                    if (supply.ColorantIndex == 0)
                    {
                        supply.ColorantValue = "NoApply";
                    }
                    else
                    {
                        supply.ColorantValue = SnmpHelper.GetResponse(supplyColorInitialSNMP + Convert.ToString(supply.ColorantIndex), _printerDevice).ToString();
                    };
                }
                catch
                {
                    supply.ColorantValue = "NoApply";
                }
            }

            #endregion

            #endregion

            #region "Obtém o volume do suplemento"

            string supplyMaxCapacitySNMP = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.110.";
            string supplyLevelSNMP = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.";
            string supplyTypeSNMP = ".1.3.6.1.2.1.43.11.1.1.5.1.";

            for (int i = 0; i < supplyList.Count; i++)
            {
                Supply supply = supplyList[i];

                #region "Obtém o volume máximo"
                try
                {
                    // Capacity tries the vendor OID first with Unit 7, then the standard OID with
                    // Unit 19, and stores -2 when both fail.
                    supply.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(supplyMaxCapacitySNMP + Convert.ToString(i + 1), _printerDevice));
                    supply.Unit = 7;
                }
                catch
                {
                    try
                    {
                        supply.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.8.1." + Convert.ToString(i + 1), _printerDevice));
                        supply.Unit = 19;
                    }
                    catch
                    {
                        supply.MaxCapacity = -2;
                    }
                }
                #endregion

                #region "Obtém o tipo"
                try
                {
                    // The raw integer is cast straight to SupplyType; a failed read or conversion
                    // gives Other.
                    supply.Type = (SupplyType)Convert.ToInt32(SnmpHelper.GetResponse(supplyTypeSNMP + Convert.ToString(i + 1), _printerDevice));
                }
                catch
                {
                    supply.Type = SupplyType.Other;
                }
                #endregion

                #region "Obtém o volume restante"
                try
                {
                    // The vendor level read sets Unit 19, which overrides the unit chosen by the
                    // capacity step, so its status is copied rather than computed.
                    supply.Level = Convert.ToInt32(SnmpHelper.GetResponse(supplyLevelSNMP + Convert.ToString(i + 1), _printerDevice));

                    // Any level below -3 other than -100 becomes -2, and -3 becomes -100.
                    if (supply.Level < -3 && supply.Level != -100)
                    {
                        supply.Level = -2;
                    }
                    else if (supply.Level == -3)
                    {
                        supply.Level = -100;
                    }

                    supply.Unit = 19;
                }
                catch
                {
                    try
                    {
                        // The standard fallback only maps -3 to -100 and sets Unit 7, so its
                        // status goes through CalcStatusSupply.
                        supply.Level = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.9.1." + Convert.ToString(i + 1), _printerDevice));

                        if (supply.Level == -3)
                        {
                            supply.Level = -100;
                        }

                        supply.Unit = 7;
                    }
                    catch
                    {
                        // When both level reads fail, Level is -2 and Unit keeps the value from
                        // the capacity step.
                        supply.Level = -2;
                    }
                }
                #endregion

                // Example: a vendor level of 55 gives Unit 19 and StatusRemain 55, while a failed
                // vendor read with a standard level of 60 gives Unit 7 and a computed status.
                if (supply.Unit != 19)
                {
                    supply.CalcStatusSupply();
                }
                else
                {
                    supply.StatusRemain = supply.Level;
                }
            }
            #endregion

            _printerDevice.SuppliesList = supplyList;
        }

        /// <summary>
        /// Método que recupera as informações sobre os contadores de páginas.
        /// </summary>
        public override void LoadCountersList()
        {
            // Collected here and assigned at the end, replacing the whole CountersList.
            List<Counter> countersList = new();

            //Copy Counter Total
            Counter copyTotal = new(CounterType.CopyTotal);

            int value;
            // The response is parsed from its text form; a response that is not an integer leaves
            // Total at its default.
            if (int.TryParse(SnmpHelper.GetResponse(OidGeneral,_printerDevice).ToString(), out value))
            {
                copyTotal.Total = value;
            }
            // A zero total is never added, so a counter the device reports as 0 is missing from
            // the list rather than present with 0.
            if (copyTotal.Total > 0)
                countersList.Add(copyTotal);


            //Copy Jobs Mono
            Counter copyJobsMono = new(CounterType.CopyJobs);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.135.0", _printerDevice).ToString(), out value))
            {
                copyJobsMono.Total = value;
                // Jobs counters copy the parsed total into Mono as well.
                copyJobsMono.Mono = copyJobsMono.Total;
            }
            if (copyJobsMono.Total > 0)
                countersList.Add(copyJobsMono);

            //(Fora do padrão) .1.3.6.1.4.1.2001.1.1.1.1.11.1.10.135 TotalCopyJob

            //Print Jobs Mono
            Counter printJobsMono = new(CounterType.PrintingJobsMono);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1", _printerDevice).ToString(), out value))
            {
                printJobsMono.Total = value;
                printJobsMono.Mono = printJobsMono.Total;
            }
            if (printJobsMono.Total > 0)
                countersList.Add(printJobsMono);


            //Print Impressions Mono
            Counter printImpressionsMono = new(CounterType.PrintingImpressionsMono);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1", _printerDevice).ToString(), out value))
            {
                printImpressionsMono.Total = value;
                printImpressionsMono.Mono = printImpressionsMono.Total;
            }
            if (printImpressionsMono.Total > 0)
                countersList.Add(printImpressionsMono);


            //Scan Jobs
            Counter scanJobs = new(CounterType.ScanningJobsMono);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1", _printerDevice).ToString(), out value))
            {
                scanJobs.Total = value;
                scanJobs.Mono = scanJobs.Total;
            }
            if (scanJobs.Total > 0)
                countersList.Add(scanJobs);



            //Scan Impressions
            Counter scanImpressions = new(CounterType.ScanningImpressions);
            // Scan impressions sum three OIDs, and any one that fails to parse is skipped.
            // Example: 10, a non-number and 5 give 15.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.26.1", _printerDevice).ToString(), out value))
            {
                scanImpressions.Total = value;
            }
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.27.1", _printerDevice).ToString(), out value))
            {
                scanImpressions.Total += value;
            }
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.28.1", _printerDevice).ToString(), out value))
            {
                scanImpressions.Total += value;
            }
            if (scanImpressions.Total > 0)
                countersList.Add(scanImpressions);

            //Faxes Jobs Rx + TX
            Counter faxesJobsImpressions = new(CounterType.FaxesJobsRxTx);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.30.1", _printerDevice).ToString(), out value))
            {
                // A single OID feeds the combined receive and transmit fax total.
                faxesJobsImpressions.Total += value;
            }
            if (faxesJobsImpressions.Total > 0)
                countersList.Add(faxesJobsImpressions);


            _printerDevice.CountersList = countersList;
        }
    }
}

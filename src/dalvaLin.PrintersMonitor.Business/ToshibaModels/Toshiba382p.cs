/*
 * Reads a Toshiba e-Studio 382p over SNMP into the shared statistics: one toner supply, one fuser
 * supply, then a fixed set of counters. Each one is passed to Statistic.AddSupply or
 * Statistic.AddCounter with the device stored by the constructor. Toner and fuser are read in
 * separate try blocks, so a toner failure is logged and the fuser is still read, while a fuser
 * failure is dropped silently. The counter method has no try block, so an exception there keeps
 * the counters already added and stops the rest. Several counters are not read directly but built
 * from doubled or summed job counts gathered along the way.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{

    /// <summary>
    /// Classe criada para suporte ao modelo Toshiba e-Studio 382p
    /// </summary>
    public class Toshiba382p : ToshibaStatistics
    {
        #region Constructors

        /// <summary>
        /// Método construtor pricipal da classe que recebe a classe com as propriedades do dispositivo monitorado como parametro, dessa maneira inicializando e populando todas as propriedades da classe.
        /// </summary>
        /// <param name="printerDevice"></param>
        public Toshiba382p(Monitor.Business.PrinterDevice printerDevice)
        {
            // The field is inherited, and every SNMP call below uses it to reach the device.
            _printerDevice = (Monitor.Business.PrinterDevice)printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }
        #endregion



        /// <summary>
        /// Método criado para capturar as informações sobre os suplementos do equipamento.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // One Supply object is filled per section, and a new one is created before the fuser,
            // so the two entries added to the statistics are separate objects.
            Supply supply = new Supply();
            object valueSNMP;

            //Toner preto
            try
            {     
                // The description may arrive as a plain string or as an OctetString, and each has
                // its own branch below; any other type leaves Description at the Supply default.
                valueSNMP = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", _printerDevice);
                if (valueSNMP is string)
                {
                    supply.Description = valueSNMP.ToString();
                    // Characters the device sends in place of accents are swapped back: "?" and
                    // "‡" become "ç", and "Æ" becomes "ã".
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
                else if (valueSNMP is OctetString) {
                
                    object description = (OctetString)valueSNMP;

                    if (description as OctetString != null)
                    {
                        // OctetString values are turned into text by the inherited HexToString
                        // rather than by ToString.
                        supply.Description = HexToString(description);
                    }

                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }

                // ClientControlID records the OID the description was read from.
                supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.1";
                supply.ColorantValue = "black";
                // Capacity comes from a vendor OID while the level comes from a different OID; the
                // Unit 7 set here is provisional and is overwritten before the status is worked
                // out.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.110.1",  _printerDevice);
                supply.Unit = 7;

                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1",  _printerDevice);

                // Any level below -3 other than -100 becomes -2, and -3 becomes -100; -1, -2 and
                // non-negative values pass through. Example: -5 gives -2, -3 gives -100, 40 stays
                // 40.
                if (supply.Level < -3 && supply.Level != -100)
                {
                    supply.Level = -2;
                }
                else if (supply.Level == -3)
                {
                    supply.Level = -100;
                }

                // By default the level is treated as unit 19, whose value is copied straight into
                // StatusRemain below.
                supply.Unit = 19;

                // A zero or negative level triggers a second read of the same OID; this second
                // read only maps -3 to -100 and leaves other negatives as read.
                if (supply.Level <= 0)
                {
                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1",  _printerDevice);

                    if (supply.Level == -3)
                    {
                        supply.Level = -100;
                    }

                    // A re-read of zero or more switches the unit to 7, so the status is computed
                    // by CalcStatusSupply instead of copied. Example: a re-read of 0 gives unit 7,
                    // while -2 keeps unit 19.
                    if (supply.Level >= 0)
                    {
                        supply.Unit = 7;
                    }

                   
                }

                // Unit 19 copies Level into StatusRemain as is; any other unit lets
                // CalcStatusSupply derive it.
                if (supply.Unit != 19)
                {
                    supply.CalcStatusSupply();
                }
                else {
                    supply.StatusRemain = supply.Level;
                }

                supply.Type = SupplyType.Toner;
                Statistic.AddSupply(_printerDevice, supply);
            }
            catch
            {
                // Any exception in the toner section, such as a failed SNMP call, skips adding the
                // toner and only writes this warning.
                AgentSDK.Log.Warning("Warning => " +  _printerDevice.Model + " Failed to capture Toner");
            }



            //Fusor
            supply = new Supply();
            try
            {
                supply.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.2";
                supply.ColorantValue = "NoApply";

                valueSNMP = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2",  _printerDevice);

                // Unlike the toner, any result that is not an OctetString is turned into text with
                // ToString.
                if (valueSNMP as OctetString != null)
                {
                    supply.Description = HexToString(valueSNMP);
                }
                else
                {
                    supply.Description = valueSNMP.ToString();
                }

                supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");

                // The fuser status text is read before the level because it decides below whether
                // the level is inverted.
                string FuserStatus = SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.6.1",  _printerDevice).ToString();
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.1",  _printerDevice);
                supply.Unit = 7;
                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.1",  _printerDevice);

                // The match ignores letter case. Example: MaxCapacity 150000 and a read level of
                // 30000 give Level 120000. The -3 check below runs after this subtraction.
                if (FuserStatus.ToLower().Contains("down"))
                    supply.Level = supply.MaxCapacity - supply.Level;

                if (supply.Level == -3)
                {
                    supply.Level = -100;
                }

                supply.Type = SupplyType.Fusor;

                // Out-of-range levels never reach CalcStatusSupply: -1, -2 and -100 are kept as
                // StatusRemain, and any other negative or a level above MaxCapacity gives 0.
                // Example: MaxCapacity 100000 and Level 120000 give 0.
                if (supply.Level > supply.MaxCapacity || supply.Level < 0)
                {
                    if (supply.Level == -1 || supply.Level == -2 || supply.Level == -100)
                    {
                        supply.StatusRemain = supply.Level;
                    }
                    else
                    {
                        supply.StatusRemain = 0;
                    }
                }
                else
                {
                    // In range, the status comes from MaxCapacity and Level with the third
                    // argument false; here the Unit value does not change the path.
                    supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);
                }

                Statistic.AddSupply(_printerDevice,supply);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Método que recupera as informações sobre os contadores de páginas.
        /// </summary>
        public override void LoadCountersList()
        {   
            // printColor, printTotal, faxesTotal and scanTotal collect values while the counters
            // are read and feed EngineImpressions, ADFImpressions and OtherImpressions at the end,
            // so those three must be built after every counter that adds to them.
            int copyMono = 0;
            int scanTotal = 0;
            int printTotal = 0;
            int printColor = 0;
            int faxesTotal = 0;
            Counter copyTotal = new(Monitor.Business.Counters.CounterType.CopyTotal)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0", _printerDevice)
            };

            // The mono copy count is not added on its own; it becomes CopyImpressions.Mono below.
            int copyTotalMono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0",  _printerDevice);
            Statistic.AddCounter(_printerDevice,copyTotal);


            //CopyJobs
            Counter copyJobs = new(Monitor.Business.Counters.CounterType.CopyJobs);
            // The job count is stored as both Mono and Total.
            copyJobs.Mono = copyJobs.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.5.100",  _printerDevice);
            Statistic.AddCounter(_printerDevice,copyJobs);

            //CopyImpressions
            Counter copyImpressions = new(Monitor.Business.Counters.CounterType.CopyImpressions);
            copyImpressions.Color = copyTotal.Color;
            copyImpressions.Mono = copyTotalMono;
            // Example: copy color 2000 and mono 8000 give a CopyImpressions total of 10000.
            copyImpressions.Total = copyImpressions.Mono + copyImpressions.Color;
            Statistic.AddCounter(_printerDevice,copyImpressions);

            //FaxesJobs
            Counter faxesJobs = new(Monitor.Business.Counters.CounterType.FaxesJobs)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.14.1", _printerDevice),
            };
            // faxesTotal starts at twice this color value, and the receive color count is added
            // below.
            faxesTotal = faxesJobs.Color * 2;

            faxesJobs.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.16.1",  _printerDevice);
            faxesJobs.Total = faxesJobs.Mono + faxesJobs.Color;
            Statistic.AddCounter(_printerDevice,faxesJobs);


            //FaxesRxJobs
            Counter faxesRxJobs = new(Monitor.Business.Counters.CounterType.FaxesRxJobs)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1", _printerDevice),
            };
            // Example: FaxesJobs.Color 50 and FaxesRxJobs.Color 30 give faxesTotal 130, which
            // becomes ADFImpressions.Color.
            faxesTotal += faxesRxJobs.Color;

            faxesRxJobs.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1", _printerDevice);
            faxesRxJobs.Total = faxesRxJobs.Mono + faxesRxJobs.Color;
            Statistic.AddCounter(_printerDevice,faxesRxJobs);


            //FaxesTxJobs
            Counter faxesTxJobs = new(Monitor.Business.Counters.CounterType.FaxesTxJobs)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.18.1", _printerDevice),
            };
            // printColor is seeded with twice the transmit color count and then gets the print
            // color count. Example: 10 and 400 give 420.
            printColor = faxesTxJobs.Color * 2;

            faxesTxJobs.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.20.1",  _printerDevice);
            printTotal = faxesTxJobs.Mono * 2;
            faxesTxJobs.Total = faxesTxJobs.Mono + faxesTxJobs.Color;
            Statistic.AddCounter(_printerDevice,faxesTxJobs);


            //PrintJobs
            Counter printJobs = new(Monitor.Business.Counters.CounterType.PrintJobs)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1", _printerDevice),
            };
            printColor += printJobs.Color;

            printJobs.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1",  _printerDevice);
            // printTotal ends as twice the transmit mono count plus the print mono count, e.g. 2 ×
            // 25 + 600 = 650, which becomes EngineImpressions.Mono.
            printTotal += printJobs.Mono;
            printJobs.Total = printJobs.Mono + printJobs.Color;
                        
            Statistic.AddCounter(_printerDevice, printJobs);


            //ScanJobs
            Counter scanJobs = new(Monitor.Business.Counters.CounterType.ScanJobs)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1", _printerDevice),
            };
            // scanTotal ends as scan jobs plus twice scan impressions, e.g. 100 + 2 × 300 = 700,
            // which becomes OtherImpressions.Total and Mono.
            scanTotal = scanJobs.Total;
            scanJobs.Mono = scanJobs.Total;
            Statistic.AddCounter(_printerDevice, scanJobs);



            //ScanImpressions
            Counter scanImpressions = new(Monitor.Business.Counters.CounterType.ScanImpressions)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.22.1", _printerDevice),
            };
            scanImpressions.Mono = scanImpressions.Total;
            scanTotal += scanImpressions.Total * 2;
            Statistic.AddCounter(_printerDevice,scanImpressions);


            //SheetsTotalImpressions
            Counter sheetsTotalImpressions = new(Monitor.Business.Counters.CounterType.SheetsTotalImpressions)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.4.2.1.3.10.0",  _printerDevice)
            };
            Statistic.AddCounter(_printerDevice, sheetsTotalImpressions);

            //EngineImpressions
            Counter engineImpressions = new(Monitor.Business.Counters.CounterType.EngineImpressions);
            // Engine impressions come entirely from the totals gathered above, not from a device
            // counter of their own.
            engineImpressions.Color = printColor;
            engineImpressions.Mono = printTotal;
            engineImpressions.Total = engineImpressions.Mono + engineImpressions.Color;
            Statistic.AddCounter(_printerDevice,engineImpressions);

            //ADFImpressions
            Counter ADFImpressions = new(Monitor.Business.Counters.CounterType.ADFImpressions);
            // Color is faxesTotal, and Mono is copyMono, which nothing above changes from 0.
            ADFImpressions.Color = faxesTotal;
            ADFImpressions.Mono = copyMono;
            ADFImpressions.Total = ADFImpressions.Color + ADFImpressions.Mono;
            Statistic.AddCounter(_printerDevice, ADFImpressions);

            //OtherImpressions
            Counter otherImpressions = new(Monitor.Business.Counters.CounterType.OtherImpressions)
            {
                Total = scanTotal
            };
            // Mono mirrors Total, and Color is left at the Counter default.
            otherImpressions.Mono = otherImpressions.Total;
            Statistic.AddCounter(_printerDevice, otherImpressions);
        }
    }  
}

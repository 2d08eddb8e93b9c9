/*
 * Reads the counters of a Toshiba e-Studio 165 by downloading the device's web counter page and
 * taking numbers from a JavaScript array in it, plus one total read over SNMP. Supplies come
 * unchanged from the base class. The page address is built once in the constructor from the
 * resolved IP address. Parsing relies on fixed text markers and fixed array positions, and nothing
 * in it is caught. A page without the expected markers, with too few values or with non-numeric
 * values makes LoadCountersList throw, after adding only the counters already parsed.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    /// <summary>
    /// Classe criada para suporte ao modelo Toshiba e-studio 165
    /// </summary>
    public class ToshibaeStudio165 : ToshibaStatistics
    {
        /// <summary>
        /// Web address of the total count page on port 8080, set once in the constructor.
        /// </summary>
        string _urlCounterStatistics = string.Empty;

        #region Constructors

        /// <summary>
        /// Método construtor pricipal da classe que recebe a classe com as propriedades do dispositivo monitorado como parametro, dessa maneira inicializando e populando todas as propriedades da classe.
        /// </summary>
        /// <param name="printerDevice"></param>
        public ToshibaeStudio165(Monitor.Business.PrinterDevice printerDevice)
        {
            _urlCounterStatistics = $@"http://" + printerDevice.IpAddressResolved + ":8080/TopAccess/Counter/TotalCount/List.htm";
            _printerDevice = (Monitor.Business.PrinterDevice)printerDevice;

            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }
        #endregion

        /// <summary>
        /// Método que recupera as informações sobre os contadores de páginas.
        /// </summary>
        public override void LoadCountersList()
        {
            //Counters
            string response = string.Empty;

            HttpInspector httpReader = new HttpInspector(_urlCounterStatistics);

            AgentSDK.Log.Debug($"{_printerDevice.Model} ({_printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlCounterStatistics}");
            
            try
            {
                // The catch only rethrows, so a failed request reaches the caller unchanged and no
                // counters are added.
                response = httpReader.RequestHTML();
            }
            catch
            {
                throw;
            }

            #region Copy
            // The text is cut from the first "BODY" (case-sensitive) to the next "</BODY>", so the
            // array search below stays inside the body.
            int iIndex = response.IndexOf("BODY");
            int iEndIndex = response.IndexOf("</BODY>", iIndex);
            string strTemp = response.Substring(iIndex, iEndIndex - iIndex);

            // The array text runs from after the constructor call to the next semicolon; quotes,
            // brackets and braces are stripped, "-" becomes "0", and the rest is split on commas.
            // Example: ("5","-","12") gives the values 5, 0 and 12.
            iIndex = strTemp.IndexOf("szTableData = new String") + "szTableData = new String".Length;
            iEndIndex = strTemp.IndexOf(";", iIndex);
            string[] contador = strTemp.Substring(iIndex, iEndIndex - iIndex).Replace("\"", "").Replace("(", "").Replace(")", "").Replace("{", "").Replace("}", "").Replace("-", "0").Split(',');

            Counter copySingleCounter = new();
            copySingleCounter.Type = CounterType.ADFImpressions;
            // Each counter takes mono from one array position and color from the sum of two
            // others; here they are positions 13, 1 and 7.
            copySingleCounter.Mono = Convert.ToInt32(contador[13]);
            copySingleCounter.Color = Convert.ToInt32(contador[1]) + Convert.ToInt32(contador[7]);
            copySingleCounter.Total = copySingleCounter.Mono + copySingleCounter.Color;
            Statistic.AddCounter(_printerDevice,copySingleCounter);

            Counter copyImpressions = new();
            copyImpressions.Type = CounterType.EngineImpressions;
            copyImpressions.Mono = Convert.ToInt32(contador[15]);
            copyImpressions.Color = Convert.ToInt32(contador[3]) + Convert.ToInt32(contador[9]);
            copyImpressions.Total = copyImpressions.Color + copyImpressions.Mono;
            Statistic.AddCounter(_printerDevice,copyImpressions);

            Counter copyEngineImpressions = new();
            copyEngineImpressions.Type = CounterType.OtherImpressions;
            copyEngineImpressions.Mono = Convert.ToInt32(contador[14]);
            copyEngineImpressions.Color = Convert.ToInt32(contador[2]) + Convert.ToInt32(contador[8]);
            copyEngineImpressions.Total = copyEngineImpressions.Color + copyEngineImpressions.Mono;
            Statistic.AddCounter(_printerDevice,copyEngineImpressions);
            #endregion

            #region Scan
            // The whole response is searched again from "Scan Counter", so this array is the first
            // one after that heading, not the copy array above.
            iIndex = response.IndexOf("Scan Counter");
            iEndIndex = response.IndexOf("</BODY>", iIndex);
            strTemp = response.Substring(iIndex, iEndIndex - iIndex);

            iIndex = strTemp.IndexOf("szTableData = new String") + "szTableData = new String".Length;
            iEndIndex = strTemp.IndexOf(";", iIndex);
            contador = strTemp.Substring(iIndex, iEndIndex - iIndex).Replace("\"", "").Replace("(", "").Replace(")", "").Replace("{", "").Replace("}", "").Replace("-", "0").Split(',');

            Counter scanCounter = new();
            scanCounter.Type = CounterType.SheetsTotalImpressions;
            // The positions differ from the copy table: mono from 14, color from 4 plus 9.
            scanCounter.Mono = Convert.ToInt32(contador[14]);
            scanCounter.Color = Convert.ToInt32(contador[4]) + Convert.ToInt32(contador[9]);
            scanCounter.Total = scanCounter.Mono + scanCounter.Color;
            Statistic.AddCounter(_printerDevice,scanCounter);
            #endregion

            #region Total
            Counter maintenanceCounter = new();
            maintenanceCounter.Type = CounterType.CopyTotal;
            // The overall total is not on the page and comes from the inherited SNMP OID.
            maintenanceCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral,  _printerDevice);
            Statistic.AddCounter(_printerDevice,maintenanceCounter);
            #endregion
        }

        /// <summary>
        /// Adds nothing to the base supply reading.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}

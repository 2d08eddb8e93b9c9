/*
 * Reads page, copy, fax and scan counters for one printer over SNMP and registers them through
 * Statistic.AddCounter. GetSubUnit first walks a device description column to map function names
 * to row indexes. LoadCountersList then uses those indexes to build vendor OIDs for the copy,
 * internet fax and scanner counters, skipping a counter when its index was not found. Other
 * counters come from fixed rows 1, 103 and 104, or from the base class's general OID.
 */
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Device, Statistic and OidGeneral come from the XeroxStatistics base class.
    /// </summary>
    public class XeroxPhaser6180MFPN : XeroxStatistics
    {
        /// <summary>
        /// Device is set before logging because the debug message reads its Manufacturer, Model and
        /// IpAddressResolved.
        /// </summary>
        public XeroxPhaser6180MFPN(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug(string.Format("Reading => {0}, {1}, {2}", this.Device.Manufacturer, this.Device.Model, this.Device.IpAddressResolved));
        }
        /// <summary>
        /// Walks the subunit description column with GET-NEXT and returns the row indexes for copy,
        /// fax, internet fax, scan and server fax, in that order; empty means not found.
        /// </summary>
        private string[] GetSubUnit(string hrDesc)
        {

            // The starting OID is kept because GetNextResponse overwrites hrDesc through ref with
            // each OID it returns.
            string tempHrDesc = hrDesc;

 
            string strHrDescriptio = string.Empty;
            // Five slots, all starting empty, filled by the keyword matching after the walk.
            string[] intsub_unit = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
            var tamanho = 0;
            Dictionary<int, string> lista = new Dictionary<int, string>();
            //Cópia, Fax, Fax Internet, Scanner, Fax Servidor
            while (true)
            {
                try
                {
                    SnmpHelper.GetNextResponse(ref hrDesc, Device);
                    // The walk stops once a returned OID no longer contains the starting OID up to
                    // its last dot, e.g. starting from '1.3.6.1.2.1.25.3.2.1.3' it must still
                    // contain '1.3.6.1.2.1.25.3.2.1'.
                    if (hrDesc.IndexOf(tempHrDesc.Substring(0, tempHrDesc.LastIndexOf("."))) == -1)
                    {
                        break;
                    }
                    // The last arc becomes the row index: for '1.3.6.1.2.1.25.3.2.1.3.4' the text
                    // before the last dot is removed, leaving '.4', and dropping the dot gives 4.
                    // A non-numeric arc throws and ends the walk.
                    tamanho = Convert.ToInt32((hrDesc.Replace(hrDesc.Substring(0, hrDesc.LastIndexOf(".")), "")).Remove(0, 1));
                }
                catch
                {
                    break;
                }

                try
                {
                    // When the index is 0 nothing is read, so the previous description is reused
                    // for that entry.
                    if (tamanho != 0)
                        strHrDescriptio = SnmpHelper.GetResponse("." + hrDesc, Device).ToString(); //"." É NECESSÁRIO DEVIDO O GET NEXT REMOVER O DO OID RETORNADO
                }
                catch
                {
                    // A failed read nulls hrDesc so this entry is not added to the dictionary.
                    hrDesc = null;
                }

                try
                {
                    // Dictionary.Add throws on a repeated index, which ends the walk at the first
                    // index seen twice.
                    if (hrDesc != null)
                        lista.Add(tamanho, strHrDescriptio);
                }
                catch
                {
                    break;
                }
            }
            // Keywords are checked in the order copy, scan, fax without 'internet', fax with
            // 'internet', so a row matching several goes to the first. If two rows match the same
            // function, the one enumerated later overwrites the slot.
            foreach (var item in lista)
            {
                //FUNÇÃO DE COPIA//Printer Function (Copy)
                if (item.Value.ToLower().IndexOf("copy") > -1)
                {
                    intsub_unit[0] = item.Key.ToString();
                }
                else if (item.Value.ToLower().IndexOf("scann") > -1)//FUNÇÃO DE SCAN//Printer Function (Scan to Network)
                {
                    intsub_unit[3] = item.Key.ToString();
                }
                else if (item.Value.ToLower().IndexOf("fax") > -1 && item.Value.ToLower().IndexOf("internet") == -1)//FUNÇÃO DE FAX//Printer Function (Fax)
                {
                    intsub_unit[1] = item.Key.ToString();
                }
                else if (item.Value.ToLower().IndexOf("fax") > -1 && item.Value.ToLower().IndexOf("internet") > -1)//FUNÇÃO DE FAX//Printer Function (Fax)
                {
                    intsub_unit[2] = item.Key.ToString();
                }
                else if (item.Value.ToLower().IndexOf("fax") > -1)//FUNÇÃO DE FAX//Printer Function (Fax)
                {
                    intsub_unit[4] = item.Key.ToString();
                }
            }
            return intsub_unit;
        }

        /// <summary>
        /// Resolves the sub-unit rows first, then reads the counters; each counter is filled from
        /// one or more integer reads, summed where several apply, and registered immediately.
        /// </summary>
        public override void LoadCountersList()
        {
            string[] subunitCounter = new string[6];
            var intSubUnit = "1";
            string strSubUnitCopy = string.Empty;
            string strSubUnitFax = string.Empty;
            string strSubUnitFaxIntenet = string.Empty;
            string strSubUnitScanner = string.Empty;
            string strSubUnitIServerFax = string.Empty;
            string strSubUnitOid = "1.3.6.1.2.1.25.3.2.1.3";//Subunit
            // A slot stays empty when no function matched, so its string below stays empty and
            // the Length checks skip that sub-unit.
            subunitCounter = GetSubUnit(strSubUnitOid);
            // Row 1 is the fixed row for the base copy, A4, A3 and A3 black counters.
            intSubUnit = "1";
            //Cópia, Fax, Fax Internet, Scanner, Fax Servidor
            if (subunitCounter[0] != null && subunitCounter[0].Length > 0)
            {
                strSubUnitCopy = subunitCounter[0];
            }

            if (subunitCounter[1] != null && subunitCounter[1].Length > 0)
            {
                strSubUnitFax = subunitCounter[1];
            }

            if (subunitCounter[2] != null && subunitCounter[2].Length > 0)
            {
                strSubUnitFaxIntenet = subunitCounter[2];
            }

            if (subunitCounter[3] != null && subunitCounter[3].Length > 0)
            {
                strSubUnitScanner = subunitCounter[3];
            }

            if (subunitCounter[4] != null && subunitCounter[4].Length > 0)
            {
                strSubUnitIServerFax = subunitCounter[4];
            }

            // Copy1 takes only a Total, read from the general OID.
            Counter CounterGeneral = new Counter(CounterType.Copy1);
            CounterGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, Device);
            Statistic.AddCounter(Device, CounterGeneral);

            Counter CounterGeneralCopy = new Counter(CounterType.Copy1);
            CounterGeneralCopy.Total = SnmpHelper.GetResponseInt32(OidGeneral, Device);

            #region MailBox
            // Mono adds one impression count and two area counts from row 1, Color adds one
            // impression count and one area count, and Total is their sum.
            var Counter_Execposmed = new Counter(CounterType.Copy_Black);
            Counter_Execposmed.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + intSubUnit + ".20.7", Device); //Black Copy Impressions
            Counter_Execposmed.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + intSubUnit + ".20.73", Device); //Black Copy Area
            Counter_Execposmed.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + intSubUnit + ".20.74", Device); //Black Copy Area
            Counter_Execposmed.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + intSubUnit + ".20.29", Device); //Color Copy Impressions
            Counter_Execposmed.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + intSubUnit + ".20.72", Device); //Color Copy Area

            Counter_Execposmed.Total = Counter_Execposmed.Mono + Counter_Execposmed.Color;
            Statistic.AddCounter(Device, Counter_Execposmed);
            #endregion

            #region MailBox
            // Mono and Color come from fixed row 103, independent of the sub-unit walk.
            var Counter_Impmed = new Counter(CounterType.Print_Black);
            Counter_Impmed.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", Device); //Black White Impressions
            Counter_Impmed.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.25", Device); //Color Impressions
            Counter_Impmed.Total = Counter_Impmed.Mono + Counter_Impmed.Color;

            Statistic.AddCounter(Device, Counter_Impmed);
            #endregion

            #region FormatoA4
            // When a copy row was found, its .5 and .27 values seed Mono and Color, and row 1's .9
            // and .31 values are then added; without a copy row only the row 1 values count. E.g.
            // copy-row Mono 200 plus row-1 Mono 800 gives Mono 1000.
            var Counter_Acp = new Counter(CounterType.Copy_Color);
            if (strSubUnitCopy.Length > 0)
            {
                Counter_Acp.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strSubUnitCopy + ".20.5", Device);
                Counter_Acp.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strSubUnitCopy + ".20.27", Device);
            }
            Counter_Acp.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + intSubUnit + ".20.9", Device);//Área de todas as impressões coloridas A4p - Lado A4
            Counter_Acp.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + intSubUnit + ".20.31", Device); //Área de todas as impressões coloridas A4p - Lado B4
            Counter_Acp.Total = Counter_Acp.Mono + Counter_Acp.Color;
            Statistic.AddCounter(Device, Counter_Acp);
            #endregion

            #region FormatoA3
            var Counter_Aip = new Counter(CounterType.Print_A3_BW);

            Counter_Aip.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + intSubUnit + ".20.44", Device);//Todas as impressões de mono digital A3
            Counter_Aip.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + intSubUnit + ".20.43", Device);//Todas as impressões de color digital A3
            Counter_Aip.Total = Counter_Aip.Mono + Counter_Aip.Color;

            Statistic.AddCounter(Device, Counter_Aip);
            #endregion

            #region Fax
            // This Fax_Send counter is added only when a copy row was found, and it reads from
            // that same row.
            if (strSubUnitCopy.Length > 0)
            {
                var Counter_EnvFaxPhone = new Counter(CounterType.Fax_Send);

                Counter_EnvFaxPhone.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strSubUnitCopy + ".20.6", Device);//Contagem de sessões
                Counter_EnvFaxPhone.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strSubUnitCopy + ".20.28", Device);//Área de todas as sessões
                Counter_EnvFaxPhone.Total = Counter_EnvFaxPhone.Mono + Counter_EnvFaxPhone.Color;

                Statistic.AddCounter(Device, Counter_EnvFaxPhone);
            }
            #endregion

            var Counter_Escz = new Counter(CounterType.Copy_Black_A3);//A3
            Counter_Escz.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + intSubUnit + ".20.10", Device);//Contagem de sessões
            Counter_Escz.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + intSubUnit + ".20.32", Device);//Área de todas as sessões
            Counter_Escz.Total = Counter_Escz.Mono + Counter_Escz.Color;

            Statistic.AddCounter(Device, Counter_Escz);

            // Total here, like Print_Total below, comes from a single read of fixed row 104.
            var Counter_Total = new Counter(CounterType.Total);//TOTAL
            Counter_Total.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.14", Device);
            Statistic.AddCounter(Device, Counter_Total);

            // Notification_Total exists only when an internet fax row was found.
            if (strSubUnitFaxIntenet.Length > 0)
            {
                var Counter_DigVol = new Counter(CounterType.Notification_Total);
                Counter_DigVol.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strSubUnitFaxIntenet + ".20.17", Device);
                Statistic.AddCounter(Device, Counter_DigVol);
            }

            var Counter_Digz = new Counter(CounterType.Print_Total);//Total Impressões. Total
            Counter_Digz.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", Device);
            Statistic.AddCounter(Device, Counter_Digz);

            // Scan_Total, the sum of three reads, and Fax_Total both read from the scanner row, so
            // neither is added without it.
            if (strSubUnitScanner.Length > 0)
            {
                var Counter_Digz2 = new Counter(CounterType.Scan_Total);
                Counter_Digz2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strSubUnitScanner + ".20.11", Device);
                Counter_Digz2.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strSubUnitScanner + ".20.12", Device);
                Counter_Digz2.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strSubUnitScanner + ".20.21", Device);
                Statistic.AddCounter(Device, Counter_Digz2);
                var Counter_Digz4 = new Counter(CounterType.Fax_Total);
                Counter_Digz4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strSubUnitScanner + ".20.66", Device);
                Statistic.AddCounter(Device, Counter_Digz4);
            }
        }
    }
}

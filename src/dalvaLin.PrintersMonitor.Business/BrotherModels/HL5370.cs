/*
 * Implements the IBrotherSupplyTransform step for this model. Transform removes repeated
 * descriptions from its second list and returns that list, and the constructor only logs the
 * device.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Interfaces;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HL5370 : IBrotherSupplyTransform
    {
        public HL5370(PrinterDevice printerDevice)
        {
            AgentSDK.Log.Information($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Changes s43 in place and returns it; hexList is not read. For each i except the last, j
        /// starts at 0, so s43[i] itself is counted. At the second match s43[j] is removed and the
        /// j loop ends. Example: [Toner, Drum, Toner] becomes [Toner, Drum].
        /// </summary>
        public List<Supply> Transform(List<Supply> hexList, List<Supply> s43)
        {
            int repeatedDescritption = 0;

            for (int i = 0; i < s43.Count - 1; i++)
            {
                for (int j = 0; j < s43.Count; j++)
                {
                    if (s43[i].Description == s43[j].Description)
                    {
                        repeatedDescritption++;

                        if(repeatedDescritption > 1)
                        {
                            //Dois toner erados no primeiro modo de consulta ( SNMP MIB direto)
                            //No segundo modo de consulta apenas um foi lido corretamente
                            s43.RemoveAt(j);
                            break;
                        }
                    }
                }
                repeatedDescritption = 0;
            }
            return s43;
        }
    }
}

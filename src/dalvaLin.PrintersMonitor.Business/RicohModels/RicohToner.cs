/*
 * Defines a Supply that counts as equal to another supply when their descriptions share words.
 * Construction only writes a debug log line.
 */
using dalvaLin.Monitor.Business.Supplies;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohToner : Supply
    {
        public RicohToner(Monitor.Business.PrinterDevice printerDevice)
        {
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 11 requested from printer => {printerDevice.Model} with ip => {printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// Every pair of words that matches exactly, with case counted, decrements icont, and two
        /// matches return true. "Toner Black" and "Black Toner" match twice and are equal, while
        /// "Toner Black" and "Toner Cyan" match once and are not. A repeated word can count more
        /// than once. Both descriptions must be non-null, and a non-Supply argument is never equal.
        /// </summary>
        public override bool Equals(object supply)
        {
            if (supply is Supply)
            {
                string[] v1 = this.Description.Split(' ');
                string[] v2 = (supply as Supply).Description.Split(' ');

                int icont = 2;
                for (int i = 0; i < v1.Length; i++)
                {
                    for (int j = 0; j < v2.Length; j++)
                    {
                        if (v1[i].Equals(v2[j]))
                        {
                            icont--;
                            if (icont == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

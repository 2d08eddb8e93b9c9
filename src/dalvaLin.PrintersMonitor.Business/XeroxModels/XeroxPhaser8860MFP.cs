/*
 * Adjusts the inherited counters and supplies for this model. Counters keep only the Total of the
 * job counter. Supplies whose description contains "p/n" get a part number taken from the last
 * token.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{

    public class XeroxPhaser8860MFP : XeroxStatistics
    {
        public XeroxPhaser8860MFP(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
            : base()
        {
            base.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }


        /// <summary>
        /// Mono and Color of the PrintJobsOnEquipment130 counter are zeroed after the base load;
        /// its Total and the other counters are left as loaded.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach( Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.PrintJobsOnEquipment130)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Monitor.Business.Supplies.Supply lexSup in this.printerDevice.SuppliesList)
            {
                // Same last-token part number split as the Phaser 8860. The description is only
                // shortened when it contains a comma.
                if (lexSup.Description.ToLower().IndexOf("p/n") > -1)
                {
                    // Start is the last space, so the part number is everything after it, trimmed;
                    // "Drum, P/N 108R00645" gives "108R00645" and "Drum (108R00645)".
                    int lexPosicaoInicial = lexSup.Description.LastIndexOf(" ");
                    int lexTamanhoString = lexSup.Description.Length;
                    lexTamanhoString = lexSup.Description.Length - lexPosicaoInicial;
                    string lexPartNumber = lexSup.Description.Substring(lexPosicaoInicial, lexTamanhoString).Trim();
                    lexSup.PartNumber = lexPartNumber;
                    int lexPosicaoVirgula = lexSup.Description.IndexOf(",");
                    if (lexPosicaoVirgula > -1)
                        lexSup.Description = lexSup.Description.Substring(0, lexPosicaoVirgula) + " (" + lexSup.PartNumber + ")";

                }
            }
        }
    }

}

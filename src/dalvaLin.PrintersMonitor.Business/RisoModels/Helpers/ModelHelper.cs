/*
 * Extracts the first number from a printer model string, which is either given directly or taken
 * from a PrinterDevice; both constructors log the request. Series is recomputed on every read, so
 * changing Model changes the next result.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RisoModels.Helpers
{
    using System;
    using System.Linq;
    using dalvaLin.Monitor.Business;
    using FensaTra.SDK.Setup;

    public class ModelHelper
    {
        public string Model { get; set; }

        /// <summary>
        /// This constructor takes Model from the printer device, so Series reads the device's
        /// model name.
        /// </summary>
        public ModelHelper(PrinterDevice printerDevice)
        {
            AgentSDK.Log.Debug("Engine: Riso 1 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
            Model = printerDevice.Model;
        }

        public ModelHelper(string model)
        {
            AgentSDK.Log.Debug("Engine: Riso 1 requested from printer => " + model);
            Model = model;
        }
        /// <summary>
        /// Gets the series number of the Model (Example: For an RME 11 it will return 11)
        /// </summary>
        public int? Series
        {
            get
            {
                int? s = null;
                // Spaces are removed first, so digits split by spaces are joined: "RZ 11 50"
                // yields 1150, not 11. A null Model throws here.
                string modelTemp = this.Model.Replace(" ",string.Empty);
                for (int i = 0; i < modelTemp.Length; i++)
                {
                    if (char.IsDigit(modelTemp, i))
                    {
                        int j = 0;

                        for (; j + i < modelTemp.Length && char.IsDigit(modelTemp, j + i); j++)
                        {

                        }

                        // The inner loop has left j at the length of the digit run. TryParse fails
                        // on runs too large for int, and the property then returns null instead of
                        // throwing.
                        if (!int.TryParse(modelTemp.Substring(i, j), out var series))
                        {
                            break;
                        }

                        s = series;
                        break;
                    }
                }
                return s;
            }
        }
    }
}

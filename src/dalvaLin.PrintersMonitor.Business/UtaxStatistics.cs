/*
 * Picks the Utax statistics class for a device. It first removes the "TA_" and "_TA" markers from
 * the manufacturer name, then loads the model name and maps the lowercased model to a
 * model-specific class, falling back to a default model class.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    public class UtaxStatistics : Statistic
    {
        /// <summary>
        /// Method to instantiate a new UtaxStatistics object,
        /// a new instance of the specific model is instantiated
        /// </summary>
        /// <param name="printerDevice">Object with all printer device data</param>
        /// <returns>Returns the especific model instance</returns>
        internal static UtaxStatistics GetUtaxInstance(Monitor.Business.PrinterDevice printerDevice)
        {
            // Both markers are removed wherever they occur, e.g. "TA_X_TA" becomes "X", and this
            // happens before LoadModelName runs.
            printerDevice.Manufacturer = printerDevice.Manufacturer.Replace("TA_", "").ToString();
            printerDevice.Manufacturer = printerDevice.Manufacturer.Replace("_TA", "").ToString();
            LoadModelName(ref printerDevice);
            UtaxStatistics utaxModel = null;

            // Labels must be lowercase to match, e.g. "P-5531DN" reaches UtaxP5531DN; the default
            // branch means null is never returned.
            switch (printerDevice.Model.ToLower())
            {
                case "2508ci":
                    utaxModel = new Utax2508ci(printerDevice);
                    break;
                case "p-c3066i":
                    utaxModel = new UtaxP_C3066i_MFP(printerDevice);
                    break;
                case "400ci":
                    utaxModel = new Utax400ci(printerDevice);
                    break;                
                case "p-5531dn":
                    utaxModel = new UtaxP5531DN(printerDevice);
                    break;
                case "4006ci":
                    utaxModel = new Utax4006ci(printerDevice);
                    break;
                case "p-5532dn":
                    utaxModel = new UtaxP5532DN(printerDevice);
                    break;
                case "p-6031dn":
                    utaxModel = new UtaxP6031DN(printerDevice);
                    break;
                case "352ci":
                    utaxModel = new Utax352ci(printerDevice);
                    break;
                case "357ci":
                    utaxModel = new Utax357ci(printerDevice);
                    break;
                // This label includes the " mfp" suffix, so it matches only when the model carries
                // that exact text.
                case "p-c2655w mfp":
                    utaxModel = new UtaxPC2655w(printerDevice);
                    break;
                // Unlisted models, including an empty model name, get UtaxDefaultModel.
                default:
                    utaxModel = new UtaxDefaultModel(printerDevice);
                    break;
            }
            return utaxModel;
        }
    }
}

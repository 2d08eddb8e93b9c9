using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UnknownModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    public abstract class UnknownStatistics : Statistic
    {
        /// <summary>
        /// Method to instantiate a new UnknownStatistics object,
        /// a new instance of the specific model is instantiated
        /// </summary>
        /// <param name="printerDevice">Object with all printer device data</param>
        /// <returns>Returns the especific model instance</returns>
        internal static UnknownStatistics GetUnknownInstance(Monitor.Business.PrinterDevice printerDevice)
        {
            // Every unknown device uses the same default model; the model name is loaded only so
            // that it is available on the device.
            LoadModelName(ref printerDevice);
            UnknownStatistics utaxModel = null;

            utaxModel = new UnknownDefaultModel(printerDevice);

            return utaxModel;
        }

        /// <summary>
        /// Overridden only to defer to the base class; unknown devices use the generic counter
        /// logic.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
        /// <summary>
        /// Defers to the base supply logic as well.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}

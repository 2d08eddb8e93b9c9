/*
 * Defines fixed string constants: nine sharing one prefix, plus one unprefixed flag name.
 */
using System.Collections.Generic;

namespace dalvaLin.DCA.Domain.Features.ServiceMonitor
{
    public static class ServiceKeys
    {
        /// <summary>
        /// Being const, each value is compiled into every referencing assembly, so changing one
        /// needs those callers rebuilt.
        /// </summary>
        public const string Printer = "DCAPrinter";
        public const string Computer = "DCAWorkstation";
        public const string PrinterUSB = "DCAWorkstationUSB";
        public const string Queue = "DCAPrintQueue";
        public const string ThermalUSB = "DCAThermalMonitorUSB";
        public const string Thermal = "DCAThermalMonitor";
        public const string SupplyWatch = "DCASupplyWatch";
        public const string QueuesMonitor = "DCAQueuesMonitor";
        public const string Software = "DCAWorkstationSoftwareAgent";
        /// <summary>
        /// Unlike the values above, this one lacks the shared prefix.
        /// </summary>
        public const string IsEnabled = "IsEnabled";
    }
}

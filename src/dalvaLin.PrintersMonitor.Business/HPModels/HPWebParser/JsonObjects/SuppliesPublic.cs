/*
 * Plain property bags shaped like a supplies payload: a version string and a list of supply
 * entries, each entry with its own list of supported parts. The classes hold no logic and no
 * defaults, so every list property stays null until something assigns it.
 */
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser.JsonObjects
{
    public class SuppliesPublic
    {
        public List<SuppliesList> SuppliesList { get; set; }
        public string Version { get; set; }
    }

    public class SuppliesList
    {
        /// <summary>
        /// Counts and percentages are ints while the paired Symbol properties are strings, so a
        /// value and its display symbol are carried separately.
        /// </summary>
        public int ApproximatePagesRemainingDisplay { get; set; }
        public string ApproximatePagesRemainingDisplaySymbol { get; set; }
        public string Brand { get; set; }
        public int Capacity { get; set; }
        public string CapacityUnit { get; set; }
        public string CartridgeApplication { get; set; }
        public string CartridgeIndex { get; set; }
        public List<string> Colors { get; set; }
        /// <summary>
        /// These three flags are strings rather than booleans, so their values are kept as text.
        /// </summary>
        public string IsGenuineHP { get; set; }
        public string IsRefilled { get; set; }
        public string IsUsed { get; set; }
        public string LevelState { get; set; }
        /// <summary>
        /// ManufactureDate is a non-nullable DateTime and holds DateTime.MinValue when never set.
        /// </summary>
        public DateTime ManufactureDate { get; set; }
        public string OrderPartNumber { get; set; }
        public int PercentLifeDisplay { get; set; }
        public string PercentLifeDisplaySymbol { get; set; }
        public string ProductNumber { get; set; }
        public int Region { get; set; }
        public string SerialNumber { get; set; }
        public int Slot { get; set; }
        public int SlotIdentifier { get; set; }
        public List<string> StateReasons { get; set; }
        public string SupplyAgentType { get; set; }
        public string SupplyColorCode { get; set; }
        public string SupplyState { get; set; }
        public string SupplyType { get; set; }
        public string SupplyUniqueId { get; set; }
        public List<SupportedPart> SupportedParts { get; set; }
        public string WarrantyStatus { get; set; }
        public string ServiceCode { get; set; }
        public string SupplyDescription { get; set; }
    }

    public class SupportedPart
    {
        public string ProductNumber { get; set; }
        public string SelectabilityNumber { get; set; }
    }
}

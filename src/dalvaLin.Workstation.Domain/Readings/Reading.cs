/*
 * Stored snapshot of one printer collection, with its time and optional counter and supply lists.
 */
using dalvaLin.Workstation.Domain.Data;
using dalvaLin.Workstation.Domain.Printers;

namespace dalvaLin.Workstation.Domain.Readings
{
    public class Reading : EntityBase
    {
        public string? PortName { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string? SerialNumber { get; set; }
        public string? Firmware { get; set; }
        public DateTime DateCollected { get; set; }
        public List<Counter>? CountersList { get; set; }
        public List<Supply>? SuppliesList { get; set; }

        /// <summary>
        /// A null list prints as a blank count rather than zero.
        /// </summary>
        public override string ToString()
        {
            return $"{DateCollected} - Counters: {CountersList?.Count} - Supplies: {SuppliesList?.Count}";
        }
    }
}

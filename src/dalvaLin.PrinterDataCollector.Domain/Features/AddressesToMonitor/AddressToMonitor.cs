/*
 * Entity pairing an address name with its SNMP community string.
 */
namespace dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;

public class AddressToMonitor : EntityBase
{
    public string AddressName { get; set; }
    public string SnmpCommunity { get; set; }
}

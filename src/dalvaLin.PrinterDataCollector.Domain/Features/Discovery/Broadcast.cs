/*
 * Entity holding an IP address and subnet mask for broadcast discovery.
 */
namespace dalvaLin.PrinterDataCollector.Domain.Features.Discovery;

public class Broadcast : EntityBase
{
    public string IPAddress { get; set; }
    public string SubnetMask { get; set; }
}

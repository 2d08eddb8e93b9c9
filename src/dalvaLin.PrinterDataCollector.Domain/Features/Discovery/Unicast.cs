/*
 * IP address range entity whose own Id hides, rather than overrides, EntityBase.Id.
 */
namespace dalvaLin.PrinterDataCollector.Domain.Features.Discovery;

public class Unicast : EntityBase
{
    public new int Id { get; set; }
    public string IPAddressInitial { get; set; }
    public string IPAddressFinal { get; set; }
}

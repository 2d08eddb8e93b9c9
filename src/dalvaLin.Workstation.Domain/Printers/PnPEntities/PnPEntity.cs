/*
 * Plug-and-play device record with port, registry key, path, and a get-only list of associated
 * print queues.
 */
using System.Diagnostics.CodeAnalysis;

namespace dalvaLin.Workstation.Domain.Printers.PnPEntities;

[ExcludeFromCodeCoverage]
public class PnPEntity
{
    public string PortName { get; set; } = string.Empty;
    public List<string> AssociatedQueues { get; } = [];
    public string DeviceRegKey { get; set; } = string.Empty;
    public string DevicePath { get; set; } = string.Empty;
}

using System.Diagnostics.CodeAnalysis;
using dalvaLin.Workstation.Domain.Native;

namespace dalvaLin.Workstation.Infra.Native;

/// <summary>
/// Every method is a constant stub, so coverage would measure nothing.
/// </summary>
[ExcludeFromCodeCoverage(Justification = "O Linux manipula diferente as filas de impressao sem a necessidade de pause/unpaused/forceunpaused")]
public class LinuxNativeUtils : INativeUtils
{
    /// <summary>
    /// No linux, não existem queues associadas, entao, retorna true
    /// </summary>
    public bool PauseAssociatedQueues(string portName)
    {
        // Always true regardless of portName, including null or empty, so callers never treat
        // pausing as failed on Linux.
        return true;
    }

    /// <summary>
    /// No linux, não existem queues associadas, entao, retorna true
    /// </summary>
    public bool UnPauseAssociatedQueues(string portName)
    {
        return true;
    }

    /// <summary>
    /// No linux, não existem queues associadas, entao, retorna true
    /// </summary>
    public bool ForceUnPauseAssociatedQueues(string portName)
    {
        // Also true with no action, matching the pause result.
        return true;
    }
}

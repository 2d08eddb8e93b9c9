using System.Diagnostics.CodeAnalysis;
using System.Management;
using System.Runtime.Versioning;
using dalvaLin.Workstation.Domain.Native;

namespace dalvaLin.Workstation.Infra.Native;

/// <summary>
/// Windows print queues bound to a USB port (for example "usb001"), paused and resumed through
/// the WMI Win32_Printer class. A port with no queue counts as success.
/// </summary>
[ExcludeFromCodeCoverage]
[SupportedOSPlatform("windows")]
public class NativeUtils : INativeUtils
{
    public bool PauseAssociatedQueues(string portName) => InvokeOnQueues(portName, "Pause");

    public bool UnPauseAssociatedQueues(string portName) => InvokeOnQueues(portName, "Resume");

    /// <summary>
    /// Used for queues left paused by an earlier run: every queue on the port is resumed.
    /// </summary>
    public bool ForceUnPauseAssociatedQueues(string portName) => InvokeOnQueues(portName, "Resume");

    /// <summary>
    /// Runs the Win32_Printer method on every queue whose PortName is the port; false when any of
    /// them returns a non-zero code.
    /// </summary>
    private static bool InvokeOnQueues(string portName, string method)
    {
        if (string.IsNullOrWhiteSpace(portName))
            return true;

        var succeeded = true;
        using var searcher = new ManagementObjectSearcher(
            "SELECT * FROM Win32_Printer WHERE PortName = '" + portName.Replace("'", "''") + "'");
        using var printers = searcher.Get();

        foreach (ManagementObject printer in printers)
        {
            using (printer)
            {
                var returnValue = Convert.ToUInt32(printer.InvokeMethod(method, null));
                succeeded &= returnValue == 0;
            }
        }

        return succeeded;
    }
}

// Stand-in for the outside USB inventory library (InventoryUSBNet): opens a USB printer by its
// device path and exchanges bytes with it. Used by InventoryUsb and PjlRequest.
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace InventoryUSBNet;

internal static class UsbPrinterPort
{
    // IOCTL_USBPRINT_GET_1284_ID (usbprint.sys): the IEEE 1284 device ID of the printer.
    private const uint Get1284IdIoctl = 0x220034;
    private const string Uel = "\u001b%-12345X";

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool DeviceIoControl(SafeFileHandle device, uint ioControlCode, IntPtr inBuffer, int inSize,
        byte[] outBuffer, int outSize, out int bytesReturned, IntPtr overlapped);

    /// <summary>
    /// Reads the IEEE 1284 device ID ("MFG:HP;MDL:LaserJet M404;SN:...;") and returns its fields by
    /// key. The first two bytes of the reply are the big-endian length.
    /// </summary>
    public static Dictionary<string, string> ReadDeviceId(string devicePath)
    {
        if (!OperatingSystem.IsWindows())
            throw new PlatformNotSupportedException("USB printer device IDs are read through usbprint.sys on Windows.");

        using var handle = File.OpenHandle(devicePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
        var buffer = new byte[1024];
        if (!DeviceIoControl(handle, Get1284IdIoctl, IntPtr.Zero, 0, buffer, buffer.Length, out var read, IntPtr.Zero))
            throw new IOException($"Failed to read the device ID of {devicePath}: error {Marshal.GetLastWin32Error()}");

        var length = Math.Min(read, (buffer[0] << 8) | buffer[1]);
        var id = Encoding.ASCII.GetString(buffer, 2, Math.Max(0, length - 2));

        var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var part in id.Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            var pair = part.Split(':', 2);
            if (pair.Length == 2) fields[pair[0].Trim()] = pair[1].Trim();
        }
        // The long keys are the same fields as the short ones.
        if (!fields.ContainsKey("MFG") && fields.TryGetValue("MANUFACTURER", out var mfg)) fields["MFG"] = mfg;
        if (!fields.ContainsKey("MDL") && fields.TryGetValue("MODEL", out var mdl)) fields["MDL"] = mdl;
        return fields;
    }

    /// <summary>
    /// Sends one PJL command wrapped in universal exit language and returns the reply text up to
    /// the form feed that ends it, or null when the printer does not answer in time.
    /// </summary>
    public static string? PjlQuery(string devicePath, string command, int timeoutMs = 5000)
    {
        using var stream = new FileStream(devicePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1, false);
        var request = Encoding.ASCII.GetBytes($"{Uel}@PJL\r\n{command}\r\n{Uel}");
        stream.Write(request, 0, request.Length);
        stream.Flush();

        var reply = new StringBuilder();
        var buffer = new byte[512];
        var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
        while (DateTime.UtcNow < deadline)
        {
            // A printer with nothing to say blocks the read: wait for it only until the deadline.
            var pending = stream.ReadAsync(buffer, 0, buffer.Length);
            if (!pending.Wait(TimeSpan.FromMilliseconds(Math.Max(0, (deadline - DateTime.UtcNow).TotalMilliseconds))))
                break;
            var read = pending.Result;
            if (read <= 0)
            {
                Thread.Sleep(100);
                continue;
            }
            reply.Append(Encoding.ASCII.GetString(buffer, 0, read));
            var text = reply.ToString();
            var end = text.IndexOf('\f');
            if (end >= 0) return text[..end];
        }
        return reply.Length > 0 ? reply.ToString() : null;
    }

    /// <summary>
    /// Values of a PJL INFO reply: the lines after the echoed command, either "KEY=VALUE" or a
    /// bare value (quoted or not).
    /// </summary>
    public static List<string> PjlLines(string? reply) =>
        reply is null
            ? []
            : reply.Split('\n').Select(l => l.Trim().Trim('\r'))
                .Where(l => l.Length > 0 && !l.StartsWith("@PJL", StringComparison.OrdinalIgnoreCase))
                .ToList();
}

/*
 * Checks whether one IPv4 host answers an ICMP echo by sending one packet from a raw socket and
 * waiting for a reply from that address. CreateICMPPacket fills in the checksum via
 * CalculateChecksum, and ParseICMPResponse inspects the reply. Any failure, including an
 * unparsable address or a timeout, yields false rather than an exception.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace dalvaLin.DiscoveryPrinters.Business;

public static class ICMPSender
{
    public static async Task<bool> SendICMPPacketAsync(string destinationIP, int timeout = 5000)
    {
        byte[] sendBuffer = CreateICMPPacket();
        byte[] receiveBuffer = new byte[1024];

        try
        {
            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Icmp))
            {
                var endPoint = new IPEndPoint(IPAddress.Parse(destinationIP), 0);

                await socket.SendToAsync(new ArraySegment<byte>(sendBuffer), SocketFlags.None, endPoint);

                // Espera por uma resposta ICMP dentro do tempo limite
                socket.ReceiveTimeout = timeout;
                // One delay spans all loop iterations, so packets from other hosts cannot stretch
                // the wait past timeout.
                var timeoutTask = Task.Delay(timeout);
                while (true)
                {
                    var receiveTask  = socket.ReceiveFromAsync(new ArraySegment<byte>(receiveBuffer), SocketFlags.None, endPoint);
                    var completedTask = await Task.WhenAny(receiveTask, timeoutTask);

                    if (completedTask != receiveTask)
                    {
                        break;
                    }

                    // A raw socket gets every ICMP packet the host receives (the other probes'
                    // replies, and on loopback the requests too), so only the destination's
                    // packet answers this probe.
                    if (receiveTask.Result.RemoteEndPoint.Equals(endPoint))
                    {
                        return ParseICMPResponse(receiveBuffer);
                    }
                }
            }
        }catch
        {
            // Nada a fazer.
        }

        return false;
    }

    private static byte[] CreateICMPPacket()
    {
        MemoryStream stream = new(32);
        // The checksum field, bytes 2 and 3, is zero while the checksum is computed over the
        // packet.
        stream.Write(new byte[] { 8, 0, 0, 0, 1, 0, 0, 1 });

        // A 24-byte payload; with the 8-byte header the packet is 32 bytes.
        byte[] buffer = Encoding.Latin1.GetBytes("12345678901234567890abcd");
        stream.Write(buffer, 0, buffer.Length);

        var checksum = CalculateChecksum(stream.ToArray());
        stream.Seek(2, SeekOrigin.Begin);

        // Written big-endian, matching the word order CalculateChecksum sums in.
        var checksumBytes = BitConverter.GetBytes(checksum).ToArray();
        if (BitConverter.IsLittleEndian)
        {
            checksumBytes = checksumBytes.Reverse().ToArray();
        }

        stream.Write(checksumBytes);

        return stream.ToArray();
    }


    /// <summary>
    /// Sums big-endian 16-bit words, adds an odd trailing byte unshifted, folds carries twice and
    /// inverts. E.g. a sum of 0x1FFFE folds to 0x1+0xFFFE=0xFFFF, which inverts to 0x0000.
    /// </summary>
    private static ushort CalculateChecksum(byte[] packet)
    {
        int sum = 0;
        int length = packet.Length;
        int index = 0;

        while (length > 1)
        {
            sum += (packet[index] << 8 | packet[index + 1]);
            index += 2;
            length -= 2;
        }

        if (length > 0)
        {
            sum += packet[index];
        }

        sum = (sum >> 16) + (sum & 0xFFFF);
        sum += sum >> 16;

        return (ushort)~sum;
    }

    /// <summary>
    /// A raw IPv4 socket delivers the IP header too, so the ICMP type is read after a 20-byte
    /// header with no options.
    /// </summary>
    private static bool ParseICMPResponse(byte[] buffer)
    {
        bool isHostAlive = false;
        const int ipHeaderSize = 20;
        int icmpTypeOffset = ipHeaderSize;

        if (buffer[icmpTypeOffset] == 0) // Echo Reply
        {
            isHostAlive = true;
        }

        return isHostAlive;
    }

}

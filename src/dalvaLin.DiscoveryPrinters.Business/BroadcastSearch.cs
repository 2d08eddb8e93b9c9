/*
 * Discovers SNMP agents on one subnet by broadcasting one request per read community to UDP port
 * 161. For each reply it raises FoundPrinterDeviceEvent with the sender's IP and the community
 * read from that reply. Execute binds a broadcast UDP socket and starts a send thread and a
 * receive thread, which share the socket field. Cancel shuts the socket down and clears the field,
 * which ends the receive loop. A send error is logged and sending moves on to the next community,
 * while any receive error stops reception.
 */
using torrelio.SharedKernel.Exceptions;
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Communication;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using FensaTra.SDK.Setup;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace dalvaLin.DiscoveryPrinters.Business;
public class BroadcastSearch
{
    public delegate void FindPrinterDevice(string ip, string snmpCommunity);
    /// <summary>
    /// Raised on the receive thread, once per reply datagram, so a host that answers several
    /// communities raises it several times.
    /// </summary>
    public event FindPrinterDevice FoundPrinterDeviceEvent;

    private readonly IPBroadcast _ipBroadcast;
    private readonly IEnumerable<SnmpEntry> _communities;
    /// <summary>
    /// Shared by both threads and Cancel; the receive loop keeps running only while it is non-null.
    /// </summary>
    private Socket _socket;
    private EndPoint _endPoint;

    public BroadcastSearch(IPBroadcast ipBroadcast, IEnumerable<SnmpEntry> communities)
    {
        _communities = communities;
        _ipBroadcast = ipBroadcast;
    }

    public void Start() => Execute();

    public void Cancel()
    {
        if (_socket != null)
        {
            try
            {
                _socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
                // The socket is not connected; closing it below still releases it.
            }
            _socket.Close(0);
        }

        _socket = null;
    }


    private void Execute()
    {
        IPEndPoint broadcastEndPoint = new(IPAddress.Parse(_ipBroadcast.IPAddress), 161);
        _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        // Both timeouts are in milliseconds, so a ReceiveFrom that sees no datagram for 10 ms
        // throws and the receive loop ends.
        _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 10);
        _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 10);
        _socket.EnableBroadcast = true;
        _endPoint = broadcastEndPoint;
        IPEndPoint localEndPoint = new(IPAddress.Any, 0);
        _socket.Bind(localEndPoint);

        Thread sendThread = new(SendPackage);
        sendThread.Start();
        Thread receiveThread = new(ReceivePackage);
        receiveThread.Start();
    }

    private void SendPackage()
    {
        if (_socket == null)
        {
            // Reached only when Cancel cleared the field before this thread got here.
            _socket = CreateNewSocket();
        }

        foreach (SnmpEntry community in _communities)
        {
            try
            {
                // PreparePackage runs inside the try, so an over-long community is logged like a
                // send failure and the next community is still sent.
                _socket.SendTo(PreparePackage(community.CommunityRead), _endPoint);
            }
            catch (SocketException innerException)
            {
                DisplayErrorMessage(new SocketErrorException($"Failed to send pack to {_endPoint}", innerException));
            }
            catch (Exception exception)
            {
                DisplayErrorMessage(new GenericSocketException($"Failed to send pack to {_endPoint}", exception));
            }
        }
    }
    /// <summary>
    /// Builds an SNMP GetRequest template whose length bytes and community bytes are filled in by
    /// SetVars.
    /// </summary>
    private static byte[] PreparePackage(string community)
    {
        List<byte> list = new()
        {
            48, 0, 2, 1, 0, 4, 0, 160, 0, 2,
            4, 1, 0, 0, 0, 2, 1, 0, 2, 1,
            0, 48, 0, 48, 0, 6, 0, 43, 5, 0
        };
        byte[] oidArray = new byte[5] { 6, 1, 2, 1, 1 };
        SetVars(list, community, oidArray);
        return list.ToArray();
    }

    /// <summary>
    /// Patches the template in place. The OID goes in at index 28 before the length bytes at 22–26
    /// are set. All fixed-index writes come before the community is inserted at index 7, because
    /// that insertion shifts every later byte, including index 8. With the 5-byte OID: [26]=6,
    /// [24]=10, [22]=12, [8]=26. A 6-character community makes 30+5+6=41 bytes, so [1]=39.
    /// </summary>
    private static void SetVars(List<byte> prePacket, string community, byte[] oidArray)
    {
        prePacket.InsertRange(28, oidArray);
        prePacket[26] = (byte)(oidArray.Length + 1);
        prePacket[24] = (byte)(oidArray.Length + 5);
        prePacket[22] = (byte)(oidArray.Length + 7);
        prePacket[8] = (byte)(oidArray.Length + 21);
        prePacket.InsertRange(7, Encoding.ASCII.GetBytes(community));
        prePacket[6] = (byte)Encoding.ASCII.GetByteCount(community);
        prePacket[1] = (byte)(prePacket.Count - 2);
        // Lengths are single bytes, so over 128 bytes is refused; with this OID that allows a
        // community of at most 93 ASCII bytes.
        if (prePacket.Count > 128)
        {
            throw new SocketCountExceedException("Logic not complete, this request will not work correctly");
        }
    }

    private void ReceivePackage()
    {
        byte[] receiveBuffer = new byte[1024];
        EndPoint endPoint = new IPEndPoint(IPAddress.Any, 0);
        while (_socket != null)
        {
            try
            {
                _socket.ReceiveFrom(receiveBuffer, ref endPoint);
                FoundPrinterDeviceEvent(endPoint.ToString().Split(':').GetValue(0).ToString(), GetCommunityFromSNMPPacket(receiveBuffer));
            }
            catch
            {
                // Nada a fazer.
                break;
            }
        }
    }

    /// <summary>
    /// Reads a length byte at index 6 and that many bytes from index 7, one char per byte; e.g.
    /// pack[6]=6 yields pack[7..12]. When that length is 0 and bytes 2 and 3 are 0 and 39, the
    /// length comes from index 8 and the text from index 9 instead.
    /// </summary>
    private static string GetCommunityFromSNMPPacket(byte[] pack)
    {
        StringBuilder stringBuilder = new();
        int communityLength = Convert.ToInt32(pack[6]);
        if (communityLength == 0 && pack[2] == 0 && pack[3] == 39)
        {
            communityLength = pack[8];
            for (int i = 0; i < communityLength; i++)
            {
                stringBuilder.Append((char)pack[9 + i]);
            }

            return stringBuilder.ToString();
        }

        for (int j = 0; j < communityLength; j++)
        {
            stringBuilder.Append((char)pack[7 + j]);
        }

        return stringBuilder.ToString();
    }

    private static Socket CreateNewSocket()
    {
        Socket socket = new(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 10);
        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 10);
        socket.EnableBroadcast = true;
        return socket;
    }

    private static void DisplayErrorMessage(BusinessException businessException)
    {
        AgentSDK.Log.Error("An error occurred while trying to send socket pack. Reason: " + businessException?.Message + ". Error code: " + businessException?.ErrorCode);
        AgentSDK.Log.Debug($"Exception: {((object)businessException?.InnerException) ?? "No inner exception"}");
    }
}

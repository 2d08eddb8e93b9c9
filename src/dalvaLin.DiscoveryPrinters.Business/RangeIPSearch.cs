/*
 * Finds printers in an IPv4 address range. ExecuteAsync lazily lists the addresses with GetAllIps,
 * starts one throttled probe per address, waits up to the configured interval, then keeps the
 * positive results that have finished and raises FoundHostEvent for each. A probe may first ping
 * the host. It then tries every configured SnmpEntry in order with a GetNext on the Printer MIB
 * subtree and accepts the first entry whose reply stays inside that subtree. SNMPv3 entries go
 * through Snmpv3GetNextResponse, whose provider helpers also set the entry's UseAuthentication and
 * UsePrivacy flags.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries.Enums;
using dalvaLin.PrinterDataCollector.Infra.Helper;
using CriptographyHelper = dalvaLin.Workstation.Infra.Communication.Proxies.Helper.CriptographyHelper;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using JalvaTec.Core.Net.Protocols.SNMP;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.Messaging;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.Security;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace dalvaLin.DiscoveryPrinters.Business
{
    /// <summary>
    /// Scans the addresses from InitialIP up to FinalIP, probes each host over SNMP with every
    /// configured entry, and raises FoundHostEvent for each printer found.
    /// </summary>
    class RangeIPSearch
    {
        #region public

        /// <summary>
        /// Supplies InitialIP and FinalIP as dotted strings; ExecuteAsync reads both on each run.
        /// </summary>
        private IPRange _iPRange;
        private bool _isRunning = false;
        /// <summary>
        /// Handlers receive the address first and the matching entry second, the reverse of the
        /// tuple order that ExecuteAsync returns.
        /// </summary>
        public delegate void FindHost(string ip, SnmpEntry snmpCommunity);
        public event FindHost FoundHostEvent;
        /// <summary>
        /// Each probe enumerates this sequence separately, so parallel probes all read it at once;
        /// its order decides which entry wins on a host that answers to several.
        /// </summary>
        private IEnumerable<SnmpEntry> _communities;

        #region Constructors

        /// <summary>
        /// Both references are stored as given, with no checks.
        /// </summary>
        public RangeIPSearch(IPRange iPRange, IEnumerable<SnmpEntry> communities)
        {
            _communities = communities;
            _iPRange = iPRange;
        }

        #endregion
        #region Methods
        public bool IsRunning { get { return _isRunning; } }
        /// <summary>
        /// Execute range pring validation
        /// </summary>
        /// <param name="cancellationToken">Token to exécute task cancellation</param>
        /// <param name="maxDegreeOfParallelism">neqded as parameter on parallel task</param>
        /// <returns>Returns a list of tuples where the first parameter is the found host and the second is the correct community </returns>
        public async Task<IEnumerable<Tuple<SnmpEntry, string>>> ExecuteAsync(CancellationToken cancellationToken, int maxDegreeOfParallelism = 30000)
        {                        
            // GetAllIps gives InitialIP up to FinalIP, both included.
            var ips = GetAllIps(_iPRange.InitialIP, _iPRange.FinalIP, cancellationToken);
            // Only the collecting loop below adds to this bag, so the results come back in no set
            // address order.
            ConcurrentBag<Tuple<SnmpEntry, string>> communitiesFoundInPrinters = new ConcurrentBag<Tuple<SnmpEntry, string>>();

            // Each address becomes one async probe task; the semaphore lets at most
            // maxDegreeOfParallelism of them probe at a time.
            var throttle = new SemaphoreSlim(maxDegreeOfParallelism);
            // The async lambda returns a task at its first await, and ToList creates one task per
            // address at once. With the default 30000 permits, a range of 65536 addresses has up
            // to 30000 probes running while the rest queue on the semaphore.
            var tasks = ips.AsParallel()
            .Select(async ip =>
            {
                // The wait takes no token, so a queued probe still starts once a slot frees, and
                // only then notices cancellation in its entry loop.
                await throttle.WaitAsync();
                try
                {
                    return await VerifyIfHostIsAliveAndIsPrinterAsync(ip, cancellationToken);
                }
                finally
                {
                    // The release sits in finally, so a probe that throws still frees its slot.
                    throttle.Release();
                }
            }).ToList();

            // The setting is read as seconds, so a value of 300 gives 300000 ms.
            int totalTimeoutMilliseconds = MonitorationSettings.MonitorationCompleteInterval * 1000;
            // This blocks the calling thread. On timeout it returns false and leaves unfinished
            // probes running, while a cancelled token throws OperationCanceledException out of
            // ExecuteAsync.
            Task.WaitAll(tasks.ToArray<Task>(), totalTimeoutMilliseconds, cancellationToken);

            foreach (var task in tasks)
            {                
                // A task still running after the wait timed out is skipped, so this loop does not
                // outlast the configured interval.
                if (task.IsCompleted && task.Result.Item1)
                {
                    // The tuple is stored as (entry, ip).
                    communitiesFoundInPrinters.Add(Tuple.Create<SnmpEntry, string>(task.Result.Item2, task.Result.Item3));
                    //Event to found host
                    FoundHostEvent.Invoke(task.Result.Item3, task.Result.Item2);
                }
            }

            // The bag holds only the printers whose probes finished inside the timeout.
            return await Task.FromResult(communitiesFoundInPrinters);
        }

        /// <summary>
        /// Get only valid IPs to validate in discovery process
        /// </summary>
        /// <param name="initialIP">Start range</param>
        /// <param name="finalIP">Final Range</param>
        /// <param name="cancellationToken">Token to exécute task cancellation</param>
        private static IEnumerable<string> GetAllIps(string initialIP, string finalIP, CancellationToken cancellationToken)
        {
            string currentIP = initialIP;
            // Version compares the four octets as numbers, so the loop ends after FinalIP, and a
            // FinalIP below InitialIP gives no address.
            while (new Version(currentIP) <= new Version(finalIP))
            {
                // The check runs each time ExecuteAsync pulls an address, so cancellation stops
                // task creation part way through the range.
                cancellationToken.ThrowIfCancellationRequested();
                // Addresses are produced lazily, one per pull, and never held as a full list here.
                yield return currentIP;
                // GetNextIp carries into the higher octets, so .255 moves on to .0 of the next
                // block.
                currentIP = ServerDiscoveryUtils.GetNextIp(currentIP);
            }
        }

        /// <summary>
        /// Execute a ping test against the host, according to the platform
        /// </summary>
        private static async Task<bool> ExecutePingTestAsync(string ip)
        {
            // Starting at false means any exception below reports the host as unreachable.
            bool pingSucceeded = false;
            try
            {
                //Check if is linux
                if (System.Environment.OSVersion.Platform == PlatformID.Unix || System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    // Unix-like platforms use ICMPSender and block on its result.
                    pingSucceeded = ICMPSender.SendICMPPacketAsync(ip, 5000).Result;
                }
                else
                {
                    using var pingSender = new System.Net.NetworkInformation.Ping();
                    var reply = await pingSender.SendPingAsync(ip, (int)TimeSpan.FromSeconds(5).TotalMilliseconds, null, new System.Net.NetworkInformation.PingOptions()
                    {
                        DontFragment = true //Stop packet fragmentation
                    });
                    // Only Success counts; TimedOut and every other status give false.
                    pingSucceeded = reply.Status == System.Net.NetworkInformation.IPStatus.Success;
                }
            }
            catch
            {

            }
            return pingSucceeded;
        }

        /// <summary>
        /// Gives (true, entry, ip) for the first matching entry. Otherwise it gives false with an
        /// empty address: with the current entry when cancelled, or with a new SnmpEntry when no
        /// entry matched or the ping failed.
        /// </summary>
        private async Task<Tuple<bool, SnmpEntry, string>> VerifyIfHostIsAliveAndIsPrinterAsync(string ip, CancellationToken cancellationToken)
        {
            // Starting at true means that, with ping tests off, every address goes straight to the
            // SNMP probe.
            bool resultPingSender = true;
            if (MonitorationSettings.EnablePingTest)
            {
                resultPingSender = await ExecutePingTestAsync(ip);
                AgentSDK.Log.Debug($"Ping test for {ip} {(resultPingSender == true ? "succeded." : "failed.")}");
            }

            if (resultPingSender)
            {
                AgentSDK.Log.Debug($"Verifying if the ip => {ip} is a printer.");
                // Entries are tried one after another, so a silent host costs the timeout and
                // retries of every entry.
                foreach (var community in _communities)
                {
                    //Verify if calcelation was requested
                    if (cancellationToken.IsCancellationRequested)
                    {
                        // ExecuteAsync ignores false results, so the entry carried here is never
                        // used.
                        return await Task.FromResult(Tuple.Create<bool, SnmpEntry, string>(false, community, string.Empty));
                    }

                    try
                    {
                        // A GetNext from the subtree root returns the first object after it. If
                        // the device has Printer MIB objects that object is inside the subtree;
                        // otherwise it lies in a later subtree, for example 1.3.6.1.2.1.47.
                        string standardOid = ".1.3.6.1.2.1.43";
                        // The compare string has no leading dot, so Contains matches a returned id
                        // whether or not it carries one.
                        string standardOidCompare = "1.3.6.1.2.1.43";
                        object getNextValue;
                        if (community.Version == SnmpVersion.v3)
                        {
                            // Like the v1/v2c path, the v3 path returns null when the agent
                            // reports an error.
                            getNextValue = Snmpv3GetNextResponse(ref standardOid, ip, community);
                        }
                        else
                        {
                            // standardOid is passed by ref and comes back as the id the agent
                            // returned, which the check below tests.
                            getNextValue = SnmpManager.GetNextResponse(ref standardOid, ip, community.CommunityRead);
                        }

                        // Both checks must pass: a null value means the agent reported an error,
                        // and an id outside the subtree means the device is not a printer.
                        if (getNextValue != null && standardOid.Contains(standardOidCompare))
                        {
                            AgentSDK.Log.Debug($"IP => {ip} it is a printer.");
                            return await Task.FromResult(Tuple.Create<bool, SnmpEntry, string>(true, community, ip));
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is built only to shape the log message; the loop then
                        // tries the next entry.
                        var exception = new NotAPrinterException($"Ip: {ip} is not a printer or SNMP community ({community.Name}) is not a match with the device", ex);
                        AgentSDK.Log.Debug($"An error occurred while trying to ping to ip. Reason: {exception?.Message} Error code: {exception?.ErrorCode}");
                        //Show inner exceptions
                        AgentSDK.Log.Debug($"Exception: {exception?.InnerException?.ToString() ?? "No inner exception"}");
                    }
                }
            }
            else
            {
                AgentSDK.Log.Debug($"Failed to ping to ip => {ip}.");
            }

            // This is reached after a failed ping or when no entry matched.
            return await Task.FromResult(Tuple.Create<bool, SnmpEntry, string>(false, new SnmpEntry(), string.Empty));
        }

        /// <summary>
        /// Runs an SNMPv3 discovery exchange and then a GetNext for oid. On success it writes the
        /// returned id into oid and returns the value as a string.
        /// </summary>
        private object Snmpv3GetNextResponse(ref string oid, String address, SnmpEntry snmpEntry)
        {
            var userRead = snmpEntry.UserReadV3!;
            var appDataKey = AppDataHelper.GetAppDatakey();
            // Both stored passwords are decrypted with the same application data key before the
            // providers are built.
            var keyAuth = CriptographyHelper.Decrypt(snmpEntry.PassWordUserReadV3, appDataKey);
            var keyPriv = CriptographyHelper.Decrypt(snmpEntry.PrivacyPassword, appDataKey);
            var authenticationProvider = GetAuthenticationProvider(snmpEntry, keyAuth);
            var privacyProvider = GetPrivacyProvider(snmpEntry, keyPriv, authenticationProvider);

            // 161 is the standard SNMP agent port.
            var port = 161;

            // The discovery report gives the agent's engine parameters, which the GetNext request
            // below is built on.
            var report = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(snmpEntry.Timeout,
                new IPEndPoint(IPAddress.Parse(address), port), snmpEntry.Retries);

            // Setting the context name on the report's scope carries it into the request built
            // from that report.
            report.Scope.ContextName = new OctetString(snmpEntry.ContextName!);

            ISnmpMessage response =
                    new GetNextRequestMessage(VersionCode.V3, Messenger.NextMessageId, Messenger.NextRequestId, new OctetString(userRead),
                        new List<Variable> { new(new ObjectIdentifier(oid)) }, privacyProvider, Messenger.MaxMessageSize, report).GetResponse(snmpEntry.Timeout,
                        new IPEndPoint(IPAddress.Parse(address), port), snmpEntry.Retries);
            // When the discovery report had zero boots and zero time, the request is sent again
            // with the first reply passed as the report. The second reply is the one examined
            // below.
            if (report.Parameters.EngineBoots.ToInt32() == 0 && report.Parameters.EngineTime.ToInt32() == 0)
            {
                //New request with engine boot and engine time
                response.Scope.ContextName = new OctetString(snmpEntry.ContextName!);
                response = new GetNextRequestMessage(VersionCode.V3, Messenger.NextMessageId, Messenger.NextRequestId, new OctetString(userRead),
                        new List<Variable> { new(new ObjectIdentifier(oid)) }, privacyProvider, Messenger.MaxMessageSize, response).GetResponse(snmpEntry.Timeout,
                        new IPEndPoint(IPAddress.Parse(address), port), snmpEntry.Retries);
            }

            // Only the first varbind is read. An error status, or NoSuchInstance, gives null and
            // leaves oid unchanged.
            if (response.Pdu().ErrorStatus.ToInt32() == 0 && response.Pdu().Variables[0].Data.TypeCode != SnmpType.NoSuchInstance)
            {
                // Writing back through ref lets the caller check which subtree the reply came
                // from.
                oid = response.Pdu().Variables[0].Id.ToString();
                return response.Pdu().Variables[0].Data.ToString();
            }
            return null;
        }

        /// <summary>
        /// AuthenticationDigests.None keeps the default provider and leaves the flag untouched. MD5
        /// and SHA1 get keyed providers, and any other non-None value keeps the default provider
        /// while still setting UseAuthentication.
        /// </summary>
        private static IAuthenticationProvider GetAuthenticationProvider(SnmpEntry snmpEntry, string password)
        {
            IAuthenticationProvider authenticationProvider = DefaultAuthenticationProvider.Instance;

            if (snmpEntry.AuthenticationHash != AuthenticationDigests.None)
            {
                //Change configuration privacy keys
                snmpEntry.UseAuthentication = true;

                if (snmpEntry.AuthenticationHash == AuthenticationDigests.MD5)
                {
                    authenticationProvider = new MD5AuthenticationProvider(new OctetString(password));
                }
                else if (snmpEntry.AuthenticationHash == AuthenticationDigests.SHA1)
                {
                    authenticationProvider = new SHA1AuthenticationProvider(new OctetString(password));
                }
            }

            return authenticationProvider;
        }

        /// <summary>
        /// Encryption is chosen only when both a privacy protocol and an authentication digest are
        /// set. Otherwise the default provider wraps auth and the entry's flags stay as they were.
        /// </summary>
        private static IPrivacyProvider GetPrivacyProvider(SnmpEntry snmpEntry, string password, IAuthenticationProvider auth)
        {
            // This default is also kept for any non-None privacy protocol not listed below.
            IPrivacyProvider privacyProvider = new DefaultPrivacyProvider(auth);

            if (snmpEntry.AuthenticationLevel != PrivacyProtocols.None && snmpEntry.AuthenticationHash != AuthenticationDigests.None)
            {
                //Change configuration privacy keys
                snmpEntry.UsePrivacy = true;
                snmpEntry.UseAuthentication = true;

                if (snmpEntry.AuthenticationLevel == PrivacyProtocols.Privacy_AES)
                {
                    privacyProvider = new AESPrivacyProvider(new OctetString(password), auth);
                }
                else if (snmpEntry.AuthenticationLevel == PrivacyProtocols.Privacy_AES192)
                {
                    privacyProvider = new AES192PrivacyProvider(new OctetString(password), auth);
                }
                else if (snmpEntry.AuthenticationLevel == PrivacyProtocols.Privacy_AES256)
                {
                    privacyProvider = new AES256PrivacyProvider(new OctetString(password), auth);
                }
                else if (snmpEntry.AuthenticationLevel == PrivacyProtocols.Privacy_DES)
                {
                    privacyProvider = new DESPrivacyProvider(new OctetString(password), auth);
                }
                else if (snmpEntry.AuthenticationLevel == PrivacyProtocols.Privacy_3DES)
                {
                    privacyProvider = new TripleDESPrivacyProvider(new OctetString(password), auth);
                }
            }
            return privacyProvider;
        }

        #endregion
        #endregion
    }
}

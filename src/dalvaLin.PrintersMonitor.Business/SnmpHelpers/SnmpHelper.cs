/*
 * Reads and writes printer SNMP values for a PrinterDevice, choosing the protocol path from its
 * SnmpEntry.Version. Version 1 and 2 calls go straight to SnmpManager with a community string.
 * Version 3 calls first build an authentication provider and then a privacy provider that wraps
 * it. They then run a discovery exchange through Messenger and send the real request against the
 * returned report, resending once when the report carries zero engine boots and time. Building the
 * providers also sets UseAuthentication and UsePrivacy on the shared SnmpEntry, so a read here
 * changes the entry object the caller passed in.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using JalvaTec.Core.Net.Protocols.SNMP;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.Messaging;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.Security;
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries.Enums;

namespace dalvaLin.PrintersMonitor.Business.SnmpHelpers
{
    /// <summary>
    /// Each public reader turns failures into a fixed value rather than an exception in most paths:
    /// GetResponseArray gives null, GetResponse gives string.Empty, and GetBulkResponse gives a
    /// dictionary. GetNextResponse on version 3 and Set have no catch around their network calls,
    /// so their exceptions reach the caller.
    /// </summary>
    public static class SnmpHelper
    {
        /// <summary>
        /// Returns the raw bytes of one OID's value, or null when the read fails, the reply holds
        /// no usable variable, or the version is neither 1/2 nor 3.
        /// </summary>
        public static object GetResponseArray(string oid, PrinterDevice printerDevice)
        {
            if (IsVersion1_2(printerDevice))
            {
                if (printerDevice.IpAddressResolved.Length > 0)
                {
                    try
                    {
                        // The Agent arguments run address, community, Timeout, Retries, port;
                        // SnmpManager.GetResponse further down takes Retries before Timeout, so
                        // keep the order per call when editing.
                        List<SnmpVariable> result = SnmpManager.GetResponseArray(new[] { oid }, 
                            new Agent(printerDevice.AddressName, 
                                printerDevice.SnmpEntry.CommunityRead,
                                printerDevice.SnmpEntry.Timeout, 
                                printerDevice.SnmpEntry.Retries,
                                161));

                        // An empty list makes result[0] throw, and the catch below turns that into
                        // null as well.
                        return result != null ? result[0].ValueByte : null;
                    }
                    catch (SnmpException)
                    {
                        return null;
                    }
                    catch
                    {
                        return null;
                    }
                }
                else
                {
                    try
                    {
                        List<SnmpVariable> result = SnmpManager.GetResponseArray(new[] { oid },  
                            new Agent(printerDevice.AddressName, 
                                printerDevice.SnmpEntry.CommunityRead,
                                printerDevice.SnmpEntry.Timeout, 
                                printerDevice.SnmpEntry.Retries,
                                161));

                        return result != null ? result[0].ValueByte : null;
                    }
                    catch (SnmpException)
                    {
                        return null;
                    }
                    catch
                    {
                        return null;
                    }
                }
            }

            if (IsVersion3(printerDevice))
            {
                // Blocks the calling thread for SnmpV3WaitInterval before any packet is sent, so
                // every version 3 call costs at least this pause on top of network time.
                Thread.Sleep(printerDevice.SnmpEntry.SnmpV3WaitInterval);

                string user = printerDevice.SnmpEntry.UserReadV3;
                string pass = printerDevice.SnmpEntry.PassWordUserReadV3;
                string privacy = printerDevice.SnmpEntry.PrivacyPassword;

                // The privacy provider is built around the authentication provider, so this order
                // is required; a digest of None leaves the default providers, which send without
                // authentication or encryption.
                IAuthenticationProvider authProv = GetAuthenticationProvider(printerDevice, pass);
                IPrivacyProvider privProv = GetPrivacyProvider(printerDevice, privacy, authProv);

                int port = 161;
                List<SnmpVariable> result = new List<SnmpVariable>();

                try
                {
                    // The discovery request for a GetRequest PDU returns a report from the agent,
                    // which the request below is built on. IpAddressResolved must hold a literal
                    // IP address, because IPAddress.Parse throws on a host name or an empty
                    // string, and the catch then returns null.
                    var report = (ReportMessage)Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries);
                    // The report is handed to the GetRequestMessage constructor next, so the
                    // configured context name is written into it first.
                    report.Scope.ContextName = new OctetString(printerDevice.SnmpEntry.ContextName);
                    
                    var response = (ISnmpMessage)new GetRequestMessage(
                        VersionCode.V3, 
                        Messenger.NextMessageId, 
                        Messenger.NextRequestId, 
                        new OctetString(user), 
                        new List<Variable> { new Variable(new ObjectIdentifier(oid)) }, 
                        privProv, 
                        Messenger.MaxMessageSize, 
                        report
                    ).GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries);
                    
                    // When the discovery report holds zero for both engine boots and engine time,
                    // the reply to the first send is used as the report for a second send, so that
                    // the resend carries the values from that reply. Any other report keeps the
                    // first response.
                    if (report.Parameters.EngineBoots.ToInt32() == 0 && report.Parameters.EngineTime.ToInt32() == 0)
                    {
                        response.Scope.ContextName = new OctetString(printerDevice.SnmpEntry.ContextName);
                        
                        response = ((ISnmpMessage)new GetRequestMessage(
                            VersionCode.V3, 
                            Messenger.NextMessageId, 
                            Messenger.NextRequestId, 
                            new OctetString(user), 
                            new List<Variable> { new Variable(new ObjectIdentifier(oid)) }, 
                            privProv, 
                            Messenger.MaxMessageSize, 
                            response)
                            .GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries));
                    }

                    // An ErrorStatus of 0 is noError in SNMP. Only the first variable's type is
                    // tested for NoSuchInstance before all variables are copied.
                    if (response.Pdu().ErrorStatus.ToInt32() == 0 && response.Pdu().Variables[0].Data.TypeCode != SnmpType.NoSuchInstance)
                    {
                        foreach (Variable variable in response.Pdu().Variables)
                        {
                            // Each SNMP variable is copied into the library-neutral SnmpVariable
                            // shape, with its data as bytes and its type mapped through
                            // ConvertVariableType.
                            SnmpVariable snmpVariable = new SnmpVariable(variable.Id.ToString());
                            snmpVariable.Value = variable.Data.ToBytes();
                            snmpVariable.Type = ConvertVariableType(variable.Data.TypeCode);
                            result.Add(snmpVariable);
                        }
                    }
                }
                catch (Exception)
                {
                    return null;
                }

                // Only the first collected value is returned; an error status or a NoSuchInstance
                // first variable leaves the list empty and gives null.
                return result.Count > 0 ? result[0].Value : null;
            }

            // Reached only when the version is neither 1, 2 nor 3.
            return null;
        }

        /// <summary>
        /// Reads one OID and returns its value as text, string.Empty on any failure; the declared
        /// type is object because the last branch returns an OctetString.
        /// </summary>
        public static object GetResponse(string oid, PrinterDevice printerDevice)
        {
            if (IsVersion1_2(printerDevice))
            {
                if (printerDevice.IpAddressResolved.Length > 0)
                {
                    try
                    {
                        // This SnmpManager overload takes port, then Retries, then Timeout, the
                        // opposite order from the Agent constructor used in GetResponseArray.
                        object result = SnmpManager.GetResponse(oid, 
                            printerDevice.IpAddressResolved, 
                            printerDevice.SnmpEntry.CommunityRead,
                            161, 
                            printerDevice.SnmpEntry.Retries, 
                            printerDevice.SnmpEntry.Timeout);

                        // A null result from SnmpManager becomes string.Empty, so callers can test
                        // for failure with a length check as the three-argument GetResponseInt32
                        // does.
                        return result != null ? result.ToString() : string.Empty;
                    }
                    catch (SnmpException)
                    {
                        return string.Empty;
                    }
                    catch
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    try
                    {
                        object result = SnmpManager.GetResponse(oid, 
                            printerDevice.AddressName, 
                            printerDevice.SnmpEntry.CommunityRead, 
                            161, 
                            printerDevice.SnmpEntry.Retries, 
                            printerDevice.SnmpEntry.Timeout);

                        return result != null ? result.ToString() : string.Empty;
                    }
                    catch (SnmpException)
                    {
                        return string.Empty;
                    }
                    catch
                    {
                        return string.Empty;
                    }
                }
            }

            if (IsVersion3(printerDevice))
            {
                // Same version 3 sequence as GetResponseArray: pause, providers, discovery,
                // request, optional resend with the first reply as report.
                Thread.Sleep(printerDevice.SnmpEntry.SnmpV3WaitInterval);

                string user = printerDevice.SnmpEntry.UserReadV3;
                string pass = printerDevice.SnmpEntry.PassWordUserReadV3;
                string privacy = printerDevice.SnmpEntry.PrivacyPassword;

                IAuthenticationProvider authProv = GetAuthenticationProvider(printerDevice, pass);
                IPrivacyProvider privProv = GetPrivacyProvider(printerDevice, privacy, authProv);

                int port = 161;
                string result = string.Empty;

                try
                {
                    var report = (ReportMessage)Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries);
                    report.Scope.ContextName = new OctetString(printerDevice.SnmpEntry.ContextName);
                    
                    var response = (ISnmpMessage)new GetRequestMessage(
                        VersionCode.V3, 
                        Messenger.NextMessageId, 
                        Messenger.NextRequestId, 
                        new OctetString(user), 
                        new List<Variable> { new Variable(new ObjectIdentifier(oid)) }, 
                        privProv, 
                        Messenger.MaxMessageSize, 
                        report
                    ).GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries);
                    
                    if (report.Parameters.EngineBoots.ToInt32() == 0 && report.Parameters.EngineTime.ToInt32() == 0)
                    {
                        response.Scope.ContextName = new OctetString(printerDevice.SnmpEntry.ContextName);
                        
                        response = ((ISnmpMessage)new GetRequestMessage(
                            VersionCode.V3, 
                            Messenger.NextMessageId, 
                            Messenger.NextRequestId, 
                            new OctetString(user), 
                            new List<Variable> { new Variable(new ObjectIdentifier(oid)) }, 
                            privProv, 
                            Messenger.MaxMessageSize, 
                            response)
                            .GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries));
                    }

                    if (response.Pdu().ErrorStatus.ToInt32() == 0 && response.Pdu().Variables[0].Data.TypeCode != SnmpType.NoSuchInstance)
                    {
                        // The value is returned in its ToString form; for a number such as an
                        // Integer32 of 42 this gives "42", which GetResponseInt32 then parses.
                        result = response.Pdu().Variables[0].Data.ToString();
                    }
                }
                catch
                {
                    // Parse errors, timeouts and a failed cast to ReportMessage all land here and
                    // become string.Empty.
                    return string.Empty;
                }

                return result;
            }

            // An unknown version gives an OctetString object, not a string, so callers that want
            // text must call ToString on the result.
            return new OctetString(string.Empty);
        }

        /// <summary>
        /// Asks for the next OID after oid and, through the ref parameter, moves oid to the OID
        /// that answered, so repeated calls walk the tree one entry at a time.
        /// </summary>
        public static object GetNextResponse(ref string oid, PrinterDevice printerDevice)
        {
            if (IsVersion1_2(printerDevice))
            {
                if (printerDevice.IpAddressResolved.Length > 0)
                {
                    try
                    {
                        // Only the OID, address and community are passed here; timeout and retries
                        // from SnmpEntry are not given to this overload.
                        object result = SnmpManager.GetNextResponse(ref oid, 
                            printerDevice.IpAddressResolved, 
                            printerDevice.SnmpEntry.CommunityRead);

                        return result != null ? result.ToString() : string.Empty;
                    }
                    catch
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    try
                    {
                        object result = SnmpManager.GetNextResponse(ref oid,  
                            printerDevice.AddressName, 
                            printerDevice.SnmpEntry.CommunityRead);

                        return result != null ? result.ToString() : string.Empty;
                    }
                    catch
                    {
                        return string.Empty;
                    }
                }
            }

            if (IsVersion3(printerDevice))
            {
                Thread.Sleep(printerDevice.SnmpEntry.SnmpV3WaitInterval);

                string user = printerDevice.SnmpEntry.UserReadV3;
                string pass = printerDevice.SnmpEntry.PassWordUserReadV3;
                string privacy = printerDevice.SnmpEntry.PrivacyPassword;

                IAuthenticationProvider authProv = GetAuthenticationProvider(printerDevice, pass);
                IPrivacyProvider privProv = GetPrivacyProvider(printerDevice, privacy, authProv);

                int port = 161;

                // Unlike the other readers, this version 3 path has no try block, so a timeout, a
                // bad address or a failed cast throws to the caller.
                var report = (ReportMessage)Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries);
                report.Scope.ContextName = new OctetString(printerDevice.SnmpEntry.ContextName);
                
                var response = (ISnmpMessage)new GetNextRequestMessage(
                    VersionCode.V3, 
                    Messenger.NextMessageId, 
                    Messenger.NextRequestId, 
                    new OctetString(user), 
                    new List<Variable> { new Variable(new ObjectIdentifier(oid)) }, 
                    privProv, 
                    Messenger.MaxMessageSize, 
                    report
                ).GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries);
                
                if (report.Parameters.EngineBoots.ToInt32() == 0 && report.Parameters.EngineTime.ToInt32() == 0)
                {
                    response.Scope.ContextName = new OctetString(printerDevice.SnmpEntry.ContextName);
                    
                    response = ((ISnmpMessage)new GetNextRequestMessage(
                        VersionCode.V3, 
                        Messenger.NextMessageId, 
                        Messenger.NextRequestId, 
                        new OctetString(user), 
                        new List<Variable> { new Variable(new ObjectIdentifier(oid)) }, 
                        privProv, 
                        Messenger.MaxMessageSize, 
                        response)
                        .GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries));
                }

                if (response.Pdu().ErrorStatus.ToInt32() == 0 && response.Pdu().Variables[0].Data.TypeCode != SnmpType.NoSuchInstance)
                {
                    // oid is updated only on success; after an error or NoSuchInstance it keeps
                    // its input value, so a loop driven by it must stop on an empty reply rather
                    // than wait for the OID to change.
                    oid = response.Pdu().Variables[0].Id.ToString();
                    return response.Pdu().Variables[0].Data.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }

            // Returned for versions other than 1, 2 or 3, with oid left unchanged.
            return new OctetString(string.Empty);
        }

        /// <summary>
        /// Returns the value of oid as an int. Because GetResponse gives string.Empty on failure,
        /// int.TryParse fails and writes 0 into result, so a failed read comes back as 0; for
        /// example a reply of "42" gives 42 and "" gives 0.
        /// </summary>
        public static int GetResponseInt32(string oid, PrinterDevice printerDevice)
        {
            int result = -1;
            object value = GetResponse(oid, printerDevice);

            if (value != null)
            {
                int.TryParse(value.ToString(), out result);
                return result;
            }

            return result;
        }

        /// <summary>
        /// An empty reply (a failed or timed-out read) gives returnDefaultValue, and so does a
        /// device that really reports -1, since -1 is the "no value" marker. Unparsable replies
        /// still come back as 0.
        /// </summary>
        public static int GetResponseInt32(string oid, PrinterDevice printerDevice, int returnDefaultValue)
        {
            object response = GetResponse(oid, printerDevice);
            if (response == null || response.ToString().Length == 0)
            {
                return returnDefaultValue;
            }

            int.TryParse(response.ToString(), out int value);
            if (value == -1)
            {
                return returnDefaultValue;
            }

            return value;
        }

        /// <summary>
        /// Integer form of GetNextResponse that also advances oid through the ref parameter. An
        /// empty or non-numeric reply parses to 0, so 0 cannot be told apart from a real zero
        /// value.
        /// </summary>
        public static int GetNextResponseInt32(ref string oid, PrinterDevice printerDevice)
        {
            int result = 0;
            object value = GetNextResponse(ref oid, printerDevice);

            if (value != null)
            {
                int.TryParse(value.ToString(), out result);
                return result;
            }

            return result;
        }

        /// <summary>
        /// Writes setValue to oid, always as an octet string whatever the OID's real type is; no
        /// reply status is checked and nothing is returned, and exceptions from either version path
        /// reach the caller.
        /// </summary>
        public static void Set(string oid, string setValue, PrinterDevice printerDevice)
        {
            if (IsVersion1_2(printerDevice))
            {
                // Versions 1 and 2 use the write community and always target IpAddressResolved,
                // with the library's default timeout and retries.
                SnmpManager.SetResponse(oid, setValue, SnmpVariableType.OctetStringType, 
                    printerDevice.IpAddressResolved, printerDevice.SnmpEntry.CommunityWrite);
            }
            else if (IsVersion3(printerDevice))
            {
                Thread.Sleep(printerDevice.SnmpEntry.SnmpV3WaitInterval);

                // Version 3 writes use the same read user and passwords as the readers; SnmpEntry
                // has no separate write credentials here.
                string user = printerDevice.SnmpEntry.UserReadV3;
                string pass = printerDevice.SnmpEntry.PassWordUserReadV3;
                string privacy = printerDevice.SnmpEntry.PrivacyPassword;

                IAuthenticationProvider authProv = GetAuthenticationProvider(printerDevice, pass);
                IPrivacyProvider privProv = GetPrivacyProvider(printerDevice, privacy, authProv);

                int port = 161;

                // The discovery request is made for a SetRequest PDU here, matching the message
                // sent after it.
                var report = (ReportMessage)Messenger.GetNextDiscovery(SnmpType.SetRequestPdu).GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries);
                report.Scope.ContextName = new OctetString(printerDevice.SnmpEntry.ContextName);
                
                var response = (ISnmpMessage)new SetRequestMessage(
                    VersionCode.V3, 
                    Messenger.NextMessageId, 
                    Messenger.NextRequestId, 
                    new OctetString(user), 
                    new List<Variable> { new Variable(new ObjectIdentifier(oid), new OctetString(setValue)) }, 
                    privProv, 
                    Messenger.MaxMessageSize, 
                    report
                ).GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries);
                
                if (report.Parameters.EngineBoots.ToInt32() == 0 && report.Parameters.EngineTime.ToInt32() == 0)
                {
                    response.Scope.ContextName = new OctetString(printerDevice.SnmpEntry.ContextName);
                    
                    response = ((ISnmpMessage)new SetRequestMessage(
                        VersionCode.V3, 
                        Messenger.NextMessageId, 
                        Messenger.NextRequestId, 
                        new OctetString(user), 
                        new List<Variable> { new Variable(new ObjectIdentifier(oid), new OctetString(setValue)) }, 
                        privProv, 
                        Messenger.MaxMessageSize, 
                        response)
                        .GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries));
                }
            }
        }

        /// <summary>
        /// Runs one GetBulk request over oids and returns a Dictionary of OID text to value text,
        /// empty when nothing could be read. In SNMP GetBulk the first nonRepeaters OIDs return one
        /// successor each and the rest up to maxRepetitions each; for example one OID with
        /// nonRepeaters 0 and maxRepetitions 10 can return up to 10 entries.
        /// </summary>
        public static object GetBulkResponse(string[] oids, int nonRepeaters, int maxRepetitions, PrinterDevice printerDevice)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            if (IsVersion1_2(printerDevice))
            {
                try
                {
                    // SnmpManager.GetBulkResponse takes maxRepetitions before nonRepeaters, the
                    // reverse of this method's own parameter order.
                    List<SnmpVariable> variables = SnmpManager.GetBulkResponse(oids, maxRepetitions, nonRepeaters, printerDevice.IpAddressResolved, printerDevice.SnmpEntry.CommunityRead);

                    if (variables != null)
                    {
                        foreach (SnmpVariable variable in variables)
                        {
                            // Dictionary.Add throws on a repeated OID, and the catch then returns
                            // whatever was added before that entry.
                            result.Add(variable.ObjectIdentifier.ToString(), variable.Value.ToString());
                        }
                    }
                }
                catch
                {
                    return result;
                }
            }
            else if (IsVersion3(printerDevice))
            {
                Thread.Sleep(printerDevice.SnmpEntry.SnmpV3WaitInterval);

                // Each OID becomes a Variable with no value, which is how a request names what to
                // fetch.
                var objects = new List<Variable>();
                foreach (var oid in oids)
                {
                    objects.Add(new Variable(new ObjectIdentifier(oid)));
                }

                string user = printerDevice.SnmpEntry.UserReadV3;
                string pass = printerDevice.SnmpEntry.PassWordUserReadV3;
                string privacy = printerDevice.SnmpEntry.PrivacyPassword;

                IAuthenticationProvider authProv = GetAuthenticationProvider(printerDevice, pass);
                IPrivacyProvider privProv = GetPrivacyProvider(printerDevice, privacy, authProv);

                int port = 161;

                try
                {
                    var report = (ReportMessage)Messenger.GetNextDiscovery(SnmpType.GetBulkRequestPdu).GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries);
                    report.Scope.ContextName = new OctetString(printerDevice.SnmpEntry.ContextName);
                    
                    var response = (ISnmpMessage)new GetBulkRequestMessage(
                        VersionCode.V3, 
                        Messenger.NextMessageId, 
                        Messenger.NextRequestId, 
                        new OctetString(user), 
                        nonRepeaters, 
                        maxRepetitions, 
                        objects, 
                        privProv, 
                        Messenger.MaxMessageSize, 
                        report
                    ).GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries);
                    
                    if (report.Parameters.EngineBoots.ToInt32() == 0 && report.Parameters.EngineTime.ToInt32() == 0)
                    {
                        response.Scope.ContextName = new OctetString(printerDevice.SnmpEntry.ContextName);
                        
                        response = ((ISnmpMessage)new GetBulkRequestMessage(
                            VersionCode.V3, 
                            Messenger.NextMessageId, 
                            Messenger.NextRequestId, 
                            new OctetString(user), 
                            nonRepeaters, 
                            maxRepetitions, 
                            objects, 
                            privProv, 
                            Messenger.MaxMessageSize, 
                            response)
                            .GetResponse(printerDevice.SnmpEntry.Timeout, new IPEndPoint(IPAddress.Parse(printerDevice.IpAddressResolved), port), printerDevice.SnmpEntry.Retries));
                    }

                    // As in the single reads, only the first returned variable is tested for
                    // NoSuchInstance before every variable is added.
                    if (response.Pdu().ErrorStatus.ToInt32() == 0 && response.Pdu().Variables[0].Data.TypeCode != SnmpType.NoSuchInstance)
                    {
                        foreach (Variable variable in response.Pdu().Variables)
                        {
                            result.Add(variable.Id.ToString(), variable.Data.ToString());
                        }
                    }
                }
                catch (Exception)
                {
                    // Version 3 failures give a new empty dictionary, dropping any entries added
                    // before the exception, while version 1 and 2 failures keep them.
                    return new Dictionary<string, string>();
                }
            }

            return result;
        }

        /// <summary>
        /// True for SnmpVersion.Version1 and Version2, which share the community-string path.
        /// </summary>
        private static bool IsVersion1_2(PrinterDevice printerDevice)
        {
            return printerDevice.SnmpEntry.Version == SnmpVersion.Version1 || printerDevice.SnmpEntry.Version == SnmpVersion.Version2;
        }

        private static bool IsVersion3(PrinterDevice printerDevice)
        {
            return printerDevice.SnmpEntry.Version == SnmpVersion.Version3;
        }

        /// <summary>
        /// Returns the default provider for a digest of None or for any digest other than MD5 and
        /// SHA1; the password is only used for those two.
        /// </summary>
        private static IAuthenticationProvider GetAuthenticationProvider(PrinterDevice printerDevice, string password)
        {
            IAuthenticationProvider provider = DefaultAuthenticationProvider.Instance;

            if (printerDevice.SnmpEntry.AuthenticationHash != AuthenticationDigests.None)
            {
                // Side effect on the caller's SnmpEntry: any digest other than None marks it as
                // using authentication, even when no matching provider is built below.
                printerDevice.SnmpEntry.UseAuthentication = true;

                if (printerDevice.SnmpEntry.AuthenticationHash == AuthenticationDigests.MD5)
                {
                    provider = new MD5AuthenticationProvider(new OctetString(password));
                }
                else if (printerDevice.SnmpEntry.AuthenticationHash == AuthenticationDigests.SHA1)
                {
                    provider = new SHA1AuthenticationProvider(new OctetString(password));
                }
            }

            return provider;
        }

        private static IPrivacyProvider GetPrivacyProvider(PrinterDevice printerDevice, string password, IAuthenticationProvider auth)
        {
            // Starts from a default provider wrapping auth, which stays in place when no supported
            // privacy protocol is chosen.
            IPrivacyProvider provider = new DefaultPrivacyProvider(auth);

            // Privacy is set up only when both a privacy protocol and a digest are configured; a
            // privacy protocol with a digest of None keeps the default provider and leaves the
            // flags unchanged.
            if (printerDevice.SnmpEntry.AuthenticationLevel != PrivacyProtocols.None && printerDevice.SnmpEntry.AuthenticationHash != AuthenticationDigests.None)
            {
                printerDevice.SnmpEntry.UsePrivacy = true;
                printerDevice.SnmpEntry.UseAuthentication = true;

                if (printerDevice.SnmpEntry.AuthenticationLevel == PrivacyProtocols.AES128)
                {
                    provider = new AESPrivacyProvider(new OctetString(password), auth);
                }
                else if (printerDevice.SnmpEntry.AuthenticationLevel == PrivacyProtocols.AES192)
                {
                    provider = new AES192PrivacyProvider(new OctetString(password), auth);
                }
                else if (printerDevice.SnmpEntry.AuthenticationLevel == PrivacyProtocols.AES256)
                {
                    provider = new AES256PrivacyProvider(new OctetString(password), auth);
                }
                else if (printerDevice.SnmpEntry.AuthenticationLevel == PrivacyProtocols.DES)
                {
                    provider = new DESPrivacyProvider(new OctetString(password), auth);
                }
                else if (printerDevice.SnmpEntry.AuthenticationLevel == PrivacyProtocols.TripleDES)
                {
                    provider = new TripleDESPrivacyProvider(new OctetString(password), auth);
                }
            }

            return provider;
        }

        /// <summary>
        /// Maps the library's SnmpType codes onto SnmpVariableType one to one for the listed codes.
        /// </summary>
        private static SnmpVariableType ConvertVariableType(SnmpType typeCode)
        {
            switch (typeCode)
            {
                case SnmpType.Integer32:
                    return SnmpVariableType.IntegerType;

                case SnmpType.OctetString:
                    return SnmpVariableType.OctetStringType;

                case SnmpType.Null:
                    return SnmpVariableType.NullType;

                case SnmpType.ObjectIdentifier:
                    return SnmpVariableType.ObjectIdentifierType;

                case SnmpType.IPAddress:
                    return SnmpVariableType.IpAddressSmiType;

                case SnmpType.Counter32:
                    return SnmpVariableType.Counter32SmiType;

                case SnmpType.Gauge32:
                    return SnmpVariableType.Gauge32SmiType;

                case SnmpType.TimeTicks:
                    return SnmpVariableType.TimeTicksSmiType;

                case SnmpType.Opaque:
                    return SnmpVariableType.OpaqueType;

                case SnmpType.Counter64:
                    return SnmpVariableType.Counter64SmiType;

                case SnmpType.Unsigned32:
                    return SnmpVariableType.UInteger32SmiType;

                case SnmpType.NoSuchObject:
                    return SnmpVariableType.NoSuchObjectExceptionType;

                case SnmpType.NoSuchInstance:
                    return SnmpVariableType.NoSuchInstanceExceptionType;

                case SnmpType.EndOfMibView:
                    return SnmpVariableType.EndOfMibViewExceptionType;

                // Any code not listed above, including types added to SnmpType later, is reported
                // as NullType.
                default:
                    return SnmpVariableType.NullType;
            }
        }
    }
}

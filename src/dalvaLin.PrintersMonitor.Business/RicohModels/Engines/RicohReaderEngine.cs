/*
 * Walks a Ricoh counter table over SNMP and turns its rows into per-type user counters. The
 * constructor parses the resolved IP address and takes the read community string from the device's
 * SNMP entry. GetCounters copies both into ReaderHelper's static fields before reading, so those
 * static fields hold the values of the last engine that read. GetCounters returns raw
 * RicohCounterRow items. The static SelectUserCounters groups those rows by Type, picks one source
 * Id per color kind, sorts the groups and moves TotalPages to the front.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class RicohReaderEngine
    {
        private PrinterDevice _printerDevice;

        public IPAddress Address
        {
            get;
            set;
        }

        public string Community
        {
            get;
            set;
        }

        public PrinterDevice PrinterDevice
        {
            get
            {
                return _printerDevice;
            }
        }

        public RicohReaderEngine(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            // IPAddress.Parse throws a FormatException when IpAddressResolved is not a valid
            // address, so construction fails for such a device.
            Address = IPAddress.Parse(printerDevice.IpAddressResolved);
            Community = printerDevice.SnmpEntry.CommunityRead;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 8 requested from printer => {_printerDevice.Model} with ip => {_printerDevice.IpAddressResolved}");
        }

        public IEnumerable<RicohCounterRow> GetCounters()
        {
            // This is the prefix of the table column being walked. The loop continues only while
            // the OID returned by ReadNext still contains it.
            string oid = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.5.";
            List<RicohCounterRow> Counters = new List<RicohCounterRow>();
            string nextOid = oid + "0";

            // These must be set before the ReaderHelper.Read calls below, because those calls
            // receive no address or community of their own.
            ReaderHelper.IpShader = Address.ToString();
            ReaderHelper.CommunityShader = Community;

            Stack<string> rows = new Stack<string>();

            while (nextOid.Contains(oid))
            {
                // ReadNext updates nextOid by reference to the OID it just read, and that new
                // value drives both the loop test and the Id parse.
                var row = ReaderHelper.ReadNext<string>(ref nextOid, _printerDevice);

                //if the OID response is null or empty, break the loop
                if (string.IsNullOrEmpty(row))
                    break;
                
                // A description already pushed is skipped, so rows that repeat a description keep
                // only the first Id seen.
                if (!rows.Contains(row))
                {
                    rows.Push(row);
                    RicohCounterRow counter = new RicohCounterRow();
                    // The Id is the last OID segment. For example, an OID ending in .12 gives Id
                    // 12, which then selects the .6 description and .9 total of the same row.
                    counter.Id = int.Parse(nextOid.Substring(nextOid.LastIndexOf('.') + 1));
                    counter.FixedDescription = row;
                    counter.Description = ReaderHelper.Read<string>(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.6." + counter.Id.ToString());
                    counter.Total = ReaderHelper.Read<int>(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9." + counter.Id.ToString());
                    Counters.Add(counter);
                }
            }

            return Counters;
        }

        /// <summary>
        /// Merges rows into one UserCounter per Type and fills its color, mono and total source
        /// Ids. When ignoreUnknow is true, Unknown types are dropped.
        /// </summary>
        public static IEnumerable<UserCounter> SelectUserCounters(IEnumerable<RicohCounterRow> counters, bool ignoreUnknow)
        {
            List<UserCounter> userCounters = new List<UserCounter>();

            foreach (RicohCounterRow counter in counters)
            {
                UserCounter userCounter = null;
                // This is a linear search for an existing group with the same Type, so the cost
                // grows with the number of distinct types.
                for (int i = 0; i < userCounters.Count; i++)
                {
                    if (userCounters[i].Type == counter.Type)
                    {
                        userCounter = userCounters[i];
                        break;
                    }
                }

                if (userCounter is null)
                {
                    userCounter = new UserCounter();
                    userCounter.Type = counter.Type;

                    // The skip happens before the group is added. Each later Unknown row therefore
                    // searches again, finds nothing, and is skipped as well.
                    if (userCounter.Type == Monitor.Business.Counters.CounterType.Unknown && ignoreUnknow)
                        continue;

                    userCounters.Add(userCounter);
                }


                // Zero counts as unset, so the first Id of each color kind wins within a group.
                // For example, BlackWhite Id 5 followed by BlackWhite Id 9 leaves MonoSourceId at
                // 5. Rows with an Unknow color contribute nothing.
                switch (counter.CounterColor)
                {
                    case CounterColor.Unknow:
                        break;
                    case CounterColor.SingleColor:
                    case CounterColor.TwoColor:
                    case CounterColor.FullColor:
                        if (userCounter.ColorSourceId == 0)
                            userCounter.ColorSourceId = counter.Id;

                        break;
                    case CounterColor.BlackWhite:
                        if (userCounter.MonoSourceId == 0)
                            userCounter.MonoSourceId = counter.Id;

                        break;
                    case CounterColor.Total:
                        if (userCounter.TotalSourceId == 0)
                            userCounter.TotalSourceId = counter.Id;

                        break;
                }
            }

            // Sorts the groups by ascending Type value using pairwise swaps in place.
            for (int i = 0; i < userCounters.Count - 1; i++)
            {
                for (int j = i + 1; j < userCounters.Count; j++)
                {
                    if (userCounters[i].Type > userCounters[j].Type)
                    {
                        UserCounter v = userCounters[i];
                        userCounters[i] = userCounters[j];
                        userCounters[j] = v;
                    }
                }
            }

            // The first TotalPages group is swapped with index 0. This means the group that was
            // first moves into the old TotalPages slot instead of shifting down by one.
            for (int i = 0; i < userCounters.Count; i++)
            {
                if (userCounters[i].Type == Monitor.Business.Counters.CounterType.TotalPages)
                {
                    UserCounter t = userCounters[0];
                    userCounters[0] = userCounters[i];
                    userCounters[i] = t;
                    break;
                }
            }

            return userCounters;
        }
    }
}

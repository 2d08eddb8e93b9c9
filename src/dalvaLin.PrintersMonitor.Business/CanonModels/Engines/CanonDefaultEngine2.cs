/*
 * Reads a printer's page counters over SNMP and records them one Counter at a time. The
 * constructor walks two OID subtrees into string dictionaries. Every counter lookup afterwards
 * reads those cached tables, and within this class only the main black count sends a further
 * request. GetCounterFromList builds the full OID key for an index, prefers the primary table,
 * falls back to the secondary one when the primary value is absent or "0", and converts the text
 * to Int32. LoadCountersList fills counters in a fixed order and hands each to
 * Statistic.AddCounter, ending with counters whose indices come from enum member names.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Enums;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines
{
    /// <summary>
    /// An instance keeps one snapshot of both tables, taken at construction. Calling
    /// LoadCountersList again on the same instance records the same table values and repeats only
    /// the single GET for the main black count. The printerDevice and OidGeneral members used below
    /// are inherited, because this class declares neither of them.
    /// </summary>
    public class CanonDefaultEngine2 : CanonStatistics
    {
        /// <summary>
        /// Keyed by each OID exactly as the walk returned it, and valued by the value's text.
        /// Lookups rebuild a key from the root text plus a counter index, so an entry whose OID has
        /// any other form is stored here but never read.
        /// </summary>
        private Dictionary<string, string> _primaryCounterList;
        /// <summary>
        /// Built the same way from a second subtree, and read only when the primary lookup gives
        /// null or "0". When this table is empty, every such fallback leaves output null, which
        /// then converts to 0.
        /// </summary>
        private Dictionary<string, string> _secundaryCounterList;


        /// <summary>
        /// Both counter tables are walked in full here, so building an engine costs two complete
        /// SNMP walks against the device before any counter is read.
        /// </summary>
        public CanonDefaultEngine2(PrinterDevice printerDevice)
        {
            // Set before the walks, because both LoadOidList calls receive this field as their
            // target and the log line below reads its Model and IpAddressResolved.
            this.printerDevice = printerDevice;
            // The primary table is the one read first for every counter. GetCounterFromList
            // depends on this exact root text, both with and without a leading dot, when it builds
            // its keys.
            _primaryCounterList = LoadOidList(this.printerDevice, "1.3.6.1.4.1.1602.1.11.1.4.1.4");
            // The secondary table is used only as a fallback. Its root text must match the one
            // hard-coded in GetCounterFromList.
            _secundaryCounterList = LoadOidList(this.printerDevice, "1.3.6.1.4.1.1602.1.11.1.3.1.4");
            // Written only after both walks have returned. If either walk throws, construction
            // fails before this line and nothing is logged.
            AgentSDK.Log.Debug("Engine: Canon 2 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        /// <summary>
        /// Collects every OID-to-value pair under the given subtree by repeated GET-NEXT. nextID is
        /// passed by ref, and the helper advances it to the OID it just read.
        /// </summary>
        private Dictionary<string, string> LoadOidList(PrinterDevice printerDevice, string oid)
        {
            // Each call starts its own dictionary, so the two tables never share an instance. A
            // walk that throws leaves neither field holding a partial table, because the
            // assignment in the constructor never happens.
            var list = new Dictionary<string, string>();
            // The walk starts at the subtree root with a leading dot. Its first step therefore
            // returns the first entry below the root, not the root itself.
            string nextID = "." + oid;

            // This is the first GET-NEXT from the dotted root. If the OID it returns already lies
            // outside the root text, for example one under 1.3.6.1.4.1.1602.1.11.1.4.1.5, the loop
            // test fails at once and an empty dictionary is returned.
            var value = SnmpHelper.GetNextResponse(ref nextID, printerDevice);

            // The walk ends when the returned OID no longer contains the root text, which means it
            // has left the subtree. This is a substring test, so an OID elsewhere that embeds the
            // root text would keep the loop running.
            while (nextID.Contains(oid))
            {
                // A null or empty value also ends the walk. Entries that follow it in the same
                // subtree are not read, so an empty first value yields an empty table.
                if (value == null || value.ToString() == string.Empty)
                    break;
                // A repeated OID is skipped, because Dictionary.Add would throw on a duplicate
                // key. The first value seen for that OID is kept.
                if (!list.ContainsKey(nextID))
                    list.Add(nextID, value.ToString());

                // Requests the entry after the one just stored. Because nextID is updated by ref,
                // the next loop test and the next ContainsKey both see the OID this call returned,
                // so each stored value stays paired with its own OID.
                value = SnmpHelper.GetNextResponse(ref nextID, printerDevice);
            }
            // A table holding only some entries is returned as it is. Indices it lacks fall
            // through to the other table, or to 0, in GetCounterFromList.
            return list;
        }

        /// <summary>
        /// Builds one Counter per counter type and records each one through Statistic.AddCounter as
        /// soon as it is filled. The variable is then reused for a new instance, so each recorded
        /// counter keeps its own values.
        /// </summary>
        public override void LoadCountersList()
        {
            // Counters are created and recorded strictly in the order written below.
            // Statistic.AddCounter therefore receives the main black count first and the
            // enum-driven extras last.
            var counter = new Counter(CounterType.PrintedMainBlackCountPages);
            // This total comes from a single GET on OidGeneral, not from either walked table, so
            // the fallback rule does not apply to it.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice); ; Statistic.AddCounter(printerDevice, counter);

            // Indices 101, 108, 122 and 123 are also read again further down for size counters.
            // Each call repeats the dictionary lookup; it does not query the device again.
            counter = new Counter(CounterType.CopyPagesBlackAndColor);
            // Traced: if the primary table holds "1.3.6.1.4.1.1602.1.11.1.4.1.4.101" = "250",
            // Total is 250. The secondary table is not consulted, even if it holds a different
            // number for 101.
            counter.Total = GetCounterFromList(101);
            // Traced through the fallback: a primary value of "0" for 108, with the secondary key
            // 1.3.6.1.4.1.1602.1.11.1.3.1.4.108 holding "40", makes Mono 40.
            counter.Mono = GetCounterFromList(108);
            // This plain assignment must come before the += on the next line. With the two steps
            // swapped, the assignment would overwrite the sum and Color would hold only index 122.
            counter.Color = GetCounterFromList(122);
            // The color figure is the sum of two entries. For example, 10 from index 122 plus 5
            // from index 123 gives Color = 15. A missing entry contributes 0.
            counter.Color += GetCounterFromList(123); Statistic.AddCounter(printerDevice, counter);

            // Unlike the copy counter above, the duplex Color takes index 122 alone, with no
            // second term added to it.
            counter = new Counter(CounterType.CopyPagesOnDuplex);
            // Index 103 is read again further down for PrintedB4SizeCountBlackAndColor, so both
            // counters carry the same number.
            counter.Total = GetCounterFromList(103);
            // Index 112 also feeds PrintedLetterSizeCountBlack later, and the same fallback rule
            // applies to both reads.
            counter.Mono = GetCounterFromList(112);
            // Index 122 is read here as well as in the copy counter above, so both counters report
            // the same value for it.
            counter.Color = GetCounterFromList(122); Statistic.AddCounter(printerDevice, counter);

            // Index 114 is read again further down for PrintedB4SizeCountColor, so this copy total
            // and that size counter match.
            counter = new Counter(CounterType.PrintedCopyPageCount);
            counter.Total = GetCounterFromList(114); Statistic.AddCounter(printerDevice, counter);

            // Convert.ToInt32 accepts a leading sign, so a stored value of "-3" for index 501
            // gives Total = -3. Nothing here limits the result to non-negative numbers.
            counter = new Counter(CounterType.PrintedFaxPages);
            counter.Total = GetCounterFromList(501); Statistic.AddCounter(printerDevice, counter);

            // Traced: if a walk stopped early at an empty value, index 801 can be absent from both
            // tables. Total is then 0, exactly as for a stored reading of "0".
            counter = new Counter(CounterType.PrintedScanPages);
            counter.Total = GetCounterFromList(801); Statistic.AddCounter(printerDevice, counter);



            // From here on, each counter takes only a Total, read from the index shown. Gaps in
            // the index sequence simply mean those entries are not read.
            counter = new Counter(CounterType.PrintedA3SizeCountBlackAndColor);
            // This is the same lookup as CopyPagesBlackAndColor.Total, so within one call the two
            // counters always carry the same value.
            counter.Total = GetCounterFromList(101); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedA4SizeCountBlackAndColor);
            // Traced through the dotted fallback key: 102 is absent from the primary table, and
            // ".1.3.6.1.4.1.1602.1.11.1.3.1.4.102" = "9" is in the secondary. The undotted
            // ContainsKey fails, TryGetValue on the dotted key succeeds, and Total is 9.
            counter.Total = GetCounterFromList(102); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedB4SizeCountBlackAndColor);
            counter.Total = GetCounterFromList(103); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedB5SizeCountBlackAndColor);
            // If the primary table holds index 104 under both the undotted and the dotted key, the
            // undotted entry is read because ContainsKey checks that form first. The dotted entry
            // is then ignored.
            counter.Total = GetCounterFromList(104); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedColor_A4SizeCount);
            // Convert.ToInt32 allows leading and trailing white space, so a stored value of " 5 "
            // for index 105 gives 5. That text is not "0", so no fallback happens.
            counter.Total = GetCounterFromList(105); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedLetterSizeCountBlackAndColor);
            // A stored value with a group separator, such as "1,000" for index 106, is not "0" and
            // is kept. Convert.ToInt32 then throws a FormatException, and this method stops before
            // any later counter is added.
            counter.Total = GetCounterFromList(106); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedA4SizeCountBlack);
            // This repeats the Mono lookup of CopyPagesBlackAndColor, so this size counter equals
            // that Mono value.
            counter.Total = GetCounterFromList(108); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedB4SizeCountBlack);
            // Traced where both tables say "0" for index 109: the primary "0" triggers the
            // fallback, the secondary "0" replaces it, and Total is 0.
            counter.Total = GetCounterFromList(109); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedA3SizeCountBlack);
            // Traced where the primary says "0" and index 110 is missing from the secondary table:
            // TryGetValue sets output to null, and Convert.ToInt32(null) gives 0, the same result
            // as a stored "0".
            counter.Total = GetCounterFromList(110); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedB5SizeCountBlack);
            // A primary value of "+8" for index 111 is not "0", so it is kept, and it converts to
            // 8 because a leading plus sign is accepted.
            counter.Total = GetCounterFromList(111); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedLetterSizeCountBlack);
            // Shares index 112 with CopyPagesOnDuplex.Mono.
            counter.Total = GetCounterFromList(112); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedA4SizeCountColor);
            // A decimal text such as "12.0" for index 113 is kept because it is not "0", and it
            // then fails conversion with a FormatException.
            counter.Total = GetCounterFromList(113); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedB4SizeCountColor);
            // Shares index 114 with PrintedCopyPageCount.Total.
            counter.Total = GetCounterFromList(114); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedA3SizeCountColor);
            counter.Total = GetCounterFromList(115); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedB5SizeCountColor);
            counter.Total = GetCounterFromList(116); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedLetterSizeCountColor);
            counter.Total = GetCounterFromList(117); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedOtherSizeCountBlackAndColor);
            // Indices 118 to 120 give these other-size totals. Counters named OtherSize... further
            // down read 139 to 142, so the two groups come from separate reads.
            counter.Total = GetCounterFromList(118); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedOtherSizeCountBlack);
            counter.Total = GetCounterFromList(119); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedOtherSizeCountColor);
            counter.Total = GetCounterFromList(120); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedLegalSizeCountBlackAndColor);
            counter.Total = GetCounterFromList(121); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedExecutiveSizeCountBlackAndColor);
            // Index 122 is read a third time here, after the copy and duplex Color reads.
            counter.Total = GetCounterFromList(122); Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedStatementSizeCountBlackAndColor);
            // Index 123, the second term added to the copy Color, is also recorded on its own
            // here.
            counter.Total = GetCounterFromList(123); Statistic.AddCounter(printerDevice, counter);
            // From here on the counters have no blank lines between them. Each pair of lines is
            // still one create, fill and record step.
            counter = new Counter(CounterType.PrintedA5SizeCountBlackAndColor);
            counter.Total = GetCounterFromList(124); Statistic.AddCounter(printerDevice, counter);
            // Index 125 is part of a run of black, color and mixed size totals that continues
            // without a gap from 124 up to 142.
            counter = new Counter(CounterType.PrintedLegalSizeCountBlack);
            counter.Total = GetCounterFromList(125); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedExecutiveSizeCountBlack);
            // This line ends one counter and starts the next, PrintedStatementSizeCountBlack,
            // which is filled on the following line.
            counter.Total = GetCounterFromList(126); Statistic.AddCounter(printerDevice, counter); counter = new Counter(CounterType.PrintedStatementSizeCountBlack);
            counter.Total = GetCounterFromList(127); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedA5SizeCountBlack);
            counter.Total = GetCounterFromList(128); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedLedgerSizeCountBlack);
            counter.Total = GetCounterFromList(129); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedLegalSizeCountColor);
            counter.Total = GetCounterFromList(130); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedExecutiveSizeCountColor);
            counter.Total = GetCounterFromList(131); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedStatementSizeCountColor);
            counter.Total = GetCounterFromList(132); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedExecutiveSizeCountColor2);
            counter.Total = GetCounterFromList(133); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedA5SizeCountColor);
            counter.Total = GetCounterFromList(134); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedLedgerSizeCountColor);
            counter.Total = GetCounterFromList(135); Statistic.AddCounter(printerDevice, counter);
            // CounterType member names from here on, such as PrintedSlefSizeBlackCount, are used
            // exactly as written. A name only decides which counter receives the value read for
            // index 136.
            counter = new Counter(CounterType.PrintedSlefSizeBlackCount);
            counter.Total = GetCounterFromList(136); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.SelfColorCount);
            counter.Total = GetCounterFromList(137); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedSlefSizeBlackAndColorCount);
            counter.Total = GetCounterFromList(138); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.OtherSizeBlackCount);
            counter.Total = GetCounterFromList(139); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.OtherSizeColorCount);
            counter.Total = GetCounterFromList(140); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.OtherSizeBlackAndColorCount);
            counter.Total = GetCounterFromList(141); Statistic.AddCounter(printerDevice, counter);
            // A numeric suffix on a CounterType name gives a separate counter even where the base
            // name already appears. Here OtherSizeColorCount2 reads 142 while OtherSizeColorCount
            // reads 140.
            counter = new Counter(CounterType.OtherSizeColorCount2);
            counter.Total = GetCounterFromList(142); Statistic.AddCounter(printerDevice, counter);
            // Indices 143 to 173 form one unbroken run of envelope counters.
            counter = new Counter(CounterType.PrintedC5EnvelopeCountBlackAndColor);
            counter.Total = GetCounterFromList(143); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedChouNaga3EnvelopeCount);
            counter.Total = GetCounterFromList(144); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedChou4EnvelopeCount);
            counter.Total = GetCounterFromList(145); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedDEnvelopeCount);
            counter.Total = GetCounterFromList(146); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedYouNaga3EnvelopeCount);
            counter.Total = GetCounterFromList(147); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedYouNaga4EnvelopeCount);
            counter.Total = GetCounterFromList(148); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedMonarchEnvelopeCount);
            counter.Total = GetCounterFromList(149); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedChoukei3EnvelopeCount);
            counter.Total = GetCounterFromList(150); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedChoukei4EnvelopeCount);
            counter.Total = GetCounterFromList(151); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedYouyou4EnvelopeCount);
            counter.Total = GetCounterFromList(152); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedYouyou3EnvelopeCount);
            counter.Total = GetCounterFromList(153); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedC6EnvelopeCount);
            counter.Total = GetCounterFromList(154); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedNonSizeEnvelopeCount);
            counter.Total = GetCounterFromList(155); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedC4EnvelopeCount);
            counter.Total = GetCounterFromList(156); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedISOB5EnvelopeCount);
            counter.Total = GetCounterFromList(157); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedC3EnvelopeCount);
            counter.Total = GetCounterFromList(158); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.ISOMonachEnvelopeCount);
            counter.Total = GetCounterFromList(159); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.ISOC5EnvelopeCount);
            counter.Total = GetCounterFromList(160); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedUsCommercialEnvelopeCount);
            counter.Total = GetCounterFromList(161); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.ISODlEnvelopeCount);
            counter.Total = GetCounterFromList(162); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.ISOC4EnvelopeCount);
            counter.Total = GetCounterFromList(163); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedUsEnvelopeCount);
            counter.Total = GetCounterFromList(164); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedYouyou3EnvelopeCount2);
            counter.Total = GetCounterFromList(165); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedMonarchEnvelopeCount2);
            counter.Total = GetCounterFromList(166); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.Print_Cho3EnvelopeCount);
            counter.Total = GetCounterFromList(167); Statistic.AddCounter(printerDevice, counter);
            // The six counters from here read 168 to 173, and each CounterType name carries the
            // same number as the index it reads.
            counter = new Counter(CounterType.PrintedOtherEnvelope168Count);
            counter.Total = GetCounterFromList(168); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedOtherEnvelope169Count);
            counter.Total = GetCounterFromList(169); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedOtherEnvelope170Count);
            counter.Total = GetCounterFromList(170); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedOtherEnvelope171Count);
            counter.Total = GetCounterFromList(171); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedOtherEnvelope172Count);
            counter.Total = GetCounterFromList(172); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedOtherEnvelope173Count);
            counter.Total = GetCounterFromList(173); Statistic.AddCounter(printerDevice, counter);
            // The index jumps from 173 to 181. Entries 174 to 180 may be in the tables after the
            // walk, but no counter asks for them.
            counter = new Counter(CounterType.PrintedSLegalSizeCount);
            counter.Total = GetCounterFromList(181); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedSLedgerSizeCount);
            counter.Total = GetCounterFromList(182); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS13x19SizeCount);
            counter.Total = GetCounterFromList(183); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS12x18SizeCount);
            counter.Total = GetCounterFromList(184); Statistic.AddCounter(printerDevice, counter);
            // Jumps from 184 to 201; indices 185 to 200 are not read.
            counter = new Counter(CounterType.PrintedS3x5SizeCount);
            counter.Total = GetCounterFromList(201); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS4x6SizeCount);
            counter.Total = GetCounterFromList(202); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS5x7SizeCount);
            counter.Total = GetCounterFromList(203); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS8x10SizeCount);
            counter.Total = GetCounterFromList(204); Statistic.AddCounter(printerDevice, counter);
            // Index 205 is passed over between the 8x10 and 11x14 counters.
            counter = new Counter(CounterType.PrintedS11x14SizeCount);
            counter.Total = GetCounterFromList(206); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS3x5SizeCount);
            counter.Total = GetCounterFromList(207); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS4x6SizeCount);
            counter.Total = GetCounterFromList(208); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS5x7SizeCount);
            counter.Total = GetCounterFromList(209); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS8x10SizeCount);
            counter.Total = GetCounterFromList(210); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS11x14SizeCount);
            counter.Total = GetCounterFromList(211); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPPostCardSizeCount);
            counter.Total = GetCounterFromList(212); Statistic.AddCounter(printerDevice, counter);
            // Indices 213 to 216 are skipped before this counter reads 217, and 218 is skipped
            // before the next one reads 219.
            counter = new Counter(CounterType.PrintedPS12x18SizeCount);
            counter.Total = GetCounterFromList(217); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS13x19SizeCount);
            counter.Total = GetCounterFromList(219); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS10x12SizeCount);
            counter.Total = GetCounterFromList(220); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS8xLSizeCount);
            counter.Total = GetCounterFromList(221); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS13x18SizeCount);
            counter.Total = GetCounterFromList(222); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS6x8SizeCount);
            counter.Total = GetCounterFromList(223); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS6x9SizeCount);
            counter.Total = GetCounterFromList(224); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS9x8SizeCount);
            counter.Total = GetCounterFromList(225); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS11x15SizeCount);
            counter.Total = GetCounterFromList(226); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS16x20SizeCount);
            counter.Total = GetCounterFromList(227); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS18x24SizeCount);
            counter.Total = GetCounterFromList(228); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS8x13SizeCount);
            counter.Total = GetCounterFromList(229); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS9x10SizeCount);
            counter.Total = GetCounterFromList(230); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS9x11SizeCount);
            counter.Total = GetCounterFromList(231); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS12x12SizeCount);
            counter.Total = GetCounterFromList(232); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS12x14SizeCount);
            counter.Total = GetCounterFromList(233); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS8x13BSizeCount);
            counter.Total = GetCounterFromList(234); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS8x18SizeCount);
            counter.Total = GetCounterFromList(235); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS9x12SizeCount);
            counter.Total = GetCounterFromList(236); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS10x13SizeCount);
            counter.Total = GetCounterFromList(237); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS12x19SizeCount);
            counter.Total = GetCounterFromList(238); Statistic.AddCounter(printerDevice, counter);
            // Indices 239 to 244 are skipped; this counter reads 245.
            counter = new Counter(CounterType.PrintedS16xKSizeCount);
            counter.Total = GetCounterFromList(245); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS8kSizeCount);
            counter.Total = GetCounterFromList(246); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS16kSizeCount);
            counter.Total = GetCounterFromList(247); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedB6SizeCount);
            counter.Total = GetCounterFromList(248); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedB6DournalSizeCount);
            counter.Total = GetCounterFromList(249); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS16kSizeCount2);
            counter.Total = GetCounterFromList(250); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedQuarteSizeCount);
            counter.Total = GetCounterFromList(251); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS4x12SizeCount);
            counter.Total = GetCounterFromList(252); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS7x13SizeCount);
            counter.Total = GetCounterFromList(253); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x13SizeCount);
            counter.Total = GetCounterFromList(254); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x14SizeCount);
            counter.Total = GetCounterFromList(255); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS7x13BSizeCount);
            counter.Total = GetCounterFromList(256); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS8x12SizeCount);
            counter.Total = GetCounterFromList(257); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS12x16SizeCount);
            counter.Total = GetCounterFromList(258); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS8x13SizeCount);
            counter.Total = GetCounterFromList(259); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS8x13KSizeCount);
            counter.Total = GetCounterFromList(260); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS8x13MSizeCount);
            counter.Total = GetCounterFromList(261); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS8x14SizeCount);
            counter.Total = GetCounterFromList(262); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS9x10SizeCount);
            counter.Total = GetCounterFromList(263); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS9x11SizeCount);
            counter.Total = GetCounterFromList(264); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS10x13SizeCount);
            counter.Total = GetCounterFromList(265); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS10x14SizeCount);
            counter.Total = GetCounterFromList(266); Statistic.AddCounter(printerDevice, counter);
            // Indices 267 to 272 are skipped; this counter reads 273.
            counter = new Counter(CounterType.PrintedPS12x19BSizeCount);
            counter.Total = GetCounterFromList(273); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPfolioSizeCount);
            counter.Total = GetCounterFromList(274); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS4x9SizeCount);
            counter.Total = GetCounterFromList(275); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS16kSizeCount);
            counter.Total = GetCounterFromList(276); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS7x9SizeCount);
            counter.Total = GetCounterFromList(277); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS7x10SizeCount);
            counter.Total = GetCounterFromList(278); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS8x10SizeCount2);
            counter.Total = GetCounterFromList(279); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS8x13SizeCount2);
            counter.Total = GetCounterFromList(280); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS8_5x13SizeCount);
            counter.Total = GetCounterFromList(281); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS10x13SizeCount2);
            counter.Total = GetCounterFromList(282); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS10x16SizeCount);
            counter.Total = GetCounterFromList(283); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x13_3SizeCount);
            counter.Total = GetCounterFromList(284); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS14x15SizeCount);
            counter.Total = GetCounterFromList(285); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPDl2T3SizeCount);
            counter.Total = GetCounterFromList(286); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPPostCardTSizeCount);
            counter.Total = GetCounterFromList(287); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPIso216EnvelopeCount);
            counter.Total = GetCounterFromList(288); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPHaS3StatementSizeCount);
            counter.Total = GetCounterFromList(289); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPHaS4StatementSizeCount);
            counter.Total = GetCounterFromList(290); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPHaS5StatementSizeCount);
            counter.Total = GetCounterFromList(291); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPHaS6StatementSizeCount);
            counter.Total = GetCounterFromList(292); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPHaS8_5x11SizeCount);
            counter.Total = GetCounterFromList(293); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS4x13SizeCount);
            counter.Total = GetCounterFromList(294); Statistic.AddCounter(printerDevice, counter);
            // Indices 295 to 300 are skipped. This counter reads 301, while PrintedPS4x13SizeCount
            // on the line above reads 294.
            counter = new Counter(CounterType.PrintedS4x13SizeCount);
            counter.Total = GetCounterFromList(301); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS9x11SizeCount2);
            counter.Total = GetCounterFromList(302); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS8_5x12SizeCount);
            counter.Total = GetCounterFromList(303); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS8_25x12SizeCount);
            counter.Total = GetCounterFromList(304); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS10x15SizeCount);
            counter.Total = GetCounterFromList(305); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS8x10MSizeCount);
            counter.Total = GetCounterFromList(306); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS12x18MSizeCount);
            counter.Total = GetCounterFromList(307); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS12x19MSizeCount);
            counter.Total = GetCounterFromList(308); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS19x25SizeCount);
            counter.Total = GetCounterFromList(309); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS13kSizeCount);
            counter.Total = GetCounterFromList(310); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS10x12SizeCount2);
            counter.Total = GetCounterFromList(311); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS9kSizeCount);
            counter.Total = GetCounterFromList(312); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedS6kSizeCount);
            counter.Total = GetCounterFromList(313); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS13x19MSizeCount);
            counter.Total = GetCounterFromList(314); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS13x19MFlSizeCount);
            counter.Total = GetCounterFromList(315); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS13x19MFcSizeCount);
            counter.Total = GetCounterFromList(316); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x19MSizeCount);
            counter.Total = GetCounterFromList(317); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x19MFlSizeCount);
            counter.Total = GetCounterFromList(318); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x19MFcSizeCount);
            counter.Total = GetCounterFromList(319); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS13x18MSizeCount);
            counter.Total = GetCounterFromList(320); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS13x18MFlSizeCount);
            counter.Total = GetCounterFromList(321); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS13x18MFcSizeCount);
            counter.Total = GetCounterFromList(322); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x18MSizeCount);
            counter.Total = GetCounterFromList(323); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x18MFlSizeCount);
            counter.Total = GetCounterFromList(324); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x18MFcSizeCount);
            counter.Total = GetCounterFromList(325); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS10x15MSizeCount);
            counter.Total = GetCounterFromList(326); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS10x14MSizeCount);
            counter.Total = GetCounterFromList(327); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS9x12MSizeCount);
            counter.Total = GetCounterFromList(328); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS9x12MSizeCount2);
            counter.Total = GetCounterFromList(329); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS8x10MSizeCount);
            counter.Total = GetCounterFromList(330); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x17MSizeCount);
            counter.Total = GetCounterFromList(331); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x17MFlSizeCount);
            counter.Total = GetCounterFromList(332); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x17MFcSizeCount);
            counter.Total = GetCounterFromList(333); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS11x17MSizeCount);
            counter.Total = GetCounterFromList(334); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS11x17MFlSizeCount);
            counter.Total = GetCounterFromList(335); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS11x17MFcSizeCount);
            counter.Total = GetCounterFromList(336); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x16MSizeCount);
            counter.Total = GetCounterFromList(337); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x16MFlSizeCount);
            counter.Total = GetCounterFromList(338); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS12x16MFcSizeCount);
            counter.Total = GetCounterFromList(339); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS10x15MSizeCount2);
            counter.Total = GetCounterFromList(340); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS10x14MSizeCount2);
            counter.Total = GetCounterFromList(341); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS9x12MSizeCount3);
            counter.Total = GetCounterFromList(342); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS9x12MSizeCount4);
            counter.Total = GetCounterFromList(343); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS10x13MSizeCount);
            counter.Total = GetCounterFromList(344); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS10x13MFlSizeCount);
            counter.Total = GetCounterFromList(345); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS10x13MFcSizeCount);
            counter.Total = GetCounterFromList(346); Statistic.AddCounter(printerDevice, counter);
            // Indices 347 to 350 are skipped.
            counter = new Counter(CounterType.PrintedPS9_85x13SizeCount);
            counter.Total = GetCounterFromList(351); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS9_85x13MSizeCount);
            counter.Total = GetCounterFromList(352); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS9_85x13MFlSizeCount);
            counter.Total = GetCounterFromList(353); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedPS9_85x13MFcSizeCount);
            counter.Total = GetCounterFromList(354); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedUserFormatSizeCount);
            counter.Total = GetCounterFromList(355); Statistic.AddCounter(printerDevice, counter);
            // Jumps from 355 to 401, and the run then continues without a gap to 422.
            counter = new Counter(CounterType.PrintedMixedSizeCount);
            counter.Total = GetCounterFromList(401); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_ABSizeCount);
            counter.Total = GetCounterFromList(402); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_InchSizeCount);
            counter.Total = GetCounterFromList(403); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl3x5SizeCount);
            counter.Total = GetCounterFromList(404); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl4x6SizeCount);
            counter.Total = GetCounterFromList(405); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl5x7SizeCount);
            counter.Total = GetCounterFromList(406); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl8x10SizeCount);
            counter.Total = GetCounterFromList(407); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlPpostCardSizeCount);
            counter.Total = GetCounterFromList(408); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl4x12SizeCount);
            counter.Total = GetCounterFromList(409); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl7x9SizeCount);
            counter.Total = GetCounterFromList(410); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl7x6SizeCount);
            counter.Total = GetCounterFromList(411); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl7x13BSizeCount);
            counter.Total = GetCounterFromList(412); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl8x12SizeCount);
            counter.Total = GetCounterFromList(413); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl12x16SizeCount);
            counter.Total = GetCounterFromList(414); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl8x13SizeCount);
            counter.Total = GetCounterFromList(415); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl8x13MSizeCount);
            counter.Total = GetCounterFromList(416); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl8x13KSizeCount);
            counter.Total = GetCounterFromList(417); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl8x14SizeCount);
            counter.Total = GetCounterFromList(418); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl10x13SizeCount);
            counter.Total = GetCounterFromList(419); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl10x14SizeCount);
            counter.Total = GetCounterFromList(420); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_Fl12x19SizeCount);
            counter.Total = GetCounterFromList(421); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlPfolioSizeCount);
            counter.Total = GetCounterFromList(422); Statistic.AddCounter(printerDevice, counter);
            // Reads 501, the index already used for PrintedFaxPages, so these two counters always
            // hold the same value. Indices 423 to 500 are not read.
            counter = new Counter(CounterType.PrintedAuto_FlPiso216EnvelopeSizeCount);
            counter.Total = GetCounterFromList(501); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlPDl2T3SizeCount);
            counter.Total = GetCounterFromList(502); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlPPostCardDSizeCount);
            counter.Total = GetCounterFromList(503); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS16sSizeCount);
            counter.Total = GetCounterFromList(504); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS16sSizeCount2);
            counter.Total = GetCounterFromList(505); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS16sSizeCount3);
            counter.Total = GetCounterFromList(506); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS16sSizeCount4);
            counter.Total = GetCounterFromList(507); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_S8_5x11SizeCount);
            counter.Total = GetCounterFromList(508); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS8_5x11zSizeCount);
            counter.Total = GetCounterFromList(509); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS8_25SizeCount);
            counter.Total = GetCounterFromList(510); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS8_25x12SizeCount);
            counter.Total = GetCounterFromList(511); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS8_25SizeCount2);
            counter.Total = GetCounterFromList(512); Statistic.AddCounter(printerDevice, counter);
            // Indices 513 to 600 are not read; this block starts at 601.
            counter = new Counter(CounterType.PrintedAuto_FlS10x15SizeCount);
            counter.Total = GetCounterFromList(601); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x18MSizeCount);
            counter.Total = GetCounterFromList(602); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x19KMSizeCount);
            counter.Total = GetCounterFromList(603); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS13xKSizeCount);
            counter.Total = GetCounterFromList(604); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS13x19SizeCount);
            counter.Total = GetCounterFromList(605); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS13x19MSizeCount);
            counter.Total = GetCounterFromList(606); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS19x19MFlSizeCount);
            counter.Total = GetCounterFromList(607); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS192FcSizeCount);
            counter.Total = GetCounterFromList(608); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x19SizeCount);
            counter.Total = GetCounterFromList(609); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x18SizeCount);
            counter.Total = GetCounterFromList(610); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS13x18SizeCount);
            counter.Total = GetCounterFromList(611); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS13x18MSizeCount);
            counter.Total = GetCounterFromList(612); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS8x13KSizeCount);
            counter.Total = GetCounterFromList(613); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS16sSizeCount5);
            counter.Total = GetCounterFromList(614); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS16kaSizeCount);
            counter.Total = GetCounterFromList(615); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x12SizeCount);
            counter.Total = GetCounterFromList(616); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x16SizeCount);
            counter.Total = GetCounterFromList(617); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x18SizeCount);
            counter.Total = GetCounterFromList(618); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS6x9SizeCount);
            counter.Total = GetCounterFromList(619); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x11SizeCount);
            counter.Total = GetCounterFromList(620); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x12SizeCount);
            counter.Total = GetCounterFromList(621); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x19MSizeCount);
            counter.Total = GetCounterFromList(622); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x12SizeCount);
            counter.Total = GetCounterFromList(623); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x14SizeCount);
            counter.Total = GetCounterFromList(624); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS8x13SizeCount);
            counter.Total = GetCounterFromList(625); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS8x13BSizeCount);
            counter.Total = GetCounterFromList(626); Statistic.AddCounter(printerDevice, counter);
            // Indices 627 to 630 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS8x18SizeCount);
            counter.Total = GetCounterFromList(631); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS8x13SizeCount2);
            counter.Total = GetCounterFromList(632); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x12SizeCount2);
            counter.Total = GetCounterFromList(633); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x13SizeCount);
            counter.Total = GetCounterFromList(634); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS8x12SizeCount);
            counter.Total = GetCounterFromList(635); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS8x10SizeCount);
            counter.Total = GetCounterFromList(636); Statistic.AddCounter(printerDevice, counter);
            // Indices 637 and 638 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS12x13_3SizeCount);
            counter.Total = GetCounterFromList(639); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS6x8SizeCount);
            counter.Total = GetCounterFromList(640); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS6x9SizeCount2);
            counter.Total = GetCounterFromList(641); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x10SizeCount);
            counter.Total = GetCounterFromList(642); Statistic.AddCounter(printerDevice, counter);
            // Indices 643 and 644 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS13x19SizeCount2);
            counter.Total = GetCounterFromList(645); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS13x19MSizeCount2);
            counter.Total = GetCounterFromList(646); Statistic.AddCounter(printerDevice, counter);
            // Indices 647 to 650 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS19x19MFlSizeCount2);
            counter.Total = GetCounterFromList(651); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS192FcSizeCount2);
            counter.Total = GetCounterFromList(652); Statistic.AddCounter(printerDevice, counter);
            // Indices 653 and 654 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS12x13SizeCount);
            counter.Total = GetCounterFromList(655); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x13MSizeCount);
            counter.Total = GetCounterFromList(656); Statistic.AddCounter(printerDevice, counter);
            // Indices 657 to 700 are skipped; 701 starts the next run.
            counter = new Counter(CounterType.PrintedAuto_FlS12x19SizeCount2);
            counter.Total = GetCounterFromList(701); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x19MSizeCount2);
            counter.Total = GetCounterFromList(702); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x19MFlSizeCount);
            counter.Total = GetCounterFromList(703); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x194cSizeCount);
            counter.Total = GetCounterFromList(704); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x18SizeCount2);
            counter.Total = GetCounterFromList(705); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x18MSizeCount2);
            counter.Total = GetCounterFromList(706); Statistic.AddCounter(printerDevice, counter);
            // Indices 707 and 708 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS12x18MFlSizeCount);
            counter.Total = GetCounterFromList(709); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x18MFcSizeCount);
            counter.Total = GetCounterFromList(710); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x19SizeCount3);
            counter.Total = GetCounterFromList(711); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x19MSizeCount3);
            counter.Total = GetCounterFromList(712); Statistic.AddCounter(printerDevice, counter);
            // Indices 713 and 714 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS12x19MFlSizeCount2);
            counter.Total = GetCounterFromList(715); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x19MFcSizeCount);
            counter.Total = GetCounterFromList(716); Statistic.AddCounter(printerDevice, counter);
            // Indices 717 to 720 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS13x18SizeCount2);
            counter.Total = GetCounterFromList(721); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS13x18MSizeCount2);
            counter.Total = GetCounterFromList(722); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS13x18MFlSizeCount);
            counter.Total = GetCounterFromList(725); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS13x18MFcSizeCount);
            counter.Total = GetCounterFromList(726); Statistic.AddCounter(printerDevice, counter);
            // Indices 727 to 742 are skipped. From 743 the run continues without a gap to 774.
            counter = new Counter(CounterType.PrintedAuto_FlS10x15SizeCount2);
            counter.Total = GetCounterFromList(743); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x15MSizeCount);
            counter.Total = GetCounterFromList(744); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x15MFlSizeCount);
            counter.Total = GetCounterFromList(745); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x15MFcSizeCount);
            counter.Total = GetCounterFromList(746); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x17SizeCount);
            counter.Total = GetCounterFromList(747); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x17MSizeCount);
            counter.Total = GetCounterFromList(748); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x17MFlSizeCount);
            counter.Total = GetCounterFromList(749); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x17MFcSizeCount);
            counter.Total = GetCounterFromList(750); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS11x17SizeCount);
            counter.Total = GetCounterFromList(751); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS11x17MSizeCount);
            counter.Total = GetCounterFromList(752); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS11x17MFlSizeCount);
            counter.Total = GetCounterFromList(753); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS11x17MFcSizeCount);
            counter.Total = GetCounterFromList(754); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x16SizeCount2);
            counter.Total = GetCounterFromList(755); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x16MSizeCount);
            counter.Total = GetCounterFromList(756); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x16MFlSizeCount);
            counter.Total = GetCounterFromList(757); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x16MFcSizeCount);
            counter.Total = GetCounterFromList(758); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x15SizeCount3);
            counter.Total = GetCounterFromList(759); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x15MSizeCount2);
            counter.Total = GetCounterFromList(760); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x15MFlSizeCount2);
            counter.Total = GetCounterFromList(761); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x15MFcSizeCount2);
            counter.Total = GetCounterFromList(762); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x12SizeCount3);
            counter.Total = GetCounterFromList(763); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x12MSizeCount);
            counter.Total = GetCounterFromList(764); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x12MFlSizeCount);
            counter.Total = GetCounterFromList(765); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x12MFcSizeCount);
            counter.Total = GetCounterFromList(766); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x14SizeCount);
            counter.Total = GetCounterFromList(767); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x14MSizeCount);
            counter.Total = GetCounterFromList(768); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x14MFlSizeCount);
            counter.Total = GetCounterFromList(769); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x14MFcSizeCount);
            counter.Total = GetCounterFromList(770); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x13SizeCount2);
            counter.Total = GetCounterFromList(771); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x13MSizeCount);
            counter.Total = GetCounterFromList(772); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x13MFlSizeCount);
            counter.Total = GetCounterFromList(773); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x13MFcSizeCount);
            counter.Total = GetCounterFromList(774); Statistic.AddCounter(printerDevice, counter);
            // Indices 775 to 800 are skipped. This counter reads 801, the same index as
            // PrintedScanPages, so both hold one value.
            counter = new Counter(CounterType.PrintedAuto_FlS9x12_2SizeCount);
            counter.Total = GetCounterFromList(801); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x12_2MSizeCount);
            counter.Total = GetCounterFromList(802); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x12_2MFlSizeCount);
            counter.Total = GetCounterFromList(803); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x12_2MFcSizeCount);
            counter.Total = GetCounterFromList(804); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x12_2KSizeCount);
            counter.Total = GetCounterFromList(805); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS9x12_2KMFlSizeCount);
            counter.Total = GetCounterFromList(806); Statistic.AddCounter(printerDevice, counter);
            // Indices 807 and 808 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS9x12_2KMFcSizeCount);
            counter.Total = GetCounterFromList(809); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x15SizeCount4);
            counter.Total = GetCounterFromList(810); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x15MSizeCount3);
            counter.Total = GetCounterFromList(811); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x15MFlSizeCount3);
            counter.Total = GetCounterFromList(812); Statistic.AddCounter(printerDevice, counter);
            // Indices 813 and 814 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS10x15MFcSizeCount3);
            counter.Total = GetCounterFromList(815); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x15SizeCount5);
            counter.Total = GetCounterFromList(816); Statistic.AddCounter(printerDevice, counter);
            // Indices 817 to 820 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS10x15SizeCount6);
            counter.Total = GetCounterFromList(821); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS10x16SizeCount);
            counter.Total = GetCounterFromList(822); Statistic.AddCounter(printerDevice, counter);
            // Indices 823 and 824 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS201PS16kSizeCount);
            counter.Total = GetCounterFromList(825); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS202PS16kSizeCount);
            counter.Total = GetCounterFromList(826); Statistic.AddCounter(printerDevice, counter);
            // Indices 827 to 914 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS12x11SizeCount);
            counter.Total = GetCounterFromList(915); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x11MSizeCount);
            counter.Total = GetCounterFromList(916); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x11MFlSizeCount);
            counter.Total = GetCounterFromList(917); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x11MFcSizeCount);
            counter.Total = GetCounterFromList(918); Statistic.AddCounter(printerDevice, counter);
            // Indices 919 and 920 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS12x11SizeCount2);
            counter.Total = GetCounterFromList(921); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x11MSizeCount2);
            counter.Total = GetCounterFromList(922); Statistic.AddCounter(printerDevice, counter);
            // Indices 923 to 928 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS12x16SizeCount3);
            counter.Total = GetCounterFromList(929); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x16MSizeCount2);
            counter.Total = GetCounterFromList(930); Statistic.AddCounter(printerDevice, counter);
            // Indices 931 to 936 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS12x17SizeCount2);
            counter.Total = GetCounterFromList(937); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x17MSizeCount2);
            counter.Total = GetCounterFromList(938); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x17MFlSizeCount2);
            counter.Total = GetCounterFromList(939); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x17MFcSizeCount2);
            counter.Total = GetCounterFromList(940); Statistic.AddCounter(printerDevice, counter);
            // Indices 941 to 944 are skipped.
            counter = new Counter(CounterType.PrintedAuto_FlS12x16SizeCount4);
            counter.Total = GetCounterFromList(945); Statistic.AddCounter(printerDevice, counter);
            counter = new Counter(CounterType.PrintedAuto_FlS12x16MSizeCount3);
            // Index 946 is the highest in the fixed list. Any higher index is read only if the
            // enum below names it.
            counter.Total = GetCounterFromList(946); Statistic.AddCounter(printerDevice, counter);

            // Adds one counter for each member of CanonDeaultEngineExtraCounters. Each member name
            // must also be a CounterType name, compared case-insensitively; otherwise Enum.Parse
            // throws an ArgumentException and the remaining extras are not recorded.
            foreach (CanonDeaultEngineExtraCounters? ct in Enum.GetValues(typeof(CanonDeaultEngineExtraCounters)))
            {
                // Each value arrives boxed from Enum.GetValues and is unboxed into the nullable
                // loop variable. ToString then yields the member name, and Enum.Parse maps it to
                // the CounterType of the same name regardless of case. If the enum has no members,
                // the loop body never runs.
                counter = new Counter((CounterType)Enum.Parse(typeof(CounterType), ct.ToString(), true));
                // The table index comes from the member name. It is lower-cased and "c_" is
                // removed, so a member named C_902 reads index 902. A name that is not an integer
                // after this step throws a FormatException.
                int value = Convert.ToInt32((ct.ToString().ToLower().Replace("c_", "")));
                // Uses the same primary-then-secondary rule as the fixed list. A member naming an
                // index already read above, such as C_101, would record a further counter with the
                // same value. An index stored in neither table gives 0.
                counter.Total = GetCounterFromList(value);
                // Each extra is recorded before the next member is parsed, so an exception on a
                // later member leaves the earlier extras recorded. Enum.GetValues returns members
                // in order of their underlying values, and that order decides the order in which
                // they are added.
                Statistic.AddCounter(printerDevice, counter);
            }


        }

        /// <summary>
        /// Looks up counter number v, first in the primary table and then in the secondary one. For
        /// v = 101 the primary key is "1.3.6.1.4.1.1602.1.11.1.4.1.4.101". The secondary table is
        /// consulted only when the primary value is missing or is exactly the text "0". If both
        /// tables are empty, neither table is read and the result is 0.
        /// </summary>
        private int GetCounterFromList(int v)
        {
            // This stays "0" only when both tables are empty and the block below is skipped.
            // Otherwise every path through the block overwrites it, with null whenever the last
            // TryGetValue misses.
            string output = "0";

            // Entering needs just one non-empty table. Traced with an empty primary and a filled
            // secondary: the primary ContainsKey fails, the dotted TryGetValue misses and sets
            // output to null, and the fallback then reads the secondary table.
            if (_primaryCounterList.Count > 0 || _secundaryCounterList.Count > 0)
            {
                // The key is tried both without and with a leading dot. This is because the walk
                // stores each OID in exactly the form the SNMP helper returned it, and that form
                // is not fixed here.
                if (_primaryCounterList.ContainsKey("1.3.6.1.4.1.1602.1.11.1.4.1.4." + v))
                    _primaryCounterList.TryGetValue("1.3.6.1.4.1.1602.1.11.1.4.1.4." + v, out output);
                else
                    _primaryCounterList.TryGetValue(".1.3.6.1.4.1.1602.1.11.1.4.1.4." + v, out output);
                // A failed TryGetValue sets output to null, so a key that is absent from the
                // primary table also falls through to the secondary lookup. Any other text, such
                // as "00", is kept as it is.
                if (output == null || output == "0")
                {
                    // Uses the same undotted-then-dotted order as the primary lookup. When the
                    // primary said "0" and the secondary lacks the index, output ends as null
                    // rather than "0". Both convert to 0, so the caller cannot tell the two cases
                    // apart.
                    if (_secundaryCounterList.ContainsKey("1.3.6.1.4.1.1602.1.11.1.3.1.4." + v))
                        _secundaryCounterList.TryGetValue("1.3.6.1.4.1.1602.1.11.1.3.1.4." + v, out output);
                    else
                        _secundaryCounterList.TryGetValue(".1.3.6.1.4.1.1602.1.11.1.3.1.4." + v, out output);
                }
            }
            // If both lookups miss, output is null and Convert.ToInt32 returns 0 for a null
            // string. Text that is not an integer, or that is outside the Int32 range, throws from
            // here and aborts the rest of LoadCountersList.
            return Convert.ToInt32(output);

        }
    }
}

/*
 * Collects usage counters for one printer over SNMP and passes each to Statistic as a Counter
 * object. The constructor walks one table under the SNMP private enterprises branch and keeps each
 * returned OID with the text of its value in _counterList. LoadCountersList then builds a long,
 * fixed series of counters. It reads nearly every value from that snapshot through
 * GetCounterFromList, which turns a table index into an integer and gives 0 for any index the walk
 * did not return. Only the total sheets counter goes back to the device with direct requests, and
 * a final loop adds one counter for each name in an extra-counter enum, taking the table index
 * from the name itself. LoadCountersList relies on the snapshot, so it needs an instance whose
 * constructor has completed.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OceModels.Enums;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OceModels
{
    /// <summary>
    /// Each instance serves one PrinterDevice for its whole life. This class sets the printer field
    /// and the snapshot only in the constructor, so a second call to LoadCountersList reads the
    /// same snapshot values again. The one exception is total sheets, which is requested from the
    /// device afresh on every call.
    /// </summary>
    public class OceImagePRESSC700 : OceStatistics
    {
		/// <summary>
		/// Keys are OID strings exactly as the walk returned them, and values are the text of each
		/// returned value. LoadOidList fills it once, and afterwards GetCounterFromList only reads
		/// it. If it is empty, the walk found nothing under the table prefix, and every lookup then
		/// gives 0.
		/// </summary>
		Dictionary<string, string> _counterList;

		/// <summary>
		/// The table is walked here, at construction, so the snapshot is taken once per instance.
		/// LoadCountersList never refreshes it.
		/// </summary>
		public OceImagePRESSC700(PrinterDevice printerDevice)
        {
            // The field must be set before LoadOidList runs. The walk passes this.printer, not its
            // printerDevice parameter, to every SNMP request. If this assignment came after the
            // walk, the requests would go to whatever the field held before.
            this.printer = printerDevice;
            // Logs which device is about to be read, before any SNMP traffic. If printerDevice is
            // null, reading Manufacturer here throws a NullReferenceException, so no walk is
            // attempted.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printer.Manufacturer}, {this.printer.Model}, {this.printer.IpAddressResolved}");
			// The walk is the constructor's last step. If any SNMP call inside it throws, the
			// exception leaves the constructor and no instance is produced, so LoadCountersList
			// never runs against a half-built snapshot.
			_counterList = LoadOidList(printer);
		}

        /// <summary>
        /// Walks the counter table once and maps each returned OID to the text of its value. Every
        /// later counter is read from this snapshot, not fetched again from the device. The result
        /// is empty if the device answers nothing under this prefix.
        /// </summary>
        private Dictionary<string, string> LoadOidList(PrinterDevice printerDevice)
        {
			// A new dictionary is made on each call, so the result never mixes in entries from an
			// earlier walk.
			var list = new Dictionary<string, string>();

			// The walk starts at the table prefix itself rather than at a known first entry. The
			// first step therefore lands on whichever entry the device holds first under the
			// prefix, whatever its index.
			string oid = ".1.3.6.1.4.1.1552.21.4.1.3.1.4";

			// GetNextResponse advances oid by reference to the next OID the device returns. The
			// loop condition therefore tests the OID after each step, not the starting one.
			var value = SnmpHelper.GetNextResponse(ref oid, this.printer);

			// The walk stops as soon as the returned OID leaves the table prefix. Without this
			// test the walk would continue into the rest of the device's tree. The test is a
			// substring match, so the leading dot on the returned OID does not matter.
			while (oid.Contains("1.3.6.1.4.1.1552.21.4.1.3.1.4"))
			{
				// A null value ends the walk. Entries collected up to that point are kept.
				if(value == null)
					break;

				// If an OID is returned a second time, the first value read is kept. Without this
				// check, Dictionary.Add would throw on the duplicate key.
				if(!list.ContainsKey (oid))
					list.Add(oid, value.ToString());

				// The next value is fetched at the end of the body, after the current pair is
				// stored, so the loop test and the null check always look at the pair just
				// returned. With only entries 101 and 102 present, the walk stores 101, stores
				// 102, then steps past the table, and the loop test ends it.
				value = SnmpHelper.GetNextResponse(ref oid, this.printer);
			}

			// The keys keep whatever spelling the device used, which is why GetCounterFromList
			// tries two forms of each OID.
			return list;
		}

		/// <summary>
		/// Builds every counter for this device and adds each to Statistic. Apart from total
		/// sheets, every value comes from the snapshot taken in the constructor. Any index not
		/// present on the device is recorded as 0.
		/// </summary>
		public override void LoadCountersList()
        {
			// Total sheets is the only counter read with direct requests instead of from the
			// snapshot. Its total is derived, not read: for example, mono 1200 plus colour 800
			// gives a total of 2000.
			Counter c = new Counter(CounterType.C_TOTAL_SHEETS);
			// Indexes 109 and 124 are requested directly here, at a later moment than the walk.
			// These values can therefore differ from the snapshot entries at the same indexes if
			// the device counts in between. The snapshot copies of 109 and 124 feed
			// C_COPY_IMPR_COPIAR_BW_6 and C_COPY_IMPR_COPIAR_BW_21 further down.
			c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1552.21.4.1.3.1.4.109", this.printer);
			c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1552.21.4.1.3.1.4.124", this.printer);
			// This sum is computed in int, the type that GetResponseInt32 returns.
			c.Total = c.Mono + c.Color;
			// AddCounter receives this Counter object, and c is then pointed at a new Counter.
			// Later assignments through c therefore never touch a counter that has already been
			// added. The same pattern repeats for every counter below.
			Statistic.AddCounter(this.printer, c);

			// Impressions take the total and mono from single entries. Colour is the sum of two
			// entries: for example, 300 at index 122 plus 50 at index 123 gives colour 350.
			c = new Counter(CounterType.C_TOTAL_IMPRESSOES);
			// Total comes from its own entry and is not computed from mono and colour. With 101 at
			// 1000, 108 at 600, 122 at 300 and 123 at 50, this counter carries total 1000, mono
			// 600 and colour 350.
			c.Total = GetCounterFromList(101);
			// Index 108 is read again later as the total of C_COPY_IMPR_COPIAR_BW_5.
			c.Mono = GetCounterFromList(108);
			c.Color = GetCounterFromList(122);
			// The += relies on the assignment just above running first. If the two lines swapped
			// order, the plain assignment would overwrite the sum with index 122 alone.
			c.Color += GetCounterFromList(123);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_P_B);
			// Total 103 and mono 112 are read again below as the totals of C_COPY_IMPR_COPIAR_BW_1
			// and C_COPY_IMPR_COPIAR_BW_9.
			c.Total = GetCounterFromList(103);
			c.Mono = GetCounterFromList(112);
			// Index 122 is read again here and also feeds the impressions colour above. The two
			// counters therefore share that value.
			c.Color = GetCounterFromList(122);
			// Colour here is index 122 alone, without 123. With the example values above, this
			// counter carries colour 300 while the impressions counter carries 350.
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COLOR_EMAIL);
			// Only a total is set, from index 114. C_COPY_IMPR_COPIAR_BW_11 reads the same entry
			// again below.
			c.Total = GetCounterFromList(114);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_IMPR_COPIAR);
			// Index 501 is the same entry that C_COPY_IMPR_COPIAR_SCAN_TO_X reads at the start of
			// the 500 group, so both counters always carry the same value.
			c.Total = GetCounterFromList(501);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_JOBS);
			// Index 801 is read again by C_COPY_IMPR_COPIAR_SCAN_TO_ECM_1 at the start of the 800
			// group.
			c.Total = GetCounterFromList(801);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR);
			// Several indexes are read more than once under different counter types. Changing an
			// index here changes only this counter type.
			c.Total = GetCounterFromList(101);
			// This repeats the impressions total from index 101, so with 101 at 1000 both counters
			// carry 1000.
			Statistic.AddCounter(this.printer, c);

			// From here to the end of the fixed list, each counter sets Total only, from a single
			// snapshot index, and Mono and Color are not assigned. Up to BW_4, the BW series reads
			// index 102 plus its suffix, starting with this unsuffixed counter at 102.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW);
			c.Total = GetCounterFromList(102);
			Statistic.AddCounter(this.printer, c);

			// Index 103 is the entry that also supplies C_P_B's total.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_1);
			c.Total = GetCounterFromList(103);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_2);
			c.Total = GetCounterFromList(104);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_3);
			c.Total = GetCounterFromList(105);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_4);
			c.Total = GetCounterFromList(106);
			Statistic.AddCounter(this.printer, c);

			// The suffix goes from BW_4 at 106 to BW_5 at 108, because index 107 is not read by
			// any counter. From here up to BW_29, each BW suffix n reads index 103 plus n, so
			// BW_29 lands on 132.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_5);
			c.Total = GetCounterFromList(108);
			Statistic.AddCounter(this.printer, c);

			// This is the snapshot copy of index 109, which the total sheets counter also requests
			// directly as its mono value.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_6);
			c.Total = GetCounterFromList(109);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_7);
			c.Total = GetCounterFromList(110);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_8);
			c.Total = GetCounterFromList(111);
			Statistic.AddCounter(this.printer, c);

			// Index 112 is the entry that also supplies C_P_B's mono.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_9);
			c.Total = GetCounterFromList(112);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_10);
			c.Total = GetCounterFromList(113);
			Statistic.AddCounter(this.printer, c);

			// Index 114 is the entry that also supplies C_COLOR_EMAIL's total.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_11);
			c.Total = GetCounterFromList(114);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_12);
			c.Total = GetCounterFromList(115);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_13);
			c.Total = GetCounterFromList(116);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_14);
			c.Total = GetCounterFromList(117);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_15);
			c.Total = GetCounterFromList(118);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_16);
			c.Total = GetCounterFromList(119);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_17);
			c.Total = GetCounterFromList(120);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_18);
			c.Total = GetCounterFromList(121);
			Statistic.AddCounter(this.printer, c);

			// Indexes 122 and 123, read by this counter and the next, are the two entries summed
			// into the impressions colour. Index 122 also fills C_P_B's colour.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_19);
			c.Total = GetCounterFromList(122);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_20);
			c.Total = GetCounterFromList(123);
			Statistic.AddCounter(this.printer, c);

			// Index 124 is the snapshot copy of the value that total sheets requests directly as
			// its colour.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_21);
			c.Total = GetCounterFromList(124);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_22);
			c.Total = GetCounterFromList(125);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_23);
			c.Total = GetCounterFromList(126);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_24);
			c.Total = GetCounterFromList(127);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_25);
			c.Total = GetCounterFromList(128);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_26);
			c.Total = GetCounterFromList(129);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_27);
			c.Total = GetCounterFromList(130);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_28);
			c.Total = GetCounterFromList(131);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_29);
			c.Total = GetCounterFromList(132);
			Statistic.AddCounter(this.printer, c);

			// From index 133 the suffixes no longer count in order. Names such as BW_22AND23 and
			// BW_210 are used as they stand, and only the index on each line ties a counter to its
			// table entry.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_22AND23);
			c.Total = GetCounterFromList(133);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_210);
			c.Total = GetCounterFromList(134);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_211);
			c.Total = GetCounterFromList(135);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_212);
			c.Total = GetCounterFromList(136);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_213);
			c.Total = GetCounterFromList(137);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_26AND27);
			c.Total = GetCounterFromList(138);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_28AND29);
			c.Total = GetCounterFromList(139);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_215);
			c.Total = GetCounterFromList(140);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_216);
			c.Total = GetCounterFromList(141);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_20AND210);
			// Index 142 is read only for this counter type.
			c.Total = GetCounterFromList(142);
			Statistic.AddCounter(this.printer, c);

			// The next series has no gaps. It runs from BW_31 at index 143 to BW_331 at index 173,
			// one counter per index, 31 counters in all.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_31);
			c.Total = GetCounterFromList(143);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_32);
			c.Total = GetCounterFromList(144);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_33);
			c.Total = GetCounterFromList(145);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_34);
			c.Total = GetCounterFromList(146);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_35);
			c.Total = GetCounterFromList(147);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_36);
			c.Total = GetCounterFromList(148);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_37);
			c.Total = GetCounterFromList(149);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_38);
			c.Total = GetCounterFromList(150);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_39);
			c.Total = GetCounterFromList(151);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_310);
			c.Total = GetCounterFromList(152);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_311);
			c.Total = GetCounterFromList(153);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_312);
			c.Total = GetCounterFromList(154);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_313);
			c.Total = GetCounterFromList(155);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_314);
			c.Total = GetCounterFromList(156);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_315);
			c.Total = GetCounterFromList(157);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_316);
			c.Total = GetCounterFromList(158);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_317);
			c.Total = GetCounterFromList(159);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_318);
			c.Total = GetCounterFromList(160);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_319);
			c.Total = GetCounterFromList(161);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_320);
			c.Total = GetCounterFromList(162);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_321);
			c.Total = GetCounterFromList(163);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_322);
			c.Total = GetCounterFromList(164);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_323);
			c.Total = GetCounterFromList(165);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_324);
			c.Total = GetCounterFromList(166);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_325);
			c.Total = GetCounterFromList(167);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_326);
			c.Total = GetCounterFromList(168);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_327);
			c.Total = GetCounterFromList(169);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_328);
			c.Total = GetCounterFromList(170);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_329);
			c.Total = GetCounterFromList(171);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_330);
			c.Total = GetCounterFromList(172);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_BW_331);
			c.Total = GetCounterFromList(173);
			Statistic.AddCounter(this.printer, c);

			// Indexes 174 to 180 are not read. The four FULL_COLOR counters take 181 to 184 in
			// step with their suffix.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_FULL_COLOR1);
			c.Total = GetCounterFromList(181);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_FULL_COLOR2);
			c.Total = GetCounterFromList(182);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_FULL_COLOR3);
			c.Total = GetCounterFromList(183);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_FULL_COLOR4);
			c.Total = GetCounterFromList(184);
			Statistic.AddCounter(this.printer, c);

			// The COMMERCIAL numbering runs from 1 to 127 without gaps while the indexes skip
			// whole ranges, so a suffix cannot be turned into an index by arithmetic. For example,
			// COMMERCIAL_4 reads 204 but COMMERCIAL_5 reads 206, because 205 is never read.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_1);
			c.Total = GetCounterFromList(201);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_2);
			c.Total = GetCounterFromList(202);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_3);
			c.Total = GetCounterFromList(203);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_4);
			c.Total = GetCounterFromList(204);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_5);
			c.Total = GetCounterFromList(206);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_6);
			c.Total = GetCounterFromList(207);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_7);
			c.Total = GetCounterFromList(208);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_8);
			c.Total = GetCounterFromList(209);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_9);
			c.Total = GetCounterFromList(210);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_10);
			c.Total = GetCounterFromList(211);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_11);
			c.Total = GetCounterFromList(212);
			Statistic.AddCounter(this.printer, c);

			// Indexes 213 to 216 are skipped here, and 218 just after. As a result, COMMERCIAL_12
			// reads 217 and COMMERCIAL_13 reads 219.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_12);
			c.Total = GetCounterFromList(217);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_13);
			c.Total = GetCounterFromList(219);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_14);
			c.Total = GetCounterFromList(220);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_15);
			c.Total = GetCounterFromList(221);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_16);
			c.Total = GetCounterFromList(222);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_17);
			c.Total = GetCounterFromList(223);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_18);
			c.Total = GetCounterFromList(224);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_19);
			c.Total = GetCounterFromList(225);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_20);
			c.Total = GetCounterFromList(226);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_21);
			c.Total = GetCounterFromList(227);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_22);
			c.Total = GetCounterFromList(228);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_23);
			c.Total = GetCounterFromList(229);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_24);
			c.Total = GetCounterFromList(230);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_25);
			c.Total = GetCounterFromList(231);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_26);
			c.Total = GetCounterFromList(232);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_27);
			c.Total = GetCounterFromList(233);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_28);
			c.Total = GetCounterFromList(234);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_29);
			c.Total = GetCounterFromList(235);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_30);
			c.Total = GetCounterFromList(236);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_31);
			c.Total = GetCounterFromList(237);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_32);
			c.Total = GetCounterFromList(238);
			Statistic.AddCounter(this.printer, c);

			// The next jump skips 239 to 244, so COMMERCIAL_32 at 238 is followed by COMMERCIAL_33
			// at 245.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_33);
			c.Total = GetCounterFromList(245);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_34);
			c.Total = GetCounterFromList(246);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_35);
			c.Total = GetCounterFromList(247);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_36);
			c.Total = GetCounterFromList(248);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_37);
			c.Total = GetCounterFromList(249);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_38);
			c.Total = GetCounterFromList(250);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_39);
			c.Total = GetCounterFromList(251);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_40);
			c.Total = GetCounterFromList(252);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_41);
			c.Total = GetCounterFromList(253);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_42);
			c.Total = GetCounterFromList(254);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_43);
			c.Total = GetCounterFromList(255);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_44);
			c.Total = GetCounterFromList(256);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_45);
			c.Total = GetCounterFromList(257);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_46);
			c.Total = GetCounterFromList(258);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_47);
			c.Total = GetCounterFromList(259);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_48);
			c.Total = GetCounterFromList(260);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_49);
			c.Total = GetCounterFromList(261);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_50);
			c.Total = GetCounterFromList(262);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_51);
			c.Total = GetCounterFromList(263);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_52);
			c.Total = GetCounterFromList(264);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_53);
			c.Total = GetCounterFromList(265);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_54);
			c.Total = GetCounterFromList(266);
			Statistic.AddCounter(this.printer, c);

			// Indexes 267 to 272 are not read, and COMMERCIAL_55 resumes the series at 273.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_55);
			c.Total = GetCounterFromList(273);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_56);
			c.Total = GetCounterFromList(274);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_57);
			c.Total = GetCounterFromList(275);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_58);
			c.Total = GetCounterFromList(276);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_59);
			c.Total = GetCounterFromList(277);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_60);
			c.Total = GetCounterFromList(278);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_61);
			c.Total = GetCounterFromList(279);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_62);
			c.Total = GetCounterFromList(280);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_63);
			c.Total = GetCounterFromList(281);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_64);
			c.Total = GetCounterFromList(282);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_65);
			c.Total = GetCounterFromList(283);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_66);
			c.Total = GetCounterFromList(284);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_67);
			c.Total = GetCounterFromList(285);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_68);
			c.Total = GetCounterFromList(286);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_69);
			c.Total = GetCounterFromList(287);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_70);
			c.Total = GetCounterFromList(288);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_71);
			c.Total = GetCounterFromList(289);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_72);
			c.Total = GetCounterFromList(290);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_73);
			c.Total = GetCounterFromList(291);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_74);
			c.Total = GetCounterFromList(292);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_75);
			c.Total = GetCounterFromList(293);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_76);
			c.Total = GetCounterFromList(294);
			Statistic.AddCounter(this.printer, c);

			// Indexes 295 to 300 are not read. COMMERCIAL_77 starts a run at 301 that continues
			// without gaps to COMMERCIAL_122 at 346.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_77);
			c.Total = GetCounterFromList(301);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_78);
			c.Total = GetCounterFromList(302);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_79);
			c.Total = GetCounterFromList(303);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_80);
			c.Total = GetCounterFromList(304);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_81);
			c.Total = GetCounterFromList(305);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_82);
			c.Total = GetCounterFromList(306);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_83);
			c.Total = GetCounterFromList(307);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_84);
			c.Total = GetCounterFromList(308);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_85);
			c.Total = GetCounterFromList(309);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_86);
			c.Total = GetCounterFromList(310);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_87);
			c.Total = GetCounterFromList(311);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_88);
			c.Total = GetCounterFromList(312);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_89);
			c.Total = GetCounterFromList(313);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_90);
			c.Total = GetCounterFromList(314);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_91);
			c.Total = GetCounterFromList(315);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_92);
			c.Total = GetCounterFromList(316);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_93);
			c.Total = GetCounterFromList(317);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_94);
			c.Total = GetCounterFromList(318);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_95);
			c.Total = GetCounterFromList(319);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_96);
			c.Total = GetCounterFromList(320);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_97);
			c.Total = GetCounterFromList(321);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_98);
			c.Total = GetCounterFromList(322);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_99);
			c.Total = GetCounterFromList(323);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_100);
			c.Total = GetCounterFromList(324);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_101);
			c.Total = GetCounterFromList(325);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_102);
			c.Total = GetCounterFromList(326);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_103);
			c.Total = GetCounterFromList(327);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_104);
			c.Total = GetCounterFromList(328);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_105);
			c.Total = GetCounterFromList(329);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_106);
			c.Total = GetCounterFromList(330);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_107);
			c.Total = GetCounterFromList(331);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_108);
			c.Total = GetCounterFromList(332);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_109);
			c.Total = GetCounterFromList(333);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_110);
			c.Total = GetCounterFromList(334);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_111);
			c.Total = GetCounterFromList(335);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_112);
			c.Total = GetCounterFromList(336);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_113);
			c.Total = GetCounterFromList(337);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_114);
			c.Total = GetCounterFromList(338);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_115);
			c.Total = GetCounterFromList(339);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_116);
			c.Total = GetCounterFromList(340);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_117);
			c.Total = GetCounterFromList(341);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_118);
			c.Total = GetCounterFromList(342);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_119);
			c.Total = GetCounterFromList(343);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_120);
			c.Total = GetCounterFromList(344);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_121);
			c.Total = GetCounterFromList(345);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_122);
			c.Total = GetCounterFromList(346);
			Statistic.AddCounter(this.printer, c);

			// Indexes 347 to 350 are skipped. The last five COMMERCIAL counters take 351 to 355,
			// which is the highest index read in the 200 and 300 range.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_123);
			c.Total = GetCounterFromList(351);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_124);
			c.Total = GetCounterFromList(352);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_125);
			c.Total = GetCounterFromList(353);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_126);
			c.Total = GetCounterFromList(354);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COMMERCIAL_127);
			c.Total = GetCounterFromList(355);
			Statistic.AddCounter(this.printer, c);

			// Nothing from 356 to 400 is read. The COLOR_EMAIL counters cover 401 to 422 in step
			// with their suffix, so COLOR_EMAIL_n reads 400 plus n.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_1);
			c.Total = GetCounterFromList(401);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_2);
			c.Total = GetCounterFromList(402);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_3);
			c.Total = GetCounterFromList(403);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_4);
			c.Total = GetCounterFromList(404);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_5);
			c.Total = GetCounterFromList(405);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_6);
			c.Total = GetCounterFromList(406);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_7);
			c.Total = GetCounterFromList(407);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_8);
			c.Total = GetCounterFromList(408);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_9);
			c.Total = GetCounterFromList(409);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_10);
			c.Total = GetCounterFromList(410);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_11);
			c.Total = GetCounterFromList(411);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_12);
			c.Total = GetCounterFromList(412);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_13);
			c.Total = GetCounterFromList(413);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_14);
			c.Total = GetCounterFromList(414);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_15);
			c.Total = GetCounterFromList(415);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_16);
			c.Total = GetCounterFromList(416);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_17);
			c.Total = GetCounterFromList(417);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_18);
			c.Total = GetCounterFromList(418);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_19);
			c.Total = GetCounterFromList(419);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_20);
			c.Total = GetCounterFromList(420);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_21);
			c.Total = GetCounterFromList(421);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_COLOR_EMAIL_22);
			c.Total = GetCounterFromList(422);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X);
			// This unsuffixed counter reads 501, the same entry as C_IMPR_COPIAR near the top.
			// SCAN_TO_X_1 to SCAN_TO_X_11 then read 502 to 512, so SCAN_TO_X_n reads 501 plus n.
			c.Total = GetCounterFromList(501);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_1);
			c.Total = GetCounterFromList(502);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_2);
			c.Total = GetCounterFromList(503);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_3);
			c.Total = GetCounterFromList(504);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_4);
			c.Total = GetCounterFromList(505);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_5);
			c.Total = GetCounterFromList(506);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_6);
			c.Total = GetCounterFromList(507);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_7);
			c.Total = GetCounterFromList(508);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_8);
			c.Total = GetCounterFromList(509);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_9);
			c.Total = GetCounterFromList(510);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_10);
			c.Total = GetCounterFromList(511);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_11);
			c.Total = GetCounterFromList(512);
			Statistic.AddCounter(this.printer, c);

			// The first run of this 600 series reads 601 to 626 as suffixes 1 to 26, one index per
			// suffix.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_1);
			c.Total = GetCounterFromList(601);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_2);
			c.Total = GetCounterFromList(602);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_3);
			c.Total = GetCounterFromList(603);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_4);
			c.Total = GetCounterFromList(604);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_5);
			c.Total = GetCounterFromList(605);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_6);
			c.Total = GetCounterFromList(606);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_7);
			c.Total = GetCounterFromList(607);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_8);
			c.Total = GetCounterFromList(608);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_9);
			c.Total = GetCounterFromList(609);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_10);
			c.Total = GetCounterFromList(610);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_11);
			c.Total = GetCounterFromList(611);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_12);
			c.Total = GetCounterFromList(612);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_13);
			c.Total = GetCounterFromList(613);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_14);
			c.Total = GetCounterFromList(614);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_15);
			c.Total = GetCounterFromList(615);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_16);
			c.Total = GetCounterFromList(616);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_17);
			c.Total = GetCounterFromList(617);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_18);
			c.Total = GetCounterFromList(618);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_19);
			c.Total = GetCounterFromList(619);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_20);
			c.Total = GetCounterFromList(620);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_21);
			c.Total = GetCounterFromList(621);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_22);
			c.Total = GetCounterFromList(622);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_23);
			c.Total = GetCounterFromList(623);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_24);
			c.Total = GetCounterFromList(624);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_25);
			c.Total = GetCounterFromList(625);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_26);
			c.Total = GetCounterFromList(626);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_27);
			// From here the 600 indexes come in short runs with gaps, while the suffixes keep
			// counting by one. Indexes 627 to 630, 637 and 638, 643 and 644, 647 to 650, and 653
			// and 654 are not read. This run ends with suffix 42 at index 656.
			c.Total = GetCounterFromList(631);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_28);
			c.Total = GetCounterFromList(632);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_29);
			c.Total = GetCounterFromList(633);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_30);
			c.Total = GetCounterFromList(634);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_31);
			c.Total = GetCounterFromList(635);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_32);
			c.Total = GetCounterFromList(636);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_33);
			c.Total = GetCounterFromList(639);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_34);
			c.Total = GetCounterFromList(640);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_35);
			c.Total = GetCounterFromList(641);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_36);
			c.Total = GetCounterFromList(642);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_37);
			c.Total = GetCounterFromList(645);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_38);
			c.Total = GetCounterFromList(646);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_39);
			c.Total = GetCounterFromList(651);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_40);
			c.Total = GetCounterFromList(652);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_41);
			c.Total = GetCounterFromList(655);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_42);
			c.Total = GetCounterFromList(656);
			Statistic.AddCounter(this.printer, c);

			// Nothing from 657 to 700 is read. SCAN_TO_X_50 to SCAN_TO_X_65 read 701 to 706, 709
			// to 712, 715 and 716, 721 and 722, and 725 and 726, which makes 16 counters for 16
			// suffixes.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_50);
			c.Total = GetCounterFromList(701);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_51);
			c.Total = GetCounterFromList(702);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_52);
			c.Total = GetCounterFromList(703);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_53);
			c.Total = GetCounterFromList(704);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_54);
			c.Total = GetCounterFromList(705);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_55);
			c.Total = GetCounterFromList(706);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_56);
			c.Total = GetCounterFromList(709);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_57);
			c.Total = GetCounterFromList(710);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_58);
			c.Total = GetCounterFromList(711);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_59);
			c.Total = GetCounterFromList(712);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_60);
			c.Total = GetCounterFromList(715);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_61);
			c.Total = GetCounterFromList(716);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_62);
			c.Total = GetCounterFromList(721);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_63);
			c.Total = GetCounterFromList(722);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_64);
			c.Total = GetCounterFromList(725);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_X_65);
			c.Total = GetCounterFromList(726);
			Statistic.AddCounter(this.printer, c);

			// The suffix of this series jumps from 42 to 69 here, while the indexes run without
			// gaps from 743 to 774. In this run, suffix n reads 674 plus n, and indexes 727 to 742
			// are not read.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_69);
			c.Total = GetCounterFromList(743);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_70);
			c.Total = GetCounterFromList(744);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_71);
			c.Total = GetCounterFromList(745);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_72);
			c.Total = GetCounterFromList(746);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_73);
			c.Total = GetCounterFromList(747);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_74);
			c.Total = GetCounterFromList(748);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_75);
			c.Total = GetCounterFromList(749);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_76);
			c.Total = GetCounterFromList(750);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_77);
			c.Total = GetCounterFromList(751);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_78);
			c.Total = GetCounterFromList(752);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_79);
			c.Total = GetCounterFromList(753);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_80);
			c.Total = GetCounterFromList(754);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_81);
			c.Total = GetCounterFromList(755);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_82);
			c.Total = GetCounterFromList(756);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_83);
			c.Total = GetCounterFromList(757);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_84);
			c.Total = GetCounterFromList(758);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_85);
			c.Total = GetCounterFromList(759);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_86);
			c.Total = GetCounterFromList(760);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_87);
			c.Total = GetCounterFromList(761);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_88);
			c.Total = GetCounterFromList(762);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_89);
			c.Total = GetCounterFromList(763);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_90);
			c.Total = GetCounterFromList(764);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_91);
			c.Total = GetCounterFromList(765);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_92);
			c.Total = GetCounterFromList(766);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_93);
			c.Total = GetCounterFromList(767);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_94);
			c.Total = GetCounterFromList(768);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_95);
			c.Total = GetCounterFromList(769);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_96);
			c.Total = GetCounterFromList(770);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_97);
			c.Total = GetCounterFromList(771);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_98);
			c.Total = GetCounterFromList(772);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_99);
			c.Total = GetCounterFromList(773);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_RICOH_PREVIEWER_100);
			c.Total = GetCounterFromList(774);
			Statistic.AddCounter(this.printer, c);

			// SCAN_TO_ECM_1 reads 801, the same entry as C_COPY_JOBS near the top. The ECM run
			// follows the 700 pattern one hundred higher: 801 to 806, 809 to 812, 815 and 816, 821
			// and 822, and 825 and 826.
			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_1);
			c.Total = GetCounterFromList(801);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_2);
			c.Total = GetCounterFromList(802);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_3);
			c.Total = GetCounterFromList(803);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_4);
			c.Total = GetCounterFromList(804);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_5);
			c.Total = GetCounterFromList(805);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_6);
			c.Total = GetCounterFromList(806);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_7);
			c.Total = GetCounterFromList(809);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_8);
			c.Total = GetCounterFromList(810);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_9);
			c.Total = GetCounterFromList(811);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_10);
			c.Total = GetCounterFromList(812);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_11);
			c.Total = GetCounterFromList(815);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_12);
			c.Total = GetCounterFromList(816);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_13);
			c.Total = GetCounterFromList(821);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_14);
			c.Total = GetCounterFromList(822);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_15);
			c.Total = GetCounterFromList(825);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_COPIAR_SCAN_TO_ECM_16);
			c.Total = GetCounterFromList(826);
			Statistic.AddCounter(this.printer, c);

			// Nothing from 827 to 914 is read by the fixed list. The COPY_IMPR_TO_X counters take
			// 915 to 918, then 921 and 922.
			c = new Counter(CounterType.C_COPY_IMPR_TO_X_1);
			c.Total = GetCounterFromList(915);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_TO_X_2);
			c.Total = GetCounterFromList(916);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_TO_X_3);
			c.Total = GetCounterFromList(917);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_TO_X_4);
			c.Total = GetCounterFromList(918);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_TO_X_5);
			c.Total = GetCounterFromList(921);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_COPY_IMPR_TO_X_6);
			c.Total = GetCounterFromList(922);
			Statistic.AddCounter(this.printer, c);

			// PRINT_IMPR_TO_X reads 929 and 930, then 937 to 940, then 945 and 946. The fixed list
			// reads none of the indexes in between, but the enum loop below can read any index its
			// names carry.
			c = new Counter(CounterType.C_PRINT_IMPR_TO_X_1);
			c.Total = GetCounterFromList(929);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_PRINT_IMPR_TO_X_2);
			c.Total = GetCounterFromList(930);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_PRINT_IMPR_TO_X_3);
			c.Total = GetCounterFromList(937);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_PRINT_IMPR_TO_X_4);
			c.Total = GetCounterFromList(938);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_PRINT_IMPR_TO_X_5);
			c.Total = GetCounterFromList(939);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_PRINT_IMPR_TO_X_6);
			c.Total = GetCounterFromList(940);
			Statistic.AddCounter(this.printer, c);

			c = new Counter(CounterType.C_PRINT_IMPR_TO_X_7);
			c.Total = GetCounterFromList(945);
			Statistic.AddCounter(this.printer, c);

			// This is the last counter whose index is written in code. Every later counter comes
			// from the enum loop, so a new fixed counter added below this point would be added
			// after the fixed list but before the extra counters.
			c = new Counter(CounterType.C_PRINT_IMPR_TO_X_8);
			c.Total = GetCounterFromList(946);
			Statistic.AddCounter(this.printer, c);

			// Extra counters are driven by the OceDefaultEngineExtraCounters enum. Each name must
			// also exist in CounterType, matched without regard to case, or Enum.Parse throws.
			// Each name must also be "C_" followed by a whole number.
			foreach (var item in Enum.GetValues (typeof(OceDefaultEngineExtraCounters)))
			{
				// Parsing by name ties the two enums by spelling only, so their numeric values do
				// not need to match. Because ignoreCase is true, an extra counter named c_950
				// would still match a CounterType member spelled C_950.
				c = new Counter((CounterType)Enum.Parse(typeof(CounterType), item.ToString(), true));
				// The table index is taken from the enum name itself. For example, C_950 is
				// lowercased to "c_950", and removing "c_" leaves index 950. If anything other
				// than digits remains after removing "c_", Convert.ToInt32 throws.
				int i = Convert.ToInt32(item.ToString().ToLower().Replace("c_", ""));

				// A name whose index the walk never returned still produces a counter, with Total
				// 0, because GetCounterFromList falls back to zero. Replace removes every "c_" in
				// the lowered name, not only the leading one, before the conversion.
				c.Total = GetCounterFromList(i);

				// Enum.GetValues returns the members sorted by their underlying values. The extra
				// counters are therefore added in that order, not in the order they are declared.
				Statistic.AddCounter(this.printer, c);
			}
		}

		/// <summary>
		/// Looks up one entry of the counter table by its last index and returns it as an integer.
		/// If the table walk found nothing, or the index is absent under both key forms, the string
		/// stays "0" or becomes null. Convert.ToInt32 turns both into 0, so a missing counter is
		/// reported as zero rather than skipped. A value that is not a whole number makes
		/// Convert.ToInt32 throw a FormatException, which stops LoadCountersList partway through.
		/// </summary>
		private int GetCounterFromList(int v)
		{
			// This default is the string converted when the snapshot is empty, so the result is 0
			// without any lookup.
			string s = "0";

			// An empty snapshot skips both lookups and their key strings. The result is the same 0
			// that a missing key would give.
			if(_counterList.Count > 0)
            {
				// Keys are stored exactly as the walk returned them, so the same counter may be
				// held with or without a leading dot. Both forms are tried: index 101 is looked
				// for as "1.3.6.1.4.1.1552.21.4.1.3.1.4.101" first, then as
				// ".1.3.6.1.4.1.1552.21.4.1.3.1.4.101".
				if (_counterList.ContainsKey("1.3.6.1.4.1.1552.21.4.1.3.1.4." + v.ToString()))
                {
					// The undotted spelling is tried first. If the walk stored both spellings for
					// one index, the undotted value is the one returned.
					_counterList.TryGetValue("1.3.6.1.4.1.1552.21.4.1.3.1.4." + v.ToString(), out s);
				}
				else
				{
					// When this key is absent too, TryGetValue sets s to null, and the conversion
					// below turns that into 0.
					_counterList.TryGetValue(".1.3.6.1.4.1.1552.21.4.1.3.1.4." + v.ToString(), out s);
				}
			}

			// Convert.ToInt32(string) parses with the current culture and accepts surrounding
			// spaces and a leading sign, so " 42 " gives 42 and "-3" gives -3. Text above
			// 2147483647 throws an OverflowException. Like a FormatException, it ends
			// LoadCountersList after the earlier counters have already been passed to AddCounter.
			return Convert.ToInt32(s);
		}
    }
}

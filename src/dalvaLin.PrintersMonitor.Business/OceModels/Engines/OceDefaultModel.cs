/*
 * Collects page and usage counters for one printer over SNMP and passes them to the device
 * statistics. Construction walks a single table of this maker into a map from OID text to value
 * text, held in _counterList. LoadCountersList then reads the overall page total by a direct
 * query, builds one counter per table index it knows from that map, and passes each to
 * Statistic.AddCounter in turn. GetCounterFromList turns each map entry into an int and gives 0
 * for an entry that is not there. The walk has to finish before LoadCountersList runs, and the
 * constructor makes sure of that.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OceModels.Enums;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OceModels.Engines
{
    /// <summary>
    /// Engine for this maker's default model. It walks one SNMP counter table once, then maps table
    /// indexes to named counters and adds them to the device statistics.
    /// </summary>
    public class OceDefaultModel : OceStatistics
    {

        #region Members

        /// <summary>
        /// Maps each full OID text returned by the walk to its value text. The constructor fills it
        /// once and it is never reassigned after that. Only GetCounterFromList reads it.
        /// LoadOidList always returns a dictionary, so the field is not null once construction has
        /// finished, but it can be empty when the first reply was null or already outside the
        /// table.
        /// </summary>
        private Dictionary<string, string> _counterList;
        #endregion

        #region Constructors

        /// <summary>
        /// The device must be reachable when this runs, because the SNMP walk happens here and not
        /// in LoadCountersList. The printerDevice field assigned first is not declared in this
        /// class, so it is inherited. If the walk throws, no instance is produced, and
        /// LoadCountersList can never run for that device with this engine.
        /// </summary>
        public OceDefaultModel(PrinterDevice printerDevice)
        {
            // This assignment has to come first, because LoadOidList and the log line both read printerDevice
            // rather than the constructor parameter.
            this.printerDevice = printerDevice;

            // The whole SNMP walk runs during construction, so creating this engine does network
            // I/O. All later counter reads use this one snapshot; none of them queries the device
            // again.
            _counterList = LoadOidList(this.printerDevice);

            // This line runs only after LoadOidList has returned, so it marks a finished walk
            // rather than a started one. A walk that throws leaves no entry from this line. The
            // text reports the model and the resolved address, but not how many entries the walk
            // collected, so an empty map looks the same here as a full one.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: OCE 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);

        }

        #endregion

        #region Overrides

        /// <summary>
        /// Adds the counters in a fixed order. Each one is built from a single table index, except
        /// copied colour, which sums two. An index the device did not report gives a counter of 0,
        /// and a value that cannot be parsed throws partway through the method.
        /// </summary>
        public override void LoadCountersList()
        {
            // The overall page counter is the first one added, and it sets only Total. OidGeneral
            // is not declared in this class, so it is an inherited member. This reply already
            // arrives as an integer, so unlike every later counter in this method it does not go
            // through GetCounterFromList and its text parsing.
            Counter tot = new Counter(CounterType.Total_Pages);
            // The overall page total comes from a direct query of OidGeneral, not from the walked
            // table, so it does not depend on what the walk found.
            tot.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // This AddCounter runs before any table lookup, so the page total reaches the
            // statistics even if a later index holds text that Convert.ToInt32 rejects. The same
            // holds for every counter below. Each one is added as soon as it is built, so a
            // failure partway through keeps every counter already passed to AddCounter and none of
            // the later ones.
            Statistic.AddCounter(printerDevice, tot);

            // TOTAL COPIED

            Counter cpmc = new Counter(CounterType.Total_Copied);
            // Index 101 is also read below for C_Print_Whole_A3. The same device value feeds both
            // counters.
            cpmc.Total = GetCounterFromList(101);
            // Index 108 is also the source of C_Print_Whole_Total below.
            cpmc.Mono = GetCounterFromList(108);
            // This plain assignment has to stay before the += on the next line. Placed after it,
            // the assignment would overwrite the sum, so a device reporting 40 at index 122 and 5
            // at index 123 would give 40 instead of 45.
            cpmc.Color = GetCounterFromList(122);
            // Copied colour is the sum of two entries: 40 at index 122 and 5 at index 123 give 45.
            // A missing entry adds 0.
            cpmc.Color += GetCounterFromList(123);
            // Total_Copied and Total_Print are the only counters in this method that fill Mono and
            // Color as well as Total. Each part comes from its own index, so the values are stored
            // as reported. With 300 at 101, 200 at 108, 40 at 122 and 5 at 123, the counter holds
            // Total 300, Mono 200 and Color 45. Nothing here checks that Mono plus Color equals
            // Total.
            Statistic.AddCounter(printerDevice, cpmc);

            // TOTAL PRINT

            Counter tpmc = new Counter(CounterType.Total_Print);
            // Index 103 is also read below for C_Print_Whole_Color_A3_Mono.
            tpmc.Total = GetCounterFromList(103);
            // Index 112 also feeds C_Print_Whole_Color further down, so the mono part of this
            // counter and that separate counter always carry the same number.
            tpmc.Mono = GetCounterFromList(112);
            // Index 122 is also added into the copied colour above and feeds
            // C_Print_Whole_Effective_Mono below, so one device value shows up in three counters.
            tpmc.Color = GetCounterFromList(122);
            // As with Total_Copied, Total comes from its own index, 103, and is not computed from
            // Mono and Color. With 500 at 103, 320 at 112 and 150 at 122, the counter holds 500,
            // 320 and 150 exactly as read, even though 320 + 150 is not 500.
            Statistic.AddCounter(printerDevice, tpmc);

            // TOTAL SCAN

            Counter tsmc = new Counter(CounterType.Total_Scan);
            // Index 114 is also the source of C_Print_Whole_Color_A3_Total below.
            tsmc.Total = GetCounterFromList(114);
            // Only Total is set for scans. Mono and Color keep whatever value the Counter
            // constructor gives them, because nothing here assigns them.
            Statistic.AddCounter(printerDevice, tsmc);

            // TOTAL FAX

            Counter tfmc = new Counter(CounterType.Total_Fax);
            // Index 501 is also read for S_Paper_Tray_8 below.
            tfmc.Total = GetCounterFromList(501);
            // Reading index 501 twice costs nothing extra. Both reads look into the map built
            // during construction, and neither goes back to the device, so the two counters cannot
            // drift apart between reads.
            Statistic.AddCounter(printerDevice, tfmc);

            // TOTAL SERVICE

            Counter sz = new Counter(CounterType.C_Total_Service_Equipments);
            // Index 801 is also read for Receive_Whole_A3 below.
            sz.Total = GetCounterFromList(801);
            // From this counter to the end of the method, each counter sets only Total from a
            // single index. Every index up to the extra-counter loop is written as a literal, so
            // moving a counter to another index means editing that literal and nothing else.
            Statistic.AddCounter(printerDevice, sz);

            Counter cx = new Counter(CounterType.C_Print_Whole_A3);
            // This second read of index 101 returns the same value as Total_Copied.Total, because
            // the map does not change between the two lookups.
            cx.Total = GetCounterFromList(101);
            Statistic.AddCounter(printerDevice, cx);

            // Each block below follows the same three steps: create a Counter with its
            // CounterType, set Total from one index, and add it. Only the CounterType and the
            // index differ from block to block. Copying a block and changing just one of them
            // would report one device value under two types, or a wrong value under the new type,
            // and nothing would raise an error.
            Counter cx2 = new Counter(CounterType.C_Print_Whole_A3_Mono);
            cx2.Total = GetCounterFromList(102);
            Statistic.AddCounter(printerDevice, cx2);

            Counter cx3 = new Counter(CounterType.C_Print_Whole_Color_A3_Mono);
            // Index 103 is shared with Total_Print.Total, so these two counters always match. A
            // device that leaves 103 out gives 0 to both.
            cx3.Total = GetCounterFromList(103);
            Statistic.AddCounter(printerDevice, cx3);

            Counter cx4 = new Counter(CounterType.C_Print_Whole_Effective_A3);
            cx4.Total = GetCounterFromList(104);
            Statistic.AddCounter(printerDevice, cx4);

            Counter cx5 = new Counter(CounterType.C_Print_Whole_Effective_A3_Mono);
            cx5.Total = GetCounterFromList(105);
            Statistic.AddCounter(printerDevice, cx5);

            Counter cx6 = new Counter(CounterType.C_Print_Whole_Mono);
            cx6.Total = GetCounterFromList(106);
            Statistic.AddCounter(printerDevice, cx6);

            Counter cx7 = new Counter(CounterType.C_Print_Whole_Total);
            // Index 107 is skipped between C_Print_Whole_Mono at 106 and this counter at 108. From
            // 109, the print indexes run without a gap up to 156. This value equals
            // Total_Copied.Mono, which reads the same index.
            cx7.Total = GetCounterFromList(108);
            Statistic.AddCounter(printerDevice, cx7);

            Counter cx8 = new Counter(CounterType.C_Print_Whole_Total_Mono);
            cx8.Total = GetCounterFromList(109);
            Statistic.AddCounter(printerDevice, cx8);

            Counter cx9 = new Counter(CounterType.C_Print_Whole_Color_A3_Color);
            cx9.Total = GetCounterFromList(110);
            Statistic.AddCounter(printerDevice, cx9);

            Counter cx10 = new Counter(CounterType.C_Print_Whole_Color_A3);
            cx10.Total = GetCounterFromList(111);
            Statistic.AddCounter(printerDevice, cx10);

            Counter cx11 = new Counter(CounterType.C_Print_Whole_Color);
            // This is the counter that shares its index with Total_Print.Mono. Each call reads the
            // map on its own, so changing the literal here leaves that other counter unchanged.
            cx11.Total = GetCounterFromList(112);
            Statistic.AddCounter(printerDevice, cx11);

            Counter cx12 = new Counter(CounterType.C_Print_Whole_Total_Color);
            cx12.Total = GetCounterFromList(113);
            Statistic.AddCounter(printerDevice, cx12);

            Counter cx13 = new Counter(CounterType.C_Print_Whole_Color_A3_Total);
            // This counter and Total_Scan both take index 114. If the device leaves 114 out, both
            // read 0 at once, and the statistics cannot tell that apart from a real zero.
            cx13.Total = GetCounterFromList(114);
            Statistic.AddCounter(printerDevice, cx13);

            Counter cx14 = new Counter(CounterType.C_Print_Whole_Effective_Color);
            cx14.Total = GetCounterFromList(115);
            Statistic.AddCounter(printerDevice, cx14);

            Counter cx15 = new Counter(CounterType.C_Print_Whole_Effective_Color_A3);
            cx15.Total = GetCounterFromList(116);
            Statistic.AddCounter(printerDevice, cx15);

            Counter cx16 = new Counter(CounterType.C_Print_Whole_Effective_Color_A4n);
            cx16.Total = GetCounterFromList(117);
            Statistic.AddCounter(printerDevice, cx16);

            Counter cx17 = new Counter(CounterType.C_Print_Whole_Effective_Color_Other);
            cx17.Total = GetCounterFromList(118);
            Statistic.AddCounter(printerDevice, cx17);

            Counter cx18 = new Counter(CounterType.C_Print_Whole_Effective_Color_Total);
            cx18.Total = GetCounterFromList(119);
            Statistic.AddCounter(printerDevice, cx18);

            Counter cx19 = new Counter(CounterType.C_Print_Whole_Effective_Duplex);
            cx19.Total = GetCounterFromList(120);
            Statistic.AddCounter(printerDevice, cx19);

            Counter cx20 = new Counter(CounterType.C_Print_Whole_VisualMode);
            cx20.Total = GetCounterFromList(121);
            Statistic.AddCounter(printerDevice, cx20);

            Counter cx21 = new Counter(CounterType.C_Print_Whole_Effective_Mono);
            cx21.Total = GetCounterFromList(122);
            Statistic.AddCounter(printerDevice, cx21);

            Counter cx22 = new Counter(CounterType.C_Print_Whole_Effective_Mono_A3);
            // Index 123 is read here on its own, so this counter holds only that entry. The copied
            // colour above holds it added to index 122. With 40 at 122 and 5 at 123, this counter
            // shows 5 and the copied colour shows 45.
            cx22.Total = GetCounterFromList(123);
            Statistic.AddCounter(printerDevice, cx22);

            Counter cx23 = new Counter(CounterType.C_Print_Whole_Effective_Mono_A4);
            cx23.Total = GetCounterFromList(124);
            Statistic.AddCounter(printerDevice, cx23);

            Counter cx24 = new Counter(CounterType.C_Print_Whole_Effective_Mono_Other);
            cx24.Total = GetCounterFromList(125);
            Statistic.AddCounter(printerDevice, cx24);

            Counter cx25 = new Counter(CounterType.C_Print_Whole_Total_Effective_Mono_Other);
            cx25.Total = GetCounterFromList(126);
            Statistic.AddCounter(printerDevice, cx25);

            Counter cx26 = new Counter(CounterType.C_Print_Whole_Total_Effective_Mono_A3);
            cx26.Total = GetCounterFromList(127);
            Statistic.AddCounter(printerDevice, cx26);

            Counter cx27 = new Counter(CounterType.C_Print_Whole_Total_Effective_Mono_A4);
            cx27.Total = GetCounterFromList(128);
            Statistic.AddCounter(printerDevice, cx27);

            Counter cx28 = new Counter(CounterType.C_Print_Whole_Total_Duplex);
            cx28.Total = GetCounterFromList(129);
            Statistic.AddCounter(printerDevice, cx28);

            Counter cx29 = new Counter(CounterType.C_Print_Whole_Total_VisualMode);
            cx29.Total = GetCounterFromList(130);
            Statistic.AddCounter(printerDevice, cx29);

            Counter cx30 = new Counter(CounterType.C_Print_Whole_VisualMode_Color);
            cx30.Total = GetCounterFromList(131);
            Statistic.AddCounter(printerDevice, cx30);

            Counter cx31 = new Counter(CounterType.C_Print_Whole_VisualMode_Mono);
            cx31.Total = GetCounterFromList(132);
            Statistic.AddCounter(printerDevice, cx31);

            Counter cx32 = new Counter(CounterType.C_Print_Whole_Total_A3_Irregular);
            cx32.Total = GetCounterFromList(133);
            Statistic.AddCounter(printerDevice, cx32);

            Counter cx33 = new Counter(CounterType.C_Print_Whole_Total_Color_A3);
            cx33.Total = GetCounterFromList(134);
            Statistic.AddCounter(printerDevice, cx33);

            Counter cx34 = new Counter(CounterType.C_Print_Whole_Total_Color_A3_Copy);
            cx34.Total = GetCounterFromList(135);
            Statistic.AddCounter(printerDevice, cx34);

            Counter cx35 = new Counter(CounterType.C_Print_Whole_Total_Color_Copy);
            cx35.Total = GetCounterFromList(136);
            Statistic.AddCounter(printerDevice, cx35);

            Counter cx36 = new Counter(CounterType.C_Print_Whole_Total_Color_Copy_A3);
            cx36.Total = GetCounterFromList(137);
            Statistic.AddCounter(printerDevice, cx36);

            Counter cx37 = new Counter(CounterType.C_Print_Whole_Total_Color_Copy_A4);
            cx37.Total = GetCounterFromList(138);
            Statistic.AddCounter(printerDevice, cx37);

            Counter cx38 = new Counter(CounterType.C_Print_Whole_Total_Color_Full);
            cx38.Total = GetCounterFromList(139);
            Statistic.AddCounter(printerDevice, cx38);

            Counter cx39 = new Counter(CounterType.C_Print_Whole_Total_Color_Full_A3);
            cx39.Total = GetCounterFromList(140);
            Statistic.AddCounter(printerDevice, cx39);

            Counter cx40 = new Counter(CounterType.C_Print_Whole_Total_Color_Full_A4);
            cx40.Total = GetCounterFromList(141);
            Statistic.AddCounter(printerDevice, cx40);

            Counter cx41 = new Counter(CounterType.C_Print_Whole_Total_Color_Full_Other);
            cx41.Total = GetCounterFromList(142);
            Statistic.AddCounter(printerDevice, cx41);

            Counter cx42 = new Counter(CounterType.C_Print_Whole_Total_Color_Other);
            cx42.Total = GetCounterFromList(143);
            Statistic.AddCounter(printerDevice, cx42);

            Counter cx43 = new Counter(CounterType.C_Print_Whole_Total_Color_Mono_A3);
            cx43.Total = GetCounterFromList(144);
            Statistic.AddCounter(printerDevice, cx43);

            Counter cx44 = new Counter(CounterType.C_Print_Whole_Total_Color_Mono_A3_Copy);
            cx44.Total = GetCounterFromList(145);
            Statistic.AddCounter(printerDevice, cx44);

            Counter cx45 = new Counter(CounterType.C_Print_Whole_Total_Color_Mono_A3_Copy_A4);
            cx45.Total = GetCounterFromList(146);
            Statistic.AddCounter(printerDevice, cx45);

            Counter cx46 = new Counter(CounterType.C_Print_Whole_Total_Color_Mono_Copy);
            cx46.Total = GetCounterFromList(147);
            Statistic.AddCounter(printerDevice, cx46);

            Counter cx47 = new Counter(CounterType.C_Print_Whole_Total_Color_Mono_Copy_A3);
            cx47.Total = GetCounterFromList(148);
            Statistic.AddCounter(printerDevice, cx47);

            Counter cx48 = new Counter(CounterType.C_Print_Whole_Total_Color_Mono_Copy_A4);
            cx48.Total = GetCounterFromList(149);
            Statistic.AddCounter(printerDevice, cx48);

            Counter cx49 = new Counter(CounterType.C_Print_Whole_Total_Color_Mono_Full);
            cx49.Total = GetCounterFromList(150);
            Statistic.AddCounter(printerDevice, cx49);

            Counter cx50 = new Counter(CounterType.C_Print_Whole_Total_Color_Mono_Full_A3);
            cx50.Total = GetCounterFromList(151);
            Statistic.AddCounter(printerDevice, cx50);

            Counter cx51 = new Counter(CounterType.C_Print_Whole_Total_Color_Mono_Full_A4);
            cx51.Total = GetCounterFromList(152);
            Statistic.AddCounter(printerDevice, cx51);

            Counter cx52 = new Counter(CounterType.C_Print_Whole_Total_Color_Mono_Full_Other);
            cx52.Total = GetCounterFromList(153);
            Statistic.AddCounter(printerDevice, cx52);

            Counter cx53 = new Counter(CounterType.C_Print_Whole_Total_Color_Mono_Other);
            cx53.Total = GetCounterFromList(154);
            Statistic.AddCounter(printerDevice, cx53);

            Counter cx54 = new Counter(CounterType.C_Print_Whole_Total_Color_Mono_Other_A3);
            cx54.Total = GetCounterFromList(155);
            Statistic.AddCounter(printerDevice, cx54);

            Counter cx55 = new Counter(CounterType.C_Print_Whole_Total_Mono_Total);
            // Index 156 is the last one read before the skip at 157. The C_Print_Whole names then
            // go on from 158 and stop at 172, after which the scan counters begin.
            cx55.Total = GetCounterFromList(156);
            Statistic.AddCounter(printerDevice, cx55);

            // Index 157 is skipped. The indexes in this list are not contiguous, and gaps such as
            // 174–180, 185–200, 213–216 and 267–272 are never read here.
            Counter cx56 = new Counter(CounterType.C_Print_Whole_Total_Mono_A3);
            cx56.Total = GetCounterFromList(158);
            Statistic.AddCounter(printerDevice, cx56);

            Counter cx57 = new Counter(CounterType.C_Print_Whole_Total_Mono_A3_Copy);
            cx57.Total = GetCounterFromList(159);
            Statistic.AddCounter(printerDevice, cx57);

            Counter cx58 = new Counter(CounterType.C_Print_Whole_Total_Mono_A3_Copy_A4);
            cx58.Total = GetCounterFromList(160);
            Statistic.AddCounter(printerDevice, cx58);

            Counter cx59 = new Counter(CounterType.C_Print_Whole_Total_Mono_A4_Other);
            cx59.Total = GetCounterFromList(161);
            Statistic.AddCounter(printerDevice, cx59);

            Counter cx60 = new Counter(CounterType.C_Print_Whole_Total_Mono_A4);
            cx60.Total = GetCounterFromList(162);
            Statistic.AddCounter(printerDevice, cx60);

            Counter cx61 = new Counter(CounterType.C_Print_Whole_Total_Mono_A4_Copy);
            cx61.Total = GetCounterFromList(163);
            Statistic.AddCounter(printerDevice, cx61);

            Counter cx62 = new Counter(CounterType.C_Print_Whole_Total_Mono_Copy);
            cx62.Total = GetCounterFromList(164);
            Statistic.AddCounter(printerDevice, cx62);

            Counter cx63 = new Counter(CounterType.C_Print_Whole_Total_Mono_Copy_A3);
            cx63.Total = GetCounterFromList(165);
            Statistic.AddCounter(printerDevice, cx63);

            Counter cx64 = new Counter(CounterType.C_Print_Whole_Total_Mono_Copy_A4);
            cx64.Total = GetCounterFromList(166);
            Statistic.AddCounter(printerDevice, cx64);

            Counter cx65 = new Counter(CounterType.C_Print_Whole_Total_Mono_Full);
            cx65.Total = GetCounterFromList(167);
            Statistic.AddCounter(printerDevice, cx65);

            Counter cx66 = new Counter(CounterType.C_Print_Whole_Total_Mono_Full_A3);
            cx66.Total = GetCounterFromList(168);
            Statistic.AddCounter(printerDevice, cx66);

            Counter cx67 = new Counter(CounterType.C_Print_Whole_Total_Mono_Full_A4);
            cx67.Total = GetCounterFromList(169);
            Statistic.AddCounter(printerDevice, cx67);

            Counter cx68 = new Counter(CounterType.C_Print_Whole_Total_Mono_Full_Other);
            cx68.Total = GetCounterFromList(170);
            Statistic.AddCounter(printerDevice, cx68);

            Counter cx69 = new Counter(CounterType.C_Print_Whole_Total_Mono_Other);
            cx69.Total = GetCounterFromList(171);
            Statistic.AddCounter(printerDevice, cx69);

            Counter cx70 = new Counter(CounterType.C_Print_Whole_Total_Mono_Other_A3);
            cx70.Total = GetCounterFromList(172);
            Statistic.AddCounter(printerDevice, cx70);

            Counter cx71 = new Counter(CounterType.C_Scan_Whole_A3);
            // The scan counters begin at 173, right after C_Print_Whole_Total_Mono_Other_A3 at
            // 172. From here they run in separate stretches up to 303, with gaps between them.
            cx71.Total = GetCounterFromList(173);
            Statistic.AddCounter(printerDevice, cx71);

            // Indexes jump from 173 to 181 here. Each counter is tied to an explicit index, not to
            // its position in this list.
            Counter cx72 = new Counter(CounterType.C_Scan_Whole_Color);
            cx72.Total = GetCounterFromList(181);
            Statistic.AddCounter(printerDevice, cx72);

            Counter cx73 = new Counter(CounterType.C_Scan_Whole_Color_A3);
            cx73.Total = GetCounterFromList(182);
            Statistic.AddCounter(printerDevice, cx73);

            Counter cx74 = new Counter(CounterType.C_Scan_Whole_Color_A3_Irregular);
            cx74.Total = GetCounterFromList(183);
            Statistic.AddCounter(printerDevice, cx74);

            Counter cx75 = new Counter(CounterType.C_Scan_Whole_Color_A3_Irregular_Other);
            cx75.Total = GetCounterFromList(184);
            Statistic.AddCounter(printerDevice, cx75);

            Counter cx76 = new Counter(CounterType.C_Scan_Whole_EffectiveColor_A3_Irregular_Mono);
            // Entries in the gap before 201 are still stored by the walk, but no counter reads
            // them. They take up space in the map and never reach the statistics.
            cx76.Total = GetCounterFromList(201);
            Statistic.AddCounter(printerDevice, cx76);

            Counter cx77 = new Counter(CounterType.C_Scan_Whole_EffectiveColor_A3_Mono);
            cx77.Total = GetCounterFromList(202);
            Statistic.AddCounter(printerDevice, cx77);

            Counter cx78 = new Counter(CounterType.C_Scan_Whole_Effective_Color);
            cx78.Total = GetCounterFromList(203);
            Statistic.AddCounter(printerDevice, cx78);

            Counter cx79 = new Counter(CounterType.C_Scan_Whole_Effective_Color_A3);
            cx79.Total = GetCounterFromList(204);
            Statistic.AddCounter(printerDevice, cx79);

            Counter cx80 = new Counter(CounterType.C_Scan_Whole_Effective_Duplex);
            // Index 205 is skipped. C_Scan_Whole_Effective_Color_A3 takes 204 and this counter
            // takes 206.
            cx80.Total = GetCounterFromList(206);
            Statistic.AddCounter(printerDevice, cx80);

            Counter cx81 = new Counter(CounterType.C_Scan_Whole_Effective_Mono);
            cx81.Total = GetCounterFromList(207);
            Statistic.AddCounter(printerDevice, cx81);

            Counter cx82 = new Counter(CounterType.C_Scan_Whole_Effective_Mono_A3);
            cx82.Total = GetCounterFromList(208);
            Statistic.AddCounter(printerDevice, cx82);

            Counter cx83 = new Counter(CounterType.C_Scan_Whole_Mono);
            cx83.Total = GetCounterFromList(209);
            Statistic.AddCounter(printerDevice, cx83);

            Counter cx84 = new Counter(CounterType.C_Scan_Whole_Mono_A3);
            cx84.Total = GetCounterFromList(210);
            Statistic.AddCounter(printerDevice, cx84);

            Counter cx85 = new Counter(CounterType.C_Scan_Whole_Mono_A3_Irregular);
            cx85.Total = GetCounterFromList(211);
            Statistic.AddCounter(printerDevice, cx85);

            Counter cx86 = new Counter(CounterType.C_Scan_Whole_Mono_A3_Irregular_Other);
            cx86.Total = GetCounterFromList(212);
            Statistic.AddCounter(printerDevice, cx86);

            Counter cx87 = new Counter(CounterType.C_Scan_Whole_SendMode_Color);
            cx87.Total = GetCounterFromList(217);
            Statistic.AddCounter(printerDevice, cx87);

            Counter cx88 = new Counter(CounterType.C_Scan_Whole_SendMode_Duplex);
            // Index 218 is skipped between SendMode_Color at 217 and this SendMode_Duplex counter
            // at 219.
            cx88.Total = GetCounterFromList(219);
            Statistic.AddCounter(printerDevice, cx88);

            Counter cx89 = new Counter(CounterType.C_Scan_Whole_SendMode_Mono);
            cx89.Total = GetCounterFromList(220);
            Statistic.AddCounter(printerDevice, cx89);

            Counter cx90 = new Counter(CounterType.C_Scan_Whole_Total);
            // From 219 the scan indexes run without a gap up to 238, so in this stretch each
            // counter's index is one more than the one before.
            cx90.Total = GetCounterFromList(221);
            Statistic.AddCounter(printerDevice, cx90);

            Counter cx91 = new Counter(CounterType.C_Scan_Whole_Total_Color);
            cx91.Total = GetCounterFromList(222);
            Statistic.AddCounter(printerDevice, cx91);

            Counter cx92 = new Counter(CounterType.C_Scan_Whole_Total_Color_A3);
            cx92.Total = GetCounterFromList(223);
            Statistic.AddCounter(printerDevice, cx92);

            Counter cx93 = new Counter(CounterType.C_Scan_Whole_Total_Color_A3_Irregular);
            cx93.Total = GetCounterFromList(224);
            Statistic.AddCounter(printerDevice, cx93);

            Counter cx94 = new Counter(CounterType.C_Scan_Whole_Total_Color_A3_Irregular_Other);
            cx94.Total = GetCounterFromList(225);
            Statistic.AddCounter(printerDevice, cx94);

            Counter cx95 = new Counter(CounterType.C_Scan_Whole_Total_Mono);
            cx95.Total = GetCounterFromList(226);
            Statistic.AddCounter(printerDevice, cx95);

            Counter cx96 = new Counter(CounterType.C_Scan_Whole_Total_Mono_A3);
            cx96.Total = GetCounterFromList(227);
            Statistic.AddCounter(printerDevice, cx96);

            Counter cx97 = new Counter(CounterType.C_Scan_Whole_Total_Mono_A3_Irregular);
            cx97.Total = GetCounterFromList(228);
            Statistic.AddCounter(printerDevice, cx97);

            Counter cx98 = new Counter(CounterType.C_Scan_Whole_Total_Mono_A3_Irregular_Other);
            cx98.Total = GetCounterFromList(229);
            Statistic.AddCounter(printerDevice, cx98);

            Counter cx99 = new Counter(CounterType.C_Scan_Whole_Total_Pages);
            cx99.Total = GetCounterFromList(230);
            Statistic.AddCounter(printerDevice, cx99);

            Counter cx100 = new Counter(CounterType.C_Scan_Whole_Total_Pages_A3);
            cx100.Total = GetCounterFromList(231);
            Statistic.AddCounter(printerDevice, cx100);

            Counter cx101 = new Counter(CounterType.C_Scan_Whole_Total_Pages_A3_Irregular);
            cx101.Total = GetCounterFromList(232);
            Statistic.AddCounter(printerDevice, cx101);

            Counter cx102 = new Counter(CounterType.C_Scan_Whole_Total_Pages_A3_Irregular_Other);
            cx102.Total = GetCounterFromList(233);
            Statistic.AddCounter(printerDevice, cx102);

            Counter cx103 = new Counter(CounterType.C_Scan_Whole_Total_Pages_A3_Mono);
            cx103.Total = GetCounterFromList(234);
            Statistic.AddCounter(printerDevice, cx103);

            Counter cx104 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Irregular);
            cx104.Total = GetCounterFromList(235);
            Statistic.AddCounter(printerDevice, cx104);

            Counter cx105 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Irregular_Other);
            cx105.Total = GetCounterFromList(236);
            Statistic.AddCounter(printerDevice, cx105);

            Counter cx106 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Mono);
            cx106.Total = GetCounterFromList(237);
            Statistic.AddCounter(printerDevice, cx106);

            Counter cx107 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Other);
            cx107.Total = GetCounterFromList(238);
            Statistic.AddCounter(printerDevice, cx107);

            Counter cx108 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole);
            // Indexes 239 to 244 are skipped. The C_Scan_Whole_Total_Pages_Whole names start here
            // at 245 and run without a gap to 266.
            cx108.Total = GetCounterFromList(245);
            Statistic.AddCounter(printerDevice, cx108);

            Counter cx109 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Color);
            cx109.Total = GetCounterFromList(246);
            Statistic.AddCounter(printerDevice, cx109);

            Counter cx110 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Color_A3);
            cx110.Total = GetCounterFromList(247);
            Statistic.AddCounter(printerDevice, cx110);

            Counter cx111 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Color_A3_Irregular);
            cx111.Total = GetCounterFromList(248);
            Statistic.AddCounter(printerDevice, cx111);

            Counter cx112 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Color_A3_Irregular_Other);
            cx112.Total = GetCounterFromList(249);
            Statistic.AddCounter(printerDevice, cx112);

            Counter cx113 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Color_Other);
            cx113.Total = GetCounterFromList(250);
            Statistic.AddCounter(printerDevice, cx113);

            Counter cx114 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Effective_Color_A3_Irregular_Mono);
            cx114.Total = GetCounterFromList(251);
            Statistic.AddCounter(printerDevice, cx114);

            Counter cx115 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Effective_Color_A3_Mono);
            cx115.Total = GetCounterFromList(252);
            Statistic.AddCounter(printerDevice, cx115);

            Counter cx116 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Mono);
            cx116.Total = GetCounterFromList(253);
            Statistic.AddCounter(printerDevice, cx116);

            Counter cx117 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Mono_A3);
            cx117.Total = GetCounterFromList(254);
            Statistic.AddCounter(printerDevice, cx117);

            Counter cx118 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Mono_A3_Irregular);
            cx118.Total = GetCounterFromList(255);
            Statistic.AddCounter(printerDevice, cx118);

            Counter cx119 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Mono_A3_Irregular_Other);
            cx119.Total = GetCounterFromList(256);
            Statistic.AddCounter(printerDevice, cx119);

            Counter cx120 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Mono_Other);
            cx120.Total = GetCounterFromList(257);
            Statistic.AddCounter(printerDevice, cx120);

            Counter cx121 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Sendmode_Color);
            cx121.Total = GetCounterFromList(258);
            Statistic.AddCounter(printerDevice, cx121);

            Counter cx122 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Sendmode_Duplex);
            cx122.Total = GetCounterFromList(259);
            Statistic.AddCounter(printerDevice, cx122);

            Counter cx123 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Sendmode_Mono);
            cx123.Total = GetCounterFromList(260);
            Statistic.AddCounter(printerDevice, cx123);

            Counter cx124 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Total);
            cx124.Total = GetCounterFromList(261);
            Statistic.AddCounter(printerDevice, cx124);

            Counter cx125 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Total_Color);
            cx125.Total = GetCounterFromList(262);
            Statistic.AddCounter(printerDevice, cx125);

            Counter cx126 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Total_Color_A3);
            cx126.Total = GetCounterFromList(263);
            Statistic.AddCounter(printerDevice, cx126);

            Counter cx127 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Total_Color_A3_Irregular);
            cx127.Total = GetCounterFromList(264);
            Statistic.AddCounter(printerDevice, cx127);

            Counter cx128 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Total_Color_A3_Irregular_Other);
            cx128.Total = GetCounterFromList(265);
            Statistic.AddCounter(printerDevice, cx128);

            Counter cx129 = new Counter(CounterType.C_Scan_Whole_Total_Pages_Whole_Total_Mono);
            cx129.Total = GetCounterFromList(266);
            Statistic.AddCounter(printerDevice, cx129);

            // The variable names skip from cx129 to cx136. They carry no meaning; only the
            // CounterType and the index passed in matter.
            Counter cx136 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Color_A3);
            cx136.Total = GetCounterFromList(273);
            Statistic.AddCounter(printerDevice, cx136);

            Counter cx137 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Color_A3_Irregular);
            cx137.Total = GetCounterFromList(274);
            Statistic.AddCounter(printerDevice, cx137);

            Counter cx138 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Color_A3_Irregular_Other);
            cx138.Total = GetCounterFromList(275);
            Statistic.AddCounter(printerDevice, cx138);

            Counter cx139 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Color_Other);
            cx139.Total = GetCounterFromList(276);
            Statistic.AddCounter(printerDevice, cx139);

            Counter cx140 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Effective_Color_A3_Irregular_Mono);
            cx140.Total = GetCounterFromList(277);
            Statistic.AddCounter(printerDevice, cx140);

            Counter cx141 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Effective_Color_A3_Mono);
            cx141.Total = GetCounterFromList(278);
            Statistic.AddCounter(printerDevice, cx141);

            Counter cx142 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Mono);
            cx142.Total = GetCounterFromList(279);
            Statistic.AddCounter(printerDevice, cx142);

            Counter cx143 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Mono_A3);
            cx143.Total = GetCounterFromList(280);
            Statistic.AddCounter(printerDevice, cx143);

            Counter cx144 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Mono_A3_Irregular);
            cx144.Total = GetCounterFromList(281);
            Statistic.AddCounter(printerDevice, cx144);

            Counter cx145 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Mono_A3_Irregular_Other);
            cx145.Total = GetCounterFromList(282);
            Statistic.AddCounter(printerDevice, cx145);

            Counter cx146 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Mono_Other);
            cx146.Total = GetCounterFromList(283);
            Statistic.AddCounter(printerDevice, cx146);

            Counter cx147 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Sendmode_Color);
            cx147.Total = GetCounterFromList(284);
            Statistic.AddCounter(printerDevice, cx147);

            Counter cx148 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Sendmode_Duplex);
            cx148.Total = GetCounterFromList(285);
            Statistic.AddCounter(printerDevice, cx148);

            Counter cx149 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Sendmode_Mono);
            cx149.Total = GetCounterFromList(286);
            Statistic.AddCounter(printerDevice, cx149);

            Counter cx150 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Total);
            cx150.Total = GetCounterFromList(287);
            Statistic.AddCounter(printerDevice, cx150);

            Counter cx151 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Total_Color);
            cx151.Total = GetCounterFromList(288);
            Statistic.AddCounter(printerDevice, cx151);

            Counter cx152 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Total_Color_A3);
            cx152.Total = GetCounterFromList(289);
            Statistic.AddCounter(printerDevice, cx152);

            Counter cx153 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Total_Color_A3_Irregular);
            cx153.Total = GetCounterFromList(290);
            Statistic.AddCounter(printerDevice, cx153);

            Counter cx154 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Total_Color_A3_Irregular_Other);
            cx154.Total = GetCounterFromList(291);
            Statistic.AddCounter(printerDevice, cx154);

            Counter cx155 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Total_Mono);
            cx155.Total = GetCounterFromList(292);
            Statistic.AddCounter(printerDevice, cx155);

            Counter cx156 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Total_Mono_A3);
            cx156.Total = GetCounterFromList(293);
            Statistic.AddCounter(printerDevice, cx156);

            Counter cx157 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Total_Mono_A3_Irregular);
            cx157.Total = GetCounterFromList(294);
            Statistic.AddCounter(printerDevice, cx157);

            Counter cx158 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Total_Mono_A3_Irregular_Other);
            // Indexes 295 to 300 are skipped. The last three scan counters take 301, 302 and 303,
            // and the next index, 304, leaves the scan names.
            cx158.Total = GetCounterFromList(301);
            Statistic.AddCounter(printerDevice, cx158);

            Counter cx159 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Total_Mono_Other);
            cx159.Total = GetCounterFromList(302);
            Statistic.AddCounter(printerDevice, cx159);

            Counter cx160 = new Counter(CounterType.C_Scan_Whole_Total_Whole_Total_Other);
            cx160.Total = GetCounterFromList(303);
            Statistic.AddCounter(printerDevice, cx160);

            Counter cx161 = new Counter(CounterType.C_Service_Machineserialnumber);
            // Like every other entry, this one goes through Convert.ToInt32. It works only if the
            // device reports a whole number at 304. Any other text throws here and stops the
            // method before the paper tray counters are added.
            cx161.Total = GetCounterFromList(304);
            Statistic.AddCounter(printerDevice, cx161);

            Counter cx162 = new Counter(CounterType.S_Paper_Tray_1);
            // The paper tray counters start at 305. Trays 1 and 10 to 15 each take six indexes in
            // the same order: plain, A3, Color, Color_A3, Mono and Mono_A3. Tray 1 fills 305 to
            // 310.
            cx162.Total = GetCounterFromList(305);
            Statistic.AddCounter(printerDevice, cx162);

            Counter cx163 = new Counter(CounterType.S_Paper_Tray_1_A3);
            cx163.Total = GetCounterFromList(306);
            Statistic.AddCounter(printerDevice, cx163);

            Counter cx164 = new Counter(CounterType.S_Paper_Tray_1_Color);
            cx164.Total = GetCounterFromList(307);
            Statistic.AddCounter(printerDevice, cx164);

            Counter cx165 = new Counter(CounterType.S_Paper_Tray_1_Color_A3);
            cx165.Total = GetCounterFromList(308);
            Statistic.AddCounter(printerDevice, cx165);

            Counter cx166 = new Counter(CounterType.S_Paper_Tray_1_Mono);
            cx166.Total = GetCounterFromList(309);
            Statistic.AddCounter(printerDevice, cx166);

            Counter cx167 = new Counter(CounterType.S_Paper_Tray_1_Mono_A3);
            cx167.Total = GetCounterFromList(310);
            Statistic.AddCounter(printerDevice, cx167);

            Counter cx168 = new Counter(CounterType.S_Paper_Tray_10);
            // Trays are read in the order 1, 10 to 16, then 2, 4 and onward, so the tray number
            // cannot be worked out from the index. Tray 10 starts at 311, while tray 4 starts at
            // 401.
            cx168.Total = GetCounterFromList(311);
            Statistic.AddCounter(printerDevice, cx168);

            Counter cx169 = new Counter(CounterType.S_Paper_Tray_10_A3);
            cx169.Total = GetCounterFromList(312);
            Statistic.AddCounter(printerDevice, cx169);

            Counter cx170 = new Counter(CounterType.S_Paper_Tray_10_Color);
            cx170.Total = GetCounterFromList(313);
            Statistic.AddCounter(printerDevice, cx170);

            Counter cx171 = new Counter(CounterType.S_Paper_Tray_10_Color_A3);
            cx171.Total = GetCounterFromList(314);
            Statistic.AddCounter(printerDevice, cx171);

            Counter cx172 = new Counter(CounterType.S_Paper_Tray_10_Mono);
            cx172.Total = GetCounterFromList(315);
            Statistic.AddCounter(printerDevice, cx172);

            Counter cx173 = new Counter(CounterType.S_Paper_Tray_10_Mono_A3);
            cx173.Total = GetCounterFromList(316);
            Statistic.AddCounter(printerDevice, cx173);

            Counter cx174 = new Counter(CounterType.S_Paper_Tray_11);
            cx174.Total = GetCounterFromList(317);
            Statistic.AddCounter(printerDevice, cx174);

            Counter cx175 = new Counter(CounterType.S_Paper_Tray_11_A3);
            cx175.Total = GetCounterFromList(318);
            Statistic.AddCounter(printerDevice, cx175);

            Counter cx176 = new Counter(CounterType.S_Paper_Tray_11_Color);
            cx176.Total = GetCounterFromList(319);
            Statistic.AddCounter(printerDevice, cx176);

            Counter cx177 = new Counter(CounterType.S_Paper_Tray_11_Color_A3);
            cx177.Total = GetCounterFromList(320);
            Statistic.AddCounter(printerDevice, cx177);

            Counter cx178 = new Counter(CounterType.S_Paper_Tray_11_Mono);
            cx178.Total = GetCounterFromList(321);
            Statistic.AddCounter(printerDevice, cx178);

            Counter cx179 = new Counter(CounterType.S_Paper_Tray_11_Mono_A3);
            cx179.Total = GetCounterFromList(322);
            Statistic.AddCounter(printerDevice, cx179);

            Counter cx180 = new Counter(CounterType.S_Paper_Tray_12);
            cx180.Total = GetCounterFromList(323);
            Statistic.AddCounter(printerDevice, cx180);

            Counter cx181 = new Counter(CounterType.S_Paper_Tray_12_A3);
            cx181.Total = GetCounterFromList(324);
            Statistic.AddCounter(printerDevice, cx181);

            Counter cx182 = new Counter(CounterType.S_Paper_Tray_12_Color);
            // Within each full tray, the distance from the tray's first index gives the kind. Tray
            // 12 starts at 323, so Color is 323 + 2 = 325 and Mono_A3 is 323 + 5 = 328.
            cx182.Total = GetCounterFromList(325);
            Statistic.AddCounter(printerDevice, cx182);

            Counter cx183 = new Counter(CounterType.S_Paper_Tray_12_Color_A3);
            cx183.Total = GetCounterFromList(326);
            Statistic.AddCounter(printerDevice, cx183);

            Counter cx184 = new Counter(CounterType.S_Paper_Tray_12_Mono);
            cx184.Total = GetCounterFromList(327);
            Statistic.AddCounter(printerDevice, cx184);

            Counter cx185 = new Counter(CounterType.S_Paper_Tray_12_Mono_A3);
            cx185.Total = GetCounterFromList(328);
            Statistic.AddCounter(printerDevice, cx185);

            Counter cx186 = new Counter(CounterType.S_Paper_Tray_13);
            cx186.Total = GetCounterFromList(329);
            Statistic.AddCounter(printerDevice, cx186);

            Counter cx187 = new Counter(CounterType.S_Paper_Tray_13_A3);
            cx187.Total = GetCounterFromList(330);
            Statistic.AddCounter(printerDevice, cx187);

            Counter cx188 = new Counter(CounterType.S_Paper_Tray_13_Color);
            cx188.Total = GetCounterFromList(331);
            Statistic.AddCounter(printerDevice, cx188);

            Counter cx189 = new Counter(CounterType.S_Paper_Tray_13_Color_A3);
            cx189.Total = GetCounterFromList(332);
            Statistic.AddCounter(printerDevice, cx189);

            Counter cx190 = new Counter(CounterType.S_Paper_Tray_13_Mono);
            cx190.Total = GetCounterFromList(333);
            Statistic.AddCounter(printerDevice, cx190);

            Counter cx191 = new Counter(CounterType.S_Paper_Tray_13_Mono_A3);
            cx191.Total = GetCounterFromList(334);
            Statistic.AddCounter(printerDevice, cx191);

            Counter cx192 = new Counter(CounterType.S_Paper_Tray_14);
            cx192.Total = GetCounterFromList(335);
            Statistic.AddCounter(printerDevice, cx192);

            Counter cx193 = new Counter(CounterType.S_Paper_Tray_14_A3);
            cx193.Total = GetCounterFromList(336);
            Statistic.AddCounter(printerDevice, cx193);

            Counter cx194 = new Counter(CounterType.S_Paper_Tray_14_Color);
            cx194.Total = GetCounterFromList(337);
            Statistic.AddCounter(printerDevice, cx194);

            Counter cx195 = new Counter(CounterType.S_Paper_Tray_14_Color_A3);
            cx195.Total = GetCounterFromList(338);
            Statistic.AddCounter(printerDevice, cx195);

            Counter cx196 = new Counter(CounterType.S_Paper_Tray_14_Mono);
            cx196.Total = GetCounterFromList(339);
            Statistic.AddCounter(printerDevice, cx196);

            Counter cx197 = new Counter(CounterType.S_Paper_Tray_14_Mono_A3);
            cx197.Total = GetCounterFromList(340);
            Statistic.AddCounter(printerDevice, cx197);

            Counter cx198 = new Counter(CounterType.S_Paper_Tray_15);
            cx198.Total = GetCounterFromList(341);
            Statistic.AddCounter(printerDevice, cx198);

            Counter cx199 = new Counter(CounterType.S_Paper_Tray_15_A3);
            cx199.Total = GetCounterFromList(342);
            Statistic.AddCounter(printerDevice, cx199);

            Counter cx200 = new Counter(CounterType.S_Paper_Tray_15_Color);
            cx200.Total = GetCounterFromList(343);
            Statistic.AddCounter(printerDevice, cx200);

            Counter cx201 = new Counter(CounterType.S_Paper_Tray_15_Color_A3);
            cx201.Total = GetCounterFromList(344);
            Statistic.AddCounter(printerDevice, cx201);

            Counter cx202 = new Counter(CounterType.S_Paper_Tray_15_Mono);
            cx202.Total = GetCounterFromList(345);
            Statistic.AddCounter(printerDevice, cx202);

            Counter cx203 = new Counter(CounterType.S_Paper_Tray_15_Mono_A3);
            cx203.Total = GetCounterFromList(346);
            Statistic.AddCounter(printerDevice, cx203);

            // Tray 16 reads only its mono entries at 351–352. 347–350 are not read here.
            Counter cx208 = new Counter(CounterType.S_Paper_Tray_16_Mono);
            cx208.Total = GetCounterFromList(351);
            Statistic.AddCounter(printerDevice, cx208);

            Counter cx209 = new Counter(CounterType.S_Paper_Tray_16_Mono_A3);
            cx209.Total = GetCounterFromList(352);
            Statistic.AddCounter(printerDevice, cx209);

            Counter cx210 = new Counter(CounterType.S_Paper_Tray_2);
            // Tray 2 has only three entries, 353 to 355. It has no Color_A3 entry and no mono
            // entries, so its mono use is never reported in this list.
            cx210.Total = GetCounterFromList(353);
            Statistic.AddCounter(printerDevice, cx210);

            Counter cx211 = new Counter(CounterType.S_Paper_Tray_2_A3);
            cx211.Total = GetCounterFromList(354);
            Statistic.AddCounter(printerDevice, cx211);

            Counter cx212 = new Counter(CounterType.S_Paper_Tray_2_Color);
            cx212.Total = GetCounterFromList(355);
            Statistic.AddCounter(printerDevice, cx212);

            // Tray 3 has no counters here, and the tray indexes jump from 355 to 401.
            Counter cx222 = new Counter(CounterType.S_Paper_Tray_4);
            // Trays 4, 5 and 6 each take six indexes in the same order as trays 1 and 10 to 15:
            // 401 to 406, 407 to 412 and 413 to 418.
            cx222.Total = GetCounterFromList(401);
            Statistic.AddCounter(printerDevice, cx222);

            Counter cx223 = new Counter(CounterType.S_Paper_Tray_4_A3);
            cx223.Total = GetCounterFromList(402);
            Statistic.AddCounter(printerDevice, cx223);

            Counter cx224 = new Counter(CounterType.S_Paper_Tray_4_Color);
            cx224.Total = GetCounterFromList(403);
            Statistic.AddCounter(printerDevice, cx224);

            Counter cx225 = new Counter(CounterType.S_Paper_Tray_4_Color_A3);
            cx225.Total = GetCounterFromList(404);
            Statistic.AddCounter(printerDevice, cx225);

            Counter cx226 = new Counter(CounterType.S_Paper_Tray_4_Mono);
            cx226.Total = GetCounterFromList(405);
            Statistic.AddCounter(printerDevice, cx226);

            Counter cx227 = new Counter(CounterType.S_Paper_Tray_4_Mono_A3);
            cx227.Total = GetCounterFromList(406);
            Statistic.AddCounter(printerDevice, cx227);

            Counter cx228 = new Counter(CounterType.S_Paper_Tray_5);
            cx228.Total = GetCounterFromList(407);
            Statistic.AddCounter(printerDevice, cx228);

            Counter cx229 = new Counter(CounterType.S_Paper_Tray_5_A3);
            cx229.Total = GetCounterFromList(408);
            Statistic.AddCounter(printerDevice, cx229);

            Counter cx230 = new Counter(CounterType.S_Paper_Tray_5_Color);
            cx230.Total = GetCounterFromList(409);
            Statistic.AddCounter(printerDevice, cx230);

            Counter cx231 = new Counter(CounterType.S_Paper_Tray_5_Color_A3);
            cx231.Total = GetCounterFromList(410);
            Statistic.AddCounter(printerDevice, cx231);

            Counter cx232 = new Counter(CounterType.S_Paper_Tray_5_Mono);
            cx232.Total = GetCounterFromList(411);
            Statistic.AddCounter(printerDevice, cx232);

            Counter cx233 = new Counter(CounterType.S_Paper_Tray_5_Mono_A3);
            cx233.Total = GetCounterFromList(412);
            Statistic.AddCounter(printerDevice, cx233);

            Counter cx234 = new Counter(CounterType.S_Paper_Tray_6);
            cx234.Total = GetCounterFromList(413);
            Statistic.AddCounter(printerDevice, cx234);

            Counter cx235 = new Counter(CounterType.S_Paper_Tray_6_A3);
            cx235.Total = GetCounterFromList(414);
            Statistic.AddCounter(printerDevice, cx235);

            Counter cx236 = new Counter(CounterType.S_Paper_Tray_6_Color);
            cx236.Total = GetCounterFromList(415);
            Statistic.AddCounter(printerDevice, cx236);

            Counter cx237 = new Counter(CounterType.S_Paper_Tray_6_Color_A3);
            cx237.Total = GetCounterFromList(416);
            Statistic.AddCounter(printerDevice, cx237);

            Counter cx238 = new Counter(CounterType.S_Paper_Tray_6_Mono);
            cx238.Total = GetCounterFromList(417);
            Statistic.AddCounter(printerDevice, cx238);

            Counter cx239 = new Counter(CounterType.S_Paper_Tray_6_Mono_A3);
            cx239.Total = GetCounterFromList(418);
            Statistic.AddCounter(printerDevice, cx239);

            Counter cx240 = new Counter(CounterType.S_Paper_Tray_7);
            cx240.Total = GetCounterFromList(419);
            Statistic.AddCounter(printerDevice, cx240);

            Counter cx241 = new Counter(CounterType.S_Paper_Tray_7_A3);
            cx241.Total = GetCounterFromList(420);
            Statistic.AddCounter(printerDevice, cx241);

            Counter cx242 = new Counter(CounterType.S_Paper_Tray_7_Color);
            cx242.Total = GetCounterFromList(421);
            Statistic.AddCounter(printerDevice, cx242);

            Counter cx243 = new Counter(CounterType.S_Paper_Tray_7_Color_A3);
            // Tray 7 stops after Color_A3 at 422 and has no mono entries. Indexes 423 to 500 are
            // not read.
            cx243.Total = GetCounterFromList(422);
            Statistic.AddCounter(printerDevice, cx243);

            // Tray 8 starts at 501, which is the same index used for Total_Fax above.
            Counter cx244 = new Counter(CounterType.S_Paper_Tray_8);
            cx244.Total = GetCounterFromList(501);
            Statistic.AddCounter(printerDevice, cx244);

            Counter cx245 = new Counter(CounterType.S_Paper_Tray_8_A3);
            cx245.Total = GetCounterFromList(502);
            Statistic.AddCounter(printerDevice, cx245);

            Counter cx246 = new Counter(CounterType.S_Paper_Tray_8_Color);
            cx246.Total = GetCounterFromList(503);
            Statistic.AddCounter(printerDevice, cx246);

            Counter cx247 = new Counter(CounterType.S_Paper_Tray_8_Color_A3);
            cx247.Total = GetCounterFromList(504);
            Statistic.AddCounter(printerDevice, cx247);

            Counter cx248 = new Counter(CounterType.S_Paper_Tray_8_Mono);
            cx248.Total = GetCounterFromList(505);
            Statistic.AddCounter(printerDevice, cx248);

            Counter cx249 = new Counter(CounterType.S_Paper_Tray_8_Mono_A3);
            cx249.Total = GetCounterFromList(506);
            Statistic.AddCounter(printerDevice, cx249);

            Counter cx250 = new Counter(CounterType.S_Paper_Tray_9);
            // Tray 9 follows tray 8 directly. Tray 8 fills 501 to 506 and tray 9 fills 507 to 512,
            // so tray 9 Mono is 507 + 4 = 511.
            cx250.Total = GetCounterFromList(507);
            Statistic.AddCounter(printerDevice, cx250);

            Counter cx251 = new Counter(CounterType.S_Paper_Tray_9_A3);
            cx251.Total = GetCounterFromList(508);
            Statistic.AddCounter(printerDevice, cx251);

            Counter cx252 = new Counter(CounterType.S_Paper_Tray_9_Color);
            cx252.Total = GetCounterFromList(509);
            Statistic.AddCounter(printerDevice, cx252);

            Counter cx253 = new Counter(CounterType.S_Paper_Tray_9_Color_A3);
            cx253.Total = GetCounterFromList(510);
            Statistic.AddCounter(printerDevice, cx253);

            Counter cx254 = new Counter(CounterType.S_Paper_Tray_9_Mono);
            cx254.Total = GetCounterFromList(511);
            Statistic.AddCounter(printerDevice, cx254);

            Counter cx255 = new Counter(CounterType.S_Paper_Tray_9_Mono_A3);
            cx255.Total = GetCounterFromList(512);
            Statistic.AddCounter(printerDevice, cx255);

            Counter cx256 = new Counter(CounterType.T_PaperServices_A3);
            // Indexes 513 to 600 are not read. The T_PaperServices counters take 601 to 626
            // without a gap.
            cx256.Total = GetCounterFromList(601);
            Statistic.AddCounter(printerDevice, cx256);

            Counter cx257 = new Counter(CounterType.T_PaperServices_A3_Mono);
            cx257.Total = GetCounterFromList(602);
            Statistic.AddCounter(printerDevice, cx257);

            Counter cx258 = new Counter(CounterType.T_PaperServices_A4_Mono);
            cx258.Total = GetCounterFromList(603);
            Statistic.AddCounter(printerDevice, cx258);

            Counter cx259 = new Counter(CounterType.T_PaperServices_A5n_Mono);
            cx259.Total = GetCounterFromList(604);
            Statistic.AddCounter(printerDevice, cx259);

            Counter cx260 = new Counter(CounterType.T_PaperServices_Color);
            cx260.Total = GetCounterFromList(605);
            Statistic.AddCounter(printerDevice, cx260);

            Counter cx261 = new Counter(CounterType.T_PaperServices_Irregular_Color);
            cx261.Total = GetCounterFromList(606);
            Statistic.AddCounter(printerDevice, cx261);

            Counter cx262 = new Counter(CounterType.T_PaperServices_Irregular_Mono);
            cx262.Total = GetCounterFromList(607);
            Statistic.AddCounter(printerDevice, cx262);

            Counter cx263 = new Counter(CounterType.T_PaperServices_Mono);
            cx263.Total = GetCounterFromList(608);
            Statistic.AddCounter(printerDevice, cx263);

            Counter cx264 = new Counter(CounterType.T_PaperServices_Scan_A3);
            cx264.Total = GetCounterFromList(609);
            Statistic.AddCounter(printerDevice, cx264);

            Counter cx265 = new Counter(CounterType.T_PaperServices_Scan_Color);
            cx265.Total = GetCounterFromList(610);
            Statistic.AddCounter(printerDevice, cx265);

            Counter cx266 = new Counter(CounterType.T_PaperServices_Scan_Irregular);
            cx266.Total = GetCounterFromList(611);
            Statistic.AddCounter(printerDevice, cx266);

            Counter cx267 = new Counter(CounterType.T_PaperServices_Scan_Irregular_Color);
            cx267.Total = GetCounterFromList(612);
            Statistic.AddCounter(printerDevice, cx267);

            Counter cx268 = new Counter(CounterType.T_PaperServices_Scan_Irregular_Mono);
            cx268.Total = GetCounterFromList(613);
            Statistic.AddCounter(printerDevice, cx268);

            Counter cx269 = new Counter(CounterType.T_PaperServices_Scan_Irregular_Other);
            cx269.Total = GetCounterFromList(614);
            Statistic.AddCounter(printerDevice, cx269);

            Counter cx270 = new Counter(CounterType.T_PaperServices_Scan_Mono);
            cx270.Total = GetCounterFromList(615);
            Statistic.AddCounter(printerDevice, cx270);

            Counter cx271 = new Counter(CounterType.T_PaperServices_Scan_Total);
            cx271.Total = GetCounterFromList(616);
            Statistic.AddCounter(printerDevice, cx271);

            Counter cx272 = new Counter(CounterType.T_PaperServices_Total);
            cx272.Total = GetCounterFromList(617);
            Statistic.AddCounter(printerDevice, cx272);

            Counter cx273 = new Counter(CounterType.T_PaperServices_Total_Color);
            cx273.Total = GetCounterFromList(618);
            Statistic.AddCounter(printerDevice, cx273);

            Counter cx274 = new Counter(CounterType.T_PaperServices_Total_Color_A3);
            cx274.Total = GetCounterFromList(619);
            Statistic.AddCounter(printerDevice, cx274);

            Counter cx275 = new Counter(CounterType.T_PaperServices_Total_Irregular_Color);
            cx275.Total = GetCounterFromList(620);
            Statistic.AddCounter(printerDevice, cx275);

            Counter cx276 = new Counter(CounterType.T_PaperServices_Total_Irregular_Mono);
            cx276.Total = GetCounterFromList(621);
            Statistic.AddCounter(printerDevice, cx276);

            Counter cx277 = new Counter(CounterType.T_PaperServices_Total_Mono);
            cx277.Total = GetCounterFromList(622);
            Statistic.AddCounter(printerDevice, cx277);

            Counter cx278 = new Counter(CounterType.T_PaperServices_Total_Scan_A3);
            cx278.Total = GetCounterFromList(623);
            Statistic.AddCounter(printerDevice, cx278);

            Counter cx279 = new Counter(CounterType.T_PaperServices_Total_Scan_Irregular);
            cx279.Total = GetCounterFromList(624);
            Statistic.AddCounter(printerDevice, cx279);

            Counter cx280 = new Counter(CounterType.T_PaperServices_Total_Scan_Irregular_Color);
            cx280.Total = GetCounterFromList(625);
            Statistic.AddCounter(printerDevice, cx280);

            Counter cx281 = new Counter(CounterType.T_PaperServices_Total_Scan_Irregular_Mono);
            cx281.Total = GetCounterFromList(626);
            Statistic.AddCounter(printerDevice, cx281);

            // Indexes 627–630 are not read; the Pdl group starts at 631.
            Counter cx282 = new Counter(CounterType.Pdl_Whole_A3);
            cx282.Total = GetCounterFromList(631);
            Statistic.AddCounter(printerDevice, cx282);

            Counter cx283 = new Counter(CounterType.Pdl_Whole_A3_Mono);
            cx283.Total = GetCounterFromList(632);
            Statistic.AddCounter(printerDevice, cx283);

            Counter cx284 = new Counter(CounterType.Pdl_Whole_A4_Mono);
            cx284.Total = GetCounterFromList(633);
            Statistic.AddCounter(printerDevice, cx284);

            Counter cx285 = new Counter(CounterType.Pdl_Whole_A5n_Mono);
            cx285.Total = GetCounterFromList(634);
            Statistic.AddCounter(printerDevice, cx285);

            Counter cx286 = new Counter(CounterType.Pdl_Whole_Color);
            cx286.Total = GetCounterFromList(635);
            Statistic.AddCounter(printerDevice, cx286);

            Counter cx287 = new Counter(CounterType.Pdl_Whole_Irregular_Color);
            cx287.Total = GetCounterFromList(636);
            Statistic.AddCounter(printerDevice, cx287);

            Counter cx288 = new Counter(CounterType.Pdl_Whole_Irregular_Mono);
            // Indexes 637 and 638 are skipped between Pdl_Whole_Irregular_Color at 636 and this
            // counter at 639. The Pdl names use the same endings as T_PaperServices, but the two
            // groups do not keep a fixed distance: T_PaperServices_A3 is 601 and Pdl_Whole_A3 is
            // 631, a step of 30, while the Irregular_Mono pair is 607 and 639, a step of 32. So
            // one group's index cannot be derived from the other's.
            cx288.Total = GetCounterFromList(639);
            Statistic.AddCounter(printerDevice, cx288);

            Counter cx289 = new Counter(CounterType.Pdl_Whole_Mono);
            cx289.Total = GetCounterFromList(640);
            Statistic.AddCounter(printerDevice, cx289);

            Counter cx290 = new Counter(CounterType.Pdl_Whole_Scan_A3);
            cx290.Total = GetCounterFromList(641);
            Statistic.AddCounter(printerDevice, cx290);

            Counter cx291 = new Counter(CounterType.Pdl_Whole_Scan_Color);
            cx291.Total = GetCounterFromList(642);
            Statistic.AddCounter(printerDevice, cx291);

            Counter cx292 = new Counter(CounterType.Pdl_Whole_Scan_Irregular);
            // Indexes 643 and 644 are skipped between Pdl_Whole_Scan_Color at 642 and this counter
            // at 645.
            cx292.Total = GetCounterFromList(645);
            Statistic.AddCounter(printerDevice, cx292);

            Counter cx293 = new Counter(CounterType.Pdl_Whole_Scan_Irregular_Color);
            cx293.Total = GetCounterFromList(646);
            Statistic.AddCounter(printerDevice, cx293);

            Counter cx294 = new Counter(CounterType.Pdl_Whole_Scan_Irregular_Mono);
            // Indexes 647 to 650 are skipped between Pdl_Whole_Scan_Irregular_Color at 646 and
            // this counter at 651.
            cx294.Total = GetCounterFromList(651);
            Statistic.AddCounter(printerDevice, cx294);

            Counter cx295 = new Counter(CounterType.Pdl_Whole_Scan_Irregular_Other);
            cx295.Total = GetCounterFromList(652);
            Statistic.AddCounter(printerDevice, cx295);

            Counter cx296 = new Counter(CounterType.Pdl_Whole_Scan_Mono);
            // Indexes 653 and 654 are skipped between Pdl_Whole_Scan_Irregular_Other at 652 and
            // this counter at 655.
            cx296.Total = GetCounterFromList(655);
            Statistic.AddCounter(printerDevice, cx296);

            Counter cx297 = new Counter(CounterType.Pdl_Whole_Scan_Total);
            cx297.Total = GetCounterFromList(656);
            Statistic.AddCounter(printerDevice, cx297);

            Counter cx298 = new Counter(CounterType.Pdl_Whole_Total);
            // Indexes 657 to 700 are not read. The Pdl_Whole_Total counters begin at 701 and run
            // to 706.
            cx298.Total = GetCounterFromList(701);
            Statistic.AddCounter(printerDevice, cx298);

            Counter cx299 = new Counter(CounterType.Pdl_Whole_Total_Color);
            cx299.Total = GetCounterFromList(702);
            Statistic.AddCounter(printerDevice, cx299);

            Counter cx300 = new Counter(CounterType.Pdl_Whole_Total_Color_A3);
            cx300.Total = GetCounterFromList(703);
            Statistic.AddCounter(printerDevice, cx300);

            Counter cx301 = new Counter(CounterType.Pdl_Whole_Total_Irregular);
            cx301.Total = GetCounterFromList(704);
            Statistic.AddCounter(printerDevice, cx301);

            Counter cx302 = new Counter(CounterType.Pdl_Whole_Total_Irregular_Color);
            cx302.Total = GetCounterFromList(705);
            Statistic.AddCounter(printerDevice, cx302);

            Counter cx303 = new Counter(CounterType.Pdl_Whole_Total_Irregular_Mono);
            cx303.Total = GetCounterFromList(706);
            Statistic.AddCounter(printerDevice, cx303);

            Counter cx304 = new Counter(CounterType.Pdl_Whole_Total_Mono);
            // Indexes 707 and 708 are skipped before Pdl_Whole_Total_Mono at 709. The Pdl group
            // then ends at 712.
            cx304.Total = GetCounterFromList(709);
            Statistic.AddCounter(printerDevice, cx304);

            Counter cx305 = new Counter(CounterType.Pdl_Whole_Total_Scan);
            cx305.Total = GetCounterFromList(710);
            Statistic.AddCounter(printerDevice, cx305);

            Counter cx306 = new Counter(CounterType.Pdl_Whole_Total_Scan_Color);
            cx306.Total = GetCounterFromList(711);
            Statistic.AddCounter(printerDevice, cx306);

            Counter cx307 = new Counter(CounterType.Pdl_Whole_Total_Scan_Mono);
            cx307.Total = GetCounterFromList(712);
            Statistic.AddCounter(printerDevice, cx307);

            Counter cx308 = new Counter(CounterType.Print_Rectangle_Whole_A3);
            // The Print_Rectangle counters start at 715, so 713 and 714 are left unread.
            cx308.Total = GetCounterFromList(715);
            Statistic.AddCounter(printerDevice, cx308);

            Counter cx309 = new Counter(CounterType.Print_Rectangle_Whole_A3_Mono);
            cx309.Total = GetCounterFromList(716);
            Statistic.AddCounter(printerDevice, cx309);

            Counter cx310 = new Counter(CounterType.Print_Rectangle_Whole_A4_Mono);
            // Indexes 717 to 720 are skipped between Print_Rectangle_Whole_A3_Mono at 716 and this
            // counter at 721.
            cx310.Total = GetCounterFromList(721);
            Statistic.AddCounter(printerDevice, cx310);

            Counter cx311 = new Counter(CounterType.Print_Rectangle_Whole_A5n_Mono);
            cx311.Total = GetCounterFromList(722);
            Statistic.AddCounter(printerDevice, cx311);

            Counter cx312 = new Counter(CounterType.Print_Rectangle_Whole_Color);
            // Indexes 723 and 724 are skipped between Print_Rectangle_Whole_A5n_Mono at 722 and
            // this counter at 725.
            cx312.Total = GetCounterFromList(725);
            Statistic.AddCounter(printerDevice, cx312);

            Counter cx313 = new Counter(CounterType.Print_Rectangle_Whole_Irregular_Color);
            cx313.Total = GetCounterFromList(726);
            Statistic.AddCounter(printerDevice, cx313);

            Counter cx314 = new Counter(CounterType.Print_Rectangle_Whole_Irregular_Mono);
            // The longest gap inside this group, 727 to 742, falls here. From 743, the
            // Print_Rectangle indexes run without a gap to 762.
            cx314.Total = GetCounterFromList(743);
            Statistic.AddCounter(printerDevice, cx314);

            Counter cx315 = new Counter(CounterType.Print_Rectangle_Whole_Mono);
            cx315.Total = GetCounterFromList(744);
            Statistic.AddCounter(printerDevice, cx315);

            Counter cx316 = new Counter(CounterType.Print_Rectangle_Whole_Scan_A3);
            cx316.Total = GetCounterFromList(745);
            Statistic.AddCounter(printerDevice, cx316);

            Counter cx317 = new Counter(CounterType.Print_Rectangle_Whole_Scan_Color);
            cx317.Total = GetCounterFromList(746);
            Statistic.AddCounter(printerDevice, cx317);

            Counter cx318 = new Counter(CounterType.Print_Rectangle_Whole_Scan_Irregular);
            cx318.Total = GetCounterFromList(747);
            Statistic.AddCounter(printerDevice, cx318);

            Counter cx319 = new Counter(CounterType.Print_Rectangle_Whole_Scan_Irregular_Color);
            cx319.Total = GetCounterFromList(748);
            Statistic.AddCounter(printerDevice, cx319);

            Counter cx320 = new Counter(CounterType.Print_Rectangle_Whole_Scan_Irregular_Mono);
            cx320.Total = GetCounterFromList(749);
            Statistic.AddCounter(printerDevice, cx320);

            Counter cx321 = new Counter(CounterType.Print_Rectangle_Whole_Scan_Irregular_Other);
            cx321.Total = GetCounterFromList(750);
            Statistic.AddCounter(printerDevice, cx321);

            Counter cx322 = new Counter(CounterType.Print_Rectangle_Whole_Scan_Mono);
            cx322.Total = GetCounterFromList(751);
            Statistic.AddCounter(printerDevice, cx322);

            Counter cx323 = new Counter(CounterType.Print_Rectangle_Whole_Scan_Total);
            cx323.Total = GetCounterFromList(752);
            Statistic.AddCounter(printerDevice, cx323);

            Counter cx324 = new Counter(CounterType.Print_Rectangle_Whole_Total);
            cx324.Total = GetCounterFromList(753);
            Statistic.AddCounter(printerDevice, cx324);

            Counter cx325 = new Counter(CounterType.Print_Rectangle_Whole_Total_Color);
            cx325.Total = GetCounterFromList(754);
            Statistic.AddCounter(printerDevice, cx325);

            Counter cx326 = new Counter(CounterType.Print_Rectangle_Whole_Total_Color_A3);
            cx326.Total = GetCounterFromList(755);
            Statistic.AddCounter(printerDevice, cx326);

            Counter cx327 = new Counter(CounterType.Print_Rectangle_Whole_Total_Irregular_Color);
            cx327.Total = GetCounterFromList(756);
            Statistic.AddCounter(printerDevice, cx327);

            Counter cx328 = new Counter(CounterType.Print_Rectangle_Whole_Total_Irregular_Mono);
            cx328.Total = GetCounterFromList(757);
            Statistic.AddCounter(printerDevice, cx328);

            Counter cx329 = new Counter(CounterType.Print_Rectangle_Whole_Total_Mono);
            cx329.Total = GetCounterFromList(758);
            Statistic.AddCounter(printerDevice, cx329);

            Counter cx330 = new Counter(CounterType.Print_Rectangle_Whole_Total_Scan_A3);
            cx330.Total = GetCounterFromList(759);
            Statistic.AddCounter(printerDevice, cx330);

            Counter cx331 = new Counter(CounterType.Print_Rectangle_Whole_Total_Scan_Irregular);
            cx331.Total = GetCounterFromList(760);
            Statistic.AddCounter(printerDevice, cx331);

            Counter cx332 = new Counter(CounterType.Print_Rectangle_Whole_Total_Scan_Irregular_Color);
            cx332.Total = GetCounterFromList(761);
            Statistic.AddCounter(printerDevice, cx332);

            Counter cx333 = new Counter(CounterType.Print_Rectangle_Whole_Total_Scan_Irregular_Mono);
            cx333.Total = GetCounterFromList(762);
            Statistic.AddCounter(printerDevice, cx333);

            Counter cx334 = new Counter(CounterType.Print_Test_Whole_A3_Mono);
            // Print_Test takes 763 to 774 without a gap, directly after Print_Rectangle ends.
            // Unlike the two groups before it, it has no counter for plain A3.
            cx334.Total = GetCounterFromList(763);
            Statistic.AddCounter(printerDevice, cx334);

            Counter cx335 = new Counter(CounterType.Print_Test_Whole_A4_Mono);
            cx335.Total = GetCounterFromList(764);
            Statistic.AddCounter(printerDevice, cx335);

            Counter cx336 = new Counter(CounterType.Print_Test_Whole_A5n_Mono);
            cx336.Total = GetCounterFromList(765);
            Statistic.AddCounter(printerDevice, cx336);

            Counter cx337 = new Counter(CounterType.Print_Test_Whole_Color);
            cx337.Total = GetCounterFromList(766);
            Statistic.AddCounter(printerDevice, cx337);

            Counter cx338 = new Counter(CounterType.Print_Test_Whole_Irregular_Color);
            cx338.Total = GetCounterFromList(767);
            Statistic.AddCounter(printerDevice, cx338);

            Counter cx339 = new Counter(CounterType.Print_Test_Whole_Irregular_Mono);
            cx339.Total = GetCounterFromList(768);
            Statistic.AddCounter(printerDevice, cx339);

            Counter cx340 = new Counter(CounterType.Print_Test_Whole_Mono);
            cx340.Total = GetCounterFromList(769);
            Statistic.AddCounter(printerDevice, cx340);

            Counter cx341 = new Counter(CounterType.Print_Test_Whole_Total_Mono_A3);
            cx341.Total = GetCounterFromList(770);
            Statistic.AddCounter(printerDevice, cx341);

            Counter cx342 = new Counter(CounterType.Print_Test_Whole_Total_Mono_A4);
            cx342.Total = GetCounterFromList(771);
            Statistic.AddCounter(printerDevice, cx342);

            Counter cx343 = new Counter(CounterType.Print_Test_Whole_Total_Mono_A5n);
            cx343.Total = GetCounterFromList(772);
            Statistic.AddCounter(printerDevice, cx343);

            Counter cx344 = new Counter(CounterType.Print_Test_Whole_Total_Color);
            cx344.Total = GetCounterFromList(773);
            Statistic.AddCounter(printerDevice, cx344);

            Counter cx345 = new Counter(CounterType.Print_Test_Whole_Total_Irregular_Color);
            cx345.Total = GetCounterFromList(774);
            Statistic.AddCounter(printerDevice, cx345);

            Counter cx346 = new Counter(CounterType.Receive_Whole_A3);
            // Receive_Whole_A3 is the second reader of index 801. The Receive counters then run
            // from 801 to 806 before the first gap in this group.
            cx346.Total = GetCounterFromList(801);
            Statistic.AddCounter(printerDevice, cx346);

            Counter cx347 = new Counter(CounterType.Receive_Whole_A3_Equivalent);
            cx347.Total = GetCounterFromList(802);
            Statistic.AddCounter(printerDevice, cx347);

            Counter cx348 = new Counter(CounterType.Receive_Whole_A3_Irregular);
            cx348.Total = GetCounterFromList(803);
            Statistic.AddCounter(printerDevice, cx348);

            Counter cx349 = new Counter(CounterType.Receive_Whole_A3_Size);
            cx349.Total = GetCounterFromList(804);
            Statistic.AddCounter(printerDevice, cx349);

            Counter cx350 = new Counter(CounterType.Receive_Whole_Bw);
            cx350.Total = GetCounterFromList(805);
            Statistic.AddCounter(printerDevice, cx350);

            Counter cx351 = new Counter(CounterType.Receive_Whole_Color);
            cx351.Total = GetCounterFromList(806);
            Statistic.AddCounter(printerDevice, cx351);

            Counter cx352 = new Counter(CounterType.Receive_Whole_Effective);
            // Indexes 807 and 808 are skipped between Receive_Whole_Color at 806 and this counter
            // at 809.
            cx352.Total = GetCounterFromList(809);
            Statistic.AddCounter(printerDevice, cx352);

            Counter cx353 = new Counter(CounterType.Receive_Whole_Effective_A3);
            cx353.Total = GetCounterFromList(810);
            Statistic.AddCounter(printerDevice, cx353);

            Counter cx354 = new Counter(CounterType.Receive_Whole_Effective_Color);
            cx354.Total = GetCounterFromList(811);
            Statistic.AddCounter(printerDevice, cx354);

            Counter cx355 = new Counter(CounterType.Receive_Whole_Effective_Color_A3);
            cx355.Total = GetCounterFromList(812);
            Statistic.AddCounter(printerDevice, cx355);

            Counter cx356 = new Counter(CounterType.Receive_Whole_Effective_Duplex);
            // Indexes 813 and 814 are skipped between Receive_Whole_Effective_Color_A3 at 812 and
            // this counter at 815.
            cx356.Total = GetCounterFromList(815);
            Statistic.AddCounter(printerDevice, cx356);

            Counter cx357 = new Counter(CounterType.Receive_Whole_Effective_Mono);
            cx357.Total = GetCounterFromList(816);
            Statistic.AddCounter(printerDevice, cx357);

            Counter cx358 = new Counter(CounterType.Receive_Whole_Effective_Mono_A3);
            // Indexes 817 to 820 are skipped between Receive_Whole_Effective_Mono at 816 and this
            // counter at 821.
            cx358.Total = GetCounterFromList(821);
            Statistic.AddCounter(printerDevice, cx358);

            Counter cx359 = new Counter(CounterType.Receive_Whole_Irregular);
            cx359.Total = GetCounterFromList(822);
            Statistic.AddCounter(printerDevice, cx359);

            Counter cx360 = new Counter(CounterType.Receive_Whole_Irregular_Color);
            // Indexes 823 and 824 are skipped between Receive_Whole_Irregular at 822 and this
            // counter at 825.
            cx360.Total = GetCounterFromList(825);
            Statistic.AddCounter(printerDevice, cx360);

            Counter cx361 = new Counter(CounterType.Receive_Whole_Irregular_Mono);
            cx361.Total = GetCounterFromList(826);
            Statistic.AddCounter(printerDevice, cx361);

            // Receive indexes jump from 826 to 915.
            Counter cx362 = new Counter(CounterType.Receive_Whole_Mono);
            cx362.Total = GetCounterFromList(915);
            Statistic.AddCounter(printerDevice, cx362);

            Counter cx363 = new Counter(CounterType.Receive_Whole_Size);
            cx363.Total = GetCounterFromList(916);
            Statistic.AddCounter(printerDevice, cx363);

            Counter cx364 = new Counter(CounterType.Receive_Whole_Type);
            cx364.Total = GetCounterFromList(917);
            Statistic.AddCounter(printerDevice, cx364);

            Counter cx365 = new Counter(CounterType.Receive_Whole_Type_A3);
            cx365.Total = GetCounterFromList(918);
            Statistic.AddCounter(printerDevice, cx365);

            Counter cx366 = new Counter(CounterType.Total_Sendmode_Duplex);
            // Indexes 919 and 920 are skipped. The two Total_Sendmode counters take 921 and 922.
            cx366.Total = GetCounterFromList(921);
            Statistic.AddCounter(printerDevice, cx366);

            Counter cx367 = new Counter(CounterType.Total_Sendmode_VisualMode);
            cx367.Total = GetCounterFromList(922);
            Statistic.AddCounter(printerDevice, cx367);

            Counter cx368 = new Counter(CounterType.Transmission_Whole_A3);
            // Indexes 923 to 928 are skipped before the Transmission counters start at 929.
            cx368.Total = GetCounterFromList(929);
            Statistic.AddCounter(printerDevice, cx368);

            Counter cx369 = new Counter(CounterType.Transmission_Whole_A3_Equivalent);
            cx369.Total = GetCounterFromList(930);
            Statistic.AddCounter(printerDevice, cx369);

            Counter cx370 = new Counter(CounterType.Transmission_Whole_A3_Irregular);
            // Indexes 931 to 936 are skipped between Transmission_Whole_A3_Equivalent at 930 and
            // this counter at 937.
            cx370.Total = GetCounterFromList(937);
            Statistic.AddCounter(printerDevice, cx370);

            Counter cx371 = new Counter(CounterType.Transmission_Whole_A3_Size);
            cx371.Total = GetCounterFromList(938);
            Statistic.AddCounter(printerDevice, cx371);

            Counter cx372 = new Counter(CounterType.Transmission_Whole_Bw);
            cx372.Total = GetCounterFromList(939);
            Statistic.AddCounter(printerDevice, cx372);

            Counter cx373 = new Counter(CounterType.Transmission_Whole_Color);
            cx373.Total = GetCounterFromList(940);
            Statistic.AddCounter(printerDevice, cx373);

            Counter cx374 = new Counter(CounterType.Transmission_Whole_Effective);
            // Indexes 941 to 944 are skipped. The indexes 945 and 946 are the last ones written
            // out by hand, so any higher index can only come from the extra-counter loop below.
            cx374.Total = GetCounterFromList(945);
            Statistic.AddCounter(printerDevice, cx374);

            Counter cx375 = new Counter(CounterType.Transmission_Whole_Effective_A3);
            cx375.Total = GetCounterFromList(946);
            Statistic.AddCounter(printerDevice, cx375);

            // Extra counters are taken from the enum rather than written out one by one. To add
            // one, define an enum member named after its index and a matching CounterType; no new
            // code is needed here. An index the walk did not return reads as 0, like any other.
            foreach (var item in Enum.GetValues(typeof(OceDefaultEngineExtraCounters)))
            {
                // Every member of OceDefaultEngineExtraCounters must have a CounterType member
                // with the same name, ignoring case. Enum.Parse throws for any name that has no
                // match, and that aborts the rest of this loop.
                Counter c = new Counter((CounterType)Enum.Parse(typeof(CounterType), item.ToString(), true));
                // The enum name carries the table index. After lowering the name and removing
                // "c_", only digits may remain: "C_947" gives 947. Any other leftover text makes
                // Convert.ToInt32 throw a FormatException. Because Replace removes every "c_", not
                // just the first, the name must hold that text only once, as its prefix.
                int pos = Convert.ToInt32(item.ToString().ToLower().Replace("c_", ""));
                // pos is looked up like every literal index above. An enum member named C_0947
                // still reaches the key ending in .947, because the leading zero is lost when the
                // text becomes an int. The CounterType is parsed before pos is computed, so a name
                // with no matching CounterType throws before its index is ever checked.
                c.Total = GetCounterFromList(pos);
                // Each extra counter is added inside the loop, so if one member throws, the extra
                // counters added before it stay and the rest are dropped. Enum.GetValues lists the
                // members in order of their underlying values, not in the order they are declared.
                // If a member names a CounterType already added above, that type is passed to
                // AddCounter a second time, and the result depends on Statistic.AddCounter.
                Statistic.AddCounter(printerDevice, c);
            }

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Does a GETNEXT walk of this maker's counter table and returns a map from each full OID
        /// to its value as text. It reads the device from the printerDevice field, not from the parameter, so
        /// printerDevice must be set before this is called.
        /// </summary>
        private Dictionary<string, string> LoadOidList(PrinterDevice printerDevice)
        {
            // This local map becomes _counterList. Its keys are the OID text exactly as the SNMP
            // layer returns it through the ref argument. Its values are the ToString of each
            // reply.
            Dictionary<string, string> _resultList = new Dictionary<string, string>();

            // The walk starts from the column prefix written with a leading dot. The loop test and
            // both key forms in GetCounterFromList write the same prefix out again by hand, so
            // moving to another table means changing all of these strings together.
            string oidInfoReg = ".1.3.6.1.4.1.1552.21.4.1.3.1.4";
            // GetNextResponse updates oidInfoReg by ref to the OID the agent actually returned.
            // Each loop pass therefore moves one step further through the table, and the walk
            // starts at the first entry below this prefix, not at the prefix itself.
            object _snmpRes = SnmpHelper.GetNextResponse(ref oidInfoReg, this.printerDevice);

            // The walk stops once the returned OID leaves this subtree, which is the usual end of
            // an SNMP GETNEXT walk. The OID is matched without the leading dot, so the test holds
            // whether or not the agent's OIDs carry one.
            while (oidInfoReg.Contains("1.3.6.1.4.1.1552.21.4.1.3.1.4"))
            {
                // A null reply ends the walk early. Whatever was collected so far is kept, so an
                // unreachable device gives an empty or partial map rather than an exception from
                // this loop.
                if (_snmpRes == null)
                {
                    // Without this check, the Add below would call ToString on null and throw. The
                    // exception would leave this method, and the map built so far would be lost
                    // along with the engine.
                    break;
                }

                // If the same OID comes back twice, the first value is kept and the later one is
                // skipped. Otherwise Dictionary.Add would throw on the duplicate key.
                if (!_resultList.ContainsKey(oidInfoReg))
                {
                    // Values are stored as text and converted only when read. A malformed value
                    // therefore fails in GetCounterFromList, not during the walk.
                    _resultList.Add(oidInfoReg, _snmpRes.ToString());
                }

                // The next entry is fetched at the end of each pass, so the while test sees the
                // new OID before anything is stored. If this reply is null while the OID it left
                // is still inside the subtree, the null check at the top of the next pass ends the
                // walk. If the OID has left the subtree, the while test ends it first.
                _snmpRes = SnmpHelper.GetNextResponse(ref oidInfoReg, this.printerDevice);
            }

            // The map is returned even when the walk stopped early, so the caller cannot tell a
            // complete walk from a partial one. A partial walk shows up later only as counters
            // that read 0.
            return _resultList;

        }

        /// <summary>
        /// Returns the table entry whose last OID part is v, as an int. It returns 0 when the walk
        /// found nothing, or when v is not in the table. For example, v = 108 looks up
        /// 1.3.6.1.4.1.1552.21.4.1.3.1.4.108.
        /// </summary>
        private int GetCounterFromList(int v)
        {
            // This default survives only when the map is empty. Once the map holds anything, one
            // of the two TryGetValue calls writes its out argument, replacing "0" with the stored
            // text or with null. Keys must match exactly, so an entry stored as ...4.108.0 matches
            // neither form for v = 108 and reads as 0. Convert.ToInt32 accepts a leading sign and
            // surrounding spaces, so " 42" gives 42, but "42.0" or "12abc" throws.
            string result = "0";
            // An empty map, for instance after a walk that failed at once, skips both lookups and
            // keeps the default "0".
            if (_counterList.Count > 0)
            {
                // Keys are stored in whatever form the SNMP layer returned the OID. This tries the
                // form without the leading dot first and then the form with it, so the lookup
                // works with either.
                if (_counterList.ContainsKey("1.3.6.1.4.1.1552.21.4.1.3.1.4." + v.ToString()))
                {
                    // After the ContainsKey check this TryGetValue always succeeds, so result
                    // holds the stored text.
                    _counterList.TryGetValue("1.3.6.1.4.1.1552.21.4.1.3.1.4." + v.ToString(), out result);
                }
                else
                {
                    // If this key is also missing, TryGetValue sets result to null.
                    // Convert.ToInt32 turns a null string into 0, so an index the device does not
                    // report yields 0 and does not throw.
                    _counterList.TryGetValue(".1.3.6.1.4.1.1552.21.4.1.3.1.4." + v.ToString(), out result);

                }
            }
            // A value that is not a whole number, or that falls outside the Int32 range, throws
            // here. That exception leaves LoadCountersList before the remaining counters are
            // added.
            return Convert.ToInt32(result);
        }

        #endregion
    }
}

/*
 * Reads a device's page and usage meters over SNMP and records each one as a Counter in Statistic
 * for that device. The constructor walks two vendor counter tables with repeated bulk requests and
 * keeps each one as a map from OID text to raw value text. LoadCountersList then turns meter
 * numbers into values through GetCounterFromList, which reads the primary map first and falls back
 * to the secondary map when the primary has no value or holds "0". Only the overall total is
 * fetched live, with a single GET, when LoadCountersList runs. The constructor must finish before
 * LoadCountersList is called, because it sets printerDevice and both maps. Repeated calls reread
 * the same cached maps, while the total is requested again each time.
 */
using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Enums;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines
{
    /// <summary>
    /// Counter engine that reads meters by number from two vendor SNMP counter tables. Both tables
    /// are walked once in the constructor, and every later read comes from those cached
    /// dictionaries, so values are a snapshot taken at construction time.
    /// </summary>
    public class CanonDefaultEngine : CanonStatistics
    {
        /// <summary>
        /// Keys are full OIDs ending in the meter number, with or without a leading dot, and values
        /// are the raw strings returned by the bulk walk.
        /// </summary>
        private Dictionary<string, string> _primaryCounterList;
        /// <summary>
        /// This is the fallback table, consulted only when the primary table has no value or holds
        /// "0" for a meter.
        /// </summary>
        private Dictionary<string, string> _secundaryCounterList;

        /// <summary>
        /// Construction does all of this engine's table reads, so creating an instance blocks for
        /// every bulk round trip that both walks need. An exception from SnmpHelper leaves the
        /// constructor, and so does an InvalidCastException when a reply is not a
        /// Dictionary&lt;string, string&gt;. In either case no instance is produced and the debug
        /// line below is not written. No base constructor is named, so the base class's
        /// parameterless constructor runs before this body, and therefore before printerDevice is
        /// assigned here.
        /// </summary>
        public CanonDefaultEngine(PrinterDevice printerDevice)
        {

            // This assignment must come before the two LoadOidList calls, because LoadOidList
            // sends its requests through printerDevice rather than through its own parameter.
            this.printerDevice = printerDevice;
            // The primary table is walked first. GetCounterFromList skips the secondary table
            // entirely when this result is empty, so an empty primary walk makes every meter read
            // 0.
            _primaryCounterList = LoadOidList(this.printerDevice, "1.3.6.1.4.1.1602.1.11.1.4.1.4");
            // The secondary walk runs even when the primary walk came back empty, although
            // GetCounterFromList never reads the secondary map in that case. The two maps are told
            // apart only by the hard-coded key prefixes in GetCounterFromList, so each field must
            // be loaded from the subtree whose prefix that method looks up. Swapping the OID
            // strings here without changing those prefixes would make every lookup miss in both
            // maps, and every meter would read 0.
            _secundaryCounterList = LoadOidList(this.printerDevice, "1.3.6.1.4.1.1602.1.11.1.3.1.4");
            // This line is reached only after both walks have returned without throwing, so its
            // presence in the debug log shows that construction got past the SNMP reads. Model and
            // IpAddressResolved are joined with string concatenation, so a null in either becomes
            // empty text rather than an exception.
            AgentSDK.Log.Debug("Engine: Canon 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        /// <summary>
        /// Walks one OID subtree with repeated bulk requests of up to 30 entries each and returns
        /// every entry it sees. The first request starts at the subtree root with a leading dot
        /// added. Each later request starts at the last key of the previous batch.
        /// </summary>
        private Dictionary<string, string> LoadOidList(PrinterDevice printerDevice, string oid)
        {
            // A leading dot is prepended only for the request itself. The substring test in the
            // loop uses the undotted oid, so it matches keys in either form.
            var oidName = "." + oid;

            // Non-repeaters 0 and max-repetitions 30 mean each round trip returns at most 30
            // successive entries.
            var resp = (Dictionary<string, string>)SnmpHelper.GetBulkResponse(new string[] { oidName }, 0, 30, this.printerDevice);
            // When the first request returns nothing, the empty dictionary is returned as is and
            // no further requests are made.
            if (resp.Count > 0)
            { 
                // The walk resumes after the last entry received. This relies on the helper
                // returning entries in walk order, so that Last() is the furthest OID reached.
                oidName = resp.Last().Key;
                // The walk stops once the last key received no longer contains the subtree prefix,
                // meaning the agent has moved past the table. The test is a substring match, not a
                // prefix match, so keys with or without a leading dot both count as inside.
                // Entries from beyond the table that arrive in the final batch are still added to
                // the result.
                while (oidName.Contains(oid) && resp.Any())
                {
                    // SNMP GETBULK returns the successors of the OID it is given, so each pass
                    // asks for up to 30 entries after the furthest key reached. For example, if
                    // the first batch ends at key ...4.1.4.130, this request starts after .130.
                    // Because resp only grows, the Any() part of the while condition stays true
                    // once the loop is entered. The loop therefore ends through the prefix test or
                    // through the empty-batch break.
                    var nextBatch = (Dictionary<string, string>)SnmpHelper.GetBulkResponse(new string[] { oidName }, 0, 30, this.printerDevice);
                    // The prefix test is a plain substring search. A key under a sibling column
                    // whose number starts with the same digits, such as ...1.4.1.40 or
                    // ...1.4.1.41, also contains the prefix text, so the walk continues through
                    // those entries as if they were inside the table.
                    foreach (var item in nextBatch)
                    {
                        // Consecutive batches can overlap at their boundary, so keys already
                        // collected are skipped. Without this check, Dictionary.Add would throw on
                        // a duplicate key.
                        if(!resp.ContainsKey(item.Key))
                        {
                            // Keys go into the dictionary returned by the first request, so the
                            // caller gets one merged map. When a key arrives twice, the value from
                            // the earlier batch is kept and the later one is dropped.
                            resp.Add(item.Key, item.Value);
                        }
                    }
                    // This check keeps nextBatch.Last() below from running on an empty batch,
                    // where it would throw InvalidOperationException. An empty batch ends the walk
                    // even when the last key reached still lies inside the subtree, and everything
                    // gathered so far is returned.
                    if (nextBatch.Count == 0)
                    {
                        // Leaving through break skips the update of oidName. The merged map
                        // already holds every entry received, so the method returns it at once.
                        break;
                    }
                    // The next request starts from the last key of this batch, not of the merged
                    // dictionary.
                    oidName = nextBatch.Last().Key;
                }
            }
            // With no repeated keys at batch boundaries, a 75-entry table followed by more OIDs
            // takes three requests: 30 entries inside, 30 inside, then 15 inside plus 15 from
            // beyond, after which the last key fails the prefix test. The extra entries from
            // beyond the table stay in the map but are never looked up. GetCounterFromList asks
            // each map only for exact keys of the form prefix plus dot plus meter number under
            // that map's own prefix.
            return resp;
        }

        /// <summary>
        /// Builds every counter for this device and adds each one to Statistic. Each counter takes
        /// the value of a single meter number from GetCounterFromList. A meter that is absent from
        /// both tables is recorded as 0 rather than skipped, so every counter type listed here is
        /// always added.
        /// </summary>
        public override void LoadCountersList()
        {
            //Total print count
            var totalCounter = new Counter(CounterType.TOTAL_IMPRESSOES_REALIZADAS);
            // The overall total is the only value read with a direct GET on OidGeneral instead of
            // from the cached tables.
            totalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // The total is requested live here, while every other value comes from the maps filled
            // in the constructor, so the total can be ahead of the cached meters if the device
            // printed in between. From here on each counter is added as soon as it is read. If a
            // later read throws, the counters already added stay in Statistic and the rest of the
            // method does not run.
            Statistic.AddCounter(printerDevice, totalCounter);

            //Accounting
            var accountingCounter = new Counter(CounterType.SUPPLYCOUNTER);
            // Meter 101 is also used for SCOPIATOTAL further down, so both counters always carry
            // the same value.
            accountingCounter.Total = GetCounterFromList(101);
            // Total, Mono and Color each come from their own meters, so Total is not computed from
            // the parts and need not equal Mono plus Color. With 101 = 9000, 108 = 6000, 122 =
            // 2000 and 123 = 500, the counter holds Total 9000, Mono 6000 and Color 2500.
            accountingCounter.Mono = GetCounterFromList(108);
            // Color is the sum of meters 122 and 123. For example, 122 = 4000 and 123 = 1500 give
            // Color = 5500. The same two meters are also stored on their own as
            // SDIGITALIZARD1_A3_COR and SDIGITALIZARD2_A4_COR.
            accountingCounter.Color = GetCounterFromList(122);
            // The sum is done in int arithmetic and is unchecked by default, so a total above
            // int.MaxValue wraps around instead of throwing.
            accountingCounter.Color += GetCounterFromList(123);
            // This counter and the services counter below are the only ones in the method that set
            // Mono and Color as well as Total. Every other counter sets Total alone.
            Statistic.AddCounter(printerDevice, accountingCounter);

            //Serviços
            var printCounter = new Counter(CounterType.COPIAANODIGITALIZADAS);
            // Meter 103 is read again for SCOPIAP_COLOR further down, so this Total and that
            // counter always carry the same value.
            printCounter.Total = GetCounterFromList(103);
            printCounter.Mono = GetCounterFromList(112);
            // Meter 122 is shared with the accounting Color value above. Here it is used alone,
            // without meter 123.
            printCounter.Color = GetCounterFromList(122);
            // Nothing checks that Total equals Mono plus Color, and the values are stored exactly
            // as read. With 103 = 5000, 112 = 3000 and 122 = 1200, the counter holds those three
            // numbers even though the parts add up to 4200.
            Statistic.AddCounter(printerDevice, printCounter);

            //Scanner - todal count
            var scannerCounter = new Counter(CounterType.SCANNER);
            // A missing meter reads as 0, exactly like a real zero. A device whose tables hold no
            // meter 114 therefore still gets a SCANNER counter, with Total 0.
            scannerCounter.Total = GetCounterFromList(114);
            Statistic.AddCounter(printerDevice, scannerCounter);

            //fax
            var faxCounter = new Counter(CounterType.IMPRESSAOFAX);
            // Meter 501 also feeds S_COPY_PRINTED_PAGE_SIZE_A4 further down, so the fax total and
            // that counter always match.
            faxCounter.Total = GetCounterFromList(501);
            // Like every cached read, a fax meter stored as "0" in the primary map is looked up
            // again in the secondary map, so the value added here can come from either table.
            Statistic.AddCounter(printerDevice, faxCounter);

            //Digital send
            var digitalSend = new Counter(CounterType.ENVIOSDIGITAIS);
            // Meter 801 also feeds S_FAX_FORMAT_1 further down, so both counters always hold the
            // same value.
            digitalSend.Total = GetCounterFromList(801);
            // From SCOPIATOTAL onward the method reads meters mostly in rising order, one counter
            // type per meter number. The numbering has gaps, and a few numbers are read a second
            // time.
            Statistic.AddCounter(printerDevice, digitalSend);

            //Service Copy
            var sCopyTotal = new Counter(CounterType.SCOPIATOTAL);
            sCopyTotal.Total = GetCounterFromList(101);
            Statistic.AddCounter(printerDevice, sCopyTotal);

            var sCopyTotalMono = new Counter(CounterType.SCOPIAP_PB);
            // SCOPIAP_PB reads meter 102 and SCOPIAP_COLOR reads meter 103. The copy total above,
            // at 101, is read separately and is not summed from these two.
            sCopyTotalMono.Total = GetCounterFromList(102);
            Statistic.AddCounter(printerDevice, sCopyTotalMono);

            var sCopyTotalColor = new Counter(CounterType.SCOPIAP_COLOR);
            sCopyTotalColor.Total = GetCounterFromList(103);
            Statistic.AddCounter(printerDevice, sCopyTotalColor);

            var sCopyD1SizeA4Mono = new Counter(CounterType.SCOPIAD1_A4_B);
            // Meters 104 to 106 feed D1 A4, D1 A3 and D2 A4. D2 A3 takes 108, so meter 107 is not
            // read by this explicit list.
            sCopyD1SizeA4Mono.Total = GetCounterFromList(104);
            Statistic.AddCounter(printerDevice, sCopyD1SizeA4Mono);

            var sCopyD1SizeA3Mono = new Counter(CounterType.SCOPIAD1_A3_B);
            sCopyD1SizeA3Mono.Total = GetCounterFromList(105);
            Statistic.AddCounter(printerDevice, sCopyD1SizeA3Mono);

            var sCopyD2SizeA4Mono = new Counter(CounterType.SCOPIAD2_A4_B);
            sCopyD2SizeA4Mono.Total = GetCounterFromList(106);
            Statistic.AddCounter(printerDevice, sCopyD2SizeA4Mono);

            var sCopyD2SizeA3Mono = new Counter(CounterType.SCOPIAD2_A3_B);
            // Meter 108 already feeds the accounting Mono value, so these two counters always
            // match.
            sCopyD2SizeA3Mono.Total = GetCounterFromList(108);
            Statistic.AddCounter(printerDevice, sCopyD2SizeA3Mono);

            var sPrintPSizeA4Mono = new Counter(CounterType.SIMPRESSAOP_A4_B);
            // Meters 109 to 113 feed the five SIMPRESSAOP counters in the order they appear: P A4
            // at 109, P1 A4 at 110, P1 A3 at 111, P2 A4 at 112 and P2 A3 at 113.
            sPrintPSizeA4Mono.Total = GetCounterFromList(109);
            Statistic.AddCounter(printerDevice, sPrintPSizeA4Mono);

            var sPrintP1SizeA4Mono = new Counter(CounterType.SIMPRESSAOP1_A4_B);
            sPrintP1SizeA4Mono.Total = GetCounterFromList(110);
            Statistic.AddCounter(printerDevice, sPrintP1SizeA4Mono);

            var sPrintP1SizeA3Mono = new Counter(CounterType.SIMPRESSAOP1_A3_B);
            sPrintP1SizeA3Mono.Total = GetCounterFromList(111);
            Statistic.AddCounter(printerDevice, sPrintP1SizeA3Mono);

            var sPrintP2SizeA4Mono = new Counter(CounterType.SIMPRESSAOP2_A4_B);
            // Meter 112 already feeds the Mono value of the services counter, so these two
            // counters always match.
            sPrintP2SizeA4Mono.Total = GetCounterFromList(112);
            Statistic.AddCounter(printerDevice, sPrintP2SizeA4Mono);

            var sPrintP2SizeA3Mono = new Counter(CounterType.SIMPRESSAOP2_A3_B);
            sPrintP2SizeA3Mono.Total = GetCounterFromList(113);
            Statistic.AddCounter(printerDevice, sPrintP2SizeA3Mono);

            var sScanTotal = new Counter(CounterType.S_SCAN_TOTAL);
            // Meter 114 also feeds the SCANNER total above.
            sScanTotal.Total = GetCounterFromList(114);
            Statistic.AddCounter(printerDevice, sScanTotal);

            var sScanTotalMono = new Counter(CounterType.S_SCAN_PB);
            // S_SCAN_PB at 115 and S_SCAN_COLOR at 116 are read separately. S_SCAN_TOTAL at 114 is
            // not derived from them, so 114 need not equal 115 plus 116.
            sScanTotalMono.Total = GetCounterFromList(115);
            Statistic.AddCounter(printerDevice, sScanTotalMono);

            var sScanTotalColor = new Counter(CounterType.S_SCAN_COLOR);
            sScanTotalColor.Total = GetCounterFromList(116);
            Statistic.AddCounter(printerDevice, sScanTotalColor);

            var sScanD1SizeA4Mono = new Counter(CounterType.SDIGITALIZARD1_A4_B);
            // Meters 117 to 124 fill the eight SDIGITALIZAR counters. The mono ones come first, in
            // the order D1 A4, D1 A3, D2 A4, D2 A3, at 117 to 120, and the color ones follow in
            // the same order at 121 to 124.
            sScanD1SizeA4Mono.Total = GetCounterFromList(117);
            Statistic.AddCounter(printerDevice, sScanD1SizeA4Mono);

            var sScanD1SizeA3Mono = new Counter(CounterType.SDIGITALIZARD1_A3_B);
            sScanD1SizeA3Mono.Total = GetCounterFromList(118);
            Statistic.AddCounter(printerDevice, sScanD1SizeA3Mono);

            var sScanD2SizeA4Mono = new Counter(CounterType.SDIGITALIZARD2_A4_B);
            sScanD2SizeA4Mono.Total = GetCounterFromList(119);
            Statistic.AddCounter(printerDevice, sScanD2SizeA4Mono);

            var sScanD2SizeA3Mono = new Counter(CounterType.SDIGITALIZARD2_A3_B);
            sScanD2SizeA3Mono.Total = GetCounterFromList(120);
            Statistic.AddCounter(printerDevice, sScanD2SizeA3Mono);

            var sScanD1SizeA4Color = new Counter(CounterType.SDIGITALIZARD1_A4_COR);
            sScanD1SizeA4Color.Total = GetCounterFromList(121);
            Statistic.AddCounter(printerDevice, sScanD1SizeA4Color);

            var sScanD1SizeA3Color = new Counter(CounterType.SDIGITALIZARD1_A3_COR);
            sScanD1SizeA3Color.Total = GetCounterFromList(122);
            Statistic.AddCounter(printerDevice, sScanD1SizeA3Color);

            var sScanD2SizeA4Color = new Counter(CounterType.SDIGITALIZARD2_A4_COR);
            sScanD2SizeA4Color.Total = GetCounterFromList(123);
            Statistic.AddCounter(printerDevice, sScanD2SizeA4Color);

            var sScanD2SizeA3Color = new Counter(CounterType.SDIGITALIZARD2_A3_COR);
            // Meters 121 and 124 are read only for their own counters. Of the four color scan
            // meters, just 122 and 123 also feed the accounting Color.
            sScanD2SizeA3Color.Total = GetCounterFromList(124);
            Statistic.AddCounter(printerDevice, sScanD2SizeA3Color);

            var sImgTransNet = new Counter(CounterType.SIMPRESSAOIMAGEMTRANSREDE);
            // Meters 125 to 141 then run without gaps, each read once. They cover the
            // network-transfer image counters, the scanned-image counters, the two
            // last-calibration counters and SCOPIABAND.
            sImgTransNet.Total = GetCounterFromList(125);
            Statistic.AddCounter(printerDevice, sImgTransNet);

            var sImgColorTransNet = new Counter(CounterType.SIMPRESSAOIMAGEMTRANSREDECOR);
            sImgColorTransNet.Total = GetCounterFromList(126);
            Statistic.AddCounter(printerDevice, sImgColorTransNet);

            var sImgMonoTransNet = new Counter(CounterType.SIMPRESSAOIMAGEMTRANSREDEPB);
            sImgMonoTransNet.Total = GetCounterFromList(127);
            Statistic.AddCounter(printerDevice, sImgMonoTransNet);

            var sImgScanTransNet = new Counter(CounterType.IMAGENSDIGITALIZAD);
            sImgScanTransNet.Total = GetCounterFromList(128);
            Statistic.AddCounter(printerDevice, sImgScanTransNet);

            var sImgScanTransNetColor = new Counter(CounterType.IMAGENSDIGITALIZADCOR);
            sImgScanTransNetColor.Total = GetCounterFromList(129);
            Statistic.AddCounter(printerDevice, sImgScanTransNetColor);

            var sImgScanTransNetMono = new Counter(CounterType.IMAGENSDIGITALIZADPB);
            sImgScanTransNetMono.Total = GetCounterFromList(130);
            Statistic.AddCounter(printerDevice, sImgScanTransNetMono);

            var sImgScanTransNetA4 = new Counter(CounterType.IMAGENSDIGITAL_A4);
            // The scanned-image size counters take 131 to 137 in the order A4, A3, A3L, A2, A1, A0
            // and IMAGENSDIGITAL_OUTROS. The A3 total at 138 is read as its own meter rather than
            // summed from them.
            sImgScanTransNetA4.Total = GetCounterFromList(131);
            Statistic.AddCounter(printerDevice, sImgScanTransNetA4);

            var sImgScanTransNetA3 = new Counter(CounterType.IMAGENSDIGITAL_A3);
            sImgScanTransNetA3.Total = GetCounterFromList(132);
            Statistic.AddCounter(printerDevice, sImgScanTransNetA3);

            var sImgScanTransNetA3l = new Counter(CounterType.IMAGENSDIGITLA3L);
            sImgScanTransNetA3l.Total = GetCounterFromList(133);
            Statistic.AddCounter(printerDevice, sImgScanTransNetA3l);

            var sImgScanTransNetA2 = new Counter(CounterType.IMAGENSDIGITAL_A2);
            sImgScanTransNetA2.Total = GetCounterFromList(134);
            Statistic.AddCounter(printerDevice, sImgScanTransNetA2);

            var sImgScanTransNetA1 = new Counter(CounterType.IMAGENSDIGITAL_A1);
            sImgScanTransNetA1.Total = GetCounterFromList(135);
            Statistic.AddCounter(printerDevice, sImgScanTransNetA1);

            var sImgScanTransNetA0 = new Counter(CounterType.IMAGENSDIGITAL_A0);
            sImgScanTransNetA0.Total = GetCounterFromList(136);
            Statistic.AddCounter(printerDevice, sImgScanTransNetA0);

            var sImgScanTransNetOther = new Counter(CounterType.IMAGENSDIGITAL_OUTROS);
            sImgScanTransNetOther.Total = GetCounterFromList(137);
            Statistic.AddCounter(printerDevice, sImgScanTransNetOther);

            var sImgScanTransNetA3Total = new Counter(CounterType.TOTALA3IMAGENSDIGITALIZADAS);
            sImgScanTransNetA3Total.Total = GetCounterFromList(138);
            Statistic.AddCounter(printerDevice, sImgScanTransNetA3Total);

            var sLastCalPageNum = new Counter(CounterType.S_LAST_CAL_PAGE_NUM);
            sLastCalPageNum.Total = GetCounterFromList(139);
            Statistic.AddCounter(printerDevice, sLastCalPageNum);

            var sLastCalPageNum1 = new Counter(CounterType.S_LAST_CAL_PAGE_NUM1);
            sLastCalPageNum1.Total = GetCounterFromList(140);
            Statistic.AddCounter(printerDevice, sLastCalPageNum1);

            var sCopyAutoTray = new Counter(CounterType.SCOPIABAND);
            sCopyAutoTray.Total = GetCounterFromList(141);
            Statistic.AddCounter(printerDevice, sCopyAutoTray);

            var sTotalMonoTray = new Counter(CounterType.E_TOTAL_TRAY_MONO);
            // This tray total reads meter 142.
            sTotalMonoTray.Total = GetCounterFromList(142);
            Statistic.AddCounter(printerDevice, sTotalMonoTray);

            var sMonoTrayMulti = new Counter(CounterType.E_MONO_TRAY_MULTI);
            // E_MONO_TRAY_MULTI reads 143 and trays 1 to 15 read 144 to 158, so tray n reads meter
            // 143 plus n. Tray 7, for example, reads 150.
            sMonoTrayMulti.Total = GetCounterFromList(143);
            Statistic.AddCounter(printerDevice, sMonoTrayMulti);

            var sMonoTray1 = new Counter(CounterType.E_MONO_TRAY1);
            sMonoTray1.Total = GetCounterFromList(144);
            Statistic.AddCounter(printerDevice, sMonoTray1);

            var sMonoTray2 = new Counter(CounterType.E_MONO_TRAY2);
            sMonoTray2.Total = GetCounterFromList(145);
            Statistic.AddCounter(printerDevice, sMonoTray2);

            var sMonoTray3 = new Counter(CounterType.E_MONO_TRAY3);
            sMonoTray3.Total = GetCounterFromList(146);
            Statistic.AddCounter(printerDevice, sMonoTray3);

            var sMonoTray4 = new Counter(CounterType.E_MONO_TRAY4);
            sMonoTray4.Total = GetCounterFromList(147);
            Statistic.AddCounter(printerDevice, sMonoTray4);

            var sMonoTray5 = new Counter(CounterType.E_MONO_TRAY5);
            sMonoTray5.Total = GetCounterFromList(148);
            Statistic.AddCounter(printerDevice, sMonoTray5);

            var sMonoTray6 = new Counter(CounterType.E_MONO_TRAY6);
            sMonoTray6.Total = GetCounterFromList(149);
            Statistic.AddCounter(printerDevice, sMonoTray6);

            var sMonoTray7 = new Counter(CounterType.E_MONO_TRAY7);
            sMonoTray7.Total = GetCounterFromList(150);
            Statistic.AddCounter(printerDevice, sMonoTray7);

            var sMonoTray8 = new Counter(CounterType.E_MONO_TRAY8);
            sMonoTray8.Total = GetCounterFromList(151);
            Statistic.AddCounter(printerDevice, sMonoTray8);

            var sMonoTray9 = new Counter(CounterType.E_MONO_TRAY9);
            sMonoTray9.Total = GetCounterFromList(152);
            Statistic.AddCounter(printerDevice, sMonoTray9);

            var sMonoTray10 = new Counter(CounterType.E_MONO_TRAY10);
            sMonoTray10.Total = GetCounterFromList(153);
            Statistic.AddCounter(printerDevice, sMonoTray10);

            var sMonoTray11 = new Counter(CounterType.E_MONO_TRAY11);
            sMonoTray11.Total = GetCounterFromList(154);
            Statistic.AddCounter(printerDevice, sMonoTray11);

            var sMonoTray12 = new Counter(CounterType.E_MONO_TRAY12);
            sMonoTray12.Total = GetCounterFromList(155);
            Statistic.AddCounter(printerDevice, sMonoTray12);

            var sMonoTray13 = new Counter(CounterType.E_MONO_TRAY13);
            sMonoTray13.Total = GetCounterFromList(156);
            Statistic.AddCounter(printerDevice, sMonoTray13);

            var sMonoTray14 = new Counter(CounterType.E_MONO_TRAY14);
            sMonoTray14.Total = GetCounterFromList(157);
            Statistic.AddCounter(printerDevice, sMonoTray14);

            var sMonoTray15 = new Counter(CounterType.E_MONO_TRAY15);
            sMonoTray15.Total = GetCounterFromList(158);
            Statistic.AddCounter(printerDevice, sMonoTray15);

            var sMonoBypassTray = new Counter(CounterType.E_TOTAL_BYPASSTRAY_MONO);
            // The mono bypass group repeats the same pattern: the total at 159, then bypass tray n
            // at 159 plus n, up to tray 5 at 164.
            sMonoBypassTray.Total = GetCounterFromList(159);
            Statistic.AddCounter(printerDevice, sMonoBypassTray);

            var sMonoBypassTray1 = new Counter(CounterType.E_MONO_BYP_TRAY1);
            sMonoBypassTray1.Total = GetCounterFromList(160);
            Statistic.AddCounter(printerDevice, sMonoBypassTray1);

            var sMonoBypassTray2 = new Counter(CounterType.E_MONO_BYP_TRAY2);
            sMonoBypassTray2.Total = GetCounterFromList(161);
            Statistic.AddCounter(printerDevice, sMonoBypassTray2);

            var sMonoBypassTray3 = new Counter(CounterType.E_MONO_BYP_TRAY3);
            sMonoBypassTray3.Total = GetCounterFromList(162);
            Statistic.AddCounter(printerDevice, sMonoBypassTray3);

            var sMonoBypassTray4 = new Counter(CounterType.E_MONO_BYP_TRAY4);
            sMonoBypassTray4.Total = GetCounterFromList(163);
            Statistic.AddCounter(printerDevice, sMonoBypassTray4);

            var sMonoBypassTray5 = new Counter(CounterType.E_MONO_BYP_TRAY5);
            sMonoBypassTray5.Total = GetCounterFromList(164);
            Statistic.AddCounter(printerDevice, sMonoBypassTray5);

            var sMonoDeck1 = new Counter(CounterType.E_TOTAL_DECK1_MONO);
            // Deck 1 mono uses 165 for its total and 165 plus n for tray n, ending with tray 4 at
            // 169. Deck 2 continues from 170, with trays 1 to 3 at 171 to 173.
            sMonoDeck1.Total = GetCounterFromList(165);
            Statistic.AddCounter(printerDevice, sMonoDeck1);

            var sMonoDeck1Tray1 = new Counter(CounterType.E_MONO_DECK1_TRAY1);
            sMonoDeck1Tray1.Total = GetCounterFromList(166);
            Statistic.AddCounter(printerDevice, sMonoDeck1Tray1);

            var sMonoDeck1Tray2 = new Counter(CounterType.E_MONO_DECK1_TRAY2);
            sMonoDeck1Tray2.Total = GetCounterFromList(167);
            Statistic.AddCounter(printerDevice, sMonoDeck1Tray2);

            var sMonoDeck1Tray3 = new Counter(CounterType.E_MONO_DECK1_TRAY3);
            sMonoDeck1Tray3.Total = GetCounterFromList(168);
            Statistic.AddCounter(printerDevice, sMonoDeck1Tray3);

            var sMonoDeck1Tray4 = new Counter(CounterType.E_MONO_DECK1_TRAY4);
            sMonoDeck1Tray4.Total = GetCounterFromList(169);
            Statistic.AddCounter(printerDevice, sMonoDeck1Tray4);

            var sMonoDeck2 = new Counter(CounterType.E_TOTAL_DECK2_MONO);
            sMonoDeck2.Total = GetCounterFromList(170);
            Statistic.AddCounter(printerDevice, sMonoDeck2);

            var sMonoDeck2Tray1 = new Counter(CounterType.E_MONO_DECK2_TRAY1);
            sMonoDeck2Tray1.Total = GetCounterFromList(171);
            Statistic.AddCounter(printerDevice, sMonoDeck2Tray1);

            var sMonoDeck2Tray2 = new Counter(CounterType.E_MONO_DECK2_TRAY2);
            sMonoDeck2Tray2.Total = GetCounterFromList(172);
            Statistic.AddCounter(printerDevice, sMonoDeck2Tray2);

            var sMonoDeck2Tray3 = new Counter(CounterType.E_MONO_DECK2_TRAY3);
            sMonoDeck2Tray3.Total = GetCounterFromList(173);
            Statistic.AddCounter(printerDevice, sMonoDeck2Tray3);

            // Meter numbers jump from 173 to 181 here. Meters 174 to 180 are never read by this
            // explicit list.
            var sMonoDeck4Tray1 = new Counter(CounterType.E_MONO_DECK4_TRAY1);
            sMonoDeck4Tray1.Total = GetCounterFromList(181);
            Statistic.AddCounter(printerDevice, sMonoDeck4Tray1);

            var sMonoDeck4Tray2 = new Counter(CounterType.E_MONO_DECK4_TRAY2);
            // Deck 4 trays follow the same shape, with tray n reading 180 plus n. No deck 4 total
            // is read in this list.
            sMonoDeck4Tray2.Total = GetCounterFromList(182);
            Statistic.AddCounter(printerDevice, sMonoDeck4Tray2);

            var sMonoDeck4Tray3 = new Counter(CounterType.E_MONO_DECK4_TRAY3);
            sMonoDeck4Tray3.Total = GetCounterFromList(183);
            Statistic.AddCounter(printerDevice, sMonoDeck4Tray3);

            var sMonoDeck4Tray4 = new Counter(CounterType.E_MONO_DECK4_TRAY4);
            sMonoDeck4Tray4.Total = GetCounterFromList(184);
            Statistic.AddCounter(printerDevice, sMonoDeck4Tray4);

            var sColorTray15 = new Counter(CounterType.E_COLOR_TRAY15);
            // Meters 185 to 200 are not read by this explicit list. The color block starts at 201
            // with E_COLOR_TRAY15, the only color tray counter here outside the bypass and deck
            // groups.
            sColorTray15.Total = GetCounterFromList(201);
            Statistic.AddCounter(printerDevice, sColorTray15);

            var sColorBypassTray = new Counter(CounterType.E_TOTAL_BYPASS_TRAY_COLOR);
            // The color bypass total reads 202 and bypass tray n reads 202 plus n, so tray 4 reads
            // 206 and tray 5 reads 207.
            sColorBypassTray.Total = GetCounterFromList(202);
            Statistic.AddCounter(printerDevice, sColorBypassTray);

            var sColorBypass1 = new Counter(CounterType.E_COLOR_BYP_TRAY1);
            sColorBypass1.Total = GetCounterFromList(203);
            Statistic.AddCounter(printerDevice, sColorBypass1);

            var sColorBypass2 = new Counter(CounterType.E_COLOR_BYP_TRAY2);
            sColorBypass2.Total = GetCounterFromList(204);
            Statistic.AddCounter(printerDevice, sColorBypass2);

            // Meter 205 sits between bypass trays 2 and 4 and is not read by this explicit list.
            var sColorBypass4 = new Counter(CounterType.E_COLOR_BYP_TRAY4);
            sColorBypass4.Total = GetCounterFromList(206);
            Statistic.AddCounter(printerDevice, sColorBypass4);

            var sColorBypass5 = new Counter(CounterType.E_COLOR_BYP_TRAY5);
            sColorBypass5.Total = GetCounterFromList(207);
            Statistic.AddCounter(printerDevice, sColorBypass5);

            var sColorDeck1 = new Counter(CounterType.E_TOTAL_DECK1_COLOR);
            // Color deck 1 uses 208 for its total and 208 plus n for tray n, up to tray 4 at 212.
            sColorDeck1.Total = GetCounterFromList(208);
            Statistic.AddCounter(printerDevice, sColorDeck1);

            var sColorDecky1Tray1 = new Counter(CounterType.E_COLOR_DECK1_TRAY1);
            sColorDecky1Tray1.Total = GetCounterFromList(209);
            Statistic.AddCounter(printerDevice, sColorDecky1Tray1);

            var sColorDecky1Tray2 = new Counter(CounterType.E_COLOR_DECK1_TRAY2);
            sColorDecky1Tray2.Total = GetCounterFromList(210);
            Statistic.AddCounter(printerDevice, sColorDecky1Tray2);

            var sColorDecky1Tray3 = new Counter(CounterType.E_COLOR_DECK1_TRAY3);
            sColorDecky1Tray3.Total = GetCounterFromList(211);
            Statistic.AddCounter(printerDevice, sColorDecky1Tray3);

            var sColorDecky1Tray4 = new Counter(CounterType.E_COLOR_DECK1_TRAY4);
            sColorDecky1Tray4.Total = GetCounterFromList(212);
            Statistic.AddCounter(printerDevice, sColorDecky1Tray4);

            var sCounter217 = new Counter(CounterType.E_COUNTER_217);
            // From here on every E_COUNTER_ type reads the meter number in its own name, so
            // E_COUNTER_n reads meter n. Meters 213 to 216 and 218 are not read by this explicit
            // list.
            sCounter217.Total = GetCounterFromList(217);
            Statistic.AddCounter(printerDevice, sCounter217);

            var sCounter219 = new Counter(CounterType.E_COUNTER_219);
            sCounter219.Total = GetCounterFromList(219);
            Statistic.AddCounter(printerDevice, sCounter219);

            var sCounter220 = new Counter(CounterType.E_COUNTER_220);
            sCounter220.Total = GetCounterFromList(220);
            Statistic.AddCounter(printerDevice, sCounter220);

            var sCounter221 = new Counter(CounterType.E_COUNTER_221);
            sCounter221.Total = GetCounterFromList(221);
            Statistic.AddCounter(printerDevice, sCounter221);

            var sCounter222 = new Counter(CounterType.E_COUNTER_222);
            sCounter222.Total = GetCounterFromList(222);
            Statistic.AddCounter(printerDevice, sCounter222);

            var sCounter223 = new Counter(CounterType.E_COUNTER_223);
            sCounter223.Total = GetCounterFromList(223);
            Statistic.AddCounter(printerDevice, sCounter223);

            var sCounter224 = new Counter(CounterType.E_COUNTER_224);
            sCounter224.Total = GetCounterFromList(224);
            Statistic.AddCounter(printerDevice, sCounter224);

            var sCounter225 = new Counter(CounterType.E_COUNTER_225);
            sCounter225.Total = GetCounterFromList(225);
            Statistic.AddCounter(printerDevice, sCounter225);

            var sCounter226 = new Counter(CounterType.E_COUNTER_226);
            sCounter226.Total = GetCounterFromList(226);
            Statistic.AddCounter(printerDevice, sCounter226);

            var sCounter227 = new Counter(CounterType.E_COUNTER_227);
            sCounter227.Total = GetCounterFromList(227);
            Statistic.AddCounter(printerDevice, sCounter227);

            var sCounter228 = new Counter(CounterType.E_COUNTER_228);
            sCounter228.Total = GetCounterFromList(228);
            Statistic.AddCounter(printerDevice, sCounter228);

            var sCounter229 = new Counter(CounterType.E_COUNTER_229);
            sCounter229.Total = GetCounterFromList(229);
            Statistic.AddCounter(printerDevice, sCounter229);

            var sCounter230 = new Counter(CounterType.E_COUNTER_230);
            sCounter230.Total = GetCounterFromList(230);
            Statistic.AddCounter(printerDevice, sCounter230);

            var sCounter231 = new Counter(CounterType.E_COUNTER_231);
            sCounter231.Total = GetCounterFromList(231);
            Statistic.AddCounter(printerDevice, sCounter231);

            var sCounter232 = new Counter(CounterType.E_COUNTER_232);
            sCounter232.Total = GetCounterFromList(232);
            Statistic.AddCounter(printerDevice, sCounter232);

            var sCounter233 = new Counter(CounterType.E_COUNTER_233);
            sCounter233.Total = GetCounterFromList(233);
            Statistic.AddCounter(printerDevice, sCounter233);

            var sCounter234 = new Counter(CounterType.E_COUNTER_234);
            sCounter234.Total = GetCounterFromList(234);
            Statistic.AddCounter(printerDevice, sCounter234);

            var sCounter235 = new Counter(CounterType.E_COUNTER_235);
            sCounter235.Total = GetCounterFromList(235);
            Statistic.AddCounter(printerDevice, sCounter235);

            var sCounter236 = new Counter(CounterType.E_COUNTER_236);
            sCounter236.Total = GetCounterFromList(236);
            Statistic.AddCounter(printerDevice, sCounter236);

            var sCounter237 = new Counter(CounterType.E_COUNTER_237);
            sCounter237.Total = GetCounterFromList(237);
            Statistic.AddCounter(printerDevice, sCounter237);

            var sCounter238 = new Counter(CounterType.E_COUNTER_238);
            sCounter238.Total = GetCounterFromList(238);
            Statistic.AddCounter(printerDevice, sCounter238);

            var sCounter245 = new Counter(CounterType.E_COUNTER_245);
            // Meters 239 to 244 are skipped. The run resumes at 245 and continues without gaps to
            // 266.
            sCounter245.Total = GetCounterFromList(245);
            Statistic.AddCounter(printerDevice, sCounter245);

            var sCounter246 = new Counter(CounterType.E_COUNTER_246);
            sCounter246.Total = GetCounterFromList(246);
            Statistic.AddCounter(printerDevice, sCounter246);

            var sCounter247 = new Counter(CounterType.E_COUNTER_247);
            sCounter247.Total = GetCounterFromList(247);
            Statistic.AddCounter(printerDevice, sCounter247);

            var sCounter248 = new Counter(CounterType.E_COUNTER_248);
            sCounter248.Total = GetCounterFromList(248);
            Statistic.AddCounter(printerDevice, sCounter248);

            var sCounter249 = new Counter(CounterType.E_COUNTER_249);
            sCounter249.Total = GetCounterFromList(249);
            Statistic.AddCounter(printerDevice, sCounter249);

            var sCounter250 = new Counter(CounterType.E_COUNTER_250);
            sCounter250.Total = GetCounterFromList(250);
            Statistic.AddCounter(printerDevice, sCounter250);

            var sCounter251 = new Counter(CounterType.E_COUNTER_251);
            sCounter251.Total = GetCounterFromList(251);
            Statistic.AddCounter(printerDevice, sCounter251);

            var sCounter252 = new Counter(CounterType.E_COUNTER_252);
            sCounter252.Total = GetCounterFromList(252);
            Statistic.AddCounter(printerDevice, sCounter252);

            var sCounter253 = new Counter(CounterType.E_COUNTER_253);
            sCounter253.Total = GetCounterFromList(253);
            Statistic.AddCounter(printerDevice, sCounter253);

            var sCounter254 = new Counter(CounterType.E_COUNTER_254);
            sCounter254.Total = GetCounterFromList(254);
            Statistic.AddCounter(printerDevice, sCounter254);

            var sCounter255 = new Counter(CounterType.E_COUNTER_255);
            sCounter255.Total = GetCounterFromList(255);
            Statistic.AddCounter(printerDevice, sCounter255);

            var sCounter256 = new Counter(CounterType.E_COUNTER_256);
            sCounter256.Total = GetCounterFromList(256);
            Statistic.AddCounter(printerDevice, sCounter256);

            var sCounter257 = new Counter(CounterType.E_COUNTER_257);
            sCounter257.Total = GetCounterFromList(257);
            Statistic.AddCounter(printerDevice, sCounter257);

            var sCounter258 = new Counter(CounterType.E_COUNTER_258);
            sCounter258.Total = GetCounterFromList(258);
            Statistic.AddCounter(printerDevice, sCounter258);

            var sCounter259 = new Counter(CounterType.E_COUNTER_259);
            sCounter259.Total = GetCounterFromList(259);
            Statistic.AddCounter(printerDevice, sCounter259);

            var sCounter260 = new Counter(CounterType.E_COUNTER_260);
            sCounter260.Total = GetCounterFromList(260);
            Statistic.AddCounter(printerDevice, sCounter260);

            var sCounter261 = new Counter(CounterType.E_COUNTER_261);
            sCounter261.Total = GetCounterFromList(261);
            Statistic.AddCounter(printerDevice, sCounter261);

            var sCounter262 = new Counter(CounterType.E_COUNTER_262);
            sCounter262.Total = GetCounterFromList(262);
            Statistic.AddCounter(printerDevice, sCounter262);

            var sCounter263 = new Counter(CounterType.E_COUNTER_263);
            sCounter263.Total = GetCounterFromList(263);
            Statistic.AddCounter(printerDevice, sCounter263);

            var sCounter264 = new Counter(CounterType.E_COUNTER_264);
            sCounter264.Total = GetCounterFromList(264);
            Statistic.AddCounter(printerDevice, sCounter264);

            var sCounter265 = new Counter(CounterType.E_COUNTER_265);
            sCounter265.Total = GetCounterFromList(265);
            Statistic.AddCounter(printerDevice, sCounter265);

            var sCounter266 = new Counter(CounterType.E_COUNTER_266);
            sCounter266.Total = GetCounterFromList(266);
            Statistic.AddCounter(printerDevice, sCounter266);

            var sLaserExpossureTime0 = new Counter(CounterType.E_LAZER_EXPOSURE_TIME_0);
            // E_LAZER_EXPOSURE_TIME_0 takes 273, which leaves 267 to 272 unread by this explicit
            // list. E_COUNTER_274 to E_COUNTER_280 then follow without gaps.
            sLaserExpossureTime0.Total = GetCounterFromList(273);
            Statistic.AddCounter(printerDevice, sLaserExpossureTime0);

            var sCounter274 = new Counter(CounterType.E_COUNTER_274);
            sCounter274.Total = GetCounterFromList(274);
            Statistic.AddCounter(printerDevice, sCounter274);

            var sCounter275 = new Counter(CounterType.E_COUNTER_275);
            sCounter275.Total = GetCounterFromList(275);
            Statistic.AddCounter(printerDevice, sCounter275);

            var sCounter276 = new Counter(CounterType.E_COUNTER_276);
            sCounter276.Total = GetCounterFromList(276);
            Statistic.AddCounter(printerDevice, sCounter276);

            var sCounter277 = new Counter(CounterType.E_COUNTER_277);
            sCounter277.Total = GetCounterFromList(277);
            Statistic.AddCounter(printerDevice, sCounter277);

            var sCounter278 = new Counter(CounterType.E_COUNTER_278);
            sCounter278.Total = GetCounterFromList(278);
            Statistic.AddCounter(printerDevice, sCounter278);

            var sCounter279 = new Counter(CounterType.E_COUNTER_279);
            sCounter279.Total = GetCounterFromList(279);
            Statistic.AddCounter(printerDevice, sCounter279);

            var sCounter280 = new Counter(CounterType.E_COUNTER_280);
            sCounter280.Total = GetCounterFromList(280);
            Statistic.AddCounter(printerDevice, sCounter280);

            var sRangeEstimateRatio0 = new Counter(CounterType.E_RANGE_ESTIMATE_RATIO_0);
            // Meters 281 to 283 hold the estimate ratio and the mono and color accumulated
            // counters for range 0. The matching range 1 set reads 302 to 304. It comes after
            // E_COUNTER_284 to E_COUNTER_294 and after the range 1 exposure time at 301.
            sRangeEstimateRatio0.Total = GetCounterFromList(281);
            Statistic.AddCounter(printerDevice, sRangeEstimateRatio0);

            var sRangeMonoAccuCounter0 = new Counter(CounterType.E_RANGE_MONO_ACCU_COUNTER_0);
            sRangeMonoAccuCounter0.Total = GetCounterFromList(282);
            Statistic.AddCounter(printerDevice, sRangeMonoAccuCounter0);

            var sRangeColorAccuCounter0 = new Counter(CounterType.E_RANGE_COLOR_ACCU_COUNTER_0);
            sRangeColorAccuCounter0.Total = GetCounterFromList(283);
            Statistic.AddCounter(printerDevice, sRangeColorAccuCounter0);

            var sCounter284 = new Counter(CounterType.E_COUNTER_284);
            sCounter284.Total = GetCounterFromList(284);
            Statistic.AddCounter(printerDevice, sCounter284);

            var sCounter285 = new Counter(CounterType.E_COUNTER_285);
            sCounter285.Total = GetCounterFromList(285);
            Statistic.AddCounter(printerDevice, sCounter285);

            var sCounter286 = new Counter(CounterType.E_COUNTER_286);
            sCounter286.Total = GetCounterFromList(286);
            Statistic.AddCounter(printerDevice, sCounter286);

            var sCounter287 = new Counter(CounterType.E_COUNTER_287);
            sCounter287.Total = GetCounterFromList(287);
            Statistic.AddCounter(printerDevice, sCounter287);

            var sCounter288 = new Counter(CounterType.E_COUNTER_288);
            sCounter288.Total = GetCounterFromList(288);
            Statistic.AddCounter(printerDevice, sCounter288);

            var sCounter289 = new Counter(CounterType.E_COUNTER_289);
            sCounter289.Total = GetCounterFromList(289);
            Statistic.AddCounter(printerDevice, sCounter289);

            var sCounter290 = new Counter(CounterType.E_COUNTER_290);
            sCounter290.Total = GetCounterFromList(290);
            Statistic.AddCounter(printerDevice, sCounter290);

            var sCounter291 = new Counter(CounterType.E_COUNTER_291);
            sCounter291.Total = GetCounterFromList(291);
            Statistic.AddCounter(printerDevice, sCounter291);

            var sCounter292 = new Counter(CounterType.E_COUNTER_292);
            sCounter292.Total = GetCounterFromList(292);
            Statistic.AddCounter(printerDevice, sCounter292);

            var sCounter293 = new Counter(CounterType.E_COUNTER_293);
            sCounter293.Total = GetCounterFromList(293);
            Statistic.AddCounter(printerDevice, sCounter293);

            var sCounter294 = new Counter(CounterType.E_COUNTER_294);
            sCounter294.Total = GetCounterFromList(294);
            Statistic.AddCounter(printerDevice, sCounter294);

            var sLaserExpossureTime1 = new Counter(CounterType.E_LAZER_EXPOSURE_TIME_1);
            // Meters 295 to 300 are not read by this explicit list.
            sLaserExpossureTime1.Total = GetCounterFromList(301);
            Statistic.AddCounter(printerDevice, sLaserExpossureTime1);

            var sRangeEstimateRatio1 = new Counter(CounterType.E_RANGE_ESTIMATE_RATIO_1);
            sRangeEstimateRatio1.Total = GetCounterFromList(302);
            Statistic.AddCounter(printerDevice, sRangeEstimateRatio1);

            var sRangeMonoAccuCounter1 = new Counter(CounterType.E_RANGE_MONO_ACCU_COUNTER_1);
            sRangeMonoAccuCounter1.Total = GetCounterFromList(303);
            Statistic.AddCounter(printerDevice, sRangeMonoAccuCounter1);

            var sRangeColorAccuCounter1 = new Counter(CounterType.E_RANGE_COLOR_ACCU_COUNTER_1);
            sRangeColorAccuCounter1.Total = GetCounterFromList(304);
            Statistic.AddCounter(printerDevice, sRangeColorAccuCounter1);

            var sPausedPageCauseCounter0 = new Counter(CounterType.E_PAUSED_PAGE_CAUSE_COUNTER_0);
            // Meters 305 to 316 form three runs of four, read in order: paused-page causes 0 to 3
            // at 305 to 308, warmup pages 0 to 3 at 309 to 312, and warmup causes 0 to 3 at 313 to
            // 316.
            sPausedPageCauseCounter0.Total = GetCounterFromList(305);
            Statistic.AddCounter(printerDevice, sPausedPageCauseCounter0);

            var sPausedPageCauseCounter1 = new Counter(CounterType.E_PAUSED_PAGE_CAUSE_COUNTER_1);
            sPausedPageCauseCounter1.Total = GetCounterFromList(306);
            Statistic.AddCounter(printerDevice, sPausedPageCauseCounter1);

            var sPausedPageCauseCounter2 = new Counter(CounterType.E_PAUSED_PAGE_CAUSE_COUNTER_2);
            sPausedPageCauseCounter2.Total = GetCounterFromList(307);
            Statistic.AddCounter(printerDevice, sPausedPageCauseCounter2);

            var sPausedPageCauseCounter3 = new Counter(CounterType.E_PAUSED_PAGE_CAUSE_COUNTER_3);
            sPausedPageCauseCounter3.Total = GetCounterFromList(308);
            Statistic.AddCounter(printerDevice, sPausedPageCauseCounter3);

            var sWarmupPages0 = new Counter(CounterType.S_WARMUP_PAGES_0);
            sWarmupPages0.Total = GetCounterFromList(309);
            Statistic.AddCounter(printerDevice, sWarmupPages0);

            var sWarmupPages1 = new Counter(CounterType.S_WARMUP_PAGES_1);
            sWarmupPages1.Total = GetCounterFromList(310);
            Statistic.AddCounter(printerDevice, sWarmupPages1);

            var sWarmupPages2 = new Counter(CounterType.S_WARMUP_PAGES_2);
            sWarmupPages2.Total = GetCounterFromList(311);
            Statistic.AddCounter(printerDevice, sWarmupPages2);

            var sWarmupPages3 = new Counter(CounterType.S_WARMUP_PAGES_3);
            sWarmupPages3.Total = GetCounterFromList(312);
            Statistic.AddCounter(printerDevice, sWarmupPages3);

            var sWarmupCauseCounter0 = new Counter(CounterType.S_WARMUP_CAUSE_COUNTER_0);
            sWarmupCauseCounter0.Total = GetCounterFromList(313);
            Statistic.AddCounter(printerDevice, sWarmupCauseCounter0);

            var sWarmupCauseCounter1 = new Counter(CounterType.S_WARMUP_CAUSE_COUNTER_1);
            sWarmupCauseCounter1.Total = GetCounterFromList(314);
            Statistic.AddCounter(printerDevice, sWarmupCauseCounter1);

            var sWarmupCauseCounter2 = new Counter(CounterType.S_WARMUP_CAUSE_COUNTER_2);
            sWarmupCauseCounter2.Total = GetCounterFromList(315);
            Statistic.AddCounter(printerDevice, sWarmupCauseCounter2);

            var sWarmupCauseCounter3 = new Counter(CounterType.S_WARMUP_CAUSE_COUNTER_3);
            sWarmupCauseCounter3.Total = GetCounterFromList(316);
            Statistic.AddCounter(printerDevice, sWarmupCauseCounter3);

            var sTransitTimeD1CumulativeC0 = new Counter(CounterType.S_TRANSIT_TIME_D1_CUMULATIVE_C0);
            // The twelve transit-time counters read 317 to 328. The counter for D d and C c reads
            // 317 plus 4 times (d minus 1) plus c, so D2 C3, for example, reads 317 + 4 + 3 = 324.
            sTransitTimeD1CumulativeC0.Total = GetCounterFromList(317);
            Statistic.AddCounter(printerDevice, sTransitTimeD1CumulativeC0);

            var sTransitTimeD1CumulativeC1 = new Counter(CounterType.S_TRANSIT_TIME_D1_CUMULATIVE_C1);
            sTransitTimeD1CumulativeC1.Total = GetCounterFromList(318);
            Statistic.AddCounter(printerDevice, sTransitTimeD1CumulativeC1);

            var sTransitTimeD1CumulativeC2 = new Counter(CounterType.S_TRANSIT_TIME_D1_CUMULATIVE_C2);
            sTransitTimeD1CumulativeC2.Total = GetCounterFromList(319);
            Statistic.AddCounter(printerDevice, sTransitTimeD1CumulativeC2);

            var sTransitTimeD1CumulativeC3 = new Counter(CounterType.S_TRANSIT_TIME_D1_CUMULATIVE_C3);
            sTransitTimeD1CumulativeC3.Total = GetCounterFromList(320);
            Statistic.AddCounter(printerDevice, sTransitTimeD1CumulativeC3);

            var sTransitTimeD2CumulativeC0 = new Counter(CounterType.S_TRANSIT_TIME_D2_CUMULATIVE_C0);
            sTransitTimeD2CumulativeC0.Total = GetCounterFromList(321);
            Statistic.AddCounter(printerDevice, sTransitTimeD2CumulativeC0);

            var sTransitTimeD2CumulativeC1 = new Counter(CounterType.S_TRANSIT_TIME_D2_CUMULATIVE_C1);
            sTransitTimeD2CumulativeC1.Total = GetCounterFromList(322);
            Statistic.AddCounter(printerDevice, sTransitTimeD2CumulativeC1);

            var sTransitTimeD2CumulativeC2 = new Counter(CounterType.S_TRANSIT_TIME_D2_CUMULATIVE_C2);
            sTransitTimeD2CumulativeC2.Total = GetCounterFromList(323);
            Statistic.AddCounter(printerDevice, sTransitTimeD2CumulativeC2);

            var sTransitTimeD2CumulativeC3 = new Counter(CounterType.S_TRANSIT_TIME_D2_CUMULATIVE_C3);
            sTransitTimeD2CumulativeC3.Total = GetCounterFromList(324);
            Statistic.AddCounter(printerDevice, sTransitTimeD2CumulativeC3);

            var sTransitTimeD3CumulativeC0 = new Counter(CounterType.S_TRANSIT_TIME_D3_CUMULATIVE_C0);
            sTransitTimeD3CumulativeC0.Total = GetCounterFromList(325);
            Statistic.AddCounter(printerDevice, sTransitTimeD3CumulativeC0);

            var sTransitTimeD3CumulativeC1 = new Counter(CounterType.S_TRANSIT_TIME_D3_CUMULATIVE_C1);
            sTransitTimeD3CumulativeC1.Total = GetCounterFromList(326);
            Statistic.AddCounter(printerDevice, sTransitTimeD3CumulativeC1);

            var sTransitTimeD3CumulativeC2 = new Counter(CounterType.S_TRANSIT_TIME_D3_CUMULATIVE_C2);
            sTransitTimeD3CumulativeC2.Total = GetCounterFromList(327);
            Statistic.AddCounter(printerDevice, sTransitTimeD3CumulativeC2);

            var sTransitTimeD3CumulativeC3 = new Counter(CounterType.S_TRANSIT_TIME_D3_CUMULATIVE_C3);
            sTransitTimeD3CumulativeC3.Total = GetCounterFromList(328);
            Statistic.AddCounter(printerDevice, sTransitTimeD3CumulativeC3);

            var sPrintCustomSizeA4 = new Counter(CounterType.S_PRINT_CUSTOM_SIZE_A4);
            // The custom-size print counters read 329 to 336 in the size order A4, A3, B4, DX,
            // LTR, LTR_R, BA4_R and OTHER. The mono page-cover counters repeat that order at 337
            // to 344, and media 0 reads 345.
            sPrintCustomSizeA4.Total = GetCounterFromList(329);
            Statistic.AddCounter(printerDevice, sPrintCustomSizeA4);

            var sPrintCustomSizeA3 = new Counter(CounterType.S_PRINT_CUSTOM_SIZE_A3);
            sPrintCustomSizeA3.Total = GetCounterFromList(330);
            Statistic.AddCounter(printerDevice, sPrintCustomSizeA3);

            var sPrintCustomSizeB4 = new Counter(CounterType.S_PRINT_CUSTOM_SIZE_B4);
            sPrintCustomSizeB4.Total = GetCounterFromList(331);
            Statistic.AddCounter(printerDevice, sPrintCustomSizeB4);

            var sPrintCustomSizeDx = new Counter(CounterType.S_PRINT_CUSTOM_SIZE_DX);
            sPrintCustomSizeDx.Total = GetCounterFromList(332);
            Statistic.AddCounter(printerDevice, sPrintCustomSizeDx);

            var sPrintCustomSizeLtr = new Counter(CounterType.S_PRINT_CUSTOM_SIZE_LTR);
            sPrintCustomSizeLtr.Total = GetCounterFromList(333);
            Statistic.AddCounter(printerDevice, sPrintCustomSizeLtr);

            var sPrintCustomSizeLtrR = new Counter(CounterType.S_PRINT_CUSTOM_SIZE_LTR_R);
            sPrintCustomSizeLtrR.Total = GetCounterFromList(334);
            Statistic.AddCounter(printerDevice, sPrintCustomSizeLtrR);

            var sPrintCustomSizeBa4R = new Counter(CounterType.S_PRINT_CUSTOM_SIZE_BA4_R);
            sPrintCustomSizeBa4R.Total = GetCounterFromList(335);
            Statistic.AddCounter(printerDevice, sPrintCustomSizeBa4R);

            var sPrintCustomSizeOther = new Counter(CounterType.S_PRINT_CUSTOM_SIZE_OTHER);
            sPrintCustomSizeOther.Total = GetCounterFromList(336);
            Statistic.AddCounter(printerDevice, sPrintCustomSizeOther);

            var sPrintedPageCoverA4Mono = new Counter(CounterType.S_PRINTED_PAGE_COVER_A4_MONO);
            sPrintedPageCoverA4Mono.Total = GetCounterFromList(337);
            Statistic.AddCounter(printerDevice, sPrintedPageCoverA4Mono);

            var sPrintedPageCoverA3Mono = new Counter(CounterType.S_PRINTED_PAGE_COVER_A3_MONO);
            sPrintedPageCoverA3Mono.Total = GetCounterFromList(338);
            Statistic.AddCounter(printerDevice, sPrintedPageCoverA3Mono);

            var sPrintedPageCoverB4Mono = new Counter(CounterType.S_PRINTED_PAGE_COVER_B4_MONO);
            sPrintedPageCoverB4Mono.Total = GetCounterFromList(339);
            Statistic.AddCounter(printerDevice, sPrintedPageCoverB4Mono);

            var sPrintedPageCoverDxMono = new Counter(CounterType.S_PRINTED_PAGE_COVER_DX_MONO);
            sPrintedPageCoverDxMono.Total = GetCounterFromList(340);
            Statistic.AddCounter(printerDevice, sPrintedPageCoverDxMono);

            var sPrintedPageCoverLtrMono = new Counter(CounterType.S_PRINTED_PAGE_COVER_LTR_MONO);
            sPrintedPageCoverLtrMono.Total = GetCounterFromList(341);
            Statistic.AddCounter(printerDevice, sPrintedPageCoverLtrMono);

            var sPrintedPageCoverLtrRMono = new Counter(CounterType.S_PRINTED_PAGE_COVER_LTR_R_MONO);
            sPrintedPageCoverLtrRMono.Total = GetCounterFromList(342);
            Statistic.AddCounter(printerDevice, sPrintedPageCoverLtrRMono);

            var sPrintedPageCoverBa4rMono = new Counter(CounterType.S_PRINTED_PAGE_COVER_BA4R_MONO);
            sPrintedPageCoverBa4rMono.Total = GetCounterFromList(343);
            Statistic.AddCounter(printerDevice, sPrintedPageCoverBa4rMono);

            var sPrintedPageCoverOtherMono = new Counter(CounterType.S_PRINTED_PAGE_COVER_OTHER_MONO);
            sPrintedPageCoverOtherMono.Total = GetCounterFromList(344);
            Statistic.AddCounter(printerDevice, sPrintedPageCoverOtherMono);

            var sPrintedPageMedia0 = new Counter(CounterType.S_PRINTED_PAGE_MEDIA_0);
            sPrintedPageMedia0.Total = GetCounterFromList(345);
            Statistic.AddCounter(printerDevice, sPrintedPageMedia0);

            var sCopyCustomSizeA4 = new Counter(CounterType.S_COPY_CUSTOM_SIZE_A4);
            // Copy custom size A4 reads 346, and the next copy counter jumps to LTR_R at 351, so
            // meters 347 to 350 are not read by this explicit list. The two copy page-cover
            // counters after OTHER take 354 and 355.
            sCopyCustomSizeA4.Total = GetCounterFromList(346);
            Statistic.AddCounter(printerDevice, sCopyCustomSizeA4);

            var sCopyCustomSizeLtrR = new Counter(CounterType.S_COPY_CUSTOM_SIZE_LTR_R);
            sCopyCustomSizeLtrR.Total = GetCounterFromList(351);
            Statistic.AddCounter(printerDevice, sCopyCustomSizeLtrR);

            var sCopyCustomSizeBa4R = new Counter(CounterType.S_COPY_CUSTOM_SIZE_BA4_R);
            sCopyCustomSizeBa4R.Total = GetCounterFromList(352);
            Statistic.AddCounter(printerDevice, sCopyCustomSizeBa4R);

            var sCopyCustomSizeOther = new Counter(CounterType.S_COPY_CUSTOM_SIZE_OTHER);
            sCopyCustomSizeOther.Total = GetCounterFromList(353);
            Statistic.AddCounter(printerDevice, sCopyCustomSizeOther);

            var sCopyPageCoverA4Mono = new Counter(CounterType.S_COPY_PAGE_COVER_A4_MONO);
            sCopyPageCoverA4Mono.Total = GetCounterFromList(354);
            Statistic.AddCounter(printerDevice, sCopyPageCoverA4Mono);

            var sCopyPageCoverA3Mono = new Counter(CounterType.S_COPY_PAGE_COVER_A3_MONO);
            sCopyPageCoverA3Mono.Total = GetCounterFromList(355);
            Statistic.AddCounter(printerDevice, sCopyPageCoverA3Mono);

            var sCounter401 = new Counter(CounterType.E_COUNTER_401);
            // E_COUNTER_401 to E_COUNTER_422 read 401 to 422 with no gaps. Meters 356 to 400 come
            // before them and are not read by this explicit list.
            sCounter401.Total = GetCounterFromList(401);
            Statistic.AddCounter(printerDevice, sCounter401);

            var sCounter402 = new Counter(CounterType.E_COUNTER_402);
            sCounter402.Total = GetCounterFromList(402);
            Statistic.AddCounter(printerDevice, sCounter402);

            var sCounter403 = new Counter(CounterType.E_COUNTER_403);
            sCounter403.Total = GetCounterFromList(403);
            Statistic.AddCounter(printerDevice, sCounter403);

            var sCounter404 = new Counter(CounterType.E_COUNTER_404);
            sCounter404.Total = GetCounterFromList(404);
            Statistic.AddCounter(printerDevice, sCounter404);

            var sCounter405 = new Counter(CounterType.E_COUNTER_405);
            sCounter405.Total = GetCounterFromList(405);
            Statistic.AddCounter(printerDevice, sCounter405);

            var sCounter406 = new Counter(CounterType.E_COUNTER_406);
            sCounter406.Total = GetCounterFromList(406);
            Statistic.AddCounter(printerDevice, sCounter406);

            var sCounter407 = new Counter(CounterType.E_COUNTER_407);
            sCounter407.Total = GetCounterFromList(407);
            Statistic.AddCounter(printerDevice, sCounter407);

            var sCounter408 = new Counter(CounterType.E_COUNTER_408);
            sCounter408.Total = GetCounterFromList(408);
            Statistic.AddCounter(printerDevice, sCounter408);

            var sCounter409 = new Counter(CounterType.E_COUNTER_409);
            sCounter409.Total = GetCounterFromList(409);
            Statistic.AddCounter(printerDevice, sCounter409);

            var sCounter410 = new Counter(CounterType.E_COUNTER_410);
            sCounter410.Total = GetCounterFromList(410);
            Statistic.AddCounter(printerDevice, sCounter410);

            var sCounter411 = new Counter(CounterType.E_COUNTER_411);
            sCounter411.Total = GetCounterFromList(411);
            Statistic.AddCounter(printerDevice, sCounter411);

            var sCounter412 = new Counter(CounterType.E_COUNTER_412);
            sCounter412.Total = GetCounterFromList(412);
            Statistic.AddCounter(printerDevice, sCounter412);

            var sCounter413 = new Counter(CounterType.E_COUNTER_413);
            sCounter413.Total = GetCounterFromList(413);
            Statistic.AddCounter(printerDevice, sCounter413);

            var sCounter414 = new Counter(CounterType.E_COUNTER_414);
            sCounter414.Total = GetCounterFromList(414);
            Statistic.AddCounter(printerDevice, sCounter414);

            var sCounter415 = new Counter(CounterType.E_COUNTER_415);
            sCounter415.Total = GetCounterFromList(415);
            Statistic.AddCounter(printerDevice, sCounter415);

            var sCounter416 = new Counter(CounterType.E_COUNTER_416);
            sCounter416.Total = GetCounterFromList(416);
            Statistic.AddCounter(printerDevice, sCounter416);

            var sCounter417 = new Counter(CounterType.E_COUNTER_417);
            sCounter417.Total = GetCounterFromList(417);
            Statistic.AddCounter(printerDevice, sCounter417);

            var sCounter418 = new Counter(CounterType.E_COUNTER_418);
            sCounter418.Total = GetCounterFromList(418);
            Statistic.AddCounter(printerDevice, sCounter418);

            var sCounter419 = new Counter(CounterType.E_COUNTER_419);
            sCounter419.Total = GetCounterFromList(419);
            Statistic.AddCounter(printerDevice, sCounter419);

            var sCounter420 = new Counter(CounterType.E_COUNTER_420);
            sCounter420.Total = GetCounterFromList(420);
            Statistic.AddCounter(printerDevice, sCounter420);

            var sCounter421 = new Counter(CounterType.E_COUNTER_421);
            sCounter421.Total = GetCounterFromList(421);
            Statistic.AddCounter(printerDevice, sCounter421);

            var sCounter422 = new Counter(CounterType.E_COUNTER_422);
            sCounter422.Total = GetCounterFromList(422);
            Statistic.AddCounter(printerDevice, sCounter422);

            //copy - printed page
            var sCopyPrintedPageSizeA4 = new Counter(CounterType.S_COPY_PRINTED_PAGE_SIZE_A4);
            // This block reuses meter numbers that earlier counters already read, starting with
            // 501. Each such counter duplicates the value of the earlier one.
            sCopyPrintedPageSizeA4.Total = GetCounterFromList(501);
            Statistic.AddCounter(printerDevice, sCopyPrintedPageSizeA4);

            var sCopyPrintedPageSizeA3 = new Counter(CounterType.S_COPY_PRINTED_PAGE_SIZE_A3);
            // After 501, meters 502 to 508 fill the remaining printed-page sizes in the order A3,
            // B4, DX, LTR, LTR_R, BA4_R and OTHER, which is the same size order the custom-size
            // blocks use. Meters 423 to 500 are not read by this explicit list.
            sCopyPrintedPageSizeA3.Total = GetCounterFromList(502);
            Statistic.AddCounter(printerDevice, sCopyPrintedPageSizeA3);

            var sCopyPrintedPageSizeB4 = new Counter(CounterType.S_COPY_PRINTED_PAGE_SIZE_B4);
            sCopyPrintedPageSizeB4.Total = GetCounterFromList(503);
            Statistic.AddCounter(printerDevice, sCopyPrintedPageSizeB4);

            var sCopyPrintedPageSizeDx = new Counter(CounterType.S_COPY_PRINTED_PAGE_SIZE_DX);
            sCopyPrintedPageSizeDx.Total = GetCounterFromList(504);
            Statistic.AddCounter(printerDevice, sCopyPrintedPageSizeDx);

            var sCopyPrintedPageSizeLtr = new Counter(CounterType.S_COPY_PRINTED_PAGE_SIZE_LTR);
            sCopyPrintedPageSizeLtr.Total = GetCounterFromList(505);
            Statistic.AddCounter(printerDevice, sCopyPrintedPageSizeLtr);

            var sCopyPrintedPageSizeLtrR = new Counter(CounterType.S_COPY_PRINTED_PAGE_SIZE_LTR_R);
            sCopyPrintedPageSizeLtrR.Total = GetCounterFromList(506);
            Statistic.AddCounter(printerDevice, sCopyPrintedPageSizeLtrR);

            var sCopyPrintedPageSizeBa4R = new Counter(CounterType.S_COPY_PRINTED_PAGE_SIZE_BA4_R);
            sCopyPrintedPageSizeBa4R.Total = GetCounterFromList(507);
            Statistic.AddCounter(printerDevice, sCopyPrintedPageSizeBa4R);

            var sCopyPrintedPageSizeOther = new Counter(CounterType.S_COPY_PRINTED_PAGE_SIZE_OTHER);
            sCopyPrintedPageSizeOther.Total = GetCounterFromList(508);
            Statistic.AddCounter(printerDevice, sCopyPrintedPageSizeOther);

            var sCopyPrintedPageRangeMono0 = new Counter(CounterType.S_COPY_PRINTED_PAGE_RANGE_MONO_0);
            // The printed-page range counters read 509 to 512, mono ranges 0 and 1 first and then
            // color ranges 0 and 1.
            sCopyPrintedPageRangeMono0.Total = GetCounterFromList(509);
            Statistic.AddCounter(printerDevice, sCopyPrintedPageRangeMono0);

            var sCopyPrintedPageRangeMono1 = new Counter(CounterType.S_COPY_PRINTED_PAGE_RANGE_MONO_1);
            sCopyPrintedPageRangeMono1.Total = GetCounterFromList(510);
            Statistic.AddCounter(printerDevice, sCopyPrintedPageRangeMono1);

            var sCopyPrintedPageRangeColor0 = new Counter(CounterType.S_COPY_PRINTED_PAGE_RANGE_COLOR_0);
            sCopyPrintedPageRangeColor0.Total = GetCounterFromList(511);
            Statistic.AddCounter(printerDevice, sCopyPrintedPageRangeColor0);

            var sCopyPrintedPageRangeColor1 = new Counter(CounterType.S_COPY_PRINTED_PAGE_RANGE_COLOR_1);
            sCopyPrintedPageRangeColor1.Total = GetCounterFromList(512);
            Statistic.AddCounter(printerDevice, sCopyPrintedPageRangeColor1);

            //copy 2sided
            var sCopyPrintPageSideRange0 = new Counter(CounterType.S_COPY_PRINT_PAGE_SIDE_RANGE_0);
            // The two-sided range counters read 601 and 602. Meters 513 to 600 lie between this
            // block and the previous one and are not read by this explicit list.
            sCopyPrintPageSideRange0.Total = GetCounterFromList(601);
            Statistic.AddCounter(printerDevice, sCopyPrintPageSideRange0);

            var sCopyPrintPageSideRange1 = new Counter(CounterType.S_COPY_PRINT_PAGE_SIDE_RANGE_1);
            sCopyPrintPageSideRange1.Total = GetCounterFromList(602);
            Statistic.AddCounter(printerDevice, sCopyPrintPageSideRange1);

            //copy 
            var sCopyMonoSheetA4 = new Counter(CounterType.S_COPY_MONO_SHEET_A4);
            // Mono sheet counters read 603 to 610 and color sheet counters read 611 to 618, both
            // in the size order A4, A3, B4, DX, LTR, LTR_R, BA4_R, OTHER. Counting A4 as position
            // 0, the size at position k reads 603 plus k for mono and 611 plus k for color, so
            // color DX reads 614.
            sCopyMonoSheetA4.Total = GetCounterFromList(603);
            Statistic.AddCounter(printerDevice, sCopyMonoSheetA4);

            var sCopyMonoSheetA3 = new Counter(CounterType.S_COPY_MONO_SHEET_A3);
            sCopyMonoSheetA3.Total = GetCounterFromList(604);
            Statistic.AddCounter(printerDevice, sCopyMonoSheetA3);

            var sCopyMonoSheetB4 = new Counter(CounterType.S_COPY_MONO_SHEET_B4);
            sCopyMonoSheetB4.Total = GetCounterFromList(605);
            Statistic.AddCounter(printerDevice, sCopyMonoSheetB4);

            var sCopyMonoSheetDx = new Counter(CounterType.S_COPY_MONO_SHEET_DX);
            sCopyMonoSheetDx.Total = GetCounterFromList(606);
            Statistic.AddCounter(printerDevice, sCopyMonoSheetDx);

            var sCopyMonoSheetLtr = new Counter(CounterType.S_COPY_MONO_SHEET_LTR);
            sCopyMonoSheetLtr.Total = GetCounterFromList(607);
            Statistic.AddCounter(printerDevice, sCopyMonoSheetLtr);

            var sCopyMonoSheetLtrR = new Counter(CounterType.S_COPY_MONO_SHEET_LTR_R);
            sCopyMonoSheetLtrR.Total = GetCounterFromList(608);
            Statistic.AddCounter(printerDevice, sCopyMonoSheetLtrR);

            var sCopyMonoSheetBa4R = new Counter(CounterType.S_COPY_MONO_SHEET_BA4_R);
            sCopyMonoSheetBa4R.Total = GetCounterFromList(609);
            Statistic.AddCounter(printerDevice, sCopyMonoSheetBa4R);

            var sCopyMonoSheetOther = new Counter(CounterType.S_COPY_MONO_SHEET_OTHER);
            sCopyMonoSheetOther.Total = GetCounterFromList(610);
            Statistic.AddCounter(printerDevice, sCopyMonoSheetOther);

            var sCopyColorSheetA4 = new Counter(CounterType.S_COPY_COLOR_SHEET_A4);
            sCopyColorSheetA4.Total = GetCounterFromList(611);
            Statistic.AddCounter(printerDevice, sCopyColorSheetA4);

            var sCopyColorSheetA3 = new Counter(CounterType.S_COPY_COLOR_SHEET_A3);
            sCopyColorSheetA3.Total = GetCounterFromList(612);
            Statistic.AddCounter(printerDevice, sCopyColorSheetA3);

            var sCopyColorSheetB4 = new Counter(CounterType.S_COPY_COLOR_SHEET_B4);
            sCopyColorSheetB4.Total = GetCounterFromList(613);
            Statistic.AddCounter(printerDevice, sCopyColorSheetB4);

            var sCopyColorSheetDx = new Counter(CounterType.S_COPY_COLOR_SHEET_DX);
            sCopyColorSheetDx.Total = GetCounterFromList(614);
            Statistic.AddCounter(printerDevice, sCopyColorSheetDx);

            var sCopyColorSheetLtr = new Counter(CounterType.S_COPY_COLOR_SHEET_LTR);
            sCopyColorSheetLtr.Total = GetCounterFromList(615);
            Statistic.AddCounter(printerDevice, sCopyColorSheetLtr);

            var sCopyColorSheetLtrR = new Counter(CounterType.S_COPY_COLOR_SHEET_LTR_R);
            sCopyColorSheetLtrR.Total = GetCounterFromList(616);
            Statistic.AddCounter(printerDevice, sCopyColorSheetLtrR);

            var sCopyColorSheetBa4R = new Counter(CounterType.S_COPY_COLOR_SHEET_BA4_R);
            sCopyColorSheetBa4R.Total = GetCounterFromList(617);
            Statistic.AddCounter(printerDevice, sCopyColorSheetBa4R);

            var sCopyColorSheetOther = new Counter(CounterType.S_COPY_COLOR_SHEET_OTHER);
            sCopyColorSheetOther.Total = GetCounterFromList(618);
            Statistic.AddCounter(printerDevice, sCopyColorSheetOther);

            var sCopySpoilCountMono = new Counter(CounterType.S_COPY_SPOIL_COUNT_MONO);
            // The spoil counts read 619 for mono and 620 for color. The two paper length counters
            // that follow read 621 and 622 in the same mono-then-color order.
            sCopySpoilCountMono.Total = GetCounterFromList(619);
            Statistic.AddCounter(printerDevice, sCopySpoilCountMono);

            var sCopySpoilCountColor = new Counter(CounterType.S_COPY_SPOIL_COUNT_COLOR);
            sCopySpoilCountColor.Total = GetCounterFromList(620);
            Statistic.AddCounter(printerDevice, sCopySpoilCountColor);

            var sCopyMonoPaperPVCLength = new Counter(CounterType.S_COPY_MONOPAPERPVCLENGTH);
            sCopyMonoPaperPVCLength.Total = GetCounterFromList(621);
            Statistic.AddCounter(printerDevice, sCopyMonoPaperPVCLength);

            var sCopyColorPaperPVCLength = new Counter(CounterType.S_COPY_COLORPAPERPVCLENGTH);
            sCopyColorPaperPVCLength.Total = GetCounterFromList(622);
            Statistic.AddCounter(printerDevice, sCopyColorPaperPVCLength);

            //print
            var sPrintY1SizeA4Mono = new Counter(CounterType.S_PRINT_Y1_SIZE_A4_MONO);
            // Y1 mono reads 623 to 626 in the order A4, A3, B4, DX.
            sPrintY1SizeA4Mono.Total = GetCounterFromList(623);
            Statistic.AddCounter(printerDevice, sPrintY1SizeA4Mono);

            var sPrintY1SizeA3Mono = new Counter(CounterType.S_PRINT_Y1_SIZE_A3_MONO);
            sPrintY1SizeA3Mono.Total = GetCounterFromList(624);
            Statistic.AddCounter(printerDevice, sPrintY1SizeA3Mono);

            var sPrintY1SizeB4Mono = new Counter(CounterType.S_PRINT_Y1_SIZE_B4_MONO);
            sPrintY1SizeB4Mono.Total = GetCounterFromList(625);
            Statistic.AddCounter(printerDevice, sPrintY1SizeB4Mono);

            var sPrintY1SizeDxMono = new Counter(CounterType.S_PRINT_Y1_SIZE_DX_MONO);
            sPrintY1SizeDxMono.Total = GetCounterFromList(626);
            Statistic.AddCounter(printerDevice, sPrintY1SizeDxMono);

            //print
            var sPrintY2SizeB4Mono = new Counter(CounterType.S_PRINT_Y2_SIZE_B4_MONO);
            // Y2 mono is read only for B4 and DX, at 631 and 632, so 627 to 630 are not read by
            // this explicit list. Y3 mono then covers A4, A3, B4 and DX at 633 to 636.
            sPrintY2SizeB4Mono.Total = GetCounterFromList(631);
            Statistic.AddCounter(printerDevice, sPrintY2SizeB4Mono);

            var sPrintY2SizeDxMono = new Counter(CounterType.S_PRINT_Y2_SIZE_DX_MONO);
            sPrintY2SizeDxMono.Total = GetCounterFromList(632);
            Statistic.AddCounter(printerDevice, sPrintY2SizeDxMono);

            var sPrintY3SizeA4Mono = new Counter(CounterType.S_PRINT_Y3_SIZE_A4_MONO);
            sPrintY3SizeA4Mono.Total = GetCounterFromList(633);
            Statistic.AddCounter(printerDevice, sPrintY3SizeA4Mono);

            var sPrintY3SizeA3Mono = new Counter(CounterType.S_PRINT_Y3_SIZE_A3_MONO);
            sPrintY3SizeA3Mono.Total = GetCounterFromList(634);
            Statistic.AddCounter(printerDevice, sPrintY3SizeA3Mono);

            var sPrintY3SizeB4Mono = new Counter(CounterType.S_PRINT_Y3_SIZE_B4_MONO);
            sPrintY3SizeB4Mono.Total = GetCounterFromList(635);
            Statistic.AddCounter(printerDevice, sPrintY3SizeB4Mono);

            var sPrintY3SizeDxMono = new Counter(CounterType.S_PRINT_Y3_SIZE_DX_MONO);
            sPrintY3SizeDxMono.Total = GetCounterFromList(636);
            Statistic.AddCounter(printerDevice, sPrintY3SizeDxMono);

            var sPrintY1SizeA4Color = new Counter(CounterType.S_PRINT_Y1_SIZE_A4_COLOR);
            // Color reads start at 639, after 637 and 638 are skipped. Y1 color takes A4 to DX at
            // 639 to 642, Y2 color takes only A4 and A3 at 645 and 646, and Y3 color takes only A4
            // and A3 at 651 and 652.
            sPrintY1SizeA4Color.Total = GetCounterFromList(639);
            Statistic.AddCounter(printerDevice, sPrintY1SizeA4Color);

            var sPrintY1SizeA3Color = new Counter(CounterType.S_PRINT_Y1_SIZE_A3_COLOR);
            sPrintY1SizeA3Color.Total = GetCounterFromList(640);
            Statistic.AddCounter(printerDevice, sPrintY1SizeA3Color);

            var sPrintY1SizeB4Color = new Counter(CounterType.S_PRINT_Y1_SIZE_B4_COLOR);
            sPrintY1SizeB4Color.Total = GetCounterFromList(641);
            Statistic.AddCounter(printerDevice, sPrintY1SizeB4Color);

            var sPrintY1SizeDxColor = new Counter(CounterType.S_PRINT_Y1_SIZE_DX_COLOR);
            sPrintY1SizeDxColor.Total = GetCounterFromList(642);
            Statistic.AddCounter(printerDevice, sPrintY1SizeDxColor);

            var sPrint_Y2SizeA4Color = new Counter(CounterType.S_PRINT_Y2_SIZE_A4_COLOR);
            sPrint_Y2SizeA4Color.Total = GetCounterFromList(645);
            Statistic.AddCounter(printerDevice, sPrint_Y2SizeA4Color);

            var sPrintY2SizeA3Color = new Counter(CounterType.S_PRINT_Y2_SIZE_A3_COLOR);
            sPrintY2SizeA3Color.Total = GetCounterFromList(646);
            Statistic.AddCounter(printerDevice, sPrintY2SizeA3Color);

            var sPrintY3SizeA4Color = new Counter(CounterType.S_PRINT_Y3_SIZE_A4_COLOR);
            sPrintY3SizeA4Color.Total = GetCounterFromList(651);
            Statistic.AddCounter(printerDevice, sPrintY3SizeA4Color);

            var sPrintY3SizeA3Color = new Counter(CounterType.S_PRINT_Y3_SIZE_A3_COLOR);
            sPrintY3SizeA3Color.Total = GetCounterFromList(652);
            Statistic.AddCounter(printerDevice, sPrintY3SizeA3Color);

            var sPrintColorAuto = new Counter(CounterType.S_PRINT_COLOR_AUTO);
            // The automatic color and mono counters read 655 and 656. The next counter jumps to
            // 701.
            sPrintColorAuto.Total = GetCounterFromList(655);
            Statistic.AddCounter(printerDevice, sPrintColorAuto);

            var sPrintMonoAuto = new Counter(CounterType.S_PRINT_MONO_AUTO);
            sPrintMonoAuto.Total = GetCounterFromList(656);
            Statistic.AddCounter(printerDevice, sPrintMonoAuto);

            var sPrintTimer100Over = new Counter(CounterType.S_PRINT_TIMER_100_OVER);
            // The timer counters read 701 to 706 for the six over thresholds and 709 and 710 for
            // the two less thresholds, skipping 707 and 708.
            sPrintTimer100Over.Total = GetCounterFromList(701);
            Statistic.AddCounter(printerDevice, sPrintTimer100Over);

            var sPrintTimer70Over = new Counter(CounterType.S_PRINT_TIMER_70_OVER);
            sPrintTimer70Over.Total = GetCounterFromList(702);
            Statistic.AddCounter(printerDevice, sPrintTimer70Over);

            var sPrintTimer40Over = new Counter(CounterType.S_PRINT_TIMER_40_OVER);
            sPrintTimer40Over.Total = GetCounterFromList(703);
            Statistic.AddCounter(printerDevice, sPrintTimer40Over);

            var sPrintTimer20Over = new Counter(CounterType.S_PRINT_TIMER_20_OVER);
            sPrintTimer20Over.Total = GetCounterFromList(704);
            Statistic.AddCounter(printerDevice, sPrintTimer20Over);

            var sPrintTimer10Over = new Counter(CounterType.S_PRINT_TIMER_10_OVER);
            sPrintTimer10Over.Total = GetCounterFromList(705);
            Statistic.AddCounter(printerDevice, sPrintTimer10Over);

            var sPrintTimer5Over = new Counter(CounterType.S_PRINT_TIMER_5_OVER);
            sPrintTimer5Over.Total = GetCounterFromList(706);
            Statistic.AddCounter(printerDevice, sPrintTimer5Over);

            var sPrintTimer1Less = new Counter(CounterType.S_PRINT_TIMER_1_LESS);
            sPrintTimer1Less.Total = GetCounterFromList(709);
            Statistic.AddCounter(printerDevice, sPrintTimer1Less);

            var sPrintTimer0Less = new Counter(CounterType.S_PRINT_TIMER_0_LESS);
            sPrintTimer0Less.Total = GetCounterFromList(710);
            Statistic.AddCounter(printerDevice, sPrintTimer0Less);

            var sPrintPowerSaveD0Over = new Counter(CounterType.S_PRINT_POWER_SAVE_D0_OVER);
            // Power-save D0 and D1 read 711 and 712, and D2 and D3 jump to 715 and 716.
            sPrintPowerSaveD0Over.Total = GetCounterFromList(711);
            Statistic.AddCounter(printerDevice, sPrintPowerSaveD0Over);

            var sPrintPowerSaveD1Over = new Counter(CounterType.S_PRINT_POWER_SAVE_D1_OVER);
            sPrintPowerSaveD1Over.Total = GetCounterFromList(712);
            Statistic.AddCounter(printerDevice, sPrintPowerSaveD1Over);

            var sPrintPowerSaveD2Over = new Counter(CounterType.S_PRINT_POWER_SAVE_D2_OVER);
            sPrintPowerSaveD2Over.Total = GetCounterFromList(715);
            Statistic.AddCounter(printerDevice, sPrintPowerSaveD2Over);

            var sPrintPowerSaveD3Over = new Counter(CounterType.S_PRINT_POWER_SAVE_D3_OVER);
            sPrintPowerSaveD3Over.Total = GetCounterFromList(716);
            Statistic.AddCounter(printerDevice, sPrintPowerSaveD3Over);

            var sPrintTotalUp = new Counter(CounterType.S_PRINT_TOTAL_UP);
            // The total-up counters read 721 and 722, and the two abort counters then read 725 and
            // 726. Meters 727 to 742 are not read by this explicit list.
            sPrintTotalUp.Total = GetCounterFromList(721);
            Statistic.AddCounter(printerDevice, sPrintTotalUp);

            var sPrintTotalUpR = new Counter(CounterType.S_PRINT_TOTAL_UP_R);
            sPrintTotalUpR.Total = GetCounterFromList(722);
            Statistic.AddCounter(printerDevice, sPrintTotalUpR);

            var sPrintTotalUpAbort = new Counter(CounterType.S_PRINT_TOTAL_UP_ABORT);
            sPrintTotalUpAbort.Total = GetCounterFromList(725);
            Statistic.AddCounter(printerDevice, sPrintTotalUpAbort);

            var sPrintTotalUpAbortAfter0 = new Counter(CounterType.S_PRINT_TOTAL_UP_ABORT_AFTER_0);
            sPrintTotalUpAbortAfter0.Total = GetCounterFromList(726);
            Statistic.AddCounter(printerDevice, sPrintTotalUpAbortAfter0);

            var sPowerFailCount0 = new Counter(CounterType.S_POWER_FAIL_COUNT_0);
            // The power-fail counters are numbered 0 to 26, and counter n reads meter 743 plus n,
            // so S_POWER_FAIL_COUNT_26 ends the run at 769.
            sPowerFailCount0.Total = GetCounterFromList(743);
            Statistic.AddCounter(printerDevice, sPowerFailCount0);

            var sPowerFailCount1 = new Counter(CounterType.S_POWER_FAIL_COUNT_1);
            sPowerFailCount1.Total = GetCounterFromList(744);
            Statistic.AddCounter(printerDevice, sPowerFailCount1);

            var sPowerFailCount2 = new Counter(CounterType.S_POWER_FAIL_COUNT_2);
            sPowerFailCount2.Total = GetCounterFromList(745);
            Statistic.AddCounter(printerDevice, sPowerFailCount2);

            var sPowerFailCount3 = new Counter(CounterType.S_POWER_FAIL_COUNT_3);
            sPowerFailCount3.Total = GetCounterFromList(746);
            Statistic.AddCounter(printerDevice, sPowerFailCount3);

            var sPowerFailCount4 = new Counter(CounterType.S_POWER_FAIL_COUNT_4);
            sPowerFailCount4.Total = GetCounterFromList(747);
            Statistic.AddCounter(printerDevice, sPowerFailCount4);

            var sPowerFailCount5 = new Counter(CounterType.S_POWER_FAIL_COUNT_5);
            sPowerFailCount5.Total = GetCounterFromList(748);
            Statistic.AddCounter(printerDevice, sPowerFailCount5);

            var sPowerFailCount6 = new Counter(CounterType.S_POWER_FAIL_COUNT_6);
            sPowerFailCount6.Total = GetCounterFromList(749);
            Statistic.AddCounter(printerDevice, sPowerFailCount6);

            var sPowerFailCount7 = new Counter(CounterType.S_POWER_FAIL_COUNT_7);
            sPowerFailCount7.Total = GetCounterFromList(750);
            Statistic.AddCounter(printerDevice, sPowerFailCount7);

            var sPowerFailCount8 = new Counter(CounterType.S_POWER_FAIL_COUNT_8);
            sPowerFailCount8.Total = GetCounterFromList(751);
            Statistic.AddCounter(printerDevice, sPowerFailCount8);

            var sPowerFailCount9 = new Counter(CounterType.S_POWER_FAIL_COUNT_9);
            sPowerFailCount9.Total = GetCounterFromList(752);
            Statistic.AddCounter(printerDevice, sPowerFailCount9);

            var sPowerFailCount10 = new Counter(CounterType.S_POWER_FAIL_COUNT_10);
            sPowerFailCount10.Total = GetCounterFromList(753);
            Statistic.AddCounter(printerDevice, sPowerFailCount10);

            var sPowerFailCount11 = new Counter(CounterType.S_POWER_FAIL_COUNT_11);
            sPowerFailCount11.Total = GetCounterFromList(754);
            Statistic.AddCounter(printerDevice, sPowerFailCount11);

            var sPowerFailCount12 = new Counter(CounterType.S_POWER_FAIL_COUNT_12);
            sPowerFailCount12.Total = GetCounterFromList(755);
            Statistic.AddCounter(printerDevice, sPowerFailCount12);

            var sPowerFailCount13 = new Counter(CounterType.S_POWER_FAIL_COUNT_13);
            sPowerFailCount13.Total = GetCounterFromList(756);
            Statistic.AddCounter(printerDevice, sPowerFailCount13);

            var sPowerFailCount14 = new Counter(CounterType.S_POWER_FAIL_COUNT_14);
            sPowerFailCount14.Total = GetCounterFromList(757);
            Statistic.AddCounter(printerDevice, sPowerFailCount14);

            var sPowerFailCount15 = new Counter(CounterType.S_POWER_FAIL_COUNT_15);
            sPowerFailCount15.Total = GetCounterFromList(758);
            Statistic.AddCounter(printerDevice, sPowerFailCount15);

            var sPowerFailCount16 = new Counter(CounterType.S_POWER_FAIL_COUNT_16);
            sPowerFailCount16.Total = GetCounterFromList(759);
            Statistic.AddCounter(printerDevice, sPowerFailCount16);

            var sPowerFailCount17 = new Counter(CounterType.S_POWER_FAIL_COUNT_17);
            sPowerFailCount17.Total = GetCounterFromList(760);
            Statistic.AddCounter(printerDevice, sPowerFailCount17);

            var sPowerFailCount18 = new Counter(CounterType.S_POWER_FAIL_COUNT_18);
            sPowerFailCount18.Total = GetCounterFromList(761);
            Statistic.AddCounter(printerDevice, sPowerFailCount18);

            var sPowerFailCount19 = new Counter(CounterType.S_POWER_FAIL_COUNT_19);
            sPowerFailCount19.Total = GetCounterFromList(762);
            Statistic.AddCounter(printerDevice, sPowerFailCount19);

            var sPowerFailCount20 = new Counter(CounterType.S_POWER_FAIL_COUNT_20);
            sPowerFailCount20.Total = GetCounterFromList(763);
            Statistic.AddCounter(printerDevice, sPowerFailCount20);

            var sPowerFailCount21 = new Counter(CounterType.S_POWER_FAIL_COUNT_21);
            sPowerFailCount21.Total = GetCounterFromList(764);
            Statistic.AddCounter(printerDevice, sPowerFailCount21);

            var sPowerFailCount22 = new Counter(CounterType.S_POWER_FAIL_COUNT_22);
            sPowerFailCount22.Total = GetCounterFromList(765);
            Statistic.AddCounter(printerDevice, sPowerFailCount22);

            var sPowerFailCount23 = new Counter(CounterType.S_POWER_FAIL_COUNT_23);
            sPowerFailCount23.Total = GetCounterFromList(766);
            Statistic.AddCounter(printerDevice, sPowerFailCount23);

            var sPowerFailCount24 = new Counter(CounterType.S_POWER_FAIL_COUNT_24);
            sPowerFailCount24.Total = GetCounterFromList(767);
            Statistic.AddCounter(printerDevice, sPowerFailCount24);

            var sPowerFailCount25 = new Counter(CounterType.S_POWER_FAIL_COUNT_25);
            sPowerFailCount25.Total = GetCounterFromList(768);
            Statistic.AddCounter(printerDevice, sPowerFailCount25);

            var sPowerFailCount26 = new Counter(CounterType.S_POWER_FAIL_COUNT_26);
            sPowerFailCount26.Total = GetCounterFromList(769);
            Statistic.AddCounter(printerDevice, sPowerFailCount26);

            //digital send
            var sSendScanPages = new Counter(CounterType.S_SENDSCAN_PAGES);
            // The send and scan counters continue straight on from the power-fail run, reading 770
            // to 773, and E_COUNTER_774 follows at 774.
            sSendScanPages.Total = GetCounterFromList(770);
            Statistic.AddCounter(printerDevice, sSendScanPages);

            var sSendScanDocCount17 = new Counter(CounterType.S_SENDSCAN_DOC_COUNT_17);
            sSendScanDocCount17.Total = GetCounterFromList(771);
            Statistic.AddCounter(printerDevice, sSendScanDocCount17);

            var sSendScanPackTiffDocCount0 = new Counter(CounterType.S_SENDSCAN_PACK_TIFF_DOC_COUNT_0);
            sSendScanPackTiffDocCount0.Total = GetCounterFromList(772);
            Statistic.AddCounter(printerDevice, sSendScanPackTiffDocCount0);

            var sScanFileSizeLarge0 = new Counter(CounterType.S_SCAN_FILE_SIZE_LARGE_0);
            sScanFileSizeLarge0.Total = GetCounterFromList(773);
            Statistic.AddCounter(printerDevice, sScanFileSizeLarge0);

            var sCounter774 = new Counter(CounterType.E_COUNTER_774);
            sCounter774.Total = GetCounterFromList(774);
            Statistic.AddCounter(printerDevice, sCounter774);

            var sFaxFormat1 = new Counter(CounterType.S_FAX_FORMAT_1);
            // Meter 801 is the same one read for ENVIOSDIGITAIS.
            sFaxFormat1.Total = GetCounterFromList(801);
            Statistic.AddCounter(printerDevice, sFaxFormat1);

            var sFaxFormat2 = new Counter(CounterType.S_FAX_FORMAT_2);
            // The fax counters after 801 read 802 to 806, then 809 to 812, 815 and 816, 821 and
            // 822, and 825 and 826, each number used once.
            sFaxFormat2.Total = GetCounterFromList(802);
            Statistic.AddCounter(printerDevice, sFaxFormat2);

            var sFaxSizeA4 = new Counter(CounterType.S_FAX_SIZE_A4);
            sFaxSizeA4.Total = GetCounterFromList(803);
            Statistic.AddCounter(printerDevice, sFaxSizeA4);

            var sFaxSizeA3 = new Counter(CounterType.S_FAX_SIZE_A3);
            sFaxSizeA3.Total = GetCounterFromList(804);
            Statistic.AddCounter(printerDevice, sFaxSizeA3);

            var sFaxSizeB4 = new Counter(CounterType.S_FAX_SIZE_B4);
            sFaxSizeB4.Total = GetCounterFromList(805);
            Statistic.AddCounter(printerDevice, sFaxSizeB4);

            var sFaxSizeLtr = new Counter(CounterType.S_FAX_SIZE_LTR);
            sFaxSizeLtr.Total = GetCounterFromList(806);
            Statistic.AddCounter(printerDevice, sFaxSizeLtr);

            var sFaxFormat3 = new Counter(CounterType.S_FAX_FORMAT_3);
            sFaxFormat3.Total = GetCounterFromList(809);
            Statistic.AddCounter(printerDevice, sFaxFormat3);

            var sFaxExpansionHalf = new Counter(CounterType.S_FAX_EXPANSION_HALF);
            sFaxExpansionHalf.Total = GetCounterFromList(810);
            Statistic.AddCounter(printerDevice, sFaxExpansionHalf);

            var sFaxSizeLtrR = new Counter(CounterType.S_FAX_SIZE_LTR_R);
            sFaxSizeLtrR.Total = GetCounterFromList(811);
            Statistic.AddCounter(printerDevice, sFaxSizeLtrR);

            var sFaxFax2 = new Counter(CounterType.S_FAX_FAX_2);
            sFaxFax2.Total = GetCounterFromList(812);
            Statistic.AddCounter(printerDevice, sFaxFax2);

            var sFaxOrigA4FaxA4 = new Counter(CounterType.S_FAX_ORIGA4_FAXA4);
            sFaxOrigA4FaxA4.Total = GetCounterFromList(815);
            Statistic.AddCounter(printerDevice, sFaxOrigA4FaxA4);

            var sFaxA3A4 = new Counter(CounterType.S_FAX_A3_A4);
            sFaxA3A4.Total = GetCounterFromList(816);
            Statistic.AddCounter(printerDevice, sFaxA3A4);

            var sFaxLtrLtr = new Counter(CounterType.S_FAX_LTR_LTR);
            sFaxLtrLtr.Total = GetCounterFromList(821);
            Statistic.AddCounter(printerDevice, sFaxLtrLtr);

            var sFaxLtrA4 = new Counter(CounterType.S_FAX_LTR_A4);
            sFaxLtrA4.Total = GetCounterFromList(822);
            Statistic.AddCounter(printerDevice, sFaxLtrA4);

            var sFaxA3LtrA4Ltr0 = new Counter(CounterType.S_FAX_A3_LTR_A4_LTR_0);
            sFaxA3LtrA4Ltr0.Total = GetCounterFromList(825);
            Statistic.AddCounter(printerDevice, sFaxA3LtrA4Ltr0);

            var sFaxA3LtrA4Ltr1 = new Counter(CounterType.S_FAX_A3_LTR_A4_LTR_1);
            sFaxA3LtrA4Ltr1.Total = GetCounterFromList(826);
            Statistic.AddCounter(printerDevice, sFaxA3LtrA4Ltr1);

            var sBookBindCount = new Counter(CounterType.S_BOOK_BIND_COUNT);
            // The last fixed counters come in pairs of neighbouring meters: book binding at 915
            // and 916, duplex at 917 and 918, mailboxes at 921 and 922, and job counters at 929
            // and 930. After those come the four radar counters at 937 to 940 and the copy write
            // counters at 945 and 946.
            sBookBindCount.Total = GetCounterFromList(915);
            Statistic.AddCounter(printerDevice, sBookBindCount);

            var sCopyBookBindCount = new Counter(CounterType.S_COPY_BOOK_BIND_COUNT);
            sCopyBookBindCount.Total = GetCounterFromList(916);
            Statistic.AddCounter(printerDevice, sCopyBookBindCount);

            var sDuplexA4ToA4Local = new Counter(CounterType.S_DUPLEX_A4_TO_A4_LOCAL);
            sDuplexA4ToA4Local.Total = GetCounterFromList(917);
            Statistic.AddCounter(printerDevice, sDuplexA4ToA4Local);

            var sDuplexA3ToA3Local = new Counter(CounterType.S_DUPLEX_A3_TO_A3_LOCAL);
            sDuplexA3ToA3Local.Total = GetCounterFromList(918);
            Statistic.AddCounter(printerDevice, sDuplexA3ToA3Local);

            var sColorMailboxCountRx = new Counter(CounterType.S_COLOR_MAILBOX_COUNT_RX);
            sColorMailboxCountRx.Total = GetCounterFromList(921);
            Statistic.AddCounter(printerDevice, sColorMailboxCountRx);

            var sMonoMailboxCountRx = new Counter(CounterType.S_MONO_MAILBOX_COUNT_RX);
            sMonoMailboxCountRx.Total = GetCounterFromList(922);
            Statistic.AddCounter(printerDevice, sMonoMailboxCountRx);

            var sJobSupltFeed = new Counter(CounterType.S_JOB_SUPLT_FEED);
            sJobSupltFeed.Total = GetCounterFromList(929);
            Statistic.AddCounter(printerDevice, sJobSupltFeed);

            var sJobSupltCopy = new Counter(CounterType.S_JOB_SUPLT_COPY);
            sJobSupltCopy.Total = GetCounterFromList(930);
            Statistic.AddCounter(printerDevice, sJobSupltCopy);

            var sRadarCountStandard = new Counter(CounterType.S_RADAR_COUNT_STANDARD);
            sRadarCountStandard.Total = GetCounterFromList(937);
            Statistic.AddCounter(printerDevice, sRadarCountStandard);

            var sRadarCountImpress = new Counter(CounterType.S_RADAR_COUNT_IMPRESS);
            sRadarCountImpress.Total = GetCounterFromList(938);
            Statistic.AddCounter(printerDevice, sRadarCountImpress);

            var sRadarCountCopy = new Counter(CounterType.S_RADAR_COUNT_COPY);
            sRadarCountCopy.Total = GetCounterFromList(939);
            Statistic.AddCounter(printerDevice, sRadarCountCopy);

            var sRadarCountSend = new Counter(CounterType.S_RADAR_COUNT_SEND);
            sRadarCountSend.Total = GetCounterFromList(940);
            Statistic.AddCounter(printerDevice, sRadarCountSend);

            var sCopyBLack2BlackWrite = new Counter(CounterType.S_COPY_BLACK_2_BLACK_WRITE);
            sCopyBLack2BlackWrite.Total = GetCounterFromList(945);
            Statistic.AddCounter(printerDevice, sCopyBLack2BlackWrite);

            var sCopyColor2BlackWrite = new Counter(CounterType.S_COPY_COLOR_2_BLACK_WRITE);
            sCopyColor2BlackWrite.Total = GetCounterFromList(946);
            Statistic.AddCounter(printerDevice, sCopyColor2BlackWrite);

            // Reads any further meters declared only as members of CanonDeaultEngineExtraCounters.
            // Each member must follow two rules. First, its name must also exist as a CounterType
            // name, compared without regard to case, or Enum.Parse throws. Second, its name with
            // "c_" removed (case-insensitive after ToLower) must be a plain integer meter number,
            // or Convert.ToInt32 throws. Either failure ends this method partway, after the
            // counters above have already been added.
            foreach (var item in Enum.GetValues(typeof(CanonDeaultEngineExtraCounters)))
            {
                // The counter type is matched by name, not by numeric value, so the two enums can
                // number their members differently.
                var newCounter = new Counter((CounterType)Enum.Parse(typeof(CounterType), item.ToString(), true));
                // A member named, for example, C_950 becomes "c_950", then "950", and finally
                // meter 950. Replace removes every "c_" in the name, not just a leading one.
                var oidCounter = Convert.ToInt32(item.ToString().ToLower().Replace("c_", ""));
                // The meter number goes through the same primary-then-secondary lookup as the
                // fixed counters above, so a member whose number was already read earlier stores
                // the same value again. Members are visited in the order Enum.GetValues returns
                // them, which is sorted by their numeric values, not by the meter number in their
                // names. If the enum has no members, the loop body never runs and the method ends
                // after the fixed list.
                newCounter.Total = GetCounterFromList(oidCounter);
                // Nothing here stops a member whose name matches a CounterType already added
                // above, so that type can reach AddCounter twice for the same device. What happens
                // then is decided by AddCounter.
                Statistic.AddCounter(printerDevice, newCounter);
            }
        }

        /// <summary>
        /// Returns the integer value of one meter, looked up first in the primary table and then in
        /// the secondary table. A meter missing from both tables yields 0. A value that is not
        /// numeric throws FormatException, and one outside the int range throws OverflowException.
        /// </summary>
        private int GetCounterFromList(int number)
        {
            // This default is returned only when the primary table is empty. In every other path,
            // TryGetValue overwrites it, setting it to null when the key is absent.
            var resp = "0";
            // When the primary walk found nothing, the secondary table is not consulted at all and
            // the result is 0.
            if (_primaryCounterList.Count > 0)
            {
                // Both the undotted and the dotted key forms are tried, so the lookup works
                // whichever form the bulk helper stored.
                if (_primaryCounterList.ContainsKey("1.3.6.1.4.1.1602.1.11.1.4.1.4." + number))
                {

                    // When both key forms are stored in the map, the undotted entry is the one
                    // read, because the ContainsKey test checks that form first.
                    _primaryCounterList.TryGetValue("1.3.6.1.4.1.1602.1.11.1.4.1.4." + number, out resp);
                }
                else
                {

                    // When neither key form is present, TryGetValue leaves resp null, which sends
                    // the read on to the secondary table.
                    _primaryCounterList.TryGetValue(".1.3.6.1.4.1.1602.1.11.1.4.1.4." + number, out resp);
                }
                // A missing value and a literal "0" are treated the same way. In both cases the
                // secondary table is tried, so a real zero in the primary table can be replaced by
                // a nonzero secondary value. The match is exact, so values such as "00" or " 0" do
                // not trigger the fallback.
                if (resp == null || resp == "0")
                {
                    // The secondary lookup mirrors the primary one, using its own prefix. For
                    // meter 108, if the primary holds "0" and the secondary key ...3.1.4.108 holds
                    // "2500", the result is 2500. Had the primary held "1234", the secondary map
                    // would not be read and the result would be 1234.
                    if (_secundaryCounterList.ContainsKey("1.3.6.1.4.1.1602.1.11.1.3.1.4." + number))
                    {

                        // A value taken from the secondary map is returned as read, even "0",
                        // since there is no further table to fall back to. Convert.ToInt32 accepts
                        // surrounding white space and a leading sign. A primary value of " 0"
                        // therefore skips the fallback yet still converts to 0, and "-1" converts
                        // to -1.
                        _secundaryCounterList.TryGetValue("1.3.6.1.4.1.1602.1.11.1.3.1.4." + number, out resp);
                    }
                    else
                    {
                        // When the secondary table lacks the key in both forms, resp ends up null.
                        _secundaryCounterList.TryGetValue(".1.3.6.1.4.1.1602.1.11.1.3.1.4." + number, out resp);
                    }
                }
            }
            // Convert.ToInt32 returns 0 for a null string, which covers a meter missing from both
            // tables.
            return Convert.ToInt32(resp);
        }
    }
}

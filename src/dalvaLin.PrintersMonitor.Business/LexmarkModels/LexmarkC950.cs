/*
 * Reads page counters from a Lexmark C950 over SNMP and stores them on the device as one counter
 * per counter type. The override first adds a total, then a mono/colour split, then one counter
 * per paper-size row found in an SNMP table. It then merges every entry in Device.CountersList
 * that shares a type by summing mono, colour and total, and rebuilds the list with one entry per
 * type. Paper-size IDs from the table are turned into counter types by a private switch.
 */
using System.Collections.Generic;
using dalvaLin.Monitor.Business.Counters;
using AgentSDK = FensaTra.SDK.Setup.AgentSDK;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    /// <summary>
    /// Model-specific statistics reader; the constructor only binds the device, and counters are
    /// collected later through LoadCountersList.
    /// </summary>
    public class LexmarkC950 : LexmarkStatistics
    {
        public LexmarkC950(PrinterDevice printerDevice)
        {
            this.Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.Device.Manufacturer}, {this.Device.Model}, {this.Device.IpAddressResolved}");
        }
        /// <summary>
        /// Counters are passed through Statistic.AddCounter first and then merged per type, so run
        /// this once per fresh read to avoid summing counts twice.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.Device);
            Statistic.AddCounter(Device, counter);

            counter = new(CounterType.General);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1.10", this.Device);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1.11", this.Device);
            // The third value is added into Mono, not Color; for example Mono 100, Color 50 and 20
            // here give Mono 120 and Total 170.
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1.13", this.Device);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(Device, counter);


            // Probes table indexes 1 to 199, one SNMP request per index, whether or not the row
            // exists.
            for (int i = 1; i < 200; i++)
            {
                // Rows whose paper-size response does not parse as an integer are skipped, so gaps
                // in the table are tolerated.
                if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.641.6.4.2.2.1.2.1.{i}", this.Device).ToString(), out int lexmarkID))
                {
                    // Unknown paper-size IDs fall back to MainSize, so several rows can share a
                    // counter type here.
                    counter = new(GetCounterTypeFromIDLexmark(lexmarkID));
                    counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.641.6.4.2.2.1.6.1.{i}", this.Device);
                    counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.641.6.4.2.2.1.7.1.{i}", this.Device);
                    counter.Total = counter.Mono + counter.Color;
                    Statistic.AddCounter(Device, counter);
                }
            }

            List<Counter> tempCounterList = [];

            // Each entry is compared with every entry, itself included, so the matching type is
            // always copied and same-type entries are summed; two A4 entries with Mono 10 and 5
            // both yield an A4 entry with Mono 15.
            foreach (var counter1 in this.Device.CountersList)
            {
                Counter notDuplicateCounters = new();
                foreach (var counter2 in this.Device.CountersList)
                {
                    if (counter1.Type == counter2.Type)
                    {
                        notDuplicateCounters.Type = counter1.Type;
                        notDuplicateCounters.Mono += counter2.Mono;
                        notDuplicateCounters.Color += counter2.Color;
                        notDuplicateCounters.Total += counter2.Total;
                    }
                }
                tempCounterList.Add(notDuplicateCounters);
            }

            // The list is rebuilt because the merge above leaves one summed copy per original
            // entry, so duplicated types repeat.
            this.Device.CountersList = [];

            foreach (var counter01 in tempCounterList)
            {
                // Keeps only the first summed entry of each type; the later copies hold the same
                // sums.
                if (!this.Device.CountersList.Exists(e => e.Type == counter01.Type))
                {
                    this.Device.CountersList.Add(counter01);
                }
            }
        }

        /// <summary>
        /// Several IDs map to the same type, for example 64 and 96 to A2 and 13 to Letter like 9,
        /// so their counts are combined by the merge in LoadCountersList.
        /// </summary>
        private static CounterType GetCounterTypeFromIDLexmark(int lemarkPaperSizeID) => lemarkPaperSizeID switch
        {
            3 => CounterType.A3,
            4 => CounterType.A4,

            8 => CounterType.Legal,
            9 => CounterType.Letter,
            10 => CounterType.Executive,

            11 => CounterType.Tabloid,
            12 => CounterType.TabloidExtra,

            13 => CounterType.Letter,
            14 => CounterType.A4Wide,

            15 => CounterType.Universal,
            16 => CounterType.DSize,
            17 => CounterType.ESize,
            18 => CounterType.ASize,
            19 => CounterType.BSize,
            20 => CounterType.CSize,

            64 => CounterType.A2,
            65 => CounterType.A1,
            66 => CounterType.A0,
            67 => CounterType.A6,
            68 => CounterType.A5,
            69 => CounterType.B4,
            70 => CounterType.B5,

            72 => CounterType.Statement,
            73 => CounterType.Folio,
            74 => CounterType.Quarto,
            75 => CounterType.Ledger,
            76 => CounterType.LetterRotated,
            77 => CounterType.LegalRotated,
            78 => CounterType.ExecutiveRotated,

            80 => CounterType.EnvelopeMonarch,
            81 => CounterType.EnvelopeNo9,
            82 => CounterType.EnvelopeNo10,
            83 => CounterType.EnvelopeDL,
            84 => CounterType.EnvelopeC5,
            85 => CounterType.EnvelopeB5,
            86 => CounterType.EnvelopeOther,

            96 => CounterType.A2,
            97 => CounterType.A1,
            98 => CounterType.A0,
            99 => CounterType.A6,
            100 => CounterType.A5,
            101 => CounterType.B4,
            102 => CounterType.B5,

            104 => CounterType.Statement,
            105 => CounterType.Folio,
            106 => CounterType.Quarto,
            107 => CounterType.Ledger,
            108 => CounterType.LetterRotated,
            109 => CounterType.LegalRotated,
            110 => CounterType.ExecutiveRotated,

            112 => CounterType.EnvelopeMonarch,
            113 => CounterType.EnvelopeNo9,
            114 => CounterType.EnvelopeNo10,
            115 => CounterType.EnvelopeDL,
            116 => CounterType.EnvelopeC5,
            117 => CounterType.EnvelopeB5,
            118 => CounterType.EnvelopeOther,

            136 => CounterType.Statement,
            137 => CounterType.Folio,
            138 => CounterType.Quarto,
            139 => CounterType.Ledger,
            140 => CounterType.LetterRotated,
            141 => CounterType.LegalRotated,
            142 => CounterType.ExecutiveRotated,

            _ => CounterType.MainSize
        };
    }
}

/*
 * Reads page counters from the printer's web interface instead of SNMP. LoadCountersList downloads
 * a counters page and GetAllvalues flattens it into integers in document order. SubDiviseValues
 * then sums values at fixed positions into Counter objects appended to Device.CountersList.
 * SamsumgModelType, set in the constructor, decides whether positions 10 to 19 add colour values.
 */
using dalvaLin.Monitor.Business.Counters;
using System;
using System.Collections.Generic;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Enums;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Helpers
{
    public class SamsungJsonModelArray : SamsungStatistics
    {
        /// <summary>
        /// Chooses the position layout used by LoadCountersList. It can be changed after
        /// construction and takes effect on the next load.
        /// </summary>
        public SamsumgModelType SamsumgModelType
        {
            get;
            set;
        }

        public SamsungJsonModelArray(Monitor.Business.PrinterDevice printerDevice, SamsumgModelType type)
        {
            Device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: Samsung 3 requested from printer => " + this.Device.Model + " with ip => " + this.Device.IpAddressResolved);
            SamsumgModelType = type;
        }

        /// <summary>
        /// Downloads the counters page and maps its numbers, by position, to counters. Colour
        /// models also read the second block of ten values.
        /// </summary>
        public override void LoadCountersList()
        {
            // The page is fetched over plain HTTP from the device's resolved address.
            string url = "http://" + Device.IpAddressResolved + "/sws.application/information/countersTotalData.sws";
            string json;
            if (TryDownloadJson(url, out json))
            {
                FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{Device.Model} ({Device.IpAddressResolved}) using parser web counters loader. Url: {url}");
                int[] allValues = GetAllvalues(json);
                // The list is created only when it is null, so counters already in it are kept and
                // new ones are appended.
                Device.CountersList ??= [];
                switch (SamsumgModelType)
                {
                    case SamsumgModelType.ColorLaserPrinter:
                    case SamsumgModelType.ColorMultifunctional:
                    // Unknow shares the colour layout, so it needs at least 20 values.
                    case SamsumgModelType.Unknow:
                        {
                            // Indexes up to 19 are read, so a shorter list is skipped instead of
                            // throwing.
                            if (allValues.Length < 20)
                                break;
                            // For example, values[4]=100, [9]=50, [14]=20 and [19]=0 give Mono
                            // 150, Color 20 and Total 170.
                            this.SubDiviseValues(allValues, CounterType.Total, new int[] { 4, 9 }, new int[] { 14, 19 }, Device.CountersList);
                            this.SubDiviseValues(allValues, CounterType.BlackAndWhitePrint, new int[] { 0, 5, 3, 8 }, new int[] { 10, 15, 13, 18 }, Device.CountersList);
                            this.SubDiviseValues(allValues, CounterType.BlackAndWhiteReports, new int[] { 1, 6 }, new int[] { 11, 16 }, Device.CountersList);
                            // Indexes 5 and 8 also feed BlackAndWhitePrint, and 6 and 7 feed
                            // Reports and Fax, so one value can count in two counters.
                            this.SubDiviseValues(allValues, CounterType.BlackAndWhite, new int[] { 5, 6, 7, 8 }, new int[] { 15, 16, 17, 18 }, Device.CountersList);
                            this.SubDiviseValues(allValues, CounterType.BlackAndWhiteFax, new int[] { 2, 7 }, new int[] { 12, 17 }, Device.CountersList);
                        }
                        break;
                    default:
                        {
                            // Mono-only models read indexes up to 9.
                            if (allValues.Length < 10)
                                break;
                            // The empty colour arrays leave Color at 0, so Total equals Mono.
                            this.SubDiviseValues(allValues, CounterType.Total, new int[] { 4, 9 }, new int[] { }, Device.CountersList);
                            this.SubDiviseValues(allValues, CounterType.BlackAndWhitePrint, new int[] { 0, 5, 3, 8 }, new int[] { }, Device.CountersList);
                            this.SubDiviseValues(allValues, CounterType.BlackAndWhiteReports, new int[] { 1, 6 }, new int[] { }, Device.CountersList);
                            this.SubDiviseValues(allValues, CounterType.BlackAndWhite, new int[] { 5, 6, 7, 8 }, new int[] { }, Device.CountersList);
                            this.SubDiviseValues(allValues, CounterType.BlackAndWhiteFax, new int[] { 2, 7 }, new int[] { }, Device.CountersList);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Sums the mono and colour values at the given indexes into one counter. A counter whose
        /// total is zero is not added.
        /// </summary>
        private void SubDiviseValues(int[] array, CounterType type, int[] monoIndexes, int[] colorIndexes, List<Monitor.Business.Counters.Counter> countersReference)
        {
            Monitor.Business.Counters.Counter counter = new Monitor.Business.Counters.Counter(type);
            counter.Mono = 0;
            counter.Color = 0;
            // There is no bounds check here. The callers' length checks keep every index within
            // the array.
            foreach (int i in monoIndexes)
                counter.Mono += array[i];

            foreach (int i in colorIndexes)
                counter.Color += array[i];
            counter.Total = counter.Mono + counter.Color;

            // A total of zero or less is skipped, so a counter type can be absent from the list.
            if (counter.Total > 0)
                countersReference.Add(counter);
        }

        int[] GetAllvalues(string json)
        {
            List<int> values = new List<int>();

            // Strips all JSON punctuation and whitespace, splits on commas and keeps only parts
            // that parse as int. "[1, 2, \"a\"]" gives {1, 2}.
            string[] allValues = SamsumgCLXExtension.Remove(json, "\n", "\r", "\t", " ", "\"", "]", "[", "{", "}").Split(',');
            foreach (string value in allValues)
            {
                int number;
                if (int.TryParse(value, out number))
                {
                    values.Add(number);
                }
            }

            return values.ToArray();
        }
        /// <summary>
        /// Always returns true when it returns. A download failure is rethrown to the caller
        /// instead of returning false.
        /// </summary>
        private static bool TryDownloadJson(string uri, out string json)
        {
            // The client is disposed in finally, whether the download succeeds or throws.
            System.Net.WebClient client = new System.Net.WebClient();
            try
            {

                json = client.DownloadString(uri);
                return true;
            }
            catch
            {
                throw;
            }
            finally
            {
                client.Dispose();
            }
        }
    }

}

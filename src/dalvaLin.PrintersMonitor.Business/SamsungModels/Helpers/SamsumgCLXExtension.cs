/*
 * Removes every occurrence of each symbol from json, one symbol after another in the order given,
 * so each removal works on the text left by the ones before it.
 */
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Helpers
{
    public static class SamsumgCLXExtension
    {
        public static string Remove(string json, params string[] symbolsToRemove)
        {
            string jsonModified = json;
            foreach (string symbol in symbolsToRemove)
            {
                jsonModified = jsonModified.Replace(symbol, "");
            }
            return jsonModified;
        }
    }
}

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Helpers
{
    /// <summary>One "name": value line of a Samsung JSON page.</summary>
    public class JsonObject
    {
        public string Name { get; set; }

        /// <summary>Returns null for a line that holds no "name": value pair.</summary>
        public static JsonObject Parse(string line)
        {
            int colon = line.IndexOf(':');
            if (colon <= 0)
                return null;

            string name = line.Substring(0, colon).Trim().Trim('"', '\'').Trim();
            return name.Length == 0 ? null : new JsonObject { Name = name };
        }
    }
}

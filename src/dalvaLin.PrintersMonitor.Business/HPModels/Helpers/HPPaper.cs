/*
 * Five public string fields describe one paper entry; the class has no behavior.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers
{
    public class HpPaper
    {
        public string OID;
        public string Value;
        public string PaperType;
        public string Color;
        public string MediaType;
    }
}

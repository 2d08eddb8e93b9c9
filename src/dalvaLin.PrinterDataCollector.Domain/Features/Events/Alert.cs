/*
 * Alert record with integer codes and a description, all zero or empty by default.
 */
namespace dalvaLin.PrinterDataCollector.Domain.Features.Events
{
    public class Alert
    {
        public int Severity { get; set; }
        public int Training { get; set; }
        public int Unit { get; set; }
        public int Location { get; set; }
        public int DescriptionCode { get; set; }
        public string Description { get; set; }
        public string DateRaised { get; set; }

        public Alert()
        {
            Severity = 0;
            Training = 0;
            Unit = 0;
            Location = 0;
            DescriptionCode = 0;
            Description = string.Empty;
            // Set from local time at construction. The '/' and ':' in the pattern are replaced by
            // the current culture's separators, so the text follows the thread culture.
            DateRaised = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        }
    }
}

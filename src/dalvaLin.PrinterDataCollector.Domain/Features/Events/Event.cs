/*
 * Printer event record. A new instance starts unsent, unsaved, unsolved and open, with
 * PrinterDeviceID 0.
 */
namespace dalvaLin.PrinterDataCollector.Domain.Features.Events;

public class Event
{
    public int Id { get; set; }
    public string DateRaised { get; set; }
    public string DateSolved { get; set; }
    public int Unit { get; set; }
    public int DescriptionCode { get; set; }
    public string Description { get; set; }
    public int Location { get; set; }
    public int Training { get; set; }
    public bool IsSolved { get; set; }
    public bool IsSent { get; set; }
    public bool IsSaved { get; set; }
    public bool IsClosed { get; set; }
    public int Severity { get; set; }
    public int PrinterDeviceID { get; set; }

    public Event()
    {
        Id = 0;
        // Stamped with local time as text when constructed. The '/' and ':' in the pattern become
        // the current culture's date and time separators.
        DateRaised = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        // Stays null, not empty, until assigned; IsSolved is a separate flag that starts false.
        DateSolved = null;
        DescriptionCode = 0;
        Description = string.Empty;
        Location = 0;
        Training = 0;
        Unit = 0;
        IsSolved = false;
        IsSent = false;
        IsSaved = false;
        IsClosed = false;
        Severity = 0;
        PrinterDeviceID = 0;
    }
}

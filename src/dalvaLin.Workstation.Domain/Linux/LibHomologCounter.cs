/*
 * A counter reading: time read, total, colour and black counts, and type, empty unless set.
 */
namespace dalvaLin.Workstation.Domain.Linux;

public class LibHomologCounter
{
    public DateTime DateTimeRead { get; set; }
    public int Number { get; set; }
    public int NumberColor { get; set; }
    public int NumberBlack { get; set; }
    public string Type { get; set; } = string.Empty;
}

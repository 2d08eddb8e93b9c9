/*
 * One counter reading: total, mono and color counts, a type label and read time.
 */
using System.Diagnostics.CodeAnalysis;

namespace dalvaLin.Workstation.Domain.Printers;

[ExcludeFromCodeCoverage]
public class Counter
{
    public int Total { get; set; }
    public int Mono { get; set; }
    public int Color { get; set; }
    public string Type { get; set; }
    public DateTime ReadAt { get; set; }
}

/*
 * Counter and supply payload under schema version "1.0.0"; both lists stay null until assigned.
 */
using dalvaLin.Workstation.Domain.Printers;

namespace dalvaLin.Workstation.Domain.Orbix;

public class RawData
{
    public string SchemaVersion { get; }
    public List<Counter>? Counters { get; set; }
    public List<Supply>? Supplies { get; set; }

    public RawData()
    {
        SchemaVersion = "1.0.0";
    }
}

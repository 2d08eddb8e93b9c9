/*
 * Stored pause state of one named printer queue and the time of its last change.
 */
using dalvaLin.Workstation.Domain.Data;

namespace dalvaLin.Workstation.Domain.Spool.Entities;

public class QueuePauseStatus : EntityBase
{
    public string PrinterName { get; set; } = string.Empty;
    public bool IsPaused { get; set; }
    public DateTime LastChange { get; set; }
}

/*
 * Stored filter entry pairing a manufacturer and model with a filter type.
 */
using dalvaLin.Workstation.Domain.Data;

namespace dalvaLin.Workstation.Domain.Settings.SDKSettings;

public class FilterModels : EntityBase
{
    public string Manufacturer { get; set; }
    public string Model { get; set; }
    public string FilterType { get; set; }

}

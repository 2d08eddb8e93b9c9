namespace dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers
{
    /// <summary>
    /// prtMarkerSuppliesSupplyUnit values (RFC 3805) that the HP readers compare Supply.Unit with.
    /// </summary>
    public enum SupplyCapacityUnit
    {
        Other = 1,
        Percentage = 19
    }
}

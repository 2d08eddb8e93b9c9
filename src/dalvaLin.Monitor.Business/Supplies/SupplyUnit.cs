namespace dalvaLin.Monitor.Business.Supplies
{
    /// <summary>
    /// Unit of a supply's capacity and level: the Printer MIB prtMarkerSuppliesSupplyUnit numbers
    /// (RFC 3805) that Supply.Unit holds as read from .1.3.6.1.2.1.43.11.1.1.7.
    /// </summary>
    public enum SupplyUnit
    {
        Other = 1,
        Unknown = 2,
        Unknow = Unknown,
        TenThousandthsOfInches = 3,
        Impressions = 7,
        Pages = Impressions,
        SheetsCapacity = 8,
        TenthsOfGrams = 13,
        Item = 18,
        Units = Item,
        Percent = 19,
        Remaining = 20
    }
}

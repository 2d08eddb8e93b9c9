namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums
{
    /// <summary>
    /// Id byte of an entry in the Brother counter block (Parser casts the hex byte to it); the
    /// models pick the totals by these members.
    /// </summary>
    public enum BrotherHexId : byte
    {
        TotalMono = 0x01,
        TotalColor = 0x02,
        TotalDuplexPrint = 0x03,
        TotalDuplexPrintMono = 0x04,
        TotalDuplexPrintColor = 0x05,
        TotalSquareMeters = 0x06
    }

    /// <summary>Id byte of an entry in the Brother replace-count block.</summary>
    public enum BrotherHexReplaceCountID : byte
    {
    }

    /// <summary>Id byte of an entry in the Brother next-care block.</summary>
    public enum BrotherHexNextCareID : byte
    {
    }
}

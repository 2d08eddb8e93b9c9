namespace dalvaLin.Monitor.Business.EventMessages
{
    /// <summary>
    /// Status codes a supply level can carry instead of an amount: the Printer MIB's -2 (unknown) and
    /// -3 (some remaining, Ok), -4 for a low supply and 0 for an empty one.
    /// </summary>
    public enum SupplyEventMessageType
    {
        SuppliesAreOut = 0,
        UnknownLevel = -2,
        Ok = -3,
        SuppliesAreLow = -4
    }
}

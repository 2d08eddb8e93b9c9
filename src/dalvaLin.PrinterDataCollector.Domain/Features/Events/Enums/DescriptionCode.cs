/*
 * Alert description codes, grouped into blocks by number range. A number with no matching member
 * still casts to this enum without error but has no name, so switches over it need a default
 * branch.
 */
namespace dalvaLin.PrinterDataCollector.Domain.Features.Events.Enums;

public enum DescriptionCode
{
    /// <summary>
    /// PrinterOffline is -1, the only negative member; every other value is positive.
    /// </summary>
    PrinterOffline = -1,
    Other = 1,
    Unknown = 2,
    CoverOpen = 3,
    CoverClosed = 4,
    InterlockOpen = 5,
    InterlockClosed = 6,
    ConfigurationChange = 7,
    Jam = 8,

    /// <summary>
    /// The subunit conditions continue the general codes without a gap, from 9 through 38.
    /// </summary>
    SubunitMissing = 9,
    SubunitLifeAlmostOver = 10,
    SubunitLifeOver = 11,
    SubunitAlmostEmpty = 12,
    SubunitEmpty = 13,
    SubunitAlmostFull = 14,
    SubunitFull = 15,
    SubunitNearLimit = 16,
    SubunitAtLimit = 17,
    SubunitOpened = 18,
    SubunitClosed = 19,
    SubunitTurnedOn = 20,
    SubunitTurnedOff = 21,
    SubunitOffline = 22,
    SubunitPowerSaver = 23,
    SubunitWarmingUp = 24,
    SubunitAdded = 25,
    SubunitRemoved = 26,
    SubunitResourceAdded = 27,
    SubunitResourceRemoved = 28,
    SubunitRecoverableFailure = 29,
    SubunitUnrecoverableFailure = 30,
    SubunitRecoverableStorageError = 31,
    SubunitUnrecoverableStorageError = 32,
    SubunitMotorFailure = 33,
    SubunitMemoryExhausted = 34,
    SubunitUnderTemperature = 35,
    SubunitOverTemperature = 36,
    SubunitTimingFailure = 37,
    SubunitThermistorFailure = 38,
        
    /// <summary>
    /// The door and power group runs from 501 to 507.
    /// </summary>
    DoorOpen = 501,
    DoorClosed = 502,
    PowerUp = 503,
    PowerDown = 504,
    PrinterNMSReset = 505,
    PrinterManualReset = 506,
    PrinterReadyToPrint = 507,
    
    /// <summary>
    /// The input tray group runs from 801 to 813.
    /// </summary>
    InputMediaTrayMissing = 801,
    InputMediaSizeChange = 802,
    InputMediaWeightChange = 803,
    InputMediaTypeChange = 804,
    InputMediaColorChange = 805,
    InputMediaFormPartsChange = 806,
    InputMediaSupplyLow = 807,
    InputMediaSupplyEmpty = 808,
    InputMediaChangeRequest = 809,
    InputManualInputRequest = 810,
    InputTrayPositionFailure = 811,
    InputTrayElevationFailure = 812,
    InputCannotFeedSizeSelected =	813,
    
    /// <summary>
    /// The output tray group runs from 901 to 904.
    /// </summary>
    OutputMediaTrayMissing = 901,
    OutputMediaTrayAlmostFull = 902,
    OutputMediaTrayFull = 903,
    OutputMailboxSelectFailure = 904,
    
    /// <summary>
    /// The fuser group runs from 1001 to 1005.
    /// </summary>
    MarkerFuserUnderTemperature = 1001,
    MarkerFuserOverTemperature = 1002,
    MarkerFuserTimingFailure = 1003,
    MarkerFuserThermistorFailure = 1004,
    MarkerAdjustingPrintQuality = 1005,
    
    /// <summary>
    /// The consumables group runs from 1101 to 1115 and covers toner, ink, ribbon, waste, OPC and
    /// developer.
    /// </summary>
    MarkerTonerEmpty = 1101,
    MarkerInkEmpty = 1102,
    MarkerPrintRibbonEmpty = 1103,
    MarkerTonerAlmostEmpty = 1104,
    MarkerInkAlmostEmpty = 1105,
    MarkerPrintRibbonAlmostEmpty = 1106,
    MarkerWasteTonerReceptacleAlmostFull = 1107,
    MarkerWasteInkReceptacleAlmostFull = 1108,
    MarkerWasteTonerReceptacleFull = 1109,
    MarkerWasteInkReceptacleFull = 1110,
    MarkerOpcLifeAlmostOver = 1111,
    MarkerOpcLifeOver = 1112,
    MarkerDeveloperAlmostEmpty = 1113,
    MarkerDeveloperEmpty = 1114,
    MarkerTonerCartridgeMissing = 1115,

    /// <summary>
    /// The media path group runs from 1301 to 1304.
    /// </summary>
    MediaPathMediaTrayMissing = 1301,
    MediaPathMediaTrayAlmostFull = 1302,
    MediaPathMediaTrayFull = 1303,
    MediaPathCannotDuplexMediaSelected = 1304,
    
    /// <summary>
    /// The interpreter group starts at 1501.
    /// </summary>
    InterpreterMemoryIncrease = 1501,
    InterpreterMemoryDecrease = 1502,
    InterpreterCartridgeAdded = 1503,
    InterpreterCartridgeDeleted = 1504,
    InterpreterResourceAdded = 1505,
    InterpreterResourceDeleted = 1506,
    InterpreterResourceUnavailable = 1507,
    /// <summary>
    /// No member has 1508, so this group jumps from 1507 to 1509.
    /// </summary>
    InterpreterComplexPageEncountered = 1509,

    /// <summary>
    /// This is the only member in the 1800 range.
    /// </summary>
    AlertRemovalOfBinaryChangeEntry = 1801,
    
}

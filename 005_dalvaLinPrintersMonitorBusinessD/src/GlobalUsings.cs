// The Canon model files log through the short alias "ndp" and five Xerox model files call Log.Debug
// bare; both mean the agent SDK's AgentSDK.
global using ndp = FensaTra.SDK.Setup.AgentSDK;
global using static FensaTra.SDK.Setup.AgentSDK;
// Four other Xerox/FujiFilm readers name the colour-level kind declared in XeroxWorkCentre7435.
global using ColorLevelType = dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.XeroxWorkCentre7435.ColorLevelType;

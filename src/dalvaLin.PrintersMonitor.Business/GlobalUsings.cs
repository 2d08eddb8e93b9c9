// Five Xerox model files call Log.Debug bare: the agent SDK's AgentSDK.Log.
global using static FensaTra.SDK.Setup.AgentSDK;
// Four other Xerox/FujiFilm readers name the colour-level kind declared in XeroxWorkCentre7435.
global using ColorLevelType = dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.XeroxWorkCentre7435.ColorLevelType;

/*
 * Plain data carrier describing an agent's printer-search status, filled in by
 * StatusService.ToStatus.
 */
namespace dalvaLin.Sdk.DataCollector.Domain.Status
{
    public class StatusInfo
    {
        public string AgentToken { get; set; }
        public int PrintersFound { get; set; }
        public bool IsSearchFinished { get; set; }
        public bool CantDoSearch { get; set; }
    }
}

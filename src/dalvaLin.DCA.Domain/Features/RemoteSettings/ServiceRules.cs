/*
 * A list of per-service rules, each with a name and install and active flags, plus queries over
 * that list: all names, all names except the queues monitor, and whether a named service is to be
 * active.
 */
using System.Collections.Generic;
using System.Linq;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;

namespace dalvaLin.DCA.Domain.Features.RemoteSettings;

public class Rule
{
    public string ServiceName { get; set; }
    public bool Install { get; set; }
    public bool Active { get; set; }

    public Rule()
    {
        ServiceName = string.Empty;
    }
    
    public override string ToString() => ServiceName + " is " + (Active ? "enabled" : "disabled") + " on Orbix";
}

public class ServiceRules
{
    public List<Rule> Rules { get; set; }
    
    public ServiceRules()
    {
        Rules = new List<Rule>();
    }
    
    /// <summary>
    /// Keeps the list order and any duplicate names.
    /// </summary>
    public List<string> GetAllServiceNames() => Rules.Select(r => r.ServiceName).ToList();
    
    /// <summary>
    /// TORRELIOQueuesMonitor is left out of the manageable names, matched in any letter case.
    /// </summary>
    public List<string> GetAllManageableServiceNames() => Rules.Where(r => !r.ServiceName.Equals(ServiceNames.QueuesMonitor, System.StringComparison.InvariantCultureIgnoreCase)).Select(r => r.ServiceName).ToList();

    /// <summary>
    /// The name match ignores case under the invariant culture, the first matching rule wins, and
    /// an unknown name gives false; e.g. "Printer" against a rule "PRINTER" with Active true
    /// returns true.
    /// </summary>
    public bool GetRuleToActivate(string serviceName) => Rules.Find(r => r.ServiceName.Equals(serviceName, System.StringComparison.InvariantCultureIgnoreCase))?.Active ?? false;
}

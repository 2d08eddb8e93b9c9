/*
 * Wraps a list of Rule objects; Rules stays null until assigned.
 */
using System.Collections.Generic;

namespace dalvaLin.DCA.Domain.Features.RemoteSettings
{
    public class RemoteOrbixRules
    {
        public List<Rule> Rules { get; set; }
    }
}

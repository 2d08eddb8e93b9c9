/*
 * Stored name and value pair with an inherited integer Id.
 */
using dalvaLin.Workstation.Domain.Data;

namespace dalvaLin.Workstation.Domain.Parameters
{
    public class Parameter : EntityBase
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}

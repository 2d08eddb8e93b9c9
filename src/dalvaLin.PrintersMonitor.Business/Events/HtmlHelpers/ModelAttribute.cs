using System;

namespace dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers
{
    /// <summary>
    /// The printer model names (as the printer reports them) that a model class was written for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ModelAttribute : Attribute
    {
        public string Name { get; }

        public ModelAttribute(string name)
        {
            Name = name;
        }
    }
}

using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers
{
    /// <summary>
    /// A model whose counters are on a web page: the page address and the labels read there.
    /// </summary>
    public interface IModelWebProvider
    {
        string Link { get; }

        ModelWebCounter[] ModelWebCounters { get; }
    }

    /// <summary>
    /// One counter of a model's web page: its label ("row; column") and where the value goes.
    /// </summary>
    public class ModelWebCounter
    {
        public string Label { get; }
        public CounterType Type { get; }
        public bool IsMono { get; }
        public bool IsColor { get; }

        public ModelWebCounter(string label, CounterType type, bool isMono, bool isColor)
        {
            Label = label;
            Type = type;
            IsMono = isMono;
            IsColor = isColor;
        }
    }
}

using System;

namespace dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers
{
    /// <summary>
    /// An HtmlHelper over a piece of page the caller already holds (a table slice, a cell),
    /// optionally cleared at once. It adds the sum of every value found right of a label.
    /// </summary>
    public class HtmlParser : HtmlHelper
    {
        public HtmlParser(string content, bool clear = false)
        {
            Content = content ?? string.Empty;
            if (clear)
            {
                ClearAll();
            }
        }

        /// <summary>
        /// Adds up the numbers right of every occurrence of the label in the cleared text, for
        /// example the "a4" rows of each paper type; ValueBuffer holds the sum. False when no
        /// occurrence has a number after it.
        /// </summary>
        public bool GetAllValuesAtRigthOf(string value)
        {
            string text = ClearHtml(Content);
            string label = Compact(value);
            if (label.Length == 0)
            {
                return false;
            }

            int sum = 0;
            bool found = false;
            int index = text.IndexOf(label, StringComparison.Ordinal);
            while (index > -1)
            {
                if (ReadNumber(text, index + label.Length))
                {
                    sum += ValueBuffer;
                    found = true;
                }
                index = text.IndexOf(label, index + label.Length, StringComparison.Ordinal);
            }

            ValueBuffer = sum;
            return found;
        }
    }
}

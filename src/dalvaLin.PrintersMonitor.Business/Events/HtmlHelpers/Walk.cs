using System;

namespace dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers
{
    /// <summary>
    /// Moves through a text to a place from which a label is searched.
    /// </summary>
    public interface IStringWalker
    {
        /// <summary>
        /// The position after the walk, or -1 when the text does not hold the way.
        /// </summary>
        int Move(string text, int startIndex);
    }

    /// <summary>
    /// Walks past each mark in turn, for example new Walk("cmputodecarasdelpapel", "impresas")
    /// stops right after the "impresas" that follows the page-count heading. Marks are compared
    /// in their cleared form (see HtmlHelper).
    /// </summary>
    public class Walk : IStringWalker
    {
        private readonly string[] _marks;

        public Walk(params string[] marks)
        {
            _marks = marks ?? Array.Empty<string>();
        }

        public int Move(string text, int startIndex)
        {
            int position = startIndex;
            foreach (string mark in _marks)
            {
                string step = HtmlHelper.Compact(mark);
                int index = text.IndexOf(step, position, StringComparison.Ordinal);
                if (index < 0)
                {
                    return -1;
                }
                position = index + step.Length;
            }

            return position;
        }
    }
}

namespace Solviro.LPFR.Reports
{
    /// <summary>
    /// Builds a journal as a list of text lines, Width characters wide.
    /// </summary>
    public abstract class JournalGeneratorBase
    {
        /// <summary>
        /// A line of the journal.
        /// </summary>
        protected class Line
        {
            /// <summary>
            /// Gets or sets the text.
            /// </summary>
            public string Text { get; set; } = "";
        }

        /// <summary>
        /// Gets or sets the line width in characters.
        /// </summary>
        protected int Width { get; set; }

        /// <summary>
        /// Gets the lines so far.
        /// </summary>
        protected List<Line> Items { get; } = new List<Line>();

        /// <summary>
        /// Adds the text centred in the width, the rest of the line filled with fill on both sides;
        /// longer text goes on to further lines, each centred.
        /// </summary>
        protected void appendCenteredText(string? text, char fill)
        {
            foreach (var line in formatCentar(text, null, fill))
                appendText(line, false);
        }

        /// <summary>
        /// Centres first and second, with a space between, as appendCenteredText does; returns the lines.
        /// </summary>
        protected List<string> formatCentar(string? first, string? second, char fill)
        {
            var text = second == null ? first : $"{first} {second}";
            return split(text).Select(l => l.PadLeft((Width + l.Length) / 2, fill).PadRight(Width, fill)).ToList();
        }

        /// <summary>
        /// Adds the text as a line; with wrap, text longer than the width goes on to further lines.
        /// </summary>
        protected void appendText(string text, bool wrap)
        {
            foreach (var line in wrap ? split(text) : new List<string> { text })
                Items.Add(new Line { Text = line });
        }

        /// <summary>
        /// Formats one line of four columns: c1 from the left edge, c2 ending at character end2,
        /// c3 ending at character end3 and c4 ending at the right edge.
        /// </summary>
        protected string formatColumns(string c1, string c2, string c3, string c4, int end2, int end3)
        {
            return alignEnd(alignEnd(alignEnd(c1, c2, end2), c3, end3), c4, Width);
        }

        /// <summary>
        /// Adds a line with left at the left edge and right ending at the right edge.
        /// </summary>
        protected void appendSpaceBetweenText(string left, string right)
        {
            appendText(alignEnd(left, right, Width), false);
        }

        // Appends value so that it ends at character end, with at least one space before it.
        static string alignEnd(string text, string value, int end)
        {
            return text + new string(' ', Math.Max(1, end - text.Length - value.Length)) + value;
        }

        // Cuts the text into lines of at most Width characters; no text gives one empty line.
        List<string> split(string? text)
        {
            text ??= "";
            var lines = new List<string>();
            for (int i = 0; i < text.Length; i += Width)
                lines.Add(text.Substring(i, Math.Min(Width, text.Length - i)));
            if (lines.Count == 0)
                lines.Add("");
            return lines;
        }
    }
}

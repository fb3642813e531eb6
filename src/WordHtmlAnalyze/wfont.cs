/*
 * Font state analyzers fill: colour text, size and four style flags.
 */
namespace WordHtmlAnalyze
{
    struct wfont
    {
        public string color;
        public double size;
        public bool I, B, sup, sub;
    }
}

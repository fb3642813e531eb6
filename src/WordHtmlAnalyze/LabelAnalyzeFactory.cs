/*
 * Maps a tag name to a new analyzer for an HTML fragment. Sub, sup, italic, bold, span, underline
 * and emphasis analyzers receive the owner, the fragment and a LabelType. Image and context
 * analyzers receive only the fragment. The table, row and cell begin and end markers are built
 * with no arguments.
 */
namespace WordHtmlAnalyze
{
    class LabelAnalyzeFactory
    {
        public static ILabelAnalyzer CreateLabelAnaylyzer(NestLabelAnalyzer Owner, string sLabel, string html)
        {
            ILabelAnalyzer LabelAnaylyzer = null;
            // The name is matched exactly and case-sensitively. Any unlisted name, such as "p" or
            // "B", falls to default, and null is returned, so the result must be null-checked.
            switch (sLabel)
            {
                case "sub":
                    LabelAnaylyzer = new SubLabelAnalyzer(Owner, html, LabelType.sub);
                    break;
                case "sup":
                    LabelAnaylyzer = new SupLabelAnalyzer(Owner, html, LabelType.sup);
                    break;
                case "i":
                    LabelAnaylyzer = new ItalicLabelAnalyzer(Owner, html, LabelType.i);
                    break;
                case "b":
                    LabelAnaylyzer = new BLabelAnalyzer(Owner, html, LabelType.b);
                    break;
                case "span":
                    LabelAnaylyzer = new SpanLabelAnalyzer(Owner, html, LabelType.span);
                    break;
                case "img":
                    // The owner is not passed here, nor for "context" or the table markers.
                    LabelAnaylyzer = new PicLabelAnalyzer(html);
                    break;
                case "context":
                    LabelAnaylyzer = new ContextAnalyzer(html);
                    break;
                case "tablebeg":
                    LabelAnaylyzer = new TableBegLabelAnalyzer();
                    break;
                case "tableend":
                    LabelAnaylyzer = new TableEndLabelAnalyzer();
                    break;
                case "trbeg":
                    LabelAnaylyzer = new TRBegLabelAnalyzer();
                    break;
                case "trend":
                    LabelAnaylyzer = new TREndLabelAnalyzer();
                    break;
                case "tdbeg":
                    LabelAnaylyzer = new TDBegLabelAnalyzer();
                    break;
                case "tdend":
                    LabelAnaylyzer = new TDEndLabelAnalyzer();
                    break;
                case "u":
                    LabelAnaylyzer = new ULLabelAnaylzer(Owner, html, LabelType.u);
                    break;
                case "em":
                    // "em" is paired with LabelType.udot, and its analyzer writes <udot> marks,
                    // not <em>.
                    LabelAnaylyzer = new emLabelAnalyzer(Owner, html, LabelType.udot);
                    break;
                default:
                    break;
            }
            return LabelAnaylyzer;

        }
    }
}

/*
 * Converts an emphasis-dot fragment into its nested content's text wrapped in <udot> and </udot>.
 */
using System;
using Microsoft.Office.Interop.Word;

namespace WordHtmlAnalyze
{
    class emLabelAnalyzer : NestLabelAnalyzer
    {
        const string stdot = "<udot>";
        const string eddot = "</udot>";

        public emLabelAnalyzer(NestLabelAnalyzer Owner, string html, LabelType ltype)
            : base(Owner, html, ltype)
        { }
        /// <summary>
        /// Emphasis sets no font flag; its mark comes only from ConvertToText.
        /// </summary>
        protected override void SetFontProperty()
        {
        }

        protected override void BuildSubLabelList()
        {
            // Example: for "<span style='font-emphasize:dot'>ab</span>", what follows the first
            // ">" minus seven characters is "ab".
            int indexbeg = htmltext.IndexOf(">");
            // The 7 drops the trailing "</span>": an emphasis fragment is always a span styled
            // font-emphasize:dot (see NestLabelAnalyzer.BuildSubLabelList).
            htmltext = htmltext.Substring(indexbeg + 1, htmltext.Length - indexbeg - 1 - 7);
            base.BuildSubLabelList();
        }

        public override string ConvertToText()
        {
            string strhtml = stdot;
            strhtml += base.ConvertToText();
            strhtml += eddot;

            return strhtml;
        }
    }
}

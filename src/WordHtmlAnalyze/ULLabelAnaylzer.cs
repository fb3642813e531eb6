/*
 * Rebuilds an underlined fragment as <u> tags around its nested content's converted text.
 */
using System;

namespace WordHtmlAnalyze
{
    class ULLabelAnaylzer : NestLabelAnalyzer
    {
        public ULLabelAnaylzer(NestLabelAnalyzer Owner, string html, LabelType ltype)
            : base(Owner, html, ltype)
        { }

        public override string ConvertToText()
        {
            string strhtml = "<u>";
            strhtml += base.ConvertToText();
            strhtml += "</u>";

            return strhtml;
        }

        protected override void BuildSubLabelList()
        {
            int indexbeg = htmltext.IndexOf(">");
            // The 4 drops the trailing "</u>": for "<u>ab</u>", indexbeg is 2, and Substring(3, 2)
            // keeps "ab".
            htmltext = htmltext.Substring(indexbeg + 1, htmltext.Length - indexbeg - 1 - 4);
            base.BuildSubLabelList();
        }

        protected override void SetFontProperty()
        {
            
        }
    }
}

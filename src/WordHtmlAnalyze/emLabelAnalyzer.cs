using System;
using Microsoft.Office.Interop.Word;

namespace WordHtmlAnalyze
{
    class emLabelAnalyzer : NestLabelAnalyzer
    {
        /// <summary>
        /// Emphasis is written out as &lt;udot&gt; marks around the converted children.
        /// </summary>
        const string stdot = "<udot>";
        const string eddot = "</udot>";

        public emLabelAnalyzer(NestLabelAnalyzer Owner, string html, LabelType ltype)
            : base(Owner, html, ltype)
        { }
        protected override void SetFontProperty()
        {
        }

        protected override void BuildSubLabelList()
        {
            int indexben = htmltext.IndexOf(">");
            // The 7 assumes the fragment ends with a seven-character closing tag such as
            // "</span>"; "</em>" is only five, so two more characters are dropped.
            htmltext = htmltext.Substring(indexben + 1, htmltext.Length - indexben - 1 - 7);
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

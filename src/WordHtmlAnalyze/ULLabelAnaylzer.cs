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
            int indexben = htmltext.IndexOf(">");
            // The 4 drops the trailing "</u>"; the fragment must end with that tag.
            htmltext = htmltext.Substring(indexben + 1, htmltext.Length - indexben - 1 - 4);
            base.BuildSubLabelList();
        }

        protected override void SetFontProperty()
        {
            
        }
    }
}

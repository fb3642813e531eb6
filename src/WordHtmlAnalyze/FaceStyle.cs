/*
 * Handles the italic, bold, superscript and subscript tags. The abstract base stores a tag pair
 * and checks a whole fragment against it. Each of the four subclasses registers its pair and sets
 * its one flag in fonttag. It then cuts the fragment down to the text between the opening and
 * closing tags and passes that to NestLabelAnalyzer.BuildSubLabelList.
 */
using System;

namespace WordHtmlAnalyze
{
    /// <summary>
    /// 字体解析类标签类
    /// </summary>
    abstract class FaceStypeLabelAnalyze : NestLabelAnalyzer
    {
        /// <summary>
        /// Both stay null until the subclass constructor calls SetLabelString, which runs only
        /// after the base constructors return.
        /// </summary>
        private string BegLabel, EndLabel;
        /// <summary>
        /// 设置标签
        /// </summary>
        /// <param name="sStart">例如传入"<b>"</param>
        /// <param name="sEnd">例如传入"</b>"</param>
        protected void SetLabelString(string sStart, string sEnd)
        {
            BegLabel = sStart;
            EndLabel = sEnd;
        }

        /// <summary>
        /// 检查标签段是否正确的标签段
        /// </summary>
        /// <returns></returns>
        public override bool CheckHtmlPart()
        {
            // The check is case-sensitive and exact: "<b>x</b>" passes, but "<B>x</B>" or "<b
            // class='k'>x</b>" fails, though BuildSubLabelList still extracts x from either.
            if (htmltext.StartsWith(BegLabel) && htmltext.EndsWith(EndLabel))
                return true;
            return false;
        }

        public FaceStypeLabelAnalyze(NestLabelAnalyzer Owner, string html, LabelType ltype)
            : base(Owner, html, ltype)
        {
            // BuildSubLabelList cut htmltext to the inner text; CheckHtmlPart needs the tags.
            htmltext = html;
        }
    }

    /// <summary>
    /// 斜体标签类
    /// </summary>
    class ItalicLabelAnalyzer : FaceStypeLabelAnalyze
    {
        public ItalicLabelAnalyzer(NestLabelAnalyzer Owner, string html, LabelType ltype)
            : base(Owner, html, ltype)
        {
            SetLabelString("<i>", "</i>");
        }

        protected override void SetFontProperty()
        {
            fonttag.I = true;
        }

        protected override void BuildSubLabelList()
        {
            // The closing tag is found ignoring case, and the opening one ends at the first ">".
            // Example: "<i>ab</i>" gives indexbeg 2 and indexend 5, so Substring(3, 2) keeps "ab".
            int indexend = htmltext.IndexOf("</i>", StringComparison.OrdinalIgnoreCase), indexbeg = htmltext.IndexOf(">");
            // The flag is set before base.BuildSubLabelList runs on the inner text.
            SetFontProperty();
            // Without a closing tag, indexend is -1 and Substring throws
            // ArgumentOutOfRangeException.
            htmltext = htmltext.Substring(indexbeg + 1, indexend - indexbeg - 1);
            base.BuildSubLabelList();
        }
    }
    /// <summary>
    /// 粗体标签类
    /// </summary>
    class BLabelAnalyzer : FaceStypeLabelAnalyze
    {
        public BLabelAnalyzer(NestLabelAnalyzer Owner, string html, LabelType ltype)
            : base(Owner, html, ltype)
        {
            SetLabelString("<b>", "</b>");
        }

        protected override void SetFontProperty()
        {
            fonttag.B = true;
        }

        protected override void BuildSubLabelList()
        {
            // Same steps as the italic analyzer, keyed on "</b>" and the B flag.
            int indexend = htmltext.IndexOf("</b>", StringComparison.OrdinalIgnoreCase), indexbeg = htmltext.IndexOf(">");
            SetFontProperty();
            htmltext = htmltext.Substring(indexbeg + 1, indexend - indexbeg - 1);
            base.BuildSubLabelList();
        }
    }
    /// <summary>
    /// 上标标签类
    /// </summary>
    class SupLabelAnalyzer : FaceStypeLabelAnalyze
    {
        public SupLabelAnalyzer(NestLabelAnalyzer Owner, string html, LabelType ltype)
            : base(Owner, html, ltype)
        {
            SetLabelString("<sup>", "</sup>");
        }

        protected override void SetFontProperty()
        {
            fonttag.sup = true;
        }

        protected override void BuildSubLabelList()
        {
            // Example: "<sup>2</sup>" gives indexbeg 4 and indexend 6, so Substring(5, 1) keeps
            // "2".
            int indexend = htmltext.IndexOf("</sup>", StringComparison.OrdinalIgnoreCase), indexbeg = htmltext.IndexOf(">");
            SetFontProperty();
            htmltext = htmltext.Substring(indexbeg + 1, indexend - indexbeg - 1);
            base.BuildSubLabelList();
        }
    }
    /// <summary>
    /// 下标标签类
    /// </summary>
    class SubLabelAnalyzer : FaceStypeLabelAnalyze
    {
        public SubLabelAnalyzer(NestLabelAnalyzer Owner, string html, LabelType ltype)
            : base(Owner, html, ltype)
        {
            SetLabelString("<sub>", "</sub>");
        }

        protected override void SetFontProperty()
        {
            fonttag.sub = true;
        }

        protected override void BuildSubLabelList()
        {
            // Same cut as superscript: "<sub>n</sub>" keeps "n" and sets the sub flag.
            int indexend = htmltext.IndexOf("</sub>", StringComparison.OrdinalIgnoreCase), indexbeg = htmltext.IndexOf(">");
            SetFontProperty();
            htmltext = htmltext.Substring(indexbeg + 1, indexend - indexbeg - 1);
            base.BuildSubLabelList();
        }
    }
}

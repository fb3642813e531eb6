using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace WordHtmlAnalyze
{
    /// <summary>
    /// span标签类
    /// </summary>
    class SpanLabelAnalyzer : NestLabelAnalyzer
    {
        public SpanLabelAnalyzer(NestLabelAnalyzer Owner, string html, LabelType ltype)
            : base(Owner, html, ltype)
        { }

        protected void GetParameter()
        {
            // With no "</span>", or one at index 0, no styling is parsed and the defaults from
            // SetFontProperty remain.
            int indexend = htmltext.IndexOf("</span>", 0);
            if (indexend <= 0)
                return;

            string para = htmltext.Substring(0, indexend);

            // Only the style text before the first closing span is searched, so an inner span's
            // colour can be picked up instead of the outer one. A property ending in "color",
            // such as background-color, is skipped; with no match Index is 0 and nothing is read.
            int realindex = Regex.Match(para, @"(?<![\w-])color:").Index;
            string strindex;
            if (realindex > 0)
            {
                // The 6 skips "color:". The value ends at the first ";" or quote; with none,
                // IndexOfAny gives -1 and the next Substring throws.
                strindex = para.Substring(realindex + 6, para.Length - realindex - 7);
                realindex = strindex.IndexOfAny(new char[] { ';', '\'', '"' });
                string realvalue = strindex.Substring(0, realindex);
                realvalue = realvalue.Trim();
                // Named HTML colours are mapped to hex; any other value, such as "#1F497D", is
                // stored as written.
                switch (realvalue)
                {
                    case "red": fonttag.color = "#FF0000"; break;
                    case "white": fonttag.color = "#FFFFFF"; break;
                    case "silver": fonttag.color = "#C0C0C0"; break;
                    case "green": fonttag.color = "#008000"; break;
                    case "gray": fonttag.color = "#808080"; break;
                    case "lime": fonttag.color = "#00FF00"; break;
                    case "olive": fonttag.color = "#808000"; break;
                    case "black": fonttag.color = "#000000"; break;
                    case "yellow": fonttag.color = "#FFFF00"; break;
                    case "maroon": fonttag.color = "#800000"; break;
                    case "navy": fonttag.color = "#000080"; break;
                    case "blue": fonttag.color = "#0000FF"; break;
                    case "purple": fonttag.color = "#800080"; break;
                    case "teal": fonttag.color = "#008080"; break;
                    case "fuchsia": fonttag.color = "#FF00FF"; break;
                    case "aqua": fonttag.color = "#00FFFF"; break;
                    default: fonttag.color = realvalue; break;
                }
            }
            realindex = para.IndexOf("font-size:", 0);

            if (realindex > 0)
            {
                // The 10 skips "font-size:". For "font-size:12.0pt", the text before "pt" is
                // "12.0", so size becomes 12.
                strindex = para.Substring(realindex + 10, para.Length - realindex - 10);
                realindex = strindex.IndexOf("pt", 0);
                if (realindex >= 0)
                {
                    strindex = strindex.Substring(0, realindex);
                    // Word writes a decimal point whatever the culture; non-numeric text throws.
                    fonttag.size = Convert.ToSingle(strindex, CultureInfo.InvariantCulture);
                }
            }

        }

        protected override void SetFontProperty()
        {
            // Defaults of black and 10.5 pt are set first, so a span that names neither keeps
            // these values rather than the parent's.
            fonttag.color = "#000000";
            fonttag.size = 10.5;
            GetParameter();
        }

        protected override void BuildSubLabelList()
        {
            SetFontProperty();
            int indexbeg = htmltext.IndexOf(">");
            // The 7 drops the trailing "</span>", which is exactly seven characters; the fragment
            // must end with that tag.
            htmltext = htmltext.Substring(indexbeg + 1, htmltext.Length - indexbeg - 1 - 7);
            base.BuildSubLabelList();
        }
    }
}

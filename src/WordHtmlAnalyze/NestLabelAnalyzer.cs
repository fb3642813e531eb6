/*
 * Parses a fragment of Word-exported HTML into a tree of label analyzers and renders it back as
 * text with resolved font attributes. The constructor stores the fragment, sets default font
 * values and calls BuildSubLabelList. That method cuts the fragment into top-level span, i, b,
 * sup, sub, img, u and plain-text pieces and hands each to LabelAnalyzeFactory with this object as
 * the parent. ConvertToText walks the resulting Labels list. It wraps each ContextAnalyzer child
 * in a font tag whose values GetFontProperty fills in from the parent wherever this label still
 * holds a default.
 */
using System;
using System.Collections.Generic;

namespace WordHtmlAnalyze
{
    abstract class NestLabelAnalyzer:ILabelAnalyzer
    {
        /// <summary>
        /// 标签类型
        /// </summary>
        LabelType type;
        /// <summary>
        /// 所属的父标签
        /// </summary>
        NestLabelAnalyzer Owner;
        /// <summary>
        /// 字体标签
        /// </summary>
        protected wfont fonttag ;
        /// <summary>
        /// 该部分的HTML
        /// </summary>
        protected string htmltext;
        /// <summary>
        /// 样式
        /// </summary>
        const string fstag= "<font ";
        /// <summary>
        /// Closing tag written after each plain-text child in ConvertToText.
        /// </summary>
        const string fetag = "</font>";
       
        /// <summary>
        /// 该部分的子标签
        /// </summary>
        protected IList<ILabelAnalyzer> Labels;
        /// <summary>
        /// 抽象函数,派生类实现
        /// </summary>
        protected abstract void SetFontProperty();

        protected LabelType GetLabelType()
        {
            return type;
        }
         /// <summary>
        /// 获取该标签元素的字符属性.相对于父标签的字符属性来决定该标签元素的属性
        /// </summary>
        public wfont GetFontProperty()
        {
            if (Owner == null)
            {
                return fonttag;
            }
            else
            {
                // Each attribute still at its constructor default is copied from the parent, so a
                // child explicitly set to false, black or 10.5 also takes the parent's value. The
                // parent's fonttag field is read directly, not the parent's own GetFontProperty
                // result.
                if (fonttag.sub == false)
                {
                    fonttag.sub = Owner.fonttag.sub;
                }
                if (fonttag.sup == false)
                {
                    fonttag.sup = Owner.fonttag.sup;
                }
                if (fonttag.B == false)
                {
                    fonttag.B = Owner.fonttag.B;
                }
                if (fonttag.I == false)
                {
                    fonttag.I = Owner.fonttag.I;
                }
                if (fonttag.color == "#000000")
                {
                    fonttag.color = Owner.fonttag.color;
                }
                if (fonttag.size == 10.5)
                {
                    fonttag.size = Owner.fonttag.size;
                }
                return fonttag;
            }
        }
        /// <summary>
        /// 用设置好的属性来设置文件范围的属性,这样比较简单,主要用于ContextAnalyzer,一般元素的设置没有显得有意义
        /// </summary>
        /// <param name="font"></param>
        protected void SetFontProperty(wfont font)
        {
            this.fonttag = font;
        }
        /// <summary>
        /// 将单个元素转换为标准HTML
        /// </summary>
        /// <returns></returns>
        public virtual string ConvertToText()
        {
            string strresult = "";
            wfont fonttag;
            // Only plain-text children get a font wrapper; nested tag analyzers produce their own
            // output through their own ConvertToText.
            for (int i = 0; i < Labels.Count; i++)
            {
                fonttag = GetFontProperty();
                if ((Labels[i]) is ContextAnalyzer)
                {
                   

                    // For a root label with defaults this yields "<font b=False c=#000000 s=10.5
                    // i=False sub=False sup=False>", since bool.ToString gives "True"/"False".
                    strresult += "<font b=" + fonttag.B.ToString() + " c=" + fonttag.color.ToString() + " s=" + fonttag.size.ToString() + " i=" + fonttag.I.ToString() + " sub=" + fonttag.sub.ToString() + " sup=" + fonttag.sup.ToString() + ">";
                    strresult += Labels[i].ConvertToText();
                    strresult += fetag;
                }
                else
                {
                    strresult += Labels[i].ConvertToText();
                }
            }
            return strresult;
        }

        public virtual bool CheckHtmlPart()
        {
            return false;
        }
        /// <summary>
        /// Sets only the label type; htmltext, fonttag and Labels stay unset and no sub-label list
        /// is built.
        /// </summary>
        protected NestLabelAnalyzer(LabelType labeltype)
        {
            this.type = labeltype;
        }
        /// <summary>
        /// 建立子标签列表
        /// </summary>
        protected  virtual void BuildSubLabelList()
        {
            string mathtempstr = htmltext;
            string subLabelStr;
            int i = 0;
            int j = 0;
            // Each pass removes one leading piece from mathtempstr, so the loop ends when the
            // fragment has been fully consumed.
            while (mathtempstr != string.Empty)
            {
                ILabelAnalyzer label;
                if (mathtempstr.StartsWith("<span", true, null))
                {
                    // n counts open span tags, starting at 1 for the tag just matched. nn is the
                    // offset in mathtempstr just past the text consumed so far, so when n returns
                    // to 0 it marks the end of the matching </span>.
                    int n = 1;
                    int ss = mathtempstr.IndexOf(">");
                    string span = mathtempstr.Substring(ss + 1, mathtempstr.Length - ss - 1);
                    int nn = ss + 1;
                    // Example: for "<span a>x<span>y</span></span>z", nn goes 8, 15, 23, 30 while
                    // n goes 1, 2, 1, 0. The piece is therefore the first 30 characters, leaving
                    // "z".
                    while (n != 0)
                    {
                        ss = span.IndexOf("<");
                        span = span.Substring(ss, span.Length - ss);
                        nn = nn + ss;
                        if (span.StartsWith("<span"))
                        {
                            ss = span.IndexOf(">");
                            span = span.Substring(ss + 1, span.Length - ss -1);
                            nn = nn + ss+1;
                            n++;
                        }
                        else if (span.StartsWith("</span>"))
                        {
                            ss = span.IndexOf(">");

                            span = span.Substring(ss + 1, span.Length - ss - 1);
                            nn = nn + ss +1;
                            n--; 
                        }
                        else
                        {
                            // Any other tag inside the span, such as b or font, is stepped over
                            // without changing the depth.
                            ss = span.IndexOf(">");
                            span = span.Substring(ss + 1, span.Length - ss - 1);
                            nn = nn + ss+1;
                        }
                        
                    }
                    i = nn ;
                   
                    subLabelStr = mathtempstr.Substring(0, i);
                    subLabelStr = subLabelStr.Trim();
                    // Line breaks inside the span are turned into spaces before the factory sees
                    // the text.
                    subLabelStr = subLabelStr.Replace("\r\n", " ");

                    // A span carrying the Word emphasis-dot style is created as an "em" analyzer
                    // instead of a plain span; the check cannot match at position 0 because the
                    // piece starts with "<span".
                    if (subLabelStr.IndexOf("font-emphasize:dot") > 0 || subLabelStr.IndexOf("font-emphasize: dot") > 0)
                    {
                        label = LabelAnalyzeFactory.CreateLabelAnaylyzer(this, "em", subLabelStr);
                    }
                    else
                    {
                        label = LabelAnalyzeFactory.CreateLabelAnaylyzer(this, "span", subLabelStr);
                    }
                    mathtempstr = mathtempstr.Substring(i, mathtempstr.Length - i);
                }
                else if (mathtempstr.StartsWith("<i>", true, null))
                {
                    // These tags are cut at the first closing tag of the same name, with no depth
                    // counting, so the piece runs up to and including that first closing tag.
                    i = mathtempstr.IndexOf("</i>", 0, StringComparison.OrdinalIgnoreCase);
                    subLabelStr = mathtempstr.Substring(0, i + "</i>".Length);
                    label = LabelAnalyzeFactory.CreateLabelAnaylyzer(this, "i", subLabelStr);
                    mathtempstr = mathtempstr.Substring(i + 4, mathtempstr.Length - i - "</i>".Length);
                }
                else if (mathtempstr.StartsWith("<b>", true, null))
                {
                    i = mathtempstr.IndexOf("</b>", 0, StringComparison.OrdinalIgnoreCase);
                    subLabelStr = mathtempstr.Substring(0, i + 4);
                    label = LabelAnalyzeFactory.CreateLabelAnaylyzer(this, "b", subLabelStr);
                    mathtempstr = mathtempstr.Substring(i + 4, mathtempstr.Length - i - 4);
                }
                else if (mathtempstr.StartsWith("<sup>", true, null))
                {
                    i = mathtempstr.IndexOf("</sup>", 0, StringComparison.OrdinalIgnoreCase);
                    subLabelStr = mathtempstr.Substring(0, i + 6);
                    label = LabelAnalyzeFactory.CreateLabelAnaylyzer(this, "sup", subLabelStr);
                    mathtempstr = mathtempstr.Substring(i + 6, mathtempstr.Length - i - 6);
                }
                else if (mathtempstr.StartsWith("<sub>", true, null))
                {
                    i = mathtempstr.IndexOf("</sub>", 0, StringComparison.OrdinalIgnoreCase);
                    subLabelStr = mathtempstr.Substring(0, i + 6);
                    label = LabelAnalyzeFactory.CreateLabelAnaylyzer(this, "sub", subLabelStr);
                    mathtempstr = mathtempstr.Substring(i + 6, mathtempstr.Length - i - 6);
                }
                else if (mathtempstr.StartsWith("<img", true, null))
                {
                    // Images are single tags, so the piece ends at the first '>'.
                    i = mathtempstr.IndexOf(">", 0);
                    subLabelStr = mathtempstr.Substring(0, i + 1);
                    label = LabelAnalyzeFactory.CreateLabelAnaylyzer(this, "img", subLabelStr);
                    mathtempstr = mathtempstr.Substring(i + 1, mathtempstr.Length - i - 1);
                }
                else if (mathtempstr.StartsWith("<u>", true, null))// U标签
                {
                    // Because the fragment starts with "<u>", i is 0 here and the piece is the
                    // first j + 4 characters, through the closing "</u>".
                    i = mathtempstr.IndexOf("<u>", 0, StringComparison.OrdinalIgnoreCase);
                    j = mathtempstr.IndexOf("</u>", 0, StringComparison.OrdinalIgnoreCase);

                    subLabelStr = mathtempstr.Substring(i, j + 4);
                    label = LabelAnalyzeFactory.CreateLabelAnaylyzer(this, "u", subLabelStr);
                    mathtempstr = mathtempstr.Substring(j + 4, mathtempstr.Length - j - 4);
                }
                else
                {
                    // Reaching this branch means the fragment does not start with one of the
                    // recognised tags. The position of the next '<' decides between leading text,
                    // trailing text and an unrecognised tag.
                    i = mathtempstr.IndexOf("<", 0);

                    if (i > 0)
                    {
                        // Text before the next tag becomes a context child; for "abc<b>x</b>" the
                        // piece is "abc" and "<b>x</b>" is left for the next pass.
                        subLabelStr = mathtempstr.Substring(0, i);
                        label = LabelAnalyzeFactory.CreateLabelAnaylyzer(this, "context", subLabelStr);
                        mathtempstr = mathtempstr.Substring(i, mathtempstr.Length - i);
                    }
                    else if (i < 0)
                    {
                        // No more tags remain, so the whole rest is one context child and the loop
                        // ends.
                        label = LabelAnalyzeFactory.CreateLabelAnaylyzer(this, "context", mathtempstr);
                        mathtempstr = "";
                    }
                    else
                    {
                        // An unrecognised tag at the front is dropped without creating a child,
                        // and so are Word's HTML comments and the "if !vml" and "endif"
                        // conditional markers.
                        if (mathtempstr.StartsWith("<!--"))
                        {
                            i = mathtempstr.IndexOf("-->");
                            mathtempstr = mathtempstr.Substring(i + 3, mathtempstr.Length - i - 3);
                        }
                        else if (mathtempstr.StartsWith("<![if !vml]>"))
                        {
                            mathtempstr = mathtempstr.Substring("<![if !vml]>".Length, mathtempstr.Length - "<![if !vml]>".Length);
                        }
                        else if (mathtempstr.StartsWith("<![endif]>"))
                        {
                            mathtempstr = mathtempstr.Substring("<![endif]>".Length, mathtempstr.Length - "<![endif]>".Length);
                        }
                        else
                        {
                            // The text between '<' and the first '>' is taken as the tag name.
                            // Everything up to the first matching closing tag is skipped; for
                            // "<p>abc</p>rest" only "rest" remains.
                            i = mathtempstr.IndexOf(">");
                            string neglabel = mathtempstr.Substring(1, i - 1);
                            neglabel = "</" + neglabel + ">";
                            i = mathtempstr.IndexOf(neglabel);
                            mathtempstr = mathtempstr.Substring(i + neglabel.Length, mathtempstr.Length - i - neglabel.Length);
                        }
                        label = null;

                    }

                }
                // Skipped markup leaves label null, so nothing is added for it.
                if (label != null)
                {
                    Labels.Add(label);
                }
            }

        }
        /// <summary>
        /// 初始化
        /// </summary>
        public NestLabelAnalyzer()
        { }
        /// <summary>
        /// 公式分析器初始化
        /// </summary>
        /// <param name="Owner">标签的父标签</param>
        /// <param name="htmlpart">需要分析的标签HTML</param>
        /// <param name="ltype">标签类型</param>
        public NestLabelAnalyzer(NestLabelAnalyzer Owner, string htmlpart, LabelType ltype)
        {
            this.type = ltype;
            this.Owner = Owner;
            htmltext = htmlpart;
            // These values are the "unset" markers that GetFontProperty checks before inheriting
            // from the parent.
            fonttag = new wfont();
            fonttag.color = "#000000";
            fonttag.size = 10.5;
            fonttag.I = false;
            fonttag.B = false;
            fonttag.sub = false;
            fonttag.sup = false;
            Labels = new List<ILabelAnalyzer>();
            // Runs from the base constructor, so an override in a derived class executes before
            // that class's own constructor body. Child analyzers are created here through the
            // factory with this object as their owner.
            BuildSubLabelList();
        }
    }
}

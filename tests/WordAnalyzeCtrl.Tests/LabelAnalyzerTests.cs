/*
 * Checks how PLabelAnalyzer turns the inner HTML of one Word paragraph into text. Each run of
 * characters is wrapped in a font tag that records bold, colour, size, italic, subscript and
 * superscript. Underline, dot emphasis and images become elements of their own.
 */
using System.Globalization;
using WordHtmlAnalyze;
using Xunit;

namespace WordAnalyzeCtrl.Tests
{
    public class LabelAnalyzerTests
    {
        /// <summary>
        /// The tag expected for text with no styling at all: not bold, black, 10.5 points, and no
        /// italic, subscript or superscript.
        /// </summary>
        const string Plain = "<font b=False c=#000000 s=10.5 i=False sub=False sup=False>";

        /// <summary>
        /// Converts one paragraph's inner HTML as WordOperator does.
        /// </summary>
        static string Paragraph(string html)
        {
            return new PLabelAnalyzer(html, LabelType.span).ConvertToText();
        }

        [Fact]
        public void SpanStyleGivesColourAndSize()
        {
            // The named colour red becomes #FF0000 and a hex colour passes through unchanged.
            // 14.0pt is written as 14. Font-family, kerning and lang change nothing, so d gets the
            // plain tag.
            Assert.Equal("<font b=False c=#FF0000 s=10.5 i=False sub=False sup=False>a</font>"
                + "<font b=False c=#1F497D s=10.5 i=False sub=False sup=False>b</font>"
                + "<font b=False c=#000000 s=14 i=False sub=False sup=False>c</font>"
                + Plain + "d</font>",
                Paragraph("<span style='font-family:宋体;color:red;mso-font-kerning:0pt'>a</span>"
                    + "<span style='color:#1F497D'>b</span><span style='font-size:14.0pt'>c</span><span lang=EN-US>d</span>"));

            // Word writes a decimal point, also where the culture writes a comma.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Contains(" s=" + 7.5 + " ", Paragraph("<span style='font-size:7.5pt'>e</span>"));
            }
            finally
            {
                // Restored in finally so that a failing assertion does not leave the German
                // culture on the thread for later tests.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TextInheritsTheStylesAroundItsSpan()
        {
            // x takes bold, italic and subscript from the tags around its span, plus the span's
            // own size and colour; y takes only superscript.
            Assert.Equal("<font b=True c=#FF0000 s=14 i=True sub=True sup=False>x</font>"
                + "<font b=False c=#000000 s=10.5 i=False sub=False sup=True>y</font>",
                Paragraph("<b><i><sub><span style='font-size:14.0pt;color:red'>x</span></sub></i></b><sup><span lang=EN-US>y</span></sup>"));
            // Tag names are matched without regard to case.
            Assert.Equal("<font b=True c=#000000 s=10.5 i=True sub=False sup=False>z</font>", Paragraph("<B><I>z</I></B>"));
        }

        [Fact]
        public void ParagraphSplitsIntoElements()
        {
            // Each text piece gets its own tag even when the fonts match. Dot emphasis wraps in
            // udot and u wraps in u. The VML comment is dropped, so only the gif becomes src, and
            // the o:p space yields nothing.
            Assert.Equal(Plain + "a</font>" + Plain + "b</font><udot>" + Plain + "c</font></udot><u>" + Plain + "d</font></u>"
                + "<src>x.gif</src>" + Plain + "e</font>",
                Paragraph("<span style='font-family:宋体'><span lang=EN-US>a</span>b</span>"
                    + "<span style='font-family:宋体;font-emphasize:dot'>c</span><u><span lang=EN-US>d</span></u>"
                    + "<!--[if gte vml 1]><v:shape><v:imagedata src=\"x.wmz\"/></v:shape><![endif]-->"
                    + "<![if !vml]><img width=8 height=8 src=\"x.gif\"><![endif]><o:p>&nbsp;</o:p>e"));
        }
    }
}

/*
 * Converts an image tag into its source path wrapped in <src> and </src>.
 */
using System;

namespace WordHtmlAnalyze
{
    class PicLabelAnalyzer : SimpleLabelAnalyzer
    {
        private string htmlstr;
        public PicLabelAnalyzer(string html)
        {
            htmlstr = html;
        }

        public override string ConvertToText()
        {
            string strhtml = "<src>";
            int indexPos = htmlstr.IndexOf("src=\"", 0);
            // For <img src="a.png">, this drops src=" and the final ">", leaving a.png"; the cut
            // at the next quote then leaves a.png.
            string strsrc = htmlstr.Substring(indexPos + 5, htmlstr.Length - indexPos - 6);
            indexPos = strsrc.IndexOf("\"", 0);
            strsrc = strsrc.Substring(0, indexPos);

            strhtml = strhtml + strsrc + "</src>";
            return strhtml;
        }

        public override bool CheckHtmlPart()
        {
            return true;
        }
    }
}

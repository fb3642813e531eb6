/*
 * Holds a text run, turning each CRLF into one space and dropping any lone CR or LF.
 */
using System;

namespace WordHtmlAnalyze
{
    class ContextAnalyzer : ILabelAnalyzer
    {
        private string htmlstr;
        public string ConvertToText()
        {
            return htmlstr;
        }

        public bool CheckHtmlPart()
        {
            return true;
        }

        public ContextAnalyzer(string html)
        {
            html = html.Replace("\r\n", " ");
            // Example: "a\r\nb\nc" becomes "a bc".
            html = html.Replace("\r", "");
            html = html.Replace("\n", "");
            htmlstr = html;
        }
    }
}

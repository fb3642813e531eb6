/*
 * Converts a Word document into a tagged text file. A hidden Word instance opens the document
 * read-only and saves it as HTML, and ConvertToText then reads that HTML back and rewrites it in
 * several string passes. The first pass walks the body, keeping bare table, row and cell tags and
 * handing each paragraph's inner HTML to PLabelAnalyzer. The next three passes reshape <font ...>
 * spans: they merge repeats, split spans at line breaks and close them around <src> elements.
 * Finally a substitution table from ConverLabel.txt is applied, the result is written beside the
 * input as .txt, and the HTML is deleted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Word=Microsoft.Office.Interop.Word;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WordHtmlAnalyze;

namespace WordAnalyze
{
    class WordOperator
    {
        [DllImport("user32.dll")]
        internal static extern long GetWindowThreadProcessId(IntPtr hWnd, out int id);

        /// <summary>
        /// Word application started by the constructor and quit inside ConvertToText, so one
        /// instance serves one conversion.
        /// </summary>
        Word.Application WordApp;
        Word.Tables tables;
        /// <summary>
        /// Base directory of the running application; ConverTrChar looks for ConverLabel.txt here.
        /// </summary>
        string apppath;
        private string convertfilename;
        List<string> imagelist;

        fontstuct defaultfont;
        private CharactorHandle doccharactor;

        private string[] specialsymbol = new string[] { "\r", "\n", "\t", "\v", "\a", "\b" };

        public WordOperator()
        {
            imagelist = new List<string>();
            // Each WordOperator starts its own Word process, kept hidden with background grammar
            // checking turned off.
            WordApp = new Microsoft.Office.Interop.Word.ApplicationClass();
            WordApp.Visible = false;
            WordApp.Options.CheckGrammarAsYouType = false;
            WordApp.Options.CheckGrammarWithSpelling = false;
            defaultfont = new fontstuct();
            apppath = AppDomain.CurrentDomain.BaseDirectory;
        }

        public bool ConvertToText(string filename)
        {
            string ext = System.IO.Path.GetExtension(filename);
            if (ext.CompareTo("*.doc") == 0)
            {
                Console.Write("对不起，此转换程序只能转换WORD文档！", "错误");
                return false;
            }
            try
            {
                object Nothing = System.Type.Missing;
                object fileobj = filename;
                object readOnly = true;
                convertfilename = filename;
                // Output paths share the input's folder and name: docs\report.doc gives
                // docs\report.html, which is deleted at the end, and docs\report.txt.
                string fn = Path.Combine(Path.GetDirectoryName(convertfilename), Path.GetFileNameWithoutExtension(convertfilename));
                string html = fn + ".html";
                string path = fn + ".txt";
                // Opened read-only; Type.Missing leaves every other Open argument at Word's
                // default.
                Word.Document doc = WordApp.Documents.Open(ref fileobj, ref Nothing, ref readOnly,
                    ref Nothing, ref Nothing, ref Nothing, ref Nothing,
                    ref Nothing, ref Nothing, ref Nothing, ref Nothing,
                    ref Nothing, ref Nothing, ref Nothing, ref Nothing,
                    ref Nothing);
                doc.Activate();
                // Saved in Word's HTML format, which the rest of the method parses as plain text.
                object nValue = Word.WdSaveFormat.wdFormatHTML;
                object htmlfile = html;

                doc.SaveAs(ref htmlfile, ref nValue,
                    ref Nothing, ref Nothing, ref Nothing, ref Nothing,
                    ref Nothing, ref Nothing, ref Nothing, ref Nothing,
                    ref Nothing, ref Nothing, ref Nothing, ref Nothing,
                    ref Nothing, ref Nothing);

                doc.SaveAs(ref htmlfile, ref nValue,
                    ref Nothing, ref Nothing, ref Nothing, ref Nothing,
                    ref Nothing, ref Nothing, ref Nothing, ref Nothing,
                    ref Nothing, ref Nothing, ref Nothing, ref Nothing,
                    ref Nothing, ref Nothing);
                // Changes are discarded on close, and after Quit WordApp can't serve another
                // document.
                object saveChanges = false;
                doc.Close(ref saveChanges, ref Nothing, ref Nothing);
                WordApp.Quit(ref saveChanges, ref Nothing, ref Nothing);
                if (WordApp != null)
                {
                    Process[] processes = Process.GetProcesses();
                    foreach (Process p in processes)
                    {
                        if (p.ProcessName.ToLower().CompareTo("WINWORD") == 0)
                        {
                            p.Kill();
                        }
                    }
                }
                FileStream m_open1 = new FileStream(html, FileMode.Open, FileAccess.ReadWrite);
                StreamReader m_sr1 = new StreamReader(m_open1, Encoding.GetEncoding("GB2312"));
                string txt = m_sr1.ReadToEnd();
                m_open1.Close();
                m_sr1.Close();

                // Keeps the text from <body through the end of </body> (7 characters), then from
                // the first <p onward. With no <body or no <p, IndexOf returns -1 and Substring
                // throws, which the catch turns into false.
                int spos = txt.IndexOf("<body");
                txt = txt.Substring(spos, txt.Length - spos);
                spos = txt.IndexOf("</body>");
                txt = txt.Substring(0, spos+7);
                string tempstr = "";
                string resultstr = "";
                int next = 0;
                spos = txt.IndexOf("<p");
                txt = txt.Substring(spos, txt.Length - spos);

                // ishtml_part chooses how an unrecognised piece is skipped: when true the text is
                // cut to the next '<', when false it is cut past the next '>', and the flag flips
                // each time. "<div class=x><p>..." takes two turns: the first leaves it unchanged
                // because it already starts with '<', and the second drops "<div class=x>".
                bool ishtml_part = true;
                while (txt != string.Empty)
                {
                    txt = txt.Trim();
                    if (txt.StartsWith("<table"))
                    {
                        // Table, row and cell tags are replaced by the analyzer's bare tag, so
                        // their attributes are dropped, and parsing resumes after the tag's '>'.
                        ILabelAnalyzer label = new TableBegLabelAnalyzer();
                        resultstr += label.ConvertToText();
                        spos = txt.IndexOf(">");
                        txt = txt.Substring(spos + 1, txt.Length - spos - 1);
                        ishtml_part = true;
                    }
                    else if (txt.StartsWith("</table>"))
                    {
                        ILabelAnalyzer label = new TableEndLabelAnalyzer();
                        resultstr += label.ConvertToText();
                        spos = txt.IndexOf(">");
                        txt = txt.Substring(spos + 1, txt.Length - spos - 1);
                        ishtml_part = true;
                    }
                    else if (txt.StartsWith("<tr"))
                    {
                        ILabelAnalyzer label = new TRBegLabelAnalyzer();
                        resultstr += label.ConvertToText();
                        spos = txt.IndexOf(">");
                        txt = txt.Substring(spos + 1, txt.Length - spos - 1);
                        ishtml_part = true;
                    }
                    else if (txt.StartsWith("</tr"))
                    {
                        ILabelAnalyzer label = new TREndLabelAnalyzer();
                        resultstr += label.ConvertToText();
                        spos = txt.IndexOf(">");
                        txt = txt.Substring(spos + 1, txt.Length - spos - 1);
                        ishtml_part = true;
                    }
                    else if (txt.StartsWith("<td"))
                    {
                        ILabelAnalyzer label = new TDBegLabelAnalyzer();
                        resultstr += label.ConvertToText();
                        spos = txt.IndexOf(">");
                        txt = txt.Substring(spos + 1, txt.Length - spos - 1);
                        ishtml_part = true;
                    }
                    else if (txt.StartsWith("</td"))
                    {
                        ILabelAnalyzer label = new TDEndLabelAnalyzer();
                        resultstr += label.ConvertToText();
                        spos = txt.IndexOf(">");
                        txt = txt.Substring(spos + 1, txt.Length - spos - 1);
                        ishtml_part = true;
                    }
                    else if (txt.StartsWith("<p"))
                    {
                        spos = txt.IndexOf("<p");
                        if (spos < 0)
                            break;
                        txt = txt.Substring(spos, txt.Length - spos);
                        spos = txt.IndexOf(">");
                        txt = txt.Substring(spos + 1, txt.Length - spos - 1);
                        // The paragraph's inner HTML runs to the first </p>. A paragraph with no
                        // </p> ends the loop, and the rest of the body is dropped.
                        next = txt.IndexOf("</p>");
                        if (next < 0)
                            break;
                        tempstr = txt.Substring(0, next);
                        txt = txt.Substring(next + 4, txt.Length - next - 4);
                        tempstr = tempstr.Trim();
                        // The paragraph's inner HTML goes to PLabelAnalyzer, and each converted
                        // paragraph is followed by a line break.
                        ILabelAnalyzer label = new PLabelAnalyzer(tempstr, LabelType.span);
                        resultstr += label.ConvertToText(); 
                        resultstr += "\r\n";
                        txt = txt.Trim();
                        ishtml_part = true;
                    }
                    else if (ishtml_part)
                    {
                        // If no '<' is left, spos is -1 and Substring throws, ending in the catch.
                        spos = txt.IndexOf("<");
                        txt = txt.Substring(spos, txt.Length - spos);
                        ishtml_part = !ishtml_part;
                    }
                    else
                    {
                        spos = txt.IndexOf(">");
                        txt = txt.Substring(spos + 1, txt.Length - spos - 1);
                        ishtml_part = !ishtml_part;
                    }
                }

                tempstr = "";
                // Second pass, which merges font tags so that a run of same-font spans becomes one
                // span and the default font gets no tag. tempfont is the font open in tempstr, and
                // deffont is the untagged default: not bold, not italic, size 10.5, colour
                // "#000000".
                wfont tempfont = new wfont(), deffont = new wfont();
                deffont.B = false;
                deffont.I = false;
                deffont.sub = false;
                deffont.sup = false;
                deffont.size = 10.5;
                deffont.color = "#000000";
                wfontclone(deffont, ref tempfont);
                wfont curfont = new wfont();
                int fontpos = 0;
                // This pass and the two after it each consume resultstr from the front and build
                // tempstr, which becomes the next pass's input.
                while (resultstr != string.Empty)
                {
                    spos = resultstr.IndexOf("<font ");
                    if (spos < 0)
                    {
                        tempstr += resultstr;
                        break;
                    }
                    tempstr += resultstr.Substring(0, spos);
                    resultstr = resultstr.Substring(spos, resultstr.Length - spos);
                    resultstr = resultstr.Trim();
                    fontpos = resultstr.IndexOf(">", 0);
                    // Takes the text between "<font " (6 characters) and the first '>'. The
                    // attributes are split on single spaces and read by position in the order b,
                    // c, s, i, sub, sup, which is the order CharactorHandle.DoHandle writes. The
                    // first two characters of c= and s= are cut off.
                    string property = resultstr.Substring(6, fontpos - 6);
                    string[] attributes = property.Split(new char[] { ' ' });
                    curfont.B = attributes[0] == "b=True";
                    curfont.color = attributes[1].Substring(2, attributes[1].Length - 2);
                    curfont.size = Convert.ToSingle(attributes[2].Substring(2, attributes[2].Length - 2));
                    curfont.I = attributes[3] == "i=True";
                    curfont.sub = attributes[4] == "sub=True";
                    curfont.sup = attributes[5] == "sup=True";
                    resultstr = resultstr.Substring(fontpos + 1, resultstr.Length - fontpos - 1);
                    // A tag equal to the open font is dropped, so "<font X>A</font><font
                    // X>B</font>" ends up as "<font X>AB</font>" once the final close is added.
                    if (!tempfont.Equals(curfont))
                    {
                        // Only the default was in effect, so just the new opening tag is written.
                        if (deffont.Equals(tempfont) == true)
                        {
                            tempstr += "<font b=" + curfont.B + " c=" + curfont.color + " s=" + curfont.size + " i=" + curfont.I + " sub=" + curfont.sub + " sup=" + curfont.sup + ">";
                            wfontclone(curfont, ref tempfont);
                        }
                        else if (curfont.Equals(deffont) == true)
                        {
                            // When the output ends with a line break, the closing tag is placed
                            // before that break, so a span never ends at the start of the next
                            // line.
                            if (tempstr.LastIndexOf("\r\n") == tempstr.Length - 2)
                            {
                                tempstr = tempstr.Substring(0, tempstr.Length - 2);
                                tempstr += "</font>\r\n";
                            }
                            else
                            {
                                tempstr += "</font>";
                            }
                            wfontclone(deffont, ref tempfont);
                        }
                        else
                        {
                            // Changing between two non-default fonts closes the open span and
                            // opens the new one, still placing the close before a trailing line
                            // break.
                            if (tempstr.LastIndexOf("\r\n") == tempstr.Length - 2)
                            {
                                tempstr = tempstr.Substring(0, tempstr.Length - 2);
                                tempstr += "</font>\r\n" + "<font b=" + curfont.B + " c=" + curfont.color + " s=" + curfont.size + " i=" + curfont.I + " sub=" + curfont.sub + " sup=" + curfont.sup + ">";
                            }
                            else
                            {
                                tempstr += "</font>" + "<font b=" + curfont.B + " c=" + curfont.color + " s=" + curfont.size + " i=" + curfont.I + " sub=" + curfont.sub + " sup=" + curfont.sup + ">";
                            }
                            wfontclone(curfont, ref tempfont);

                        }
                    }

                    // The span's text up to its </font> is copied and that closing tag is dropped,
                    // because closing is now decided by the comparisons above. Every parsed tag
                    // needs a later </font>; without one, spos is -1 and Substring throws into the
                    // catch.
                    spos = resultstr.IndexOf("</font>");
                    tempstr += resultstr.Substring(0, spos);
                    resultstr = resultstr.Substring(spos + 7, resultstr.Length - spos - 7);
                }
                // Closes a span still open at the end, so every opening tag written has a match.
                if (tempfont.Equals(deffont) == false)
                {
                    tempstr += "</font>";
                    wfontclone(deffont, ref tempfont);
                }
                resultstr = tempstr;
                tempstr = "";
                // Third pass: a font span containing line breaks is split so each line carries its
                // own opening and closing tag, the lines still apart; at most 10 pieces are split
                // and empty lines are dropped.
                while (resultstr != string.Empty)
                {
                    int p1 = resultstr.IndexOf("<font");
                    int p2 = resultstr.IndexOf("</font>");
                    // Text before the next span is copied unchanged. Once no opening tag comes
                    // before a closing one, the rest is copied as is and the loop ends.
                    if (p1 >= 0 && p2 > p1)
                    {
                        tempstr += resultstr.Substring(0, p1);
                        int p3 = resultstr.IndexOf(">", p1);
                        string fonthead = resultstr.Substring(p1, p3 - p1 + 1);
                        // fonthead is the whole opening tag and fonttext the span's content; the
                        // span's closing tag is consumed from resultstr here.
                        string fonttext = resultstr.Substring(p3 + 1, p2 - p3 - 1);
                        resultstr = resultstr.Substring(p2 + 7, resultstr.Length - p2 - 7);
                        // Example: "<font X>A\r\nB</font>" becomes "<font X>A</font>\r\n<font
                        // X>B</font>".
                        p3 = fonttext.IndexOf("\r\n");
                        if (p3 < 0)
                        {
                            tempstr += fonthead + fonttext + "</font>";
                        }
                        else
                        {
                            string[] str = fonttext.Split(new string[] { "\r\n" },10,StringSplitOptions.RemoveEmptyEntries);
                            tempstr += string.Join("\r\n", Array.ConvertAll(str, strln => fonthead + strln + "</font>"));
                        }
                    }
                    else
                    {
                        tempstr += resultstr;
                        resultstr = "";
                    }
                }
                resultstr = tempstr;
                tempstr = "";
                // Fourth pass: when a font span contains a <src>...</src> element, the span is
                // closed before that element and opened again after it, so the text around it
                // keeps its font.
                while (resultstr != string.Empty)
                {
                    int p1 = resultstr.IndexOf("<font");
                    int p2 = resultstr.IndexOf("</font>");
                    if (p1 >= 0 && p2 > p1)
                    {
                        tempstr += resultstr.Substring(0, p1);
                        string fontspan = resultstr.Substring(p1, p2 + 7 - p1);
                        resultstr = resultstr.Substring(p2 + 7, resultstr.Length - p2 - 7);
                        int pp1 = fontspan.IndexOf("<src>");
                        int pp2 = fontspan.IndexOf("</src>");
                        if (pp1 >= 0)
                        {
                            p1 = fontspan.IndexOf("<font");
                            p2 = fontspan.IndexOf(">", p1);
                            string fonthead = fontspan.Substring(p1, p2 + 1 - p1);
                            // The text after </src> gets the span's opening tag again and is put
                            // back at the front of resultstr for the next turn, so a span with two
                            // <src> elements is split twice. Example: "<font
                            // X>a<src>s</src>b</font>" writes "<font X>a</font><src>s</src>" and
                            // leaves "<font X>b</font>" to handle.
                            resultstr = fonthead + fontspan.Substring(pp2 + 6) + resultstr;
                            tempstr += fontspan.Substring(0, pp1) + "</font>" + fontspan.Substring(pp1, pp2 + 6 - pp1);
                        }
                        else
                        {
                            tempstr += fontspan;
                        }
                    }
                    else
                    {
                        tempstr += resultstr;
                        resultstr = "";
                    }
                }
                // The substitution table runs last, on the finished text.
                tempstr=ConverTrChar(tempstr);
                FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
                // The text file is created or overwritten in the system's default ANSI code page,
                // and the HTML is deleted only after a successful write.
                StreamWriter sw = new StreamWriter(fs,Encoding.Default);
                sw.Write(tempstr);
                sw.Flush();
                sw.Close();
                fs.Close();
                File.Delete(html);                
                return true;
                
            }
            catch (Exception e)
            {
                // Any failure, such as malformed HTML or a missing ConverLabel.txt, is printed and
                // reported as false, and the HTML file is left in place.
                Console.WriteLine(e.Message, "错误");
                return false;
            }
        }

        /// <summary>
        /// Applies a substitution table. Each line of ConverLabel.txt in the application directory
        /// with exactly two tab-separated fields replaces every occurrence of the second field with
        /// the first. Lines run in file order, so later lines also see the output of earlier ones,
        /// and lines with any other field count are skipped.
        /// </summary>
        protected string ConverTrChar(string txt)
        {
            FileStream fs = new FileStream(Path.Combine(apppath, "ConverLabel.txt"), FileMode.Open);
            StreamReader sr = new StreamReader(fs);
            string source;
            string[]items;
            string[] seperator=new string[]{"\t"};
            while (!sr.EndOfStream)
            {
                source = sr.ReadLine();
                items=source.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
                if (items.Length == 2)
                txt = txt.Replace(items[1], items[0]);
            }
            fs.Close();
            sr.Close();
            return txt;
        }


        /// <summary>
        /// Copies the six font fields one by one; the second pass updates tempfont this way rather
        /// than assigning curfont, which it reuses and overwrites for every tag.
        /// </summary>
        public void wfontclone(wfont src, ref wfont dest)
        {
            dest.color = src.color;
            dest.B = src.B;
            dest.I = src.I;
            dest.size = src.size;
            dest.sub = src.sub;
            dest.sup = src.sup;
        }

        #region 截屏取文字

        /// <summary>
        /// 截屏取文字
        /// </summary>
        /// <param name="doc"></param>
        private void SaveAllBmp(Word.Document doc)
        {
        }
        #endregion


        #region 转换文字内容，主要处理私用标记

        /// <summary>
        /// 处理私用字符
        /// </summary>
        /// <param name="doc"></param>
        private void ConvertWordToText(Word.Document doc)
        {

        }
        #endregion

        /************************************************************************/
        /* 测试表格相关函数                                                     */
        /************************************************************************/
        private Word.Table GetTable(Word.Tables tbs, int pos)
        {
            // Word collections are 1-based. Returns the table whose range starts exactly at pos,
            // or null when none does.
            for (int ii = 1; ii <= tbs.Count; ii++)
            {
                if (pos == tbs[ii].Range.Start)
                    return tbs[ii];
            }
            return null;
        }

        /// <summary>
        /// 计算指定的表的字符数strTableWordsCount
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private int GetTableWordsCount(Word.Table table)
        {
            int intTableWordsCount = table.Range.Words.Count;
            return intTableWordsCount;
        }

        private int GetTableCharacterCount(Word.Table table)
        {
            return table.Range.Characters.Count;
        }

        private void AnalyzeTable(Word.Table table, ref int imageindex, ref string text)
        {
        }


        public void Dispose()
        {
        }
    }
}

/*
 * Runs the console entry point and WordOperator end to end on HTML files laid out as Word's Web
 * Page output. Each test then checks the text file written beside each document and what the
 * console printed. Every test works in its own temporary folder. Run captures the console around a
 * reflective call of the entry point, and ConvertDoc converts a single a.doc and returns its text.
 */
using System;
using System.IO;
using System.Text;
using WordAnalyze;
using WordAnalyzeCtrl;
using Xunit;

// The tests change the console and the current folder, which the whole process shares.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WordAnalyzeCtrl.Tests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test gets a fresh folder, which Dispose
    /// removes afterwards.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        const string Bold = "<font b=True c=#000000 s=10.5 i=False sub=False sup=False>";
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            // Recursive, so subfolders and the written .txt files are removed too.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Writes a document as Word saves one as a Web Page: GB2312 with CRLF line ends.
        /// </summary>
        static string WriteDoc(string folder, string name, params string[] body)
        {
            // Creates the folder first so that callers can name a subfolder that does not exist
            // yet.
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            // Body lines are joined with CRLF, so a tag split across two arguments breaks in the
            // middle of the tag, as Word wraps long lines.
            string html = "<html>\r\n<head>\r\n<meta http-equiv=Content-Type content=\"text/html; charset=gb2312\">\r\n</head>\r\n"
                + "<body lang=ZH-CN>\r\n<div class=Section1>\r\n" + string.Join("\r\n", body) + "\r\n</div>\r\n</body>\r\n</html>\r\n";
            File.WriteAllText(path, html, Encoding.GetEncoding("GB2312"));
            return path;
        }

        static string Run(params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // The arguments array is wrapped in object[] to match Main's single string[]
                // parameter; an exception thrown inside arrives wrapped in
                // TargetInvocationException.
                typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                // Restored in finally so that a throwing run does not keep capturing later console
                // output.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        string ConvertDoc(params string[] body)
        {
            // ConvertToText reports success and writes a.txt beside a.doc.
            Assert.True(new WordOperator().ConvertToText(WriteDoc(folder, "a.doc", body)));
            return File.ReadAllText(Path.Combine(folder, "a.txt"));
        }

        [Fact]
        public void ConvertsOneDocumentBesideIt()
        {
            string doc = WriteDoc(folder, "exam.doc",
                "<p class=MsoNormal><b><span style='font-family:宋体'>粗体</span></b><span",
                "style='font-size:14.0pt;font-family:宋体;color:red'>红字</span></p>",
                "<p class=MsoNormal><span lang=EN-US>H<sub>2</sub>O x<sup>2</sup>&nbsp;&lt;&nbsp;3 &amp; &quot;y&quot;</span></p>",
                "<table class=MsoTableGrid border=1 cellspacing=0 cellpadding=0>",
                " <tr>",
                "  <td width=284 valign=top style='width:213.05pt'>",
                "  <p class=MsoNormal><span lang=EN-US>A1<o:p></o:p></span></p>",
                "  </td>",
                " </tr>",
                "</table>",
                "<p class=MsoNormal><span lang=EN-US><img width=80 height=24",
                "src=\"exam.files/image002.gif\" v:shapes=\"_x0000_i1025\"></span></p>");

            // Converting a single document prints nothing.
            Assert.Equal("", Run(doc));

            // Paragraphs end with CRLF except the last, and text in the default font stays bare.
            // &nbsp; and the other entities become plain characters. The table keeps only table,
            // tr and td, and the image becomes its src path.
            Assert.Equal(Bold + "粗体</font><font b=False c=#FF0000 s=14 i=False sub=False sup=False>红字</font>\r\n"
                + "H<font b=False c=#000000 s=10.5 i=False sub=True sup=False>2</font>O x"
                + "<font b=False c=#000000 s=10.5 i=False sub=False sup=True>2</font> < 3 & \"y\"\r\n"
                + "<table><tr><td>A1\r\n</td></tr></table><src>exam.files/image002.gif</src>",
                File.ReadAllText(Path.Combine(folder, "exam.txt")));
            // No intermediate HTML file is left beside the document.
            Assert.False(File.Exists(Path.Combine(folder, "exam.html")));
        }

        [Fact]
        public void BareFileNameWritesBesideTheDocument()
        {
            WriteDoc(folder, "a.doc", "<p class=MsoNormal>a</p>");
            string current = Directory.GetCurrentDirectory();
            // A bare name resolves against the current folder; the folder is restored in finally
            // because the whole process shares it.
            Directory.SetCurrentDirectory(folder);
            try
            {
                Run("a.doc");
            }
            finally
            {
                Directory.SetCurrentDirectory(current);
            }

            Assert.Equal("a", File.ReadAllText(Path.Combine(folder, "a.txt")));
        }

        [Fact]
        public void FolderConvertsEveryDocumentBelowIt()
        {
            WriteDoc(folder, "a.doc", "<p class=MsoNormal>a</p>");
            WriteDoc(Path.Combine(folder, "sub"), "b.doc", "<p class=MsoNormal>b</p>");

            // The subfolder is searched too, so two documents are counted.
            Assert.Equal("共转换了2个文档!" + Environment.NewLine, Run(folder));

            Assert.Equal("a", File.ReadAllText(Path.Combine(folder, "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(folder, "sub", "b.txt")));
        }

        [Fact]
        public void ReportsTheMistakesItChecksFor()
        {
            Assert.Equal("请输入WORD文件名称。" + Environment.NewLine, Run());
            string missing = Path.Combine(folder, "missing.doc");
            // A missing file is reported with its path in front of the message.
            Assert.Equal(missing + " : 文件不存在！" + Environment.NewLine, Run(missing));

            File.WriteAllText(Path.Combine(folder, "nobody.doc"), "<html><p>a</p></html>");
            // A file without the body and Section1 layout fails and leaves no text file behind.
            Assert.False(new WordOperator().ConvertToText(Path.Combine(folder, "nobody.doc")));
            Assert.False(File.Exists(Path.Combine(folder, "nobody.txt")));
        }

        [Fact]
        public void FontTagsOpenOnlyWhereTheFontChanges()
        {
            // Bold runs from two separate b tags merge into one font tag, which opens after a and
            // closes before d.
            Assert.Equal("a" + Bold + "bc</font>d", ConvertDoc(
                "<p class=MsoNormal><span lang=EN-US>a</span><b><span lang=EN-US>b</span></b><b><span",
                "lang=EN-US>c</span></b><span lang=EN-US>d</span></p>"));
        }

        [Fact]
        public void FormattedLinesStayApartAndKeepTheTextBesideAnImage()
        {
            // Each paragraph closes its tag before the CRLF. After the image, an empty tag of the
            // same font is written, and the following text, in the default font, stays bare.
            Assert.Equal(Bold + "A</font>\r\n" + Bold + "B</font>\r\n"
                + Bold + "解方程</font><src>exam.files/image002.gif</src>" + Bold + "</font>，求", ConvertDoc(
                "<p class=MsoNormal><b><span lang=EN-US>A</span></b></p>",
                "<p class=MsoNormal><b><span lang=EN-US>B</span></b></p>",
                "<p class=MsoNormal><b><span>解方程</span></b><span lang=EN-US><img width=80 height=24",
                "src=\"exam.files/image002.gif\"></span><span>，求</span></p>"));
        }
    }
}

// Stand-in for Microsoft Word's automation interface (Microsoft.Office.Interop.Word), which these
// machines lack: it is no Word. A document of the stand-in is what Word itself writes when it saves
// a document as a Web Page (HTML): Documents.Open reads the named file, and Document.SaveAs writes
// its bytes unchanged to the name given. The other members only hold or drop values, so that the
// program builds and runs.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat
    {
        wdFormatHTML
    }

    public enum WdColor
    {
        wdColorAutomatic = -16777216,
        wdColorBlack = 0
    }

    public class Application
    {
        public bool Visible { get; set; }
        public Options Options { get; } = new Options();
        public Documents Documents { get; } = new Documents();

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Options
    {
        public bool CheckGrammarAsYouType { get; set; }
        public bool CheckGrammarWithSpelling { get; set; }
    }

    public class Documents
    {
        /// <summary>
        /// Reads the file named by the first argument; a missing file throws, as Word does.
        /// </summary>
        public Document Open(ref object FileName, ref object p2, ref object ReadOnly, ref object p4,
            ref object p5, ref object p6, ref object p7, ref object p8, ref object p9, ref object p10,
            ref object p11, ref object p12, ref object p13, ref object p14, ref object p15, ref object p16)
        {
            return new Document(File.ReadAllBytes((string)FileName));
        }
    }

    public class Document
    {
        private byte[] content;

        internal Document(byte[] content)
        {
            this.content = content;
        }

        public void Activate()
        {
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object p3, ref object p4,
            ref object p5, ref object p6, ref object p7, ref object p8, ref object p9, ref object p10,
            ref object p11, ref object p12, ref object p13, ref object p14, ref object p15, ref object p16)
        {
            File.WriteAllBytes((string)FileName, content);
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            content = null;
        }
    }

    /// <summary>
    /// Word's collections count from 1.
    /// </summary>
    public class WordCollection<T> : List<T>
    {
        public new T this[int index] => base[index - 1];
    }

    public class Characters : WordCollection<Range>
    {
    }

    public class Tables : WordCollection<Table>
    {
    }

    public class Words
    {
        public int Count { get; set; }
    }

    public class Table
    {
        public Range Range { get; set; }
    }

    public class Range
    {
        public Font Font { get; set; }
        public string Text { get; set; }
        public int Start { get; set; }
        public Characters Characters { get; set; }
        public Words Words { get; set; }
    }

    public class Font
    {
        public WdColor Color { get; set; }
        public int Bold { get; set; }
        public int Italic { get; set; }
        public int Subscript { get; set; }
        public int Superscript { get; set; }
        public float Size { get; set; }
    }
}

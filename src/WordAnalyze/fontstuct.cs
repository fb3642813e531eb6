/*
 * Groups a Word text colour, point size and bold, italic, subscript and superscript flags.
 */
namespace WordAnalyze
{
    public struct fontstuct
    {
        public Microsoft.Office.Interop.Word.WdColor color;
        public bool bold;
        public float size;
        public bool italic;
        public bool subscript;
        public bool superscript;
    }
}

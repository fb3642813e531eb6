/*
 * Turns the formatting of successive Word ranges into inline <font ...> tags around their text.
 * The handler keeps the font of the span currently open in the output (curfont) across calls, so
 * it writes a tag only where formatting changes and returns plain text otherwise. Because each
 * result depends on the one before, ranges must be fed in document order. A range matching the
 * default font closes the open span instead of opening one. ResetFontStatus(ref text) closes a
 * span still open after the last range.
 */
using System;
using Word = Microsoft.Office.Interop.Word;

namespace WordAnalyze
{
    internal class CharactorHandle
    {
        /// <summary>
        /// defaultfont is the font that needs no tag, and curfont is the font of the span open in
        /// the output so far. tmpstruct is reused by every call to hold the range's font before the
        /// comparison.
        /// </summary>
        private fontstuct defaultfont, curfont, tmpstruct;
        public CharactorHandle(fontstuct defaultfont)
        {
            this.defaultfont = defaultfont;
            // curfont starts as a separate instance with the default's fields, so no span is open
            // before the first call.
            curfont = new fontstuct();
            curfont.bold = defaultfont.bold;
            curfont.color = defaultfont.color;
            curfont.size = defaultfont.size;
            curfont.italic = defaultfont.italic;
            curfont.subscript = defaultfont.subscript;
            curfont.superscript = defaultfont.superscript;
            tmpstruct = new fontstuct();
        }

        /// <summary>
        /// Do in a range loop,in a range after the handle is worded text;
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public string DoHandle(Word.Range range)
        {
        
            
            // Automatic colour is written back to the document as black, so automatic and explicit
            // black compare equal.
            if (range.Font.Color == Word.WdColor.wdColorAutomatic)
                range.Font.Color = Word.WdColor.wdColorBlack;

            // Any nonzero Bold or Italic value from Word counts as set.
            tmpstruct.bold =! (range.Font.Bold == 0);
            tmpstruct.color =range.Font.Color;
            tmpstruct.size = range.Font.Size;
            tmpstruct.italic =!( range.Font.Italic == 0);
            tmpstruct.subscript = range.Font.Subscript != 0;
            tmpstruct.superscript = range.Font.Superscript != 0;            
           
          
            // Same font as the open span: the text passes through untagged, so a run of equally
            // formatted ranges shares one tag.
            if (!tmpstruct.Equals(curfont))
            {                
                
                string tmpstr = "";
                // Here the range matches the default but not curfont, so curfont is a non-default
                // font whose span is still open, and that span is closed before the text.
                if (tmpstruct.Equals(defaultfont))
                {
                    tmpstr += "</font>";
                    tmpstr += range.Text.ToString();
                    curfont = defaultfont;
                }
                else
                {
                    // Switching between two non-default fonts closes the open span first, so spans
                    // never nest.
                    if (!curfont.Equals(defaultfont))
                    {
                        tmpstr += "</font>";
                    }
                    // Example: bold, black, 12 pt, upright text gives "<font b=True c=#00000000#
                    // s=12 i=False sub=False sup=False>"; the colour is the WdColor value in
                    // hexadecimal between two # marks.
                    tmpstr += "<font b=" + tmpstruct.bold + " c=#"+
                                          Enum.Format(typeof(Word.WdColor), tmpstruct.color, "X")+"#"+
                        " s="+tmpstruct.size +" i="+ tmpstruct.italic +
                        " sub="+tmpstruct.subscript+" sup="+tmpstruct.superscript+">" ;
                    tmpstr +=  range.Text.ToString();
                    curfont = tmpstruct;
                }
                return tmpstr;

            }
            else
            {
                return range.Text;
            }
        }

        public string DoOneWord(Word.Range wrange)
        {

            // Only the first character's formatting is read, and it stands for the whole word
            // whose text is emitted.
            Word.Range range = wrange.Characters[1];
            if (range.Font.Color == Word.WdColor.wdColorAutomatic)
                range.Font.Color = Word.WdColor.wdColorBlack;

            tmpstruct.bold = !(range.Font.Bold == 0);
            // Colour and size come from the default, so only bold, italic, subscript and
            // superscript can open a tag, and the tag carries only those four attributes.
            tmpstruct.color = defaultfont.color;
            tmpstruct.size = defaultfont.size;
            tmpstruct.italic = !(range.Font.Italic == 0);
            tmpstruct.subscript = range.Font.Subscript != 0;
            tmpstruct.superscript = range.Font.Superscript != 0;            
           
          
            if (!tmpstruct.Equals(curfont))
            {                
                
                string tmpstr = "";
                if (tmpstruct.Equals(defaultfont))
                {
                    tmpstr += "</font>";
                    tmpstr += wrange.Text.ToString();
                    curfont = defaultfont;
                }
                else
                {
                    if (!curfont.Equals(defaultfont))
                    {
                        tmpstr += "</font>";
                    }
                    tmpstr += "<font b=" + tmpstruct.bold + " i=" + tmpstruct.italic +
                        " sub=" + tmpstruct.subscript + " sup=" + tmpstruct.superscript + ">";
                    tmpstr +=  wrange.Text.ToString();
                    curfont = tmpstruct;
                }
                return tmpstr;

            }
            else
            {
                 return wrange.Text;
            }
        }

        /// <summary>
        /// Appends the closing tag for a span left open after the last range and resets the state;
        /// with no open span, text is unchanged.
        /// </summary>
        public void ResetFontStatus(ref string text)
        {
            if (!curfont.Equals(defaultfont))
            {
                text += "</font>";
                curfont = defaultfont;
            }
        }
        /// <summary>
        /// Forgets the open span without writing a closing tag.
        /// </summary>
        public void ResetFontStatus()
        {
            curfont = defaultfont;
        }
    }
}

/*
 * Declares the analyzer contract, text conversion plus fragment check, and the tag kinds.
 */
namespace WordHtmlAnalyze
{
    interface ILabelAnalyzer
    {
        string ConvertToText();
        bool CheckHtmlPart();
    }
    enum LabelType
    {
        span,
        i,
        b,
        sub,
        sup,
        img,
        context,
        u,
        udot
    }
}

 
/*
 * Top-level paragraph analyzer: it has no owner, and a paragraph adds no font property.
 */
namespace WordHtmlAnalyze
{
    /// <summary>
    /// p<p标签类>
    /// </summary>
    class PLabelAnalyzer : NestLabelAnalyzer
    {
        public PLabelAnalyzer(string htmlpart, LabelType ltype)
            : base(null, htmlpart, ltype)
        {
        }
        protected override void SetFontProperty()
        {
            return;
        }
    }
}

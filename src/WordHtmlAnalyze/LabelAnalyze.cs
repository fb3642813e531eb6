/*
 * Analyzers that each yield one fixed, attribute-free table tag, which the converter appends in
 * place of the matching HTML tag. TableLabelAnalyzer's constructor calls SetLabel, each subclass's
 * override stores its literal in html, and ConvertToText returns it.
 */
namespace WordHtmlAnalyze
{
    abstract class SimpleLabelAnalyzer : ILabelAnalyzer
    {
        public abstract string ConvertToText();

        public abstract bool CheckHtmlPart();

    }

    abstract class TableLabelAnalyzer : SimpleLabelAnalyzer
    {
        protected string html;

        protected abstract void SetLabel();

        public override string ConvertToText()
        {
            return html;
        }

        public TableLabelAnalyzer()
        {
            // SetLabel runs from the base constructor before any derived constructor body, so an
            // override must not depend on state set in such a body.
            SetLabel();
        }

        public override bool CheckHtmlPart()
        {
            // Table tags always report true here.
            return true;
        }

    }

    class TableBegLabelAnalyzer : TableLabelAnalyzer
    {
        protected override void SetLabel()
        {
            html = "<table>";
        }
    }

    class TableEndLabelAnalyzer : TableLabelAnalyzer
    {
        protected override void SetLabel()
        {
            html = "</table>";
        }
    }

    class TRBegLabelAnalyzer : TableLabelAnalyzer
    {
        protected override void SetLabel()
        {
            html = "<tr>";
        }
    }

    class TREndLabelAnalyzer : TableLabelAnalyzer
    {
        protected override void SetLabel()
        {
            html = "</tr>";
        }
    }

    class TDBegLabelAnalyzer : TableLabelAnalyzer
    {
        protected override void SetLabel()
        {
            html = "<td>";
        }
    }

    class TDEndLabelAnalyzer : TableLabelAnalyzer
    {
        protected override void SetLabel()
        {
            html = "</td>";
        }
    }
}

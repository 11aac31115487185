namespace EvneRo
{
    public partial class SaveText
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}

namespace EvneRo
{
    public partial class Flash
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}

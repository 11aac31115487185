namespace EvneRo
{
    public partial class VideoUpload
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}

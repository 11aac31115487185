/*
 * Redirects every request for this page to the parent folder, away from uploaded-video.
 */
using System;

namespace EvneRo.uploaded_video
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Redirect("../");
        }
    }
}

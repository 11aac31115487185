/*
 * Redirects every request for this page to the parent folder.
 */
using System;

namespace EvneRo.database
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Redirect("../");
        }
    }
}

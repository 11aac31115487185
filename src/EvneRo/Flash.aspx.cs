/*
 * A page whose code-behind adds no behaviour.
 */
using System;

namespace EvneRo
{
    public partial class Flash : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}

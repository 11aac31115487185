/*
 * Authenticates the Login control against the rows of admin.xml and stores the user name in
 * Session["ADMIN"], the value the admin pages check.
 */
using System;
using System.Data;

namespace EvneRo
{
    public partial class Login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Login1_Authenticate(object sender, System.Web.UI.WebControls.AuthenticateEventArgs e)
        {
            bool isAuth = false;
            DataSet ds = new DataSet();
            ds.ReadXml(MapPath("/database/") + "admin.xml");
            DataTable dtb = ds.Tables[0];

            if (dtb.Rows.Count > 0)
            {
                foreach (DataRow dr in dtb.Rows)
                {
                    // Exact, case-sensitive string comparison of the user name and password
                    // against each row.
                    if (Login1.UserName.Equals(dr["username"]) && Login1.Password.Equals(dr["password"]))
                    {
                        Session["ADMIN"] = Login1.UserName;
                        isAuth = true;
                        // The redirect ends the request, so a match never reaches the line below.
                        // With no match, Authenticated stays false and the Login control reports
                        // failure.
                        Response.Redirect("AdminPage.aspx");
                    }
                }
            }

            e.Authenticated = isAuth;
        }
    }
}

/*
 * Handles admin text edits. Only a session with ADMIN set gets past the check. The value for the
 * control named by id is written into text.xml, and the value is echoed back as plain text.
 * SetText later shows it as text, or as decoded HTML for cvContact and cvAddress.
 */
using System;
using System.Data;
using System.Web;

namespace EvneRo
{
    public partial class SaveText : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Session["ADMIN"] as string))
            {
                Response.Redirect("Login.aspx");
            }

            string controlID = Request.Params["id"];
            string controlValue = Request.Params["value"];
            Save(controlID, controlValue);
            Response.ContentType = "text/plain";
            Response.Write(controlValue);
            Response.End();
        }

        private void Save(string controlID, string controlValue)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(MapPath("/database/") + "text.xml");
            DataTable dtb = ds.Tables[0];


            if (dtb.Rows.Count > 0)
            {
                foreach (DataRow dr in dtb.Rows)
                {
                    // Only the first matching row is changed. An unknown id changes nothing, but
                    // the file is still rewritten, and a null id throws here.
                    if (controlID.Equals(dr["controlid"].ToString()))
                    {
                        dr["value"] = controlValue;
                        break;
                    }
                }
            }

            try
            {
                ds.AcceptChanges();
                ds.WriteXml(MapPath("/database/") + "text.xml");
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}

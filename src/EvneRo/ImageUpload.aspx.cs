using System;
using System.IO;

namespace EvneRo
{
    public partial class ImageUpload : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string fileName = Path.GetFileName(Request.Files[0].FileName);
                string guid = Guid.NewGuid().ToString();
                string key = Request.Params["key"];
                string extension = Path.GetExtension(Request.Files[0].FileName).ToLower();
                string internalPath = Server.MapPath("uploaded-content") + "/" + guid + extension;
                Request.Files[0].SaveAs(internalPath);
                string sessionKey = key + "_image";
                Session[sessionKey] = guid + extension;
            }
            catch (Exception ex)
            {
            }

            Response.ContentType = "text/plain";
            Response.Write("Done.");
            Response.End();
        }
    }
}

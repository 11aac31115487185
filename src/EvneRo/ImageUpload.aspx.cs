/*
 * Receives admin image uploads. The first posted file is saved under uploaded-content with a new
 * GUID name and its lowercased extension. That name is stored in session under the key parameter
 * plus "_image", where AdminPage displays it and SaveImages writes it to images.xml. The reply is
 * the plain text "Done.".
 */
using System;
using System.IO;
using System.Web;

namespace EvneRo
{
    public partial class ImageUpload : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The as cast gives null for a missing or non-string value, so both cases redirect.
            if (string.IsNullOrEmpty(Session["ADMIN"] as string))
            {
                Response.Redirect("Login.aspx");
            }

            try
            {
                string guid = Guid.NewGuid().ToString();
                string key = Request.Params["key"];
                // The type check uses the extension only: ".PNG" becomes ".png", maps to image/png
                // and passes, while an extension that maps to a non-image type throws
                // NotSupportedException. With no file posted, Files[0] throws.
                string extension = Path.GetExtension(Request.Files[0].FileName).ToLower();
                if (!MimeMapping.GetMimeMapping(extension).StartsWith("image/"))
                {
                    throw new NotSupportedException("Only a picture can be uploaded.");
                }
                // A fresh GUID gives each upload its own file name.
                string internalPath = Server.MapPath("uploaded-content") + "/" + guid + extension;
                Request.Files[0].SaveAs(internalPath);
                // A key of "house2" gives "house2_image", the key ReadImageXML and SaveImages use.
                // AdminPage only reads the five keys it lists.
                string sessionKey = key + "_image";
                Session[sessionKey] = guid + extension;
            }
            catch (Exception ex)
            {
                throw;
            }

            Response.ContentType = "text/plain";
            Response.Write("Done.");
            Response.End();
        }
    }
}

/*
 * Receives admin video uploads. The first posted file is saved under uploaded-video with a new
 * GUID name and its lowercased extension. That name goes into Session["video"], where SaveVideo
 * writes it to videos.xml. The reply is the plain text "Done.".
 */
using System;
using System.IO;
using System.Web;

namespace EvneRo
{
    public partial class VideoUpload : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Session["ADMIN"] as string))
            {
                Response.Redirect("Login.aspx");
            }

            try
            {
                string guid = Guid.NewGuid().ToString();
                string extension = Path.GetExtension(Request.Files[0].FileName).ToLower();
                // The check uses the extension only: ".MP4" becomes ".mp4", maps to video/mp4 and
                // passes, while other types throw NotSupportedException.
                if (!MimeMapping.GetMimeMapping(extension).StartsWith("video/"))
                {
                    throw new NotSupportedException("Only a video can be uploaded.");
                }
                string internalPath = Server.MapPath("uploaded-video") + "/" + guid + extension;
                Request.Files[0].SaveAs(internalPath);
                Session["video"] = guid + extension;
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

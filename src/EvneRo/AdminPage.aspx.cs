/*
 * Runs the admin editing page, whose content lives in XML files under /database: images.xml,
 * text.xml and videos.xml are each loaded into a DataSet, copied into session keys or page
 * controls, and written back on save. Page_Load sends the user to Login.aspx unless the ADMIN
 * session value is set. On a first visit without mode=edit it reloads the session from the XML
 * through SetDefault, and on every request it refreshes control text and image URLs. Image and
 * video file names are staged in session, also by ImageUpload and VideoUpload, until SaveImages
 * and SaveVideo copy them into the XML rows. The report button turns subscribers.xml into a CSV
 * file under /reports and sends it as a download.
 */
using System;
using System.Data;
using System.Web;
using System.Configuration;
using System.IO;
using System.Text;
namespace EvneRo
{
    public partial class AdminPage : System.Web.UI.Page
    {
        /// <summary>
        /// Read from the websiteDomainName app setting each time a page object is created.
        /// </summary>
        public string _website = ConfigurationManager.AppSettings["websiteDomainName"];
        /// <summary>
        /// Filled by SetText from the cvYouTubeVideoID row of text.xml; it stays empty when that
        /// row is absent.
        /// </summary>
        public string _ytvideoid = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing ADMIN value makes ToString throw, and the catch turns that into the same
            // redirect as an empty value.
            try
            {
                if (Session["ADMIN"].ToString().Equals(""))
                {
                    Response.Redirect("Login.aspx");
                }
            }
            catch (Exception ex)
            {
                Response.Redirect("Login.aspx");
            }

            // On the first GET with mode=edit, the session is left alone, so images uploaded into
            // session but not yet saved keep showing. Any other mode, or none, reloads the session
            // from the XML and discards that staging.
            if (!this.Page.IsPostBack)
            {
                if (Request.Params["mode"] != null)
                {
                    if (!Request.Params["mode"].Equals("edit"))
                    {
                        SetDefault();
                    }
                }
                else
                {
                    SetDefault();
                }
            }

            // These run on every request, postbacks included, so the controls always show text.xml
            // and the current session image names.
            SetText();
            SetImageUrls();
        }

        /// <summary>
        /// Builds each URL as uploaded-content/ plus the session file name, so "abc.jpg" gives
        /// "uploaded-content/abc.jpg". If a key is missing, ToString throws and the empty catch
        /// stops there, leaving that image and every later one in the list with its previous URL.
        /// </summary>
        private void SetImageUrls()
        {
            try
            {
                houseImage1.ImageUrl = "uploaded-content/" + Session["house1_image"].ToString();
                houseImage2.ImageUrl = "uploaded-content/" + Session["house2_image"].ToString();
                houseImage3.ImageUrl = "uploaded-content/" + Session["house3_image"].ToString();
                houseImage4.ImageUrl = "uploaded-content/" + Session["house4_image"].ToString();
                loginlogoImage.ImageUrl = "uploaded-content/" + Session["loginlogo_image"].ToString();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Copies the imagename and imagetext of each images.xml row into the session keys
        /// &lt;imagefor&gt;_image and &lt;imagefor&gt;_text, for the five imagefor values listed.
        /// Other values are ignored, and when two rows share an imagefor the later row wins.
        /// Tables[0] throws if the file yields no table.
        /// </summary>
        private void ReadImageXML()
        {
            string imageFor = string.Empty;
            string imageName = string.Empty;
            string imageText = string.Empty;

            DataSet ds = new DataSet();
            ds.ReadXml(MapPath("/database/") + "images.xml");
            DataTable dtb = ds.Tables[0];

            if (dtb.Rows.Count > 0)
            {
                foreach (DataRow dr in dtb.Rows)
                {
                    imageFor = dr["imagefor"].ToString();
                    imageName = dr["imagename"].ToString();
                    imageText = dr["imagetext"].ToString();

                    switch (imageFor)
                    {
                        case "house1":
                            Session["house1_image"] = imageName;
                            Session["house1_text"] = imageText;
                            break;
                        case "house2":
                            Session["house2_image"] = imageName;
                            Session["house2_text"] = imageText;
                            break;
                        case "house3":
                            Session["house3_image"] = imageName;
                            Session["house3_text"] = imageText;
                            break;
                        case "house4":
                            Session["house4_image"] = imageName;
                            Session["house4_text"] = imageText;
                            break;
                        case "loginlogo":
                            Session["loginlogo_image"] = imageName;
                            Session["loginlogo_text"] = imageText;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Puts the value of each text.xml row into the control whose id equals the row's
        /// controlid; rows with unlisted ids are skipped.
        /// </summary>
        private void SetText()
        {
            string controlID = string.Empty;

            DataSet ds = new DataSet();
            ds.ReadXml(MapPath("/database/") + "text.xml");
            DataTable dtb = ds.Tables[0];

            if (dtb.Rows.Count > 0)
            {
                foreach(DataRow dr in dtb.Rows)
                {
                    controlID = dr["controlid"].ToString();
                    switch (controlID)
                    {
                        case "cvHeader":
                            cvHeader.InnerText = dr["value"].ToString();
                            break;
                        case "cvCopyRights":
                            cvCopyRights.InnerText = dr["value"].ToString();
                            break;
                        case "cvBlueHeader":
                            cvBlueHeader.InnerText = dr["value"].ToString();
                            break;
                        case "cvBlueSubHeader":
                            cvBlueSubHeader.InnerText = dr["value"].ToString();
                            break;
                        case "cvBlueNormal":
                            cvBlueNormal.InnerText = dr["value"].ToString();
                            break;
                        case "cvHouse1Price":
                            cvHouse1Price.InnerText =dr["value"].ToString();
                            break;
                        case "cvHouse1PriceSub":
                            cvHouse1PriceSub.InnerText = dr["value"].ToString();
                            break;
                        case "cvHouse2Price":
                            cvHouse2Price.InnerText = dr["value"].ToString();
                            break;
                        case "cvHouse2PriceSub":
                            cvHouse2PriceSub.InnerText = dr["value"].ToString();
                            break;
                        case "cvHouse3Price":
                            cvHouse3Price.InnerText = dr["value"].ToString();
                            break;
                        case "cvHouse3PriceSub":
                            cvHouse3PriceSub.InnerText = dr["value"].ToString();
                            break;
                        case "cvHouse4Price":
                            cvHouse4Price.InnerText = dr["value"].ToString();
                            break;
                        case "cvHouse4PriceSub":
                            cvHouse4PriceSub.InnerText = dr["value"].ToString();
                            break;
                        case "cvLoginNote":
                            cvLoginNote.InnerText = dr["value"].ToString();
                            break;
                        case "cvBlack":
                            cvBlack.InnerText = dr["value"].ToString();
                            break;
                        case "cvBlackBold":
                            cvBlackBold.InnerText = dr["value"].ToString();
                            break;
                        case "cvContact":
                            // Wrapping the value in XCData and reading Value gives the same string
                            // back. HtmlDecode then turns entities such as &lt;b&gt; into real
                            // tags, and InnerHtml renders them as markup rather than text.
                            cvContact.InnerHtml = HttpUtility.HtmlDecode(new System.Xml.Linq.XElement("HTMLMessage", new System.Xml.Linq.XCData(dr["value"].ToString())).Value);
                            break;
                        case "cvAddress":
                            cvAddress.InnerHtml = HttpUtility.HtmlDecode(new System.Xml.Linq.XElement("HTMLMessage", new System.Xml.Linq.XCData(dr["value"].ToString())).Value);
                            break;
                        case "cvLogoText":
                            cvLogoText.InnerText = dr["value"].ToString();
                            break;
                        // The video ID is shown in its control and also kept in _ytvideoid.
                        case "cvYouTubeVideoID":
                            cvYouTubeVideoID.InnerText = dr["value"].ToString();
                            _ytvideoid = dr["value"].ToString();
                            break;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Only the first row of videos.xml is used; an empty table leaves Session["video"] as it
        /// was.
        /// </summary>
        private void SetVideo()
        {
            DataSet ds = new DataSet();
            ds.ReadXml(MapPath("/database/") + "videos.xml");
            DataTable dtb = ds.Tables[0];

            if (dtb.Rows.Count > 0)
            {
                Session["video"] = dtb.Rows[0]["filename"].ToString();
            }
        }

        /// <summary>
        /// ReadImageXML has to run before SetImageUrls, because the URLs are built from the session
        /// keys it fills.
        /// </summary>
        private void SetDefault()
        {
            ReadImageXML();
            SetImageUrls();
            SetText();
            SetVideo();
        }

        /// <summary>
        /// Redirecting to the page without a mode gives a fresh GET, so Page_Load reloads
        /// everything from the XML just written.
        /// </summary>
        private void SaveData()
        {
            SaveImages();
            SaveVideo();

            Response.Redirect("AdminPage.aspx");
        }

        /// <summary>
        /// Does the reverse of ReadImageXML: each row whose imagefor is one of the five known
        /// values takes its name and text from the matching session keys, and the whole file is
        /// rewritten.
        /// </summary>
        private void SaveImages()
        {
            string imageFor = string.Empty;

            DataSet ds = new DataSet();
            ds.ReadXml(MapPath("/database/") + "images.xml");
            DataTable dtb = ds.Tables[0];

            if (dtb.Rows.Count > 0)
            {
                foreach (DataRow dr in dtb.Rows)
                {
                    imageFor = dr["imagefor"].ToString();

                    switch (imageFor)
                    {
                        case "house1":
                            dr["imagename"] = Session["house1_image"];
                            dr["imagetext"] = Session["house1_text"];
                            break;
                        case "house2":
                            dr["imagename"] = Session["house2_image"];
                            dr["imagetext"] = Session["house2_text"];
                            break;
                        case "house3":
                            dr["imagename"] = Session["house3_image"];
                            dr["imagetext"] = Session["house3_text"];
                            break;
                        case "house4":
                            dr["imagename"] = Session["house4_image"];
                            dr["imagetext"] = Session["house4_text"];
                            break;
                        case "loginlogo":
                            dr["imagename"] = Session["loginlogo_image"];
                            dr["imagetext"] = Session["loginlogo_text"];
                            break;
                    }
                }
            }

            try
            {
                // Commits the row edits, so the data set holds no pending changes when it is
                // written out.
                ds.AcceptChanges();
                ds.WriteXml(MapPath("/database/") + "images.xml");
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes Session["video"] into the first row only. When the table has no rows, the file is
        /// rewritten unchanged.
        /// </summary>
        private void SaveVideo()
        {
            DataSet ds = new DataSet();
            ds.ReadXml(MapPath("/database/") + "videos.xml");
            DataTable dtb = ds.Tables[0];
            
            if (dtb.Rows.Count > 0)
            {
                dtb.Rows[0]["filename"] = Session["video"];
            }
            try
            {
                ds.AcceptChanges();
                ds.WriteXml(MapPath("/database/") + "videos.xml");
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private void GetSubscriberReport()
        {
            try
            {
                StringBuilder strSB = new StringBuilder();

                string fileToDownload = MapPath("/reports/") + "subscribers.csv";
                // The writer is disposed before DownloadFile runs, so the file is complete and
                // released when it is read back.
                using (StreamWriter writer = new StreamWriter(fileToDownload))
                {
                    DataSet ds = new DataSet();
                    ds.ReadXml(MapPath("/database/") + "subscribers.xml");
                    DataTable dtbl = ds.Tables[0];

                    WriteColumnNameForReport(writer);
                    writer.Write(Environment.NewLine);

                    if (dtbl.Rows.Count > 0)
                    {
                        for (int j = 0; j < dtbl.Rows.Count; j++)
                        {
                            if (dtbl.Rows[j]["email"].ToString() != "")
                            {
                                AddComma(dtbl.Rows[j]["name"].ToString(), strSB);
                                AddComma(dtbl.Rows[j]["email"].ToString(), strSB);
                                strSB.Append(Environment.NewLine);
                            }
                        }
                    }


                    writer.Write(strSB.ToString());
                    writer.Close();
                }

                DownloadFile(fileToDownload, "subscribers.csv");
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Clears any buffered page output and sends the file as an attachment with a generic
        /// binary type, so the browser saves it under _fileName. Response.End stops the page, so no
        /// page HTML is appended after the file.
        /// </summary>
        protected void DownloadFile(string _filePath, string _fileName)
        {
            try
            {
                Response.Clear();
                Response.ContentType = "application/octet-stream";
                Response.AppendHeader("Content-Disposition", "attachment;filename=" + _fileName);
                Response.WriteFile(_filePath);
                Response.End();
            }
            catch (Exception exc)
            {
                throw;
            }
        }

        /// <summary>
        /// Commas inside the item become spaces so they cannot split the field. Every field is
        /// followed by " ,", so each line ends with a trailing separator.
        /// </summary>
        private static void AddComma(string item, StringBuilder strb)
        {
            strb.Append(item.Replace(',', ' '));
            strb.Append(" ,");
        }

        private void WriteColumnNameForReport(StreamWriter writer)
        {
            string header = "Subscriber Name" + ", " + "Email";

            writer.Write(header);
            writer.Write(Environment.NewLine);
        }

        /// <summary>
        /// Clearing and abandoning the session means later requests no longer carry ADMIN, so the
        /// admin pages send them back to login.
        /// </summary>
        protected void btnLogout_Click(object sender, EventArgs e)
        {
            Session.Clear();
            Session.Abandon();
            Response.Redirect("Login.aspx");
        }

        /// <summary>
        /// Reloads the session from the XML, which discards staged uploads, and then redirects for
        /// a fresh GET.
        /// </summary>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            SetDefault();
            Response.Redirect("AdminPage.aspx");
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            SaveData();
        }

        protected void btnReport_Click(object sender, EventArgs e)
        {
            GetSubscriberReport();
        }

        /// <summary>
        /// Returns uploaded-content/ plus the imagename of the first row whose imagefor equals the
        /// argument, reading images.xml on every call. The comparison is object Equals on the
        /// cell's string, so only a string with identical text matches. With no match it returns
        /// the argument's own text, so "house9" gives back "house9", and a null argument throws at
        /// ToString.
        /// </summary>
        public string GetImageName(object imageFor)
        {
            string defaultVal = imageFor.ToString();

            DataSet ds = new DataSet();
            ds.ReadXml(MapPath("/database/") + "images.xml");
            DataTable dtb = ds.Tables[0];

            if (dtb.Rows.Count > 0)
            {
                foreach (DataRow dr in dtb.Rows)
                {
                    if (dr["imagefor"].Equals(imageFor))
                    {
                        return "uploaded-content/" + dr["imagename"].ToString();
                    }
                }
            }

            return defaultVal;
        }
    }
}

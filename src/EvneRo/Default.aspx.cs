/*
 * Serves the public page. It shows the same content the admin page edits, read from the same XML
 * files, and it records subscriptions. When m=subscribe, the name and email parameters are
 * appended to subscribers.xml unless that email is already present. After that, SetDefault loads
 * the images into session and fills the image URLs, the texts and the video on every request.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Xml.Linq;

public partial class defaultPage : System.Web.UI.Page
{
    /// <summary>
    /// Read from the websiteDomainName app setting each time a page object is created.
    /// </summary>
    public string _website = ConfigurationManager.AppSettings["websiteDomainName"];
    /// <summary>
    /// Set by SetText from the cvYouTubeVideoID row; it stays empty without that row.
    /// </summary>
    public string _ytvideoid = string.Empty;
    /// <summary>
    /// Static, so one lock is shared by every request in the application domain. Two subscriptions
    /// therefore cannot both read subscribers.xml, add a row and write, with one of them
    /// overwriting the other's row.
    /// </summary>
    private static readonly object _subscribersLock = new object();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.Params["m"] != null)
        {
            if (Request.Params["m"].Equals("subscribe"))
            {
                string name = Request.Params["name"];
                string email = Request.Params["email"];
                AddSubscriber(name, email);
            }
        }

        // Runs on every request, including one that has just handled a subscription.
        SetDefault();
    }

    private void SetDefault()
    {
        ReadImageXML();
        SetImageUrls();
        SetText();
        SetVideo();
    }

    /// <summary>
    /// Copies each known imagefor row into the session keys &lt;imagefor&gt;_image and
    /// &lt;imagefor&gt;_text; when rows repeat an imagefor, the last one wins.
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
    /// If a session key is missing, ToString throws and the empty catch leaves that image and the
    /// later ones with their previous URLs.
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
    /// Unlike the admin page, the cvYouTubeVideoID row only sets _ytvideoid, because this page has
    /// no control for it.
    /// </summary>
    private void SetText()
    {
        string controlID = string.Empty;

        DataSet ds = new DataSet();
        ds.ReadXml(MapPath("/database/") + "text.xml");
        DataTable dtb = ds.Tables[0];

        if (dtb.Rows.Count > 0)
        {
            foreach (DataRow dr in dtb.Rows)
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
                        cvHouse1Price.InnerText = dr["value"].ToString();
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
                    // XCData round-trips the string, HtmlDecode turns entities into tags, and
                    // InnerHtml renders them as markup.
                    case "cvContact":
                        cvContact.InnerHtml = HttpUtility.HtmlDecode(new XElement("HTMLMessage", new XCData(dr["value"].ToString())).Value);
                        break;
                    case "cvAddress":
                        cvAddress.InnerHtml = HttpUtility.HtmlDecode(new XElement("HTMLMessage", new XCData(dr["value"].ToString())).Value);
                        break;
                    case "cvLogoText":
                        cvLogoText.InnerText = dr["value"].ToString();
                        break;
                    case "cvYouTubeVideoID":
                        _ytvideoid = dr["value"].ToString();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Only the first row of videos.xml is used; an empty table leaves Session["video"] unchanged.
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
    /// Does nothing, and shows no message, unless both name and email are non-null and non-empty.
    /// </summary>
    public void AddSubscriber(string txtName, string txtEmail)
    {
        if (txtEmail != null && txtName != null)
        {
            if (txtEmail.Length > 0 && txtName.Length > 0)
            {
                try
                {
                    lock (_subscribersLock)
                    {
                        DataSet ds = new DataSet();
                        ds.ReadXml(MapPath("/database/") + "subscribers.xml");
                        DataTable dtbl = ds.Tables[0];

                        DataView dv = dtbl.DefaultView;
                        // Doubling each quote keeps the email a single literal in the filter
                        // expression: o'neil@x becomes 'o''neil@x'. DataTable comparisons are
                        // case-insensitive by default, so A@x and a@x count as the same email.
                        dv.RowFilter = "email = '" + txtEmail.Replace("'", "''") + "'";

                        // A duplicate email adds nothing, but the visitor still gets the thank-you
                        // message below.
                        if (dv.Count == 0)
                        {
                            DataRow drow;
                            drow = dtbl.NewRow();

                            drow["name"] = txtName;
                            drow["email"] = txtEmail;

                            dtbl.Rows.Add(drow);
                            ds.AcceptChanges();
                            WriteSubscribers(ds);
                        }
                    }
                    divMsg.InnerText = "Thank you for registering with us.";
                }
                catch (Exception ex)
                {
                    // Any exception, such as a missing file or a failed write, ends up here.
                    divMsg.InnerText = "Error: Can't register with system. Please contact us.";
                }
            }
        }
    }

    /// <summary>
    /// Overwrites the whole subscribers file; its one caller holds _subscribersLock.
    /// </summary>
    private void WriteSubscribers(DataSet ds)
    {
        ds.WriteXml(MapPath("/database/") + "subscribers.xml");
    }
}

public partial class defaultPage
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvHeader;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvHouse1Price;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvHouse1PriceSub;
    protected global::System.Web.UI.WebControls.Image houseImage1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvHouse2Price;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvHouse2PriceSub;
    protected global::System.Web.UI.WebControls.Image houseImage2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvHouse3Price;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvHouse3PriceSub;
    protected global::System.Web.UI.WebControls.Image houseImage3;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvHouse4Price;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvHouse4PriceSub;
    protected global::System.Web.UI.WebControls.Image houseImage4;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMsg;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvLogoText;
    protected global::System.Web.UI.WebControls.Image loginlogoImage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvLoginNote;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvBlueHeader;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvBlueSubHeader;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvBlueNormal;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvBlack;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvBlackBold;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvCopyRights;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvContact;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cvAddress;
}

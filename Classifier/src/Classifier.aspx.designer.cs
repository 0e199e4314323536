public partial class Classifier
{
    protected System.Web.UI.HtmlControls.HtmlHead Head1;

    protected System.Web.UI.ScriptManager scriptManager;

    protected System.Web.UI.HtmlControls.HtmlGenericControl lblCompany;

    protected System.Web.UI.HtmlControls.HtmlGenericControl page_title;

    protected System.Web.UI.HtmlControls.HtmlForm mainForm;
}

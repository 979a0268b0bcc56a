/*
 * Declares a SharePoint layouts page class marked with ASMX web service and script service
 * attributes, with no web methods and an empty Page_Load, so it exposes no operations itself.
 */
namespace MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog
{
    using System;
    using System.ComponentModel;
    using System.Web.Script.Services;
    using System.Web.Services;
    using System.Web.UI;
    using Microsoft.SharePoint.WebControls;

    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    [ScriptService]
    public class webservice : LayoutsPageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}

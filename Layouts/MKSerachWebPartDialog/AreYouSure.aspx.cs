/*
 * Confirms a SharePoint popup dialog from its submit button. The submit handler writes script that
 * calls commitPopup on the hosting frame, then ends the response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint;


namespace MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog
{
    public partial class AreYouSure : LayoutsPageBase
    {      
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void BtnSubmit_Click(object sender, EventArgs e)
        {
            Context.Response.Write("<script type='text/javascript'>window.frameElement.commitPopup();</script>");
            Context.Response.Flush();
            // Ending the response stops the rest of the page from rendering, so only the script
            // reaches the frame.
            Context.Response.End();
        }
    }            
}

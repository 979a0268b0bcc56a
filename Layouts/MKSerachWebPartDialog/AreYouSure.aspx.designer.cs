namespace MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog
{
    public partial class AreYouSure
    {
        protected global::System.Web.UI.WebControls.Button btnCancel;

        protected global::System.Web.UI.WebControls.Button BtnSubmit;
    }
}

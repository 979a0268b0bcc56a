namespace MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog
{
    public partial class EMP_Page
    {
        protected global::System.Web.UI.WebControls.TextBox SearchTopic;

        protected global::System.Web.UI.WebControls.Button SearchBtn;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivGrid;

        protected global::System.Web.UI.WebControls.GridView Phonebookgrid;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Button btnCancel;
    }
}

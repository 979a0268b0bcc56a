namespace MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog
{
    public partial class Dialog
    {
        protected global::System.Web.UI.UpdatePanel GridPanel;

        protected global::System.Web.UI.WebControls.TextBox SearchTopic;

        protected global::System.Web.UI.WebControls.Button SearchBtn;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivGrid;

        protected global::System.Web.UI.WebControls.GridView Phonebookgrid;

        protected global::System.Web.UI.WebControls.Panel divadd;

        protected global::System.Web.UI.WebControls.LinkButton lnkAdd;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Button btnCancel;
    }
}

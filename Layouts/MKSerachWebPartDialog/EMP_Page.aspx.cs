/*
 * Searches SharePoint user profiles for the trimmed text in SearchTopic and lists each match's ID
 * and Department in Phonebookgrid. Each search builds a new DataTable. The edit handlers are
 * empty, so grid edit events change nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint;
using Microsoft.Office.Server.UserProfiles;

namespace MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog
{
    public partial class EMP_Page : LayoutsPageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void SearchBtn_Click(object sender, EventArgs e)
        {
            Bindregiondata();
        }
        private void Bindregiondata() 
        {
            // The profile manager is built from the current site's service context.
            SPServiceContext context = SPServiceContext.GetContext(SPContext.Current.Site);
            UserProfileManager profileManager = new UserProfileManager(context);
            string searchPattern = SearchTopic.Text.Trim();

            // Every profile returned by Search becomes one row, in the order Search returns them.
            ProfileBase[] profiles = profileManager.Search(searchPattern);
            DataTable profileRecords = new DataTable();
            profileRecords.Columns.Add("ID", typeof(string));
            profileRecords.Columns.Add("Department", typeof(string));
            foreach (ProfileBase profile in profiles)
            {
                DataRow profileRecord = profileRecords.NewRow();
                UserProfile userProfile = profile as UserProfile;
                // A missing property leaves its cell as DBNull, but the row is still added, so a
                // profile without a Department shows a blank cell.
                if (userProfile["ID"] != null)
                {
                    profileRecord["ID"] = userProfile["ID"].Value;
                }
                if (userProfile["Department"] != null)
                {
                    profileRecord["Department"] = userProfile["Department"].Value;
                }
                profileRecords.Rows.Add(profileRecord);
            }

            Phonebookgrid.DataSource = profileRecords;
           Phonebookgrid.DataBind();
        }

       

        /// <summary>
        /// These handlers accept the grid's edit events and do nothing, so the grid never enters or
        /// leaves edit mode.
        /// </summary>
        protected void Phonebookgrid_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
        }

        protected void Phonebookgrid_RowEditing(object sender, GridViewEditEventArgs e)
        {
        }
        protected void Phonebookgrid_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
        }
    }
}

/*
 * Backs a SharePoint layouts page that searches people and edits their contact details in a grid.
 * A search turns the user profiles matching the search box text into a DataTable. Phone numbers
 * and the alternate contact's name for each row come from SQL lookups keyed by the profile's
 * employeeID. Searching, editing, cancelling, paging and saving all rebind through Bindregiondata,
 * so each rebind re-runs the search with the current search box text. Saving updates SQL tables
 * and then writes workstation and alternate contact back to the user profile, with database and
 * profile calls running inside SharePoint elevated-privileges blocks.
 */
namespace MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Microsoft.Office.Server.UserProfiles;
    using Microsoft.SharePoint;
    using Microsoft.SharePoint.WebControls;

    public class Users1 : LayoutsPageBase
    {
        /// <summary>
        /// Static, so it is read once per application domain and shared by every page instance and
        /// elevated delegate.
        /// </summary>
        public static string conn = DataClasses1DataContext.conn;

        /// <summary>
        /// These fields are bound to the page's markup controls by ID; the handlers below
        /// dereference them without null checks.
        /// </summary>
        protected UpdatePanel GridPanel;
        protected TextBox SearchTopic;
        protected Button SearchBtn;
        protected HtmlGenericControl DivGrid;
        protected GridView Phonebookgrid;
        protected Label Label1;
        protected Button btnCancel;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Fills the grid directly from mkPeople by first-name prefix rather than from user
        /// profiles. Only employeeID, FirstName and LastName receive values; the other five columns
        /// stay empty.
        /// </summary>
        private void BindregiondataSQL()
        {

            DivGrid.Visible = true;
            SPServiceContext servicesContext = SPServiceContext.GetContext(SPContext.Current.Site);
            DataTable dt = new DataTable();
            string searchPattern = SearchTopic.Text.Trim();
            dt.Columns.Add("employeeID", typeof(string));
            dt.Columns.Add("FirstName", typeof(string));
            dt.Columns.Add("LastName", typeof(string));
            dt.Columns.Add("Workstation", typeof(string));
            dt.Columns.Add("BusinessPhone", typeof(string));
            dt.Columns.Add("WorkMobilePhone", typeof(string));
            dt.Columns.Add("AlternateContact", typeof(string));
            dt.Columns.Add("AccountName", typeof(string));


            SPSecurity.RunWithElevatedPrivileges(delegate ()
                {
                SqlConnection conn = new SqlConnection(Users1.conn);
                // The '%' appended to the parameter makes this a prefix match, so "An" matches
                // "Ann" and "Andrew".
                SqlCommand cmd = new SqlCommand("Select HRID,FirstName, LastName from mkPeople WHERE FirstName LIKE @searchPattern + '%'", conn);
                cmd.Parameters.AddWithValue("@searchPattern", searchPattern);
                conn.Open();
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    DataRow row = dt.NewRow();
                    // A SQL NULL comes back as DBNull, not null, and its ToString yields an empty
                    // string.
                    row["employeeID"] = dr["HRID"] != null ? dr["HRID"].ToString() : string.Empty;
                    row["FirstName"] = dr["FirstName"] != null ? dr["FirstName"].ToString() : string.Empty;
                    row["LastName"] = dr["LastName"] != null ? dr["LastName"].ToString() : string.Empty;

                    dt.Rows.Add(row);
                }
                dr.Close();
                cmd.Dispose();
                cmd = null;
                conn.Close();
            });
            // Binding happens after the elevated delegate has finished filling dt, so the grid
            // sees the complete table.
            Phonebookgrid.DataSource = dt;
            Phonebookgrid.DataBind();
        }


        /// <summary>
        /// Builds one grid row per user profile returned by the profile search. It uses the same
        /// eight columns as BindregiondataSQL. Each row costs two or three extra SQL connections:
        /// both phone lookups, plus a name lookup when an alternate contact is set.
        /// </summary>
        private void Bindregiondata()
        {

            DivGrid.Visible = true;
            SPServiceContext servicesContext = SPServiceContext.GetContext(SPContext.Current.Site);
            UserProfileManager userProfileManager = new UserProfileManager(servicesContext);
            string searchPattern = SearchTopic.Text.Trim();

            ProfileBase[] results = userProfileManager.Search(searchPattern);

            DataTable dt = new DataTable();
            dt.Columns.Add("employeeID", typeof(string));
            dt.Columns.Add("FirstName", typeof(string));
            dt.Columns.Add("LastName", typeof(string));
            dt.Columns.Add("Workstation", typeof(string));
            dt.Columns.Add("BusinessPhone", typeof(string));
            dt.Columns.Add("WorkMobilePhone", typeof(string));
            dt.Columns.Add("AlternateContact", typeof(string));
            dt.Columns.Add("AccountName", typeof(string));

            foreach (UserProfile profile in results)
            {

                DataRow row = dt.NewRow();

                // A profile property with no value has Count 0, so Value is not read and the cell
                // becomes empty.
                row["employeeID"] = profile["employeeID"].Count > 0 ? profile["employeeID"].Value : string.Empty;
                row["FirstName"] = profile["FirstName"].Count > 0 ? profile["FirstName"].Value : string.Empty;
                row["LastName"] = profile["LastName"].Count > 0 ? profile["LastName"].Value : string.Empty;
                row["Workstation"] = profile["Workstation"].Count > 0 ? profile["Workstation"].Value : string.Empty;

                // Both phone lookups key on the trimmed employeeID already written to the row.
                // When no phone row exists, ExecuteScalar returns null and Convert.ToString turns
                // it into an empty string.
                row["BusinessPhone"] = GetBusinessById(row["employeeID"].ToString().Trim());

                row["WorkMobilePhone"] = GetWorkById(row["employeeID"].ToString().Trim());

                string AlternateContact = string.Empty;
                // Only profiles that have an AlternateContactHRID trigger a name lookup; the rest
                // keep an empty alternate contact.
                if (profile["AlternateContactHRID"].Count > 0)
                {
                    AlternateContact = GetNameById(profile["AlternateContactHRID"].Value.ToString().Trim());

                }

                row["AlternateContact"] = AlternateContact;
                row["AccountName"] = profile["AccountName"].Count > 0 ? profile["AccountName"].Value : string.Empty;

                dt.Rows.Add(row);
            }

            Phonebookgrid.DataSource = dt;
            Phonebookgrid.DataBind();
        }


        /// <summary>
        /// Reads the edited row's controls by fixed cell positions and resolves the typed alternate
        /// contact name to an HRID. It then saves through UpdateRow, leaves edit mode and rebinds.
        /// Any exception's full text goes to Label1 instead of propagating.
        /// </summary>
        protected void Phonebookgrid_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            try
            {
                GridViewRow row = Phonebookgrid.Rows[e.RowIndex];
                Label id = (Label)Phonebookgrid.Rows[e.RowIndex].Cells[0].FindControl("lblId");
                // Each TextBox must be the second child control of cells 3 to 6; otherwise the
                // index or the cast throws and the catch reports it.
                TextBox WorkLoc = (TextBox)row.Cells[3].Controls[1];
                TextBox businessphone = (TextBox)row.Cells[4].Controls[1];
                TextBox Workphone = (TextBox)row.Cells[5].Controls[1];
                TextBox AlternateContact = (TextBox)row.Cells[6].Controls[1];

                // Splits on single spaces. "Ann Lee" gives first "Ann" and last "Lee"; "Ann" alone
                // gives an empty last name. Words after the second are ignored, so "Mary Ann Lee"
                // looks up first "Mary", last "Ann".
                string[] Fullname = AlternateContact.Text.Split(' ');
                string firstname = Fullname[0].Trim();
                string lastname = Fullname.Length > 1 ? Fullname[1].Trim() : string.Empty;
                // A name with no exact match yields an empty HRID, and UpdateRow still writes it
                // as the secondary contact.
                string hridstr = GetHRIDByName(firstname, lastname);

                Label accountname = (Label)Phonebookgrid.Rows[e.RowIndex].Cells[7].FindControl("lbAccountName");
                UpdateRow(id.Text, businessphone.Text, WorkLoc.Text, Workphone.Text, AlternateContact.Text, accountname.Text, hridstr);
                // EditIndex -1 must be set before rebinding so the grid renders the row read-only
                // again.
                Phonebookgrid.EditIndex = -1;
                Bindregiondata();
            }
            catch (Exception ex)
            {
                Label1.Text = ex.ToString();
            }
        }
        /// <summary>
        /// Runs four UPDATEs keyed by HRID on one connection, in order: workstation, phone type 5
        /// from WorkPhone, phone type 1 from BusinessPhone, then the alternate contact HRID. They
        /// share no transaction, so a failure midway leaves the earlier updates applied. An UPDATE
        /// that matches no row changes nothing and inserts nothing.
        /// </summary>
        public void UpdateRow(string Id, string BusinessPhone, string clocation, string WorkPhone, string AlternateContact, string AccountName, string hridstr)
        {
            SPSecurity.RunWithElevatedPrivileges(delegate ()
            {
            string query = "UPDATE [PeopleImportContactsWorkstation] SET Workstation = @Workstation WHERE HRID = @Id;";
            // PhoneTypeID 5 and 1 match the types GetWorkById and GetBusinessById read. Edits
            // therefore appear in the same grid columns after rebinding.
            string query2 = "UPDATE PeopleImportContactsPhone SET PhoneNumber = @PhoneNumber WHERE HRID = @Id and PhoneTypeID = 5;";
            string query3 = "UPDATE PeopleImportContactsPhone SET PhoneNumber = @PhoneNumber WHERE HRID = @Id and PhoneTypeID = 1;";
            string query4 = "UPDATE mkPeopleAlternateContact SET SecondaryHRID = @SecondaryHRID WHERE HRID = @Id;";
            using (SqlConnection con = new SqlConnection(Users1.conn))
            {
            SqlCommand cmd = new SqlCommand(query, con);
            cmd.Parameters.AddWithValue("@Workstation", clocation);
            cmd.Parameters.AddWithValue("@Id", Id);
            SqlCommand cmd2 = new SqlCommand(query2, con);
            cmd2.Parameters.AddWithValue("@PhoneNumber", WorkPhone);
            cmd2.Parameters.AddWithValue("@Id", Id);
            SqlCommand cmd3 = new SqlCommand(query3, con);
            cmd3.Parameters.AddWithValue("@PhoneNumber", BusinessPhone);
            cmd3.Parameters.AddWithValue("@Id", Id);
            SqlCommand cmd4 = new SqlCommand(query4, con);
            cmd4.Parameters.AddWithValue("@SecondaryHRID", hridstr);
            cmd4.Parameters.AddWithValue("@Id", Id);

            con.Open();
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            cmd = null;
            cmd2.ExecuteNonQuery();
            cmd2.Dispose();
            cmd2 = null;
            cmd3.ExecuteNonQuery();
            cmd3.Dispose();
            cmd3 = null;
            cmd4.ExecuteNonQuery();
            cmd4.Dispose();
            cmd4 = null;
            con.Close();
            }


            UserProfile profile = null;
            SPServiceContext servicesContext = SPServiceContext.GetContext(SPContext.Current.Site);
            UserProfileManager userProfileManager = new UserProfileManager(servicesContext);

            // With an empty AccountName the profile write is skipped, so only the SQL tables
            // change.
            if (!String.IsNullOrEmpty(AccountName))
            {

                profile = userProfileManager.GetUserProfile(AccountName);
                profile["Workstation"].Value = clocation;
                profile["AlternateContactHRID"].Value = hridstr;
                // Commit persists both property changes to the profile in one call.
                profile.Commit();
            }
            });
        }
        /// <summary>
        /// Rebinds with the new edit index, then registers a script block that calls a client-side
        /// function named example with that row index. For example, editing the third row emits
        /// example(2);.
        /// </summary>
        protected void Phonebookgrid_RowEditing(object sender, GridViewEditEventArgs e)
        {
            Phonebookgrid.EditIndex = e.NewEditIndex;
            Bindregiondata();
            string Editrowindex = Phonebookgrid.EditIndex.ToString();
            StringBuilder vbstrscript = new StringBuilder();
            vbstrscript.Append("<script language='javascript'>");
            vbstrscript.Append("example(" + Editrowindex + "); ");
            vbstrscript.Append("</script>");
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "showAlert", vbstrscript.ToString(), false);
        }
        /// <summary>
        /// Clears edit mode and rebinds, discarding whatever was typed into the row.
        /// </summary>
        protected void Phonebookgrid_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            Phonebookgrid.EditIndex = -1;
            Bindregiondata();
        }
        /// <summary>
        /// Paging re-runs the whole profile search and its per-row SQL lookups, not just a slice of
        /// the previous results.
        /// </summary>
        protected void Phonebookgrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            Phonebookgrid.PageIndex = e.NewPageIndex;
            Bindregiondata();
        }

        protected void SearchBtn_Click(object sender, EventArgs e)
        {
            Bindregiondata();

        }

        /// <summary>
        /// Returns "FirstName LastName" for the HRID, or an empty string when no row matches. With
        /// default SQL settings, a NULL in either name column makes the whole concatenation NULL,
        /// which also ends up empty.
        /// </summary>
        private string GetNameById(string Hrid)
        {
            string EmpName = string.Empty;
            SPSecurity.RunWithElevatedPrivileges(delegate ()
            {

                SqlConnection conn = new SqlConnection(Users1.conn);
                // open connection
                conn.Open();
                SqlCommand cmd = new SqlCommand("Select FirstName + ' ' + LastName as FullName from mkPeople WHERE HRID = @Hrid;", conn);

                cmd.CommandType = CommandType.Text;

                // add parameter to command
                cmd.Parameters.AddWithValue("@Hrid", Hrid);

                // execute the command
                EmpName = Convert.ToString(cmd.ExecuteScalar());
                // close connection
                conn.Close();
            });
            return EmpName;
        }
        /// <summary>
        /// Requires an exact match on both names. With several matches ExecuteScalar returns the
        /// first row's HRID; with none the result is an empty string.
        /// </summary>
        private string GetHRIDByName(string FirstName, string Lastname)
        {
            string EmpHrid = string.Empty;
            SPSecurity.RunWithElevatedPrivileges(delegate ()
            {

                SqlConnection conn = new SqlConnection(Users1.conn);
                // open connection
                conn.Open();
                SqlCommand cmd = new SqlCommand("Select HRID  from mkPeople WHERE FirstName = @FirstName and LastName = @LastName;", conn);

                cmd.CommandType = CommandType.Text;

                // add parameters to command
                cmd.Parameters.AddWithValue("@FirstName", FirstName);
                cmd.Parameters.AddWithValue("@LastName", Lastname);

                // execute the command
                EmpHrid = Convert.ToString(cmd.ExecuteScalar());
                // close connection
                conn.Close();
            });
            return EmpHrid;
        }

        /// <summary>
        /// Returns the type-1 phone number for the HRID, or an empty string when there is none.
        /// </summary>
        private string GetBusinessById(string Hrid)
        {
            string EmpBusNum = string.Empty;
            SPSecurity.RunWithElevatedPrivileges(delegate ()
            {

                SqlConnection conn = new SqlConnection(Users1.conn);

                conn.Open();
                SqlCommand cmd = new SqlCommand("Select PhoneNumber from PeopleImportContactsPhone WHERE HRID = @Hrid and PhoneTypeID = 1;", conn);

                cmd.CommandType = CommandType.Text;

                // add parameter to command
                cmd.Parameters.AddWithValue("@Hrid", Hrid);

                // execute the command
                EmpBusNum = Convert.ToString(cmd.ExecuteScalar());
                // close connection
                conn.Close();
            });
            return EmpBusNum;
        }

        /// <summary>
        /// Returns the type-5 phone number for the HRID, or an empty string when there is none.
        /// </summary>
        private string GetWorkById(string Hrid)
        {
            string EmpWorkNum = string.Empty;
            SPSecurity.RunWithElevatedPrivileges(delegate ()
            {
                SqlConnection conn = new SqlConnection(Users1.conn);
                // open connection
                conn.Open();
                SqlCommand cmd = new SqlCommand("Select PhoneNumber from PeopleImportContactsPhone WHERE HRID = @Hrid and PhoneTypeID = 5;", conn);

                cmd.CommandType = CommandType.Text;

                // add parameter to command
                cmd.Parameters.AddWithValue("@Hrid", Hrid);

                // execute the command
                EmpWorkNum = Convert.ToString(cmd.ExecuteScalar());
                // close connection
                conn.Close();
            });
            return EmpWorkNum;
        }
    }
}

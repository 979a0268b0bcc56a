/*
 * Searches, lists, edits, adds and deletes items of the "CustomList" SharePoint list through the
 * Phonebookgrid GridView. Each grid event first sets the edit or page index and then calls
 * Bindregiondata, which reruns the list query and rebinds the grid. Updates and deletes go through
 * UpdateRow and DeleteRow, which look up the item by its numeric Id. Inserts read the footer row's
 * text boxes. Failures in the row handlers are shown in Label1 as the full exception text.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint;

namespace MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog
{
    public partial class Dialog : LayoutsPageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Nothing is bound on first load, so the grid stays empty until a search or a grid
            // event calls Bindregiondata.
            if (!Page.IsPostBack)
            {
            }
           
        }
       
        /// <summary>
        /// Shows the add panel and the grid, then queries up to 30 list items and binds them as a
        /// DataTable.
        /// </summary>
        private void Bindregiondata()
        {
            divadd.Visible = true;
            DivGrid.Visible = true;
            using (SPSite oSPsite = new SPSite(SPContext.Current.Web.Url))
            {
                using (SPWeb oSPWeb = oSPsite.OpenWeb())
                {
                    SPList oSPList = Web.Lists["CustomList"];
                    SPQuery oQuery = new SPQuery();
                    oQuery.ViewFields = "<FieldRef Name='Id' />" +
                    "<FieldRef Name='Title' />" +
                    "<FieldRef Name='ContactName' />" +

                    "<FieldRef Name='ContactNumber' />" +
                    "<FieldRef Name='Location' />" +
                    "<FieldRef Name='Notes' />";
                    string query = "";
                    // An empty search returns all items sorted by Title. Otherwise it returns
                    // items whose Title contains the text, with no sort order set; for example
                    // "Smith" matches "J Smith Ltd".
                    if (String.IsNullOrEmpty(SearchTopic.Text))
                    {
                        query =
                        "<OrderBy><FieldRef Name='Title' /></OrderBy>";
                    }
                    else
                    {
                        // The search text is XML-escaped, so characters such as < or & stay
                        // literal inside the CAML value and do not break the query markup.
                        query = "<Where>" +
                        "<Contains><FieldRef Name='Title' />" +
                        "<Value Type='Text'>" + System.Security.SecurityElement.Escape(SearchTopic.Text) + "</Value></Contains>" +
                        "</Where>";
                    }
                    oQuery.Query = query;
                    // This caps results at 30 rows, so grid paging only ever spans those 30.
                    oQuery.RowLimit = 30;
                    SPListItemCollection collListItem = oSPList.GetItems(oQuery);
                    Phonebookgrid.DataSource = collListItem.GetDataTable();
                    Phonebookgrid.DataBind();
                }
            }
        }
        protected void SearchBtn_Click(object sender, EventArgs e)
        {
            Bindregiondata();
        }

        /// <summary>
        /// Writes five fields onto the item found by Id. int.Parse throws on a non-numeric Id, and
        /// GetItemById fails when no item has that Id; either exception reaches the caller's catch.
        /// </summary>
        public void UpdateRow(string Id, string topic, string name, string cnumber, string clocation,string cnotes)
        {
            using (SPSite site = new SPSite(SPContext.Current.Web.Url))
            {
                using (SPWeb web = site.OpenWeb())
                {
                    SPSecurity.RunWithElevatedPrivileges(delegate()
                    {
                        SPList phbooklist = web.Lists.TryGetList("CustomList");
                        SPListItem updaterow = phbooklist.GetItemById(int.Parse(Id));
                        // AllowUnsafeUpdates is switched on only around the item write and
                        // switched off again afterwards.
                        web.AllowUnsafeUpdates = true;
                            updaterow["Title"] = topic;
                            updaterow["ContactName"] = name;
                            updaterow["ContactNumber"] = cnumber;
                            updaterow["Location"] = clocation;
                            updaterow["Notes"] = cnotes;
                            updaterow.Update();
                            phbooklist.Update();
                        web.AllowUnsafeUpdates = false;
                    });
                }
            }
        }
       
        protected void Phonebookgrid_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // An index of -1 leaves edit mode, and rebinding redraws every row read-only.
            Phonebookgrid.EditIndex = -1;
            Bindregiondata();
        }

        protected void Phonebookgrid_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // The row must be rebound after setting the index so it renders with its edit
            // controls.
            Phonebookgrid.EditIndex = e.NewEditIndex;
            Bindregiondata();
        }
        protected void Phonebookgrid_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            try
            {
                // Text boxes are read by cell position: cell 1 topic, 2 name, 3 number, 4
                // location, 5 notes, each taken as the second control of its cell. Reordering the
                // grid columns changes which list field receives which value.
                GridViewRow row = Phonebookgrid.Rows[e.RowIndex];
                TextBox ContactName = (TextBox)row.Cells[2].Controls[1];
                TextBox Topic = (TextBox)row.Cells[1].Controls[1];
                TextBox ContactNumber = (TextBox)row.Cells[3].Controls[1];
                TextBox Location= (TextBox)row.Cells[4].Controls[1];
                TextBox Notes= (TextBox)row.Cells[5].Controls[1];
                Label id = (Label)Phonebookgrid.Rows[e.RowIndex].Cells[0].FindControl("lblId");
                
                // Call UpdateRow method for get updated value from gird                    
                Microsoft.SharePoint.SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    // Arguments go in UpdateRow's order (Id, topic, name, number, location,
                    // notes), not the order the boxes were read above.
                    UpdateRow(id.Text, Topic.Text, ContactName.Text, ContactNumber.Text, Location.Text,Notes.Text);

                    // After updated, bind gridview here for reflect updated value
                    Phonebookgrid.EditIndex = -1;
                    Bindregiondata();
                });
            }
            catch (Exception ex)
            {
                Label1.Text = ex.ToString();
            }
        }
        protected void Phonebookgrid_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                // Insert and Cancel2 are checked separately, and any other command name falls
                // through both checks untouched.
                if (e.CommandName.Equals("Insert"))
                {
                    SPSecurity.RunWithElevatedPrivileges(delegate()
                    {
                        using (SPSite site = new SPSite(SPContext.Current.Web.Url))
                        {
                            using (SPWeb web = site.OpenWeb())
                            {
                                // FindControl on a cell resolves through the row's naming
                                // container, so all five footer boxes are found from cell 1.
                                TextBox mNewTopic = (TextBox)Phonebookgrid.FooterRow.Cells[1].FindControl("txtNewTopic");
                                TextBox mNewName = (TextBox)Phonebookgrid.FooterRow.Cells[1].FindControl("txtNewName");
                                TextBox mNewNumber = (TextBox)Phonebookgrid.FooterRow.Cells[1].FindControl("txtNewNumber");
                                TextBox mNewLocation = (TextBox)Phonebookgrid.FooterRow.Cells[1].FindControl("txtNewLocation");
                                TextBox mNewNotes = (TextBox)Phonebookgrid.FooterRow.Cells[1].FindControl("txtNewNotes");
                                SPList myList = web.Lists.TryGetList("CustomList");
                                SPListItem newItem = myList.Items.Add();
                                newItem["Title"] = mNewTopic.Text;
                                newItem["ContactName"] = mNewName.Text;
                                newItem["ContactNumber"] = mNewNumber.Text;
                                newItem["Location"] = mNewLocation.Text;
                                newItem["Notes"] = mNewNotes.Text;

                                newItem.Update();

                                // Rebinding in the same request makes the new item appear straight
                                // away, within the 30-row cap.
                                Bindregiondata();
                            }
                        }
                    });
                }
                // Cancel2 leaves edit mode and shows the add panel again.
                if (e.CommandName.Equals("Cancel2"))
                {
                    Phonebookgrid.EditIndex = -1;
                    divadd.Visible = true;
                    Bindregiondata();
                }
            }
            catch (Exception ex)
            {
                Label1.Text = ex.ToString();
            }
        }
        protected void lnkAdd_Click(object sender, EventArgs e)
        {
            // Reveals the footer input row and hides the add panel. There is no rebind here, so
            // the rows already bound stay as they are.
            Phonebookgrid.FooterRow.Visible = true;
            divadd.Visible = false;
        }
        protected void Phonebookgrid_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            try
            {
                // The item Id comes from the grid's DataKeys for the clicked row, so the grid must
                // have its data key names set. The index counts within the current page.
                string itemId = Phonebookgrid.DataKeys[e.RowIndex].Value.ToString();
                //Call the DeleteRow method for remove current row. 
                Microsoft.SharePoint.SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    DeleteRow(itemId);

                    // After deleting current item rebind the updated list.
                    Bindregiondata();
                });

            }
            catch (Exception ex)
            {
                Label1.Text = ex.ToString();
            }
        }
        
        /// <summary>
        /// Looks up the item the same way as UpdateRow, deletes it, then updates the list, with
        /// unsafe updates enabled only during those calls.
        /// </summary>
        public void DeleteRow(string ItemId)
        {
            using (SPSite site = new SPSite(SPContext.Current.Web.Url))
            {
                using (SPWeb web = site.OpenWeb())
                {
                    SPSecurity.RunWithElevatedPrivileges(delegate()
                    {
                        SPList phbooklist = web.Lists.TryGetList("CustomList");
                        SPListItem removeSelectedItem = phbooklist.GetItemById(int.Parse(ItemId));
                        web.AllowUnsafeUpdates = true;
                            removeSelectedItem.Delete();
                        phbooklist.Update();
                        web.AllowUnsafeUpdates = false;
                    });
                }
            }
        }
        protected void Phonebookgrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The grid is rebound so the new page is cut from freshly queried data.
            Phonebookgrid.PageIndex = e.NewPageIndex;
            Bindregiondata();
        }

        public class PhoneBookViewModel
        {
            public string iTopic { get; set; }

            public string iName { get; set; }

            public string iNumber { get; set; }
        }
    }
}

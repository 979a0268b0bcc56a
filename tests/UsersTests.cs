/*
 * Drives the Users1.aspx and EMP_Page.aspx pages through Site as a browser would: search by a name
 * fragment, click Edit, Cancel or Update links, and check the visible text. Edit must run before
 * Update, which fills the open edit row and posts it; one test also reads the database to confirm
 * the saved contacts.
 */
namespace MKSerachWebPartDialog.Tests
{
    using System.Linq;
    using Xunit;

    public class UsersTests
    {
        /// <summary>
        /// Clicks the first Edit link of the search result and fails early unless the page then
        /// contains the "example(0);" call.
        /// </summary>
        private static Site Edit(string firstName)
        {
            Site page = Site.Search("Users1.aspx", firstName);
            page.Click("Edit");
            Assert.Contains("example(0);", page.Html);
            return page;
        }

        private static string Update(Site page, string alternateContact)
        {
            // Field names are looked up with Name on the edit page because the post needs the full
            // prefixed control names; these pairs override the form's current values.
            page.Click("Update", page.Name("txtWorkstation"), "WS-900", page.Name("txtBusinessPhone"), "555-9000",
                page.Name("txtMobilePhone"), "0770-9000", page.Name("txtAlternateContact"), alternateContact);
            return page.Text;
        }

        [Fact]
        public void SearchListsProfilesAsEditAndCancelShowThem()
        {
            Site page = Site.Search("Users1.aspx", "b");
            string listed = page.Text;
            Assert.Contains("1003 Bob Brown WS-103 555-1003 0770-1003 Carol White MK\\bbrown Edit 1006 Alan Black", listed);
            Assert.Contains("Beth Ward MK\\bward", listed);
            page.Click("Edit");
            page.Click("Cancel");
            Assert.Equal(listed, page.Text);
        }

        [Fact]
        public void UpdateSavesContactsToDatabaseAndProfile()
        {
            Site page = Edit("Carol");
            Assert.Contains("value=\"0770-1004\"", page.Html);
            Assert.Contains("value=\"Bob Brown\"", page.Html);
            Assert.Contains("1004 Carol White WS-900 555-9000 0770-9000 Alan Black MK\\cwhite", Update(page, "Alan Black"));
            using (DataClasses1DataContext db = new DataClasses1DataContext())
            {
                // The contact "Alan Black" is expected to be stored as HRID 1006, the ID the first
                // test's listing shows beside that name.
                Assert.Equal("1006", db.mkPeopleAlternateContacts.Single(a => a.HRID == "1004").SecondaryHRID);
                Assert.Equal("555-9000", db.PeopleImportContactsPhones.Single(p => p.HRID == "1004" && p.PhoneTypeID == 1).PhoneNumber);
            }
        }

        [Fact]
        public void CancelKeepsRowAndOneWordAlternateContactStillSavesTheRest()
        {
            Site page = Edit("David");
            page.Click("Cancel");
            Assert.Contains("1005 David Green WS-105 555-1005 0770-1005 Alan Black", page.Text);
            page.Click("Edit");
            // The one-word contact "Alan" leaves the row with no contact name, yet the workstation
            // and phones still change.
            Assert.Contains("1005 David Green WS-900 555-9000 0770-9000 MK\\dgreen", Update(page, "Alan"));
        }

        [Fact]
        public void ProfileSearchListsIdAndDepartment()
        {
            string text = Site.Search("EMP_Page.aspx", "Al").Text;
            Assert.Contains("ID Department 1 IT 2 Finance 6 IT", text);
        }
    }
}

/*
 * Drives Dialog.aspx through the Site helper as a user would: searching, inserting from the
 * footer, editing with Update or Cancel, and deleting, each checked against the page's text. Add
 * is the shared setup: it inserts an entry and returns a search page that lists it. The last test
 * checks the cancel script in AreYouSure.aspx and the script sent back when Submit is posted.
 */
namespace MKSerachWebPartDialog.Tests
{
    using System;
    using Xunit;

    public class DialogTests
    {
        private static Site Search(string text)
        {
            return Site.Search("Dialog.aspx", text);
        }

        /// <summary>
        /// Clicks Add on an unfiltered page so the footer fields appear, fills all five and
        /// inserts, then searches by the title so the new entry is on the returned page.
        /// </summary>
        private static Site Add(string title)
        {
            Site page = Search("");
            page.Click("Add");
            page.Click("Insert", page.Name("txtNewTopic"), title, page.Name("txtNewName"), "Test Person",
                page.Name("txtNewNumber"), "555-9999", page.Name("txtNewLocation"), "Room 1", page.Name("txtNewNotes"), "added");
            return Search(title);
        }

        [Fact]
        public void EmptySearchListsByTitleAndTextFiltersTitles()
        {
            string all = Search("").Text;
            // The index order checks that the empty search sorts by title; the DESK search checks
            // that matching ignores case.
            Assert.True(all.IndexOf("Canteen") < all.IndexOf("Facilities") && all.IndexOf("Facilities") < all.IndexOf("Help Desk"));
            string found = Search("DESK").Text;
            Assert.Contains("Help Desk", found);
            Assert.Contains("Travel Desk", found);
            Assert.DoesNotContain("Payroll", found);
        }

        [Fact]
        public void InsertFromFooterSavesEntry()
        {
            string text = Add("Zz Added").Text;
            Assert.Contains("Zz Added Test Person 555-9999 Room 1 added", text);
        }

        [Fact]
        public void UpdateSavesAndCancelKeeps()
        {
            Site page = Add("Zz Edited");
            page.Click("Edit");
            page.Click("Update", page.Name("txtLocation"), "Room 2", page.Name("txtNotes"), "changed");
            Assert.Contains("Zz Edited Test Person 555-9999 Room 2 changed", page.Text);
            page.Click("Edit");
            page.Click("Cancel", page.Name("txtLocation"), "Room 3");
            Assert.Contains("Zz Edited Test Person 555-9999 Room 2 changed", page.Text);
        }

        [Fact]
        public void DeleteRemovesEntry()
        {
            // A fresh GUID keeps the title unique, so an entry with the same title from another
            // run cannot satisfy the final check.
            string title = "Zz Deleted " + Guid.NewGuid().ToString("N");
            Site page = Add(title);
            Assert.Contains(title, page.Text);
            page.Click("Delete");
            Assert.DoesNotContain(title, Search(title).Text);
        }

        [Fact]
        public void SubmitClosesDialogWithOk()
        {
            Site page = new Site("AreYouSure.aspx");
            Assert.Contains("window.frameElement.cancelPopUp(); return false;", page.Html);
            Assert.Contains("window.frameElement.commitPopup();", page.Post("BtnSubmit", "Submit"));
        }
    }
}

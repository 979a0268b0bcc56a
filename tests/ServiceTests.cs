/*
 * Checks the name-lookup endpoints and the data context against the running site and database: the
 * .ashx handler's JSON suggestions and its failure answer, both GetNames web methods, and typed
 * reads of phone, workstation and alternate-contact rows. GetNames posts the term as a form field
 * and returns the text of each child of the XML root it gets back.
 */
namespace MKSerachWebPartDialog.Tests
{
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Web;
    using System.Xml.Linq;
    using MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog;
    using Xunit;

    public class ServiceTests
    {
        [Fact]
        public void HandlerSuggestsFullNamesForTermAndNothingWithoutOne()
        {
            // Expects full names in the order Alice, Albert, Alan, not alphabetical, and an empty
            // body when no term is given.
            Assert.Equal("[\"Alice Smith\",\"Albert Jones\",\"Alan Black\"]", Site.Client().DownloadString(Site.Root + "Phonebookhandler.ashx?term=Al"));
            Assert.Equal("", Site.Client().DownloadString(Site.Root + "Phonebookhandler.ashx"));
        }

        [Fact]
        public void HandlerAnswersAnErrorWithoutTheDatabase()
        {
            StringWriter answer = new StringWriter();
            HttpContext context = new HttpContext(new HttpRequest("Phonebookhandler.ashx", Site.Root + "Phonebookhandler.ashx", "term=ja"), new HttpResponse(answer));
            // Port 1 on loopback with a 2-second timeout makes the connection fail quickly; constr
            // is set through the type, so it is static and keeps this value for the rest of the
            // process.
            Phonebookhandler.constr = "Data Source=127.0.0.1,1;User ID=mk;Password=mk;Connect Timeout=2";
            new Phonebookhandler().ProcessRequest(context);
            Assert.Equal(500, context.Response.StatusCode);
            Assert.Equal("", answer.ToString());
        }

        private static string[] GetNames(string service, string term)
        {
            string xml = Encoding.UTF8.GetString(Site.Client().UploadValues(Site.Root + service + "/GetNames", new NameValueCollection { { "term", term } }));
            return XElement.Parse(xml).Elements().Select(e => e.Value).ToArray();
        }

        [Fact]
        public void SampleasmxGetsFullNames()
        {
            // Unlike the handler's answer, these names are expected in alphabetical order.
            Assert.Equal(new[] { "Alan Black", "Albert Jones", "Alice Smith" }, GetNames("Sampleasmx.asmx", "Al"));
            Assert.Empty(GetNames("Sampleasmx.asmx", "Zq"));
        }

        [Fact]
        public void CountryServiceGetsFirstNames()
        {
            Assert.Equal(new[] { "Carol" }, GetNames("CountryService.asmx", "C"));
        }

        [Fact]
        public void DataContextReadsTypedRows()
        {
            using (DataClasses1DataContext db = new DataClasses1DataContext())
            {
                // HRID is compared as a string; ordering by PhoneTypeID pins phones[0] to type 1
                // and phones[1] to type 5.
                PeopleImportContactsPhone[] phones = db.PeopleImportContactsPhones.Where(p => p.HRID == "1003").OrderBy(p => p.PhoneTypeID).ToArray();
                Assert.Equal(new[] { 1, 5 }, phones.Select(p => p.PhoneTypeID));
                Assert.Equal("555-1003", phones[0].PhoneNumber);
                Assert.True(phones[0].PrimaryPhoneNumber);
                Assert.Null(phones[1].PhoneExtension);
                Assert.Equal("WS-103", db.PeopleImportContactsWorkstations.Single(w => w.HRID == "1003").Workstation);
                Assert.Equal(1, db.mkPeopleAlternateContacts.Single(a => a.HRID == "1003").Sequence);
            }
        }
    }
}

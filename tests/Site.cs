namespace MKSerachWebPartDialog.Tests
{
    using System.Collections.Specialized;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Text.RegularExpressions;

    // A page of the started site, posted back as a browser does.
    public class Site
    {
        public const string Root = "http://127.0.0.1:8080/";
        private readonly string url;

        public Site(string path)
        {
            url = Root + path;
            Html = Client().DownloadString(url);
        }

        public string Html { get; private set; }

        // The page after its SearchBtn was pressed with the text in SearchTopic.
        public static Site Search(string path, string text)
        {
            Site page = new Site(path);
            page.Post("SearchTopic", text, "SearchBtn", "Search");
            return page;
        }

        // The page as a reader sees it: no scripts, no tags.
        public string Text
        {
            get { return Regex.Replace(Regex.Replace(Regex.Replace(Html, "<script.*?</script>", " ", RegexOptions.Singleline), "<[^>]+>", " "), @"\s+", " "); }
        }

        public static WebClient Client()
        {
            return new WebClient { Encoding = Encoding.UTF8 };
        }

        // The full name of the control whose name ends with id, e.g. "Phonebookgrid$ctl12$txtNewTopic".
        public string Name(string id)
        {
            return Regex.Match(Html, @"[\w$]+\$" + id + @"\b").Value;
        }

        // Posts the form's inputs with the given name/value pairs over them.
        public string Post(params string[] pairs)
        {
            NameValueCollection form = new NameValueCollection();
            foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
            {
                string name = Attribute(input.Value, "name");
                if (name != null && Attribute(input.Value, "type") != "submit")
                {
                    form[name] = Attribute(input.Value, "value") ?? "";
                }
            }
            for (int i = 0; i < pairs.Length; i += 2)
            {
                form[pairs[i]] = pairs[i + 1];
            }
            Html = Encoding.UTF8.GetString(Client().UploadValues(url, form));
            return Html;
        }

        // Follows the first postback link that shows the text, as a click on it does.
        public string Click(string text, params string[] pairs)
        {
            Match link = Regex.Match(Html, @"__doPostBack\(&#39;([^&]*)&#39;,&#39;([^&]*)&#39;\)""[^>]*>" + text + "</a>");
            return Post(new[] { "__EVENTTARGET", link.Groups[1].Value, "__EVENTARGUMENT", link.Groups[2].Value }.Concat(pairs).ToArray());
        }

        private static string Attribute(string tag, string name)
        {
            Match match = Regex.Match(tag, name + "=\"([^\"]*)\"");
            return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
        }
    }
}

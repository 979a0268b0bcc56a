// Stand-in for the SharePoint server: only the members that the pages call.
// One in-memory store for the process, shared by every site and web object, seeded from seed.txt.
namespace Microsoft.SharePoint
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Web;
    using System.Xml.Linq;

    public delegate void CodeToRunElevated();

    public static class SPSecurity
    {
        /// <summary>
        /// Calls the delegate at once on the calling thread with no change of identity, whereas
        /// SharePoint runs it under the application pool account.
        /// </summary>
        public static void RunWithElevatedPrivileges(CodeToRunElevated secureCode)
        {
            secureCode();
        }
    }

    public class SPContext
    {
        /// <summary>
        /// Each read builds a new context from the request URL and application path, and Web gives
        /// a new SPWeb every time, unlike SharePoint, which keeps one SPWeb per request.
        /// </summary>
        public static SPContext Current
        {
            get { return HttpContext.Current == null ? null : new SPContext(); }
        }

        public SPWeb Web
        {
            get { return new SPWeb(Site.Url); }
        }

        public SPSite Site
        {
            get
            {
                HttpRequest request = HttpContext.Current.Request;
                return new SPSite(request.Url.GetLeftPart(UriPartial.Authority) + request.ApplicationPath);
            }
        }
    }

    public class SPServiceContext
    {
        public static SPServiceContext GetContext(SPSite site)
        {
            return new SPServiceContext();
        }
    }

    public class SPSite : IDisposable
    {
        /// <summary>
        /// Any URL is accepted, whereas SharePoint's constructor throws FileNotFoundException when
        /// no site is found there.
        /// </summary>
        public SPSite(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }

        public SPWeb OpenWeb()
        {
            return new SPWeb(Url);
        }

        public void Dispose()
        {
        }
    }

    public class SPWeb : IDisposable
    {
        public SPWeb(string url)
        {
            Url = url;
            Lists = new SPListCollection();
        }

        public string Url { get; private set; }

        public SPListCollection Lists { get; private set; }

        /// <summary>
        /// Only stored and never read here, whereas SharePoint rejects updates made during a GET
        /// request unless it is true.
        /// </summary>
        public bool AllowUnsafeUpdates { get; set; }

        public void Dispose()
        {
        }
    }

    public class SPListCollection
    {
        private static readonly Dictionary<string, SPList> store = Seed.Lists;

        public SPList this[string name]
        {
            get
            {
                SPList list = TryGetList(name);
                if (list == null)
                {
                    throw new ArgumentException("List does not exist: " + name);
                }
                return list;
            }
        }

        public SPList TryGetList(string name)
        {
            SPList list;
            return store.TryGetValue(name, out list) ? list : null;
        }
    }

    public class SPList
    {
        internal readonly string[] Fields;
        internal readonly List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
        private int lastId;

        internal SPList(string[] fields)
        {
            Fields = fields;
        }

        public SPListItemCollection Items
        {
            get { return GetItems(new SPQuery()); }
        }

        /// <summary>
        /// Only the first Contains and the first OrderBy FieldRef are applied, and sorting is
        /// always ascending as case-insensitive text; ViewFields, the Ascending attribute and all
        /// other CAML are ignored, unlike SharePoint.
        /// </summary>
        public SPListItemCollection GetItems(SPQuery query)
        {
            lock (Rows)
            {
                XElement caml = XElement.Parse("<Query>" + query.Query + "</Query>");
                XElement contains = caml.Descendants("Contains").FirstOrDefault();
                XElement orderBy = caml.Descendants("OrderBy").Elements("FieldRef").FirstOrDefault();
                IEnumerable<Dictionary<string, object>> rows = Rows;
                if (contains != null)
                {
                    string field = (string)contains.Element("FieldRef").Attribute("Name");
                    string value = (string)contains.Element("Value");
                    rows = rows.Where(r => Convert.ToString(r[field]).IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
                }
                if (orderBy != null)
                {
                    string field = (string)orderBy.Attribute("Name");
                    rows = rows.OrderBy(r => Convert.ToString(r[field]), StringComparer.OrdinalIgnoreCase);
                }
                if (query.RowLimit > 0)
                {
                    rows = rows.Take((int)query.RowLimit);
                }
                return new SPListItemCollection(this, rows.Select(r => new SPListItem(this, r)).ToList());
            }
        }

        public SPListItem GetItemById(int id)
        {
            lock (Rows)
            {
                Dictionary<string, object> row = Rows.FirstOrDefault(r => (int)r["ID"] == id);
                if (row == null)
                {
                    throw new ArgumentException("Item does not exist: " + id);
                }
                return new SPListItem(this, row);
            }
        }

        public void Update()
        {
        }

        internal void Save(SPListItem item)
        {
            lock (Rows)
            {
                if (item.ID == 0)
                {
                    item.Values["ID"] = ++lastId;
                    Rows.Add(item.Values);
                }
                else
                {
                    Rows[Rows.FindIndex(r => (int)r["ID"] == item.ID)] = item.Values;
                }
            }
        }

        internal void Delete(SPListItem item)
        {
            lock (Rows)
            {
                Rows.RemoveAll(r => (int)r["ID"] == item.ID);
            }
        }
    }

    public class SPListItemCollection
    {
        private readonly SPList list;
        private readonly List<SPListItem> items;

        internal SPListItemCollection(SPList list, List<SPListItem> items)
        {
            this.list = list;
            this.items = items;
        }

        public SPListItem Add()
        {
            return new SPListItem(list, new Dictionary<string, object> { { "ID", 0 } });
        }

        /// <summary>
        /// An empty collection gives an empty table with ID and the list's fields, all but ID as
        /// strings, whereas SharePoint's GetDataTable returns null when there are no items.
        /// </summary>
        public DataTable GetDataTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("ID", typeof(int));
            foreach (string field in list.Fields)
            {
                table.Columns.Add(field, typeof(string));
            }
            foreach (SPListItem item in items)
            {
                table.Rows.Add(table.Columns.Cast<DataColumn>().Select(c => item[c.ColumnName]).ToArray());
            }
            return table;
        }
    }

    public class SPListItem
    {
        private readonly SPList list;
        internal readonly Dictionary<string, object> Values;

        internal SPListItem(SPList list, Dictionary<string, object> values)
        {
            this.list = list;
            Values = new Dictionary<string, object>(values);
        }

        public int ID
        {
            get { return (int)Values["ID"]; }
        }

        public object this[string field]
        {
            // A field that is not present reads as null and setting one adds it, whereas
            // SharePoint throws ArgumentException for a field the list does not have.
            get
            {
                object value;
                return Values.TryGetValue(field, out value) ? value : null;
            }
            set { Values[field] = value; }
        }

        public void Update()
        {
            list.Save(this);
        }

        public void Delete()
        {
            list.Delete(this);
        }
    }

    public class SPQuery
    {
        public string ViewFields { get; set; }

        public string Query { get; set; }

        public uint RowLimit { get; set; }
    }

    // Reads seed.txt: "list|Name|Field,Field,..." starts a list, "item|value|value|..." adds to it,
    // "profile|name=value|..." adds a user profile.
    internal static class Seed
    {
        internal static readonly List<Dictionary<string, object>> Profiles = new List<Dictionary<string, object>>();
        internal static readonly Dictionary<string, SPList> Lists = new Dictionary<string, SPList>(StringComparer.OrdinalIgnoreCase);

        static Seed()
        {
            SPList current = null;
            using (StreamReader reader = new StreamReader(typeof(Seed).Assembly.GetManifestResourceStream("seed.txt")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] parts = line.Split('|');
                    if (parts[0] == "list")
                    {
                        Lists[parts[1]] = current = new SPList(parts[2].Split(','));
                    }
                    else if (parts[0] == "item")
                    {
                        SPListItem item = current.Items.Add();
                        for (int i = 0; i < current.Fields.Length; i++)
                        {
                            item[current.Fields[i]] = parts[i + 1];
                        }
                        item.Update();
                    }
                    else if (parts[0] == "profile")
                    {
                        Profiles.Add(parts.Skip(1).Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => (object)p[1], StringComparer.OrdinalIgnoreCase));
                    }
                }
            }
        }
    }
}

namespace Microsoft.SharePoint.WebControls
{
    using System.Web.UI;

    public class LayoutsPageBase : Page
    {
        protected SPWeb Web
        {
            get { return SPContext.Current.Web; }
        }
    }
}

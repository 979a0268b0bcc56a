// Stand-in for the SharePoint User Profile service: profiles in memory, seeded from seed.txt.
namespace Microsoft.Office.Server.UserProfiles
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.SharePoint;

    public class UserProfileManager
    {
        /// <summary>
        /// The context is ignored.
        /// </summary>
        public UserProfileManager(SPServiceContext context)
        {
        }

        // Profiles whose first name, last name or account name starts with the pattern.
        public ProfileBase[] Search(string pattern)
        {
            lock (Seed.Profiles)
            {
                return Seed.Profiles
                    .Where(p => new[] { "FirstName", "LastName", "AccountName" }.Any(k => Convert.ToString(p[k]).StartsWith(pattern, StringComparison.OrdinalIgnoreCase)))
                    .Select(p => new UserProfile(p)).ToArray();
            }
        }

        public UserProfile GetUserProfile(string accountName)
        {
            lock (Seed.Profiles)
            {
                Dictionary<string, object> stored = Seed.Profiles.FirstOrDefault(p => string.Equals((string)p["AccountName"], accountName, StringComparison.OrdinalIgnoreCase));
                if (stored == null)
                {
                    // SharePoint throws UserNotFoundException here rather than ArgumentException.
                    throw new ArgumentException("User profile not found: " + accountName);
                }
                return new UserProfile(stored);
            }
        }
    }

    public class ProfileBase
    {
    }

    public class UserProfile : ProfileBase
    {
        private readonly Dictionary<string, object> stored;
        private readonly Dictionary<string, object> values;

        internal UserProfile(Dictionary<string, object> stored)
        {
            this.stored = stored;
            values = new Dictionary<string, object>(stored, StringComparer.OrdinalIgnoreCase);
        }

        public UserProfileValueCollection this[string propertyName]
        {
            get { return new UserProfileValueCollection(values, propertyName); }
        }

        public void Commit()
        {
            lock (Seed.Profiles)
            {
                foreach (KeyValuePair<string, object> value in values)
                {
                    stored[value.Key] = value.Value;
                }
            }
        }
    }

    public class UserProfileValueCollection
    {
        private readonly Dictionary<string, object> values;
        private readonly string name;

        internal UserProfileValueCollection(Dictionary<string, object> values, string name)
        {
            this.values = values;
            this.name = name;
        }

        /// <summary>
        /// Only 0 or 1 here; in SharePoint it is the number of values, which can be more for a
        /// multi-valued property.
        /// </summary>
        public int Count
        {
            get { return string.IsNullOrEmpty(Convert.ToString(Value)) ? 0 : 1; }
        }

        public object Value
        {
            get
            {
                object value;
                return values.TryGetValue(name, out value) ? value : null;
            }
            set { values[name] = value; }
        }
    }
}

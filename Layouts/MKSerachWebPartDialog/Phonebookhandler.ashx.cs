/*
 * Answers HTTP requests that carry a non-empty term in the query string by finding people in
 * mkPeople whose first name starts with that term and writing their full names as a JSON array.
 * The query runs inside SharePoint's elevated-privileges block, so the connection is opened under
 * the elevated identity. Any exception there sets status 500 and writes no body. A request without
 * a term gets an empty response.
 */
namespace MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.Script.Serialization;
    using System.Web.UI.WebControls;
    using Microsoft.SharePoint;

    public class Phonebookhandler : IHttpHandler
    {
        /// <summary>
        /// Static and initialised once when the type is first used, so every request shares this
        /// connection string.
        /// </summary>
        public static string constr = DataClasses1DataContext.conn;
        /// <summary>
        /// False makes ASP.NET create a new handler instance for each request instead of pooling
        /// one.
        /// </summary>
        public bool IsReusable => false;

        public void ProcessRequest(HttpContext context)
        {
            if (!string.IsNullOrEmpty(context.Request.QueryString["term"]))

            {
                List<string> names = new List<string>();
                SqlConnection conn = new SqlConnection(constr);
                SPSecurity.RunWithElevatedPrivileges(delegate ()
                {
                    string term = context.Request.QueryString["term"];
                    try
                    {
                        conn.Open();
                        // Appending '%' after the parameter makes LIKE a prefix match: term "Jo"
                        // matches "John" and "Joan". Any '%' or '_' typed into the term still acts
                        // as a wildcard.
                        SqlCommand cmd = new SqlCommand("Select FirstName + ' ' + LastName as FullName from mkPeople WHERE FirstName LIKE @term + '%'", conn);
                        cmd.Parameters.AddWithValue("@term", term);
                        SqlDataReader dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            names.Add(dr["FullName"].ToString());
                        }

                        context.Response.Write(new JavaScriptSerializer().Serialize(names));
                    }
                    catch (Exception)
                    {
                        context.Response.StatusCode = 500;
                    }
                });
                // Runs after the elevated block returns, on both the success path and the path
                // where the catch set status 500.
                conn.Close();
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}

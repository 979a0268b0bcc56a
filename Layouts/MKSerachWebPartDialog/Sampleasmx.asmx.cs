/*
 * Exposes an ASMX web method that runs the spGetNames stored procedure with the given term and
 * returns the Name column of each result row as a list of strings.
 */
namespace MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web.Services;

    public class Sampleasmx : WebService
    {
        [WebMethod]
        public List<string> GetNames(string term)
        {
            string constr = DataClasses1DataContext.conn;
            var names = new List<string>();
            using (var con = new SqlConnection(constr))
            {
                var cmd = new SqlCommand("spGetNames", con) { CommandType = CommandType.StoredProcedure };
                var param = new SqlParameter() { ParameterName = "@term", Value = term };
                cmd.Parameters.Add(param);

                con.Open();
                SqlDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    // The indexer throws if the procedure's result set has no column called Name.
                    names.Add(rdr["Name"].ToString());
                }

                return names;
            }
        }
    }
}

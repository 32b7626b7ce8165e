// Stand-in for the ERP framework, which is not part of this repository; written from its callers here.
using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Data.Access;
using SoldeVex.PriveBex.Data.Core;

namespace SoldeVex.PriveBex.Business.AuthorizationObject
{
    /// <summary>
    /// Authorization by authorization object. No authorization data is rebuilt here: this stand-in
    /// grants a signed-in user every employee, and an unknown token none.
    /// </summary>
    public class AuthObject
    {
        /// <summary>
        /// The employees the token's user may see for the menu: one row whose EmployeeID holds the
        /// comma list of their IDs (all employees of PHRPA0001).
        /// </summary>
        public List<Dictionary<string, object>> ListEmpIDAuth(string menuId, string token)
        {
            IEnumerable<string> employees = Enumerable.Empty<string>();
            if (UserData.GetByToken(token) != null)
            {
                employees = DatabaseFactory.Create().GetData("PHRPA0001", new List<WhereClause>())
                    .Select(row => row["EmployeeID"].ToString()).Distinct().OrderBy(id => id);
            }
            return new List<Dictionary<string, object>>
            {
                new Dictionary<string, object> { { "EmployeeID", string.Join(",", employees) } }
            };
        }
    }
}

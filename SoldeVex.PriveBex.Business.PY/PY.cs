/*
 * Holds PY instance state: a database handle starting null, table-name strings, and two flags that
 * start false.
 */
using SoldeVex.PriveBex.Data.Access;


namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PY
    {
        private IDatabase db = null;
        private string setPWSTable = "";
        /// <summary>
        /// The only table name with a non-empty default.
        /// </summary>
        private string getPWSTable = "PHRTTMP003";
        private bool caculateHistory = false;
        private bool isFormTmPswTable = false;
        private string tmPwsTable = "";
        private string tmPwsTableWithDot = "";
    }
}

#region Using Directive

using SoldeVex.PriveBex.Business.AuthorizationObject;
using SoldeVex.PriveBex.Business.AuthorizationObject.Entities;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Core.MailUtility;
using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Data.Access;
using SoldeVex.PriveBex.Data.Core;
using SoldeVex.PriveBex.Data.Element;
using System.Collections;
using System.Collections.Generic;
using SoldeVex.PriveBex.Core.Security;
using SoldeVex.PriveBex.Core.Util.FormatString;
using SoldeVex.PriveBex.Data.DataCustomService;
using System.Data.SqlClient;
using SoldeVex.PriveBex.Data.DataHelper;
using RestSharp;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Xml.Serialization;
using System.Xml.Schema;

#endregion

namespace SoldeVex.PriveBex.Business.PY {
    public partial class PY {
        #region Declaration

        #region global variables
        /// <summary>
        /// These static fields are shared by all callers and hold an empty string until they are
        /// set.
        /// </summary>
        public static string isEncrypted = "";
        public static string convTypeCurrHRPayroll = "";
        public static string defaultCurrPayroll = "";
        #endregion

        #region Others
        public static string pyDate = "";
        /// <summary>
        /// Starts as an empty list rather than null, so it can be enumerated before any
        /// configuration is loaded.
        /// </summary>
        public static IEnumerable<Dictionary<string, object>> PayrollParamConf = new List<Dictionary<string, object>>();
        #endregion

        #endregion

        #region Public Method

        public class ObjectDistinct<T> : IEqualityComparer<T> {
            private string[] MemberCompared;
            /// <summary>
            /// Two records count as equal when the members named in MemberCompared match, as
            /// decided by PY.DataEqual.
            /// </summary>
            public bool Equals(T x, T y) {
                return PY.DataEqual(x, y, MemberCompared, new string[0]);
            }
            public int GetHashCode(T obj) {
                // This returns the comparer's own hash, so every object gets the same value. All
                // items then fall into one bucket, and matching is decided only by Equals on the
                // chosen members.
                return base.GetHashCode();
            }
            public ObjectDistinct(string[] memberCompared) {
                this.MemberCompared = memberCompared;
            }
        }

        #endregion
    }
}

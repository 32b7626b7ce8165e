/*
 * Holds process-wide payroll settings as static fields shared by all callers, each starting empty,
 * plus a comparer that treats two objects as equal by the members named when it is built.
 */
#region Using Directive

using System.Collections.Generic;

#endregion

namespace SoldeVex.PriveBex.Business.PY {
    public partial class PY {
        #region Declaration

        #region global variables
        public static string isEncrypted = "";
        public static string convTypeCurrHRPayroll = "";
        public static string defaultCurrPayroll = "";
        #endregion

        #region Others
        public static string pyDate = "";
        /// <summary>
        /// Starts as an empty list, so enumerating it before anything is assigned yields no items
        /// instead of failing on null.
        /// </summary>
        public static IEnumerable<Dictionary<string, object>> PayrollParamConf = new List<Dictionary<string, object>>();
        #endregion

        #endregion

        #region Public Method

        public class ObjectDistinct<T> : IEqualityComparer<T> {
            private string[] MemberCompared;
            public bool Equals(T x, T y) {
                return PY.DataEqual(x, y, MemberCompared, new string[0]);
            }
            public int GetHashCode(T obj) {
                // Returns the comparer's own hash, so every object hashes alike and hashed
                // collections such as Distinct decide duplicates by Equals alone.
                return base.GetHashCode();
            }
            public ObjectDistinct(string[] memberCompared) {
                this.MemberCompared = memberCompared;
            }
        }

        #endregion
    }
}

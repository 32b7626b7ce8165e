/*
 * Holds process-wide settings as static fields, plus row predicates that match payroll wage types
 * against this instance's configured codes, and a comparer for distinct-by-member filtering. The
 * dictionary predicates read each row's WageTypeDefinition entry, so a row without that key throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution
    {
        /// <summary>
        /// These are static, so every PayrollExecution instance shares them, and they stay empty
        /// strings until something assigns them.
        /// </summary>
        public static string isEncrypted = "";
        public static string convTypeCurrHRPayroll = "";
        public static string defaultCurrPayroll = "";
        public static string pyDate = "";
        public static IEnumerable<Dictionary<string, object>> PayrollParamConf = new List<Dictionary<string, object>>();

        private bool IsNetIncomeWageType(System.Collections.Generic.Dictionary<string, object> x) {
        return x["WageTypeDefinition"].ToString() == this.netInWTCode;
        }

        private bool IsNonTaxableDeduction(WageType x) {
        // Needs wage group D, taxable flag N, and a base other than the take-home-pay code, so a
        // wage type that passes IsBasedOnTakeHomePay never passes this check.
        return x.Configuration.WageGroup == "D" && x.Configuration.Taxable == "N" && x.Configuration.Base != this.thpWTCode;
        }

        private bool IsBasedOnTakeHomePay(WageType x) {
        return x.Configuration.Base == this.thpWTCode;
        }

        private bool IsOtherDeductionWageType(System.Collections.Generic.Dictionary<string, object> x) {
        return x["WageTypeDefinition"].ToString() == this.othDeductWTCode;
        }

        private bool IsTakeHomePayWageType(System.Collections.Generic.Dictionary<string, object> x) {
        return x["WageTypeDefinition"].ToString() == this.thpWTCode;
        }

        private bool IsTakeHomePayRoundingWageType(System.Collections.Generic.Dictionary<string, object> x) {
        return x["WageTypeDefinition"].ToString() == this.thpRoundWTCode;
        }

    public class ObjectDistinct<T> : IEqualityComparer<T>
        {
            // Array of fieldnames to use in the Equals method.
            private string[] MemberCompared;
            public bool Equals(T x, T y)
            {
                // Equality depends only on the member names passed to the constructor.
                return PayrollExecution.DataEqual(x, y, MemberCompared, new string[0]);
            }

            // Just return a default hash code.
            public int GetHashCode(T obj)
            {
                // This hashes the comparer rather than obj, so every item gets the same hash and
                // Distinct decides on Equals alone.
                return base.GetHashCode();
            }

            public ObjectDistinct(String[] memberCompared)
            {
                MemberCompared = memberCompared;
            }
        }
    }
}

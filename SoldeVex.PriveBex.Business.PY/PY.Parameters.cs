/*
 * Loads payroll configuration values into this class's code fields, then copies every public
 * property and field into the variablePayroll dictionary. SetParamsValue calls GetPayrollParam
 * once per key, or twice for the rounding-decimal keys. The first call fills the shared
 * PayrollParamConf cache from the database, and later calls search that cache in memory. A key
 * with no matching row yields an empty string, which most fields keep unchanged. GetVariable runs
 * last so that the dictionary sees the values just loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PY
    {
        /// <summary>
        /// Each assignment below depends only on the cached parameter rows, so their order does not
        /// matter, except that GetVariable must come after all of them.
        /// </summary>
        public void SetParamsValue(string sPeriod, string ePeriod)
        {
            // The first GetPayrollParam call in a run is the one that loads PayrollParamConf if it
            // is still null or empty.
            employee_status_code_termination = GetPayrollParam(sPeriod, ePeriod, "EMPSTATTERMINATECODE");

            workDayFlag = GetPayrollParam(sPeriod, ePeriod, "WDAYFLAG");

            #region ==== Income ====

            regGrossWTCode = GetPayrollParam(sPeriod, ePeriod, "REGGRS");
            regNetWTCode = GetPayrollParam(sPeriod, ePeriod, "REGNET");
            irregGrossWTCode = GetPayrollParam(sPeriod, ePeriod, "IREGGRS");
            irregNetWTCode = GetPayrollParam(sPeriod, ePeriod, "IREGNET");
            totGrossInWTCode = GetPayrollParam(sPeriod, ePeriod, "TOTGRSINCOME");
            totInWTCode = GetPayrollParam(sPeriod, ePeriod, "TOTINCOME");

            #endregion ==== Income ====

            nonTaxableIncomeWTCode = GetPayrollParam(sPeriod, ePeriod, "NONTAXABLEINCOME");

            taxAllowanceIrregularForce = GetPayrollParam(sPeriod, ePeriod, "TAXALLOWANCEIRREGFORCE");
            // Null, empty or whitespace-only values fall back to "5001", so this field is never
            // blank after this line.
            taxAllowanceIrregularForce = String.IsNullOrWhiteSpace(taxAllowanceIrregularForce) ? "5001" : taxAllowanceIrregularForce;

            #region ==== Gross Income ====

            regGrossInWTCode = GetPayrollParam(sPeriod, ePeriod, "REGGRSINCOME");
            irregGrossInWTCode = GetPayrollParam(sPeriod, ePeriod, "IREGGRSINCOME");

            #endregion ==== Gross Income ====

            #region ==== Tax ====

            regTaxInWTCode = GetPayrollParam(sPeriod, ePeriod, "REGTAXABLEINCOME");
            irregTaxInWTCode = GetPayrollParam(sPeriod, ePeriod, "IRREGTAXABLEINCOME");

            biayaJabRegWTCode = GetPayrollParam(sPeriod, ePeriod, "BIAYAJABATANREG");
            biayaJabIrregWTCode = GetPayrollParam(sPeriod, ePeriod, "BIAYAJABATANIRREG");
            ptkpWTCode = GetPayrollParam(sPeriod, ePeriod, "PTKP");

            annualRegInWTCode = GetPayrollParam(sPeriod, ePeriod, "ANNREGINCOME");
            annualGrossInWTCode = GetPayrollParam(sPeriod, ePeriod, "ANNTOTINCOME");

            prevAwalTahunRegInWTCode = GetPayrollParam(sPeriod, ePeriod, "PREVAWALTHNREGULARINCOME");
            prevAwalTahunIrregInWTCode = GetPayrollParam(sPeriod, ePeriod, "PREVAWALTHNIRREGULARINCOME");

            prevRegInWTCode = GetPayrollParam(sPeriod, ePeriod, "PREVIOUSREGULARINCOME");
            prevIrregInWTCode = GetPayrollParam(sPeriod, ePeriod, "PREVIOUSIRREGULARINCOME");

            annualTaxInTotWTCode = GetPayrollParam(sPeriod, ePeriod, "ANNTAXABLENCOMETOT");
            annualTaxInRegWTCode = GetPayrollParam(sPeriod, ePeriod, "ANNTAXABLEINCOMEREG");

            prevAwalTahunRegTaxWTCode = GetPayrollParam(sPeriod, ePeriod, "PREVAWALTHNREGULARTAX");
            prevAwalTahunIrregTaxWTCode = GetPayrollParam(sPeriod, ePeriod, "PREVAWALTHNIRREGULARTAX");

            prevRegTaxWTCode = GetPayrollParam(sPeriod, ePeriod, "PREVIOUSREGULARTAX");
            prevIrregTaxWTCode = GetPayrollParam(sPeriod, ePeriod, "PREVIOUSIRREGULARTAX");

            annualTotTaxWTCode = GetPayrollParam(sPeriod, ePeriod, "ANNTOTTAX");
            annualRegTaxWTCode = GetPayrollParam(sPeriod, ePeriod, "ANNREGTAX");

            monthIrregTaxCode = GetPayrollParam(sPeriod, ePeriod, "MONTHIREGTAX");
            monthRegTaxCode = GetPayrollParam(sPeriod, ePeriod, "MONTHREGTAX");
            monthTaxCode = GetPayrollParam(sPeriod, ePeriod, "MONTHTAX");

            #endregion ==== Tax ====

            #region ==== Final Income ====

            netInWTCode = GetPayrollParam(sPeriod, ePeriod, "NETINCOME");
            othDeductWTCode = GetPayrollParam(sPeriod, ePeriod, "OTHDEDUCTTOT");
            thpWTCode = GetPayrollParam(sPeriod, ePeriod, "TAKEHOMEPAY");

            #endregion ==== Final Income ====

            #region ==== Loan ====

            loanBalanceAccumWTCode = GetPayrollParam(sPeriod, ePeriod, "LOBALCUMWT");
            loanPaymentAccumWTCode = GetPayrollParam(sPeriod, ePeriod, "LOPAYCUMWT");
            loanRepaymentInterestAccumWTCode = GetPayrollParam(sPeriod, ePeriod, "LOINTREPCUMWT");
            loanRepaymentPrincipalAccumWTCode = GetPayrollParam(sPeriod, ePeriod, "LOPRINREPCUMWT");
            loanSpecialRepaymentAccumWTCode = GetPayrollParam(sPeriod, ePeriod, "LOSPECREPCUMWT");

            payrollLoanBalanceAktif = GetPayrollParam(sPeriod, ePeriod, "PAYRLOBALACT");
            payrollLoanPaymentAktif = GetPayrollParam(sPeriod, ePeriod, "PAYRLOPAYACT");
            payrollLoanRepayInterestAktif = GetPayrollParam(sPeriod, ePeriod, "PAYRLOINTREPACT");
            payrollLoanRepayPrincipalAktif = GetPayrollParam(sPeriod, ePeriod, "PAYRLOPRINREPACT");
            payrollLoanSpecialRepayAktif = GetPayrollParam(sPeriod, ePeriod, "PAYRLOSPECREPACT");

            #endregion ==== Loan ====

            taxAllowancePesangonWTCode = GetPayrollParam(sPeriod, ePeriod, "TAXALLOWANCEPESANGON");
            taxPesangonWTCode = GetPayrollParam(sPeriod, ePeriod, "TAXPESANGON");

            #region ==== Chipper ====

            // The flag is kept as the raw stored string; nothing here turns it into a boolean.
            isEncrypted = GetPayrollParam(sPeriod, ePeriod, "ENCRYPTPAYROLL");

            #endregion ==== Chipper ====

            #region ==== CURRENCY ====

            convTypeCurrHRPayroll = GetPayrollParam(sPeriod, ePeriod, "CONVTYPECURRHRPAY");
            defaultCurrPayroll = GetPayrollParam(sPeriod, ePeriod, "DEFCURRPAYROLL");

            #endregion ==== CURRENCY ====

            // An empty value becomes 0; anything else goes through Convert.ToInt16, so "2" gives
            // 2, while non-numeric text or whitespace throws a FormatException. A missing key
            // returns "", so it also gives 0.
            HR_PY_TAX_ROUNDING_DECIMAL = GetPayrollParam(sPeriod, ePeriod, "HR_PY_TAX_ROUNDING_DECIMAL") == "" ? 0 : Convert.ToInt16(GetPayrollParam(sPeriod, ePeriod, "HR_PY_TAX_ROUNDING_DECIMAL"));
            HR_PY_TAX_ROUNDING_DIRECTION = GetPayrollParam(sPeriod, ePeriod, "HR_PY_TAX_ROUNDING_DIRECTION");

            //Dulu
            TAX_ROUNDING_DECIMAL = GetPayrollParam(sPeriod, ePeriod, "TAXROUNDINGDECIMAL") == "" ? 0 : Convert.ToInt16(GetPayrollParam(sPeriod, ePeriod, "TAXROUNDINGDECIMAL"));
            // The direction values are stored as raw strings with no default, so a missing key
            // leaves them empty.
            TAX_ROUNDING_DIRECTION = GetPayrollParam(sPeriod, ePeriod, "TAXROUNDINGDIRECTION");
            EmailCode = GetPayrollParam(sPeriod, ePeriod, "EMAILCODEPA0012");
            EmailParam = GetPayrollParam(sPeriod, ePeriod, "EMAILPARAM");
            DateSpecifikationCode = GetPayrollParam(sPeriod, ePeriod, "MDSPECCODE");

            // Takes a snapshot, because values are read at this moment. Fields set after this call
            // are not reflected unless GetVariable runs again. variablePayroll must already be a
            // dictionary, because the method writes to it by index.
            GetVariable(ref variablePayroll);
        }

        /// <summary>
        /// Writes "self" first and then one entry per member name. Because it uses indexer
        /// assignment, a member that shares a key overwrites the earlier entry instead of throwing.
        /// Fields are written after properties, so a field wins on a name clash.
        /// </summary>
        private void GetVariable(ref Dictionary<string, object> _var)
        {
            _var["self"] = this;
            // GetProperties and GetFields with no binding flags return public instance and static
            // members, including inherited ones. Private state is not copied.
            System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
            System.Reflection.FieldInfo[] fields = this.GetType().GetFields();

            foreach (var pinfo in properties)
            {
                // will generate value from public property
                object value = pinfo.GetValue(this, null);
                _var[pinfo.Name] = value;
            }

            foreach (var finfo in fields)
            {
                // will generate value from public field
                object value = finfo.GetValue(this);
                _var[finfo.Name] = value;
            }
        }

        /// <summary>
        /// Returns the Value column of the first cached row whose PayrollParam equals payParam, or
        /// "" when there is no match. The match uses the parameter name alone.
        /// </summary>
        public string GetPayrollParam(string sPeriod, string ePeriod, string payParam)
        {
            var ddPayrollParamDecrypted = "";

            // The cache is shared across calls. If the query returns no rows, the next call
            // queries the database again.
            if (PayrollParamConf == null || PayrollParamConf.ToList().Count == 0)
            {
                // An empty filter dictionary asks for the query's rows with no extra conditions.
                Dictionary<string, object> pyParamWhere = new Dictionary<string, object>();
                PayrollParamConf = PY_DBACCESS.Instance.getData("PHRPYCU0307", pyParamWhere);
            }

            // The comparison is case-sensitive against the lowercased key, so "WDAYFLAG" matches
            // only a stored "wdayflag". If keys repeat, the first row wins.
            var payrollParamConfDecrypted = PayrollParamConf
                .Where(shs => shs["PayrollParam"].ToString() == payParam.ToLower())
                .Select(s => s).FirstOrDefault();

            if (payrollParamConfDecrypted != null)
                ddPayrollParamDecrypted = payrollParamConfDecrypted["Value"].ToString();

            return ddPayrollParamDecrypted;
        }
    }
}

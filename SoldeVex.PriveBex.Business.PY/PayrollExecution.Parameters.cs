/*
 * Loads payroll configuration into the PayrollExecution instance and assembles one employee's
 * payroll history for a run. SetParamsValue reads each named setting through GetPayrollParam,
 * which fetches the configuration table and searches it by lower-cased name, then copies the
 * instance's public members into variablePayroll through GetVariable. GetHistPayrollEmployee reads
 * header and monthly wage-type rows for a pay month and a run month. It then asks
 * GetVariablePenyetahunan where the annualisation window starts and how many months it counts,
 * collects cumulative rows month by month up to the run month, and appends all of these rows to
 * the PayrollDataUser. Periods are yyyyMM strings and dates are yyyyMMdd strings, so their order
 * comes from plain string comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using SoldeVex.PriveBex.Core.Util;
using System.Data;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;


namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution
    {
        #region variable
        /// <summary>
        /// Rounds Amount to a multiple of 10^RoundingDecimal. It floors first, then steps up one
        /// multiple for direction "U", or for "N" when the remainder is strictly above half; any
        /// other direction keeps the floored value. Example with RoundingDecimal 2: 12345 floors to
        /// 12300, "U" gives 12400, and "N" keeps 12300 because 45 is not above 50, while 12351
        /// becomes 12400. A remainder of exactly 50 stays down. A negative RoundingDecimal gives
        /// fractional steps, so -1 rounds to tenths. The direction is upper-cased, so "u" and "n"
        /// also work, but a null direction throws.
        /// </summary>
        public static decimal SolreraRound(decimal Amount, int RoundingDecimal, string RoundingDirection)
        {
            decimal Round = 0;
            // Convert.ToDecimal throws OverflowException once the power exceeds the decimal range,
            // which happens for exponents above 28.
            decimal RoundingAmount = Convert.ToDecimal(Math.Pow(10, Convert.ToDouble(RoundingDecimal)));
            decimal HalfRoundingAmount = RoundingAmount / 2;

            RoundingDirection = RoundingDirection.ToString().ToUpper();

            Round = Math.Floor(Amount / RoundingAmount) * RoundingAmount;
            // An amount that is already a multiple is returned unchanged, whatever the direction.
            if (Round != Amount)
            {
                if (RoundingDirection == "U" || (RoundingDirection == "N" && (Amount - Round) > HalfRoundingAmount))
                    Round += RoundingAmount;
            }
            return Round;
        }
        /// <summary>
        /// Builds a new T through its parameterless constructor and copies every non-null public
        /// field and every writable public property read from obj's runtime type. EntityKey and
        /// EntityState are forced to null, so they are never copied. Members whose value is null
        /// also keep the new object's constructor defaults. Field values are assigned as read, so
        /// reference-type fields in the copy point to the same objects as the source. A null obj
        /// throws before anything is copied.
        /// </summary>
        public static T CreateDuplication<T>(T obj)
        {
            Type _type = obj.GetType();
            T _newObj = Activator.CreateInstance<T>();

            foreach (var field in _type.GetFields())
            {
                var value = field.GetValue(obj);
                if (value != null)
                    field.SetValue(_newObj, value);
            }

            foreach (var prop in _type.GetProperties())
            {
                var value = prop.GetValue(obj, null);
                if (prop.Name == "EntityKey")
                    value = null;
                if (prop.Name == "EntityState")
                    value = null;
                if (value != null)
                    if (prop.CanWrite)
                        prop.SetValue(_newObj, value, null);
            }
            return _newObj;
        }
        /// <summary>
        /// Fills the instance's configuration fields from payroll parameters and must end with
        /// GetVariable, so that variablePayroll captures the values just loaded. Every lookup goes
        /// through GetPayrollParam, so an unknown name yields "" rather than an error.
        /// </summary>
        public void SetParamsValue(string sPeriod, string ePeriod)
        {
            employee_status_code_termination = GetPayrollParam(sPeriod, ePeriod, "EMPSTATTERMINATECODE");
            workDayFlag = GetPayrollParam(sPeriod, ePeriod, "WDAYFLAG");

            regGrossWTCode = GetPayrollParam(sPeriod, ePeriod, "REGGRS");
            regNetWTCode = GetPayrollParam(sPeriod, ePeriod, "REGNET");
            irregGrossWTCode = GetPayrollParam(sPeriod, ePeriod, "IREGGRS");
            irregNetWTCode = GetPayrollParam(sPeriod, ePeriod, "IREGNET");
            totGrossInWTCode = GetPayrollParam(sPeriod, ePeriod, "TOTGRSINCOME");
            totInWTCode = GetPayrollParam(sPeriod, ePeriod, "TOTINCOME");
            nonTaxableIncomeWTCode = GetPayrollParam(sPeriod, ePeriod, "NONTAXABLEINCOME");
            taxAllowanceIrregularForce = GetPayrollParam(sPeriod, ePeriod, "TAXALLOWANCEIRREGFORCE");
            // A blank or missing TAXALLOWANCEIRREGFORCE setting falls back to "5001".
            taxAllowanceIrregularForce = string.IsNullOrWhiteSpace(taxAllowanceIrregularForce) ? "5001" : taxAllowanceIrregularForce;
            regGrossInWTCode = GetPayrollParam(sPeriod, ePeriod, "REGGRSINCOME");
            irregGrossInWTCode = GetPayrollParam(sPeriod, ePeriod, "IREGGRSINCOME");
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

            netInWTCode = GetPayrollParam(sPeriod, ePeriod, "NETINCOME");
            othDeductWTCode = GetPayrollParam(sPeriod, ePeriod, "OTHDEDUCTTOT");
            thpWTCode = GetPayrollParam(sPeriod, ePeriod, "TAKEHOMEPAY");
            loanBalanceAccumWTCode = GetPayrollParam(sPeriod, ePeriod, "LOBALCUMWT");
            loanPaymentAccumWTCode = GetPayrollParam(sPeriod, ePeriod, "LOPAYCUMWT");
            loanRepaymentInterestAccumWTCode = GetPayrollParam(sPeriod, ePeriod, "LOINTREPCUMWT");
            loanRepaymentPrincipalAccumWTCode = GetPayrollParam(sPeriod, ePeriod, "LOPRINREPCUMWT");
            loanSpecialRepaymentAccumWTCode = GetPayrollParam(sPeriod, ePeriod, "LOSPECREPCUMWT");
            loanAdminFeeAccumWTCode = GetPayrollParam(sPeriod, ePeriod, "LOADMINFEECUMWT");
            payrollLoanBalanceAktif = GetPayrollParam(sPeriod, ePeriod, "PAYRLOBALACT");
            payrollLoanPaymentAktif = GetPayrollParam(sPeriod, ePeriod, "PAYRLOPAYACT");
            payrollLoanRepayInterestAktif = GetPayrollParam(sPeriod, ePeriod, "PAYRLOINTREPACT");
            payrollLoanRepayPrincipalAktif = GetPayrollParam(sPeriod, ePeriod, "PAYRLOPRINREPACT");
            payrollLoanSpecialRepayAktif = GetPayrollParam(sPeriod, ePeriod, "PAYRLOSPECREPACT");
            payrollLoanAdminFeeAktif = GetPayrollParam(sPeriod, ePeriod, "PAYRLOADMINFEEACT");
            taxAllowancePesangonWTCode = GetPayrollParam(sPeriod, ePeriod, "TAXALLOWANCEPESANGON");
            taxPesangonWTCode = GetPayrollParam(sPeriod, ePeriod, "TAXPESANGON");
            // isEncrypted keeps the raw setting text. GetHistPayrollEmployee reads ENCRYPTPAYROLL
            // again and compares it with "1".
            isEncrypted = GetPayrollParam(sPeriod, ePeriod, "ENCRYPTPAYROLL");

            convTypeCurrHRPayroll = GetPayrollParam(sPeriod, ePeriod, "CONVTYPECURRHRPAY");
            defaultCurrPayroll = GetPayrollParam(sPeriod, ePeriod, "DEFCURRPAYROLL");

            // An empty setting gives 0. Otherwise the text must parse as Int16, so a non-numeric
            // or out-of-range value throws, and the parameters after it are not loaded. The
            // parameter is looked up twice, once for the test and once for the conversion.
            HR_PY_TAX_ROUNDING_DECIMAL = (GetPayrollParam(sPeriod, ePeriod, "HR_PY_TAX_ROUNDING_DECIMAL") != "") ? Convert.ToInt16(GetPayrollParam(sPeriod, ePeriod, "HR_PY_TAX_ROUNDING_DECIMAL")) : 0;
            HR_PY_TAX_ROUNDING_DIRECTION = GetPayrollParam(sPeriod, ePeriod, "HR_PY_TAX_ROUNDING_DIRECTION");

            TAX_ROUNDING_DECIMAL = (GetPayrollParam(sPeriod, ePeriod, "TAXROUNDINGDECIMAL") != "") ? Convert.ToInt16(GetPayrollParam(sPeriod, ePeriod, "TAXROUNDINGDECIMAL")) : 0;
            TAX_ROUNDING_DIRECTION = GetPayrollParam(sPeriod, ePeriod, "TAXROUNDINGDIRECTION");

            EmailCode = GetPayrollParam(sPeriod, ePeriod, "EMAILCODEPA0012");
            EmailParam = GetPayrollParam(sPeriod, ePeriod, "EMAILPARAM");
            DateSpecifikationCode = GetPayrollParam(sPeriod, ePeriod, "MDSPECCODE");
            thpRoundWTCode = GetPayrollParam(sPeriod, ePeriod, "TAKEHOMEPAYROUNDING");
            thpRoundAmount = GetPayrollParam(sPeriod, ePeriod, "TAKEHOMEPAYROUNDINGAMOUNT");

            // Runs last so the snapshot holds the fields assigned above. Strings are immutable, so
            // a later reassignment of a field is not seen through its dictionary entry, only
            // through the "self" entry.
            GetVariable(ref variablePayroll);
        }
        /// <summary>
        /// Returns the value of the first configured row whose PayrollParam is the name in lower case, or "" when
        /// none matches. sPeriod and ePeriod are not used in the lookup.
        /// </summary>
        public string GetPayrollParam(string sPeriod, string ePeriod, string payParam)
        {
            var value = "";

            Dictionary<string, object> param = new Dictionary<string, object>();
            // The configuration table is fetched on first use and reused afterwards. If the fetch
            // returns no rows, the next call fetches again, so an empty table costs one query per
            // lookup.
            if (PayrollParamConf == null || PayrollParamConf.ToList().Count == 0)
            {
                param = new Dictionary<string, object>();
                PayrollParamConf = PayrollDataAccess.GetData("PHRPYCU0307", param, ref Message);
            }
            // The match is an exact, case-sensitive comparison with the lower-cased name, so a
            // stored PayrollParam must be lower case to be found: "wdayflag" matches WDAYFLAG, but
            // "WDAYFLAG" does not.
            var paramRow = PayrollParamConf.Where(cof => cof["PayrollParam"].ToString() == payParam.ToLower()).Select(a => a).FirstOrDefault();
            if (paramRow != null)
                value = paramRow["Value"].ToString();

            return value;
        }
        /// <summary>
        /// Stores the instance under "self", then every public property value and every public
        /// field value under its member name. Setting through the indexer overwrites existing keys,
        /// so repeated calls refresh the dictionary instead of failing. GetProperties and GetFields
        /// without flags also return public static members. Every property getter is invoked during
        /// the copy, and values are taken at call time.
        /// </summary>
        private void GetVariable(ref Dictionary<string, object> _var)
        {
            _var["self"] = this;

            PropertyInfo[] pInfo = (GetType()).GetProperties();
            FieldInfo[] fInfo = (GetType()).GetFields();

            foreach (PropertyInfo p in pInfo)
            {
                var pValue = p.GetValue(this, null);
                _var[p.Name] = pValue;
            }

            foreach (FieldInfo f in fInfo)
            {
                var fValue = f.GetValue(this);
                _var[f.Name] = fValue;
            }
        }
        /// <summary>
        /// Collects the employee's stored payroll for one pay month as processed in one run month:
        /// header rows, monthly wage-type rows and cumulative rows. All of them are appended to the
        /// lists already on item, so calling twice for the same months adds the rows twice.
        /// periodRetro supplies the pay month and period the run month, both as yyyyMM.
        /// </summary>
        public void GetHistPayrollEmployee(PayrollDataUser item, string periodRetro, string period)
        {
            string _year = period.Substring(0, 4);
            StringBuilder sqlWhereQuery = new StringBuilder();

            List<PHRPYTR0300> lHeader = new List<PHRPYTR0300>();
            List<PHRPYTR0301> lMonthly = new List<PHRPYTR0301>();

            Dictionary<string, object> paramPHRPYTR0300 = new Dictionary<string, object>();
            paramPHRPYTR0300.Add("0EmployeeID", item.EmpID);
            // Only the month of periodRetro is used; PayPeriodYear is filled from period, like
            // RunPeriodYear.
            paramPHRPYTR0300.Add("5PayPeriodMonth", periodRetro.Substring(4, 2));
            paramPHRPYTR0300.Add("0PayPeriodYear", _year);
            paramPHRPYTR0300.Add("2RunPeriodMonth", period.Substring(4, 2));
            paramPHRPYTR0300.Add("0RunPeriodYear", _year);

            //Header
            var RetPHRPYTR0300 = PayrollDataAccess.GetData("PHRPYTR0300", paramPHRPYTR0300, ref Message);

            if (RetPHRPYTR0300.Count() > 0)
            {
                foreach (var d in RetPHRPYTR0300)
                {
                    var payHeader = new PHRPYTR0300();
                    payHeader.EmployeeID = d["EmployeeID"].ToString();
                    payHeader.PayPeriodMonth = d["PayPeriodMonth"].ToString();
                    payHeader.PayPeriodYear = d["PayPeriodYear"].ToString();
                    payHeader.RunPeriodMonth = d["RunPeriodMonth"].ToString();
                    payHeader.RunPeriodYear = d["RunPeriodYear"].ToString();
                    payHeader.SplitIndicator = d["SplitIndicator"].ToString();
                    payHeader.StartDate = d["StartDate"].ToString();
                    payHeader.EndDate = d["EndDate"].ToString();
                    payHeader.DataStatus = d["DataStatus"].ToString();
                    payHeader.CompanyID = d["CompanyID"].ToString();
                    payHeader.CostCenter = d["CostCenter"].ToString();
                    payHeader.EmployeeArea = d["EmployeeArea"].ToString();
                    payHeader.EmployeeOffice = d["EmployeeOffice"].ToString();
                    payHeader.EmployeeStatus = d["EmployeeStatus"].ToString();
                    payHeader.EmployeeType = d["EmployeeType"].ToString();
                    payHeader.EmployeeSubType = d["EmployeeSubType"].ToString();
                    payHeader.PayrollGroup = d["PayrollGroup"].ToString();
                    payHeader.Organization = d["Organization"].ToString();
                    payHeader.Position = d["Position"].ToString();
                    payHeader.Job = d["Job"].ToString();
                    payHeader.PayrollType = d["PayrollType"].ToString();
                    payHeader.PayrollClass = d["PayrollClass"].ToString();
                    payHeader.PayrollGrade = d["PayrollGrade"].ToString();
                    payHeader.PayrollArea = d["PayrollArea"].ToString();
                    payHeader.PayrollCurrency = d["PayrollCurrency"].ToString();
                    // decimal.Parse uses the current culture and throws on empty or non-numeric
                    // text, and the exception ends the whole history load.
                    payHeader.PayrollCurrencyRate = decimal.Parse(d["PayrollCurrencyRate"].ToString());
                    payHeader.CreateBy = d["CreateBy"].ToString();
                    payHeader.CreateDate = d["CreateDate"].ToString();
                    payHeader.ChangeBy = d["ChangeBy"].ToString();
                    payHeader.ChangeDate = d["ChangeDate"].ToString();
                    lHeader.Add(payHeader);
                }
            }

            // Reuses the header's filter dictionary, so the monthly lines match the same employee,
            // pay month and run month.
            var RetPHRPYTR0301 = PayrollDataAccess.GetData("PHRPYTR0301", paramPHRPYTR0300, ref Message);

            //wt monthly
            if (RetPHRPYTR0301.Count() > 0)
            {
                foreach (var d in RetPHRPYTR0301)
                {
                    var monthlyLine = new PHRPYTR0301();
                    monthlyLine.EmployeeID = d["EmployeeID"].ToString();
                    monthlyLine.PayPeriodMonth = d["PayPeriodMonth"].ToString();
                    monthlyLine.PayPeriodYear = d["PayPeriodYear"].ToString();
                    monthlyLine.RunPeriodMonth = d["RunPeriodMonth"].ToString();
                    monthlyLine.RunPeriodYear = d["RunPeriodYear"].ToString();
                    monthlyLine.SplitIndicator = d["SplitIndicator"].ToString();
                    monthlyLine.WageType = d["WageType"].ToString();
                    // Rate and Amount are kept as text and, when ENCRYPTPAYROLL is "1", are passed
                    // through SQLUtil.SDE below.
                    monthlyLine.Number = decimal.Parse(d["Number"].ToString());
                    monthlyLine.Rate = d["Rate"].ToString();
                    monthlyLine.Amount = d["Amount"].ToString();
                    monthlyLine.Currency = d["Currency"].ToString();
                    monthlyLine.Flag = d["Flag"].ToString();
                    monthlyLine.CreateBy = d["CreateBy"].ToString();
                    monthlyLine.CreateDate = d["CreateDate"].ToString();
                    monthlyLine.ChangeBy = d["ChangeBy"].ToString();
                    monthlyLine.ChangeDate = d["ChangeDate"].ToString();
                    lMonthly.Add(monthlyLine);
                }
            }





            List<PHRPYTR0301CUM> lTotal = new List<PHRPYTR0301CUM>();
            // Filled by GetVariablePenyetahunan: the window start comes back as yyyyMMdd, and the
            // month before it comes back as a two-digit month only.
            int varPenyetahunan = 12;
            string awalPenyetahunan = "", monthBeforeAwalPenyetahunan = "";

            GetVariablePenyetahunan(item, periodRetro, period, ref varPenyetahunan, ref awalPenyetahunan, ref monthBeforeAwalPenyetahunan);
            // Retro
            monthBeforeAwalPenyetahunan = awalPenyetahunan.Substring(0, 4) + monthBeforeAwalPenyetahunan;

            // When the window starts in January, the month before it lies in the previous year,
            // but the prefix above used the window's year, so 20240101 gave 202412. The start is
            // therefore replaced by the month before periodRetro, or by periodRetro itself when
            // that is January: 202405 gives 202404, and 202401 stays 202401.
            if (awalPenyetahunan.Substring(4, 2).CompareTo("01") == 0)
            {
                monthBeforeAwalPenyetahunan = DateConverter.Instance.DatetimeToDateStrDB8(DateConverter.Instance.DateStrDB8ToDatetime(periodRetro + "01").AddMonths(-1)).Substring(0, 6);

                if (periodRetro.Substring(4, 2) == "01")
                {
                    monthBeforeAwalPenyetahunan = periodRetro;
                }
            }

            // Loads cumulative rows for each month from the start up to but not including the run
            // month, one calendar month at a time. Example: start 202404 and period 202407 fetch
            // 202404, 202405 and 202406. A start at or after period fetches nothing.
            while (monthBeforeAwalPenyetahunan.CompareTo(period) < 0)
            {
                lTotal.AddRange(GetHistCummPayrollPeriod(item, monthBeforeAwalPenyetahunan, period));
                monthBeforeAwalPenyetahunan = DateConverter.Instance.DatetimeToDateStrDB8(DateConverter.Instance.DateStrDB8ToDatetime(monthBeforeAwalPenyetahunan + "01").AddMonths(1)).Substring(0, 6);
            }

            // Only Rate and Amount of the monthly and cumulative lines go through SQLUtil.SDE;
            // header rows stay as read.
            if (GetPayrollParam(item.PeriodRun, item.PeriodRun, "ENCRYPTPAYROLL") == "1")
            {
                foreach (PHRPYTR0301 p in lMonthly)
                {
                    p.Rate = SQLUtil.SDE(p.Rate, "<PAYROLL_ENCRYPTION_KEY>");
                    p.Amount = SQLUtil.SDE(p.Amount, "<PAYROLL_ENCRYPTION_KEY>");
                }
                foreach (PHRPYTR0301CUM p in lTotal)
                {
                    p.Rate = SQLUtil.SDE(p.Rate, "<PAYROLL_ENCRYPTION_KEY>");
                    p.Amount = SQLUtil.SDE(p.Amount, "<PAYROLL_ENCRYPTION_KEY>");
                }
            }

            item.payHeaderData.AddRange(lHeader);
            item.monthlyPayroll.AddRange(lMonthly);
            item.cumPayroll.AddRange(lTotal);
        }
        /// <summary>
        /// Works out the annualisation window. awalPenyetahunan is its first day, varPenyetahunan
        /// the number of months it counts, and monthBeforeAwalPenyetahunan the two-digit month
        /// before its start. periodPay selects the tax-office rows, and periodRun selects the
        /// assignments and the pay period. The start is the RetroLimitation month or January of the
        /// run year. It moves later when the employee's latest unbroken tax-office run began after
        /// it.
        /// </summary>
        private void GetVariablePenyetahunan(PayrollDataUser payUser, string periodPay, string periodRun, ref int varPenyetahunan, ref string awalPenyetahunan, ref string monthBeforeAwalPenyetahunan)
        {
            string toDay = DateConverter.Instance.DatetimeToDateStrDB8(DateTime.Today);
            DateTime dtStartPeriodPay = DateConverter.Instance.DateStrDB8ToDatetime(periodPay + "01");
            // Each end date is the last day of its month, so pay month 202402 spans 20240201 to
            // 20240229.
            DateTime dtEndPeriodPay = dtStartPeriodPay.AddMonths(1).AddDays(-1);
            string stStartPeriodPay = DateConverter.Instance.DatetimeToDateStrDB8(dtStartPeriodPay);
            string stEndPeriodPay = DateConverter.Instance.DatetimeToDateStrDB8(dtEndPeriodPay);
            DateTime dtStartPeriodRun = DateConverter.Instance.DateStrDB8ToDatetime(periodRun + "01");
            DateTime dtEndPeriodRun = dtStartPeriodRun.AddMonths(1).AddDays(-1);
            string stStartPeriodRun = DateConverter.Instance.DatetimeToDateStrDB8(dtStartPeriodRun);
            string stEndPeriodRun = DateConverter.Instance.DatetimeToDateStrDB8(dtEndPeriodRun);

            #region Awal

            List<Dictionary<string, object>> dataAssignmentReverseAwalToPeriod = new List<Dictionary<string, object>>();
            // Keeps this person's assignments that started on or before the last day of the run
            // month.
            dataAssignmentReverseAwalToPeriod = PHRPA0002.AsParallel()
                                                .Where(item => item["PersonID"].ToString() == payUser.PersonID && string.Compare(item["StartDate"].ToString(), stEndPeriodRun) <= 0).ToList();

            // Picks a termination-status assignment, if one exists. It is taken before the
            // run-year filter below, so it is found even if it ended before January.
            Dictionary<string, object> empAssignRecTerminateStat = dataAssignmentReverseAwalToPeriod.AsParallel()
                .Where(item => item["EmploymentStatus"].ToString() == employee_status_code_termination).FirstOrDefault();

            string awalTahun = periodRun.Substring(0, 4) + "0101";
            // Keeps only assignments reaching into the run year, newest first. First() throws if
            // there are none, so at least one such assignment is required.
            dataAssignmentReverseAwalToPeriod = dataAssignmentReverseAwalToPeriod.AsParallel()
                .Where(item => string.Compare(item["EndDate"].ToString(), awalTahun) >= 0).OrderByDescending(x => x["StartDate"].ToString()).ToList();
            // The newest run-year assignment; the loop below may move this back to older ones.
            Dictionary<string, object> dataAssignmentLastStartTaxOffice = dataAssignmentReverseAwalToPeriod.First();
            // The fallback tax office comes from employee office rows that overlap the pay month,
            // ignoring "*". The assignment's own non-blank TaxOffice takes precedence.
            var latestTaxOffice = PCMEPEMPOFF.AsParallel()
                .Where(item => item["TaxOffice"].ToString() != "*" && string.Compare(item["StartDate"].ToString(), stEndPeriodPay) <= 0 && string.Compare(item["EndDate"].ToString(), stStartPeriodPay) >= 0).
                Select(x => x["TaxOffice"].ToString()).FirstOrDefault();
            if (!string.IsNullOrWhiteSpace(dataAssignmentLastStartTaxOffice["TaxOffice"].ToString()))
            {
                latestTaxOffice = dataAssignmentLastStartTaxOffice["TaxOffice"].ToString();
            }
            // Walks back through older assignments while their tax office equals the newest one,
            // leaving dataAssignmentLastStartTaxOffice on the oldest assignment of that unbroken
            // run. Example: offices A, A, B from newest to oldest stop at the second A. The
            // fallback query does not depend on i. An office that is still null when compared
            // throws at CompareTo.
            for (int i = 1; i < dataAssignmentReverseAwalToPeriod.Count; i++)
            {
                string dataEmpTaxOffice = PCMEPEMPOFF.AsParallel()
                    .Where(item => item["TaxOffice"].ToString() != "*" && string.Compare(item["StartDate"].ToString(), stEndPeriodPay) <= 0 && string.Compare(item["EndDate"].ToString(), stStartPeriodPay) >= 0).
                    Select(x => x["TaxOffice"].ToString()).FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(dataAssignmentReverseAwalToPeriod.ElementAt(i)["TaxOffice"].ToString()))
                {
                    dataEmpTaxOffice = dataAssignmentReverseAwalToPeriod.ElementAt(i)["TaxOffice"].ToString();
                }

                if (dataEmpTaxOffice.CompareTo(latestTaxOffice) != 0)
                {
                    break;
                }

                dataAssignmentLastStartTaxOffice = dataAssignmentReverseAwalToPeriod.ElementAt(i);
            }
            // RetroLimitation holds a yyyyMM month, and appending "01" makes it a date. An empty
            // value falls back to January 1 of the run year.
            awalPenyetahunan = PayrollControl["RetroLimitation"].ToString();
            awalPenyetahunan = string.IsNullOrEmpty(awalPenyetahunan) ? awalTahun : awalPenyetahunan + "01";

            #endregion

            #region

            string monthIfCurrentNotActive = "12";
            // Only run-year assignments are searched, so a current assignment that ended before
            // January is treated as not found.
            Dictionary<string, object> currentAssignment = dataAssignmentReverseAwalToPeriod.AsParallel().Where(item => item["AssignmentID"].ToString() == payUser.AssignmentID).FirstOrDefault();
            bool DoNotUseCurrMonth = false;
            bool CurrentAssignmentActive = false;
            // An ETKS code listed in empType marks the assignment as active. That fixes the count
            // at 12 and skips the termination-month step.
            if (currentAssignment != null)
            {
                Dictionary<string, object> dictLookupStatus = empType.Where(ets => ets["Code1"].ToString() == currentAssignment["ETKS"].ToString()).FirstOrDefault();
                if (dictLookupStatus != null)
                {
                    DoNotUseCurrMonth = true;
                    CurrentAssignmentActive = true;
                }
            }
            // A termination whose MovementReason is listed in movementReason also skips the
            // termination-month step. The end month then stays 12, while an assignment that is not
            // active is still counted by months.
            if (empAssignRecTerminateStat != null)
            {
                Dictionary<string, object> dataLookupMvRes = movementReason.Where(mvr => mvr["Code1"].ToString() == empAssignRecTerminateStat["MovementReason"].ToString()).FirstOrDefault();
                if (dataLookupMvRes != null)
                    DoNotUseCurrMonth = true;
            }
            // For a listed termination, the end month ends up as the Month of the pay period that
            // covers the whole run month. If no such pay-period row exists, the Month lookup
            // throws.
            if (!DoNotUseCurrMonth && empAssignRecTerminateStat != null)
            {
                monthIfCurrentNotActive = DateConverter.Instance.DatetimeToDateStrDB8(DateConverter.Instance.DateStrDB8ToDatetime(empAssignRecTerminateStat["StartDate"].ToString()).AddDays(-1)).Substring(4, 2);
                var empPayPeriod = PHRPYTRPAYPERIOD.AsParallel().Where(item => string.Compare(item["StartDate"].ToString(), stStartPeriodRun) <= 0 && string.Compare(item["EndDate"].ToString(), stEndPeriodRun) >= 0).FirstOrDefault();
                monthIfCurrentNotActive = empPayPeriod["Month"].ToString();
            }

            // Active assignments count 12 months; otherwise the count runs from the window's start
            // month to the end month inclusive. Example: start 20240101 and end month 06 give 1 +
            // 6 - 1 = 6. RetroLimitation 202404 with end month 12 gives 9.
            varPenyetahunan = (CurrentAssignmentActive ? 12 : (1 + int.Parse(monthIfCurrentNotActive) - int.Parse(awalPenyetahunan.Substring(4, 2))));
            // If the unbroken tax-office run began after the window start, the window moves to the
            // pay period that contains the run's StartDate. Example: a run starting 20240315 in
            // the March period, not active and with end month 12, gives 10 months and a start of
            // 20240301 when Month holds "03". If no pay period is found, the lookup throws.
            if (string.Compare(dataAssignmentLastStartTaxOffice["StartDate"].ToString(), awalPenyetahunan) > 0)
            {
                var startPayPeriod = PHRPYTRPAYPERIOD.AsParallel().Where(item => string.Compare(item["StartDate"].ToString(), dataAssignmentLastStartTaxOffice["StartDate"].ToString()) <= 0 &&
                            string.Compare(item["EndDate"].ToString(), dataAssignmentLastStartTaxOffice["StartDate"].ToString()) >= 0).FirstOrDefault();

                varPenyetahunan = (CurrentAssignmentActive ? 12 : (1 + int.Parse(monthIfCurrentNotActive) - int.Parse(startPayPeriod["Month"].ToString())));
                awalPenyetahunan = startPayPeriod["Year"].ToString() + startPayPeriod["Month"].ToString() + "01";
            }
            // Only the two-digit month is returned, so 20240101 gives 12 with the previous year
            // dropped. The caller adds the year and handles the January case.
            monthBeforeAwalPenyetahunan = DateConverter.Instance.DatetimeToDateStrDB8(DateConverter.Instance.DateStrDB8ToDatetime(awalPenyetahunan).AddMonths(-1)).Substring(4, 2);
            #endregion
        }
        #endregion variable
    }
}

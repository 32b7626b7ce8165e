/*
 * Loads and holds the in-memory data a payroll run works from: general configuration tables,
 * period-wide employee master data, and per-employee master data, each kept in public fields of
 * Dictionary rows. InitPayroll fills the configuration sets through
 * PY_DBACCESS.Instance.getDataAccess and reports load errors through a shared message object.
 * InitPayrollMD and InitPayrollPersonalMD first get a start and end date from
 * PY_GETDATA.Instance.getPayrollDateYear, then query master data with prefixed filter keys.
 * DisposeData drops the configuration sets again, and the remaining fields are plain settings and
 * codes held for other payroll code.
 */
using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Data.Access;
using SoldeVex.PriveBex.Data.Core;
using SoldeVex.PriveBex.Core.Application.Message;
using System.Globalization;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PY
    {
        /// <summary>
        /// Lazily creates a PY on first read and returns that same object afterwards. Both this
        /// property and its backing field are instance members, so each PY object keeps its own
        /// separate nested PY.
        /// </summary>
        public PY Instance
        {
            get
            {
                if (instance == null)
                    instance = new PY();
                return instance;
            }
        }

        #region PY Class
        /// <summary>
        /// Helper objects created along with each PY; the loaders below call through the Instance
        /// member of PY_DBACCESS and PY_GETDATA.
        /// </summary>
        private PY_DBACCESS PY_DBACCESS = new PY_DBACCESS();
        private PY_PARAM PY_PARAM = new PY_PARAM();
        private PY_GETDATA PY_GETDATA = new PY_GETDATA();
        #endregion

        #region Multiple Instances
        private PY instance = null;
        #endregion

        /// <summary>
        /// Each new PY asks DatabaseFactory.Create for its database handle, so every instance,
        /// including one made by Instance, gets its own.
        /// </summary>
        public PY()
        {
            db = DatabaseFactory.Create();
        }

        /// <summary>
        /// Plain pass-through properties with no checks: whatever is assigned, including null, is
        /// returned unchanged.
        /// </summary>
        public string _landscape
        {
            get
            {
                return landscapeValue;
            }
            set
            {
                landscapeValue = value;
            }
        }
        public string _userId
        {
            get
            {
                return userIdValue;
            }
            set
            {
                userIdValue = value;
            }
        }

        public bool _sessionAuthenticated
        {
            get
            {
                return sessionAuthenticatedValue;
            }
            set
            {
                sessionAuthenticatedValue = value;
            }
        }
        /// <summary>
        /// Read-only view of _sessionAuthenticated, so callers can see the flag without being able
        /// to set it.
        /// </summary>
        public bool sessionAuthenticated
        {
            get
            {
                return _sessionAuthenticated;
            }
        }
        /// <summary>
        /// The month and year go with this flag and are held as strings, with no parsing or range
        /// check here.
        /// </summary>
        public bool _forceRetro
        {
            get
            {
                return forceRetroValue;
            }
            set
            {
                forceRetroValue = value;
            }
        }
        public string _forceRetroMonth
        {
            get
            {
                return forceRetroMonthValue;
            }
            set
            {
                forceRetroMonthValue = value;
            }
        }
        public string _forceRetroYear
        {
            get
            {
                return forceRetroYearValue;
            }
            set
            {
                forceRetroYearValue = value;
            }
        }
        private Dictionary<string, object> variablePayroll = new Dictionary<string, object>();
        #region TAMBAHAN
        /// <summary>
        /// Code fields that each start as an empty string; nothing in this code assigns them, so
        /// readers get an empty string until some caller sets a value.
        /// </summary>
        public string regGrossWTCode = "";
        public string regNetWTCode = "";
        public string irregGrossWTCode = "";
        public string irregNetWTCode = "";
        public string totGrossInWTCode = "";
        public string totInWTCode = "";
        public string nonTaxableIncomeWTCode = "";
        public string taxAllowanceIrregularForce = "";
        public string regGrossInWTCode = "";
        public string irregGrossInWTCode = "";
        public string regTaxInWTCode = "";
        public string irregTaxInWTCode = "";
        public string biayaJabRegWTCode = "";
        public string biayaJabIrregWTCode = "";
        public string ptkpWTCode = "";
        public string annualRegInWTCode = "";
        public string annualGrossInWTCode = "";
        public string prevAwalTahunRegInWTCode = "";
        public string prevAwalTahunIrregInWTCode = "";
        public string prevRegInWTCode = "";
        public string prevIrregInWTCode = "";
        public string annualTaxInTotWTCode = "";
        public string annualTaxInRegWTCode = "";
        public string prevAwalTahunRegTaxWTCode = "";
        public string prevAwalTahunIrregTaxWTCode = "";
        public string prevRegTaxWTCode = "";
        public string prevIrregTaxWTCode = "";
        public string annualTotTaxWTCode = "";
        public string annualRegTaxWTCode = "";
        public string monthIrregTaxCode = "";
        public string monthRegTaxCode = "";
        public string monthTaxCode = "";
        public string netInWTCode = "";
        public string othDeductWTCode = "";
        public string thpWTCode = "";
        public string loanBalanceAccumWTCode = "";
        public string loanPaymentAccumWTCode = "";
        public string loanRepaymentInterestAccumWTCode = "";
        public string loanRepaymentPrincipalAccumWTCode = "";
        public string loanSpecialRepaymentAccumWTCode = "";
        public string payrollLoanBalanceAktif = "";
        public string payrollLoanRepayInterestAktif = "";
        public string payrollLoanRepayPrincipalAktif = "";
        public string payrollLoanPaymentAktif = "";
        public string payrollLoanSpecialRepayAktif = "";
        public string taxAllowancePesangonWTCode = "";
        public string taxPesangonWTCode = "";
        public string thrWTCode = "";
        #endregion

        public string employee_status_code_termination = "";
        public string workDayFlag = "";
        /// <summary>
        /// The only code field here with a non-empty default; the value is used as given.
        /// </summary>
        public string move_type_code_hiring = "01";
        /// <summary>
        /// Rounding settings default to an empty direction and zero decimals, and none of the
        /// methods here change them.
        /// </summary>
        public string HR_PY_TAX_ROUNDING_DIRECTION = "";
        public string TAX_ROUNDING_DIRECTION = "";
        public int HR_PY_TAX_ROUNDING_DECIMAL = 0;
        public int TAX_ROUNDING_DECIMAL = 0;

        public string EmailCode = "";
        public string EmailParam = "";

        #region CONSTANTA
        public string DateSpecifikationCode = "";
        #endregion
        /// <summary>
        /// Field initializers run per object, so this captures the current thread culture's number
        /// format when each PY is constructed; a later culture change on the thread does not update
        /// it.
        /// </summary>
        private NumberFormatInfo numberInfo = CultureInfo.CurrentCulture.NumberFormat;

        #region PY STRUCTURE VARIABEL
        /// <summary>
        /// Every collection starts as an empty list rather than null, so enumerating one before any
        /// loader has run yields no rows instead of throwing.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> wageTypesConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> taxBracketConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> taxBracketPesangonConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> ptkpConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> payConstValConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> payScaleConstValConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> cumulationConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> empType = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> movementReason = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> SystemParamConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> dayTypeConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> pubHolidayConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> wsCalConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> overtimeBracketConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> overtimeData = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> absenceData = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> loanTypeConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> currency = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> currency_convert_types = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYTRPAYPERIOD = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYCURRATE = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PCMEPEMPOFF = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PCMEPEMPTYP = new List<Dictionary<string, object>>();
        /// <summary>
        /// Held as a single dictionary rather than a row collection; DisposeData replaces it with
        /// an empty one instead of nulling it.
        /// </summary>
        public Dictionary<string, object> _payControl = new Dictionary<string, object>();
        public IEnumerable<Dictionary<string, object>> PHRPYBENTYPE = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYBENCAL = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYBENLEVEL = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> CHRPYDANAPERA = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYCU0300 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYCU0310 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYCU0311 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0001 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0002 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0003 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0015 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PCMEPEMPSTAT = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0004 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0005 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0016 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0018 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0019 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0022 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0025 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0032 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0033 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0035 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0039 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPA0125 = new List<Dictionary<string, object>>();

        /// <summary>
        /// Nulls every configuration set InitPayroll fills, plus PHRPYTRPAYPERIOD. After this call,
        /// enumerating any of them throws NullReferenceException until InitPayroll runs again. The
        /// master-data sets loaded by InitPayrollMD and InitPayrollPersonalMD are left untouched.
        /// </summary>
        public void DisposeData()
        {
            wageTypesConf = null;
            taxBracketConf = null;
            taxBracketPesangonConf = null;
            ptkpConf = null;
            payConstValConf = null;
            payScaleConstValConf = null;
            cumulationConf = null;
            dayTypeConf = null;
            pubHolidayConf = null;
            wsCalConf = null;
            overtimeBracketConf = null;
            loanTypeConf = null;
            PayrollParamConf = null;
            SystemParamConf = null;
            currency = null;
            currency_convert_types = null;
            PHRPYTRPAYPERIOD = null;
            PHRPYCURRATE = null;
            PCMEPEMPOFF = null;
            PCMEPEMPTYP = null;
            // A fresh empty dictionary keeps key lookups on _payControl working after disposal,
            // where null would throw.
            _payControl = new Dictionary<string, object>();
            PHRPYBENTYPE = null;
            PHRPYBENCAL = null;
            PHRPYBENLEVEL = null;
            CHRPYDANAPERA = null;
        }
        #endregion

        /// <summary>
        /// Loads 23 configuration tables in a fixed order, each replacing its field. A failing load
        /// does not stop the ones after it, and result is changed only when an error text is
        /// present at the end; otherwise it keeps whatever the caller set.
        /// </summary>
        public void InitPayroll(UserData user, ref SoldeVex.PriveBex.Core.Application.Message.SolreraResult result)
        {
            // The same empty parameter dictionary is passed to every load, so no table here gets a
            // filter from this method.
            Dictionary<string, object> param = new Dictionary<string, object>();
            // One message object is shared by reference across all loads, so the error checked
            // afterwards is whatever state it holds after the last call.
            SolreraMessage result_master = new SolreraMessage();

            wageTypesConf = PY_DBACCESS.Instance.getDataAccess("PHRPYCU0300", param, user, ref result_master); //0300
            taxBracketConf = PY_DBACCESS.Instance.getDataAccess("PHRPYCU0301", param, user, ref result_master);
            taxBracketPesangonConf = PY_DBACCESS.Instance.getDataAccess("PHRPYCU0301_01", param, user, ref result_master);
            ptkpConf = PY_DBACCESS.Instance.getDataAccess("PHRPYCU0302", param, user, ref result_master); //0302
            payConstValConf = PY_DBACCESS.Instance.getDataAccess("PHRPYCU0303", param, user, ref result_master); //0303
            payScaleConstValConf = PY_DBACCESS.Instance.getDataAccess("PHRPYCU0304", param, user, ref result_master); //0304
            cumulationConf = PY_DBACCESS.Instance.getDataAccess("PHRPYCU0305", param, user, ref result_master); //0305
            dayTypeConf = PY_DBACCESS.Instance.getDataAccess("PHRTMDAYTYP", param, user, ref result_master);
            pubHolidayConf = PY_DBACCESS.Instance.getDataAccess("PHRTMPUBHOL", param, user, ref result_master);
            wsCalConf = PY_DBACCESS.Instance.getDataAccess("PHRTMWSCAL", param, user, ref result_master);
            overtimeBracketConf = PY_DBACCESS.Instance.getDataAccess("PHRPYOTBRACKET", param, user, ref result_master);
            loanTypeConf = PY_DBACCESS.Instance.getDataAccess("PHRBNLOANTYP", param, user, ref result_master);
            PayrollParamConf = PY_DBACCESS.Instance.getDataAccess("PHRPYCU0307", param, user, ref result_master); //0307
            SystemParamConf = PY_DBACCESS.Instance.getDataAccess("PCMEPGENPARAM", param, user, ref result_master);
            currency = PY_DBACCESS.Instance.getDataAccess("PHRPYCURR", param, user, ref result_master);
            currency_convert_types = PY_DBACCESS.Instance.getDataAccess("PHRPYCURRCONTYP", param, user, ref result_master);
            PHRPYCURRATE = PY_DBACCESS.Instance.getDataAccess("PHRPYCURRATE", param, user, ref result_master);
            PCMEPEMPOFF = PY_DBACCESS.Instance.getDataAccess("PCMEPEMPOFF", param, user, ref result_master);
            PCMEPEMPTYP = PY_DBACCESS.Instance.getDataAccess("PCMEPEMPTYP", param, user, ref result_master);
            PHRPYBENTYPE = PY_DBACCESS.Instance.getDataAccess("PHRPYBENTYPE", param, user, ref result_master);
            PHRPYBENCAL = PY_DBACCESS.Instance.getDataAccess("PHRPYBENCAL", param, user, ref result_master);
            PHRPYBENLEVEL = PY_DBACCESS.Instance.getDataAccess("PHRPYBENLEVEL", param, user, ref result_master);
            CHRPYDANAPERA = PY_DBACCESS.Instance.getDataAccess("CHRPYDANAPERA", param, user, ref result_master);

            // A non-null text marks failure: success is set to false and the shared message is
            // handed back. A null text leaves result as it was.
            if (result_master.text != null)
            {
                result.success = false;
                result.message = result_master;
            }
        }

        /// <summary>
        /// Loads period-wide master data for the year's payroll date range, optionally narrowed to
        /// one employee ID or a pair of IDs. Each call replaces the seven fields it assigns, and
        /// the results are materialised before the filter dictionaries are cleared.
        /// </summary>
        public void InitPayrollMD(string _PayrollPeriodType, string _year, string empIDStart, string empIDEnd)
        {
            string _endDate = "";
            string _startDate = "";

            // The dates come back through ref parameters, with the end date passed first and the
            // start date second.
            PY_GETDATA.Instance.getPayrollDateYear(_PayrollPeriodType, _year, ref _endDate, ref _startDate);

            Dictionary<string, object> dictDateFilter = new Dictionary<string, object>();
            Dictionary<string, object> dictEmpFilter = new Dictionary<string, object>();
            Dictionary<string, object> dictAll = new Dictionary<string, object>();
            Dictionary<string, object> dictTime = new Dictionary<string, object>();
            Dictionary<string, object> dictBen = new Dictionary<string, object>();
            Dictionary<string, object> dictEmpStat = new Dictionary<string, object>();

            // The key names carry a digit prefix and are passed unchanged to the data-access
            // calls, which read them.
            dictDateFilter.Add("3StartDate", _startDate);
            dictDateFilter.Add("5EndDate", _endDate);

            // A separate single-key filter, used only for the PCMEPEMPSTAT load.
            dictEmpStat.Add("0Payroll", "1");

            // dictAll starts with a copy of the date keys; employee keys are added below, so it
            // ends up holding both sets.
            foreach (var pair1 in dictDateFilter)
            {
                dictAll.Add(pair1.Key, pair1.Value);
            }

            // With an empty empIDStart no employee keys are added, dictEmpFilter stays empty, and
            // dictAll carries only the dates.
            if (empIDStart != "")
            {
                if (empIDEnd != "")
                {
                    // When both IDs are given, "3EmployeeID" gets empIDEnd and "5EmployeeID" gets
                    // empIDStart.
                    dictEmpFilter.Add("3EmployeeID", empIDEnd);
                    dictEmpFilter.Add("5EmployeeID", empIDStart);
                }
                else
                {
                    // When only a start ID is given, both keys carry it; for example, empIDStart
                    // "A" and empIDEnd "" give "3EmployeeID" = "A" and "5EmployeeID" = "A".
                    dictEmpFilter.Add("3EmployeeID", empIDStart);
                    dictEmpFilter.Add("5EmployeeID", empIDStart);
                }

                foreach (var pair2 in dictEmpFilter)
                {
                    dictAll.Add(pair2.Key, pair2.Value);
                }
            }

            // ToList runs each query now and keeps its own list, so clearing the filter
            // dictionaries at the end cannot affect these results. This PHRPYCU0300 set is
            // date-filtered through getData and kept apart from wageTypesConf, which InitPayroll
            // loads through getDataAccess.
            PHRPYCU0300 = PY_DBACCESS.Instance.getData("PHRPYCU0300", dictDateFilter).ToList();
            PHRPYCU0310 = PY_DBACCESS.Instance.getData("PHRPYCU0310", dictDateFilter).ToList();
            PHRPYCU0311 = PY_DBACCESS.Instance.getData("PHRPYCU0311", dictDateFilter).ToList();
            // Employee status rows are filtered only by the "0Payroll" key, not by date or
            // employee.
            PCMEPEMPSTAT = PY_DBACCESS.Instance.getData("PCMEPEMPSTAT", dictEmpStat).ToList();

            // These three sets use dictAll, so both the date range and any employee keys apply.
            PHRPA0001 = PY_DBACCESS.Instance.getData_SQL("PHRPA0001", dictAll).ToList();
            PHRPA0002 = PY_DBACCESS.Instance.getData_SQL("PHRPA0002", dictAll).ToList();
            PHRPA0003 = PY_DBACCESS.Instance.getData_SQL("PHRPA0003", dictAll).ToList();

            // Only the employee keys apply here, with no date range; with no start ID the filter
            // dictionary is empty.
            PHRPA0015 = PY_DBACCESS.Instance.getData_SQL("PHRPA0015", dictEmpFilter).ToList();

            // Clearing happens only after every ToList above has run, so no query reads an emptied
            // filter.
            dictDateFilter.Clear();
            dictEmpFilter.Clear();
            dictAll.Clear();
            dictTime.Clear();
            dictBen.Clear();
            dictEmpStat.Clear();

            dictDateFilter = null;
            dictEmpFilter = null;
            dictAll = null;
            dictTime = null;
            dictBen = null;
            dictEmpStat = null;
        }

        /// <summary>
        /// Loads twelve per-employee master-data sets for one employee over the year's payroll date
        /// range. Each call overwrites these fields, so they only hold the employee from the latest
        /// call.
        /// </summary>
        public void InitPayrollPersonalMD(string _PayrollPeriodType, string _year, string empID)
        {
            string _endDate = "";
            string _startDate = "";

            PY_GETDATA.Instance.getPayrollDateYear(_PayrollPeriodType, _year, ref _endDate, ref _startDate);

            Dictionary<string, object> dictDateFilter = new Dictionary<string, object>();

            dictDateFilter.Add("3StartDate", _startDate);
            dictDateFilter.Add("5EndDate", _endDate);
            // The employee filter joins the two date keys in one dictionary, so every set below is
            // limited by both the employee and the dates.
            dictDateFilter.Add("0EmployeeID", empID);

            // Each set is materialised with ToList, so it does not depend on the filter dictionary
            // cleared below.
            PHRPA0004 = PY_DBACCESS.Instance.getData_SQL("PHRPA0004", dictDateFilter).ToList();
            PHRPA0005 = PY_DBACCESS.Instance.getData_SQL("PHRPA0005", dictDateFilter).ToList();

            PHRPA0016 = PY_DBACCESS.Instance.getData_SQL("PHRPA0016", dictDateFilter).ToList();
            PHRPA0018 = PY_DBACCESS.Instance.getData_SQL("PHRPA0018", dictDateFilter).ToList();
            PHRPA0019 = PY_DBACCESS.Instance.getData_SQL("PHRPA0019", dictDateFilter).ToList();
            PHRPA0025 = PY_DBACCESS.Instance.getData_SQL("PHRPA0025", dictDateFilter).ToList();
            PHRPA0032 = PY_DBACCESS.Instance.getData_SQL("PHRPA0032", dictDateFilter).ToList();
            PHRPA0033 = PY_DBACCESS.Instance.getData_SQL("PHRPA0033", dictDateFilter).ToList();
            PHRPA0035 = PY_DBACCESS.Instance.getData_SQL("PHRPA0035", dictDateFilter).ToList();
            PHRPA0039 = PY_DBACCESS.Instance.getData_SQL("PHRPA0039", dictDateFilter).ToList();
            PHRPA0125 = PY_DBACCESS.Instance.getData_SQL("PHRPA0125", dictDateFilter).ToList();
            PHRPA0022 = PY_DBACCESS.Instance.getData_SQL("PHRPA0022", dictDateFilter).ToList();

            // Runs after all twelve loads have finished, so none of them sees the cleared filter.
            dictDateFilter.Clear();
            dictDateFilter = null;
        }
    }


}

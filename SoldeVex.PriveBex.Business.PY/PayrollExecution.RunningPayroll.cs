using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Data.Access;
using SoldeVex.PriveBex.Data.Core;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;

namespace SoldeVex.PriveBex.Business.PY
{
    /// <summary>
    /// The fields that the other parts of PayrollExecution read, and the per-employee run. Where class
    /// PY declares a field of the same name (PY.Init.cs), the declaration is the same.
    /// </summary>
    public partial class PayrollExecution
    {
        #region FIELDS

        // Wage type codes read from the payroll parameters by SetParamsValue (as in PY).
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
        // Wage type and switch codes that only PayrollExecution reads from the payroll parameters (SetParamsValue).
        public string loanAdminFeeAccumWTCode = "";
        public string payrollLoanAdminFeeAktif = "";
        public string thpRoundWTCode = "";
        public string thpRoundAmount = "";

        // Status codes, rounding settings and e-mail/date codes from the payroll parameters (as in PY).
        public string employee_status_code_termination = "";
        public string workDayFlag = "";
        public string HR_PY_TAX_ROUNDING_DIRECTION = "";
        public string TAX_ROUNDING_DIRECTION = "";
        public int HR_PY_TAX_ROUNDING_DECIMAL = 0;
        public int TAX_ROUNDING_DECIMAL = 0;
        public string EmailCode = "";
        public string EmailParam = "";
        public string DateSpecifikationCode = "";
        // Currency code given to wage types whose configuration row carries none (GetBenefitDanaPera).
        public string HR_PY_CURRENCY = "";

        // Scratch map of payroll variables that GetVariable fills and the eligibility formulas read (as in PY).
        private Dictionary<string, object> variablePayroll = new Dictionary<string, object>();

        // Configuration and master data lists that InitPayroll and PayrollGeneralValidation load (as in PY).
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
        public IEnumerable<Dictionary<string, object>> loanTypeConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> currency = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> currency_convert_types = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYTRPAYPERIOD = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYCURRATE = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PCMEPEMPOFF = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PCMEPEMPTYP = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYBENTYPE = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYBENCAL = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYBENLEVEL = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> CHRPYDANAPERA = new List<Dictionary<string, object>>();
        // Configuration lists that only PayrollExecution loads in InitPayroll: overtime rules and regional minimum wages.
        public IEnumerable<Dictionary<string, object>> PHRPYCUPROD0001 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYCUPROD0002 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYMWR = new List<Dictionary<string, object>>();

        // Run parameters that SetParamRunPayroll reads from the caller's Param dictionary.
        private string payrollGroup;
        private string employeeArea;
        private string employeeType;
        private string employeeSubType;
        private string payrollStatus;
        private bool forceRetro;
        private string forceRetroMonth;
        private string forceRetroYear;
        private bool simulate;
        // Forced-retro settings copied from the run parameters by PayrollRunExecution (as PY's properties).
        public bool _forceRetro { get; set; }
        public string _forceRetroMonth { get; set; }
        public string _forceRetroYear { get; set; }
        // The pay group's PHRPYPGCTRL row and the run period's first and last day, set by PayrollGeneralValidation.
        private Dictionary<string, object> PayrollControl;
        private string periodRunAwal;
        private string periodRunAkhir;

        // Wage type codes of the summary wage types that HitungPajak builds (rows of wageTypesConf keyed by wage_type): the
        // codes SetParamsValue reads from the payroll parameters, under the names HitungPajak reads them.
        public string IG_Sum_Reguler_Gross => regGrossWTCode;
        public string IG_Sum_Reguler_Net => regNetWTCode;
        public string IG_Sum_Irregular_Gross => irregGrossWTCode;
        public string IG_Sum_Irregular_Net => irregNetWTCode;
        public string IG_Sum_Non_Taxable_Income => nonTaxableIncomeWTCode;
        public string IG_Sum_Income => totInWTCode;
        public string IG_Sum_RGI => regGrossInWTCode;
        public string IG_Sum_IGI => irregGrossInWTCode;
        public string IG_Sum_TGI => totGrossInWTCode;
        public string IG_Sum_TGI_BEOY => prevAwalTahunRegInWTCode;
        public string IG_Sum_TII_BEOY => prevAwalTahunIrregInWTCode;
        public string IG_Sum_TAGI_BP => prevRegInWTCode;
        public string IG_Sum_IAGI_BP => prevIrregInWTCode;
        public string IG_Sum_FCR => biayaJabRegWTCode;
        public string IG_Sum_FCI => biayaJabIrregWTCode;
        public string IG_Sum_RTI => regTaxInWTCode;
        public string IG_Sum_ITI => irregTaxInWTCode;
        public string IG_Sum_ARI => annualRegInWTCode;
        public string IG_Sum_AGI => annualGrossInWTCode;
        public string IG_Sum_PTKP => ptkpWTCode;
        public string IG_Sum_ATIT => annualTaxInTotWTCode;
        public string IG_Sum_ATIR => annualTaxInRegWTCode;
        public string IG_Sum_ATT => annualTotTaxWTCode;
        public string IG_Sum_ART => annualRegTaxWTCode;
        public string IG_Sum_AdditionalArtBefOY_Heutung => prevAwalTahunRegTaxWTCode;
        public string IG_Sum_AdditionalInArtBefOY_Heutung => prevAwalTahunIrregTaxWTCode;
        public string IG_Sum_ArtPerBln_Heutung => prevRegTaxWTCode;
        public string IG_Sum_ArtPerBln_Irreg_Heutung => prevIrregTaxWTCode;
        public string IG_Sum_Tax_Month_Irreg_3Utj => monthIrregTaxCode;
        public string IG_Sum_ArtPerBln_Heutung_result => monthRegTaxCode;
        public string IG_Sum_Month_Tax => monthTaxCode;
        public string IG_Sum_Net_Income => netInWTCode;
        public string IG_Sum_Total_Deduction => othDeductWTCode;
        public string IG_Sum_THP => thpWTCode;
        // Wage type system groups (wt_group) whose retro differences HitungPajak adds to the base of the period's tax: the
        // gross income group is the one HitungPajak's own gross sums read ("5"); no part names a code for the others.
        public string IG_WTGROUP_GROSS = "5";
        public string IG_WTGROUP_ALLOWANCE = "";
        public string IG_WTGRADE = "";
        public string IG_WTGRING = "";
        // The run period in which HitungPajak (re)calculates the wage types; copied into WageType.RecalculatedPeriod and matched against it.
        public string recalculatedPeriod;

        // Wage types that BacaTarifWageTypeI1 and BacaTarifWageTypeI2 price.
        public List<WageType> wtList = new List<WageType>();

        #endregion

        #region METHODS

        /// <summary>
        /// Runs the payroll of one employee for the run period, the per-employee step of PayrollRunExecution. The steps
        /// follow what each needs: the payroll parameters, the employee's assignment and work schedule in the period,
        /// the history of the tax year, the recurring pay and one-off payments, overtime and the time-management wage
        /// types, the constant and pay-scale valuations, the proration of a hire or leave within the period, the
        /// generated wage types, the cumulations and the indirect valuation on them, the benefits and pension fund, and
        /// the tax with its grossed-up subsidies up to take-home pay. The wage types end up in PayrollDataUser.WTData
        /// and each step and wage type line in log; a real run stores them as the run in PY does (PY.SavePayrollData),
        /// a simulation stores none. It throws when the employee cannot be calculated, so that the caller counts an
        /// error; PayrollDataUser.Process then names the step reached.
        /// </summary>
        private void RunningPayroll(PayrollDataUser PayrollDataUser, UserData user, bool simulate, ref PayrollLog log)
        {
            // The caller inserts its error line into log.children when this throws, so the tree is set up first.
            log.text = PayrollDataUser.EmpID + " - " + PayrollDataUser.EmpName;
            log.emp_id = PayrollDataUser.EmpID;
            log.iconCls = "icon-user";
            log.children = new List<PayrollLog>();
            PayrollLog employeeLog = log;
            PayrollLog stepLog;
            // Each step is a folder of the employee's log and the step the error text names.
            PayrollLog Step(string text)
            {
                PayrollDataUser.Process = text;
                PayrollLog node = CreateLog(text, "icon-folder");
                node.leaf = false;
                employeeLog.children.Add(node);
                return node;
            }
            void LogWageTypes(PayrollLog node, IEnumerable<WageType> wageTypes)
            {
                foreach (WageType wt in wageTypes)
                    node.children.Add(CreateLog(LogFromWageType(wt), "icon-report_link"));
            }
            // Wage types that the valuation steps build without a configuration and currency take those of their code
            // and of the payroll.
            void RestoreConfiguration(List<WageType> wageTypes)
            {
                foreach (WageType wt in wageTypes.Where(x => x.Configuration == null))
                {
                    wt.Configuration = getWTConfiguration(wt.Code);
                    wt.Curr = wt.Curr ?? defaultCurrPayroll;
                }
            }

            // The run period's first and last day are those of the calendar row PayrollGeneralValidation found.
            string stStartPeriod = periodRunAwal;
            string stEndPeriod = periodRunAkhir;
            string tglPayroll = stStartPeriod.Substring(0, 6) + pyDate;

            PayrollDataUser.Process = "Set Param";
            SetParamsValue(stStartPeriod, stEndPeriod);

            // The employee's assignments and payroll attributes in the period, oldest first. The assignments whose
            // status takes part in payroll are the active ones; a hire or leave within the period starts or ends them.
            stepLog = Step("Period");
            List<Dictionary<string, object>> empAssignment = PHRPA0002.Where(x => x["EmployeeID"].ToString() == PayrollDataUser.EmpID
                && GetAssignmentStartDate(x).CompareTo(stEndPeriod) <= 0 && GetAssignmentEndDate(x).CompareTo(stStartPeriod) >= 0).OrderBy(GetAssignmentStartDate).ToList();
            List<Dictionary<string, object>> payBasic = PHRPA0003.Where(x => x["EmployeeID"].ToString() == PayrollDataUser.EmpID
                && GetPayBasicStartDate(x).CompareTo(stEndPeriod) <= 0 && GetPayBasicEndDate(x).CompareTo(stStartPeriod) >= 0).OrderBy(GetPayBasicStartDate).ToList();
            List<Dictionary<string, object>> activeAssignment = empAssignment.SelectMany(GetEmployeeStatusRows, PairEmployeeStatus)
                .Where(IsSameEmployeeStatus).Select(pair => pair.x).Distinct().OrderBy(GetAssignmentStartDate).ToList();
            if (activeAssignment.Count == 0)
                throw new Exception("No assignment in payroll for period " + stStartPeriod + " - " + stEndPeriod);
            string startActiveAssignment = GetAssignmentStartDate(activeAssignment.First());
            string endActiveAssignment = activeAssignment.Max(GetAssignmentEndDate);
            bool thereHiring = startActiveAssignment.CompareTo(stStartPeriod) > 0;
            bool thereTermination = endActiveAssignment.CompareTo(stEndPeriod) < 0;
            if (!thereHiring) startActiveAssignment = stStartPeriod;
            if (!thereTermination) endActiveAssignment = stEndPeriod;
            string hiringDate = PHRPA0002.Where(x => x["EmployeeID"].ToString() == PayrollDataUser.EmpID).Min(GetAssignmentStartDate);
            PayrollDataUser.PersonID = activeAssignment.Last()["PersonID"].ToString();
            PayrollDataUser.AssignmentID = activeAssignment.Last()["AssignmentID"].ToString();
            stepLog.children.Add(CreateLog(string.Format("Period {0} - {1}, active {2} - {3}", stStartPeriod, stEndPeriod, startActiveAssignment, endActiveAssignment), "icon-report_link"));

            // The personal day records (PHRPA0125) and the calendar of the employee's work schedule (PHRTMWSCAL) in the
            // period, each day with its day type; the calendar days of the active assignment are the prorated ones.
            List<PersonalWorkShedule> personalWorkShedule = PHRPA0125.Where(x => GetRecordStartDate(x).CompareTo(stStartPeriod) >= 0 && GetRecordStartDate(x).CompareTo(stEndPeriod) <= 0)
                .SelectMany(x => PHRPA0025, PairPersonalDayWithSchedule).SelectMany(GetDayTypeRowsForPersonalDay, PairPersonalDayWithDayType).Where(IsMatchingPersonalDayType).Select(ToPersonalDayWorkSchedule).ToList();
            List<PersonalWorkShedule> workShedule = wsCalConf.Where(x => x["DateSpecified"].ToString().CompareTo(stStartPeriod) >= 0 && x["DateSpecified"].ToString().CompareTo(stEndPeriod) <= 0)
                .SelectMany(x => PHRPA0025, PairCalendarDayWithSchedule)
                .Where(pair => pair.x["WorkScheduleType"].ToString() == pair.y["WorkScheduleType"].ToString()
                    && GetScheduleStartDate(pair.y).CompareTo(pair.x["DateSpecified"].ToString()) <= 0 && GetScheduleEndDate(pair.y).CompareTo(pair.x["DateSpecified"].ToString()) >= 0)
                .SelectMany(GetDayTypeRowsForCalendarDay, PairCalendarDayWithDayType).Where(item => item.SchedulePair().x["DayType"].ToString() == item.z["DayType"].ToString())
                .Select(ToCalendarDayWorkSchedule).OrderBy(x => x.DateSpecified).ToList();
            List<PersonalWorkShedule> workSheduleProrate = workShedule.Where(x => x.DateSpecified.CompareTo(startActiveAssignment) >= 0 && x.DateSpecified.CompareTo(endActiveAssignment) <= 0).ToList();

            // The employee's earlier results of the tax year, from the forced retro period when one is given, else from the
            // payroll control's retro limit (as in PY).
            PayrollDataUser.Process = "History";
            string periodRetro = _forceRetro ? PHRPYTRPAYPERIOD.Where(IsForcedRetroPeriod).Select(x => x["Year"].ToString() + x["Month"].ToString()).DefaultIfEmpty(period).First() : PayrollControl["RetroLimitation"].ToString();
            GetHistPayrollEmployee(PayrollDataUser, periodRetro, period);
            // The tax reads a month's totals of the tax year from any cumulation row of that month, under names of its
            // own: the cumulated tax wage types of the month (regular, irregular and total gross income, functional
            // cost, regular and irregular tax), and the run and status of the month.
            foreach (IGrouping<string, PHRPYTR0301CUM> month in PayrollDataUser.cumPayroll.GroupBy(x => x.PayPeriodYear + GetPayPeriodMonth(x)))
            {
                string CumulatedAmount(string code) => month.Where(x => x.WageType == code).Select(GetCumulativeAmount).FirstOrDefault();
                string monthStatus = PayrollDataUser.payHeaderData.Where(x => x.PayPeriodYear + GetHeaderPayPeriod(x) == month.Key).Select(x => x.EmployeeStatus).FirstOrDefault();
                foreach (PHRPYTR0301CUM cumulation in month)
                {
                    cumulation.runNo = "";
                    cumulation.counter = "";
                    cumulation.employeeStatus = monthStatus ?? "";
                    cumulation.prRGI = CumulatedAmount(regGrossInWTCode);
                    cumulation.prIGI = CumulatedAmount(irregGrossInWTCode);
                    cumulation.prTGI = CumulatedAmount(totGrossInWTCode);
                    cumulation.prFCR = CumulatedAmount(biayaJabRegWTCode);
                    cumulation.prFCI = CumulatedAmount(biayaJabIrregWTCode);
                    cumulation.prRGT = CumulatedAmount(monthRegTaxCode);
                    cumulation.prIGT = CumulatedAmount(monthIrregTaxCode);
                    cumulation.taxReg = cumulation.prRGT;
                }
            }
            // The tax of a month recalculated in a later run takes the regular tax of the latest run up to that month: a
            // stored line carries its run period as run number and the regular tax of its month.
            foreach (PHRPYTR0301 line in PayrollDataUser.monthlyPayroll)
            {
                line.runNo = line.RunPeriodYear + line.RunPeriodMonth;
                line.counter = "";
                line.taxReg = PayrollDataUser.monthlyPayroll.Where(x => x.period == line.period && x.WageType == monthRegTaxCode).Select(x => x.Amount).FirstOrDefault();
            }

            // Retro, when the run forces one or the employee's retro date (PHRPA0015.RetroDate) lies before the period, as
            // HitungPajak tests it: each earlier month of the history is calculated again as this run calculates its period,
            // with the regular tax of that month's latest run (HitungPajak's path for a pay period before the run period).
            // The differences to the month's stored lines are the run's retro lines (PHRPYTR0301RET); their sums by tax group
            // are the WTDeltaRetro the period's tax adds to its base.
            recalculatedPeriod = period;
            List<PHRPYTR0301RET> retroData = new List<PHRPYTR0301RET>();
            string retroDate = PHRPA0015.Where(x => x["EmployeeID"].ToString() == PayrollDataUser.EmpID).Select(x => x["RetroDate"].ToString()).FirstOrDefault() ?? "";
            if (PayrollDataUser.PeriodRun == period && (_forceRetro || (retroDate != "" && retroDate.CompareTo(stStartPeriod) < 0)))
            {
                foreach (string retroPeriod in PayrollDataUser.payHeaderData.Select(x => x.PayPeriodYear + x.PayPeriodMonth).Where(x => x.CompareTo(period) < 0).Distinct().OrderBy(x => x).ToList())
                {
                    stepLog = Step("Retro " + retroPeriod);
                    PayrollDataUser retroUser = new PayrollDataUser
                    {
                        EmpID = PayrollDataUser.EmpID, EmpName = PayrollDataUser.EmpName, PayGroup = PayrollDataUser.PayGroup, EmpType = PayrollDataUser.EmpType,
                        EmpSubType = PayrollDataUser.EmpSubType, PeriodRun = retroPeriod, PeriodType = PayrollDataUser.PeriodType, IndividuPayLog = new List<PHRPYTR0302>(),
                        payHeaderData = new List<PHRPYTR0300>(), monthlyPayroll = new List<PHRPYTR0301>(), cumPayroll = new List<PHRPYTR0301CUM>(),
                        WTData = new List<WageType>(), WTDeltaRetro = new List<WageType>()
                    };
                    Dictionary<string, object> calendar = PHRPYTRPAYPERIOD.First(x => x["Year"].ToString() + x["Month"].ToString() == retroPeriod);
                    PayrollLog retroLog = new PayrollLog();
                    periodRunAwal = calendar["StartDate"].ToString();
                    periodRunAkhir = calendar["EndDate"].ToString();
                    try
                    {
                        RunningPayroll(retroUser, user, true, ref retroLog);
                    }
                    finally
                    {
                        periodRunAwal = stStartPeriod;
                        periodRunAkhir = stEndPeriod;
                    }
                    stepLog.children.Add(retroLog);
                    // Number, rate and amount of a wage type recalculated less those stored for the month, over its lines.
                    foreach (var difference in retroUser.WTData.Select(x => (code: x.Code, number: x.Number, rate: x.Rate, amount: x.Amount))
                        .Concat(PayrollDataUser.monthlyPayroll.Where(x => x.period == retroPeriod).Select(x => (code: x.WageType, number: -x.Number,
                            rate: -decimal.Parse(x.Rate, CultureInfo.InvariantCulture), amount: -decimal.Parse(x.Amount, CultureInfo.InvariantCulture))))
                        .GroupBy(x => x.code).Where(x => x.Sum(y => y.amount) != 0))
                    {
                        retroData.Add(new PHRPYTR0301RET
                        {
                            EmployeeID = PayrollDataUser.EmpID, PayPeriodMonth = retroPeriod.Substring(4, 2), PayPeriodYear = retroPeriod.Substring(0, 4),
                            RunPeriodMonth = period.Substring(4, 2), RunPeriodYear = period.Substring(0, 4), SplitIndicator = "", WageType = difference.Key,
                            Number = difference.Sum(x => x.number), Rate = difference.Sum(x => x.rate).ToString(CultureInfo.InvariantCulture),
                            Amount = difference.Sum(x => x.amount).ToString(CultureInfo.InvariantCulture), Currency = defaultCurrPayroll, Flag = "",
                            CreateBy = user.UserName, CreateDate = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now), ChangeBy = user.UserName,
                            ChangeDate = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now)
                        });
                        stepLog.children.Add(CreateLog("WT: " + difference.Key + " ==> Retro difference " + difference.Sum(x => x.amount).ToString("###,##0.00"), "icon-report_link"));
                    }
                }
                PayrollDataUser.WTDeltaRetro.AddRange(retroData
                    .Select(x => (group: wageTypesConf.Where(o => o["wage_type"].ToString() == x.WageType).Select(o => o["wt_group"].ToString()).FirstOrDefault() ?? "",
                        amount: decimal.Parse(x.Amount, CultureInfo.InvariantCulture)))
                    .Where(x => x.group != "").GroupBy(x => x.group)
                    .Select(x => new WageType { Code = "", SysGroup = x.Key, Amount = x.Sum(y => y.amount), RecalculatedPeriod = recalculatedPeriod }));
            }

            // Recurring pay, in the payroll currency.
            stepLog = Step("Regular Pay");
            List<WageType> wtData = GetRegularPayMD(PayrollDataUser.EmpID, stStartPeriod, stEndPeriod, PayrollDataUser.PeriodType);
            GenerateForeignWT(ref wtData, true, convTypeCurrHRPayroll, tglPayroll, defaultCurrPayroll, defaultCurrPayroll);
            LogWageTypes(stepLog, wtData);

            // One-off payments (PHRPA0005) of the period, wage types of their stored rows and configuration. The records
            // of one code give one wage type, the first record with the sum of their amounts, which takes the place of a
            // wage type of that code already there.
            stepLog = Step("Additional Pay");
            List<WageType> additionalWT = PHRPA0005.Where(x => GetRecordStartDate(x).CompareTo(stEndPeriod) <= 0 && GetRecordEndDate(x).CompareTo(stStartPeriod) >= 0)
                .SelectMany(GetWageTypeConfigRows, PairWageTypeConfig).Where(pair => pair.x["WageType"].ToString() == pair.y["WageTypeDefinition"].ToString())
                .OrderBy(GetPairedStartDate).ThenBy(GetPairedEndDate).Select(ToWageTypeDecrypt).Select(ToWageType).ToList();
            if (additionalWT.Any(HasForeignWageType))
                GenerateForeignWT(ref additionalWT, true, convTypeCurrHRPayroll, tglPayroll, defaultCurrPayroll, defaultCurrPayroll);
            foreach (string code in additionalWT.Select(GetWageTypeCode).Distinct().ToList())
            {
                WageTypeCodeScope codeScope = new WageTypeCodeScope { _wtCode = code };
                AdditionalPayScope additional = new AdditionalPayScope { codeScope = codeScope, _firstRecordAdditional = additionalWT.First(codeScope.MatchesCode) };
                additional._firstRecordAdditional.Amount = additionalWT.Where(codeScope.MatchesCode).Sum(GetWageTypeAmount);
                if (wtData.Any(additional.MatchesAdditionalCode))
                    wtData.RemoveAll(additional.IsReplacedByAdditional);
                wtData.Add(additional._firstRecordAdditional);
            }
            LogWageTypes(stepLog, additionalWT.Where(wtData.Contains));

            // Overtime of the period by bracket (the whole day's hours), by time rule and by duration rule; the
            // indirect valuation prices the hours.
            stepLog = Step("Overtime");
            List<PersonalOvertime> personalOvertime = PHRPA0016.Where(x => GetRecordStartDate(x).CompareTo(stStartPeriod) >= 0 && GetRecordStartDate(x).CompareTo(stEndPeriod) <= 0)
                .Select(x => new PersonalOvertime
                {
                    wstype = PHRPA0025.Where(y => GetScheduleStartDate(y).CompareTo(GetRecordStartDate(x)) <= 0 && GetScheduleEndDate(y).CompareTo(GetRecordStartDate(x)) >= 0)
                        .Select(y => y["WorkScheduleType"].ToString()).FirstOrDefault(),
                    daytype = x["DayType"].ToString(),
                    overtime_data = new PHRPA0016
                    {
                        StartDate = x["StartDate"].ToString(), EndDate = x["EndDate"].ToString(), EmployeeID = x["EmployeeID"].ToString(),
                        OvertimeType = x["OvertimeType"].ToString(), StartTime = x["StartTime"].ToString(), EndTime = x["EndTime"].ToString(),
                        DayType = x["DayType"].ToString(), Duration = x["Duration"].ToString(), DayBeforeFlag = x["DayBeforeFlag"].ToString()
                    }
                }).ToList();
            List<WageType> overtimeWT = GetOvertimeDataWT(stStartPeriod, stEndPeriod, overtimeBracketConf, wageTypesConf, personalOvertime, true).ToList();
            overtimeWT.AddRange(GenerateWTBracketTimeOvertime(stStartPeriod, stEndPeriod, PHRPYCUPROD0001, wageTypesConf, personalOvertime, empAssignment, payBasic));
            overtimeWT.AddRange(GenerateWTDurationOfOvertime(stStartPeriod, stEndPeriod, PHRPYCUPROD0002, wageTypesConf, personalOvertime, empAssignment, payBasic));
            LogWageTypes(stepLog, overtimeWT);
            wtData.AddRange(overtimeWT);

            // Time-management wage types: each special date (PHRPA0039), attendance (PHRPA0019) and absence (PHRPA0018) of
            // the period (attendances and absences by their start date, so that each is paid once) gives the wage types of
            // the rules that match it and the employee's assignment and payroll attributes at the end of the period (special
            // dates PHRPYCU0310, attendances and absences PHRPYCU0311, with the wage type definitions): a special date or an
            // attendance a day, an absence its days, none when its record holds no count (a Number of -1). The wage types of
            // one code make one, whose Number counts them; the valuation prices them.
            stepLog = Step("Time Management");
            EmployeeRunScope run = new EmployeeRunScope { executionScope = new ExecutionScope { execution = this }, stStartPeriod = stStartPeriod, stEndPeriod = stEndPeriod,
                empAssignmentEffPayPeriod = activeAssignment.Last(), payBasicEffPayPeriod = payBasic.LastOrDefault() };
            RuleWithDefinition<Dictionary<string, object>, Dictionary<string, object>> PairRule(Dictionary<string, object> rule, Dictionary<string, object> definition)
                => new RuleWithDefinition<Dictionary<string, object>, Dictionary<string, object>>(rule, definition);
            List<WageType> timeWT = new List<WageType>();
            void AddTimeWageType(WageType item, Func<WageType, bool> sameCode)
            {
                WageType same = timeWT.FirstOrDefault(sameCode);
                if (same == null) timeWT.Add(item);
                else same.Number += item.Number;
            }
            List<Pair<Dictionary<string, object>, WageType>> specialDateWT = new List<Pair<Dictionary<string, object>, WageType>>();
            foreach (Dictionary<string, object> dateSpec in PHRPA0039.Where(x => x["Date"].ToString().CompareTo(stStartPeriod) >= 0 && x["Date"].ToString().CompareTo(stEndPeriod) <= 0))
            {
                SpecialDateScope specialDate = new SpecialDateScope { runScope = run, dateSpec = dateSpec };
                specialDateWT.AddRange(PHRPYCU0310.SelectMany(GetWageTypeDefinitionRows, PairRule).Where(specialDate.IsMatchingSpecialDateRule).Select(specialDate.ToSpecialDateWageType));
            }
            foreach (Dictionary<string, object> attData in PHRPA0019.Where(x => GetRecordStartDate(x).CompareTo(stStartPeriod) >= 0 && GetRecordStartDate(x).CompareTo(stEndPeriod) <= 0))
            {
                AttendanceScope attendance = new AttendanceScope { runScope = run, attData = attData };
                foreach (WageType item in PHRPYCU0311.SelectMany(GetWageTypeDefinitionRows, PairRule).Where(attendance.IsMatchingAttendanceRule).Select(attendance.ToAttendanceWageType).ToList())
                    AddTimeWageType(item, new AttendanceEntryScope { attendance = attendance, item = item }.HasSameCode);
            }
            foreach (Dictionary<string, object> absenceData in PHRPA0018.Where(x => GetRecordStartDate(x).CompareTo(stStartPeriod) >= 0 && GetRecordStartDate(x).CompareTo(stEndPeriod) <= 0))
            {
                AbsenceScope absence = new AbsenceScope { runScope = run, absenceData = absenceData };
                foreach (WageType item in PHRPYCU0311.SelectMany(GetWageTypeDefinitionRows, PairRule).Where(absence.IsMatchingAbsenceRule).Select(absence.ToAbsenceWageType).Where(x => x.Number != -1.0M).ToList())
                    AddTimeWageType(item, new AbsenceEntryScope { absence = absence, item = item }.HasSameCode);
            }
            foreach (Pair<Dictionary<string, object>, WageType> special in specialDateWT)
                AddTimeWageType(special.y, new SpecialDateEntryScope { runScope = run, item = special.y }.HasSameCode);
            LogWageTypes(stepLog, timeWT);
            wtData.AddRange(timeWT);

            // Constant (I1) and pay-scale (I2) valuation of the wage types in wtList.
            stepLog = Step("Valuation");
            wtList = new List<WageType>(wtData);
            BacaTarifWageTypeI1(stStartPeriod, stEndPeriod, ref wtData, ref stepLog);
            RestoreConfiguration(wtData);
            wtList = new List<WageType>(wtData);
            BacaTarifWageTypeI2(stStartPeriod, stEndPeriod, payBasic, ref wtData, ref stepLog);
            RestoreConfiguration(wtData);

            // A hire or leave within the period pays the wage types flagged Prorate1 for the days of the active
            // assignment only: working days over the base days of the period.
            if (thereHiring || thereTermination)
            {
                stepLog = Step("Prorate");
                foreach (WageType wt in wtData.Where(x => x.Configuration.Prorate1 == "Y"))
                {
                    int workingDay = thereHiring
                        ? GetWorkingDayHiring(personalWorkShedule, workSheduleProrate, startActiveAssignment, endActiveAssignment, wt.Configuration.ProrateType)
                        : GetWorkingDayResign(workSheduleProrate, startActiveAssignment, endActiveAssignment, stStartPeriod, wt.Configuration.ProrateType);
                    int baseProrate = thereHiring
                        ? GetBaseProrateHiring(personalWorkShedule, workShedule, workShedule, wt.Configuration.ProrateType, wt.Configuration.ProrateMethod, stStartPeriod, stEndPeriod)
                        : GetBaseProrateResign(personalWorkShedule, workShedule, wt.Configuration.ProrateType, wt.Configuration.ProrateMethod, stStartPeriod, stEndPeriod);
                    wt.Rate = wt.Rate * workingDay / baseProrate;
                    wt.Amount = SolreraRound(wt.Number * wt.Rate, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                    stepLog.children.Add(CreateLog(LogFromWageType(wt) + " ==> " + workingDay + " / " + baseProrate, "icon-report_link"));
                }
            }

            // Generated wage types: a wage type whose configuration names a generated one (WageTypeGenerated) brings it,
            // one unit at the percentage WTGeneratedPercentage of its amount.
            stepLog = Step("Generated");
            List<WageType> generatedWT = new List<WageType>();
            foreach (PHRPYCU0300 generating in wageTypesConf.Where(HasGeneratedWageType).Select(ToGeneratedConfiguration).ToList())
                foreach (Duo<WageType, Dictionary<string, object>> source in wtData.Where(x => x.Code == generating.WageTypeDefinition)
                    .SelectMany(x => wageTypesConf.Where(y => y["WageTypeDefinition"].ToString() == generating.WageTypeGenerated), (x, y) => new Duo<WageType, Dictionary<string, object>>(x, y)))
                {
                    WageType generated = run.ToGeneratedWageType(source);
                    generated.Rate = source.x.Amount * generating.WTGeneratedPercentage / 100;
                    generated.Amount = SolreraRound(generated.Number * generated.Rate, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                    generatedWT.Add(generated);
                }
            LogWageTypes(stepLog, generatedWT);
            wtData.AddRange(generatedWT);

            // The cumulations, the indirect valuation (I3) on them, which replaces the I3 wage types it prices, and
            // the cumulations as wage types.
            stepLog = Step("Cumulation");
            List<WageType> cumulationWT = GetCumulationWT(wtData, stStartPeriod, stEndPeriod);
            LogWageTypes(stepLog, cumulationWT);
            List<WageType> indirectWT = wtData.Where(x => x.Configuration.Valuation == "I3").ToList();
            BacaTarifWageTypeI3(cumulationWT, ref wtData, ref stepLog);
            List<WageType> pricedWT = indirectWT.Where(x => wtData.Where(new WageTypeCodeScope { _wtCode = x.Code }.MatchesCode).Any(y => !indirectWT.Contains(y))).ToList();
            wtData.RemoveAll(pricedWT.Contains);
            wtData.AddRange(cumulationWT);

            // Benefits (BPJS) and pension fund on their base wage types, which the benefit steps find under
            // WageType_ and WageTypeCode. A benefit wage type is named by its configuration.
            stepLog = Step("Benefit");
            foreach (WageType wt in wtData)
            {
                wt.WageType_ = wt.Code;
                wt.WageTypeCode = wt.Code;
            }
            List<WageType> benefitWT = new List<WageType>();
            GetBenefitDataWT(PayrollDataUser, stStartPeriod, stEndPeriod, thereHiring, thereTermination, startActiveAssignment, endActiveAssignment, empAssignment,
                personalWorkShedule, workSheduleProrate, workShedule, workShedule, workShedule, ref wtData, ref stepLog, ref benefitWT);
            GetBenefitDanaPera(PayrollDataUser.EmpID, stStartPeriod, stEndPeriod, PayrollDataUser.PeriodType, hiringDate, thereHiring, thereTermination, startActiveAssignment, endActiveAssignment,
                empAssignment, personalWorkShedule, workSheduleProrate, workShedule, workShedule, workShedule, ref wtData, ref stepLog, ref benefitWT);
            foreach (WageType wt in benefitWT)
            {
                wt.Code = wt.Code ?? (wt.Configuration != null ? wt.Configuration.WageTypeDefinition : wt.WageTypeCode);
                wt.Description = wt.Description ?? (wt.Configuration != null ? wt.Configuration.WTDefinitionDesc : wt.Shortname);
                wt.Curr = wt.Curr ?? wt.CurrencyCode ?? defaultCurrPayroll;
            }
            LogWageTypes(stepLog, benefitWT);
            wtData.AddRange(benefitWT);

            // Severance (pesangon): the wage types flagged IsPesangon are taxed apart from PPh21, their taxable total by the
            // severance brackets (PHRPYCU0301_01) as PPh21Calculation walks the PPh21 brackets. The tax is the TAXPESANGON wage
            // type, which the take-home pay deducts; a net severance gets it back as the TAXALLOWANCEPESANGON wage type.
            List<WageType> severanceWT = wtData.Where(IsSeveranceIncome).ToList();
            if (severanceWT.Count > 0)
            {
                stepLog = Step("Pesangon");
                decimal severanceTax = BracketTax(taxBracketPesangonConf, severanceWT.Sum(GetRoundedSeveranceAmount) - severanceWT.Where(IsNonTaxablePesangonIncome).Sum(GetRoundedSeveranceAmount));
                List<WageType> severanceTaxWT = wageTypesConf.Where(IsPesangonTax).Select(ToSeveranceTaxWageType).ToList();
                if (severanceWT.Any(IsNetType))
                    severanceTaxWT.AddRange(wageTypesConf.Where(IsPesangonTaxAllowance).Select(ToSeveranceTaxAllowanceWageType));
                foreach (WageType wt in severanceTaxWT)
                {
                    wt.Rate = severanceTax;
                    wt.Amount = ComputeSeveranceTaxAmount(wt);
                }
                LogWageTypes(stepLog, severanceTaxWT);
                wtData.AddRange(severanceTaxWT);
            }

            // PPh21 up to take-home pay. The tax sums a wage type by the tax group of its configuration row.
            stepLog = Step("Hitung Pajak");
            foreach (WageType wt in wtData)
            {
                Dictionary<string, object> taxGroup = wageTypesConf.Where(o => o["wage_type"].ToString().Equals(wt.Code)).FirstOrDefault();
                wt.SourceNo = "n/a";
                wt.RecalculatedPeriod = recalculatedPeriod;
                if (taxGroup == null) continue;
                wt.SysGroup = taxGroup["wt_group"].ToString();
                wt.RegIrreg = Convert.ToInt32(taxGroup["IG_regIrreg"].ToString());
                wt.Senin = Convert.ToInt32(taxGroup["IG_senin"].ToString());
                wt.AlasanPajak = Convert.ToInt32(taxGroup["IG_alasanPajak"].ToString());
                wt.TaxCalc = Convert.ToInt32(taxGroup["IG_taxCalc"].ToString());
                wt.Postable = Convert.ToInt32(taxGroup["postable"].ToString());
            }
            // Tax subsidy with gross-up, in the order of GrossupSequence: a taxable net income wage type whose TaxSubsidy
            // names a wage type (the tax it bears) is paid that wage type's amount as the tax computes it with the
            // subsidy in the income, computed again until it no longer changes.
            List<WageType> taxSubsidyWT = new List<WageType>();
            foreach (Pair<WageType, Dictionary<string, object>> subsidy in wtData.SelectMany(GetWageTypesConfParallel, PairWithConfiguration).Where(IsTaxSubsidyMatch).OrderBy(GetGrossupSequence).ToList())
            {
                taxSubsidyWT.Add(subsidy.x);
                decimal borne;
                do
                {
                    borne = subsidy.x.Amount;
                    subsidy.x.Amount = HitungPajak(PayrollDataUser, PayrollDataUser.PeriodRun, period, true, empAssignment, payBasic, wtData, taxSubsidyWT, ref stepLog, false)
                        .Where(x => x.Code == subsidy.y["WageTypeDefinition"].ToString()).Sum(x => x.Amount);
                    subsidy.x.Rate = subsidy.x.Amount;
                } while (subsidy.x.Amount != borne);
            }
            wtData = HitungPajak(PayrollDataUser, PayrollDataUser.PeriodRun, period, false, empAssignment, payBasic, wtData, taxSubsidyWT, ref stepLog, true);

            PayrollDataUser.Process = "Result";
            foreach (WageType wt in wtData)
            {
                wt.Configuration = wt.Configuration ?? getWTConfiguration(wt.Code) ?? new PHRPYCU0300();
                wt.Description = wt.Description ?? wt.Configuration.WTDefinitionDesc;
                wt.StartDate = wt.StartDate ?? stStartPeriod;
                wt.EndDate = wt.EndDate ?? stEndPeriod;
                wt.Curr = wt.Curr ?? wt.CurrencyCode ?? defaultCurrPayroll;
                wt.Flag = wt.Flag ?? "";
            }
            PayrollDataUser.WTData = wtData;

            if (!simulate)
            {
                // The results of the period, stored as the run in PY stores them: the header, a line per wage type, and
                // its cumulation over the tax year.
                PayrollDataUser.Process = "Save";
                PY py = new PY();
                py.AddPeriodResults(PayrollDataUser, period, stStartPeriod, stEndPeriod, activeAssignment.Last(), payBasic.LastOrDefault(), defaultCurrPayroll, user);
                // PY's save encodes the amounts by its own payroll parameter, which is this run's.
                PY.isEncrypted = isEncrypted;
                SolreraMessage saved = py.SavePayrollData(PayrollDataUser, retroData, user);
                // SavePayrollData leaves the text empty when all four tables are saved.
                if (saved.text != null)
                    throw new Exception(saved.text);
            }
        }

        // The wage type maintenance row (PHRPYMW0601) of a wage type code, or null when the code is not set up there.
        public PHRPYMW0601 SearchPayPeriodConfiguration(string wageTypeCode)
        {
            // The code is sent as a parameter; a null or empty code matches no row, so the caller skips that step.
            List<Dictionary<string, object>> rows = DbContext.GetQueryResult(
                "SELECT WageTypeDefinition, WTDefinitionDesc, CalculationDescription FROM PHRPYMW0601 WHERE WageTypeDefinition = @code",
                new Dictionary<string, object> { { "@code", wageTypeCode } });
            return rows.Select(x => new PHRPYMW0601
            {
                WageTypeDefinition = x["WageTypeDefinition"].ToString(),
                WTDefinitionDesc = x["WTDefinitionDesc"].ToString(),
                CalculationDescription = x["CalculationDescription"].ToString()
            }).FirstOrDefault();
        }

        // The annual PPh21 of an annual taxable income, by the progressive brackets of taxBracketConf (PHRPYCU0301).
        public decimal PPh21Calculation(decimal taxableIncome)
        {
            // The brackets are loaded here when InitPayroll has not loaded them, as GetPayrollParam loads its parameters.
            if (taxBracketConf == null || taxBracketConf.ToList().Count == 0)
                taxBracketConf = PayrollDataAccess.GetData("PHRPYCU0301", new Dictionary<string, object>(), ref Message);
            return BracketTax(taxBracketConf, taxableIncome);
        }

        // The tax of an income by progressive brackets, the PPh21 brackets (PHRPYCU0301) or the severance brackets (PHRPYCU0301_01).
        private decimal BracketTax(IEnumerable<Dictionary<string, object>> brackets, decimal taxableIncome)
        {
            // The same band walk as HitungPajak: "Bracket" is a cumulative upper limit per Sequence 1..n, each band
            // is taxed at its BracketRate percent, and what is left after the last band is taxed at the last rate.
            // A zero or negative income gives no tax.
            decimal tax = 0;
            if (taxableIncome > 0)
            {
                decimal prevBracket = 0;
                int bracketCount = brackets.Count();
                for (int i = 1; i <= bracketCount; i++)
                {
                    var bracket = brackets.Where(o => Convert.ToInt32(o["Sequence"].ToString()) == i).FirstOrDefault();
                    decimal band = (decimal)bracket["Bracket"] - prevBracket;
                    if (taxableIncome <= band || i == bracketCount)
                    {
                        tax = tax + taxableIncome * (decimal)bracket["BracketRate"] / 100;
                        break;
                    }
                    tax = tax + band * (decimal)bracket["BracketRate"] / 100;
                    taxableIncome = taxableIncome - band;
                    prevBracket = (decimal)bracket["Bracket"];
                }
            }
            // Rounded as HitungPajak rounds the annual tax: payroll tax precision, direction "D".
            return SolreraRound(tax, HR_PY_TAX_ROUNDING_DECIMAL, "D");
        }

        // The configuration of a wage type: its wageTypesConf row mapped by ToConfiguration, or null when it has none.
        private PY_Contract.PHRPYCU0300 getWTConfiguration(string wageTypeCode)
        {
            return wageTypesConf.Where(x => x["WageTypeDefinition"].ToString() == wageTypeCode).Select(ToConfiguration).FirstOrDefault();
        }

        #endregion
    }
}

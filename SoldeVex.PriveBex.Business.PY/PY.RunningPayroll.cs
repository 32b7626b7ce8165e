using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Data.Core;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PY
    {
        /// <summary>
        /// Backing fields of _landscape, _userId, _sessionAuthenticated, _forceRetro,
        /// _forceRetroMonth and _forceRetroYear (PY.Init.cs).
        /// </summary>
        private string landscapeValue;
        private string userIdValue;
        private bool sessionAuthenticatedValue;
        private bool forceRetroValue;
        private string forceRetroMonthValue;
        private string forceRetroYearValue;

        /// <summary>
        /// Column names of the wage type configuration rows (PHRPYCU0300, wageTypesConf) that the
        /// header wage types are built from.
        /// </summary>
        private const string WT_ID = "WageTypeDefinition";
        private const string WT_DESC = "WTDefinitionDesc";
        private const string WT_NUM = "ConstantNumber";
        private const string WT_TYPE = "Type";
        private const string WT_REGULAR = "Regular";
        private const string WT_TAXABLE = "Taxable";
        private const string WT_CUMULATIVETAX = "CumulativeTax";
        private const string WT_PERC = "Percentage";
        private const string WT_BASE = "Base";
        private const string WT_WAGEGROUP = "WageGroup";
        private const string WT_ISPESANGON = "IsPesangon";
        private const string WT_PRETAX = "PreTax";

        /// <summary>
        /// Runs the payroll of one employee for payUser.PeriodRun. The steps follow what each needs:
        /// the payroll parameters, the period and the employee's assignment, the history of the tax
        /// year, the recurring pay, overtime, the constant and pay-scale valuations, the proration of a
        /// hire or leave within the period, the cumulations and the indirect valuation on them, the
        /// benefits, and the tax up to take-home pay. The wage types end up in payUser.WTData and each
        /// step and wage type line in log; a real run saves them with SavePayrollData, a simulation
        /// stores none. It throws when the employee cannot be calculated, so that the caller counts a
        /// failure.
        /// Loans are paid before the cumulations and severance is taxed before the tax; a real run
        /// whose retro period lies before the period first calculates the earlier pay months again,
        /// and SavePayrollData stores their differences.
        /// </summary>
        public void RunningPayroll(PY_Contract.PayrollDataUser payUser, UserData user, bool simulate, ref PY_Contract.PayrollLog log)
        {
            // The caller adds its error entry to log.children when this throws, so the tree is set first.
            log.text = payUser.EmpID + " - " + payUser.EmpName;
            log.emp_id = payUser.EmpID;
            log.iconCls = "icon-user";
            log.children = new List<PY_Contract.PayrollLog>();
            PY_Contract.PayrollLog stepLog = log;
            Func<string, PY_Contract.PayrollLog> step = text =>
            {
                payUser.Process = text;
                PY_Contract.PayrollLog node = CreateLog(text, "icon-folder");
                node.leaf = false;
                stepLog.children.Add(node);
                return node;
            };
            Action<PY_Contract.PayrollLog, IEnumerable<PY_Contract.WageType>> logWageTypes = (node, wageTypes) =>
            {
                foreach (PY_Contract.WageType wt in wageTypes)
                    node.children.Add(CreateLog(LogFromWageType(wt), "icon-report_link"));
            };

            string period = payUser.PeriodRun;
            payUser.Process = "Set Param";
            SetParamsValue(period, period);

            // The pay period of the calendar and the employee's assignment and basic pay in it.
            PY_Contract.PayrollLog periodLog = step("Period");
            var calendar = PHRPYTRPAYPERIOD.Where(x => x["Year"].ToString() + x["Month"].ToString() == period).ToList();
            if (calendar.Count == 0)
                throw new Exception("No payroll calendar for period " + period);
            string stStartPeriod = calendar.Min(x => x["StartDate"].ToString());
            string stEndPeriod = calendar.Max(x => x["EndDate"].ToString());
            string tglPayroll = stStartPeriod.Substring(0, 6) + pyDate;

            EmployeePeriodFilter periodFilter = new EmployeePeriodFilter { payroll = this, emp_id = payUser.EmpID, startPeriod = stStartPeriod, endPeriod = stEndPeriod };
            List<Dictionary<string, object>> empAssignment = PHRPA0002.Where(periodFilter.IsEmployeeInPeriod).OrderBy(x => x["StartDate"].ToString()).ToList();
            List<Dictionary<string, object>> payBasic = PHRPA0003.Where(periodFilter.IsEmployeeInPeriod).OrderBy(x => x["StartDate"].ToString()).ToList();
            // Hired or leaving within the period: the assignments in a payroll status (PCMEPEMPSTAT, as PY.Run.cs pairs
            // them) start after the period start or end before its end.
            List<ValidityPeriod<string, string>> activeAssignment = empAssignment.SelectMany(SelectEmployeeStatuses, PairAssignmentWithEmpStat)
                .Where(x => x.assignment["EmployeeStatus"].ToString() == x.status["EmployeeStatus"].ToString()).OrderBy(EmpStatStartDateKey).Select(SelectEmpStatPeriod).ToList();
            if (activeAssignment.Count == 0)
                throw new Exception("No assignment in period " + period);
            string startActiveAssignment = activeAssignment.First().StartDate;
            string endActiveAssignment = activeAssignment.Max(x => x.EndDate);
            bool thereHiring = string.Compare(startActiveAssignment, stStartPeriod) > 0;
            bool thereTermination = string.Compare(endActiveAssignment, stEndPeriod) < 0;
            if (!thereHiring) startActiveAssignment = stStartPeriod;
            if (!thereTermination) endActiveAssignment = stEndPeriod;
            string hiringDate = PHRPA0002.Where(x => x["EmployeeID"].ToString() == payUser.EmpID).Min(x => x["StartDate"].ToString());
            periodLog.children.Add(CreateLog(string.Format("Period {0} - {1}, active {2} - {3}", stStartPeriod, stEndPeriod, startActiveAssignment, endActiveAssignment), "icon-report_link"));

            // The employee's work schedule: each calendar day of the work schedule type with the day type of the
            // employee's own day record (PHRPA0125) where there is one, and its public holiday (Date yyyyMMdd, or MMdd
            // when Fixed), which adjusts the day. The work days of the period, of the active assignment, of the year
            // (the base of the year's prorate days) and of the year from the hiring are taken from it.
            string workScheduleType = PHRPA0025.Where(x => x["EmployeeID"].ToString() == payUser.EmpID).Select(x => x["WorkScheduleType"].ToString()).FirstOrDefault();
            WorkDayFilter workDayFilter = new WorkDayFilter { payroll = this, stDate = stStartPeriod, eDate = stEndPeriod };
            List<PY_Contract.PersonalWorkShedule> workShedule = wsCalConf.Where(x => x["WorkScheduleType"].ToString() == workScheduleType)
                .Select(x => new PY_Contract.PersonalWorkShedule
                {
                    WorkSheduleType = workScheduleType,
                    DateSpecified = x["DateSpecified"].ToString(),
                    Date = x["DateSpecified"].ToString(),
                    Adjustment = "",
                    DayType = dayTypeConf.Where(d => d["DayType"].ToString() == (PHRPA0125.Where(r => r["StartDate"].ToString() == x["DateSpecified"].ToString()).Select(r => r["DayType"]).FirstOrDefault() ?? x["DayType"]).ToString())
                        .Select(d => new PY_Contract.PHRTMDAYTYP { DayType = d["DayType"].ToString(), Flag = d["Flag"].ToString() }).FirstOrDefault() ?? new PY_Contract.PHRTMDAYTYP(),
                    PublicHoliday = pubHolidayConf.Where(h => h["Date"].ToString() == (h["Fixed"].ToString() == "1" ? x["DateSpecified"].ToString().Substring(4, 4) : x["DateSpecified"].ToString())
                        && string.Compare(h["StartDate"].ToString(), x["DateSpecified"].ToString()) <= 0 && string.Compare(h["EndDate"].ToString(), x["DateSpecified"].ToString()) >= 0)
                        .Select(h => new PY_Contract.PHRTMPUBHOL { PublicHoliday = h["PublicHoliday"].ToString(), Date = h["Date"].ToString() }).FirstOrDefault()
                }).ToList();
            foreach (PY_Contract.PersonalWorkShedule day in workShedule.Where(HasPublicHoliday))
                day.Adjustment = day.PublicHoliday.PublicHoliday;
            string yearStart = period.Substring(0, 4) + "0101", yearEnd = period.Substring(0, 4) + "1231";
            List<PY_Contract.PersonalWorkShedule> personalWorkShedule = workShedule.Where(workDayFilter.IsWorkDayInRange).ToList();
            List<PY_Contract.PersonalWorkShedule> personalWorkSheduleProrate = workShedule.Where(new ActiveAssignmentWorkDayFilter { payroll = this, stDate = startActiveAssignment, eDate = endActiveAssignment }.IsWorkDayInRange).ToList();
            List<PY_Contract.PersonalWorkShedule> personalWorkSheduleAlongYear = workShedule.Where(new YearWorkDayFilter { payroll = this, stDate = yearStart, eDate = yearEnd }.IsWorkDayInRange).ToList();
            List<PY_Contract.PersonalWorkShedule> personalWorkSheduleAlongYearProrate = workShedule.Where(new YearProrateWorkDayFilter { payroll = this,
                stDate = string.Compare(hiringDate, yearStart) > 0 ? hiringDate : yearStart, eDate = thereTermination ? endActiveAssignment : yearEnd }.IsWorkDayInRange).ToList();

            // The employee's earlier results of the tax year.
            payUser.Process = "History";
            string periodRetro = _forceRetro ? _forceRetroYear + _forceRetroMonth : _payControl["RetroLimitation"].ToString();
            GetHistPayrollEmployee(payUser, periodRetro, period);

            // Retro: a real run whose retro period lies before the period calculates each earlier pay month again (as
            // a simulation of that month) and keeps, per configured wage type, the difference to the month's earlier
            // runs (PHRPYTR0301RET) and the month's cumulation in this run, which the later months cumulate on.
            List<PY_Contract.PHRPYTR0301RET> retroData = new List<PY_Contract.PHRPYTR0301RET>();
            for (string periodPay = periodRetro; !simulate && string.CompareOrdinal(periodPay, period) < 0;
                periodPay = DateConverter.Instance.DatetimeToDateStrDB8(DateConverter.Instance.DateStrDB8ToDatetime(periodPay + "01").AddMonths(1)).Substring(0, 6))
            {
                PY_Contract.PayrollLog retroLog = step("Retro " + periodPay);
                PY_Contract.PayrollDataUser retroUser = new PY_Contract.PayrollDataUser
                {
                    EmpID = payUser.EmpID, EmpName = payUser.EmpName, PeriodRun = periodPay, PeriodType = payUser.PeriodType,
                    payHeaderData = new List<PY_Contract.PHRPYTR0300>(), monthlyPayroll = new List<PY_Contract.PHRPYTR0301>(), cumPayroll = new List<PY_Contract.PHRPYTR0301CUM>()
                };
                RunningPayroll(retroUser, user, true, ref retroLog);
                retroLog.text = "Retro " + periodPay;
                string now = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
                PrevPayMonthScope prevPayMonthScope = new PrevPayMonthScope { prevPayMonth = (int.Parse(periodPay.Substring(4, 2)) - 1).ToString("00") };
                PeriodScope periodScope = new PeriodScope { periodPay = periodPay, periodRun = period };
                foreach (PY_Contract.PHRPYCU0300 item in wageTypesConf.Select(ToWageTypeRow).ToList())
                {
                    ConfigurationEarlierRunFilter earlierFilter = new ConfigurationEarlierRunFilter { prevPayMonthScope = prevPayMonthScope, periodScope = periodScope, item = item };
                    ConfigurationCumulationFilter cumulationFilter = new ConfigurationCumulationFilter { prevPayMonthScope = prevPayMonthScope, periodScope = periodScope, item = item };
                    List<PY_Contract.WageType> recalculated = retroUser.WTData.Where(earlierFilter.MatchesWageType).ToList();
                    List<PY_Contract.PHRPYTR0301> earlier = payUser.monthlyPayroll.Where(earlierFilter.IsEarlierRunInPayMonth).ToList();
                    if (recalculated.Count == 0 && earlier.Count == 0)
                        continue;
                    decimal amount = recalculated.Sum(x => x.Amount);
                    decimal difference = amount - earlier.Sum(x => decimal.Parse(x.Amount, CultureInfo.InvariantCulture));
                    PY_Contract.PHRPYTR0301CUM previous = payUser.cumPayroll.Where(cumulationFilter.IsUpToPreviousMonth).OrderByDescending(PayPeriodMonthKey).ThenByDescending(RunPeriodMonthKey).FirstOrDefault();
                    payUser.cumPayroll.Add(new PY_Contract.PHRPYTR0301CUM
                    {
                        EmployeeID = payUser.EmpID, PayPeriodMonth = periodPay.Substring(4, 2), PayPeriodYear = periodPay.Substring(0, 4), RunPeriodMonth = period.Substring(4, 2),
                        RunPeriodYear = period.Substring(0, 4), WageType = item.WageTypeDefinition, Number = (previous == null ? 0 : previous.Number) + recalculated.Sum(x => x.Number),
                        Amount = ((previous == null ? 0 : decimal.Parse(CumulativeAmount(previous), CultureInfo.InvariantCulture)) + amount).ToString(CultureInfo.InvariantCulture)
                    });
                    if (difference == 0)
                        continue;
                    retroData.Add(new PY_Contract.PHRPYTR0301RET
                    {
                        EmployeeID = payUser.EmpID, PayPeriodMonth = periodPay.Substring(4, 2), PayPeriodYear = periodPay.Substring(0, 4), RunPeriodMonth = period.Substring(4, 2),
                        RunPeriodYear = period.Substring(0, 4), SplitIndicator = "", WageType = item.WageTypeDefinition, Number = 1,
                        Rate = difference.ToString(CultureInfo.InvariantCulture), Amount = difference.ToString(CultureInfo.InvariantCulture), Currency = defaultCurrPayroll, Flag = "",
                        CreateBy = user.UserName, CreateDate = now, ChangeBy = user.UserName, ChangeDate = now
                    });
                    retroLog.children.Add(CreateLog("WT: " + item.WageTypeDefinition + " - " + item.WTDefinitionDesc + " ==> Retro difference " + difference.ToString("###,##0.00"), "icon-report_link"));
                }
            }

            // Recurring pay, in the payroll currency. Type names the infotype a wage type comes from
            // (4: recurring payments), which the constant valuation matches with PHRPYCU0303.Type.
            PY_Contract.PayrollLog regularLog = step("Regular Pay");
            List<PY_Contract.WageType> wtData = GetRegularPayMD(payUser.EmpID, _landscape, stStartPeriod, stEndPeriod, payUser.PeriodType);
            foreach (PY_Contract.WageType wt in wtData)
                wt.Type = "4";
            // The one-off payments of the period (PHRPA0005), valued as the recurring ones: GetRegularPayMD
            // reads them in place of PHRPA0004. Their configuration (Regular "N") makes them irregular income.
            IEnumerable<Dictionary<string, object>> recurringPay = PHRPA0004;
            PHRPA0004 = PHRPA0005;
            wtData.AddRange(GetRegularPayMD(payUser.EmpID, _landscape, stStartPeriod, stEndPeriod, payUser.PeriodType));
            PHRPA0004 = recurringPay;
            GenerateForeignWT(ref wtData, true, convTypeCurrHRPayroll, tglPayroll, defaultCurrPayroll, defaultCurrPayroll);
            logWageTypes(regularLog, wtData);

            // Overtime hours by bracket; their rate comes with the valuation.
            PY_Contract.PayrollLog overtimeLog = step("Overtime");
            List<PY_Contract.PersonalOvertime> personalOvertime = PHRPA0016.Where(periodFilter.IsEmployeeInPeriod).Select(x => new PY_Contract.PersonalOvertime
            {
                wstype = workScheduleType,
                daytype = x["DayType"].ToString(),
                overtime_data = new PY_Contract.PHRPA0016
                {
                    StartDate = x["StartDate"].ToString(),
                    EndDate = x["EndDate"].ToString(),
                    EmployeeID = x["EmployeeID"].ToString(),
                    OvertimeType = x["OvertimeType"].ToString(),
                    StartTime = x["StartTime"].ToString(),
                    EndTime = x["EndTime"].ToString(),
                    DayType = x["DayType"].ToString(),
                    Duration = x["Duration"].ToString(),
                    DayBeforeFlag = x["DayBeforeFlag"].ToString()
                }
            }).ToList();
            List<PY_Contract.WageType> overtimeWT = GetOvertimeDataWT(stStartPeriod, stEndPeriod, overtimeBracketConf, wageTypesConf, personalOvertime, false).ToList();
            logWageTypes(overtimeLog, overtimeWT);
            wtData.AddRange(overtimeWT);

            // Constant (I1) and pay-scale (I2) valuation.
            PY_Contract.PayrollLog valuationLog = step("Valuation");
            BacaTarifWageTypeI1(stStartPeriod, stEndPeriod, ref wtData, ref valuationLog);
            BacaTarifWageTypeI2(stStartPeriod, stEndPeriod, payBasic, ref wtData, ref valuationLog);

            // A hire or leave within the period pays the wage types flagged Prorate1 for the days of
            // the active assignment only, and a wage type line valid for part of the period for its own days.
            Func<PY_Contract.WageType, bool> prorated = x => x.Configuration.Prorate1 == "Y"
                && (thereHiring || thereTermination || string.Compare(x.StartDate, stStartPeriod) > 0 || string.Compare(x.EndDate, stEndPeriod) < 0);
            if (wtData.Any(prorated))
            {
                PY_Contract.PayrollLog prorateLog = step("Prorate");
                foreach (PY_Contract.WageType wt in wtData.Where(prorated))
                {
                    string stDate = string.Compare(wt.StartDate, startActiveAssignment) > 0 ? wt.StartDate : startActiveAssignment;
                    string eDate = string.Compare(wt.EndDate, endActiveAssignment) < 0 ? wt.EndDate : endActiveAssignment;
                    int workingDay = GetWorkingDay(personalWorkShedule, stDate, eDate, wt.Configuration.ProrateType);
                    int baseProrate = GetBaseProrate(personalWorkShedule, wt.Configuration.ProrateType, wt.Configuration.ProrateMethod, stStartPeriod, stEndPeriod);
                    wt.Rate = wt.Rate * workingDay / baseProrate;
                    wt.Amount = SolreraRound(wt.Number * wt.Rate, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                    prorateLog.children.Add(CreateLog(LogFromWageType(wt) + " ==> " + workingDay + " / " + baseProrate, "icon-report_link"));
                }
            }

            // Loans of the active period: per loan type of the headers (PHRPA0032), the payments to the employee
            // (PHRPA0033) and the principal, interest and balance of the repayments due (PHRPA0035), each as its
            // accumulation wage type (Number 1, Rate = Amount = the total).
            EmployeePeriodFilter loanFilter = new EmployeePeriodFilter { payroll = this, emp_id = payUser.EmpID, startPeriod = startActiveAssignment, endPeriod = endActiveAssignment };
            var loanHeaders = PHRPA0032.Where(loanFilter.IsEmployeeInPeriod).Select(ToLoanHeader).ToList();
            if (loanHeaders.Count > 0)
            {
                PY_Contract.PayrollLog loanLog = step("Loan");
                var payments = PHRPA0033.Where(loanFilter.IsEmployeeInPeriod).Select(ToLoanPayment).Join(loanHeaders, x => x.HeaderSequence, y => y.HeaderSequence, JoinPaymentWithHeader)
                    .GroupBy(PaymentLoanTypeKey, SelectPayment).Select(SumPaymentAmount).ToList();
                var repayments = PHRPA0035.Where(loanFilter.IsEmployeeInPeriod).Select(ToLoanRepayment).Join(loanHeaders, x => x.HeaderSequence, y => y.HeaderSequence, JoinRepaymentWithHeader)
                    .GroupBy(RepaymentLoanTypeKey, SelectRepayment).Select(SumRepayment).ToList();
                List<PY_Contract.PHRPYCU0300> configuration = wageTypesConf.Select(ToWageTypeRow).ToList();
                Func<Func<PY_Contract.PHRPYCU0300, bool>, IEnumerable<decimal>, IEnumerable<PY_Contract.WageType>> accumulation = (isAccum, totals) =>
                    configuration.Where(isAccum).SelectMany(c => totals, (c, total) => new PY_Contract.WageType
                    {
                        Code = c.WageTypeDefinition, Description = c.WTDefinitionDesc, Number = 1, Rate = total, Amount = total, StartDate = stStartPeriod, EndDate = stEndPeriod, Configuration = c
                    });
                List<PY_Contract.WageType> loanWT = accumulation(IsLoanPaymentAccum, payments.Select(x => x.Amount))
                    .Concat(accumulation(IsLoanRepaymentPrincipalAccum, repayments.Select(x => x.Principal)))
                    .Concat(accumulation(IsLoanRepaymentInterestAccum, repayments.Select(x => x.Interest)))
                    .Concat(accumulation(IsLoanBalanceAccum, repayments.Select(x => x.Balance))).ToList();
                logWageTypes(loanLog, loanWT);
                wtData.AddRange(loanWT);
            }

            // Cumulations, the indirect valuation (I3) on them, and the cumulations as wage types.
            PY_Contract.PayrollLog cumulationLog = step("Cumulation");
            List<PY_Contract.WageType> cumulationWT = GetCumulationWT(wtData, stStartPeriod, stEndPeriod);
            logWageTypes(cumulationLog, cumulationWT);
            BacaTarifWageTypeI3(cumulationWT, ref wtData, ref cumulationLog);
            wtData.AddRange(cumulationWT);

            // Benefits (BPJS) and pension fund on their base wage types. A benefit wage type takes the
            // configuration of its own code, which the tax reads.
            PY_Contract.PayrollLog benefitLog = step("Benefit");
            List<PY_Contract.WageType> benefitWT = new List<PY_Contract.WageType>();
            GetBenefitDataWT(payUser, stStartPeriod, stEndPeriod, thereHiring, thereTermination, startActiveAssignment, endActiveAssignment, empAssignment,
                personalWorkShedule, personalWorkSheduleProrate, personalWorkSheduleAlongYear, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYear, ref wtData, ref benefitLog, ref benefitWT);
            GetBenefitDanaPera(payUser.EmpID, stStartPeriod, stEndPeriod, payUser.PeriodType, hiringDate, thereHiring, thereTermination, startActiveAssignment, endActiveAssignment, empAssignment,
                personalWorkShedule, personalWorkSheduleProrate, personalWorkSheduleAlongYear, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYear, ref wtData, ref benefitLog, ref benefitWT);
            foreach (PY_Contract.WageType wt in benefitWT)
            {
                WageTypeCodeFilter codeFilter = new WageTypeCodeFilter { item = wt.Code };
                wt.Configuration = wageTypesConf.Where(codeFilter.MatchesConfiguration).Select(ToWageTypeRow).FirstOrDefault() ?? wt.Configuration;
            }
            logWageTypes(benefitLog, benefitWT);
            wtData.AddRange(benefitWT);

            // Generated wage types: a configuration naming a WageTypeGenerated adds that wage type to each line of
            // its own, at WTGeneratedPercentage % of the line's amount (Number 1, Rate = Amount).
            List<PY_Contract.WageType> generatedWT = new List<PY_Contract.WageType>();
            foreach (PY_Contract.PHRPYCU0300 generating in wageTypesConf.Where(HasGeneratedWageType).Select(ToGeneratedWageTypeRow).ToList())
            {
                WageTypeCodeFilter sourceFilter = new WageTypeCodeFilter { item = generating.WageTypeDefinition };
                WageTypeCodeFilter generatedFilter = new WageTypeCodeFilter { item = generating.WageTypeGenerated };
                PY_Contract.PHRPYCU0300 configuration = wageTypesConf.Where(generatedFilter.MatchesConfiguration).Select(ToWageTypeRow).First();
                foreach (PY_Contract.WageType source in wtData.Where(sourceFilter.MatchesWageType))
                {
                    decimal amount = SolreraRound(source.Amount * generating.WTGeneratedPercentage / 100, HR_PY_TAX_ROUNDING_DECIMAL, HR_PY_TAX_ROUNDING_DIRECTION);
                    generatedWT.Add(new PY_Contract.WageType { Code = configuration.WageTypeDefinition, Description = configuration.WTDefinitionDesc, Number = 1, Rate = amount, Amount = amount,
                        StartDate = source.StartDate, EndDate = source.EndDate, Curr = source.Curr, Configuration = configuration });
                }
            }
            if (generatedWT.Count > 0)
                logWageTypes(step("Generated Wage Types"), generatedWT);
            wtData.AddRange(generatedWT);

            // Deductions: a wage type whose configuration names a Deduction source takes DeductionPercentage %
            // of the source's amount as its rate.
            List<PY_Contract.WageType> deductionWT = wtData.Where(x => !string.IsNullOrWhiteSpace(x.Configuration.Deduction)).ToList();
            foreach (PY_Contract.WageType potongan in deductionWT)
            {
                DeductionFilter deductionFilter = new DeductionFilter { potongan = potongan };
                potongan.Rate = wtData.Where(deductionFilter.IsDeductionSource).Sum(x => x.Amount) * decimal.Parse(potongan.Configuration.DeductionPercentage, CultureInfo.InvariantCulture) / 100;
                potongan.Amount = SolreraRound(potongan.Number * potongan.Rate, HR_PY_TAX_ROUNDING_DECIMAL, HR_PY_TAX_ROUNDING_DIRECTION);
            }
            if (deductionWT.Count > 0)
                logWageTypes(step("Deduction"), deductionWT);

            // Tax subsidy: a net taxable income wage type whose TaxSubsidy names a wage type definition carries
            // that wage type of the tax. In GrossupSequence order each is grossed up: the tax up to the month tax
            // (wtUntilMonthTax) is calculated again with the subsidy at the amount it gave, until it stays.
            List<ValuePair<PY_Contract.WageType, Dictionary<string, object>>> subsidies = wtData.SelectMany(SelectWageTypeConfigs, PairWageTypeWithConfig).Where(IsTaxSubsidyMatch).OrderBy(GrossupSequenceKey).ToList();
            List<PY_Contract.WageType> taxSubsidyWT = subsidies.Select(x => x.x).ToList();
            foreach (ValuePair<PY_Contract.WageType, Dictionary<string, object>> subsidy in subsidies)
            {
                WageTypeCodeFilter taxFilter = new WageTypeCodeFilter { item = subsidy.y["WageTypeDefinition"].ToString() };
                PY_Contract.PayrollLog passLog = step("Tax Subsidy " + subsidy.x.Code);
                decimal tax;
                while ((tax = HitungPajak(payUser, period, period, true, empAssignment, payBasic, wtData, taxSubsidyWT, ref passLog, false).Where(taxFilter.MatchesWageType).Select(RegularAmount).FirstOrDefault()) != subsidy.x.Amount)
                {
                    subsidy.x.Number = 1;
                    subsidy.x.Rate = subsidy.x.Amount = tax;
                    passLog.children.Add(CreateLog(LogFromWageType(subsidy.x) + " ==> " + taxFilter.item, "icon-report_link"));
                }
            }

            // Severance (income wage types flagged IsPesangon) is taxed on its own brackets (taxBracketPesangonConf),
            // walked as HitungPajak walks taxBracketConf: each bracket's rate on the part up to its bound, the last one
            // on the rest. The tax is the severance-tax wage type (TAXPESANGON), deducted from the pay.
            decimal pesangon = wtData.Where(x => x.Configuration.WageGroup == "I" && x.Configuration.IsPesangon == "Y").Sum(x => SolreraRound(x.Number * x.Rate, HR_PY_TAX_ROUNDING_DECIMAL, "D"));
            if (pesangon > 0)
            {
                PY_Contract.PayrollLog pesangonLog = step("Pesangon");
                SeveranceTaxScope severance = new SeveranceTaxScope { period = new SeveranceTaxPeriod { stStartPeriod = stStartPeriod, stEndPeriod = stEndPeriod } };
                decimal rest = pesangon, lastBracket = 0;
                int bracketNo = 0, bracketCount = taxBracketPesangonConf.Count();
                foreach (Dictionary<string, object> bracket in taxBracketPesangonConf.OrderBy(x => Convert.ToInt32(x["Sequence"])))
                {
                    decimal band = ++bracketNo == bracketCount ? rest : Math.Min(rest, (decimal)bracket["Bracket"] - lastBracket);
                    severance.taxPesangonAmount += band * (decimal)bracket["BracketRate"] / 100;
                    rest -= band;
                    lastBracket = (decimal)bracket["Bracket"];
                }
                severance.taxPesangonAmount = SolreraRound(severance.taxPesangonAmount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                List<PY_Contract.WageType> severanceWT = wageTypesConf.Where(x => x["WageTypeDefinition"].ToString() == taxPesangonWTCode).Select(severance.ToSeveranceTaxWageType).ToList();
                pesangonLog.children.Add(CreateLog("Total Pesangon : " + pesangon.ToString("###,##0.00"), "icon-report_link"));
                logWageTypes(pesangonLog, severanceWT);
                wtData.AddRange(severanceWT);
            }

            // PPh21 up to take-home pay.
            PY_Contract.PayrollLog taxLog = step("Hitung Pajak");
            payUser.WTData = HitungPajak(payUser, period, period, false, empAssignment, payBasic, wtData, taxSubsidyWT, ref taxLog, true);
            payUser.Process = "Result";

            // The results of the period: the header, a line per wage type and its cumulation over the tax year.
            AddPeriodResults(payUser, period, stStartPeriod, stEndPeriod, empAssignment.Last(), payBasic.LastOrDefault(), defaultCurrPayroll, user);

            if (!simulate)
            {
                payUser.Process = "Save";
                SolreraMessage saved = SavePayrollData(payUser, retroData, user);
                // SavePayrollData leaves the text empty when all four tables are saved.
                if (saved.text != null)
                    throw new Exception(saved.text);
            }
        }

        /// <summary>
        /// Adds the results of the period to payUser for SavePayrollData: the header (from the last
        /// assignment and payroll attributes; none gives empty attributes), a line per wage type of
        /// payUser.WTData and per wage type code its cumulation over the tax year (the latest cumulation up
        /// to the previous pay month plus the period's lines of the code). Both payroll runs, PY's and
        /// PayrollExecution's, store through it.
        /// </summary>
        internal void AddPeriodResults(PY_Contract.PayrollDataUser payUser, string period, string stStartPeriod, string stEndPeriod,
            Dictionary<string, object> assignment, Dictionary<string, object> basic, string currency, UserData user)
        {
            string periodMonth = period.Substring(4, 2);
            string periodYear = period.Substring(0, 4);
            string now = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
            basic = basic ?? new Dictionary<string, object> { { "PayrollType", "" }, { "PayrollClass", "" }, { "PayrollGrade", "" }, { "PayrollArea", "" } };
            payUser.payHeaderData.Add(new PY_Contract.PHRPYTR0300
            {
                EmployeeID = payUser.EmpID, PayPeriodMonth = periodMonth, PayPeriodYear = periodYear, RunPeriodMonth = periodMonth, RunPeriodYear = periodYear,
                SplitIndicator = "", StartDate = stStartPeriod, EndDate = stEndPeriod, DataStatus = "",
                CompanyID = assignment["CompanyID"].ToString(), CostCenter = "", EmployeeArea = assignment["EmployeeArea"].ToString(),
                EmployeeOffice = assignment["EmployeeOffice"].ToString(), EmployeeStatus = assignment["EmployeeStatus"].ToString(),
                EmployeeType = assignment["EmployeeType"].ToString(), EmployeeSubType = assignment["EmployeeSubType"].ToString(),
                PayrollGroup = assignment["PayrollGroup"].ToString(), Organization = "", Position = "", Job = "",
                PayrollType = basic["PayrollType"].ToString(), PayrollClass = basic["PayrollClass"].ToString(),
                PayrollGrade = basic["PayrollGrade"].ToString(), PayrollArea = basic["PayrollArea"].ToString(),
                PayrollCurrency = currency, PayrollCurrencyRate = 1,
                CreateBy = user.UserName, CreateDate = now, ChangeBy = user.UserName, ChangeDate = now
            });
            PrevPayMonthScope prevPayMonthScope = new PrevPayMonthScope { prevPayMonth = (int.Parse(periodMonth) - 1).ToString("00") };
            PeriodScope periodScope = new PeriodScope { periodPay = period, periodRun = period };
            foreach (PY_Contract.WageType wt in payUser.WTData)
            {
                payUser.monthlyPayroll.Add(new PY_Contract.PHRPYTR0301
                {
                    EmployeeID = payUser.EmpID, PayPeriodMonth = periodMonth, PayPeriodYear = periodYear, RunPeriodMonth = periodMonth, RunPeriodYear = periodYear,
                    SplitIndicator = "", WageType = wt.Code, Number = wt.Number, Rate = wt.Rate.ToString(CultureInfo.InvariantCulture),
                    Amount = wt.Amount.ToString(CultureInfo.InvariantCulture), Currency = wt.Curr ?? currency, Flag = wt.Flag ?? "",
                    CreateBy = user.UserName, CreateDate = now, ChangeBy = user.UserName, ChangeDate = now
                });
            }
            // The cumulation is per wage type: the period's lines of one code summed, the earlier cumulation added once.
            foreach (IGrouping<string, PY_Contract.WageType> lines in payUser.WTData.GroupBy(x => x.Code))
            {
                PY_Contract.WageType wt = lines.First();
                PreviousCumulationFilter previousFilter = new PreviousCumulationFilter { prevPayMonthScope = prevPayMonthScope, periodScope = periodScope, item = wt };
                PY_Contract.PHRPYTR0301CUM previous = payUser.cumPayroll.Where(previousFilter.IsUpToPreviousMonth).OrderByDescending(PayPeriodMonthKey).ThenByDescending(RunPeriodMonthKey).FirstOrDefault();
                decimal previousAmount = previous == null ? 0 : decimal.Parse(CumulativeAmount(previous), CultureInfo.InvariantCulture);
                payUser.cumPayroll.Add(new PY_Contract.PHRPYTR0301CUM
                {
                    EmployeeID = payUser.EmpID, PayPeriodMonth = periodMonth, PayPeriodYear = periodYear, RunPeriodMonth = periodMonth, RunPeriodYear = periodYear,
                    SplitIndicator = "", WageType = wt.Code, Number = (previous == null ? 0 : previous.Number) + lines.Sum(x => x.Number),
                    Rate = wt.Rate.ToString(CultureInfo.InvariantCulture), Amount = (previousAmount + lines.Sum(x => x.Amount)).ToString(CultureInfo.InvariantCulture),
                    Currency = wt.Curr ?? currency, Flag = wt.Flag ?? "",
                    CreateBy = user.UserName, CreateDate = now, ChangeBy = user.UserName, ChangeDate = now
                });
            }
        }

        /// <summary>
        /// True when the period startPeriod–endPeriod and the validity rangeStart–rangeEnd overlap,
        /// both ends inclusive. The dates are fixed-width text compared ordinally; a periodType of
        /// "Y" or "M" compares only their year or year-and-month part.
        /// </summary>
        private static bool PeriodRangeFilter(string startPeriod, string endPeriod, string rangeStart, string rangeEnd, string periodType = null)
        {
            int length = periodType == "Y" ? 4 : periodType == "M" ? 6 : int.MaxValue;
            Func<string, string> part = date => date.Length > length ? date.Substring(0, length) : date;
            return string.CompareOrdinal(part(rangeStart), part(endPeriod)) <= 0 && string.CompareOrdinal(part(rangeEnd), part(startPeriod)) >= 0;
        }

        /// <summary>
        /// The pay and run periods (yyyyMM) the cumulation filters of PY.Filters.cs compare with.
        /// </summary>
        private sealed class PeriodScope
        {
            public string periodPay;
            public string periodRun;
        }

        /// <summary>
        /// The previous pay month (MM) the cumulation filters of PY.Filters.cs compare with.
        /// </summary>
        private sealed class PrevPayMonthScope
        {
            public string prevPayMonth;
        }

        /// <summary>
        /// The period SeveranceTaxScope dates the severance-tax wage type with.
        /// </summary>
        private sealed class SeveranceTaxPeriod
        {
            public string stStartPeriod;
            public string stEndPeriod;
        }

        /// <summary>
        /// The captured severance tax amount and the period of the severance-tax wage type.
        /// </summary>
        private sealed partial class SeveranceTaxScope
        {
            public decimal taxPesangonAmount;
            public SeveranceTaxPeriod period;
        }

        /// <summary>
        /// The PY whose wage type codes the tax filters of PY.TaxWageTypes.cs read.
        /// </summary>
        private sealed partial class TaxCalculationScope
        {
            public PY wageTypeCodes;
        }
    }

    /// <summary>
    /// The configuration period that the wage type configuration rows are picked for: the open end
    /// date (yyyyMMdd) a current configuration row carries, compared by day.
    /// </summary>
    public static class PayrollConstants
    {
        public const string CONF_Period = "99991231";
        public const string CONF_PeriodType = "D";
    }

    /// <summary>
    /// Nature-of-employment codes (PCMEPEMPSTAT.NatureOfEmployment) of an assignment, as characters.
    /// </summary>
    public enum EmployeeAssignmentStatus
    {
        Aktif = 'A',
        Cuti = 'C'
    }

    /// <summary>
    /// A pair of values (an anonymous-type carrier).
    /// </summary>
    internal sealed class ValuePair<T1, T2>
    {
        public T1 x { get; private set; }
        public T2 y { get; private set; }

        public ValuePair(T1 x, T2 y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// An assignment row paired with an employee status row (an anonymous-type carrier).
    /// </summary>
    internal sealed class AssignmentStatusPair<T1, T2>
    {
        public T1 assignment { get; private set; }
        public T2 status { get; private set; }

        public AssignmentStatusPair(T1 assignment, T2 status)
        {
            this.assignment = assignment;
            this.status = status;
        }
    }

    /// <summary>
    /// A validity period (an anonymous-type carrier).
    /// </summary>
    internal sealed class ValidityPeriod<T1, T2>
    {
        public T1 StartDate { get; private set; }
        public T2 EndDate { get; private set; }

        public ValidityPeriod(T1 StartDate, T2 EndDate)
        {
            this.StartDate = StartDate;
            this.EndDate = EndDate;
        }
    }

    /// <summary>
    /// A loan header row (an anonymous-type carrier).
    /// </summary>
    internal sealed class LoanHeader<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
    {
        public T1 StartDate { get; private set; }
        public T2 EndDate { get; private set; }
        public T3 EmployeeID { get; private set; }
        public T4 HeaderSequence { get; private set; }
        public T5 RepaymentType { get; private set; }
        public T6 Notes { get; private set; }
        public T7 LoanType { get; private set; }
        public T8 AgreementNumber { get; private set; }
        public T9 ApprovalDate { get; private set; }
        public T10 Currency { get; private set; }
        public T11 Amount { get; private set; }

        public LoanHeader(T1 StartDate, T2 EndDate, T3 EmployeeID, T4 HeaderSequence, T5 RepaymentType, T6 Notes, T7 LoanType, T8 AgreementNumber, T9 ApprovalDate, T10 Currency, T11 Amount)
        {
            this.StartDate = StartDate;
            this.EndDate = EndDate;
            this.EmployeeID = EmployeeID;
            this.HeaderSequence = HeaderSequence;
            this.RepaymentType = RepaymentType;
            this.Notes = Notes;
            this.LoanType = LoanType;
            this.AgreementNumber = AgreementNumber;
            this.ApprovalDate = ApprovalDate;
            this.Currency = Currency;
            this.Amount = Amount;
        }
    }

    /// <summary>
    /// A loan payment row (an anonymous-type carrier).
    /// </summary>
    internal sealed class LoanPayment<T1, T2, T3, T4, T5, T6, T7, T8, T9>
    {
        public T1 StartDate { get; private set; }
        public T2 EndDate { get; private set; }
        public T3 EmployeeID { get; private set; }
        public T4 HeaderSequence { get; private set; }
        public T5 Sequence { get; private set; }
        public T6 PaymentType { get; private set; }
        public T7 Currency { get; private set; }
        public T8 Amount { get; private set; }
        public T9 Notes { get; private set; }

        public LoanPayment(T1 StartDate, T2 EndDate, T3 EmployeeID, T4 HeaderSequence, T5 Sequence, T6 PaymentType, T7 Currency, T8 Amount, T9 Notes)
        {
            this.StartDate = StartDate;
            this.EndDate = EndDate;
            this.EmployeeID = EmployeeID;
            this.HeaderSequence = HeaderSequence;
            this.Sequence = Sequence;
            this.PaymentType = PaymentType;
            this.Currency = Currency;
            this.Amount = Amount;
            this.Notes = Notes;
        }
    }

    /// <summary>
    /// A payment total per loan type (an anonymous-type carrier).
    /// </summary>
    internal sealed class LoanPaymentTotal<T>
    {
        public T Amount { get; private set; }

        public LoanPaymentTotal(T Amount)
        {
            this.Amount = Amount;
        }
    }

    /// <summary>
    /// A loan repayment row (an anonymous-type carrier).
    /// </summary>
    internal sealed class LoanRepayment<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
    {
        public T1 StartDate { get; private set; }
        public T2 EndDate { get; private set; }
        public T3 EmployeeID { get; private set; }
        public T4 HeaderSequence { get; private set; }
        public T5 Sequence { get; private set; }
        public T6 Period { get; private set; }
        public T7 Principal { get; private set; }
        public T8 Interest { get; private set; }
        public T9 Repayment { get; private set; }
        public T10 Balance { get; private set; }

        public LoanRepayment(T1 StartDate, T2 EndDate, T3 EmployeeID, T4 HeaderSequence, T5 Sequence, T6 Period, T7 Principal, T8 Interest, T9 Repayment, T10 Balance)
        {
            this.StartDate = StartDate;
            this.EndDate = EndDate;
            this.EmployeeID = EmployeeID;
            this.HeaderSequence = HeaderSequence;
            this.Sequence = Sequence;
            this.Period = Period;
            this.Principal = Principal;
            this.Interest = Interest;
            this.Repayment = Repayment;
            this.Balance = Balance;
        }
    }

    /// <summary>
    /// Repayment totals per loan type (an anonymous-type carrier).
    /// </summary>
    internal sealed class LoanRepaymentTotal<T1, T2, T3>
    {
        public T1 Principal { get; private set; }
        public T2 Interest { get; private set; }
        public T3 Balance { get; private set; }

        public LoanRepaymentTotal(T1 Principal, T2 Interest, T3 Balance)
        {
            this.Principal = Principal;
            this.Interest = Interest;
            this.Balance = Balance;
        }
    }

    /// <summary>
    /// A joined row pair with the wage type it is matched to (an anonymous-type carrier); RowPair() is its first member.
    /// </summary>
    internal sealed class RowPairWithWageType<T1, T2>
    {
        private readonly T1 x;
        public T2 z { get; private set; }

        public RowPairWithWageType(T1 x, T2 z)
        {
            this.x = x;
            this.z = z;
        }

        public T1 RowPair()
        {
            return x;
        }
    }

    /// <summary>
    /// An overtime rule row with its day type and work schedule type (an anonymous-type carrier).
    /// </summary>
    internal sealed class OvertimeRuleRow<T1, T2, T3, T4, T5, T6, T7, T8, T9>
    {
        public T1 day_type { get; set; }
        public T2 ws_type { get; set; }
    }

    /// <summary>
    /// A cumulation base entry, keyed by its cumulated wage type (an anonymous-type carrier).
    /// </summary>
    internal sealed class CumulationBaseEntry<T1, T2>
    {
        public T1 cum_wt { get; set; }
    }
}

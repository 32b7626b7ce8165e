/*
 * Works out employer and employee percentage contributions for one employee and pay period, and
 * clamps a base amount to a minimum or maximum. The rows of PHRPA0022 that overlap the period pick
 * rules in CHRPYDANAPERA by employee subgroup, and each rule applies only inside its
 * years-of-service band. The base amount comes from a wage type already in wtData, and the result
 * may be prorated for a hiring or a termination inside the period. The social-security amount
 * found in _PYWT is then subtracted, and the result is appended to _PYWT. So wtData must already
 * hold the base wage types, and _PYWT the social-security ones, before GetBenefitDanaPera runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using SoldeVex.PriveBex.Core.Util;
using System.Globalization;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution
    {
        /// <summary>
        /// Reads the class-level tables PHRPA0022, CHRPYDANAPERA, wageTypesConf and PCMEPEMPSTAT
        /// and produces no return value. Its only output is new WageType entries appended to _PYWT,
        /// one per matching rule for each target (employer and employee) that is configured. The
        /// schedule lists are handed on unchanged to the proration helpers, and the hiring and
        /// termination flags choose which proration branch runs.
        /// </summary>
        private void GetBenefitDanaPera(string emp_id, string startPeriod, string endPeriod, string period_type, string HiringDate, bool thereHiring, bool thereTermination, string startActiveAssignment, string endActiveAssignment,
            List<Dictionary<string, object>> empAssignment, List<PersonalWorkShedule> personalWorkShedule, List<PersonalWorkShedule> personalWorkSheduleProrate,
            List<PersonalWorkShedule> personalWorkSheduleAlongYear, List<PersonalWorkShedule> personalWorkSheduleAlongYearProrate, List<PersonalWorkShedule> personalWorkSheduleAlongYearProrate_base, ref List<WageType> wtData, ref PayrollLog log,
            ref List<WageType> _PYWT)
        {
            Dictionary<string, object> QPHRPA0022 = new Dictionary<string, object>();
            // Date comparisons here are ordinal string comparisons, so the dates must share a
            // sortable fixed-width format such as yyyyMMdd. Only rows overlapping the period are
            // processed. Each matching row can add wage types again.
            var QPHRPA0022_1 = PHRPA0022.AsParallel().Where(a => startPeriod.CompareTo(a["EndDate"]) <= 0 && endPeriod.CompareTo(a["StartDate"]) >= 0);
            // A rule set is evaluated once per overlapping PHRPA0022 row, so two such rows with
            // the same subgroup run the same rules twice.
            foreach (var Items in QPHRPA0022_1)
            {
                // Rules must match the row's EmpSubgroup exactly as strings and overlap the pay
                // period, using the same ordinal string comparison as above.
                var QCHRPYDANAPERA = CHRPYDANAPERA.AsParallel().Where(
                x =>
                    (x["EmpSubgroup"].ToString()
                    == Items["EmpSubgroup"].ToString())
                    && (startPeriod.CompareTo(x["EndDate"]) <= 0
                       && endPeriod.CompareTo(x["StartDate"]) >= 0)
                    );
                // With no rule for this subgroup and period, the row adds nothing.
                if (QCHRPYDANAPERA.Count() == 0) continue;//kalo datanya ga ada lanjut aja
                foreach (var pensionRule in QCHRPYDANAPERA)
                {
                    // default(DateTime) is 0001-01-01, so adding the service span to it and
                    // reading Year gives completed years plus one.
                    DateTime lamaKerja = new DateTime();
                    // Service runs from the hiring date to the end of the period. If the hiring
                    // date is later than the period end, the span is negative, and adding it to
                    // 0001-01-01 throws ArgumentOutOfRangeException.
                    TimeSpan date = DateConverter.Instance.DateStrDB8ToDatetime(endPeriod) -
                        DateConverter.Instance.DateStrDB8ToDatetime(HiringDate);

                    // Example: hired 20200101 with the period ending 20230131 gives 1126 days,
                    // which lands in year 4, so masakerja is 4 even though about three years have
                    // been served.
                    decimal masakerja = (lamaKerja + date).Year;

                    decimal _YearFrom = 0;
                    decimal _YearTo = 0;
                    // A value that does not parse leaves 0. If both bounds are 0, the band can
                    // never match, because masakerja is at least 1.
                    decimal.TryParse(pensionRule["YearFrom"].ToString(), out _YearFrom);
                    decimal.TryParse(pensionRule["YearTo"].ToString(), out _YearTo);
                    // The band is open at YearFrom and closed at YearTo. For example, masakerja 4
                    // matches YearFrom 3 and YearTo 5, but not YearFrom 4 and YearTo 6.
                    if (_YearFrom < masakerja && _YearTo >= masakerja)
                    {
                        // The rule names its base wage type by reference, and wageTypesConf maps
                        // that reference to the wage type code used in wtData.
                        string WTCheck = wageTypesConf
                            .AsParallel()
                            .Where(a => a["WageTypeReference"].ToString() == pensionRule["WageType"].ToString())
                            .Select(a => a["WageTypeDefinition"].ToString()).FirstOrDefault();
                        // A rule whose reference has no definition adds nothing and moves on to
                        // the next rule.
                        if (string.IsNullOrEmpty(WTCheck))
                        {
                            continue;
                        }
                        // The base amount is taken from the wage types computed earlier in this
                        // run. If the base wage type is absent, the rule is skipped.
                        WageType baseWT = wtData.AsParallel().Where(a => a.WageTypeCode == WTCheck).FirstOrDefault();
                        if (baseWT == null)
                        {
                            continue;
                        }
                        // Every contribution of this rule is computed from this single amount.
                        decimal AmountBaseMaster = baseWT.Amount;
                        // These are unboxing casts, so the stored values must be boxed decimals. A
                        // double, an int or DBNull throws InvalidCastException.
                        decimal EmployerPer = (decimal)pensionRule["EmployerPercentage"];
                        decimal EmployeePer = (decimal)pensionRule["EmployeePercentage"];
                        // Example: a base of 10,000,000 and 5 percent give 500,000 for the
                        // employer.
                        decimal AmountBaseEmployer = (EmployerPer * AmountBaseMaster) / 100;
                        decimal AmountBaseEmployee = (EmployeePer * AmountBaseMaster) / 100;
                        // These stay 0 when the social-security wage type is not yet in _PYWT, and
                        // then nothing is subtracted later.
                        decimal EmployerWTBPJS_Amount = 0;
                        decimal EmployeeWTBPJS_Amount = 0;
                        string EmployerWTBPJS = pensionRule["EmployerWTBPJS"].ToString();
                        string EmployeeWTBPJS = pensionRule["EmployeeWTBPJS"].ToString();
                        // The lookups read _PYWT as it stands now, so they include anything
                        // appended by earlier rules in this same call.
                        var EWTBPJS = _PYWT.AsParallel().Where(a => a.WageTypeCode == EmployerWTBPJS).FirstOrDefault();
                        if (EWTBPJS != null) EmployerWTBPJS_Amount = EWTBPJS.Amount;
                        var EEWTBPJS = _PYWT.AsParallel().Where(a => a.WageTypeCode == EmployeeWTBPJS).FirstOrDefault();
                        if (EEWTBPJS != null) EmployeeWTBPJS_Amount = EEWTBPJS.Amount;
                        // The employer target reference is resolved to a wage type code. If it is
                        // empty or has no definition, no employer entry is produced.
                        string _WTTargetR = wageTypesConf.AsParallel().Where
                            (a => a["WageTypeReference"].ToString()
                                == pensionRule["WTTargetR"].ToString()).Select
                                (a => a["WageTypeDefinition"].ToString()).FirstOrDefault();
                        // The employee target is resolved the same way and is handled
                        // independently of the employer target.
                        string _WTTargetE = wageTypesConf.AsParallel().Where
                            (a => a["WageTypeReference"].ToString()
                                == pensionRule["WTTargetE"].ToString()).Select
                                (a => a["WageTypeDefinition"].ToString()).FirstOrDefault();
                        // The employer block runs first. Its entry is added to _PYWT before the
                        // employee target is built, but the employee side uses amounts read before
                        // that.
                        if (!string.IsNullOrEmpty(_WTTargetR))
                        {
                            // The target wage type carries the employer contribution: the rule's
                            // percentage (Number) of the base amount (Rate). When no configuration
                            // row matches, a is null and the next line throws.
                            WageType employerWT = wageTypesConf.AsParallel().Where(w => w["WageTypeCode"].ToString().Equals(_WTTargetR)).Select(x => new WageType
                            {
                                WageTypeCode = x["WageTypeCode"].ToString(),
                                Shortname = (x["Shortname"] != null) ? x["Shortname"].ToString() : x["WageTypeCode"].ToString(),
                                Number = EmployerPer / 100,
                                Rate = AmountBaseMaster,
                                Amount = AmountBaseEmployer,
                                WageTypeCategory = (x["WageTypeCategory"] != null) ? x["WageTypeCategory"].ToString() : "",
                                StartDate = (x["StartDate"] != null) ? x["StartDate"].ToString() : "",
                                EndDate = (x["EndDate"] != null) ? x["EndDate"].ToString() : "",
                                CurrencyCode = (x["CurrencyCode"] != null) ? x["CurrencyCode"].ToString() : HR_PY_CURRENCY,
                                Configuration = getWTConfiguration(x["WageTypeCode"].ToString())
                            }).FirstOrDefault();
                            // Proration applies only when the wage type is configured with
                            // Prorate1 "Y". Otherwise the contribution is used as is, minus the
                            // social-security amount.
                            if (employerWT.Configuration.Prorate1 == "Y")
                            {
                                // When the employee both joins and leaves within the period, the
                                // wage type's validity dates are clipped to the active assignment,
                                // and only that span is counted.
                                if (thereHiring && thereTermination)
                                {
                                    // Ordinal comparison of the date strings keeps the later start
                                    // and the earlier end.
                                    if (employerWT.StartDate.CompareTo(startActiveAssignment) < 0) employerWT.StartDate = startActiveAssignment;
                                    if (employerWT.EndDate.CompareTo(endActiveAssignment) > 0) employerWT.EndDate = endActiveAssignment;
                                    // WD is the worked day count for the clipped span and KP is
                                    // the proration base for the whole period. The Rate is scaled
                                    // by WD/KP.
                                    int WD = GetWorkingDayHiring(personalWorkShedule, personalWorkSheduleProrate, employerWT.StartDate, employerWT.EndDate, employerWT.Configuration.ProrateType);
                                    int KP = GetBaseProrateHiring(personalWorkShedule, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base, employerWT.Configuration.ProrateType, employerWT.Configuration.ProrateMethod, startPeriod, endPeriod);
                                    // Example: a Rate of 10,000,000 with WD 11 and KP 22 becomes
                                    // 5,000,000, and Number 0.05 then gives 250,000. A KP of 0
                                    // makes this decimal division throw DivideByZeroException.
                                    employerWT.Rate = employerWT.Rate * WD / KP;
                                    employerWT.Amount = employerWT.Number * employerWT.Rate;
                                    // This branch rounds to 0 decimals, while the hiring-only and
                                    // leaver branches use HR_PY_TAX_ROUNDING_DECIMAL. All of them
                                    // pass mode "D".
                                    employerWT.Amount = SolreraRound(employerWT.Amount, 0, "D");
                                    // After proration, the entry's dates are reset to the full pay
                                    // period.
                                    employerWT.StartDate = startPeriod;
                                    employerWT.EndDate = endPeriod;
                                }
                                else
                                {
                                    // When the employee is hired but does not leave, the span runs
                                    // from the later of the wage type start and the assignment
                                    // start up to the period end.
                                    if (thereHiring)
                                    {
                                        // The start is clipped to the active assignment, and the
                                        // end is clipped to the period rather than to the
                                        // assignment end.
                                        if (employerWT.StartDate.CompareTo(startActiveAssignment) < 0) employerWT.StartDate = startActiveAssignment;
                                        if (employerWT.EndDate.CompareTo(endPeriod) > 0) employerWT.EndDate = endPeriod;

                                        // Same WD/KP scaling as the combined case, but over the
                                        // span from hiring to the period end.
                                        int WD = GetWorkingDayHiring(personalWorkShedule, personalWorkSheduleProrate, employerWT.StartDate, employerWT.EndDate, employerWT.Configuration.ProrateType);
                                        int KP = GetBaseProrateHiring(personalWorkShedule, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base, employerWT.Configuration.ProrateType, employerWT.Configuration.ProrateMethod, startPeriod, endPeriod);
                                        employerWT.Rate = employerWT.Rate * WD / KP;
                                        employerWT.Amount = employerWT.Number * employerWT.Rate;
                                        employerWT.Amount = SolreraRound(employerWT.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                                        employerWT.StartDate = startPeriod;
                                        employerWT.EndDate = endPeriod;
                                    }
                                    // For a leaver, this uses the first assignment, by start date,
                                    // that overlaps the period and whose employee-status row ends on
                                    // or after the period end. Its dates are clipped to the period
                                    // below to give the worked span. The status EndDate must parse
                                    // in UtilDefine.DateStringFormatYMD, or ParseExact throws.
                                    var resultPeriod = empAssignment.SelectMany(x => PCMEPEMPSTAT, (x, y) => new { x = x, y = y }).Where(p => thereTermination && p.x["EmployeeStatus"].ToString() == p.y["EmployeeStatus"].ToString() && ((startPeriod.CompareTo(p.x["StartDate"].ToString()) <= 0 && endPeriod.CompareTo(p.x["EndDate"].ToString()) >= 0) || startPeriod.CompareTo(p.x["StartDate"].ToString()) >= 0 && DateTime.ParseExact(p.y["EndDate"].ToString(), UtilDefine.DateStringFormatYMD, CultureInfo.InvariantCulture).CompareTo(DateTime.ParseExact(endPeriod, UtilDefine.DateStringFormatYMD, CultureInfo.InvariantCulture)) >= 0)
                                        ).OrderBy(p => p.x["StartDate"].ToString())
                                        .Select(p => new
                                        {
                                            StartDate = p.x["StartDate"].ToString(),
                                            EndDate = p.x["EndDate"].ToString()
                                        }).FirstOrDefault();
                                    // Only a leaver matches, so a Rate the hiring branch has
                                    // scaled is not prorated again.
                                    if (resultPeriod != null)
                                    {
                                        // The entry's dates cover the whole period. The leaver's
                                        // worked span is kept separately in startWorkDate and
                                        // endWorkDate.
                                        employerWT.StartDate = startPeriod;
                                        employerWT.EndDate = endPeriod;
                                        // The assignment dates are clipped to the period, so a
                                        // span reaching past either end counts only the days
                                        // inside the period.
                                        string startWorkDate = resultPeriod.StartDate;
                                        string endWorkDate = resultPeriod.EndDate;
                                        if (startWorkDate.CompareTo(startPeriod) < 0) startWorkDate = startPeriod;
                                        if (endWorkDate.CompareTo(endPeriod) > 0) endWorkDate = endPeriod;
                                        // hk counts the days not worked, and it later removes its
                                        // share of the Rate.
                                        int hk = 0;
                                        // For method "A", the days not worked are the period base
                                        // minus the days worked in the clipped span. For example,
                                        // a base of 22 with 15 worked days gives hk 7.
                                        if (employerWT.Configuration.ProrateMethod == "A")
                                        {
                                            hk = GetBaseProrateResign(personalWorkShedule, personalWorkSheduleAlongYear, employerWT.Configuration.ProrateType, employerWT.Configuration.ProrateMethod, startPeriod, endPeriod)
                                                - GetWorkingDayResign(personalWorkSheduleProrate, startWorkDate, endWorkDate, startPeriod, employerWT.Configuration.ProrateType);
                                        }
                                        else
                                        {
                                            // Any method other than "A" uses a fixed base read
                                            // from payroll parameters for the worked span.
                                            string codeBaseProrateFix = "";
                                            // Type "CD" counts every entry in the prorate
                                            // schedule. Any other type counts only entries whose
                                            // day type is flagged WORK.
                                            if (employerWT.Configuration.ProrateType == "CD")
                                            {
                                                // The parameter key depends on the prorate type, and
                                                // it is looked up for the clipped worked span.
                                                codeBaseProrateFix = GetPayrollParam(startWorkDate, endWorkDate, "BASEPRORATEFIXCD");
                                                hk = personalWorkSheduleProrate.AsParallel().Count();
                                            }
                                            else
                                            {
                                                codeBaseProrateFix = GetPayrollParam(startWorkDate, endWorkDate, "BASEPRORATEFIXWD");
                                                hk = personalWorkSheduleProrate.Where(s => s.DayType.Flag == "WORK").AsParallel().Count();
                                            }

                                            int BaseProrateFix;
                                            if (!int.TryParse(codeBaseProrateFix, out BaseProrateFix)) BaseProrateFix = 30;
                                            // For a fixed base, the days not worked are the base
                                            // minus the days of the prorate schedule (calendar days,
                                            // or WORK days). For example, with base 30 and 22 WORK
                                            // days, hk is 8. The base falls back to 30 when the
                                            // payroll parameter is missing or not an integer.
                                            hk = BaseProrateFix - hk;
                                        }
                                        // KPr is the same period base that method "A" uses. The
                                        // Rate keeps the fraction (KPr - hk)/KPr.
                                        int KPr = GetBaseProrateResign(personalWorkShedule, personalWorkSheduleAlongYear, employerWT.Configuration.ProrateType, employerWT.Configuration.ProrateMethod, startPeriod, endPeriod);
                                        // Example: a Rate of 10,000,000 with hk 7 and KPr 22 loses
                                        // 3,181,818.18…, leaving about 6,818,181.82 before Number
                                        // and rounding are applied. A KPr of 0 throws
                                        // DivideByZeroException.
                                        employerWT.Rate = employerWT.Rate - (employerWT.Rate * hk / KPr);
                                        employerWT.Amount = employerWT.Number * employerWT.Rate;
                                        employerWT.Amount = SolreraRound(employerWT.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                                    }
                                }
                            }
                            // This runs whether or not proration applied. The net contribution is
                            // the prorated or unprorated amount minus the social-security amount,
                            // and Rate and Amount both end up holding it. Example: 500,000 minus
                            // 200,000 leaves 300,000.
                            employerWT.Rate = employerWT.Amount - EmployerWTBPJS_Amount;
                            employerWT.Amount = employerWT.Rate;
                            // The entry is appended and not merged, so repeated rules or rows add
                            // separate entries with the same code.
                            _PYWT.Add(employerWT);

                        }
                        // The employee side repeats the employer logic with EmployeePer and
                        // EmployeeWTBPJS_Amount.
                        if (!string.IsNullOrEmpty(_WTTargetE))
                        {
                            // Number is the employee fraction, for example 2 percent becomes 0.02.
                            // When no configuration row has the target code, the result is null
                            // and the next line throws NullReferenceException.
                            WageType employeeWT = wageTypesConf.AsParallel().Where(a => a["WageTypeCode"].ToString().Equals(_WTTargetE)).Select(x => new WageType
                            {
                                WageTypeCode = x["WageTypeCode"].ToString(),
                                Shortname = (x["Shortname"] != null) ? x["Shortname"].ToString() : x["WageTypeCode"].ToString(),
                                Number = EmployeePer / 100,
                                Rate = AmountBaseMaster,
                                Amount = AmountBaseEmployee,
                                WageTypeCategory = (x["WageTypeCategory"] != null) ? x["WageTypeCategory"].ToString() : "",
                                StartDate = (x["StartDate"] != null) ? x["StartDate"].ToString() : "",
                                EndDate = (x["EndDate"] != null) ? x["EndDate"].ToString() : "",
                                CurrencyCode = (x["CurrencyCode"] != null) ? x["CurrencyCode"].ToString() : HR_PY_CURRENCY,
                                Configuration = getWTConfiguration(x["WageTypeCode"].ToString())
                            }).FirstOrDefault();
                            // As on the employer side, proration applies only when Prorate1 is
                            // "Y". Otherwise the amount from the full base is kept.
                            if (employeeWT.Configuration.Prorate1 == "Y")
                            {
                                // Joiner and leaver in the same period: the dates are clipped to
                                // the active assignment and the Rate is scaled by WD/KP, with
                                // rounding to 0 decimals.
                                if (thereHiring && thereTermination)
                                {
                                    if (employeeWT.StartDate.CompareTo(startActiveAssignment) < 0) employeeWT.StartDate = startActiveAssignment;
                                    if (employeeWT.EndDate.CompareTo(endActiveAssignment) > 0) employeeWT.EndDate = endActiveAssignment;
                                    int WD = GetWorkingDayHiring(personalWorkShedule, personalWorkSheduleProrate, employeeWT.StartDate, employeeWT.EndDate, employeeWT.Configuration.ProrateType);
                                    int KP = GetBaseProrateHiring(personalWorkShedule, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base, employeeWT.Configuration.ProrateType, employeeWT.Configuration.ProrateMethod, startPeriod, endPeriod);
                                    // Example: a Rate of 8,000,000 with WD 10 and KP 20 gives
                                    // 4,000,000, and Number 0.02 then gives 80,000 before
                                    // rounding.
                                    employeeWT.Rate = employeeWT.Rate * WD / KP;
                                    employeeWT.Amount = employeeWT.Number * employeeWT.Rate;
                                    employeeWT.Amount = SolreraRound(employeeWT.Amount, 0, "D");
                                    employeeWT.StartDate = startPeriod;
                                    employeeWT.EndDate = endPeriod;
                                }
                                else
                                {
                                    // In this hiring-only branch, the end date is clipped to
                                    // endActiveAssignment, while the employer side clips it to
                                    // endPeriod.
                                    if (thereHiring)
                                    {
                                        if (employeeWT.StartDate.CompareTo(startActiveAssignment) < 0) employeeWT.StartDate = startActiveAssignment;
                                        if (employeeWT.EndDate.CompareTo(endActiveAssignment) > 0) employeeWT.EndDate = endActiveAssignment;

                                        // WD covers the span from hiring to the clipped end, and
                                        // KP is the full-period base.
                                        int WD = GetWorkingDayHiring(personalWorkShedule, personalWorkSheduleProrate, employeeWT.StartDate, employeeWT.EndDate, employeeWT.Configuration.ProrateType);
                                        int KP = GetBaseProrateHiring(personalWorkShedule, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base, employeeWT.Configuration.ProrateType, employeeWT.Configuration.ProrateMethod, startPeriod, endPeriod);
                                        employeeWT.Rate = employeeWT.Rate * WD / KP;
                                        employeeWT.Amount = employeeWT.Number * employeeWT.Rate;
                                        // Rounded with HR_PY_TAX_ROUNDING_DECIMAL, as in the
                                        // employer hiring-only branch.
                                        employeeWT.Amount = SolreraRound(employeeWT.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                                        employeeWT.StartDate = startPeriod;
                                        employeeWT.EndDate = endPeriod;
                                    }
                                    // For a leaver, this takes the earliest assignment, by start
                                    // date, whose status row matches and whose dates lie inside
                                    // the period, or that ends on or after the period start while
                                    // its status row ends on or after the period end. Here the
                                    // second test checks the assignment EndDate against
                                    // startPeriod, while the employer side checks the assignment
                                    // StartDate. The status EndDate must parse in
                                    // UtilDefine.DateStringFormatYMD, or ParseExact throws.
                                    var resultPeriod = empAssignment.SelectMany(x => PCMEPEMPSTAT, (x, y) => new { x = x, y = y }).Where(a => thereTermination && a.x["EmployeeStatus"].ToString() == a.y["EmployeeStatus"].ToString() && ((startPeriod.CompareTo(a.x["StartDate"].ToString()) <= 0 && endPeriod.CompareTo(a.x["EndDate"].ToString()) >= 0) || startPeriod.CompareTo(a.x["EndDate"].ToString()) <= 0 && DateTime.ParseExact(a.y["EndDate"].ToString(), UtilDefine.DateStringFormatYMD, CultureInfo.InvariantCulture).CompareTo(DateTime.ParseExact(endPeriod, UtilDefine.DateStringFormatYMD, CultureInfo.InvariantCulture)) >= 0)
                                    ).OrderBy(x => x.x["StartDate"].ToString())
                                        .Select(a => new
                                        {
                                            StartDate = a.x["StartDate"].ToString(),
                                            EndDate = a.x["EndDate"].ToString()
                                        }).FirstOrDefault();
                                    // A null result, which is the case whenever thereTermination
                                    // is false, leaves the Rate as the hiring branch set it.
                                    if (resultPeriod != null)
                                    {
                                        employeeWT.StartDate = startPeriod;
                                        employeeWT.EndDate = endPeriod;
                                        // The worked span is the matching assignment clipped to
                                        // the pay period.
                                        string startWorkDate = resultPeriod.StartDate;
                                        string endWorkDate = resultPeriod.EndDate;
                                        if (startWorkDate.CompareTo(startPeriod) < 0) startWorkDate = startPeriod;
                                        if (endWorkDate.CompareTo(endPeriod) > 0) endWorkDate = endPeriod;
                                        int hk = 0;
                                        // Method "A": hk is the period base minus the worked days
                                        // in the clipped span.
                                        if (employeeWT.Configuration.ProrateMethod == "A")
                                        {
                                            hk = GetBaseProrateResign(personalWorkShedule, personalWorkSheduleAlongYear, employeeWT.Configuration.ProrateType, employeeWT.Configuration.ProrateMethod, startPeriod, endPeriod)
                                                - GetWorkingDayResign(personalWorkSheduleProrate, startWorkDate, endWorkDate, startPeriod, employeeWT.Configuration.ProrateType);
                                        }
                                        else
                                        {
                                            // Other methods: hk is the fixed base from the payroll
                                            // parameter (30 when missing or not an integer) minus
                                            // the schedule day count.
                                            string codeBaseProrateFix = "";
                                            if (employeeWT.Configuration.ProrateType == "CD")
                                            {
                                                codeBaseProrateFix = GetPayrollParam(startWorkDate, endWorkDate, "BASEPRORATEFIXCD");
                                                // For "CD", every entry in the prorate schedule
                                                // counts, whatever its day type.
                                                hk = personalWorkSheduleProrate.AsParallel().Count();
                                            }
                                            else
                                            {
                                                codeBaseProrateFix = GetPayrollParam(startWorkDate, endWorkDate, "BASEPRORATEFIXWD");
                                                // Other types count only WORK days. For example, a
                                                // base of 30 with 22 WORK days gives hk 8.
                                                hk = personalWorkSheduleProrate.Where(a => a.DayType.Flag == "WORK").AsParallel().Count();
                                            }

                                            int BaseProrateFix;
                                            if (!int.TryParse(codeBaseProrateFix, out BaseProrateFix)) BaseProrateFix = 30;
                                            hk = BaseProrateFix - hk;
                                        }
                                        // The Rate keeps (KPr - hk)/KPr of itself. For example, hk
                                        // 8 with KPr 30 keeps 22/30 of the Rate.
                                        int KPr = GetBaseProrateResign(personalWorkShedule, personalWorkSheduleAlongYear, employeeWT.Configuration.ProrateType, employeeWT.Configuration.ProrateMethod, startPeriod, endPeriod);
                                        employeeWT.Rate = employeeWT.Rate - (employeeWT.Rate * hk / KPr);
                                        employeeWT.Amount = employeeWT.Number * employeeWT.Rate;
                                        employeeWT.Amount = SolreraRound(employeeWT.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                                    }
                                }
                            }
                            // The employee social-security amount is subtracted last, so a
                            // negative result is possible when it exceeds the contribution. Rate
                            // and Amount then both hold the net.
                            employeeWT.Rate = employeeWT.Amount - EmployeeWTBPJS_Amount;
                            employeeWT.Amount = employeeWT.Rate;
                            // As with the employer entry, each match adds a separate entry to
                            // _PYWT.
                            _PYWT.Add(employeeWT);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Clamps BaseAmount in place, through ref, against a bound. A CType of "MaxValue" caps it
        /// from above, and any other CType raises it to at least the bound.
        /// </summary>
        private void CekAmountMinMax(string CType, string Type, Dictionary<string, object> DataParam, List<Dictionary<string, object>> empAssignment, ref decimal BaseAmount, string endPeriod)
        {
            // A null or empty Type leaves BaseAmount unchanged.
            if (!string.IsNullOrEmpty(Type))
            {
                // An unrecognised Type keeps amount at 0. With "MaxValue" this lowers any positive
                // BaseAmount to 0, and otherwise it only lifts a negative BaseAmount to 0.
                decimal amount = 0;
                switch (Type)
                {
                    // "F" reads a fixed bound from DataParam under the CType key itself, so
                    // DataParam must contain that key or the indexer throws KeyNotFoundException.
                    // A value that does not parse gives 0.
                    case "F":
                        decimal.TryParse(DataParam[CType].ToString(), out amount);
                        break;
                    // "U" takes the bound from GetUMP, using the employee's assignments and the
                    // period end date.
                    case "U":
                        amount = GetUMP(empAssignment, endPeriod);
                        break;

                }
                // Example: a BaseAmount of 12,000,000 with a MaxValue of 9,000,000 becomes
                // 9,000,000, and a bound of 15,000,000 leaves it unchanged.
                if (CType == "MaxValue")
                {
                    if (BaseAmount > amount) BaseAmount = amount;
                }
                else
                {
                    // Example: as a minimum with a bound of 4,500,000, a BaseAmount of 3,000,000
                    // is raised to 4,500,000, and an equal amount is left as it is.
                    if (BaseAmount < amount) BaseAmount = amount;
                }
            }
        }


    }
}

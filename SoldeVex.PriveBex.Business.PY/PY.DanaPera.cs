/*
 * Computes two contribution entries, one for the employer and one for the employee, and appends
 * them to the payroll wage-type list _PYWT. The PHRPA0022 rows that are in effect for the period
 * are matched to CHRPYDANAPERA rules. A rule applies when its year band contains the employee's
 * service year. The amount of an applicable rule starts from a base wage type already in wtData
 * and is scaled by the rule's percentages. It may be prorated for hiring or termination through
 * the schedule helpers, and amounts already booked in _PYWT are netted out. The wtData and _PYWT
 * lists must already hold the base and booked entries when this runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;
using SoldeVex.PriveBex.Core.Util;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PY
    {
        /// <summary>
        /// Reads the shared tables PHRPA0022, CHRPYDANAPERA, wageTypesConf and PCMEPEMPSTAT. Only
        /// _PYWT is changed, and it only grows. All the date arguments are strings compared with
        /// CompareTo, so they follow date order only when every value uses one fixed-width,
        /// year-first format.
        /// </summary>
        private void GetBenefitDanaPera(string emp_id, string startPeriod, string endPeriod, string period_type, string HiringDate, bool thereHiring,
            bool thereTermination, string startActiveAssignment, string endActiveAssignment, List<Dictionary<string, object>> empAssignment,
            List<PersonalWorkShedule> personalWorkShedule, List<PersonalWorkShedule> personalWorkSheduleProrate, List<PersonalWorkShedule> personalWorkSheduleAlongYear,
            List<PersonalWorkShedule> personalWorkSheduleAlongYearProrate, List<PersonalWorkShedule> personalWorkSheduleAlongYearProrate_base,
            ref List<WageType> wtData, ref PayrollLog log, ref List<WageType> _PYWT)
        {
            var target = new Dictionary<string, Object>();

            // A row is kept when its effective range contains startPeriod or contains endPeriod.
            // For a period 20240101–20240131, a row running 20240110–20240120 touches neither end
            // and is not kept.
            var dataPHRPA0022 = PHRPA0022.AsParallel().Where(a => (a["EffectiveStartDate"].ToString().CompareTo(startPeriod) <= 0 &&
            a["EffectiveEndDate"].ToString().CompareTo(startPeriod) >= 0) ||
            (a["EffectiveStartDate"].ToString().CompareTo(endPeriod) <= 0 && a["EffectiveEndDate"].ToString().CompareTo(endPeriod) >= 0));

            foreach (var empDanaPera in dataPHRPA0022)
            {
                // A rule belongs to the row only when all four keys match exactly as strings:
                // effective start, payroll path, grade step and position.
                var dataPCHRPYDANAPERA = CHRPYDANAPERA.AsParallel()
                    .Where(x => x["EffectiveStartDate"].ToString() == empDanaPera["EffectiveStartDate"].ToString() && x["PayrollPath"].ToString() == empDanaPera["PayrollPath"].ToString()
                     && x["GradeStepID"].ToString() == empDanaPera["GradeStepID"].ToString() && x["EmployeePositionID"].ToString() == empDanaPera["EmployeePositionID"].ToString());

                // With no matching rule the loop moves on to the next PHRPA0022 row. The query is
                // enumerated again by the foreach below.
                if (dataPCHRPYDANAPERA.Count() == 0) continue;

                foreach (var danaPeraRule in dataPCHRPYDANAPERA)
                {
                    DateTime tmpDate = new DateTime();
                    // The service span runs from HiringDate to the period end. If HiringDate is
                    // later than endPeriod the span is negative, and adding it to the minimum
                    // DateTime below throws ArgumentOutOfRangeException.
                    TimeSpan serviceYear = DateConverter.Instance.DateStrDB8ToDatetime(endPeriod).Subtract(DateConverter.Instance.DateStrDB8ToDatetime(HiringDate));
                    // new DateTime() is 0001-01-01, so the result is the count of whole years plus
                    // one. A span of 0 to 364 days gives 1, and a span of 400 days lands in
                    // 0002-02-05, which gives 2.
                    decimal diffYears = (tmpDate.Add(serviceYear)).Year;
                    decimal yearFrom = 0, yearTo = 0;
                    // When a year value does not parse, TryParse leaves it at 0.
                    decimal.TryParse(danaPeraRule["YearFrom"].ToString(), out yearFrom);
                    decimal.TryParse(danaPeraRule["YearTo"].ToString(), out yearTo);
                    // Each band excludes its lower bound and includes its upper bound. A rule with
                    // YearFrom 0 and YearTo 3 covers service years 1 to 3, and a rule with 3 and 6
                    // covers years 4 to 6.
                    if (yearFrom < diffYears && yearTo >= diffYears)
                    {
                        // The rule's wage type code is turned into its WageTypeDefinition, and
                        // that definition is the income code searched for in wtData.
                        var WTCheck = wageTypesConf.AsParallel().Where(a => a["WageTypeCode"].ToString() == danaPeraRule["WageType"].ToString()).Select(a => a["WageTypeDefinition"].ToString()).FirstOrDefault();
                        // With no configuration row for the code the result is null, and the loop
                        // goes on to the next rule.
                        if (string.IsNullOrEmpty(WTCheck)) continue;
                        // The base amount comes from the first wtData entry with that income code.
                        // Without one, the rule contributes nothing.
                        var dataWT = wtData.AsParallel().Where(x => x.WageTypeIncomeCode == WTCheck).FirstOrDefault();
                        if (dataWT == null) continue;

                        decimal wtAmount = dataWT.Amount;
                        // Both percentage fields must hold boxed decimal values. A boxed int or
                        // double makes these casts throw InvalidCastException.
                        decimal employerPercentage = (decimal)danaPeraRule["EmployerPercentage"];
                        decimal employeePercentage = (decimal)danaPeraRule["EmployeePercentage"];

                        // Worked example: 5 × 10,000,000 / 100 = 500,000 for the employer. With an
                        // employee percentage of 2 the employee base is 200,000.
                        decimal AmountBaseEmployer = employerPercentage * wtAmount / 100;
                        decimal AmountBaseEmployee = employeePercentage * wtAmount / 100;

                        var bookedEmployeeAmount = new decimal(0);
                        var bookedEmployerAmount = new decimal(0);

                        // These two codes only find amounts already booked. The new entries are
                        // written under the target codes resolved below.
                        var EmployerWTBPJS = danaPeraRule["EmployerWTBPJS"].ToString();
                        var EmployeeWTBPJS = danaPeraRule["EmployeeWTBPJS"].ToString();

                        // The booked amount is read once per rule, before this rule adds anything.
                        // Only the first matching entry counts, and the amount is 0 when none
                        // exists.
                        var bookedEmployeeWT = _PYWT.AsParallel().Where(x => x.WageTypeIncomeCode == EmployeeWTBPJS).FirstOrDefault();
                        if (bookedEmployeeWT != null)
                            bookedEmployeeAmount = bookedEmployeeWT.Amount;

                        var bookedEmployerWT = _PYWT.AsParallel().Where(x => x.WageTypeIncomeCode == EmployerWTBPJS).FirstOrDefault();
                        if (bookedEmployerWT != null)
                            bookedEmployerAmount = bookedEmployerWT.Amount;

                        // Each target code is resolved through wageTypesConf. When it has no
                        // definition, that side's entry is skipped. When both are missing, the
                        // rule adds nothing.
                        var WTTargetR = wageTypesConf.AsParallel().Where(a => a["WageTypeCode"].ToString() == danaPeraRule["WageTypeTargetBPJSR"].ToString()).Select(a => a["WageTypeDefinition"].ToString()).FirstOrDefault();
                        var WTTargetE = wageTypesConf.AsParallel().Where(a => a["WageTypeCode"].ToString() == danaPeraRule["WageTypeTargetBPJSE"].ToString()).Select(a => a["WageTypeDefinition"].ToString()).FirstOrDefault();

                        if (!string.IsNullOrEmpty(WTTargetR))
                        {
                            // The base entry is copied with the target income code. Its rate is
                            // scaled by the employer percentage and its amount set to the employer
                            // share. The same filter matched dataWT above, so an entry is found
                            // here.
                            var _wt = wtData.AsParallel().Where(x => x.WageTypeIncomeCode == WTCheck).Select(a => new WageType
                            {
                                WageTypeIncomeCode = WTTargetR,
                                Configuration = a.Configuration,
                                WorkShedule = a.WorkShedule,
                                StartDate = a.StartDate,
                                EndDate = a.EndDate,
                                Number = a.Number,
                                NumberType = a.NumberType,
                                Rate = a.Rate * employerPercentage / 100,
                                _rate = a._rate,
                                Amount = AmountBaseEmployer,
                                Unit = a.Unit
                            }).FirstOrDefault();

                            // Prorating happens only when the base wage type's configuration asks
                            // for it. Otherwise the employer's share of the base amount is used
                            // before netting.
                            if (_wt.Configuration.Prorate1 == "Y")
                            {
                                // This is the combined case: hired and terminated within the same
                                // period.
                                if (thereHiring && thereTermination)
                                {
                                    // The entry's dates are narrowed to the active assignment
                                    // window, so only days inside it are counted as working days.
                                    if (_wt.StartDate.CompareTo(startActiveAssignment) < 0) _wt.StartDate = startActiveAssignment;
                                    if (_wt.EndDate.CompareTo(endActiveAssignment) > 0) _wt.EndDate = endActiveAssignment;

                                    // The proration ratio is the working days in the narrowed
                                    // window over a base computed for the whole period.
                                    var workingDayHiring = GetWorkingDayHiring(personalWorkShedule, personalWorkSheduleProrate, _wt.StartDate, _wt.EndDate, _wt.Configuration.ProrateType);
                                    var baseProratehiring = GetBaseProrateHiring(personalWorkShedule, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base, _wt.Configuration.ProrateType, _wt.Configuration.ProrateMethod, startPeriod, endPeriod);

                                    // Worked example: Rate 500,000 with 15 working days over a
                                    // base of 22 gives 340,909.09. Amount is then Number times
                                    // that rate, which replaces the percentage share set in the
                                    // copy.
                                    _wt.Rate = _wt.Rate * workingDayHiring / baseProratehiring;
                                    _wt.Amount = _wt.Number * _wt.Rate;
                                    // In this combined case the amount is rounded to zero decimals
                                    // with mode "D".
                                    _wt.Amount = SolreraRound(_wt.Amount, 0, "D");

                                    // The rate already reflects the partial period, so the dates
                                    // go back to the full period.
                                    _wt.StartDate = startPeriod;
                                    _wt.EndDate = endPeriod;
                                }
                                else
                                {
                                    // Hiring alone: proration starts at the assignment start.
                                    if (thereHiring)
                                    {
                                        if (_wt.StartDate.CompareTo(startActiveAssignment) < 0) _wt.StartDate = startActiveAssignment;
                                        // On the employer side the end is clamped to endPeriod.
                                        // The employee block clamps it to endActiveAssignment
                                        // instead.
                                        if (_wt.EndDate.CompareTo(endPeriod) > 0) _wt.EndDate = endPeriod;

                                        var workingDayHiring = GetWorkingDayHiring(personalWorkShedule, personalWorkSheduleProrate, _wt.StartDate, _wt.EndDate, _wt.Configuration.ProrateType);
                                        var baseProratehiring = GetBaseProrateHiring(personalWorkShedule, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base, _wt.Configuration.ProrateType, _wt.Configuration.ProrateMethod, startPeriod, endPeriod);

                                        _wt.Rate = _wt.Rate * workingDayHiring / baseProratehiring;
                                        _wt.Amount = _wt.Number * _wt.Rate;
                                        // Here the number of decimals comes from
                                        // HR_PY_TAX_ROUNDING_DECIMAL, not the fixed 0 of the
                                        // combined case.
                                        _wt.Amount = SolreraRound(_wt.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                                        _wt.StartDate = startPeriod;
                                        _wt.EndDate = endPeriod;
                                    }

                                    // Each assignment is paired with every status row. The
                                    // earliest-starting match is taken. An assignment covering the
                                    // period, or starting or ending inside it, counts only with an
                                    // Aktif or Cuti status.
                                    var dataActiveAssignment = empAssignment.SelectMany(x => PCMEPEMPSTAT, (x, y) => new { x, y }).Where(a => ((a.y["NatureOfEmployment"].ToString() == ((char)EmployeeAssignmentStatus.Aktif).ToString() ||
                                a.y["NatureOfEmployment"].ToString() == ((char)EmployeeAssignmentStatus.Cuti).ToString())
                                && a.x["StartDate"].ToString().CompareTo(startPeriod) <= 0 && a.x["EndDate"].ToString().CompareTo(endPeriod) >= 0) ||
                                ((a.y["NatureOfEmployment"].ToString() == ((char)EmployeeAssignmentStatus.Aktif).ToString() ||
                                a.y["NatureOfEmployment"].ToString() == ((char)EmployeeAssignmentStatus.Cuti).ToString()) &&
                                ((a.x["StartDate"].ToString().CompareTo(startPeriod) >= 0 && a.x["StartDate"].ToString().CompareTo(endPeriod) <= 0) ||
                                (a.x["EndDate"].ToString().CompareTo(startPeriod) >= 0 && a.x["EndDate"].ToString().CompareTo(endPeriod) <= 0)))
                                ).OrderBy(a => a.x["StartDate"].ToString()).Select(a => new { StartDate = a.x["StartDate"].ToString(), EndDate = a.x["EndDate"].ToString() }).FirstOrDefault();

                                    // This runs only when the hiring branch above did not
                                    // prorate, so a hired employee's Rate is prorated once.
                                    if (!thereHiring && dataActiveAssignment != null)
                                    {
                                        // thereTermination is not tested here, so this cut applies
                                        // whenever an Aktif or Cuti assignment is found and the
                                        // employee was not hired this period.
                                        _wt.StartDate = startPeriod;
                                        _wt.EndDate = endPeriod;

                                        var startWorkDate = dataActiveAssignment.StartDate.ToString();
                                        var endWorkDate = dataActiveAssignment.EndDate.ToString();

                                        // The assignment is clamped to the period. An assignment
                                        // of 20231201–20240115 in period 20240101–20240131 gives
                                        // the window 20240101–20240115.
                                        if (startWorkDate.CompareTo(startPeriod) < 0) startWorkDate = startPeriod;
                                        if (endWorkDate.CompareTo(endPeriod) > 0) endWorkDate = endPeriod;

                                        var workingDayTerminationCut = 0;
                                        // Method "A" asks GetWorkingDayResign directly for the
                                        // number of days to cut from the window.
                                        if (_wt.Configuration.ProrateMethod == "A")
                                        {
                                            workingDayTerminationCut = GetWorkingDayResign(personalWorkSheduleProrate, startWorkDate, endWorkDate, startPeriod, _wt.Configuration.ProrateType);
                                        }
                                        else
                                        {
                                            // The fixed-base path takes its day count from a
                                            // payroll parameter, with 30 used as a default.
                                            var convDayProrate = "30";
                                            if (_wt.Configuration.ProrateType == "CD")
                                            {
                                                convDayProrate = GetPayrollParam(startWorkDate, endWorkDate, "BASEPRORATEFIXCD");
                                                // For calendar days, the count covers every row of
                                                // personalWorkSheduleProrate where WorkShedule
                                                // equals ShouldAttend.
                                                workingDayTerminationCut = personalWorkSheduleProrate.AsParallel().Where(x => x.WorkShedule == x.ShouldAttend).Count();
                                            }
                                            else
                                            {
                                                convDayProrate = GetPayrollParam(startWorkDate, endWorkDate, "BASEPRORATEFIXWD");
                                                // For any other prorate type, the count covers every
                                                // row with ShouldAttend above zero.
                                                workingDayTerminationCut = personalWorkSheduleProrate.AsParallel().Where(x => x.ShouldAttend > 0).Count();
                                            }

                                            int dayConvProrate = 0;
                                            // A parameter that does not parse as an integer falls
                                            // back to 30.
                                            if (!int.TryParse(convDayProrate, out dayConvProrate)) dayConvProrate = 30;
                                            // The cut is the fixed base minus the counted days,
                                            // for example 30 − 22 = 8. When more days are counted
                                            // than the base holds, the cut is negative.
                                            workingDayTerminationCut = dayConvProrate - workingDayTerminationCut;
                                        }
                                        // The divisor comes from GetBaseProrateResign over the
                                        // whole year's schedule, not from the hiring base.
                                        var baseProratehiring = GetBaseProrateResign(personalWorkShedule, personalWorkSheduleAlongYear, _wt.Configuration.ProrateType, _wt.Configuration.ProrateMethod, startPeriod, endPeriod);
                                        // Worked example: Rate 500,000, cut 8, base 30 gives
                                        // 500,000 − 133,333.33 = 366,666.67. A negative cut raises
                                        // the rate.
                                        _wt.Rate = _wt.Rate - (_wt.Rate * workingDayTerminationCut / baseProratehiring);
                                        // As with hiring, the amount is rebuilt from Number times
                                        // the prorated rate and then rounded.
                                        _wt.Amount = _wt.Number * _wt.Rate;
                                        _wt.Amount = SolreraRound(_wt.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                                    }
                                }

                            }

                            // The amount already booked under the employer code is netted out, so
                            // the added entry carries only the difference. For example, 500,000 −
                            // 300,000 = 200,000. The result can be zero or negative.
                            _wt.Rate = _wt.Amount - bookedEmployerAmount;
                            _wt.Amount = _wt.Rate;

                            // The entry goes in under the target code. Later rules read booked
                            // amounts by the BPJS codes, so they find it only when the two codes
                            // are the same.
                            _PYWT.Add(_wt);

                        }

                        // This mirrors the block above for the employee target and nets against
                        // bookedEmployeeAmount, which was read from the employee code.
                        if (!string.IsNullOrEmpty(WTTargetE))
                        {
                            // This copy uses the employee percentage and the employee share as its
                            // starting rate and amount.
                            var _wt = wtData.AsParallel().Where(x => x.WageTypeIncomeCode == WTCheck).Select(a => new WageType
                            {
                                WageTypeIncomeCode = WTTargetE,
                                Configuration = a.Configuration,
                                WorkShedule = a.WorkShedule,
                                StartDate = a.StartDate,
                                EndDate = a.EndDate,
                                Number = a.Number,
                                NumberType = a.NumberType,
                                Rate = a.Rate * employeePercentage / 100,
                                _rate = a._rate,
                                Amount = AmountBaseEmployee,
                                Unit = a.Unit
                            }).FirstOrDefault();

                            if (_wt.Configuration.Prorate1 == "Y")
                            {
                                // The combined hire-and-termination case works the same way as on
                                // the employer side, with zero-decimal rounding.
                                if (thereHiring && thereTermination)
                                {
                                    if (_wt.StartDate.CompareTo(startActiveAssignment) < 0) _wt.StartDate = startActiveAssignment;
                                    if (_wt.EndDate.CompareTo(endActiveAssignment) > 0) _wt.EndDate = endActiveAssignment;

                                    var workingDayHiring = GetWorkingDayHiring(personalWorkShedule, personalWorkSheduleProrate, _wt.StartDate, _wt.EndDate, _wt.Configuration.ProrateType);
                                    var baseProratehiring = GetBaseProrateHiring(personalWorkShedule, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base, _wt.Configuration.ProrateType, _wt.Configuration.ProrateMethod, startPeriod, endPeriod);

                                    _wt.Rate = _wt.Rate * workingDayHiring / baseProratehiring;
                                    _wt.Amount = _wt.Number * _wt.Rate;
                                    _wt.Amount = SolreraRound(_wt.Amount, 0, "D");
                                    _wt.StartDate = startPeriod;
                                    _wt.EndDate = endPeriod;
                                }
                                else
                                {
                                    if (thereHiring)
                                    {
                                        if (_wt.StartDate.CompareTo(startActiveAssignment) < 0) _wt.StartDate = startActiveAssignment;
                                        // Unlike the employer block, the end date here is clamped
                                        // to endActiveAssignment rather than endPeriod.
                                        if (_wt.EndDate.CompareTo(endActiveAssignment) > 0) _wt.EndDate = endActiveAssignment;

                                        var workingDayHiring = GetWorkingDayHiring(personalWorkShedule, personalWorkSheduleProrate, _wt.StartDate, _wt.EndDate, _wt.Configuration.ProrateType);
                                        var baseProratehiring = GetBaseProrateHiring(personalWorkShedule, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base, _wt.Configuration.ProrateType, _wt.Configuration.ProrateMethod, startPeriod, endPeriod);

                                        _wt.Rate = _wt.Rate * workingDayHiring / baseProratehiring;
                                        _wt.Amount = _wt.Number * _wt.Rate;
                                        _wt.Amount = SolreraRound(_wt.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                                        _wt.StartDate = startPeriod;
                                        _wt.EndDate = endPeriod;
                                    }

                                    // The same assignment and status join is evaluated again here,
                                    // so it gives the same result as on the employer side.
                                    var dataActiveAssignment = empAssignment.SelectMany(x => PCMEPEMPSTAT, (x, y) => new { x, y }).Where(a => ((a.y["NatureOfEmployment"].ToString() == ((char)EmployeeAssignmentStatus.Aktif).ToString() ||
                                a.y["NatureOfEmployment"].ToString() == ((char)EmployeeAssignmentStatus.Cuti).ToString())
                                && a.x["StartDate"].ToString().CompareTo(startPeriod) <= 0 && a.x["EndDate"].ToString().CompareTo(endPeriod) >= 0) ||
                                ((a.y["NatureOfEmployment"].ToString() == ((char)EmployeeAssignmentStatus.Aktif).ToString() ||
                                a.y["NatureOfEmployment"].ToString() == ((char)EmployeeAssignmentStatus.Cuti).ToString()) &&
                                ((a.x["StartDate"].ToString().CompareTo(startPeriod) >= 0 && a.x["StartDate"].ToString().CompareTo(endPeriod) <= 0) ||
                                (a.x["EndDate"].ToString().CompareTo(startPeriod) >= 0 && a.x["EndDate"].ToString().CompareTo(endPeriod) <= 0)))
                                ).OrderBy(a => a.x["StartDate"].ToString()).Select(a => new { StartDate = a.x["StartDate"].ToString(), EndDate = a.x["EndDate"].ToString() }).FirstOrDefault();

                                    // The cut is computed exactly as on the employer side, applied
                                    // to the employee-scaled rate.
                                    if (!thereHiring && dataActiveAssignment != null)
                                    {
                                        _wt.StartDate = startPeriod;
                                        _wt.EndDate = endPeriod;

                                        var startWorkDate = dataActiveAssignment.StartDate.ToString();
                                        var endWorkDate = dataActiveAssignment.EndDate.ToString();

                                        if (startWorkDate.CompareTo(startPeriod) < 0) startWorkDate = startPeriod;
                                        if (endWorkDate.CompareTo(endPeriod) > 0) endWorkDate = endPeriod;

                                        var workingDayTerminationCut = 0;
                                        if (_wt.Configuration.ProrateMethod == "A")
                                        {
                                            workingDayTerminationCut = GetWorkingDayResign(personalWorkSheduleProrate, startWorkDate, endWorkDate, startPeriod, _wt.Configuration.ProrateType);
                                        }
                                        else
                                        {
                                            // The fixed base again comes from BASEPRORATEFIXCD or
                                            // BASEPRORATEFIXWD and falls back to 30.
                                            var convDayProrate = "30";
                                            if (_wt.Configuration.ProrateType == "CD")
                                            {
                                                convDayProrate = GetPayrollParam(startWorkDate, endWorkDate, "BASEPRORATEFIXCD");
                                                workingDayTerminationCut = personalWorkSheduleProrate.AsParallel().Where(x => x.WorkShedule == x.ShouldAttend).Count();
                                            }
                                            else
                                            {
                                                convDayProrate = GetPayrollParam(startWorkDate, endWorkDate, "BASEPRORATEFIXWD");
                                                workingDayTerminationCut = personalWorkSheduleProrate.AsParallel().Where(x => x.ShouldAttend > 0).Count();
                                            }

                                            int dayConvProrate = 0;
                                            if (!int.TryParse(convDayProrate, out dayConvProrate)) dayConvProrate = 30;
                                            workingDayTerminationCut = dayConvProrate - workingDayTerminationCut;
                                        }
                                        var baseProratehiring = GetBaseProrateResign(personalWorkShedule, personalWorkSheduleAlongYear, _wt.Configuration.ProrateType, _wt.Configuration.ProrateMethod, startPeriod, endPeriod);
                                        // With the employee share, a Rate of 200,000 and a cut of
                                        // 8 over a base of 30 gives 200,000 − 53,333.33 =
                                        // 146,666.67.
                                        _wt.Rate = _wt.Rate - (_wt.Rate * workingDayTerminationCut / baseProratehiring);
                                        _wt.Amount = _wt.Number * _wt.Rate;
                                        _wt.Amount = SolreraRound(_wt.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                                    }
                                }
                            }

                            // Only the difference from the amount already booked under the
                            // employee code is added.
                            _wt.Rate = _wt.Amount - bookedEmployeeAmount;
                            _wt.Amount = _wt.Rate;

                            // The employee entry is appended after the employer one, so a matching
                            // rule adds at most two entries to _PYWT.
                            _PYWT.Add(_wt);

                        }
                    }
                }
            }
        }

    }
}

/*
 * Computes the day counts and benefit wage types used when prorating payroll for a period. The
 * working-day methods count the days credited in a hiring or resignation period, and the
 * base-prorate methods count the base those days are set against. Method "CD" measures an
 * inclusive calendar span and "WD" counts schedule entries; base "C" reads a fixed payroll
 * parameter and "A" counts actual days. Schedule counts everywhere skip entries whose DayType flag
 * is "1" and public-holiday entries, and codes matching no branch leave a result of 1. The benefit
 * step walks active plan rows, matches their calculation rows, and appends employer and employee
 * wage types built by GetProrateBenefit to the run's wage type list.
 */
using SoldeVex.PriveBex.Core.Util;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution
    {
        #region A : WORKING DAY
        /// <summary>
        /// Returns the days credited for a hiring period. Under "WD" it counts every qualifying
        /// entry of WS with no date filter, so the count covers whatever range WS already holds.
        /// Any method other than "CD" or "WD" returns 1.
        /// </summary>
        public int GetWorkingDayHiring(List<PersonalWorkShedule> persWS, List<PersonalWorkShedule> WS, string stDate, string eDate, string method)
        {
            int hitung = 1;
            DateTime dateS = DateConverter.Instance.DateStrDB8ToDatetime(stDate);
            DateTime dateE = DateConverter.Instance.DateStrDB8ToDatetime(eDate);

            if (method == "CD")
            {
                // Inclusive of both ends: a start and an end six days apart give 6 + 1 = 7. An end
                // one day before the start gives 0.
                hitung = (dateE.Subtract(dateS).Days) + 1;
            }

            if (method == "WD")
            {
                hitung = WS.AsParallel().Where(x => x.DayType.Flag != "1" && x.WorkSheduleType != PYC000.PersonalWorkScheduleType.Public_Holiday).Count();
            }

            return hitung;
        }
        /// <summary>
        /// Same rules as the hiring count, except that under "WD" it counts persWS entries whose
        /// DateSpecified lies between stDate and eDate inclusive, so persWS may span more than the
        /// period.
        /// </summary>
        public int GetWorkingDayResign(List<PersonalWorkShedule> persWS, string stDate, string eDate, string stPeriodPY, string method)
        {
            int hitung = 1;
            DateTime dateS = DateConverter.Instance.DateStrDB8ToDatetime(stDate);
            DateTime dateE = DateConverter.Instance.DateStrDB8ToDatetime(eDate);

            if (method == "CD")
            {
                hitung = (dateE.Subtract(dateS).Days) + 1;
            }

            if (method == "WD")
            {
                // String comparison stands in for date order here. It holds only while
                // DateSpecified and both bounds use the same fixed-width digit format.
                hitung = persWS.AsParallel()
                            .Where(x => x.DayType.Flag != "1"
                                    && x.WorkSheduleType != PYC000.PersonalWorkScheduleType.Public_Holiday
                                    && x.DateSpecified.CompareTo(stDate) >= 0
                                    && x.DateSpecified.CompareTo(eDate) <= 0).Count();
            }
            return hitung;
        }

        #endregion

        #region B : BASE PRORATE
        /// <summary>
        /// for getting Count of base prorate
        /// </summary>
        public int GetBaseProrate(List<PersonalWorkShedule> persWS, string method, string @base, string stDate, string eDate)
        {
            // Starts at 1, which is returned unchanged when method or base matches none of the
            // codes below.
            int jmlBase = 1;
            DateTime stDT = DateConverter.Instance.DateStrDB8ToDatetime(stDate);
            DateTime enDT = DateConverter.Instance.DateStrDB8ToDatetime(eDate);
            if (method == "CD")
            {
                if (@base == "C")
                {
                    // Fixed calendar-day base comes from the BASEPRORATEFIXCD payroll parameter
                    // for the period. A value of "31" gives 31, while a missing or non-numeric
                    // value falls back to 30.
                    string getFixPrCd = GetPayrollParam(stDate, eDate, "BASEPRORATEFIXCD");
                    int tempFixCD;
                    if (!int.TryParse(getFixPrCd, out tempFixCD))
                        tempFixCD = 30;
                    jmlBase = tempFixCD;
                }
                if (@base == "A")
                {
                    // Actual calendar-day base is the inclusive span of the period, for example 31
                    // for a start and an end 30 days apart.
                    jmlBase = (enDT.Subtract(stDT).Days) + 1;
                }
            }
            if (method == "WD")
            {
                if (@base == "C")
                {
                    // Fixed working-day base comes from BASEPRORATEFIXWD, falling back to 22 when
                    // the value does not parse as an integer.
                    string getFixPrWd = GetPayrollParam(stDate, eDate, "BASEPRORATEFIXWD");
                    int tempFixWD;
                    if (!int.TryParse(getFixPrWd, out tempFixWD))
                        tempFixWD = 22;
                    jmlBase = tempFixWD;
                }
                // The actual working-day base counts the personal schedule working days plus
                // calendar working days before that schedule. The calendar pairs every wsCalConf
                // row with every PHRPA0025 and dayTypeConf row. It keeps a pair where the IWSC
                // values and day types match and the wsCalConf row's IWSCYEAR (empty read as 0)
                // lies within its own D1 to D2 range. Each kept row carries its day type and the
                // first public holiday on the same date, or null. D1 and D2 must be integer text,
                // or Convert.ToInt32 throws.
                if (@base == "A")
                {
                    // Counts all of persWS with no date filter, so the caller's list decides which
                    // days form this part of the base.
                    jmlBase = persWS.AsParallel().Where(x => x.DayType.Flag != "1" && x.WorkSheduleType != PYC000.PersonalWorkScheduleType.Public_Holiday).Count();

                    //result calendar
                    var wsCal = wsCalConf.AsParallel().SelectMany(x => PHRPA0025.AsParallel(), (x, y) => new { x, y }).SelectMany(a => dayTypeConf, (a, z) => new { a, z }).Where(
                        x => x.a.y["IWSC"].ToString() == x.z["IWSC"].ToString() && x.a.x["DayType"].ToString() == x.z["DayType"].ToString() && (Convert.ToInt32(x.a.x["D1"].ToString()) <= (string.IsNullOrEmpty(x.a.x["IWSCYEAR"].ToString()) ? 0 : Convert.ToInt32(x.a.x["IWSCYEAR"].ToString())) &&
                                    Convert.ToInt32(x.a.x["D2"].ToString()) >= (string.IsNullOrEmpty(x.a.x["IWSCYEAR"].ToString()) ? 0 : Convert.ToInt32(x.a.x["IWSCYEAR"].ToString()))))
                                    .Select(x => new PersonalWorkShedule
                                    {
                                        DateSpecified = x.a.x["DateSpecified"].ToString(),
                                        WorkSheduleType = x.a.x["WorkScheduleType"].ToString(),
                                        DayType = new PHRTMDAYTYP
                                        {
                                            StartDate = x.z["StartDate"].ToString(),
                                            EndDate = x.z["EndDate"].ToString(),
                                            DayType = x.z["DayType"].ToString(),
                                            DayTypeDescription = x.z["DayTypeDescription"].ToString(),
                                            Flag = x.z["Flag"].ToString(),
                                            StartTime = x.z["StartTime"].ToString(),
                                            EndTime = x.z["EndTime"].ToString(),
                                            StartBreak = x.z["StartBreak"].ToString(),
                                            EndBreak = x.z["EndBreak"].ToString(),
                                            DailyWorkHour = x.z["DailyWorkHour"].ToString(),
                                            Notes = x.z["Notes"].ToString(),
                                            CreateBy = x.z["CreateBy"].ToString(),
                                            CreateDate = x.z["CreateDate"].ToString(),
                                            ChangeBy = x.z["ChangeBy"].ToString(),
                                            ChangeDate = x.z["ChangeDate"].ToString(),
                                        },
                                        PublicHoliday = pubHolidayConf.Where(p => p["Date"].ToString() == x.a.x["DateSpecified"].ToString()).Select(t => new PHRTMPUBHOL
                                        {
                                            PublicHoliday = t["PublicHoliday"].ToString(),
                                            PublicHolidayDesc = t["PublicHolidayDesc"].ToString(),
                                            Fix = t["Fixed"].ToString(),
                                            Date = t["Date"].ToString(),
                                            ChangeBy = t["ChangeBy"].ToString(),
                                            ChangeDate = t["ChangeDate"].ToString(),
                                            CreateBy = t["CreateBy"].ToString(),
                                            CreateDate = t["CreateDate"].ToString()
                                        }).FirstOrDefault()
                                    }).ToList();

                    // Adds to the base the working calendar days that fall before the first
                    // personal schedule date, so an employee whose schedule starts after the
                    // calendar does still gets a base covering those earlier days. Only days in
                    // the calendar built above count, not the personal schedule.
                    string firstWSC = wsCal.AsParallel().Where(x => x.WorkSheduleType != PYC000.PersonalWorkScheduleType.Public_Holiday).OrderBy(x => x.DateSpecified).Select(x => x.DateSpecified).FirstOrDefault();
                    // OrderBy makes FirstOrDefault return the earliest personal schedule date, or
                    // null when persWS is empty.
                    string stDatepersWS = persWS.AsParallel().OrderBy(x => x.DateSpecified).Select(x => x.DateSpecified).FirstOrDefault();
                    // An empty calendar adds nothing; an empty personal schedule starts after the
                    // whole calendar. Dates are compared as strings, which orders correctly only
                    // while both sides share the same fixed-width year-month-day form.
                    if (firstWSC != null && (stDatepersWS == null || firstWSC.CompareTo(stDatepersWS) <= 0))
                    {
                        int tambahan = 1;
                        // As in the personal schedule count above, days whose DayType flag is "1"
                        // and public holidays do not count.
                        tambahan = wsCal.AsParallel().Where(x => (stDatepersWS == null || x.DateSpecified.CompareTo(stDatepersWS) < 0)
                                 && x.DayType.Flag != "1" && x.WorkSheduleType != PYC000.PersonalWorkScheduleType.Public_Holiday).Count();

                        // Example: 18 personal working days plus 3 qualifying calendar days before
                        // them give a base of 21.
                        jmlBase += tambahan;
                    }
                }

            }

            return jmlBase;
        }
        /// <summary>
        /// Same "C" and "A" rules as GetBaseProrate, except that the actual working-day base counts
        /// the basepro list as given and adds no calendar days before it.
        /// </summary>
        public int GetBaseProrateHiring(List<PersonalWorkShedule> persWS, List<PersonalWorkShedule> WS, List<PersonalWorkShedule> basepro, string method, string @base, string stDate, string eDate)
        {
            int jmlBase = 1;
            DateTime stDT = DateConverter.Instance.DateStrDB8ToDatetime(stDate);
            DateTime enDT = DateConverter.Instance.DateStrDB8ToDatetime(eDate);
            if (method == "CD")
            {
                if (@base == "C")
                {
                    string getFixPrCd = GetPayrollParam(stDate, eDate, "BASEPRORATEFIXCD");
                    int tempFixCD;
                    if (!int.TryParse(getFixPrCd, out tempFixCD))
                        tempFixCD = 30;
                    jmlBase = tempFixCD;
                }
                if (@base == "A")
                {
                    jmlBase = (enDT.Subtract(stDT).Days) + 1;
                }
            }
            if (method == "WD")
            {
                if (@base == "C")
                {
                    string getFixPrWd = GetPayrollParam(stDate, eDate, "BASEPRORATEFIXWD");
                    int tempFixWD;
                    if (!int.TryParse(getFixPrWd, out tempFixWD))
                        tempFixWD = 22;
                    jmlBase = tempFixWD;
                }
                if (@base == "A")
                {
                    jmlBase = basepro.AsParallel().Where(x => x.DayType.Flag != "1" && x.WorkSheduleType != PYC000.PersonalWorkScheduleType.Public_Holiday).Count();
                }

            }

            return jmlBase;
        }
        /// <summary>
        /// Same "C" and "A" rules as GetBaseProrate, except that the actual working-day base counts
        /// WS as given and adds no calendar days before it.
        /// </summary>
        public int GetBaseProrateResign(List<PersonalWorkShedule> persWS, List<PersonalWorkShedule> WS, string method, string @base, string stDate, string eDate)
        {
            int jmlBase = 1;
            DateTime stDT = DateConverter.Instance.DateStrDB8ToDatetime(stDate);
            DateTime enDT = DateConverter.Instance.DateStrDB8ToDatetime(eDate);
            if (method == "CD")
            {
                if (@base == "C")
                {
                    string getFixPrCd = GetPayrollParam(stDate, eDate, "BASEPRORATEFIXCD");
                    int tempFixCD;
                    if (!int.TryParse(getFixPrCd, out tempFixCD))
                        tempFixCD = 30;
                    jmlBase = tempFixCD;
                }
                if (@base == "A")
                {
                    jmlBase = (enDT.Subtract(stDT).Days) + 1;
                }
            }
            if (method == "WD")
            {
                if (@base == "C")
                {
                    string getFixPrWd = GetPayrollParam(stDate, eDate, "BASEPRORATEFIXWD");
                    int tempFixWD;
                    if (!int.TryParse(getFixPrWd, out tempFixWD))
                        tempFixWD = 22;
                    jmlBase = tempFixWD;
                }
                if (@base == "A")
                {
                    jmlBase = WS.AsParallel().Where(x => x.DayType.Flag != "1" && x.WorkSheduleType != PYC000.PersonalWorkScheduleType.Public_Holiday).Count();
                }

            }

            return jmlBase;
        }
        #endregion

        #region D : Benefit

        /// <summary>
        /// For each benefit plan row active in the period, finds its benefit calculation rows and
        /// turns each one into an employer and an employee wage type through GetProrateBenefit.
        /// Both are appended to _PYWT, employer first. The period bounds, hiring and termination
        /// flags, assignment data and schedule lists pass straight through to GetProrateBenefit.
        /// </summary>
        private void GetBenefitDataWT(PayrollDataUser EmpData, string startPeriod, string endPeriod, bool thereHiring, bool thereTermination, string startActiveAssignment, string endActiveAssignment,
            List<Dictionary<string, object>> empAssignment,
            List<PersonalWorkShedule> personalWorkShedule,
            List<PersonalWorkShedule> personalWorkSheduleProrate,
            List<PersonalWorkShedule> personalWorkSheduleAlongYear,
            List<PersonalWorkShedule> personalWorkSheduleAlongYearProrate,
            List<PersonalWorkShedule> personalWorkSheduleAlongYearProrate_base,
            ref List<WageType> wtData, ref PayrollLog log, ref List<WageType> _PYWT)
        {
            // Only plan rows specified on or before the period end and not ended before its start
            // are used. The comparison is numeric on the date strings, which matches calendar
            // order for eight-digit year-month-day values.
            var PHTBPLNSS = PHRPA0022.AsParallel().Where(x => x["DateSpecified"].ToString().String2Int() <= endPeriod.String2Int()
                && x["EndDate"].ToString().String2Int() >= startPeriod.String2Int());

            IEnumerable<Dictionary<string, object>> result;

            foreach (var _planRow in PHTBPLNSS)
            {
                // A calculation row must match the plan row's employee, its date (ADate against
                // DateSpecified), and both the PHSDCODE and PHBCODE codes. A plan row whose
                // PHPCOBRAGENBNF is not "X" matches nothing, and the continue below skips it.
                result = PHRPYBENCAL.AsParallel().Where(x => x["Pernr"].ToString() == _planRow["Pernr"].ToString() && x["ADate"].ToString() == _planRow["DateSpecified"].ToString()
                            && _planRow["PHPCOBRAGENBNF"].ToString() == "X" && x["PHSDCODE"].ToString() == _planRow["PHSDCODE"].ToString()
                            && x["PHBCODE"].ToString() == _planRow["PHBCODE"].ToString());

                if (result.Count() == 0) continue;

                foreach (var _benefitCalc in result)
                {
                    // The benefit code picks its wage type definition from wageTypesConf. A code
                    // without a definition produces no wage types for this calculation row.
                    string _WTCheck = wageTypesConf.AsParallel().Where(x => x["PHBECODE"].ToString() == _benefitCalc["PHBECODE"].ToString()).Select(a => a["WageTypeDefinition"].ToString()).FirstOrDefault();
                    if (string.IsNullOrEmpty(_WTCheck))
                    {
                        continue;
                    }

                    // The base amount comes from the wage type of that definition already present
                    // in wtData, so it must have been computed earlier in the run. If it is
                    // absent, the calculation row is skipped.
                    WageType _getWT = wtData.AsParallel().Where(x => x.WageType_ == _WTCheck).FirstOrDefault();
                    if (_getWT == null) {
                        continue;
                    }

                    decimal _baseAmount = _getWT.Amount;
                    // _erWT and _emWT are read with the same query as _WTCheck, so both equal it;
                    // the employer and employee wage types differ only in the percentage passed
                    // below.
                    string _erWT = wageTypesConf.AsParallel().Where(x => x["PHBECODE"].ToString() == _benefitCalc["PHBECODE"].ToString()).Select(a => a["WageTypeDefinition"].ToString()).FirstOrDefault();
                    string _emWT = wageTypesConf.AsParallel().Where(x => x["PHBECODE"].ToString() == _benefitCalc["PHBECODE"].ToString()).Select(a => a["WageTypeDefinition"].ToString()).FirstOrDefault();
                    decimal _erPer;
                    decimal _emPer;

                    // A missing or non-numeric percentage leaves the share at 0, because TryParse
                    // sets its out value to zero when parsing fails.
                    decimal.TryParse(_benefitCalc["EmployerPercentage"].ToString(), out _erPer);
                    decimal.TryParse(_benefitCalc["EmployeePercentage"].ToString(), out _emPer);

                    WageType _erWageType = new WageType();
                    WageType _emWageType = new WageType();

                    if (!string.IsNullOrEmpty(_erWT))
                    {
                        // Both calls receive the same base amount, calculation row and schedules
                        // and differ only in wage type and percentage. Each matched calculation
                        // row therefore adds two entries to _PYWT.
                        _erWageType = GetProrateBenefit(thereHiring, thereTermination, startPeriod, endPeriod, startActiveAssignment, endActiveAssignment, _erWT, _erPer, _baseAmount,
                            _benefitCalc, empAssignment, personalWorkShedule, personalWorkSheduleProrate, personalWorkSheduleAlongYear,
                            personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base);
                        _PYWT.Add(_erWageType);
                    }

                    //EE wt enr and mod
                    if (!string.IsNullOrEmpty(_emWT))
                    {
                        // The employee share is appended right after the employer entry, so the
                        // two shares of one calculation row sit next to each other in _PYWT.
                        _emWageType = GetProrateBenefit(thereHiring, thereTermination, startPeriod, endPeriod, startActiveAssignment, endActiveAssignment, _emWT, _emPer, _baseAmount,
                            _benefitCalc, empAssignment, personalWorkShedule, personalWorkSheduleProrate, personalWorkSheduleAlongYear,
                            personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base);
                        _PYWT.Add(_emWageType);
                    }
                }
            }
        }

        #endregion
    }
}

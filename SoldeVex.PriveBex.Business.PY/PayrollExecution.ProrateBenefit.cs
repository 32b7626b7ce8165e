/*
 * Computes a benefit wage type for one employee and period, and looks up a regional minimum wage
 * amount. GetProrateBenefit copies a configured wage type, takes the base amount as its rate and
 * the percentage as its number, and, when the configuration asks for proration, scales the base by
 * schedule counts for a hire or a leaver obtained from the class's other methods. The result then
 * passes through the benefit's maximum and minimum checks and its rounding rule. GetUMP reads the
 * class's office and minimum-wage tables, keeping rows whose end date is still valid for the
 * period relative to the current calendar year. Dates are compared as text, so they must share one
 * year-month-day form.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution
    {
        /// <summary>
        /// Returns the regional minimum wage amount for the office of the first assignment row, or
        /// 0 when no office row, no active rate row or no parsable amount is found. The list is
        /// expected to hold at least one row.
        /// </summary>
        private decimal GetUMP(List<Dictionary<string, object>> empAssignment, string endPeriod)
        {
            var dataResult = (decimal)0.0;
            var officeCode = empAssignment.FirstOrDefault()["EmployeeOffice"].ToString();
            // A row is kept when its end date is on or after 1 January of the current year if the
            // period's year is already past, or on or after the period end if the period falls in
            // the current year; a period in a later year matches nothing. For example, with period
            // end 2023-12-31 the bound is 2024-01-01 in 2024 and 2023-12-31 in 2023.
            var empOffice = PCMEPEMPOFF.Where(w =>
                (
                    (w["EndDate"].ToString().CompareTo(DateTime.Now.Year + "-01-01") >= 0 &&
                        DateTime.Now.Year >= Int32.Parse(endPeriod.Substring(0, 4)) + 1) ||
                    (w["EndDate"].ToString().CompareTo(endPeriod) >= 0 &&
                        DateTime.Now.Year == Int32.Parse(endPeriod.Substring(0, 4)))) &&
                    w["EmployeeOffice"].ToString().Equals(officeCode));

            if (empOffice.Count() > 0)
            {
                // Several offices can match; only the first in table order is used.
                var office = empOffice.FirstOrDefault();
                // The office's regional code is what links it to the minimum-wage table below.
                var MWRCode = office["MinimumWageRegional"].ToString();

                // The same validity rule as the office lookup is used, limited to rows with status
                // "01" and this office's regional code; the first such row in table order is taken.
                var dataUmp = PHRPYMWR.AsParallel().AsOrdered()
                    .Where(x =>
                        (
                            (x["EndDate"].ToString().CompareTo(DateTime.Now.Year + "-01-01") >= 0 &&
                                DateTime.Now.Year >= Int32.Parse(endPeriod.Substring(0, 4)) + 1) ||
                            (x["EndDate"].ToString().CompareTo(endPeriod) >= 0 &&
                                DateTime.Now.Year == Int32.Parse(endPeriod.Substring(0, 4)))) &&
                        x["WorkStatus"].ToString().Equals("01") &&
                        x["MinWgReg"].ToString().Equals(MWRCode));

                if (dataUmp.Count() > 0)
                {
                    var umpS = dataUmp.FirstOrDefault();
                    // A failed parse leaves dataResult at 0, which the final return then yields.
                    if (Decimal.TryParse(umpS["MinWageRegionalAmount"].ToString(), out dataResult))
                    {
                        return dataResult;
                    }
                }
            }

            return dataResult;
        }

        /// <summary>
        /// Builds the benefit line for wage type WTTarget from BaseAmount and Percentage, prorates
        /// the base when the configuration's Prorate1 is "Y", then applies the benefit's limits and
        /// rounding. WTTarget is expected to match a row of wageTypesConf, as the result is used
        /// directly.
        /// </summary>
        private PY_Contract.WageType GetProrateBenefit(
            bool thereHiring,
            bool thereTermination,
            string startPeriod,
            string endPeriod,
            string startActiveAssignment,
            string endActiveAssignment,
            string WTTarget,
            decimal Percentage,
            decimal BaseAmount,
            Dictionary<string, object> DataBenefit,
            List<Dictionary<string, object>> empAssignment,
            List<PY_Contract.PersonalWorkShedule> personalWorkShedule,
            List<PY_Contract.PersonalWorkShedule> personalWorkSheduleProrate,
            List<PY_Contract.PersonalWorkShedule> personalWorkSheduleAlongYear,
            List<PY_Contract.PersonalWorkShedule> personalWorkSheduleAlongYearProrate,
            List<PY_Contract.PersonalWorkShedule> personalWorkSheduleAlongYearProrate_base)
        {
            // Rate is the base amount and Number the percentage as a fraction, so Amount = Number x
            // Rate. For example, a base of 5,000,000 at 10 gives 500,000.
            PY_Contract.WageType dataResult = wageTypesConf.AsParallel().Where(x =>
                                              x["WageType"].ToString().Equals(WTTarget)
                                              ).Select(s => new PY_Contract.WageType
                                              {
                                                  WageTypeID = s["WageTypeID"].ToString(),
                                                  WageType_ = s["WageType"].ToString(),
                                                  Unit = s["Unit"].ToString(),
                                                  WorkcenterCode = s["WorkcenterCode"].ToString(),
                                                  Validity = s["validity"].ToString(),
                                                  ParticipantCode = s["participantCode"].ToString(),
                                                  BaseRate = BaseAmount * Percentage / 100,
                                                  BaseType = s["BaseType"].ToString(),
                                                  Rate = BaseAmount,
                                                  Number = Percentage / 100,
                                                  StartDate = startPeriod,
                                                  EndDate = endPeriod,
                                                  Configuration = getWTConfiguration(s["WageTypeDefinition"].ToString()),
                                                  RatePercentage = Percentage,
                                                  AccountingGroup = s["AccountingGroup"].ToString()
                                              }).FirstOrDefault();
            // Without "Y", BaseAmount stays unprorated and goes straight to the limit checks.
            if (dataResult.Configuration.Prorate1 == "Y")
            {
                // The dates are narrowed to the overlap with the active assignment, so the hiring
                // counts below cover only assignment days; they are reset to the full period at
                // the end.
                if (dataResult.StartDate.CompareTo(startActiveAssignment) < 0)
                    dataResult.StartDate = startActiveAssignment;
                if (dataResult.EndDate.CompareTo(endActiveAssignment) > 0)
                    dataResult.EndDate = endActiveAssignment;
                // Both events in one period use the hiring formula: the count from
                // GetWorkingDayHiring over the narrowed range divided by the base from
                // GetBaseProrateHiring for the period. For example, a rate of 5,000,000 with 10 of
                // 20 days gives 2,500,000.
                if (thereHiring && thereTermination)
                {
                    var baseProrateResign = GetWorkingDayHiring(personalWorkShedule,
                        personalWorkSheduleProrate,
                        dataResult.StartDate,
                        dataResult.EndDate,
                        dataResult.Configuration.ProrateType);
                    var baseProrate = GetBaseProrateHiring(personalWorkShedule,
                        personalWorkSheduleAlongYearProrate,
                        personalWorkSheduleAlongYearProrate_base,
                        dataResult.Configuration.ProrateType,
                        dataResult.Configuration.ProrateMethod,
                        startPeriod,
                        endPeriod);
                    // Rate still holds the unprorated base, so the scaling starts from the
                    // original amount; the base must be nonzero, as decimal division by zero
                    // throws.
                    BaseAmount = (dataResult.Rate * baseProrateResign) / baseProrate;
                }
                else
                {
                    // For a leaver whose assignment is found below, the result there is the
                    // prorated amount; a hire keeps this one.
                    if (thereHiring)
                    {
                        // A hire alone gets the same hiring formula, after which the leaver lookup
                        // below finds nothing.
                        var baseProrateAmount = GetWorkingDayHiring(personalWorkShedule,
                        personalWorkSheduleProrate,
                        dataResult.StartDate,
                        dataResult.EndDate,
                        dataResult.Configuration.ProrateType);
                        var baseProrate = GetBaseProrateHiring(personalWorkShedule,
                        personalWorkSheduleAlongYearProrate,
                        personalWorkSheduleAlongYearProrate_base,
                        dataResult.Configuration.ProrateType,
                        dataResult.Configuration.ProrateMethod,
                        startPeriod,
                        endPeriod);
                        BaseAmount = (dataResult.Rate * baseProrateAmount) / baseProrate;
                    }
                    // For a leaver, this takes the earliest assignment in a payroll status whose
                    // start equals the active start or whose end equals the active end. The range
                    // is then clamped to the period.
                    var StartEndDateEmpStat = empAssignment.SelectMany(x => PCMEPEMPSTAT, (x, y) => new { x, y })
                        .Where(a => thereTermination && a.x["EmployeeStatus"].ToString() == a.y["EmployeeStatus"].ToString()
                            && (a.x["StartDate"].ToString().Equals(startActiveAssignment) || a.x["EndDate"].ToString().Equals(endActiveAssignment)))
                        .OrderBy(a => a.x["StartDate"].ToString())
                        .Select(a => new { StartDate = a.x["StartDate"].ToString(), EndDate = a.x["EndDate"].ToString() })
                        .FirstOrDefault();
                    // The thereTermination term in the lookup makes it null for anyone but a
                    // leaver, so this block runs only for a leaver without a hire in the same
                    // period.
                    if (StartEndDateEmpStat != null)
                    {
                        Func<PY_Contract.PersonalWorkShedule, bool> calendarDayFilter = null;
                        Func<PY_Contract.PersonalWorkShedule, bool> workingDayFilter = null;
                        var startWorkDate = StartEndDateEmpStat.StartDate;
                        var endWorkDate = StartEndDateEmpStat.EndDate;
                        if (startWorkDate.CompareTo(startPeriod) < 0)
                            startWorkDate = startPeriod;
                        if (endWorkDate.CompareTo(endPeriod) > 0)
                            endWorkDate = endPeriod;
                        int segmentProrate = 0;
                        // Method "A" counts the days not worked: the actual base less the days
                        // worked. Other methods subtract scheduled days from a fixed normation.
                        if (dataResult.Configuration.ProrateMethod == "A")
                        {
                            // Both calls use the full period; the worked-day call also receives
                            // the clamped work range.
                            segmentProrate = GetBaseProrateResign(personalWorkShedule,
                                personalWorkSheduleAlongYear,
                                dataResult.Configuration.ProrateType,
                                dataResult.Configuration.ProrateMethod,
                                startPeriod,
                                endPeriod) - GetWorkingDayResign(personalWorkSheduleProrate,
                                startWorkDate,
                                endWorkDate,
                                startPeriod,
                                dataResult.Configuration.ProrateType);
                        }
                        else
                        {
                            string nilaiWD = "";
                            if (dataResult.Configuration.ProrateType == "CD")
                            {
                                nilaiWD = GetPayrollParam(startWorkDate, endWorkDate,
                                    "BASEPRORATEFIXCD");
                                // Calendar days count schedule classes "1" and "5", working days
                                // only "1". The count covers every row of
                                // personalWorkSheduleProrate; the clamped dates go only to
                                // GetPayrollParam.
                                var prorateWorkDays = personalWorkSheduleProrate.AsParallel().Where(calendarDayFilter == null ? (calendarDayFilter = px => px.WorkScheduleClass == "1" || px.WorkScheduleClass == "5") : calendarDayFilter);
                                segmentProrate = prorateWorkDays.Count();
                            }
                            else
                            {
                                nilaiWD = GetPayrollParam(startWorkDate, endWorkDate,
                                    "BASEPRORATEFIXWD");
                                var prorateWorkDays = personalWorkSheduleProrate.AsParallel().Where(workingDayFilter == null ? (workingDayFilter = px => px.WorkScheduleClass == "1") : workingDayFilter);
                                segmentProrate = prorateWorkDays.Count();
                            }
                            int iWD;
                            // A missing or non-numeric parameter falls back to a normation of 30
                            // days.
                            if (!int.TryParse(nilaiWD, out iWD))
                                iWD = 30;
                            int WDNormation = iWD;
                            // For example, a normation of 21 with 15 counted days leaves 6 days to
                            // deduct.
                            segmentProrate = WDNormation - segmentProrate;
                        }
                        var baseProrate = GetBaseProrateResign(personalWorkShedule,
                            personalWorkSheduleAlongYear,
                            dataResult.Configuration.ProrateType,
                            dataResult.Configuration.ProrateMethod,
                            startPeriod,
                            endPeriod);
                        // The leaver keeps the rate less the share for the deducted days: with
                        // rate 5,000,000, 6 days and a base of 21, 5,000,000 less about
                        // 1,428,571.43 leaves about 3,571,428.57.
                        BaseAmount = dataResult.Rate - ((dataResult.Rate * segmentProrate) / baseProrate);
                    }
                }
            }
            string typeMax = DataBenefit["MaxType"].ToString();
            string typeMin = DataBenefit["MinType"].ToString();
            // BaseAmount goes by reference, so each check can replace it; the maximum check runs
            // first and the minimum check sees its result.
            CekAmountMinMax("MaxValue", typeMax, DataBenefit, empAssignment, ref BaseAmount, endPeriod);
            CekAmountMinMax("MinValue", typeMin, DataBenefit, empAssignment, ref BaseAmount, endPeriod);
            var rounding = DataBenefit["Rounding"].ToString();
            // Resetting the dates to the full period means the narrowed range served only the
            // proration; BaseRate still holds the unprorated base times the fraction.
            dataResult.StartDate = startPeriod;
            dataResult.EndDate = endPeriod;
            dataResult.Rate = BaseAmount;
            // Amount is the percentage fraction times the prorated and limited rate, e.g. 0.10 x
            // 3,571,428.57 gives about 357,142.86 before rounding.
            dataResult.Amount = dataResult.Number * dataResult.Rate;
            switch (rounding)
            {
                // D rounds down and U rounds up to a whole unit, so 1,250.4 becomes 1,250 or
                // 1,251.
                case "D":
                    dataResult.Amount = Math.Floor(dataResult.Amount);
                    break;

                case "U":
                    dataResult.Amount = Math.Ceiling(dataResult.Amount);
                    break;

                default:
                    // Any other code rounds to the nearest whole number with Math.Round's default
                    // banker's rounding, so 1,250.5 gives 1,250 and 1,251.5 gives 1,252.
                    dataResult.Amount = Math.Round(dataResult.Amount, 0);
                    break;
            }
            return dataResult;
        }
    }
}

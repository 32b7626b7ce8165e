/*
 * Turns a person's daily overtime records into overtime wage types by splitting each day's hours
 * across configured brackets. It also values wage types in three ways: by a flat constant (I1), by
 * a constant picked from the person's pay grade (I2), or by a percentage of a base wage type's
 * amount (I3). The overtime path builds one combined record per start date, measures each part in
 * hundredths of an hour with GetTotalJam, cuts the hours into brackets and sums the hours per
 * wage-type code. The valuation methods copy the caller's list, replace matched entries with
 * priced ones, log each priced entry and refill the caller's list in place. SolreraRound does the
 * rounding for all three, and the class's shared fields supply the configuration, the payroll day
 * and the combined overtime dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;


namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PY
    {
        /// <summary>
        /// Pairs each bracket row with its active wage-type definition of type C, merges the
        /// person's overtime rows into one record per start date, and for each day and each
        /// matching bracket works out how many of the day's hours fall in that bracket. Hour counts
        /// become wage types with Number set and Rate and Amount left at zero for a later valuation
        /// step; bracketCombineInADay decides whether the A and B parts of a day are bracketed
        /// together or separately.
        /// </summary>
        private IEnumerable<PY_Contract.WageType> GetOvertimeDataWT(string stStartPeriod, string stEndPeriod, IEnumerable<Dictionary<string, object>> _overtimeBracketConf, IEnumerable<Dictionary<string, object>> _wageTypesConf, List<PY_Contract.PersonalOvertime> personalOvertime, bool bracketCombineInADay)
        {
            // A cross join filtered on the wage-type code, so a bracket whose wage type has no
            // active type C definition is dropped, and a bracket with several such definitions
            // appears once per definition. The query is deferred and runs again for every day in
            // the loop below. Percentage is unboxed directly as decimal, so that column must hold
            // a decimal value; empty MinAmount and MaxAmount become zero.
            var bracketData =
                from x in _overtimeBracketConf.SelectMany(x => _wageTypesConf, (x, y) => new { x, y })
                where x.x["WageType"].ToString() == x.y["WageTypeDefinition"].ToString() && x.y["IsActive"].ToString() == "Y" && x.y["Type"].ToString() == "C"
                select new
                {

                    // The bracket bounds and interval times stay as text here; min and max are
                    // parsed to decimals in the loop, and IntervalLow and IntervalHigh go on to
                    // GetTotalJam as HHmm strings.
                    WorkScheduleType = x.x["WorkScheduleType"].ToString(),
                    DayType = x.x["DayType"].ToString(),
                    wage_type = x.x["WageType"].ToString(),
                    WTDefinitionDesc = x.y["WTDefinitionDesc"].ToString(),
                    min = x.x["OvertimeMinimum"].ToString(),
                    max = x.x["OvertimeMaximum"].ToString(),
                    IntervalLow = x.x["IntervalLow"].ToString(),
                    IntervalHigh = x.x["IntervalHigh"].ToString(),
                    conf = new PY_Contract.PHRPYCU0300(){
                        StartDate = x.y["StartDate"].ToString(),
                        EndDate = x.y["EndDate"].ToString(),
                        WageTypeDefinition = x.y["WageTypeDefinition"].ToString(),
                        WTDefinitionDesc = x.y["WTDefinitionDesc"].ToString(),
                        CalculationDescription = x.y["CalculationDescription"].ToString(),
                        Sequence = x.y["Sequence"].ToString(),
                        GrossupSequence = x.y["GrossupSequence"].ToString(),
                        WageGroup = x.y["WageGroup"].ToString(),
                        Type = x.y["Type"].ToString(),
                        Regular = x.y["Regular"].ToString(),
                        Taxable = x.y["Taxable"].ToString(),
                        PreTax = x.y["PreTax"].ToString(),
                        Valuation = x.y["Valuation"].ToString(),
                        Overwrite = x.y["Overwrite"].ToString(),
                        IsPesangon = x.y["IsPesangon"].ToString(),
                        Base = x.y["Base"].ToString(),
                        Percentage = (decimal)x.y["Percentage"],
                        MinAmount = Convert.ToDecimal(!String.IsNullOrEmpty(x.y["MinAmount"].ToString()) ? x.y["MinAmount"].ToString() : "0"),
                        MaxAmount = Convert.ToDecimal(!String.IsNullOrEmpty(x.y["MaxAmount"].ToString()) ? x.y["MaxAmount"].ToString() : "0"),
                        AmountRangeMsgType = x.y["AmountRangeMsgType"].ToString(),
                        TaxSubsidy = x.y["TaxSubsidy"].ToString(),
                        Prorate1 = x.y["Prorate1"].ToString(),
                        Prorate2 = x.y["Prorate2"].ToString(),
                        Prorate3 = x.y["Prorate3"].ToString(),
                        ProrateType = x.y["ProrateType"].ToString(),
                        ProrateMethod = x.y["ProrateMethod"].ToString(),
                        DebitAcc = x.y["DebitAcc"].ToString(),
                        CreditAcc = x.y["CreditAcc"].ToString(),
                        BudgetAcc = x.y["BudgetAcc"].ToString(),
                        IncludeToBudget = x.y["IncludeToBudget"].ToString(),
                        IncludeToVacancyBudget = x.y["IncludeToVacancyBudget"].ToString(),
                        SPTNo = x.y["SPTNo"].ToString(),
                        RecapNo = x.y["RecapNo"].ToString(),
                        IsActive = x.y["IsActive"].ToString(),
                        Deduction = x.y["Deduction"].ToString(),
                        DeductionPercentage = x.y["DeductionPercentage"].ToString(),
                        WageTypeGenerated = x.y["WageTypeGenerated"].ToString(),
                        WTGeneratedPercentage = Convert.ToDecimal(x.y["WTGeneratedPercentage"].ToString()),
                        WageTypeForeign = x.y["WageTypeForeign"].ToString(),
                        WTForeignConvType = x.y["WTForeignConvType"].ToString(),
                        Notes = x.y["Notes"].ToString(),
                        CreateBy = x.y["CreateBy"].ToString(),
                        CreateDate = x.y["CreateDate"].ToString(),
                        ChangeBy = x.y["ChangeBy"].ToString(),
                        ChangeDate = x.y["ChangeDate"].ToString(),
                    }
                };

            // One combined record per overtime start date, holding at most one A part and one B
            // part of that day.
            Dictionary<string, PY_Contract.PersonalOvertimeCombine> persOvertimeCombineDict = new Dictionary<string, PY_Contract.PersonalOvertimeCombine>();

            foreach (var item in personalOvertime)
            {
                // The first row seen for a date fixes the end date, work-schedule type and day
                // type for that date; later rows on the same date do not change them.
                if (!persOvertimeCombineDict.ContainsKey(item.overtime_data.StartDate))
                {
                    persOvertimeCombineDict[item.overtime_data.StartDate] = new PY_Contract.PersonalOvertimeCombine();

                    persOvertimeCombineDict[item.overtime_data.StartDate].start_date = item.overtime_data.StartDate;
                    persOvertimeCombineDict[item.overtime_data.StartDate].end_date = item.overtime_data.EndDate;
                    persOvertimeCombineDict[item.overtime_data.StartDate].wstype = item.wstype;
                    persOvertimeCombineDict[item.overtime_data.StartDate].daytype = item.daytype;

                    // The A and B times start empty so that, on a day with only one part, the
                    // blank checks in the bracket loop skip the other part.
                    persOvertimeCombineDict[item.overtime_data.StartDate].time_start_A = string.Empty;
                    persOvertimeCombineDict[item.overtime_data.StartDate].time_end_A = string.Empty;
                    persOvertimeCombineDict[item.overtime_data.StartDate].day_before_flag_A = string.Empty;

                    persOvertimeCombineDict[item.overtime_data.StartDate].time_start_B = string.Empty;
                    persOvertimeCombineDict[item.overtime_data.StartDate].time_end_B = string.Empty;
                    persOvertimeCombineDict[item.overtime_data.StartDate].day_before_flag_B = string.Empty;
                }

                // A second row of the same type on the same date replaces the first one's times
                // rather than adding to them; rows of any other type only create the day's record
                // and leave its times empty.
                if (item.overtime_data.OvertimeType == "A")
                {
                    persOvertimeCombineDict[item.overtime_data.StartDate].day_before_flag_A = item.overtime_data.DayBeforeFlag;
                    persOvertimeCombineDict[item.overtime_data.StartDate].time_start_A = item.overtime_data.StartTime;
                    persOvertimeCombineDict[item.overtime_data.StartDate].time_end_A = item.overtime_data.EndTime;
                }
                else if (item.overtime_data.OvertimeType == "B")
                {
                    persOvertimeCombineDict[item.overtime_data.StartDate].day_before_flag_B = item.overtime_data.DayBeforeFlag;
                    persOvertimeCombineDict[item.overtime_data.StartDate].time_start_B = item.overtime_data.StartTime;
                    persOvertimeCombineDict[item.overtime_data.StartDate].time_end_B = item.overtime_data.EndTime;
                }
            }
            // The combined records are also kept in the shared payroll variables, so other steps
            // can read the same per-day data.
            variablePayroll["persOvertimeCombineDict"] = persOvertimeCombineDict;

            // Collects one wage type per day, bracket and part that has hours; these are summed by
            // code at the end.
            var overtimeDecimal = new List<PY_Contract.WageType>();
            foreach (var overtimeItem in persOvertimeCombineDict.Values)
            {
                // Brackets that apply to this day: the day lies inside the definition's start and
                // end dates, overlaps the payroll period, and the bracket's minimum is not the
                // text "0". Dates are compared as strings, which matches date order only when all
                // of them share one fixed-width format. Brackets are sorted by their minimum, so
                // they are handled from the lowest hour band up.
                var overtimeItemData =
                    from x in bracketData.AsParallel()
                    where (overtimeItem.start_date.CompareTo(x.conf.StartDate) >= 0 && (overtimeItem.end_date.CompareTo(x.conf.EndDate) <= 0))
                    && (overtimeItem.end_date.CompareTo(stStartPeriod) >= 0 && overtimeItem.start_date.CompareTo(stEndPeriod) <= 0)
                    && x.min != "0"
                    // The bracket's day type and work-schedule type must both be the day's.
                    && x.DayType == overtimeItem.daytype && x.WorkScheduleType == overtimeItem.wstype
                    orderby decimal.Parse(x.min, CultureInfo.CreateSpecificCulture("en-US"))
                    select x;

                // All hour values below are in hundredths of an hour, as returned by GetTotalJam,
                // until divided by 100; for example 275 means 2.75 hours.
                decimal total_jam_A = 0, total_jam_B = 0, bracket_jam_A = 0, bracket_jam_B = 0, bracket_jam_AB = 0;
                #region Lembur
                foreach (var x in overtimeItemData)
                {
                    // The totals are reset for each bracket, so every bracket measures the day
                    // afresh, clipped to that bracket's own interval times, and the += steps below
                    // add to zero.
                    total_jam_A = 0; total_jam_B = 0; bracket_jam_A = 0; bracket_jam_B = 0; bracket_jam_AB = 0;

                    if (!String.IsNullOrWhiteSpace(overtimeItem.time_start_A) && !String.IsNullOrWhiteSpace(overtimeItem.time_end_A))
                    {
                        // The A part is measured only when both its start and end times are
                        // present; IntervalLow can move its start later.
                        total_jam_A = GetTotalJam(
                            overtimeItem.wstype,
                            overtimeItem.daytype,
                            x.wage_type,
                            "A",
                            overtimeItem.day_before_flag_A,
                            x.IntervalLow,
                            x.IntervalHigh,
                            overtimeItem.time_start_A,
                            overtimeItem.time_end_A);

                    }

                    // The B part likewise needs both times; IntervalHigh can move its end earlier.
                    if (!String.IsNullOrWhiteSpace(overtimeItem.time_start_B) && !String.IsNullOrWhiteSpace(overtimeItem.time_end_B))
                    {

                        total_jam_B = GetTotalJam(
                            overtimeItem.wstype,
                            overtimeItem.daytype,
                            x.wage_type,
                            "B",
                            overtimeItem.day_before_flag_B,
                            x.IntervalLow,
                            x.IntervalHigh,
                            overtimeItem.time_start_B,
                            overtimeItem.time_end_B);
                    }
                    // When combining, the A and B hours of the day are added first and bracketed
                    // as one amount, so only a combined AB entry can come out; otherwise each part
                    // is bracketed on its own and only A or B entries can come out.
                    if (bracketCombineInADay)
                    {
                        decimal totalHour = total_jam_A + total_jam_B;
                        if (totalHour > 0)
                        {
                            // A bracket from min to max covers the hours after min - 1 up to max.
                            // With 2.75 hours (275): a bracket 1 to 1 gives min(100, 275) - 100 +
                            // 100 = 100, so 1 hour; a bracket 2 to 8 passes since 100 <= 275 and
                            // gives min(800, 275) - 200 + 100 = 175, so 1.75 hours; a bracket 4 to
                            // 8 fails since 300 > 275. Together they give back 2.75 hours.
                            if ((decimal.Parse(x.min.ToString()) - 1) * 100 <= totalHour)
                            {
                                decimal capped_jam = Math.Min(decimal.Parse(x.max.ToString()) * 100, totalHour);
                                decimal jam_lembur = capped_jam - decimal.Parse(x.min.ToString()) * 100 + 100;
                                bracket_jam_AB += decimal.Parse(jam_lembur.ToString()) / 100;
                            }
                        }
                    }
                    else
                    {
                        // Same bracket cut as above, done separately for the A hours and then for
                        // the B hours.
                        if (!String.IsNullOrWhiteSpace(overtimeItem.time_start_A) && !String.IsNullOrWhiteSpace(overtimeItem.time_end_A))
                        {
                            if ((decimal.Parse(x.min.ToString()) - 1) * 100 <= total_jam_A)
                            {
                                decimal capped_jam = Math.Min(decimal.Parse(x.max.ToString()) * 100, total_jam_A);
                                decimal jam_lembur = capped_jam - decimal.Parse(x.min.ToString()) * 100 + 100;
                                bracket_jam_A += decimal.Parse(jam_lembur.ToString()) / 100;
                            }
                        }
                        if (!String.IsNullOrWhiteSpace(overtimeItem.time_start_B) && !String.IsNullOrWhiteSpace(overtimeItem.time_end_B))
                        {
                            if ((decimal.Parse(x.min.ToString()) - 1) * 100 <= total_jam_B)
                            {
                                decimal capped_jam = Math.Min(decimal.Parse(x.max.ToString()) * 100, total_jam_B);
                                decimal jam_lembur = capped_jam - decimal.Parse(x.min.ToString()) * 100 + 100;
                                bracket_jam_B += decimal.Parse(jam_lembur.ToString()) / 100;
                            }
                        }
                    }
                    // Each part with hours in this bracket becomes a wage type spanning the whole
                    // payroll period, carrying the bracket's code and definition, the hours as
                    // Number, and zero Rate and Amount to be filled by valuation.
                    if (bracket_jam_A > 0)
                    {
                        PY_Contract.WageType tmpWT = new PY_Contract.WageType();

                        tmpWT.StartDate = stStartPeriod;
                        tmpWT.EndDate = stEndPeriod;
                        tmpWT.Code = x.wage_type;
                        tmpWT.Description = x.WTDefinitionDesc;
                        tmpWT.Configuration = x.conf;
                        tmpWT.Number = bracket_jam_A;
                        tmpWT.Amount = tmpWT.Rate = 0;

                        overtimeDecimal.Add(tmpWT);
                    }

                    if (bracket_jam_B > 0)
                    {
                        PY_Contract.WageType tmpWT = new PY_Contract.WageType();

                        tmpWT.StartDate = stStartPeriod;
                        tmpWT.EndDate = stEndPeriod;
                        tmpWT.Code = x.wage_type;
                        tmpWT.Description = x.WTDefinitionDesc;
                        tmpWT.Configuration = x.conf;
                        tmpWT.Number = bracket_jam_B;
                        tmpWT.Amount = tmpWT.Rate = 0;

                        overtimeDecimal.Add(tmpWT);
                    }

                    if (bracket_jam_AB > 0)
                    {
                        PY_Contract.WageType tmpWT = new PY_Contract.WageType();

                        tmpWT.StartDate = stStartPeriod;
                        tmpWT.EndDate = stEndPeriod;
                        tmpWT.Code = x.wage_type;
                        tmpWT.Description = x.WTDefinitionDesc;
                        tmpWT.Configuration = x.conf;
                        tmpWT.Number = bracket_jam_AB;
                        tmpWT.Amount = tmpWT.Rate = 0;

                        overtimeDecimal.Add(tmpWT);
                    }
                }
                #endregion
            }

            // Merges the per-day entries by wage-type code: hours and amounts are summed, and the
            // dates, description, configuration and rate come from the first entry of each code;
            // the dates are the period dates on every entry here.
            var mergedOvertime =
                from g in
                    (from x in overtimeDecimal
                     group x by x.Code)
                select new PY_Contract.WageType()
                {
                    Code = g.Key,
                    StartDate = g.Select(y => y.StartDate).First(),
                    EndDate = g.Select(y => y.EndDate).First(),
                    Description = g.Select(y => y.Description).First(),
                    Configuration = g.Select(y => y.Configuration).First(),
                    Number = g.Sum(y => y.Number),
                    Rate = g.Select(y => y.Rate).First(),
                    Amount = g.Sum(y => y.Amount)
                };
            // The merge is a deferred query over the finished list, so it is evaluated each time
            // the caller enumerates the result.
            return mergedOvertime;
        }

        /// <summary>
        /// Measures one overtime part in hundredths of an hour from HHmm start and end strings,
        /// after clipping an A part to start no earlier than IntervalLow and a B part to end no
        /// later than IntervalHigh.
        /// </summary>
        private decimal GetTotalJam(string ws_type, string day_type, string wage_type, string overtime_type, string day_before_flag,
            string intervallow, string intervalhigh, string time_start, string time_end)
        {
            decimal totalJam = 0;

            // An A part starting before a four-character IntervalLow is moved to start at it; for
            // example a start of 1700 with IntervalLow 1800 becomes 1800. Blank or other-length
            // values leave the time as given. The string comparison orders HHmm times correctly.
            if (overtime_type == "A")
            {
                if (!String.IsNullOrWhiteSpace(intervallow))
                {
                    if (intervallow.Length != 4) { }
                    else if (intervallow.CompareTo(time_start) > 0)
                    {
                        time_start = intervallow;
                    }
                }
            }
            // A B part ending after a four-character IntervalHigh is cut to end there; for example
            // an end of 2200 with IntervalHigh 2100 becomes 2100.
            if (overtime_type == "B")
            {
                if (!String.IsNullOrWhiteSpace(intervalhigh))
                {
                    if (intervalhigh.Length != 4) { }
                    else if (intervalhigh.CompareTo(time_end) < 0)
                    {
                        time_end = intervalhigh;
                    }
                }
            }

            // Times need at least four digits, hours first and minutes next, or Substring or
            // int.Parse throws.
            int time_end_hour = int.Parse(time_end.Substring(0, 2));
            int time_start_hour = int.Parse(time_start.Substring(0, 2));
            // A DayBeforeFlag of "1" means the end falls on the next day, so 24 is added to the
            // end hour; without it an end before the start gives a negative result.
            if (day_before_flag == "1") time_end_hour += 24;
            int hour_diff = time_end_hour - time_start_hour;
            int time_end_min = int.Parse(time_end.Substring(2, 2));
            int time_start_min = int.Parse(time_start.Substring(2, 2));
            int min_diff = time_end_min - time_start_min;

            // Minutes are turned into hundredths of an hour before adding. For example, 2200 to
            // 0130 with the flag set gives 25 - 22 = 3 hours and 30 - 0 = 30 minutes, so 300 + 50
            // = 350, or 3.5 hours; 1730 to 2015 gives 300 + (-25) = 275.
            totalJam = (decimal)(hour_diff * 100d) + (decimal)(min_diff * 100 / 60d);

            return totalJam;
        }

        //Untuk valuation I1
        public void BacaTarifWageTypeI1(String stDate, String eDate, ref List<PY_Contract.WageType> wtData, ref PY_Contract.PayrollLog log)
        {
            // Prices I1 wage types from a constant per wage type: the caller's list is copied,
            // priced entries replace the I1 entries, and the caller's list is refilled at the end.
            var wtDataNew = new List<PY_Contract.WageType>();
            wtDataNew.AddRange(wtData);
            // The payroll date is the first six characters of stDate followed by pyDate, so stDate
            // needs at least six characters.
            var tglPayroll = stDate.Substring(0, 6) + pyDate;

            // Matches active constants of valuation type WT to entries of the same code and type
            // whose configuration is I1. A constant counts when its effective date falls inside
            // stDate to eDate, or when its effective and end dates enclose the payroll date. Type
            // goes through Convert.ToInt32, so a stored "01" matches an entry type of "1". Each
            // matching constant yields one copy of the entry with Rate from the constant's Amount;
            // PLINQ does not keep the source order.
            var wageTypeConstant =
                (from x in payConstValConf.AsParallel()
                 from y in wtDataNew
                 where y.Code == x["WageType"].ToString() && x["IsActive"].ToString().ToUpper() == "Y"
                        && x["ValuationType"].ToString().ToUpper() == "WT"
                        && y.Configuration.Valuation.ToUpper() == "I1"
                        && ((x["EffectiveDate"].ToString().CompareTo(stDate) >= 0 && x["EffectiveDate"].ToString().CompareTo(eDate) <= 0)
                            || (x["EffectiveDate"].ToString().CompareTo(tglPayroll) <= 0 && x["EndEffectiveDate"].ToString().CompareTo(tglPayroll) >= 0))
                        && y.Type == Convert.ToInt32(x["Type"].ToString()).ToString()
                 select new PY_Contract.WageType()
                 {
                     StartDate = y.StartDate,
                     EndDate = y.EndDate,
                     Code = y.Code,
                     Description = y.Description,
                     Flag = y.Flag,
                     Start = y.Start,
                     Number = y.Number,
                     Rate = Convert.ToDecimal(x["Amount"]),
                     Amount = y.Amount,
                     Configuration = y.Configuration
                 }).ToList();


            // When nothing matched, the entries are left as they are and a log line is written
            // only if I1 entries exist.
            if (wageTypeConstant.Count == 0)
            {
                if (wtDataNew.Where(x => x.Configuration.Valuation == "I1").Count() != 0)
                {
                    log.children.Add(CreateLog("WT Constant Valuation for some wage types specified does not exist", "icon-report_link"));
                }
            }
            else
            {
                // Once anything matched, every I1 entry is removed, including those without a
                // constant, and only the priced copies are added back.
                wtDataNew.RemoveAll(x => x.Configuration.Valuation == "I1");
                foreach (var item in wageTypeConstant)
                {
                    // Example: 3 units at a rate of 50,000 give an amount of 150,000, which is
                    // then rounded down by SolreraRound.
                    item.Amount = item.Number * item.Rate;
                    // The step is 10 to the power HR_PY_TAX_ROUNDING_DECIMAL, as SolreraRound
                    // computes it.
                    item.Amount = SolreraRound(item.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                    wtDataNew.Add(item);

                    string log_msg = LogFromWageType(item);
                    log.children.Add(CreateLog(log_msg, "icon-report_link"));
                }
            }
            // The caller's list is cleared and refilled rather than replaced, so other references
            // to the same list see the result as well.
            wtData.Clear();
            wtData.AddRange(wtDataNew);
        }

        public void BacaTarifWageTypeI2(String stDate, String eDate, List<Dictionary<string, object>> payBasic, 
            ref List<PY_Contract.WageType> wtData, ref PY_Contract.PayrollLog log)
        {
            // Prices I2 wage types from the pay-scale constants that match the person's grade,
            // with the same copy, replace and refill steps as the I1 pricing.
            var wtDataNew = new List<PY_Contract.WageType>();
            wtDataNew.AddRange(wtData);
            var tglPayroll = stDate.Substring(0, 6) + pyDate;

            // A constant applies when its tariff group and level equal a payBasic row's grade type
            // and grade, its wage type equals the entry's code, its EValGroup is W, it is active
            // with valuation type WT, and its dates pass the same test as for I1. There is no type
            // check here, and every matching payBasic row and constant pair adds its own priced
            // copy.
            var wageTypeConstant =
                (from x in payScaleConstValConf.AsParallel()
                 from y in payBasic
                 from z in wtDataNew
                 where y["GradeType"].ToString() == x["TarifGroup"].ToString() && y["Grade"].ToString() == x["TarifLevel"].ToString()
                         && z.Configuration.Valuation.ToUpper() == "I2"
                        && x["IsActive"].ToString().ToUpper() == "Y"
                        && x["ValuationType"].ToString().ToUpper() == "WT"
                        && (z.Code == x["WageType"].ToString() && x["EValGroup"].ToString() == "W")
                        && ((x["EffectiveDate"].ToString().CompareTo(stDate) >= 0 && x["EffectiveDate"].ToString().CompareTo(eDate) <= 0)
                            || (x["EffectiveDate"].ToString().CompareTo(tglPayroll) <= 0 && x["EndEffectiveDate"].ToString().CompareTo(tglPayroll) >= 0)
                            )
                 select new PY_Contract.WageType()
                 {
                     StartDate = z.StartDate,
                     EndDate = z.EndDate,
                     Code = z.Code,
                     Description = z.Description,
                     Flag = z.Flag,
                     Number = z.Number,
                     Rate = Convert.ToDecimal(x["Amount"]),
                     Start = z.Start,
                     Amount = z.Amount,
                     Configuration = z.Configuration
                 }).ToList();


            if (wageTypeConstant.Count == 0)
            {
                if (wtDataNew.Where(x => x.Configuration.Valuation == "I2").Count() != 0)
                {
                    log.children.Add(CreateLog("WT Pay Scale Constant Valuation for some wage types specified does not exist", "icon-report_link"));
                }
            }
            else
            {
                // As with I1, all I2 entries are dropped once any match exists, and unmatched ones
                // are not put back.
                wtDataNew.RemoveAll(z => z.Configuration.Valuation == "I2");
                foreach (var item in wageTypeConstant)
                {
                    // Amount is Number times the grade rate, rounded down with the same decimal
                    // setting as I1.
                    item.Amount = item.Number * item.Rate;
                    item.Amount = SolreraRound(item.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                    wtDataNew.Add(item);

                    string log_msg = LogFromWageType(item);
                    log.children.Add(CreateLog(log_msg, "icon-report_link"));
                }
            }
            wtData.Clear();
            wtData.AddRange(wtDataNew);
        }

        public void BacaTarifWageTypeI3(List<PY_Contract.WageType> cumulationWT, ref List<PY_Contract.WageType> wtData, ref PY_Contract.PayrollLog log)
        {
            // Prices I3 wage types as a percentage of a base wage type found in cumulationWT,
            // replacing entries by code.
            var wtDataNew = new List<PY_Contract.WageType>();
            wtDataNew.AddRange(wtData);

            // Joins each I3 entry to every cumulation entry whose code is the entry's configured
            // Base. With Overwrite Y the entry's own rate is scaled by Percentage; otherwise the
            // rate is the base's amount times Percentage over 100, so a base amount of 4,000,000
            // at 10 gives 400,000. Amount is not copied here and is set below.
            var wageTypeInd =
                (from x in cumulationWT
                 from y in wtDataNew
                 where x.Code == y.Configuration.Base && y.Configuration.Valuation == "I3"
                 select new PY_Contract.WageType()
                 {
                     StartDate = y.StartDate,
                     EndDate = y.EndDate,
                     Code = y.Code,
                     Description = y.Description,
                     Flag = y.Flag,
                     Start = y.Start,
                     Number = y.Number,
                     Rate = (y.Configuration.Overwrite == "Y") ? y.Rate * y.Configuration.Percentage / 100 : x.Amount * y.Configuration.Percentage / 100,
                     Configuration = y.Configuration
                 }).ToList();


            // Without any match the entries stay unchanged, and a log line is written if I3
            // entries exist.
            if (wageTypeInd.Count == 0)
            {
                if (wtDataNew.Where(x => x.Configuration.Valuation == "I3").Count() != 0)
                {
                    log.children.Add(CreateLog("WT Personal Indirect Valuation for some wage types does not exist", "icon-report_link"));
                }
            }
            else
            {
                foreach (var item in wageTypeInd)
                {
                    item.Amount = item.Number * item.Rate;
                    // A rounding setting of 0 gives a step of 1, so the amount is floored to whole
                    // units; 400,000.6 becomes 400,000.
                    item.Amount = SolreraRound(item.Amount, 0, "D");
                    // Only entries with this code are removed before the priced copy is added, so
                    // I3 entries without a base stay unchanged; if a code matched several
                    // cumulation entries, only the last priced copy remains.
                    wtDataNew.RemoveAll(z => z.Code == item.Code);
                    wtDataNew.Add(item);

                    string log_msg = LogFromWageType(item);
                    log.children.Add(CreateLog(log_msg, "icon-report_link"));
                }
            }
            wtData.Clear();
            wtData.AddRange(wtDataNew);
        }

        /// <summary>
        /// Rounds Amount to a multiple of 10 to the power RoundingDecimal, so 0 gives whole units,
        /// 2 gives hundreds and -2 gives hundredths. Direction U rounds up, N rounds to nearest
        /// with exact halves going down, and D or any other letter rounds down; the direction is
        /// upper-cased first and must not be null.
        /// </summary>
        public static decimal SolreraRound(decimal Amount, int RoundingDecimal, string RoundingDirection)
        {
            decimal Result = 0;
            // For example, RoundingDecimal 2 gives a Step of 100 and a HalfStep of 50.
            decimal Step = Convert.ToDecimal(System.Math.Pow(10, Convert.ToDouble(RoundingDecimal)));
            decimal HalfStep = Step / 2;

            RoundingDirection = RoundingDirection.ToUpper();
            // Floor gives the largest step multiple not above Amount; for 150,049 with a step of
            // 100 that is 150,000. An Amount that is already a multiple is returned as is in every
            // direction.
            Result = System.Math.Floor(Amount / Step) * Step;
            if (Result != Amount)
            {
                // With step 100, U turns 150,049 into 150,100; N leaves it at 150,000 because 49
                // is not above 50, while 150,051 becomes 150,100.
                if (RoundingDirection == "U" || (RoundingDirection == "N" && Amount - Result > HalfStep))
                {
                    Result += Step;
                }
            }
            return Result;
        }
    }
}

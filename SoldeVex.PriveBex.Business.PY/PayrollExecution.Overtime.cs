/*
 * Turns an employee's recorded overtime into overtime wage-type entries for a payroll period.
 * Bracket settings are joined with wage-type definitions. The employee's overtime records are then
 * merged into one entry per start date, holding up to two time spans (types "A" and "B"). Each
 * date is matched to the brackets for its schedule type and day type whose eligibility formula
 * gives a nonzero value, the hours falling inside each bracket's range become counts, and the
 * results are merged per wage-type code. The method reads and writes the shared variablePayroll
 * map, which the eligibility formulas take as their input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;



using static SoldeVex.PriveBex.Business.PY.PY_Contract;


namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution
    {
        /// <summary>
        /// Returns one WageType per wage-type code, with Number holding the summed bracket hours
        /// and Rate and Amount left at zero; stStartPeriod and stEndPeriod are copied as text onto
        /// every entry. bracketCombineInADay chooses whether a date's A and B spans are added
        /// together before the bracket bounds are applied, or measured against each bracket
        /// separately.
        /// </summary>
        private IEnumerable<WageType> GetOvertimeDataWT(
            string stStartPeriod, string stEndPeriod, 
            IEnumerable<Dictionary<string, object>> _overtimeBracketConf, 
            IEnumerable<Dictionary<string, object>> _wageTypesConf,
            List<PersonalOvertime> personalOvertime,
            bool bracketCombineInADay)
        {
            // Cross joins every bracket row with every wage-type row and keeps the pairs whose
            // bracket WageType equals the definition code, so a bracket with no matching
            // definition drops out and a code defined by several rows yields one pair per row. The
            // query is deferred: it, including the building of the configuration object, runs
            // again each time it is enumerated below, once per overtime date. Empty MinAmount,
            // MaxAmount and WTGeneratedPercentage become 0, while Percentage is unboxed directly
            // and so must already be stored as a decimal.
            var overtimeData = _overtimeBracketConf
                .SelectMany(x => _wageTypesConf, (x, y) => new { x, y })
                .Where(a => a.x["WageType"].ToString() == a.y["WageTypeDefinition"].ToString())
                .Select(a => new
                {
                    wstype = a.x["WorkScheduleType"].ToString(),
                    daytype = a.x["DayType"].ToString(),
                    wage_type = a.x["WageType"].ToString(),
                    WTDefinitionDesc = a.y["WTDefinitionDesc"].ToString(),
                    min = a.x["OvertimeMinimum"].ToString(),
                    max = a.x["OvertimeMaximum"].ToString(),
                    IntervalLow = a.x["IntervalLow"].ToString(),
                    IntervalHigh = a.x["IntervalHigh"].ToString(),
                    conf = new PHRPYCU0300()
                    {
                        StartDate = a.y["StartDate"].ToString(),
                        EndDate = a.y["EndDate"].ToString(),
                        WageTypeDefinition = a.y["WageTypeDefinition"].ToString(),
                        WTDefinitionDesc = a.y["WTDefinitionDesc"].ToString(),
                        CalculationDescription = a.y["CalculationDescription"].ToString(),
                        Sequence = a.y["Sequence"].ToString(),
                        GrossupSequence = a.y["GrossupSequence"].ToString(),
                        WageGroup = a.y["WageGroup"].ToString(),
                        Type = a.y["Type"].ToString(),
                        Regular = a.y["Regular"].ToString(),
                        Taxable = a.y["Taxable"].ToString(),
                        PreTax = a.y["PreTax"].ToString(),
                        Valuation = a.y["Valuation"].ToString(),
                        Overwrite = a.y["Overwrite"].ToString(),
                        IsPesangon = a.y["IsPesangon"].ToString(),
                        Base = a.y["Base"].ToString(),
                        Percentage = (decimal)a.y["Percentage"],
                        MinAmount = Convert.ToDecimal(!String.IsNullOrEmpty(a.y["MinAmount"].ToString()) ? a.y["MinAmount"].ToString() : "0"),
                        MaxAmount = Convert.ToDecimal(!String.IsNullOrEmpty(a.y["MaxAmount"].ToString()) ? a.y["MaxAmount"].ToString() : "0"),
                        AmountRangeMsgType = a.y["AmountRangeMsgType"].ToString(),
                        TaxSubsidy = a.y["TaxSubsidy"].ToString(),
                        Prorate1 = a.y["Prorate1"].ToString(),
                        Prorate2 = a.y["Prorate2"].ToString(),
                        Prorate3 = a.y["Prorate3"].ToString(),
                        ProrateType = a.y["ProrateType"].ToString(),
                        ProrateMethod = a.y["ProrateMethod"].ToString(),
                        DebitAcc = a.y["DebitAcc"].ToString(),
                        CreditAcc = a.y["CreditAcc"].ToString(),
                        BudgetAcc = a.y["BudgetAcc"].ToString(),
                        IncludeToBudget = a.y["IncludeToBudget"].ToString(),
                        IncludeToVacancyBudget = a.y["IncludeToVacancyBudget"].ToString(),
                        SPTNo = a.y["SPTNo"].ToString(),
                        RecapNo = a.y["RecapNo"].ToString(),
                        IsActive = a.y["IsActive"].ToString(),
                        Deduction = a.y["Deduction"].ToString(),
                        DeductionPercentage = a.y["DeductionPercentage"].ToString(),
                        WageTypeGenerated = a.y["WageTypeGenerated"].ToString(),
                        WTGeneratedPercentage = Convert.ToDecimal(!String.IsNullOrEmpty(a.y["WTGeneratedPercentage"].ToString()) ? a.y["WTGeneratedPercentage"].ToString() : "0"),
                        WageTypeForeign = a.y["WageTypeForeign"].ToString(),
                        WTForeignConvType = a.y["WTForeignConvType"].ToString(),
                        Notes = a.y["Notes"].ToString(),
                        CreateBy = a.y["CreateBy"].ToString(),
                        CreateDate = a.y["CreateDate"].ToString(),
                        ChangeBy = a.y["ChangeBy"].ToString(),
                        ChangeDate = a.y["ChangeDate"].ToString()
                    }
                });
            
            // Keyed by the overtime StartDate string, so records are merged by the exact text of
            // the date, not by a parsed date value.
            Dictionary<string, PersonalOvertimeCombine> persOvertimeCombineDict = new Dictionary<string, PersonalOvertimeCombine>();
            
            foreach (var item in personalOvertime)
            {
                // The first record seen for a date sets its end date, schedule type and day type,
                // and later records for that date keep those values. Both span slots start empty,
                // so a slot that no record fills stays blank and is skipped below.
                if (!persOvertimeCombineDict.ContainsKey(item.overtime_data.StartDate))
                {
                    persOvertimeCombineDict[item.overtime_data.StartDate] = new PersonalOvertimeCombine();
                    persOvertimeCombineDict[item.overtime_data.StartDate].start_date = item.overtime_data.StartDate;
                    persOvertimeCombineDict[item.overtime_data.StartDate].end_date = item.overtime_data.EndDate;
                    
                    persOvertimeCombineDict[item.overtime_data.StartDate].wstype = item.wstype;
                    persOvertimeCombineDict[item.overtime_data.StartDate].daytype = item.daytype;

                    persOvertimeCombineDict[item.overtime_data.StartDate].time_start_A = string.Empty;
                    persOvertimeCombineDict[item.overtime_data.StartDate].time_end_A = string.Empty;
                    persOvertimeCombineDict[item.overtime_data.StartDate].day_before_flag_A = string.Empty;
                    persOvertimeCombineDict[item.overtime_data.StartDate].time_start_B = string.Empty;
                    persOvertimeCombineDict[item.overtime_data.StartDate].time_end_B = string.Empty;
                    persOvertimeCombineDict[item.overtime_data.StartDate].day_before_flag_B = string.Empty;
                }
                // A later record of the same type on the same date overwrites the earlier span; a
                // record of any type other than "A" or "B" fills no slot, though it still creates
                // the date entry when it is the first for that date.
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

            // Stores the merged per-date spans in the shared variablePayroll map under this key,
            // so they stay reachable through the map after this call.
            variablePayroll["persOvertimeCombineDict"] = persOvertimeCombineDict;

            List<WageType> rsWageType = new List<WageType>();


            // Each merged date is matched against the brackets and turned into counts on its own;
            // hours from different dates only meet in the final grouping by code.
            foreach (var overtimeItem in persOvertimeCombineDict.Values)
            {
                // The filter writes the current schedule and day type into variablePayroll before
                // each eligibility formula runs. This lets the formula read them. The rows are
                // filtered one at a time, so each formula reads its own row's values.
                var rwWageType = overtimeData.Where(x => {
                    // These writes run for every bracket row, including rows whose types do not
                    // match, so once the filter finishes the map holds the values from the last
                    // row examined. Both detGrupId and hariOL1 receive the bracket's schedule
                    // type.
                    this.variablePayroll["detGrupId"] = x.wstype;
                    this.variablePayroll["hariOL1"] = x.wstype;
                    this.variablePayroll["wsrule"] = overtimeItem.wstype;
                    this.variablePayroll["daytype"] = overtimeItem.daytype;

                    // The && short-circuits, so the eligibility formula of the row's wage type is
                    // evaluated only for rows whose schedule type and day type both match the
                    // date; its result is converted to decimal and any nonzero value keeps the
                    // row.
                    return x.wstype == overtimeItem.wstype
                        && x.daytype == overtimeItem.daytype
                        && Convert.ToDecimal(SoldeVex.PriveBex.Business.PY.PayrollCalculation.GetFormulaValue(x.wage_type, pyFormulaGroupTypeEnum.Eligibility, this.variablePayroll)) != 0;
                }).OrderBy(x => decimal.Parse(x.min, CultureInfo.CreateSpecificCulture("en-US"))).ToList();

                // Brackets are handled in ascending order of their minimum, parsed with en-US
                // rules so a '.' decimal point reads the same under any server culture; each
                // bracket is handled independently and can add its own entries.
                foreach(var wtItem in rwWageType)
                {
                    // The counters are reset for each bracket, so one bracket yields at most two
                    // entries in separate mode or one in combined mode.
                    decimal wageHoursForA = 0;
                    decimal wageHoursForB = 0;
                    decimal totalHours = 0;
                    decimal itemHoursForA = 0;
                    decimal itemHoursForB = 0;

                    var itemTimeStartA = overtimeItem.time_start_A;
                    var itemTimeEndA = overtimeItem.time_end_A;

                    // A span is measured only when both its start and end times are present;
                    // GetTotalJam receives the bracket's interval bounds and the span's day-before
                    // flag along with the times. Its result is compared below against bracket
                    // bounds multiplied by 100, so 250 sits on the same scale as a bound of 2.5.
                    if(!string.IsNullOrWhiteSpace(itemTimeStartA) && !string.IsNullOrWhiteSpace(itemTimeEndA))
                    {
                        itemHoursForA = GetTotalJam(
                                                        overtimeItem.wstype,
                                                        overtimeItem.daytype,
                                                        wtItem.wage_type,
                                                        "A",
                                                        overtimeItem.day_before_flag_A,
                                                        wtItem.IntervalLow,
                                                        wtItem.IntervalHigh,
                                                        itemTimeStartA,
                                                        itemTimeEndA
                                                    );
                    }
                    
                    var itemTimeStartB = overtimeItem.time_start_B;
                    var itemTimeEndB = overtimeItem.time_end_B;
                    
                    if(!string.IsNullOrWhiteSpace(itemTimeStartB) && !string.IsNullOrWhiteSpace(itemTimeEndB))
                    {
                        itemHoursForB = GetTotalJam(
                                                        overtimeItem.wstype,
                                                        overtimeItem.daytype,
                                                        wtItem.wage_type,
                                                        "B",
                                                        overtimeItem.day_before_flag_B,
                                                        wtItem.IntervalLow,
                                                        wtItem.IntervalHigh,
                                                        itemTimeStartB,
                                                        itemTimeEndB
                                                    );
                    }

                    // In combined mode the A and B amounts for the date are added before the
                    // bracket is applied and the share goes to totalHours; otherwise each span is
                    // bracketed on its own into wageHoursForA and wageHoursForB. For a given
                    // bracket only one of the two paths fills its counters.
                    if(bracketCombineInADay)
                    {
                        
                        var combinedItemSum = itemHoursForA + itemHoursForB;
                        if(combinedItemSum > 0)
                        {
                            // A bracket with minimum m and maximum M covers the scaled range from
                            // (m - 1) * 100 up to M * 100, and it applies once the amount reaches
                            // that lower edge.
                            if((decimal.Parse(wtItem.min.ToString(), CultureInfo.CreateSpecificCulture("en-US")) - 1) * 100 <= combinedItemSum)
                            {
                                var maxSum = Math.Min(decimal.Parse(wtItem.max.ToString(), CultureInfo.CreateSpecificCulture("en-US")) * 100, combinedItemSum);
                                // Example: m = 2, M = 8, combined amount 250: 100 <= 250, maxSum =
                                // min(800, 250) = 250, the share is 250 - 100 = 150, and 1.5 is
                                // added. A bracket with m = 1, M = 1 on the same amount gives
                                // min(100, 250) - 0 = 100, adding 1, so the two brackets together
                                // account for 2.5.
                                var bracketShare = (maxSum) - ((decimal.Parse(wtItem.min.ToString(), CultureInfo.CreateSpecificCulture("en-US")) * 100) - 100);
                                totalHours += decimal.Parse(bracketShare.ToString()) / 100;
                            }
                        }

                    }
                    else
                    {
                        // This path applies the same bracket arithmetic to span A alone, and span
                        // B then follows with its own amount, so one bracket can take a share from
                        // each span.
                        if(!string.IsNullOrWhiteSpace(itemTimeStartA) && !string.IsNullOrWhiteSpace(itemTimeEndA))
                        {
                            if((decimal.Parse(wtItem.min.ToString(), CultureInfo.CreateSpecificCulture("en-US")) - 1) * 100 <= itemHoursForA)
                            {
                                var maxSum = Math.Min(decimal.Parse(wtItem.max.ToString(), CultureInfo.CreateSpecificCulture("en-US")) * 100, itemHoursForA);
                                var bracketShare = (maxSum) - ((decimal.Parse(wtItem.min.ToString(), CultureInfo.CreateSpecificCulture("en-US")) * 100) - 100);
                                wageHoursForA += decimal.Parse(bracketShare.ToString()) / 100;
                            }
                        }
                        if(!string.IsNullOrWhiteSpace(itemTimeStartB) && !string.IsNullOrWhiteSpace(itemTimeEndB))
                        {
                            if((decimal.Parse(wtItem.min.ToString(), CultureInfo.CreateSpecificCulture("en-US")) - 1) * 100 <= itemHoursForB)
                            {
                                var maxSum = Math.Min(decimal.Parse(wtItem.max.ToString(), CultureInfo.CreateSpecificCulture("en-US")) * 100, itemHoursForB);
                                var bracketShare = (maxSum) - ((decimal.Parse(wtItem.min.ToString(), CultureInfo.CreateSpecificCulture("en-US")) * 100) - 100);
                                wageHoursForB += decimal.Parse(bracketShare.ToString()) / 100;
                            }
                        }

                    }

                    // Only a positive count creates an entry; it carries the bracket's wage-type
                    // code, description and configuration, with Rate and Amount set to zero.
                    if(wageHoursForA > 0)
                    {
                        var wageTypeInst = new WageType();
                        {
                            wageTypeInst.StartDate = stStartPeriod;
                            wageTypeInst.EndDate = stEndPeriod;
                            wageTypeInst.Code = wtItem.wage_type;
                            wageTypeInst.Description = wtItem.WTDefinitionDesc;
                            wageTypeInst.Configuration = wtItem.conf;
                            wageTypeInst.Number = wageHoursForA;
                            wageTypeInst.Rate = 0;
                            wageTypeInst.Amount = 0;

                            rsWageType.Add(wageTypeInst);
                        }
                    }

                    if(wageHoursForB > 0)
                    {
                        var wageTypeInst = new WageType();
                        {
                            wageTypeInst.StartDate = stStartPeriod;
                            wageTypeInst.EndDate = stEndPeriod;
                            wageTypeInst.Code = wtItem.wage_type;
                            wageTypeInst.Description = wtItem.WTDefinitionDesc;
                            wageTypeInst.Configuration = wtItem.conf;
                            wageTypeInst.Number = wageHoursForB;
                            wageTypeInst.Rate = 0;
                            wageTypeInst.Amount = 0;

                            rsWageType.Add(wageTypeInst);
                        }
                    }

                    // In combined mode one entry per bracket per date carries the share of the
                    // summed A and B amount.
                    if(totalHours > 0)
                    {
                        var wageTypeInst = new WageType();
                        {
                            wageTypeInst.StartDate = stStartPeriod;
                            wageTypeInst.EndDate = stEndPeriod;
                            wageTypeInst.Code = wtItem.wage_type;
                            wageTypeInst.Description = wtItem.WTDefinitionDesc;
                            wageTypeInst.Configuration = wtItem.conf;
                            wageTypeInst.Number = totalHours;
                            wageTypeInst.Rate = 0;
                            wageTypeInst.Amount = 0;

                            rsWageType.Add(wageTypeInst);
                        }
                    }
                }

                
            }
            
            // Merges all entries by wage-type code: Number and Amount are summed over every date
            // and bracket, while dates, description, configuration and rate come from the first
            // entry of each group. For example, shares of 1 and 1.5 for the same code on two dates
            // become one entry with Number 2.5. The result is a deferred query over the finished
            // list, ordered by each code's first appearance.
            return rsWageType.GroupBy(x => x.Code)
                                    .Select(g => new WageType()
                                    {
                                        Code = g.Key,
                                        StartDate = g.Select(y => y.StartDate).First(),
                                        EndDate = g.Select(y => y.EndDate).First(),
                                        Description = g.Select(y => y.Description).First(),
                                        Configuration = g.Select(y => y.Configuration).First(),
                                        Number = g.Sum(y => y.Number),
                                        Rate = g.Select(y => y.Rate).First(),
                                        Amount = g.Sum(y => y.Amount)
                                    });
        }
    }
}

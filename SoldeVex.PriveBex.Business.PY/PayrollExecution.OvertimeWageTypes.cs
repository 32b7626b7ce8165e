/*
 * Turns wage-type configuration, time-calculation rows and an employee's overtime entries into
 * overtime wage types for one pay period. Each method cross-joins a calculation table with the
 * wage-type configuration and keeps wage types that carry an overtime type, day type and work
 * schedule type. For each kept wage type it selects time-calculation rows whose keys match the
 * configuration's Base, Regular and Taxable values and whose validity covers the period. It then
 * computes each matching overtime entry's duration from four-digit start and end times and
 * accumulates a quantity. GenerateWTBracketTimeOvertime adds hours, or one per entry on
 * fixed-number rows, while GenerateWTDurationOfOvertime counts entries reaching a minimal duration
 * plus repeat blocks; both return one WageType per configuration with Rate and Amount at zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution 
    {

        /// <summary>
        /// The PHRPYCUPROD0001_ parameter only drives the cross join, while the time-calculation
        /// rows come from the PHRPYCUPROD0001 class member. Every dictionary must contain each key
        /// it is read with, since the indexer throws on a missing key, and values read through
        /// ToString must be non-null.
        /// </summary>
        private IEnumerable<WageType> GenerateWTBracketTimeOvertime(string stStartPeriod, string stEndPeriod, IEnumerable<Dictionary<string, object>> PHRPYCUPROD0001_,
                 IEnumerable<Dictionary<string, object>> _wageTypesConf, List<PersonalOvertime> personalOvertime, List<Dictionary<string, object>> empAssignment, List<Dictionary<string, object>> payBasic)
        {
            // SelectMany pairs every row of PHRPYCUPROD0001_ with every wage-type row and only the
            // wage-type side y is read. With three rows in PHRPYCUPROD0001_, each qualifying wage
            // type appears three times before Distinct, and an empty PHRPYCUPROD0001_ gives an
            // empty result. Distinct compares the anonymous objects by all three properties, so
            // the repeats collapse only if PHRPYCU0300 instances compare equal by value.
            var overtimeWageTypeConfs = (from a in PHRPYCUPROD0001_.SelectMany(x => _wageTypesConf, (x, y) => new { x, y })
                            where (a.y["OvertimeType"] != null && a.y["OvertimeType"].ToString() != "") &&
                            (a.y["DayType"] != null && a.y["DayType"].ToString() != "") &&
                            (a.y["WorkScheduleType"] != null && a.y["WorkScheduleType"].ToString() != "")
                            select new
                            {
                                // Most fields are copied as text. Percentage is an unboxing cast,
                                // so the stored value must already be a boxed decimal. MinAmount
                                // and MaxAmount fall back to 0 when empty, and
                                // WTGeneratedPercentage must hold text that Convert.ToDecimal can
                                // parse.
                                wage_type = a.y["WageTypeDefinition"].ToString(),
                                WTDefinitionDesc = a.y["WTDefinitionDesc"].ToString(),
                                conf = new PHRPYCU0300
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
                                    Percentage = (decimal)(a.y["Percentage"]),
                                    MinAmount =Convert.ToDecimal(!string.IsNullOrEmpty(a.y["MinAmount"].ToString()) ?
                                                  a.y["MinAmount"].ToString() : "0"),
                                    MaxAmount =Convert.ToDecimal(!string.IsNullOrEmpty(a.y["MaxAmount"].ToString()) ?
                                                  a.y["MaxAmount"].ToString() : "0"),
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
                                    WTGeneratedPercentage = Convert.ToDecimal(a.y["WTGeneratedPercentage"].ToString()),
                                    WageTypeForeign = a.y["WageTypeForeign"].ToString(),
                                    WTForeignConvType = a.y["WTForeignConvType"].ToString(),
                                    Notes = a.y["Notes"].ToString(),
                                    CreateBy = a.y["CreateBy"].ToString(),
                                    CreateDate = a.y["CreateDate"].ToString(),
                                    ChangeBy = a.y["ChangeBy"].ToString(),
                                    ChangeDate = a.y["ChangeDate"].ToString()
                                }
                            }).Distinct();

            // Keeps only rows with all three keys filled. PLINQ does not keep source order here,
            // which leaves the result unchanged because matched rows only feed a sum.
            var timeCalculationRows = PHRPYCUPROD0001.AsParallel().Where(x => (x["OvertimeType"] != null && x["OvertimeType"].ToString() != "") &&
                                                             (x["DayType"] != null && x["DayType"].ToString() != "") &&
                                                             (x["WorkScheduleType"] != null && x["WorkScheduleType"].ToString() != "")).ToList();

            // Only the first row of empAssignment and payBasic is read. FirstOrDefault returns
            // null on an empty list and indexing null throws, so both lists need at least one row
            // with these keys.
            var EmployeeStatus = empAssignment.FirstOrDefault()["EmployeeStatus"].ToString();
            var EmployeeSubType = empAssignment.FirstOrDefault()["EmployeeSubType"].ToString();
            var EmployeeType = empAssignment.FirstOrDefault()["EmployeeType"].ToString();
            var PayrollArea = payBasic.FirstOrDefault()["PayrollArea"].ToString();
            var PayrollClass = payBasic.FirstOrDefault()["PayrollClass"].ToString();
            var PayrollGrade = payBasic.FirstOrDefault()["PayrollGrade"].ToString();
            var PayrollType = payBasic.FirstOrDefault()["PayrollType"].ToString();

            // Gets one entry per configuration, including configurations whose quantity stays
            // zero.
            List<WageType> resultPersonalOvertime = new List<WageType>();
            foreach (var overtimeCUPRODitem in overtimeWageTypeConfs)
            {
                // A row matches when its OvertimeType equals conf.Base, its DayType equals
                // conf.Regular and its WorkScheduleType equals conf.Taxable, compared ordinally
                // and case-sensitively. The whole pay period must also lie inside the row's
                // StartDate to EndDate, so a row ending before the period end is dropped. Dates
                // are parsed with Convert.ToDateTime under the current culture.
                var matchingTimeCalculationRows = timeCalculationRows.AsParallel().Where(x => (x["OvertimeType"].ToString() != null && x["OvertimeType"].ToString() != "") &&
                                                                         (x["DayType"].ToString() != null && x["DayType"].ToString() != "") &&
                                                                         (x["WorkScheduleType"].ToString() != null && x["WorkScheduleType"].ToString() != "")
                                                                         &&
                                                                         (x["OvertimeType"].ToString().Equals(overtimeCUPRODitem.conf.Base)) &&
                                                                         (x["DayType"].ToString().Equals(overtimeCUPRODitem.conf.Regular)) &&
                                                                         (x["WorkScheduleType"].ToString().Equals(overtimeCUPRODitem.conf.Taxable))
                                                                         &&
                                                                         (Convert.ToDateTime(stStartPeriod) >= Convert.ToDateTime(x["StartDate"].ToString()) &&
                                               Convert.ToDateTime(stEndPeriod) <= Convert.ToDateTime(x["EndDate"].ToString()))
                                                                        )
                                                              .ToList();



                // ovrQty holds hours only for rows without FixedNumber "Y"; fixed rows add a count
                // of entries into the same total.
                decimal ovrQty = 0m; // Hours

                foreach (var timecalculationConfitem in matchingTimeCalculationRows)
                {
                    // Every overtime entry is tested against every matched row, so an entry
                    // matching two rows is added twice.
                    foreach (var insidePersonalovermDataitem in personalOvertime)
                    {
                        if (insidePersonalovermDataitem.daytype != timecalculationConfitem["DayType"].ToString() ||
                            insidePersonalovermDataitem.wstype != timecalculationConfitem["WorkScheduleType"].ToString() ||
                            insidePersonalovermDataitem.overtime_data.OvertimeType != timecalculationConfitem["OvertimeType"].ToString())
                            continue;

                        // Times are read as HHMM text, with hours in the first two characters and
                        // minutes in the next two; a string shorter than four characters makes
                        // Substring throw.
                        string endtime = insidePersonalovermDataitem.overtime_data.EndTime;
                        string starttime = insidePersonalovermDataitem.overtime_data.StartTime;
                        string dayB4 = insidePersonalovermDataitem.overtime_data.DayBeforeFlag;
                        
                        int jamAkhir = int.Parse(endtime.Substring(0, 2));
                        int jamMulai = int.Parse(starttime.Substring(0, 2));
                        
                        // DayBeforeFlag must be exactly lowercase "y". The added 24 hours keep an
                        // overnight span positive: start "2200" and end "0130" give 25 minus 22,
                        // which is 3 hours.
                        if (dayB4 == "y")
                           jamAkhir += 24;
                        int jam = int.Parse((jamAkhir - jamMulai).ToString());

                        int menitAkhir = int.Parse(endtime.Substring(2, 2));
                        int menitMulai = int.Parse(starttime.Substring(2, 2));
                        // Minutes may go negative and are netted against the hours. Start "1745"
                        // and end "1915" give 2 hours and minus 30 minutes, which is 1.50 hours.
                        int menit = int.Parse((menitAkhir - menitMulai).ToString());

                        // The span is built in hundredths of an hour, with minutes scaled by
                        // 100/60, then divided by 100 and rounded to two decimals. For the
                        // overnight example, 300 plus 50 gives 350, so 3.50; a 20-minute span
                        // gives 0.33.
                        decimal durationHr = (decimal)(jam * 100d) + (decimal)(menit * 100 / 60d);
                        durationHr = Math.Round(durationHr/100, 2);

                        // FixedNumber must be exactly uppercase "Y" to count one per entry
                        // regardless of its length; any other value adds the computed hours.
                        if (timecalculationConfitem["FixedNumber"].ToString() == "Y")
                        {
                            ovrQty += 1;
                        }
                        else
                        {
                            ovrQty += durationHr;
                        }
                    }
                }

                // The entry carries the requested pay period, while the configuration's own
                // StartDate and EndDate remain inside Configuration.
                WageType entity = new WageType();
                entity.StartDate = stStartPeriod;
                entity.EndDate = stEndPeriod;
                entity.Code = overtimeCUPRODitem.wage_type;
                entity.Description = overtimeCUPRODitem.WTDefinitionDesc;
                entity.Configuration = overtimeCUPRODitem.conf;
                entity.Number = ovrQty;
                // Rate and Amount stay zero; this method supplies only the quantity.
                entity.Rate = 0;
                entity.Amount = 0;


                resultPersonalOvertime.Add(entity);

            }

            // The list follows the order in which the distinct configurations were enumerated.
            return resultPersonalOvertime;
        }


        /// <summary>
        /// Takes the same inputs and has the same key and first-row preconditions as
        /// GenerateWTBracketTimeOvertime, but uses PHRPYCUPROD0002_ and the PHRPYCUPROD0002 member.
        /// It counts entries by minimal and repeatable durations instead of summing hours.
        /// </summary>
        private IEnumerable<WageType> GenerateWTDurationOfOvertime(string stStartPeriod, string stEndPeriod, IEnumerable<Dictionary<string, object>> PHRPYCUPROD0002_,
                 IEnumerable<Dictionary<string, object>> _wageTypesConf, List<PersonalOvertime> personalOvertime, List<Dictionary<string, object>> empAssignment, List<Dictionary<string, object>> payBasic)
        {


            // Uses the same cross join and field mapping as the bracket method. PHRPYCUPROD0002_
            // only sets how often each wage-type row repeats before Distinct, and an empty one
            // gives an empty result.
            var overtimeWageTypeConfs = (from a in PHRPYCUPROD0002_.SelectMany(x => _wageTypesConf, (x, y) => new { x, y })
                            where (a.y["OvertimeType"] != null && a.y["OvertimeType"].ToString() != "") &&
                            (a.y["DayType"] != null && a.y["DayType"].ToString() != "") &&
                            (a.y["WorkScheduleType"] != null && a.y["WorkScheduleType"].ToString() != "")
                            select new
                            {
                                wage_type = a.y["WageTypeDefinition"].ToString(),
                                WTDefinitionDesc = a.y["WTDefinitionDesc"].ToString(),
                                conf = new PHRPYCU0300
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
                                    Percentage = (decimal)(a.y["Percentage"]),
                                    MinAmount = Convert.ToDecimal(!string.IsNullOrEmpty(a.y["MinAmount"].ToString()) ?
                                                  a.y["MinAmount"].ToString() : "0"),
                                    MaxAmount = Convert.ToDecimal(!string.IsNullOrEmpty(a.y["MaxAmount"].ToString()) ?
                                                  a.y["MaxAmount"].ToString() : "0"),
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
                                    WTGeneratedPercentage = Convert.ToDecimal(a.y["WTGeneratedPercentage"].ToString()),
                                    WageTypeForeign = a.y["WageTypeForeign"].ToString(),
                                    WTForeignConvType = a.y["WTForeignConvType"].ToString(),
                                    Notes = a.y["Notes"].ToString(),
                                    CreateBy = a.y["CreateBy"].ToString(),
                                    CreateDate = a.y["CreateDate"].ToString(),
                                    ChangeBy = a.y["ChangeBy"].ToString(),
                                    ChangeDate = a.y["ChangeDate"].ToString()
                                }
                            }).Distinct();


            // Rows come from the PHRPYCUPROD0002 class member; only rows with overtime type, day
            // type and work schedule type set are kept.
            var timeCalculationRows = PHRPYCUPROD0002.AsParallel().Where(x => (x["OvertimeType"] != null && x["OvertimeType"].ToString() != "") &&
                                                             (x["DayType"] != null && x["DayType"].ToString() != "") &&
                                                             (x["WorkScheduleType"] != null && x["WorkScheduleType"].ToString() != "")).ToList();

            // Both lists need at least one row, since the first row is indexed directly.
            var EmployeeStatus = empAssignment.FirstOrDefault()["EmployeeStatus"].ToString();
            var EmployeeSubType = empAssignment.FirstOrDefault()["EmployeeSubType"].ToString();
            var EmployeeType = empAssignment.FirstOrDefault()["EmployeeType"].ToString();
            var PayrollArea = payBasic.FirstOrDefault()["PayrollArea"].ToString();
            var PayrollClass = payBasic.FirstOrDefault()["PayrollClass"].ToString();
            var PayrollGrade = payBasic.FirstOrDefault()["PayrollGrade"].ToString();
            var PayrollType = payBasic.FirstOrDefault()["PayrollType"].ToString();

            List<WageType> resultPersonalOvertime = new List<WageType>();
            foreach (var overtimeCUPRODitem in overtimeWageTypeConfs)
            {
                // Applies the same matching rule as the bracket method: conf.Base, Regular and
                // Taxable against the row's OvertimeType, DayType and WorkScheduleType, with the
                // row's validity covering the whole period.
                var matchingTimeCalculationRows=timeCalculationRows.AsParallel().Where(x => (x["OvertimeType"].ToString() != null && x["OvertimeType"].ToString() != "") &&
                                                                         (x["DayType"].ToString() != null && x["DayType"].ToString() != "") &&
                                                                         (x["WorkScheduleType"].ToString() != null && x["WorkScheduleType"].ToString() != "")
                                                                         &&
                                                                         (x["OvertimeType"].ToString().Equals(overtimeCUPRODitem.conf.Base)) &&
                                                                         (x["DayType"].ToString().Equals(overtimeCUPRODitem.conf.Regular)) &&
                                                                         (x["WorkScheduleType"].ToString().Equals(overtimeCUPRODitem.conf.Taxable))
                                                                         &&
                                                                         (Convert.ToDateTime(stStartPeriod) >= Convert.ToDateTime(x["StartDate"].ToString()) &&
                                               Convert.ToDateTime(stEndPeriod) <= Convert.ToDateTime(x["EndDate"].ToString()))
                                                                        )
                                                              .ToList();



                // Counts qualifying entries and repeat blocks, not hours.
                decimal ovrQty = 0m;


                foreach (var timecalculationConfitem in matchingTimeCalculationRows)
                {
                    // Each entry is tested against each matched row, so one entry can count under
                    // several rows.
                    foreach (var insidePersonalovermDataitem in personalOvertime)
                    {


                        if (insidePersonalovermDataitem.daytype != timecalculationConfitem["DayType"].ToString() || 
                        insidePersonalovermDataitem.wstype != timecalculationConfitem["WorkScheduleType"].ToString() || 
                        insidePersonalovermDataitem.overtime_data.OvertimeType != timecalculationConfitem["OvertimeType"].ToString())
                        continue;

                        

                        string endtime = insidePersonalovermDataitem.overtime_data.EndTime;
                        string starttime = insidePersonalovermDataitem.overtime_data.StartTime;
                        string dayB4 = insidePersonalovermDataitem.overtime_data.DayBeforeFlag;
                        
                        // Duration follows the bracket method: HHMM text, a lowercase "y" flag
                        // adding 24 hours to the end, and the result in hours rounded to two
                        // decimals.
                        int jamAkhir = int.Parse(endtime.Substring(0, 2));
                        int jamMulai = int.Parse(starttime.Substring(0, 2));
                        
                        if (dayB4 == "y")
                           jamAkhir += 24;
                        int jam = int.Parse((jamAkhir - jamMulai).ToString());

                        int menitAkhir = int.Parse(endtime.Substring(2, 2));
                        int menitMulai = int.Parse(starttime.Substring(2, 2));
                        int menit = int.Parse((menitAkhir - menitMulai).ToString());

                        decimal durationHr = (decimal)(jam * 100d) + (decimal)(menit * 100 / 60d);
                        durationHr = Math.Round(durationHr/100, 2);

                        //fixed number + >=minDur + repeat+ repeatDur
                        if (timecalculationConfitem["MinimalDuration"].ToString() != "")
                        {
                            // An empty MinimalDuration means the row never counts anything.
                            // Otherwise an entry counts once when its duration is at least the
                            // minimum, so a duration exactly equal to it qualifies.
                            if (durationHr >= Convert.ToDecimal(timecalculationConfitem["MinimalDuration"].ToString()))
                            {
                                ovrQty += 1;

                                // Repeatable must parse as a number, and only the value 1 enables
                                // extra counts. It is read only after the minimum is reached, so
                                // entries below the minimum never parse it.
                                if (Convert.ToDecimal(timecalculationConfitem["Repeatable"].ToString()) == 1)
                                {
                                    // Requiring RepeatableDuration above zero also keeps the
                                    // division below from dividing by zero; otherwise the entry
                                    // keeps its single count.
                                    if (Convert.ToDecimal(timecalculationConfitem["RepeatableDuration"].ToString()) > 0)
                                    {
                                        
                                        // Take a minimum of 2, a repeat length of 1.5 and a
                                        // 5.25-hour entry. That gives 3.25 beyond the minimum, and
                                        // 3.25 / 1.5 = 2.166..., floored to 2, so the entry adds 3
                                        // in total.
                                        var beyondMinimum = durationHr - Convert.ToDecimal(timecalculationConfitem["MinimalDuration"].ToString());
                                        var repeat = beyondMinimum / Convert.ToDecimal(timecalculationConfitem["RepeatableDuration"].ToString());
                                        // Floor discards a partial block, so 2.99 repeats count as
                                        // 2.
                                        repeat = Math.Floor(repeat);
                                        ovrQty += repeat;
                                    }
                                }
                            }
                                
                        }




                    }
                }

                // Period dates come from the request, while the configuration row keeps its own
                // dates in Configuration.
                WageType entity = new WageType();
                entity.StartDate = stStartPeriod;
                entity.EndDate = stEndPeriod;
                entity.Code = overtimeCUPRODitem.wage_type;
                entity.Description = overtimeCUPRODitem.WTDefinitionDesc;
                entity.Configuration = overtimeCUPRODitem.conf;
                entity.Number = ovrQty;
                entity.Rate = 0;
                entity.Amount = 0;


                resultPersonalOvertime.Add(entity);

            }

            // Returns one entry per configuration, with Number zero when nothing qualified.
            return resultPersonalOvertime;

        }
    }
}

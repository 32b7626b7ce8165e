/*
 * Supplies the small selector functions and row mappers that LINQ queries over row dictionaries
 * need, with each row keyed by column name. Wage data takes one path: a stored wage row and a
 * configuration row are joined in a ValuePair. ToWageTypeDecrypt copies them into a
 * WageTypeDecrypt, and ToWageType parses its amount text into a WageType with Rate and a rounded
 * Amount. Schedule data takes another path: a day row and a schedule row form a ValuePair, which
 * is crossed with every dayTypeConf row, filtered by date range and day type, and mapped to a
 * PersonalWorkShedule with a fixed public holiday from pubHolidayConf. The shared instance fields
 * (PCMEPEMPSTAT, wageTypesConf, PHRPYCU0300_, dayTypeConf, pubHolidayConf, isEncrypted,
 * _forceRetroMonth and _forceRetroYear) are only read here. Every column read uses the dictionary
 * indexer, so a missing column throws KeyNotFoundException.
 */
#region IMPORT CLASS
using System;
using System.Collections.Generic;
#endregion
using System.Data;
using System.Linq;
using SoldeVex.PriveBex.Core.Util;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;
using System.Globalization;
namespace SoldeVex.PriveBex.Business.PY
{
    #region CLASS DEFINITION
    public partial class PayrollExecution
    {
        #region CLASS VARIABLES

        /// <summary>
        /// Copies one configuration row into a PHRPYCU0300, mostly as text from ToString, so a
        /// DBNull value becomes an empty string and a null value throws NullReferenceException.
        /// Percentage is a direct unbox, so it needs a boxed decimal. MinAmount, MaxAmount and
        /// WTGeneratedPercentage go through Convert.ToDecimal on their text with the current thread
        /// culture. Empty text therefore throws FormatException, and the decimal separator the text
        /// needs depends on that culture, whereas ToWageType parses with en-US.
        /// </summary>
        private static PY_Contract.PHRPYCU0300 ToWageTypeConfiguration(Dictionary<string, object> row) => new PHRPYCU0300()
        {
                                                     StartDate = row["StartDate"].ToString(),
                                                     EndDate = row["EndDate"].ToString(),
                                                     WageTypeDefinition = row["WageTypeDefinition"].ToString(),
                                                     WTDefinitionDesc = row["WTDefinitionDesc"].ToString(),
                                                     CalculationDescription = row["CalculationDescription"].ToString(),
                                                     Sequence = row["Sequence"].ToString(),
                                                     GrossupSequence = row["GrossupSequence"].ToString(),
                                                     WageGroup = row["WageGroup"].ToString(),
                                                     Type = row["Type"].ToString(),
                                                     Regular = row["Regular"].ToString(),
                                                     Taxable = row["Taxable"].ToString(),
                                                     PreTax = row["PreTax"].ToString(),
                                                     Valuation = row["Valuation"].ToString(),
                                                     Overwrite = row["Overwrite"].ToString(),
                                                     IsPesangon = row["IsPesangon"].ToString(),
                                                     Base = row["Base"].ToString(),
                                                     Percentage = (decimal)row["Percentage"],
                                                     MinAmount = Convert.ToDecimal(row["MinAmount"].ToString()),
                                                     MaxAmount = Convert.ToDecimal(row["MaxAmount"].ToString()),
                                                     AmountRangeMsgType = row["AmountRangeMsgType"].ToString(),
                                                     TaxSubsidy = row["TaxSubsidy"].ToString(),
                                                     Prorate1 = row["Prorate1"].ToString(),
                                                     Prorate2 = row["Prorate2"].ToString(),
                                                     Prorate3 = row["Prorate3"].ToString(),
                                                     ProrateType = row["ProrateType"].ToString(),
                                                     ProrateMethod = row["ProrateMethod"].ToString(),
                                                     DebitAcc = row["DebitAcc"].ToString(),
                                                     CreditAcc = row["CreditAcc"].ToString(),
                                                     BudgetAcc = row["BudgetAcc"].ToString(),
                                                     IncludeToBudget = row["IncludeToBudget"].ToString(),
                                                     IncludeToVacancyBudget = row["IncludeToVacancyBudget"].ToString(),
                                                     SPTNo = row["SPTNo"].ToString(),
                                                     RecapNo = row["RecapNo"].ToString(),
                                                     IsActive = row["IsActive"].ToString(),
                                                     Deduction = row["Deduction"].ToString(),
                                                     DeductionPercentage = row["DeductionPercentage"].ToString(),
                                                     WageTypeGenerated = row["WageTypeGenerated"].ToString(),
                                                     WTGeneratedPercentage = Convert.ToDecimal(row["WTGeneratedPercentage"].ToString()),
                                                     WageTypeForeign = row["WageTypeForeign"].ToString(),
                                                     WTForeignConvType = row["WTForeignConvType"].ToString(),
                                                     Notes = row["Notes"].ToString(),
                                                     CreateBy = row["CreateBy"].ToString(),
                                                     CreateDate = row["CreateDate"].ToString(),
                                                     ChangeBy = row["ChangeBy"].ToString(),
                                                     ChangeDate = row["ChangeDate"].ToString()
                                                 };
        /// <summary>
        /// Identity projection that returns the same dictionary instance, not a copy, so a change
        /// made through the result also changes the source row; SelectRow2 to SelectRow6 behave the
        /// same way.
        /// </summary>
        private static Dictionary<string, object> SelectRow1(Dictionary<string, object> row) => (row);
        /// <summary>
        /// True only when both the Month and Year columns match the forced retro fields as exact,
        /// case-sensitive text, so a Month of "3" does not match a forced month of "03" and the
        /// reverse also fails; a DBNull Month or Year becomes an empty string and matches only an
        /// empty field value.
        /// </summary>
        private bool IsForcedRetroPeriod(Dictionary<string, object> row) => row["Month"].ToString() == _forceRetroMonth && row["Year"].ToString() == _forceRetroYear;
        /// <summary>
        /// Returns the EndDate column as text; a DBNull value yields an empty string, which sorts
        /// before any date text in an ordinal or culture comparison.
        /// </summary>
        private static string GetAssignmentEndDate(Dictionary<string, object> row) => row["EndDate"].ToString();
        /// <summary>
        /// Identity selector like SelectRow1.
        /// </summary>
        private static Dictionary<string, object> SelectRow2(Dictionary<string, object> row) => (row);
        private static Dictionary<string, object> SelectRow3(Dictionary<string, object> row) => (row);
        /// <summary>
        /// Returns the StartDate column as text, the counterpart of GetAssignmentEndDate with the
        /// same empty-string result for DBNull.
        /// </summary>
        private static string GetAssignmentStartDate(Dictionary<string, object> row) => row["StartDate"].ToString();
        /// <summary>
        /// Identity selector like SelectRow1.
        /// </summary>
        private static Dictionary<string, object> SelectRow4(Dictionary<string, object> row) => (row);
        private static Dictionary<string, object> SelectRow5(Dictionary<string, object> row) => (row);
        private static Dictionary<string, object> SelectRow6(Dictionary<string, object> row) => (row);
        /// <summary>
        /// Returns StartDate as the stored object, not as text, so any ordering or equality on the
        /// result follows the boxed runtime type instead of string comparison.
        /// </summary>
        private static object GetStartDateValue1(Dictionary<string, object> row) => row["StartDate"];
        /// <summary>
        /// EndDate counterpart of GetStartDateValue1, also returned unconverted.
        /// </summary>
        private static object GetEndDateValue1(Dictionary<string, object> row) => row["EndDate"];
        /// <summary>
        /// Ignores its row argument and returns every PCMEPEMPSTAT row as a parallel query, so
        /// pairing each input row with the result forms a full cross product that
        /// IsSameEmployeeStatus can narrow; a parallel query gives no ordering guarantee.
        /// </summary>
        private IEnumerable<Dictionary<string, object>> GetEmployeeStatusRows(Dictionary<string, object> row) => PCMEPEMPSTAT.AsParallel();
        /// <summary>
        /// Wraps both rows in one ValuePair so that the predicate and key selector after it can
        /// read the two sides through x and y.
        /// </summary>
        private static ValuePair<Dictionary<string, object>, Dictionary<string, object>> PairEmployeeStatus(Dictionary<string, object> first, Dictionary<string, object> second) => new ValuePair<Dictionary<string, object>, Dictionary<string, object>>(first, second);
        /// <summary>
        /// Compares EmployeeStatus text on both sides with ordinal, case-sensitive equality; two
        /// DBNull values compare equal because both become empty strings.
        /// </summary>
        private static bool IsSameEmployeeStatus(ValuePair<Dictionary<string, object>, Dictionary<string, object>> pair) => pair.x["EmployeeStatus"].ToString() == pair.y["EmployeeStatus"].ToString();
        /// <summary>
        /// Keys the pair by the EmployeeID of the x side only; the y row's EmployeeID is not
        /// consulted.
        /// </summary>
        private static string GetPairedEmployeeId(ValuePair<Dictionary<string, object>, Dictionary<string, object>> pair) => pair.x["EmployeeID"].ToString();
        /// <summary>
        /// Same raw StartDate projection as GetStartDateValue1.
        /// </summary>
        private static object GetStartDateValue2(Dictionary<string, object> row) => row["StartDate"];
        /// <summary>
        /// Same raw EndDate projection as GetEndDateValue1.
        /// </summary>
        private static object GetEndDateValue2(Dictionary<string, object> row) => row["EndDate"];
        /// <summary>
        /// True when the configuration names a foreign wage type; an empty or whitespace-only
        /// WageTypeForeign counts as none. It reads Configuration without a null check, and
        /// ToWageType copies Configuration from a WageTypeDecrypt, where ToWageTypeDecrypt always
        /// sets it. HasForeignWageType has the same body.
        /// </summary>
        private static bool HasForeignWageType1(PY_Contract.WageType wageType) => !string.IsNullOrWhiteSpace(wageType.Configuration.WageTypeForeign);
        /// <summary>
        /// Cross-join source over wageTypesConf; like GetEmployeeStatusRows it ignores its argument
        /// and returns a parallel query with no promised order.
        /// </summary>
        private IEnumerable<Dictionary<string, object>> GetWageTypeConfigRows(Dictionary<string, object> row) => wageTypesConf.AsParallel();
        /// <summary>
        /// Joins a wage row and a configuration row into the ValuePair shape that
        /// ToWageTypeDecrypt, GetPairedStartDate and GetPairedEndDate read.
        /// </summary>
        private static ValuePair<Dictionary<string, object>, Dictionary<string, object>> PairWageTypeConfig(Dictionary<string, object> first, Dictionary<string, object> second) => new ValuePair<Dictionary<string, object>, Dictionary<string, object>>(first, second);
        /// <summary>
        /// Reads StartDate from the x side only, so the validity dates of the configuration row on
        /// the y side play no part in this key.
        /// </summary>
        private static string GetPairedStartDate(ValuePair<Dictionary<string, object>, Dictionary<string, object>> pair) => pair.x["StartDate"].ToString();
        /// <summary>
        /// EndDate counterpart of GetPairedStartDate, also read from x.
        /// </summary>
        private static string GetPairedEndDate(ValuePair<Dictionary<string, object>, Dictionary<string, object>> pair) => pair.x["EndDate"].ToString();
        /// <summary>
        /// Builds a wage type from x, the stored wage row, and y, its configuration row. Number and
        /// Percentage are direct casts, so the column must hold a boxed decimal; a DBNull or an int
        /// value throws InvalidCastException. Flag is the first character of Valuation, so an empty
        /// Valuation throws ArgumentOutOfRangeException. Unlike ToWageTypeConfiguration, a blank
        /// MinAmount, MaxAmount or WTGeneratedPercentage becomes 0 here instead of throwing.
        /// </summary>
        private static PY_Contract.WageTypeDecrypt ToWageTypeDecrypt(ValuePair<Dictionary<string, object>, Dictionary<string, object>> pair) => new WageTypeDecrypt
        {
            StartDate = pair.x["StartDate"].ToString(),
            EndDate = pair.x["EndDate"].ToString(),
            Code = pair.x["WageType"].ToString(),
            Description = pair.y["WTDefinitionDesc"].ToString(),
            Number = (decimal)pair.x["Number"],
            Amount = pair.x["Amount"].ToString(),
            Curr = pair.x["Currency"].ToString(),
            Flag = pair.y["Valuation"].ToString().Substring(0, 1),
            Configuration = new PHRPYCU0300()
            {
                StartDate = pair.y["StartDate"].ToString(),
                EndDate = pair.y["EndDate"].ToString(),
                WageTypeDefinition = pair.y["WageTypeDefinition"].ToString(),
                WTDefinitionDesc = pair.y["WTDefinitionDesc"].ToString(),
                CalculationDescription = pair.y["CalculationDescription"].ToString(),
                Sequence = pair.y["Sequence"].ToString(),
                GrossupSequence = pair.y["GrossupSequence"].ToString(),
                WageGroup = pair.y["WageGroup"].ToString(),
                Type = pair.y["Type"].ToString(),
                Regular = pair.y["Regular"].ToString(),
                Taxable = pair.y["Taxable"].ToString(),
                PreTax = pair.y["PreTax"].ToString(),
                Valuation = pair.y["Valuation"].ToString(),
                Overwrite = pair.y["Overwrite"].ToString(),
                IsPesangon = pair.y["IsPesangon"].ToString(),
                Base = pair.y["Base"].ToString(),
                Percentage = (decimal)pair.y["Percentage"],
                MinAmount = Convert.ToDecimal(string.IsNullOrEmpty(pair.y["MinAmount"].ToString()) ? "0" : pair.y["MinAmount"].ToString()),
                MaxAmount = Convert.ToDecimal(string.IsNullOrEmpty(pair.y["MaxAmount"].ToString()) ? "0" : pair.y["MaxAmount"].ToString()),
                AmountRangeMsgType = pair.y["AmountRangeMsgType"].ToString(),
                TaxSubsidy = pair.y["TaxSubsidy"].ToString(),
                Prorate1 = pair.y["Prorate1"].ToString(),
                Prorate2 = pair.y["Prorate2"].ToString(),
                Prorate3 = pair.y["Prorate3"].ToString(),
                ProrateType = pair.y["ProrateType"].ToString(),
                ProrateMethod = pair.y["ProrateMethod"].ToString(),
                DebitAcc = pair.y["DebitAcc"].ToString(),
                CreditAcc = pair.y["CreditAcc"].ToString(),
                BudgetAcc = pair.y["BudgetAcc"].ToString(),
                IncludeToBudget = pair.y["IncludeToBudget"].ToString(),
                IncludeToVacancyBudget = pair.y["IncludeToVacancyBudget"].ToString(),
                SPTNo = pair.y["SPTNo"].ToString(),
                RecapNo = pair.y["RecapNo"].ToString(),
                IsActive = pair.y["IsActive"].ToString(),
                Deduction = pair.y["Deduction"].ToString(),
                DeductionPercentage = pair.y["DeductionPercentage"].ToString(),
                WageTypeGenerated = pair.y["WageTypeGenerated"].ToString(),
                WTGeneratedPercentage = Convert.ToDecimal(string.IsNullOrEmpty(pair.y["WTGeneratedPercentage"].ToString()) ? "0" : pair.y["WTGeneratedPercentage"].ToString()),
                WageTypeForeign = pair.y["WageTypeForeign"].ToString(),
                WTForeignConvType = pair.y["WTForeignConvType"].ToString(),
                Notes = pair.y["Notes"].ToString(),
                CreateBy = pair.y["CreateBy"].ToString(),
                CreateDate = pair.y["CreateDate"].ToString(),
                ChangeBy = pair.y["ChangeBy"].ToString(),
                ChangeDate = pair.y["ChangeDate"].ToString()
            }
        };
        /// <summary>
        /// Rate is the parsed amount text, and Amount is Number times Rate rounded to
        /// HR_PY_TAX_ROUNDING_DECIMAL places. Math.Round defaults to round-half-to-even, so with 2
        /// places, Number 1.5 and amount text "10.25" give 15.375, which becomes 15.38. When
        /// isEncrypted is exactly "1", the text first goes through SQLUtil.SDE with a constant
        /// string argument, once for Rate and again for Amount. Any other isEncrypted value parses
        /// it as is. Parsing uses en-US with number style, so "1,500.25" reads as 1500.25, "10,25"
        /// reads as 1025, and empty text throws FormatException.
        /// </summary>
        private PY_Contract.WageType ToWageType(WageTypeDecrypt decrypted) => new WageType
        {
            Code = decrypted.Code,
            StartDate = decrypted.StartDate,
            EndDate = decrypted.EndDate,
            Description = decrypted.Description,
            Number = decrypted.Number,
            Rate = isEncrypted == "1" ? decimal.Parse(SQLUtil.SDE(decrypted.Amount, "ENCRYPTION_KEY_PLACEHOLDER"), CultureInfo.CreateSpecificCulture("en-US")) : decimal.Parse(decrypted.Amount, CultureInfo.CreateSpecificCulture("en-US")),
            Amount = isEncrypted == "1" ? System.Math.Round(decrypted.Number * decimal.Parse(SQLUtil.SDE(decrypted.Amount, "ENCRYPTION_KEY_PLACEHOLDER"), CultureInfo.CreateSpecificCulture("en-US")), HR_PY_TAX_ROUNDING_DECIMAL) : System.Math.Round(decrypted.Number * decimal.Parse(decrypted.Amount, CultureInfo.CreateSpecificCulture("en-US")), HR_PY_TAX_ROUNDING_DECIMAL),
            Curr = decrypted.Curr,
            Flag = decrypted.Flag,
            Configuration = decrypted.Configuration
        };
        /// <summary>
        /// Key selector giving the wage type code; duplicate codes are not merged here.
        /// </summary>
        private static string GetWageTypeCode(PY_Contract.WageType wageType) => wageType.Code;
        /// <summary>
        /// Value selector giving Amount, which ToWageType has already rounded, so a sum of these
        /// values adds rounded figures.
        /// </summary>
        private static decimal GetWageTypeAmount(PY_Contract.WageType wageType) => wageType.Amount;
        /// <summary>
        /// Same test as HasForeignWageType1, with the same reliance on a non-null Configuration.
        /// </summary>
        private static bool HasForeignWageType(PY_Contract.WageType wageType) => !string.IsNullOrWhiteSpace(wageType.Configuration.WageTypeForeign);
        /// <summary>
        /// Text projection of StartDate, with an empty string for DBNull.
        /// </summary>
        private static string GetPayBasicStartDate(Dictionary<string, object> row) => row["StartDate"].ToString();
        /// <summary>
        /// Text projection of EndDate, with an empty string for DBNull.
        /// </summary>
        private static string GetPayBasicEndDate(Dictionary<string, object> row) => row["EndDate"].ToString();
        /// <summary>
        /// Cross-join source that ignores its argument and returns every PHRPYCU0300_ row as an
        /// unordered parallel query.
        /// </summary>
        private IEnumerable<Dictionary<string, object>> GetWageTypeDefinitionRows(Dictionary<string, object> row) => PHRPYCU0300_.AsParallel();
        /// <summary>
        /// Wraps the row and one PHRPYCU0300_ row together in a WageTypeDefinitionPair.
        /// </summary>
        private static WageTypeDefinitionPair<Dictionary<string, object>, Dictionary<string, object>> PairWageTypeDefinition(Dictionary<string, object> first, Dictionary<string, object> second) => new WageTypeDefinitionPair<Dictionary<string, object>, Dictionary<string, object>>(first, second);
        /// <summary>
        /// Text projection of StartDate; a yyyyMMdd value sorts by date under string comparison.
        /// </summary>
        private static string GetRecordStartDate(Dictionary<string, object> row) => row["StartDate"].ToString();
        /// <summary>
        /// Text projection of EndDate, with the same yyyyMMdd ordering.
        /// </summary>
        private static string GetRecordEndDate(Dictionary<string, object> row) => row["EndDate"].ToString();
        /// <summary>
        /// Schedule StartDate as text.
        /// </summary>
        private static string GetScheduleStartDate(Dictionary<string, object> row) => row["StartDate"].ToString();
        /// <summary>
        /// Schedule EndDate as text.
        /// </summary>
        private static string GetScheduleEndDate(Dictionary<string, object> row) => row["EndDate"].ToString();
        /// <summary>
        /// Pairs a personal day row with a schedule row. IsMatchingPersonalDayType and
        /// ToPersonalDayWorkSchedule then read the day's StartDate and DayType from x and the
        /// schedule's dates and WorkScheduleType from y.
        /// </summary>
        private static ValuePair<Dictionary<string, object>, Dictionary<string, object>> PairPersonalDayWithSchedule(Dictionary<string, object> first, Dictionary<string, object> second) => new ValuePair<Dictionary<string, object>, Dictionary<string, object>>(first, second);
        /// <summary>
        /// Ignores the pair and returns every day-type row, so each day-and-schedule pair is
        /// crossed with all of dayTypeConf before IsMatchingPersonalDayType narrows it.
        /// </summary>
        private IEnumerable<Dictionary<string, object>> GetDayTypeRowsForPersonalDay(ValuePair<Dictionary<string, object>, Dictionary<string, object>> pair) => dayTypeConf.AsParallel();
        /// <summary>
        /// Adds one day-type row to the day-and-schedule pair, reachable as z beside
        /// SchedulePair().
        /// </summary>
        private static PersonalDayWithDayType<ValuePair<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> PairPersonalDayWithDayType(ValuePair<Dictionary<string, object>, Dictionary<string, object>> pair, Dictionary<string, object> dayType) => new PersonalDayWithDayType<ValuePair<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>>(pair, dayType);
        /// <summary>
        /// Keeps a combination when the day's StartDate lies in the schedule's inclusive StartDate
        /// to EndDate range, compared as text with String.CompareTo, and the day's DayType equals
        /// the day-type row's DayType. For yyyyMMdd values the text order matches date order, so a
        /// day equal to either bound passes. The day-type row's own StartDate and EndDate are not
        /// checked, so every version of a matching DayType passes.
        /// </summary>
        private static bool IsMatchingPersonalDayType(PersonalDayWithDayType<ValuePair<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> item) => item.SchedulePair().y["StartDate"].ToString().CompareTo(item.SchedulePair().x["StartDate"].ToString()) <= 0 && item.SchedulePair().y["EndDate"].ToString().CompareTo(item.SchedulePair().x["StartDate"].ToString()) >= 0 && item.SchedulePair().x["DayType"].ToString() == item.z["DayType"].ToString();
        /// <summary>
        /// The public holiday is looked up only among rows whose Fixed is "1" and whose Date equals
        /// characters 4 to 7 of the schedule StartDate. That StartDate must be at least 8
        /// characters long or Substring throws. It is compared as yyyyMMdd text with the holiday
        /// StartDate and EndDate. The holiday range is inclusive at both ends.
        /// FirstOrDefault yields null when no holiday matches and the first one in pubHolidayConf
        /// order when several match.
        /// </summary>
        private PY_Contract.PersonalWorkShedule ToPersonalDayWorkSchedule(PersonalDayWithDayType<ValuePair<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> item) => new PersonalWorkShedule()
        {
            DateSpecified = item.SchedulePair().x["StartDate"].ToString(),
            WorkSheduleType = item.SchedulePair().y["WorkScheduleType"].ToString(),
            DayType = new PHRTMDAYTYP()
            {
                StartDate = item.z["StartDate"].ToString(),
                EndDate = item.z["EndDate"].ToString(),
                DayType = item.z["DayType"].ToString(),
                DayTypeDescription = item.z["DayTypeDescription"].ToString(),
                Flag = item.z["Flag"].ToString(),
                StartTime = item.z["StartTime"].ToString(),
                EndTime = item.z["EndTime"].ToString(),
                StartBreak = item.z["StartBreak"].ToString(),
                EndBreak = item.z["EndBreak"].ToString(),
                DailyWorkHour = item.z["DailyWorkHour"].ToString(),
                Notes = item.z["Notes"].ToString(),
                CreateBy = item.z["CreateBy"].ToString(),
                CreateDate = item.z["CreateDate"].ToString(),
                ChangeBy = item.z["ChangeBy"].ToString(),
                ChangeDate = item.z["ChangeDate"].ToString()
            },
            PublicHoliday = pubHolidayConf.Where(f => f["Fixed"].ToString() == "1" && f["Date"].ToString() == item.SchedulePair().x["StartDate"].ToString().Substring(4, 4) && f["StartDate"].ToString().CompareTo(item.SchedulePair().x["StartDate"].ToString()) <= 0 && f["EndDate"].ToString().CompareTo(item.SchedulePair().x["StartDate"].ToString()) >= 0).Select(t => new PHRTMPUBHOL()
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
        };
        /// <summary>
        /// Builds the day-and-schedule pair for the second schedule shape, with the same x and y
        /// roles as PairPersonalDayWithSchedule.
        /// </summary>
        private static ValuePair<Dictionary<string, object>, Dictionary<string, object>> PairWorkSchedule2(Dictionary<string, object> first, Dictionary<string, object> second) => new ValuePair<Dictionary<string, object>, Dictionary<string, object>>(first, second);
        /// <summary>
        /// Cross-join source for the second shape; it ignores the pair and returns every
        /// dayTypeConf row in parallel.
        /// </summary>
        private IEnumerable<Dictionary<string, object>> GetDayTypeRows2(ValuePair<Dictionary<string, object>, Dictionary<string, object>> pair) => dayTypeConf.AsParallel();
        /// <summary>
        /// Its result type is the parameter type of IsMatchingDayType2 and ToPersonalWorkSchedule2.
        /// </summary>
        private static n<ValuePair<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> PairDayType2(ValuePair<Dictionary<string, object>, Dictionary<string, object>> pair, Dictionary<string, object> dayType) => new n<ValuePair<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>>(pair, dayType);
        /// <summary>
        /// Same range and day type test as IsMatchingPersonalDayType, applied to the second schedule
        /// shape.
        /// </summary>
        private static bool IsMatchingDayType2(n<ValuePair<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> item) => item.SchedulePair().y["StartDate"].ToString().CompareTo(item.SchedulePair().x["StartDate"].ToString()) <= 0 && item.SchedulePair().y["EndDate"].ToString().CompareTo(item.SchedulePair().x["StartDate"].ToString()) >= 0 && item.SchedulePair().x["DayType"].ToString() == item.z["DayType"].ToString();
        /// <summary>
        /// Same mapping and holiday lookup as ToPersonalDayWorkSchedule, including the need for a
        /// StartDate of at least 8 characters.
        /// </summary>
        private PY_Contract.PersonalWorkShedule ToPersonalWorkSchedule2(n<ValuePair<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> item) => new PersonalWorkShedule()
        {
            DateSpecified = item.SchedulePair().x["StartDate"].ToString(),
            WorkSheduleType = item.SchedulePair().y["WorkScheduleType"].ToString(),
            DayType = new PHRTMDAYTYP()
            {
                StartDate = item.z["StartDate"].ToString(),
                EndDate = item.z["EndDate"].ToString(),
                DayType = item.z["DayType"].ToString(),
                DayTypeDescription = item.z["DayTypeDescription"].ToString(),
                Flag = item.z["Flag"].ToString(),
                StartTime = item.z["StartTime"].ToString(),
                EndTime = item.z["EndTime"].ToString(),
                StartBreak = item.z["StartBreak"].ToString(),
                EndBreak = item.z["EndBreak"].ToString(),
                DailyWorkHour = item.z["DailyWorkHour"].ToString(),
                Notes = item.z["Notes"].ToString(),
                CreateBy = item.z["CreateBy"].ToString(),
                CreateDate = item.z["CreateDate"].ToString(),
                ChangeBy = item.z["ChangeBy"].ToString(),
                ChangeDate = item.z["ChangeDate"].ToString()
            },
            PublicHoliday = pubHolidayConf.Where(f => f["Fixed"].ToString() == "1" && f["Date"].ToString() == item.SchedulePair().x["StartDate"].ToString().Substring(4, 4) && f["StartDate"].ToString().CompareTo(item.SchedulePair().x["StartDate"].ToString()) <= 0 && f["EndDate"].ToString().CompareTo(item.SchedulePair().x["StartDate"].ToString()) >= 0).Select(t => new PHRTMPUBHOL()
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
        };
        /// <summary>
        /// Pairs a calendar day row with a schedule row. ToCalendarDayWorkSchedule reads
        /// DateSpecified from x and WorkScheduleType from y, so the x row needs a DateSpecified
        /// column of at least 8 characters for its holiday key.
        /// </summary>
        private static ValuePair<Dictionary<string, object>, Dictionary<string, object>> PairCalendarDayWithSchedule(Dictionary<string, object> first, Dictionary<string, object> second) => new ValuePair<Dictionary<string, object>, Dictionary<string, object>>(first, second);
        /// <summary>
        /// Returns dayTypeConf without AsParallel, so this cross join keeps source order. The
        /// AsParallel versions in GetDayTypeRowsForPersonalDay and GetDayTypeRows2 do not promise any order.
        /// </summary>
        private IEnumerable<Dictionary<string, object>> GetDayTypeRowsForCalendarDay(ValuePair<Dictionary<string, object>, Dictionary<string, object>> pair) => dayTypeConf;
        /// <summary>
        /// Adds one day-type row to the calendar-day pair, read as z in ToCalendarDayWorkSchedule.
        /// </summary>
        private static CalendarDayWithDayType<ValuePair<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> PairCalendarDayWithDayType(ValuePair<Dictionary<string, object>, Dictionary<string, object>> pair, Dictionary<string, object> dayType) => new CalendarDayWithDayType<ValuePair<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>>(pair, dayType);
        /// <summary>
        /// Here the date comes from the DateSpecified column, not StartDate, for the day shown, the
        /// Substring(4, 4) holiday key and both holiday date comparisons. Unlike the first two shapes,
        /// no matching predicate is shown for this shape.
        /// </summary>
        private PY_Contract.PersonalWorkShedule ToCalendarDayWorkSchedule(CalendarDayWithDayType<ValuePair<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> item) => new PersonalWorkShedule()
        {
            DateSpecified = item.SchedulePair().x["DateSpecified"].ToString(),
            WorkSheduleType = item.SchedulePair().y["WorkScheduleType"].ToString(),
            DayType = new PHRTMDAYTYP()
            {
                StartDate = item.z["StartDate"].ToString(),
                EndDate = item.z["EndDate"].ToString(),
                DayType = item.z["DayType"].ToString(),
                DayTypeDescription = item.z["DayTypeDescription"].ToString(),
                Flag = item.z["Flag"].ToString(),
                StartTime = item.z["StartTime"].ToString(),
                EndTime = item.z["EndTime"].ToString(),
                StartBreak = item.z["StartBreak"].ToString(),
                EndBreak = item.z["EndBreak"].ToString(),
                DailyWorkHour = item.z["DailyWorkHour"].ToString(),
                Notes = item.z["Notes"].ToString(),
                CreateBy = item.z["CreateBy"].ToString(),
                CreateDate = item.z["CreateDate"].ToString(),
                ChangeBy = item.z["ChangeBy"].ToString(),
                ChangeDate = item.z["ChangeDate"].ToString()
            },
            PublicHoliday = pubHolidayConf.Where(f => f["Fixed"].ToString() == "1" && f["Date"].ToString() == item.SchedulePair().x["DateSpecified"].ToString().Substring(4, 4) && f["StartDate"].ToString().CompareTo(item.SchedulePair().x["DateSpecified"].ToString()) <= 0 && f["EndDate"].ToString().CompareTo(item.SchedulePair().x["DateSpecified"].ToString()) >= 0).Select(t => new PHRTMPUBHOL()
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
        };
        /// <summary>
        /// Builds the day-and-schedule pair for the fourth schedule shape, which is later crossed
        /// with GetDayTypeRows4.
        /// </summary>
        private static ValuePair<Dictionary<string, object>, Dictionary<string, object>> PairWorkSchedule4(Dictionary<string, object> first, Dictionary<string, object> second) => new ValuePair<Dictionary<string, object>, Dictionary<string, object>>(first, second);
        /// <summary>
        /// Sequential like GetDayTypeRowsForCalendarDay, so the results follow dayTypeConf order.
        /// </summary>
        private IEnumerable<Dictionary<string, object>> GetDayTypeRows4(ValuePair<Dictionary<string, object>, Dictionary<string, object>> pair) => dayTypeConf;
        /// <summary>
        /// Combines the fourth-shape pair with one day-type row taken from GetDayTypeRows4 in
        /// dayTypeConf order.
        /// </summary>
        private static p<ValuePair<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> PairDayType4(ValuePair<Dictionary<string, object>, Dictionary<string, object>> pair, Dictionary<string, object> dayType) => new p<ValuePair<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>>(pair, dayType);
        #endregion
    }
    #endregion
}

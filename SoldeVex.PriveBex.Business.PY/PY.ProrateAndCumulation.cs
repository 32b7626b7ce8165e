/*
 * Compares objects member by member through reflection, counts days for prorating and builds
 * cumulated wage types from configuration tables. The day-count methods take dates as strings:
 * they parse them with DateConverter for calendar spans and compare them with String.Compare to
 * filter schedule entries. Method "CD" counts calendar days and "WD" counts schedule entries. A
 * base of "C" reads a fixed count from GetPayrollParam, and a base of "A" computes the count from
 * the dates or the schedule. GetCumulationWT reads the shared configuration fields wageTypesConf
 * and cumulationConf and leaves both unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using SoldeVex.PriveBex.Core.Util;

namespace SoldeVex.PriveBex.Business.PY
{
  public partial class PY
  {
    /// <summary>
    /// Returns true when every compared public field and property of the two objects has the same
    /// string form; include, when non-empty, limits the members compared, and exclude removes
    /// members after that.
    /// </summary>
    public static bool DataEqual<T>(T obj1, T obj2, string[] include, string[] exclude)
    {
      // Members come from obj1's runtime type, so obj1 must not be null and obj2 must carry the
      // same members.
      Type type = obj1.GetType();
      object value1, value2;
      FieldInfo[] Fields = type.GetFields();
      for (int i = 0; i < Fields.Length; i++)
      {
        // Both values are read before the include and exclude checks, so every public field is
        // read even when it is filtered out.
        value1 = Fields[i].GetValue(obj1);
        value2 = Fields[i].GetValue(obj2);
        if (include.Length > 0 && !(include.ToList().Exists(a => Fields[i].Name == a)))
          continue;
        if ((exclude.ToList().Exists(a => Fields[i].Name == a)))
          continue;
        // Two nulls count as equal, and a single null counts as a difference. Otherwise ToString
        // decides, so the decimals 1.0 and 1.00 differ ("1.0" against "1.00"), while values of
        // different types with the same text count as equal.
        if (value1 == null && value2 == null) { }
        else if (value1 == null && value2 != null)
          return false;
        else if (value1 != null && value2 == null)
          return false;
        else if (value1.ToString() != value2.ToString())
          return false;
      }

      PropertyInfo[] properties = type.GetProperties();
      for (int i = 0; i < properties.Length; i++)
      {
        // These two property names are skipped even when include lists them.
        if (properties[i].Name == "EntityKey")
          continue;
        if (properties[i].Name == "EntityState")
          continue;

        value1 = properties[i].GetValue(obj1, null);
        value2 = properties[i].GetValue(obj2, null);
        if (include.Length > 0 && !(include.ToList().Exists(a => properties[i].Name == a)))
          continue;
        if ((exclude.ToList().Exists(a => properties[i].Name == a)))
          continue;
        if (value1 == null && value2 == null) { }
        else if (value1 == null && value2 != null)
          return false;
        else if (value1 != null && value2 == null)
          return false;
        else if (value1.ToString() != value2.ToString())
          return false;
      }
      // Also true when the filters left no member to compare.
      return true;
    }

    /// <summary>
    /// Counts days in the inclusive range stDate to eDate. Any method other than "CD" or "WD"
    /// leaves the starting value of 1.
    /// </summary>
    public int GetWorkingDay(List<PY_Contract.PersonalWorkShedule> persWS, string stDate, string eDate, String method)
    {
      int totalDate = 1;
      DateTime stDT = DateConverter.Instance.DateStrDB8ToDatetime(stDate);
      DateTime edDT = DateConverter.Instance.DateStrDB8ToDatetime(eDate);

      if (method == "CD")
      {
        // Inclusive span: a start and an end 29 days apart give 30.
        totalDate = (edDT.Subtract(stDT)).Days + 1;
      }
      if (method == "WD")
      {
        // Counts schedule entries, not distinct dates, so two entries for one date count twice. An
        // entry counts only when its Adjustment is exactly empty; a null Adjustment is not
        // counted.
        totalDate = persWS.AsParallel().Where(a => String.Compare(a.Date, stDate) >= 0 && String.Compare(a.Date, eDate) <= 0 && a.Adjustment == "").Count();
      }

      return totalDate;
    }

    /// <summary>
    /// Returns the base day count for the method and base pair. Any other pair, for example base
    /// "C" with method "XX", returns 1.
    /// </summary>
    public int GetBaseProrate(List<PY_Contract.PersonalWorkShedule> persWS, String method, string @base, string stDate, string eDate)
    {
      int totalDate = 1;
      DateTime stDT = DateConverter.Instance.DateStrDB8ToDatetime(stDate);
      DateTime edDT = DateConverter.Instance.DateStrDB8ToDatetime(eDate);

      if (method == "CD")
      {
        if (@base == "C")
        {
          // Missing or non-numeric parameter text makes TryParse fail, so the calendar-day base
          // falls back to 30.
          string fix = GetPayrollParam(stDate, eDate, "BASEPRORATEFIXCD");
          int tempInt;
          if (!int.TryParse(fix, out tempInt)) tempInt = 30;
          totalDate = tempInt;
        }
        if (@base == "A")
        {
          totalDate = (edDT.Subtract(stDT)).Days + 1;
        }
      }
      if (method == "WD")
      {
        if (@base == "C")
        {
          string fix = GetPayrollParam(stDate, eDate, "BASEPRORATEFIXWD");
          int tempInt;
          // Same fallback pattern for working days, with a default of 22.
          if (!int.TryParse(fix, out tempInt)) tempInt = 22;
          totalDate = tempInt;
        }
        if (@base == "A")
        {
          // An entry in range counts when any of its 31 columns equals "56". Each entry counts at
          // most once, however many of its columns match.
          totalDate = persWS.AsParallel().Where(a => String.Compare(a.Date, stDate) >= 0 && String.Compare(a.Date, eDate) <= 0 && (a.Col1 == "56" || a.Col2 == "56" || a.Col3 == "56" || a.Col4 == "56" || a.Col5 == "56" || a.Col6 == "56" || a.Col7 == "56" || a.Col8 == "56" || a.Col9 == "56" || a.Col10 == "56" || a.Col11 == "56" || a.Col12 == "56" || a.Col13 == "56" || a.Col14 == "56" || a.Col15 == "56" || a.Col16 == "56" || a.Col17 == "56" || a.Col18 == "56" || a.Col19 == "56" || a.Col20 == "56" || a.Col21 == "56" || a.Col22 == "56" || a.Col23 == "56" || a.Col24 == "56" || a.Col25 == "56" || a.Col26 == "56" || a.Col27 == "56" || a.Col28 == "56" || a.Col29 == "56" || a.Col30 == "56" || a.Col31 == "56")).Count();
        }
      }

      return totalDate;
    }

    /// <summary>
    /// Builds new wage types from the latest amount of each input code, weighted by cumulationConf
    /// percentages, summed per target code and then scaled by the period's wageTypesConf row for
    /// that target. The input wage types themselves are not returned.
    /// </summary>
    public List<PY_Contract.WageType> GetCumulationWT(List<PY_Contract.WageType> wtList, string startPeriod, string endPeriod)
    {
      // The rules valid for this period, kept apart from the shared configuration field, which a
      // later period still needs whole. EndDate must be strictly after endPeriod.
      var periodWageTypesConf = wageTypesConf.AsParallel().Where(a => String.Compare(a["StartDate"].ToString(), startPeriod) <= 0 && String.Compare(a["EndDate"].ToString(), endPeriod) > 0).ToList();

      // Keeps one entry per Code, the one with the greatest EndDate. OrderByDescending is stable
      // and GroupBy keeps that order inside each group, so ties keep their input order.
      List<PY_Contract.WageType> wtListCum = wtList.OrderByDescending(a => a.EndDate).GroupBy(x => x.Code).Select(g => g.FirstOrDefault()).ToList();

      // Pairs each cumulation rule with the input wage type of the same code. Percentage is
      // unboxed with a cast, so the stored value must be a boxed decimal, or an
      // InvalidCastException follows. Codes without a rule drop out.
      var cumulationBase = cumulationConf.SelectMany(x => wtListCum, (x, y) => new { x, y }).Where(a => a.y.Code == a.x["WageType"].ToString()).Select(a => new { WageType = a.x["WageType"].ToString(), WageTypeCum = a.x["WageTypeCum"].ToString(), Percentage = (decimal)a.x["Percentage"], Amount = a.y.Amount });
      // Sums amount times percentage over 100 per target code. For example, 1000 at 100 and 500 at
      // 50 into one target give 1000 + 250 = 1250. Both queries are deferred, so the line below
      // evaluates them again for each configuration row.
      var cumulationBaseAmount = cumulationBase.GroupBy(x => x.WageTypeCum).Select(g => new { WageTypeCum = g.Key, amount = g.Sum(source => (source.Amount * source.Percentage / 100)) });

      // Joins each period rule to the summed target whose code equals WageTypeDefinition. Rate and
      // Amount both become SolreraRound(sum × Percentage / 100, 0, "D"), so 1250 at 80 rounds from
      // 1000. Targets without a period rule are dropped. AsParallel without AsOrdered gives no
      // fixed output order. Unlike that cast, the copied Percentage, MinAmount, MaxAmount and
      // WTGeneratedPercentage values go through ToString and Convert.ToDecimal.
      List<PY_Contract.WageType> wageTypes = periodWageTypesConf.AsParallel().SelectMany(x => cumulationBaseAmount, (x, y) => new { x, y }).Where(a => a.x["WageTypeDefinition"].ToString() == a.y.WageTypeCum).Select(a => new PY_Contract.WageType
      {
        Code = a.x["WageTypeDefinition"].ToString(),
        Description = a.x["WTDefinitionDesc"].ToString(),
        Number = 1,
        Rate = SolreraRound(a.y.amount * (decimal)a.x["Percentage"] / 100, 0, "D"),
        Amount = SolreraRound(a.y.amount * (decimal)a.x["Percentage"] / 100, 0, "D"),
        Flag = "",
        Configuration = new PY_Contract.PHRPYCU0300
        {
          StartDate = a.x["StartDate"].ToString(),
          EndDate = a.x["EndDate"].ToString(),
          WageTypeDefinition = a.x["WageTypeDefinition"].ToString(),
          WTDefinitionDesc = a.x["WTDefinitionDesc"].ToString(),
          CalculationDescription = a.x["CalculationDescription"].ToString(),
          Sequence = a.x["Sequence"].ToString(),
          GrossupSequence = a.x["GrossupSequence"].ToString(),
          WageGroup = a.x["WageGroup"].ToString(),
          Type = a.x["Type"].ToString(),
          Regular = a.x["Regular"].ToString(),
          Taxable = a.x["Taxable"].ToString(),
          PreTax = a.x["PreTax"].ToString(),
          Valuation = a.x["Valuation"].ToString(),
          Overwrite = a.x["Overwrite"].ToString(),
          IsPesangon = a.x["IsPesangon"].ToString(),
          Base = a.x["Base"].ToString(),
          Percentage = Convert.ToDecimal(a.x["Percentage"].ToString()),
          MinAmount = Convert.ToDecimal(a.x["MinAmount"].ToString()),
          MaxAmount = Convert.ToDecimal(a.x["MaxAmount"].ToString()),
          AmountRangeMsgType = a.x["AmountRangeMsgType"].ToString(),
          TaxSubsidy = a.x["TaxSubsidy"].ToString(),
          Prorate1 = a.x["Prorate1"].ToString(),
          Prorate2 = a.x["Prorate2"].ToString(),
          Prorate3 = a.x["Prorate3"].ToString(),
          ProrateType = a.x["ProrateType"].ToString(),
          ProrateMethod = a.x["ProrateMethod"].ToString(),
          DebitAcc = a.x["DebitAcc"].ToString(),
          CreditAcc = a.x["CreditAcc"].ToString(),
          BudgetAcc = a.x["BudgetAcc"].ToString(),
          IncludeToBudget = a.x["IncludeToBudget"].ToString(),
          IncludeToVacancyBudget = a.x["IncludeToVacancyBudget"].ToString(),
          SPTNo = a.x["SPTNo"].ToString(),
          RecapNo = a.x["RecapNo"].ToString(),
          IsActive = a.x["IsActive"].ToString(),
          Deduction = a.x["Deduction"].ToString(),
          DeductionPercentage = a.x["DeductionPercentage"].ToString(),
          WageTypeGenerated = a.x["WageTypeGenerated"].ToString(),
          WTGeneratedPercentage = Convert.ToDecimal(a.x["WTGeneratedPercentage"].ToString()),
          WageTypeForeign = a.x["WageTypeForeign"].ToString(),
          WTForeignConvType = a.x["WTForeignConvType"].ToString(),
          Notes = a.x["Notes"].ToString(),
          CreateBy = a.x["CreateBy"].ToString(),
          CreateDate = a.x["CreateDate"].ToString(),
          ChangeBy = a.x["ChangeBy"].ToString(),
          ChangeDate = a.x["ChangeDate"].ToString()
        }
      }).ToList();

      // Empty when no input code has both a cumulation rule and a period rule.
      return wageTypes;
    }

    /// <summary>
    /// Like GetWorkingDay, except that the "WD" count reads the WS list rather than persWS.
    /// </summary>
    public int GetWorkingDayHiring(List<PY_Contract.PersonalWorkShedule> persWS, List<PY_Contract.PersonalWorkShedule> WS, string stDate, string eDate, String method)
    {
      int totalDate = 1;
      DateTime stDT = DateConverter.Instance.DateStrDB8ToDatetime(stDate);
      DateTime edDT = DateConverter.Instance.DateStrDB8ToDatetime(eDate);

      if (method == "CD")
      {
        totalDate = (edDT.Subtract(stDT)).Days + 1;
      }
      if (method == "WD")
      {
        totalDate = WS.AsParallel().Where(a => String.Compare(a.Date, stDate) >= 0 && String.Compare(a.Date, eDate) <= 0 && a.Adjustment == "").Count();
      }

      return totalDate;
    }

    /// <summary>
    /// Like GetBaseProrate, except that the "WD" and "A" count reads the basepro list, while both
    /// "C" cases still read the payroll parameters.
    /// </summary>
    public int GetBaseProrateHiring(List<PY_Contract.PersonalWorkShedule> persWS, List<PY_Contract.PersonalWorkShedule> WS, List<PY_Contract.PersonalWorkShedule> basepro, String method, string @base, string stDate, string eDate)
    {
      int totalDate = 1;
      DateTime stDT = DateConverter.Instance.DateStrDB8ToDatetime(stDate);
      DateTime edDT = DateConverter.Instance.DateStrDB8ToDatetime(eDate);

      if (method == "CD")
      {
        if (@base == "C")
        {
          string fix = GetPayrollParam(stDate, eDate, "BASEPRORATEFIXCD");
          int tempInt;
          if (!int.TryParse(fix, out tempInt)) tempInt = 30;
          totalDate = tempInt;
        }
        if (@base == "A")
        {
          totalDate = (edDT.Subtract(stDT)).Days + 1;
        }
      }
      if (method == "WD")
      {
        if (@base == "C")
        {
          string fix = GetPayrollParam(stDate, eDate, "BASEPRORATEFIXWD");
          int tempInt;
          if (!int.TryParse(fix, out tempInt)) tempInt = 22;
          totalDate = tempInt;
        }
        if (@base == "A")
        {
          totalDate = basepro.AsParallel().Where(a => String.Compare(a.Date, stDate) >= 0 && String.Compare(a.Date, eDate) <= 0 && (a.Col1 == "56" || a.Col2 == "56" || a.Col3 == "56" || a.Col4 == "56" || a.Col5 == "56" || a.Col6 == "56" || a.Col7 == "56" || a.Col8 == "56" || a.Col9 == "56" || a.Col10 == "56" || a.Col11 == "56" || a.Col12 == "56" || a.Col13 == "56" || a.Col14 == "56" || a.Col15 == "56" || a.Col16 == "56" || a.Col17 == "56" || a.Col18 == "56" || a.Col19 == "56" || a.Col20 == "56" || a.Col21 == "56" || a.Col22 == "56" || a.Col23 == "56" || a.Col24 == "56" || a.Col25 == "56" || a.Col26 == "56" || a.Col27 == "56" || a.Col28 == "56" || a.Col29 == "56" || a.Col30 == "56" || a.Col31 == "56")).Count();
        }
      }

      return totalDate;
    }

    /// <summary>
    /// Counts days the same way as GetWorkingDay, over persWS and the same inclusive string range.
    /// </summary>
    public int GetWorkingDayResign(List<PY_Contract.PersonalWorkShedule> persWS, string stDate, string eDate, String stPeriodPY, String method)
    {
      int totalDate = 1;
      DateTime stDT = DateConverter.Instance.DateStrDB8ToDatetime(stDate);
      DateTime edDT = DateConverter.Instance.DateStrDB8ToDatetime(eDate);

      if (method == "CD")
      {
        totalDate = (edDT.Subtract(stDT)).Days + 1;
      }
      if (method == "WD")
      {
        totalDate = persWS.AsParallel().Where(a => String.Compare(a.Date, stDate) >= 0 && String.Compare(a.Date, eDate) <= 0 && a.Adjustment == "").Count();
      }

      return totalDate;
    }

    /// <summary>
    /// Like GetBaseProrate, except that the "WD" and "A" count reads the WS list.
    /// </summary>
    public int GetBaseProrateResign(List<PY_Contract.PersonalWorkShedule> persWS, List<PY_Contract.PersonalWorkShedule> WS, string method, string @base, string stDate, string eDate)
    {
      int totalDate = 1;
      DateTime stDT = DateConverter.Instance.DateStrDB8ToDatetime(stDate);
      DateTime edDT = DateConverter.Instance.DateStrDB8ToDatetime(eDate);

      if (method == "CD")
      {
        if (@base == "C")
        {
          string fix = GetPayrollParam(stDate, eDate, "BASEPRORATEFIXCD");
          int tempInt;
          if (!int.TryParse(fix, out tempInt)) tempInt = 30;
          totalDate = tempInt;
        }
        if (@base == "A")
        {
          totalDate = (edDT.Subtract(stDT)).Days + 1;
        }
      }
      if (method == "WD")
      {
        if (@base == "C")
        {
          string fix = GetPayrollParam(stDate, eDate, "BASEPRORATEFIXWD");
          int tempInt;
          if (!int.TryParse(fix, out tempInt)) tempInt = 22;
          totalDate = tempInt;
        }
        if (@base == "A")
        {
          totalDate = WS.AsParallel().Where(a => String.Compare(a.Date, stDate) >= 0 && String.Compare(a.Date, eDate) <= 0 && (a.Col1 == "56" || a.Col2 == "56" || a.Col3 == "56" || a.Col4 == "56" || a.Col5 == "56" || a.Col6 == "56" || a.Col7 == "56" || a.Col8 == "56" || a.Col9 == "56" || a.Col10 == "56" || a.Col11 == "56" || a.Col12 == "56" || a.Col13 == "56" || a.Col14 == "56" || a.Col15 == "56" || a.Col16 == "56" || a.Col17 == "56" || a.Col18 == "56" || a.Col19 == "56" || a.Col20 == "56" || a.Col21 == "56" || a.Col22 == "56" || a.Col23 == "56" || a.Col24 == "56" || a.Col25 == "56" || a.Col26 == "56" || a.Col27 == "56" || a.Col28 == "56" || a.Col29 == "56" || a.Col30 == "56" || a.Col31 == "56")).Count();
        }
      }

      return totalDate;
    }
  }
}

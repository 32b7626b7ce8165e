/*
 * Loads an employee's payroll data and turns it into WageType lists. It reads cumulative history
 * through PayrollDataAccess, and everything else from in-memory row collections held on the
 * instance: exchange rates, master wage types, wage type configuration and currencies.
 * GetRegularPayMD joins master rows valid in a period to their configuration and prices each one.
 * GenerateForeignWT reads each wage type's Configuration, which GetRegularPayMD fills, and then
 * appends currency-converted copies to the same list, pricing them through GetCurrRate.
 * LogFromWageType formats one wage type as a log line, and GetNextDateInPeriod counts how often a
 * recurring date falls inside a period.
 */
using SoldeVex.PriveBex.Core.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;
using System.Globalization;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution
    {
        /// <summary>
        /// GET HIST COMMULATIVE OF PAYROLL PERIOD
        /// </summary>
        /// <param name="period"></param>
        /// <returns></returns>
        public List<PHRPYTR0301CUM> GetHistCummPayrollPeriod(PayrollDataUser item, string period, string periodRun)
        {
            // Both period strings must start with yyyyMM. The run year is taken from periodRun, the
            // pay year from period: December 2023 may be run in 2024.
            string year = periodRun.Substring(0, 4);

            var sb = new System.Text.StringBuilder();
            var listCmm = new List<PHRPYTR0301CUM>();

            // The filter holds the employee, the pay month and year sliced from period, and the
            // run month and year sliced from periodRun. For example, period "202406" with
            // periodRun "202407" asks for June pay processed in a July run.
            Dictionary<string, object> payrDetConf = new Dictionary<string, object>();
            payrDetConf.Add("0EmployeeID", item.EmpID);
            payrDetConf.Add("0PayPeriodMonth", period.Substring(4, 2));
            payrDetConf.Add("0PayPeriodYear", period.Substring(0, 4));
            payrDetConf.Add("2RunPeriodMonth", periodRun.Substring(4, 2));
            payrDetConf.Add("0RunPeriodYear", year);

            // Message is an instance field passed by ref, so anything GetData assigns to it stays
            // on this object after the call.
            List<Dictionary<string, object>> CumulativeList = PayrollDataAccess.GetData("PHRPYTR0301CUM", payrDetConf, ref Message).ToList();

            // With no rows the freshly created empty list is returned, never null, so callers can
            // enumerate the result without a check.
            if (CumulativeList.Count() > 0)
            {
                PHRPYTR0301CUM cumulation;

                // Each row is a column-name dictionary, and a missing column throws
                // KeyNotFoundException. A new PHRPYTR0301CUM is made per row, so list entries
                // never share one object.
                foreach (Dictionary<string, object> x in CumulativeList)
                {
                    cumulation = new PHRPYTR0301CUM();
                    cumulation.EmployeeID = x["EmployeeID"].ToString();
                    cumulation.PayPeriodMonth = x["PayPeriodMonth"].ToString();
                    cumulation.PayPeriodYear = x["PayPeriodYear"].ToString();
                    cumulation.RunPeriodMonth = x["RunPeriodMonth"].ToString();
                    cumulation.RunPeriodYear = x["RunPeriodYear"].ToString();
                    cumulation.SplitIndicator = x["SplitIndicator"].ToString();
                    cumulation.WageType = x["WageType"].ToString();
                    // Number is the only column converted to a number, parsed with the thread's
                    // current culture, and a non-numeric value throws FormatException. Rate and
                    // Amount stay as strings.
                    cumulation.Number = decimal.Parse(x["Number"].ToString());
                    cumulation.Rate = x["Rate"].ToString();
                    cumulation.Amount = x["Amount"].ToString();
                    cumulation.Currency = x["Currency"].ToString();
                    cumulation.Flag = x["Flag"].ToString();
                    cumulation.CreateBy = x["CreateBy"].ToString();
                    cumulation.CreateDate = x["CreateDate"].ToString();
                    cumulation.ChangeBy = x["ChangeBy"].ToString();
                    cumulation.ChangeDate = x["ChangeDate"].ToString();

                    listCmm.Add(cumulation);
                }
            }

            return listCmm;
        }


        /// <summary>
        /// GET CURRENCY RATE
        /// </summary>
        /// <param name="convRateType"></param>
        /// <param name="currFrom"></param>
        /// <param name="currTo"></param>
        /// <param name="date_rate"></param>
        /// <returns></returns>
        private decimal GetCurrRate(string convRateType, string currFrom, string currTo, string date_rate)
        {
            // Neutral rate of 1, returned whenever no usable rate is found, so multiplying by the
            // result leaves amounts unchanged. The en-US culture makes "." read as the decimal
            // point under any thread culture.
            var result = decimal.Parse("1.0000000", CultureInfo.CreateSpecificCulture("en-US"));

            // Rows must match all four keys exactly, including the date string, so there is no
            // nearest-date lookup. Equals is object.Equals on the stored values, so a column must
            // hold a string equal to the argument to match.
            var rateRows = PHRPYCURRATE.AsParallel().Where(x => x["CurrencyRateType"].Equals(convRateType)
                    && x["FromCurr"].Equals(currFrom)
                    && x["ToCurr"].Equals(currTo)
                    && x["DateRate"].Equals(date_rate)).ToList();

            // The rate is Amount2 divided by Amount1 from a matched row with positive Amount1. For
            // example, Amount1 100 and Amount2 1,550,000 give 15,500 units of currTo per unit of
            // currFrom.
            var rate = rateRows.AsParallel()
                .Where(x => Convert.ToDecimal(x["Amount1"].ToString()) > decimal.Zero)
                .Select(x => (Convert.ToDecimal(x["Amount2"].ToString()) / Convert.ToDecimal(x["Amount1"].ToString()))).FirstOrDefault();

            // Any non-zero rate is accepted, negative ones included. Zero covers both "no matched
            // row" and "row with zero Amount2".
            if (rate > 0 || rate < 0)
                result = rate;
            else
            {
                // Fallback over the same matched rows: sort by DateRate descending and take the
                // first ratio. On an empty set FirstOrDefault yields 0.
                rate = rateRows.AsParallel()
                            .OrderByDescending(x => x["DateRate"].ToString())
                            .Select(x => (Convert.ToDecimal(x["Amount2"].ToString()) / Convert.ToDecimal(x["Amount1"].ToString()))).FirstOrDefault();

                // A second zero result drops back to 1, so a missing rate converts 1:1 rather than
                // zeroing amounts.
                if (rate > 0 || rate < 0)
                {
                    result = rate;
                }
                else
                    result = decimal.Parse("1.0000000", CultureInfo.CreateSpecificCulture("en-US"));
            }

            return result;
        }


        /// <summary>
        ///  GET REGULAR PAY WAGE TYPES
        /// </summary>
        /// <param name="emp_id"></param>
        /// <param name="startPeriod"></param>
        /// <param name="endPeriod"></param>
        /// <param name="period_type"></param>
        /// <returns></returns>
        public List<WageType> GetRegularPayMD(string emp_id, string startPeriod, string endPeriod, string period_type)
        {
            var wageTypes = new List<WageType>();

            // Keeps master rows whose validity overlaps the period, comparing yyyyMMdd strings.
            // For period 20240101–20240131, a row 20231215–20240115 is kept and a row from
            // 20240201 is dropped. Number is unboxed with a cast, so the stored value must already
            // be a decimal or InvalidCastException is thrown.
            var masterWageTypes = PHRPA0004.AsParallel().Where(x => (x["StartDate"].ToString().CompareTo(endPeriod) <= 0) && (x["EndDate"].ToString().CompareTo(startPeriod) >= 0)).Select(a => new WageTypeDecrypt()
            {
                Code = a["WageType"].ToString(),
                StartDate = a["StartDate"].ToString(),
                EndDate = a["EndDate"].ToString(),
                Description = "",
                Number = (decimal)a["Number"],
                Amount = a["Amount"].ToString(),
                Curr = a["Currency"].ToString(),
                Flag = "",
                Configuration = new PHRPYCU0300()
            }).ToList();

            // Joins each master-data wage type to the configuration row of the same code valid on
            // its start date when it starts in the pay period, or on the period's first day when it
            // started before, so a code with several configuration rows comes out once.
            var wtList = masterWageTypes.AsParallel().SelectMany(x => wageTypesConf.AsParallel(), (x, y) => new { x, y }).Where(a => a.x.Code.CompareTo(a.y["WageTypeDefinition"].ToString()) == 0 &&
                    ((a.x.StartDate.CompareTo(startPeriod) >= 0 && a.x.StartDate.CompareTo(a.y["StartDate"].ToString()) >= 0 && a.x.StartDate.CompareTo(a.y["EndDate"].ToString()) <= 0)   || (a.x.StartDate.CompareTo(startPeriod) < 0 && startPeriod.CompareTo(a.y["StartDate"].ToString()) >= 0 && startPeriod.CompareTo(a.y["EndDate"].ToString()) <= 0))
                ).OrderBy(a => a.x.StartDate).ThenBy(b => b.x.EndDate).Select(a => new WageTypeDecrypt()
            {
                Code = a.x.Code,
                StartDate = a.x.StartDate,
                EndDate = a.x.EndDate,
                Description = a.y["WTDefinitionDesc"].ToString(),
                Number = a.x.Number,
                Amount = a.x.Amount,
                Curr = a.x.Curr,
                Flag = a.y["Valuation"].ToString().Substring(0,1),
                Configuration = new PHRPYCU0300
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
                    MinAmount = Convert.ToDecimal(!string.IsNullOrEmpty(a.y["MinAmount"].ToString()) ? a.y["MinAmount"].ToString() : "0"),
                    MaxAmount = Convert.ToDecimal(!string.IsNullOrEmpty(a.y["MaxAmount"].ToString()) ? a.y["MaxAmount"].ToString() : "0"),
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
                    WTGeneratedPercentage = Convert.ToDecimal(!string.IsNullOrEmpty(a.y["WTGeneratedPercentage"].ToString()) ? a.y["WTGeneratedPercentage"].ToString() : "0"),
                    WageTypeForeign = a.y["WageTypeForeign"].ToString(),
                    WTForeignConvType = a.y["WTForeignConvType"].ToString(),
                    Notes = a.y["Notes"].ToString(),
                    CreateBy = a.y["CreateBy"].ToString(),
                    CreateDate = a.y["CreateDate"].ToString(),
                    ChangeBy = a.y["ChangeBy"].ToString(),
                    ChangeDate = a.y["ChangeDate"].ToString()
                }
            }).ToList();



            // wtList is ordered by wage type start date, then end date, and the result keeps that
            // order.
            foreach (WageTypeDecrypt w in wtList)
            {
                // Rate is the row's Amount string as a decimal; when isEncrypted is "1" it is
                // first passed through SQLUtil.SDE. Amount is Number times that rate, rounded by
                // SolreraRound with the tax rounding settings. For example, Number 2.5 and Amount
                // "100000" give Rate 100000 and Amount 250000 before rounding.
                var wt = new WageType
                {
                    Code = w.Code,
                    StartDate = w.StartDate,
                    EndDate = w.EndDate,
                    Description = w.Description,
                    Number = w.Number,
                    Rate = isEncrypted == "1" ? decimal.Parse(SQLUtil.SDE(w.Amount, "DECRYPTION_KEY_PLACEHOLDER")) : decimal.Parse(w.Amount, CultureInfo.CreateSpecificCulture("en-US")),
                    Amount = isEncrypted == "1" ? SolreraRound(w.Number * decimal.Parse(SQLUtil.SDE(w.Amount, "DECRYPTION_KEY_PLACEHOLDER")), HR_PY_TAX_ROUNDING_DECIMAL, HR_PY_TAX_ROUNDING_DIRECTION) : SolreraRound(w.Number * decimal.Parse(w.Amount, CultureInfo.CreateSpecificCulture("en-US") ), HR_PY_TAX_ROUNDING_DECIMAL, HR_PY_TAX_ROUNDING_DIRECTION),
                    Curr = w.Curr,
                    Flag = w.Flag,
                    Configuration = w.Configuration
                };

                wageTypes.Add(wt);
            }

            masterWageTypes = null;
            wtList = null;

            return wageTypes;
        }

        /// <summary>
        /// GENERATE FOREIGN WAGE TYPE
        /// </summary>
        /// <param name="sourceWT"></param>
        /// <param name="copySourceToDestAndConvertInSource"></param>
        /// <param name="defConvType"></param>
        /// <param name="dateRate"></param>
        /// <param name="defCurr"></param>
        /// <param name="destCurr"></param>
        public void GenerateForeignWT(ref List<WageType> sourceWT, bool copySourceToDestAndConvertInSource, string defConvType, string dateRate, string defCurr, string destCurr)
        {
            string convType = defConvType;
            decimal currRate = GetCurrRate(defConvType, destCurr, defCurr, dateRate);
            var foreignWageTypes = new List<WageType>();

            // Items are not added to sourceWT inside this loop, because changing a List during
            // foreach throws InvalidOperationException. New items collect in foreignWageTypes
            // instead.
            foreach (WageType wt in sourceWT)
            {
                // Takes the first configuration row whose definition equals the code, with no date
                // check. A wage type without configuration is skipped in both modes.
                var wtConf = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].Equals(wt.Code)).Select(y => new PHRPYCU0300()
                {
                    StartDate = y["StartDate"].ToString(),
                    EndDate = y["EndDate"].ToString(),
                    WageTypeDefinition = y["WageTypeDefinition"].ToString(),
                    WTDefinitionDesc = y["WTDefinitionDesc"].ToString(),
                    CalculationDescription = y["CalculationDescription"].ToString(),
                    Sequence = y["Sequence"].ToString(),
                    GrossupSequence = y["GrossupSequence"].ToString(),
                    WageGroup = y["WageGroup"].ToString(),
                    Type = y["Type"].ToString(),
                    Regular = y["Regular"].ToString(),
                    Taxable = y["Taxable"].ToString(),
                    PreTax = y["PreTax"].ToString(),
                    Valuation = y["Valuation"].ToString(),
                    Overwrite = y["Overwrite"].ToString(),
                    IsPesangon = y["IsPesangon"].ToString(),
                    Base = y["Base"].ToString(),
                    Percentage = Convert.ToDecimal(y["Percentage"].ToString()),
                    MinAmount = Convert.ToDecimal(!string.IsNullOrEmpty(y["MinAmount"].ToString()) ? y["MinAmount"].ToString() : "0"),
                    MaxAmount = Convert.ToDecimal(!string.IsNullOrEmpty(y["MaxAmount"].ToString()) ? y["MaxAmount"].ToString() : "0"),
                    AmountRangeMsgType = y["AmountRangeMsgType"].ToString(),
                    TaxSubsidy = y["TaxSubsidy"].ToString(),
                    Prorate1 = y["Prorate1"].ToString(),
                    Prorate2 = y["Prorate2"].ToString(),
                    Prorate3 = y["Prorate3"].ToString(),
                    ProrateType = y["ProrateType"].ToString(),
                    ProrateMethod = y["ProrateMethod"].ToString(),
                    DebitAcc = y["DebitAcc"].ToString(),
                    CreditAcc = y["CreditAcc"].ToString(),
                    BudgetAcc = y["BudgetAcc"].ToString(),
                    IncludeToBudget = y["IncludeToBudget"].ToString(),
                    IncludeToVacancyBudget = y["IncludeToVacancyBudget"].ToString(),
                    SPTNo = y["SPTNo"].ToString(),
                    RecapNo = y["RecapNo"].ToString(),
                    IsActive = y["IsActive"].ToString(),
                    Deduction = y["Deduction"].ToString(),
                    DeductionPercentage = y["DeductionPercentage"].ToString(),
                    WageTypeGenerated = y["WageTypeGenerated"].ToString(),
                    WTGeneratedPercentage = Convert.ToDecimal(!string.IsNullOrEmpty(y["WTGeneratedPercentage"].ToString()) ? y["WTGeneratedPercentage"].ToString() : "0"),
                    WageTypeForeign = y["WageTypeForeign"].ToString(),
                    WTForeignConvType = y["WTForeignConvType"].ToString(),
                    Notes = y["Notes"].ToString(),
                    CreateBy = y["CreateBy"].ToString(),
                    CreateDate = y["CreateDate"].ToString(),
                    ChangeBy = y["ChangeBy"].ToString(),
                    ChangeDate = y["ChangeDate"].ToString()
                }).FirstOrDefault();

                if (wtConf != null)
                {
                    // In true mode a foreign-currency wage type is split in two: a copy under the
                    // foreign code keeps the original currency, and the source itself is converted
                    // into the payroll currency.
                    if (copySourceToDestAndConvertInSource)
                    {
                        // Wage types with a blank currency, or already in defCurr, are left alone.
                        if (!string.IsNullOrWhiteSpace(wt.Curr) && wt.Curr.CompareTo(defCurr) != 0)
                        {
                            // The duplicate is taken and queued before the conversion below
                            // changes wt. Its code comes from the source's own
                            // Configuration.WageTypeForeign, so wt.Configuration must not be null.
                            WageType newWT = CreateDuplication<WageType>(wt);
                            newWT.Code = wt.Configuration.WageTypeForeign;
                            newWT.Configuration = wtConf;
                            newWT.Description = wtConf.WageTypeDefinition;
                            newWT.Curr = wt.Curr;
                            foreignWageTypes.Add(newWT);

                            // A conversion type on the configuration row overrides defConvType.
                            convType = string.IsNullOrEmpty(wtConf.WTForeignConvType) ? defConvType : wtConf.WTForeignConvType;

                            // The rate runs from the wage type's currency to defCurr. For example,
                            // USD to IDR at 15,500 turns Amount 1,000 into 15,500,000, while newWT
                            // stays at 1,000 USD.
                            currRate = GetCurrRate(convType, newWT.Curr, defCurr, dateRate);
                            wt.Rate *= currRate;
                            wt.Amount *= currRate;
                            // The currency is set from the instance field defaultCurrPayroll, not
                            // from the defCurr argument, so the two should name the same currency.
                            wt.Curr = defaultCurrPayroll;
                        }
                    }
                    else
                    {
                        // In the other mode a converted copy in destCurr is added only when no
                        // source wage type already has the foreign code. This keeps a second run
                        // from adding duplicates.
                        if (!string.IsNullOrEmpty(destCurr) && destCurr.CompareTo(defCurr) != 0 && sourceWT.AsParallel().Where(x => x.Code == wt.Configuration.WageTypeForeign).Count() == 0)
                        {
                            // The copy starts with the source's amounts in defCurr and is
                            // converted below.
                            WageType newWT = CreateDuplication<WageType>(wt);
                            newWT.Code = wt.Configuration.WageTypeForeign;
                            newWT.Configuration = wtConf;
                            newWT.Description = wtConf.WageTypeDefinition;

                            convType = string.IsNullOrEmpty(wtConf.WTForeignConvType) ? defConvType : wtConf.WTForeignConvType;

                            // The rate here is looked up from defCurr to destCurr, and that rate
                            // multiplies the amounts.
                            currRate = GetCurrRate(convType, defCurr, destCurr, dateRate);
                            // For example, an IDR to USD rate of 0.000064 turns Amount 15,500,000
                            // into 992 and scales Rate the same way.
                            newWT.Rate *= currRate;
                            newWT.Amount *= currRate;
                            newWT.Curr = destCurr;

                            foreignWageTypes.Add(newWT);
                        }
                    }
                }
            }

            if (foreignWageTypes.Count > 0)
            {
                // Appended copies go at the end of the list and are not themselves checked for
                // conversion in this call.
                sourceWT.AddRange(foreignWageTypes);
            }
        }


        /// <summary>
        /// CREATE LOG DESCRIPTION FROM WAGETYPES
        /// </summary>
        /// <param name="wt"></param>
        /// <returns></returns>
        private string LogFromWageType(WageType wt)
        {
            string logWT = "WT:";

            if (logWT != null)
            {
                // Looks up the display name for the wage type's currency key. An unknown key, or
                // an empty description, logs empty parentheses.
                string curr = currency.Where(x => x["CurrencyKey"].Equals(wt.Curr)).Select(y => y["CurrencyDescription"].ToString()).FirstOrDefault();
               
                curr = String.IsNullOrWhiteSpace(curr) ? "" : curr;

                // Number shows four decimals and Rate and Amount two, with group separators from
                // the current culture. For example, Amount 1234567.891 prints as 1,234,567.89
                // under en-US.
                logWT = string.Format("WT: {0} - {1} - {2} - {3} - {4} - ({5}) - {6} - {7}", wt.Code, wt.Description, wt.Number.ToString("###,##0.0000"), wt.Rate.ToString("###,##0.00"), wt.Amount.ToString("###,##0.00"), curr, wt.StartDate, wt.EndDate);
            }

            return logWT;
        }

        /// <summary>
        /// GENERATE DYNAMIC NUMBER OF WAGE TYPE
        /// </summary>
        /// <param name="wtSource"></param>
        /// <param name="logList"></param>
        /// <param name="keydate"></param>
        /// <param name="emp_id"></param>
        /// <returns></returns>
        public List<WageType> GenerateNumberDynamic(ref List<WageType> wtSource, ref PayrollLog logList, string keydate, string emp_id)
        {
            return new List<WageType>();
        }



        /// <summary>
        /// GET NEXT DATE IN THIS CUR PERIOD
        /// </summary>
        /// <param name="period"></param>
        /// <param name="date"></param>
        /// <param name="unit"></param>
        /// <param name="duration"></param>
        /// <param name="repeatable"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        private string GetNextDateInPeriod(string period, string date, string startPeriod, string endPeriod, string unit, int duration, bool repeatable, ref decimal number)
        {
            // All date strings here are 8-character yyyyMMdd values, which is what makes the
            // CompareTo checks below order them by date.
            DateTime dt = DateConverter.Instance.DateStrDB8ToDatetime(date);
            string nextdate = date;
            // stepsBeforeStart counts steps landing before startPeriod. stepsUpToEnd counts steps
            // landing on or before endPeriod, which includes the early ones.
            int stepsBeforeStart = 0;
            int stepsUpToEnd = 0;

            // Counts steps from the given date up to the end of the period. Steps that land before
            // startPeriod go into stepsBeforeStart and steps that land on or before endPeriod go into
            // stepsUpToEnd, so number ends up as the count of steps inside the period. Example: date
            // 20240105, unit "W", duration 1, period 20240110 to 20240131. The steps land on the
            // 12th, 19th, 26th and Feb 2, so stepsUpToEnd = 3, stepsBeforeStart = 0 and number = 3.
            while (date.CompareTo(endPeriod) < 0)
            {
                // Each pass advances by duration units from the previous step. An unknown unit
                // returns "" at once and leaves number as the caller passed it.
                switch (unit)
                {
                    case "D":
                        dt = dt.AddDays(duration);
                        break;
                    case "W":
                        dt = dt.AddDays(duration * 7);
                        break;
                    case "M":
                        // AddMonths clamps to the month's last day: 20240131 plus one month gives
                        // 20240229, and later steps continue from the 29th.
                        dt = dt.AddMonths(duration);
                        break;
                    case "Y":
                        dt = dt.AddYears(duration);
                        break;
                    default:
                        return "";
                }

                // The loop condition reads this updated date, so the loop stops after the first
                // step that reaches or passes endPeriod.
                date = DateConverter.Instance.DatetimeToDateStrDB8(dt);

                if (date.CompareTo(startPeriod) < 0)
                {
                    stepsBeforeStart++;
                }

                if (date.CompareTo(endPeriod) <= 0)
                {
                    stepsUpToEnd++;
                    // nextdate ends as the latest step on or before endPeriod. In the weekly
                    // example that is 20240126, not the first hit.
                    nextdate = date;
                }

                // Without repeat only one step is taken. For example, date 20240105, unit "M",
                // duration 1, period 20240201–20240229 gives 20240205 and number 1.
                if (!repeatable)
                {
                    break;
                }
            }

            // Early steps are also counted in stepsUpToEnd, so the difference is exactly the steps
            // inside the period.
            number = stepsUpToEnd - stepsBeforeStart;

            // A date is returned only when it lies inside the period and at least one step landed
            // there.
            if(startPeriod.CompareTo(nextdate) <= 0 && nextdate.CompareTo(endPeriod) <= 0 && number > 0)
            {
                return nextdate;
            }

            // "" also covers a start date already on or after endPeriod: the loop never runs,
            // number becomes 0 and nextdate stays the original date.
            return "";
        }


    }
}

/*
 * Part of the PY payroll class that gathers an employee's payroll history and builds regular wage
 * types for a run. GetHistPayrollEmployee reads header and monthly rows for one period, then walks
 * month by month to collect cumulative rows, and appends all three lists to the passed item.
 * GetRegularPayMD joins the employee's PHRPA0004 rows with wageTypesConf to produce WageType
 * objects with Rate and Amount. GenerateForeignWT can then add currency-converted copies, using
 * GetCurrRate for rates and CreateDuplication for copies. These methods read shared members such
 * as PHRPA0004, wageTypesConf, PHRPYCURRATE, currency and isEncrypted, so those must be loaded
 * before any of them is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;


using System.Data;
using SoldeVex.PriveBex.Core.Util;
using System.Reflection;


namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PY
    {
        #region GET HISTORY DATA

        /// <summary>
        /// Loads one employee's header rows, monthly payroll lines and cumulative lines, and
        /// appends them to item. Both period and periodRetro are read as year-month strings: the
        /// first four characters give the year and characters five and six give the month. A
        /// shorter string makes Substring throw.
        /// </summary>
        public void GetHistPayrollEmployee(PY_Contract.PayrollDataUser item, string periodRetro, string period)
        {
            //Get Year
            string runYear = period.Substring(0, 4);

            StringBuilder sqlBuilder = new StringBuilder();
            List<PY_Contract.PHRPYTR0300> payHeaderData = new List<PY_Contract.PHRPYTR0300>();
            List<PY_Contract.PHRPYTR0301> monthlyPayroll = new List<PY_Contract.PHRPYTR0301>();

            Dictionary<string, Object> q;

            // One filter dictionary is shared by the PHRPYTR0300 and PHRPYTR0301 queries, so both
            // tables are read with the same employee and period keys. The key names are passed to
            // getData exactly as written.
            q = new Dictionary<string, object>();
            q.Add("0EmployeeID", item.EmpID);
            q.Add("5PayPeriodMonth", periodRetro.Substring(4, 2));
            q.Add("0PayPeriodYear", runYear);
            q.Add("2RunPeriodMonth", period.Substring(4, 2));
            q.Add("0RunPeriodYear", runYear);

            IEnumerable<Dictionary<string, Object>> PHRPYTR0300 = PY_DBACCESS.Instance.getData("PHRPYTR0300", q);

            // Every listed column must be present in each returned row, because the indexer is
            // used with no fallback. A null value makes ToString throw.
            if (PHRPYTR0300.Count() > 0)
            {
                foreach (Dictionary<string, Object> data in PHRPYTR0300)
                {
                    PY_Contract.PHRPYTR0300 payHeader = new PY_Contract.PHRPYTR0300();

                    payHeader.EmployeeID = data["EmployeeID"].ToString();
                    payHeader.PayPeriodMonth = data["PayPeriodMonth"].ToString();
                    payHeader.PayPeriodYear = data["PayPeriodYear"].ToString();
                    payHeader.RunPeriodMonth = data["RunPeriodMonth"].ToString();
                    payHeader.RunPeriodYear = data["RunPeriodYear"].ToString();
                    payHeader.SplitIndicator = data["SplitIndicator"].ToString();
                    payHeader.StartDate = data["StartDate"].ToString();
                    payHeader.EndDate = data["EndDate"].ToString();
                    payHeader.DataStatus = data["DataStatus"].ToString();
                    payHeader.CompanyID = data["CompanyID"].ToString();
                    payHeader.CostCenter = data["CostCenter"].ToString();
                    payHeader.EmployeeArea = data["EmployeeArea"].ToString();
                    payHeader.EmployeeOffice = data["EmployeeOffice"].ToString();
                    payHeader.EmployeeStatus = data["EmployeeStatus"].ToString();
                    payHeader.EmployeeType = data["EmployeeType"].ToString();
                    payHeader.EmployeeSubType = data["EmployeeSubType"].ToString();
                    payHeader.PayrollGroup = data["PayrollGroup"].ToString();
                    payHeader.Organization = data["Organization"].ToString();
                    payHeader.Position = data["Position"].ToString();
                    payHeader.Job = data["Job"].ToString();
                    payHeader.PayrollType = data["PayrollType"].ToString();
                    payHeader.PayrollClass = data["PayrollClass"].ToString();
                    payHeader.PayrollGrade = data["PayrollGrade"].ToString();
                    payHeader.PayrollArea = data["PayrollArea"].ToString();
                    payHeader.PayrollCurrency = data["PayrollCurrency"].ToString();
                    // decimal.Parse here uses the current thread culture, so the stored rate text
                    // must match that culture's decimal separator.
                    payHeader.PayrollCurrencyRate = decimal.Parse(data["PayrollCurrencyRate"].ToString());

                    payHeader.CreateBy = data["CreateBy"].ToString();
                    payHeader.CreateDate = data["CreateDate"].ToString();
                    payHeader.ChangeBy = data["ChangeBy"].ToString();
                    payHeader.ChangeDate = data["ChangeDate"].ToString();

                    payHeaderData.Add(payHeader);

                }
            }


            IEnumerable<Dictionary<string, Object>> PHRPYTR0301 = PY_DBACCESS.Instance.getData("PHRPYTR0301", q);

            if (PHRPYTR0301.Count() > 0)
            {
                foreach (Dictionary<string, Object> data in PHRPYTR0301)
                {
                    PY_Contract.PHRPYTR0301 monthlyLine = new PY_Contract.PHRPYTR0301();

                    monthlyLine.EmployeeID = data["EmployeeID"].ToString();
                    monthlyLine.PayPeriodMonth = data["PayPeriodMonth"].ToString();
                    monthlyLine.PayPeriodYear = data["PayPeriodYear"].ToString();
                    monthlyLine.RunPeriodMonth = data["RunPeriodMonth"].ToString();
                    monthlyLine.RunPeriodYear = data["RunPeriodYear"].ToString();
                    monthlyLine.SplitIndicator = data["SplitIndicator"].ToString();
                    monthlyLine.WageType = data["WageType"].ToString();
                    // Number is parsed with the current culture. Rate and Amount stay as strings,
                    // because they may be passed through SQLUtil.SDE further down.
                    monthlyLine.Number = decimal.Parse(data["Number"].ToString());
                    monthlyLine.Rate = data["Rate"].ToString();
                    monthlyLine.Amount = data["Amount"].ToString();
                    monthlyLine.Currency = data["Currency"].ToString();
                    monthlyLine.Flag = data["Flag"].ToString();
                    monthlyLine.CreateBy = data["CreateBy"].ToString();
                    monthlyLine.CreateDate = data["CreateDate"].ToString();
                    monthlyLine.ChangeBy = data["ChangeBy"].ToString();
                    monthlyLine.ChangeDate = data["ChangeDate"].ToString();


                    monthlyPayroll.Add(monthlyLine);
                }
            }

            List<PY_Contract.PHRPYTR0301CUM> cumPayroll = new List<PY_Contract.PHRPYTR0301CUM>();
            // This value is always overwritten by the ref parameter below.
            int cumPeriod = 12;

            string prevPaidPayPeriod = "";
            string lastPaidPayPeriod = "";
            // GetVariablePenyetahunan fills cumPeriod, prevPaidPayPeriod and lastPaidPayPeriod
            // through ref. Only the two period strings are used afterwards.
            GetVariablePenyetahunan(item, periodRetro, period, ref cumPeriod, ref prevPaidPayPeriod, ref lastPaidPayPeriod);

            // The rebuilt period is the year of prevPaidPayPeriod plus the month returned in
            // lastPaidPayPeriod. Both ref values must therefore be at least four and six
            // characters long, or Substring throws.
            lastPaidPayPeriod = prevPaidPayPeriod.Substring(0, 4) + lastPaidPayPeriod;

            // When the previously paid period is a January, the walk starts one month before
            // periodRetro. For example, periodRetro 202403 gives 202402. If periodRetro is itself
            // a January, the walk starts at periodRetro, which keeps it inside that year.
            if (prevPaidPayPeriod.Substring(4, 2).CompareTo("01") == 0)
            {
                // Appending "01" turns the year-month into an eight-character day string so that
                // DateConverter can parse it. After stepping back one month, the first six
                // characters are the new year-month.
                lastPaidPayPeriod = DateConverter.Instance.DatetimeToDateStrDB8(DateConverter.Instance.DateStrDB8ToDatetime(periodRetro + "01").AddMonths(-1)).Substring(0, 6);
                if (periodRetro.Substring(4, 2) == "01")
                {
                    lastPaidPayPeriod = periodRetro;
                }
            }

            // The string comparison works as a date comparison only because both values are
            // fixed-width year-month strings. Starting at 202401 with period 202404, cumulative
            // rows are fetched for 202401, 202402 and 202403, but not for 202404. If the start is
            // already at or after period, nothing is fetched and cumPayroll stays empty.
            while (lastPaidPayPeriod.CompareTo(period) < 0)
            {
                cumPayroll.AddRange(GetHistCummPayrollPeriod(item, lastPaidPayPeriod, period));


                lastPaidPayPeriod = DateConverter.Instance.DatetimeToDateStrDB8(DateConverter.Instance.DateStrDB8ToDatetime(lastPaidPayPeriod + "01").AddMonths(1)).Substring(0, 6);

            }

            // When the ENCRYPTPAYROLL parameter equals "1", the Rate and Amount strings of the
            // monthly and cumulative lines are replaced by the result of SQLUtil.SDE. Header rows
            // are not touched.
            if (GetPayrollParam(item.PeriodRun, item.PeriodRun,"ENCRYPTPAYROLL") == "1" )
            {
                foreach (PY_Contract.PHRPYTR0301 mp in monthlyPayroll)
                {
                    mp.Rate = SQLUtil.SDE(mp.Rate, "<payroll-encryption-key>");
                    mp.Amount = SQLUtil.SDE(mp.Amount, "<payroll-encryption-key>");
                }

                foreach (PY_Contract.PHRPYTR0301CUM cp in cumPayroll)
                {
                    cp.Rate = SQLUtil.SDE(cp.Rate, "<payroll-encryption-key>");
                    cp.Amount = SQLUtil.SDE(cp.Amount, "<payroll-encryption-key>");
                }
            }

            // The results are appended, not assigned. Calling this twice for the same item adds
            // the same rows twice.
            item.payHeaderData.AddRange(payHeaderData);
            item.monthlyPayroll.AddRange(monthlyPayroll);
            item.cumPayroll.AddRange(cumPayroll);
        }
        #endregion

        #region COMMON

        /// <summary>
        /// Builds a log tree node with no children yet, marked as a leaf. Callers can still add
        /// entries to its children list.
        /// </summary>
        public PY_Contract.PayrollLog CreateLog(string text, string iconCls)
        {
            return new PY_Contract.PayrollLog()
            {
                text = text,
                iconCls = iconCls,
                children = new List<PY_Contract.PayrollLog>(),
                leaf = true
            };
        }
        #endregion

        #region PAYROLL - CONVERSION

        /// <summary>
        /// Returns the conversion factor from currFrom to currTo for convRateType on or before
        /// date_rate. DateRate is compared as a string, so date_rate must use the same format as
        /// the stored values. If no usable rate exists, 1 is returned, so amounts pass through
        /// unchanged.
        /// </summary>
        private decimal GetCurrRate(string convRateType, string currFrom, string currTo, string date_rate)
        {
            decimal MinimalValue;
            MinimalValue = decimal.Parse("1.0000000", CultureInfo.CreateSpecificCulture("en-US"));
            // Candidates are limited to rows with the matching type and currency pair whose
            // DateRate is not later than date_rate.
            var currRateFound = PHRPYCURRATE.AsParallel().Where(x => x["ConvRateType"].ToString() == convRateType && x["FromCurr"].ToString() == currFrom && x["ToCurr"].ToString() == currTo && x["DateRate"].ToString().CompareTo(date_rate) <= 0);
            // An exact date match is tried first. The rate is Currency2 divided by Currency1, so
            // Currency1 = 1 and Currency2 = 15000 give 15000. A zero Currency1 throws
            // DivideByZeroException. No ordering is applied, so if several rows share the date,
            // which one is taken is not fixed. If nothing matches, FirstOrDefault gives 0.
            decimal currRate = currRateFound.Where(x => x["DateRate"].ToString() == date_rate).Select(x => Convert.ToDecimal(x["Currency2"].ToString()) / Convert.ToDecimal(x["Currency1"].ToString())).FirstOrDefault();

            // A zero result means that no exact-date row was found, or that the rate itself was
            // zero. Both cases go to the fallback.
            if (currRate > 0 || currRate < 0)
                MinimalValue = currRate;
            else
            {
                // Fallback: the row with the latest DateRate before date_rate. The descending sort
                // is preserved through FirstOrDefault.
                currRate = currRateFound.OrderByDescending(x => x["DateRate"].ToString()).Select(x => Convert.ToDecimal(x["Currency2"].ToString()) / Convert.ToDecimal(x["Currency1"].ToString())).FirstOrDefault();
                if (currRate > 0 || currRate < 0)
                    MinimalValue = currRate;
                else
                    MinimalValue = decimal.Parse("1.0000000", CultureInfo.CreateSpecificCulture("en-US"));
            }

            return MinimalValue;
        }
        #endregion

        #region WAGE TYPES

        /// <summary>
        /// Builds the employee's regular wage types whose validity overlaps startPeriod to
        /// endPeriod, each joined with its configuration, with Rate and Amount computed.
        /// </summary>
        public List<PY_Contract.WageType> GetRegularPayMD(string emp_id, string landscape, string startPeriod, string endPeriod, string period_type)
        {
            List<PY_Contract.WageType> newWageTypes = new List<PY_Contract.WageType>();


            // This is an overlap test on string dates: a row is kept when it starts no later than
            // endPeriod and ends no earlier than startPeriod. With a range of 20240301 to
            // 20240331, a row from 20240115 to 20240310 is kept. The cast (decimal) needs the
            // stored Number to be a boxed decimal, or it throws InvalidCastException.
            var WT = PHRPA0004.AsParallel().Where(a => a["EmployeeID"].ToString() == emp_id && string.Compare(a["StartDate"].ToString(), endPeriod) <= 0 && string.Compare(a["EndDate"].ToString(), startPeriod) >= 0).Select(a => new PY_Contract.WageTypeDecrypt
                {
                    Code = a["WageType"].ToString(),
                    StartDate = a["StartDate"].ToString(),
                    EndDate = a["EndDate"].ToString(),
                    Description = "", 
                    Number = (decimal)a["Number"],
                    Amount = a["Amount"].ToString(),
                    Curr = a["Currency"].ToString(),
                    Flag = "",
                    Configuration = new PY_Contract.PHRPYCU0300()
                }).ToList();


            // Inner join with wageTypesConf restricted to configuration valid for
            // PayrollConstants.CONF_Period. A wage type with no valid configuration row is
            // dropped. One with several valid rows appears once per row. The results are sorted by
            // the wage type's StartDate, then EndDate.
            var WTDEC = from a in WT.AsParallel()
                        from x in wageTypesConf.AsParallel()
                        where
                            x["WageTypeDefinition"].ToString() == a.Code &&
                            PeriodRangeFilter(PayrollConstants.CONF_Period, PayrollConstants.CONF_Period, x["StartDate"].ToString(), x["EndDate"].ToString(), PayrollConstants.CONF_PeriodType)
                        orderby a.StartDate, a.EndDate

                        select new PY_Contract.WageTypeDecrypt
                        {
                            // Flag takes the first character of Valuation, so an empty Valuation
                            // throws here. Empty MinAmount and MaxAmount become 0.
                            Code = a.Code,
                            StartDate = a.StartDate,
                            EndDate = a.EndDate,
                            Description = x["WTDefinitionDesc"].ToString(),
                            Number = a.Number,
                            Amount = a.Amount,
                            Curr = a.Curr,
                            Flag = x["Valuation"].ToString().Substring(0, 1),
                            Configuration = new PY_Contract.PHRPYCU0300()
                            {
                                StartDate = x["StartDate"].ToString(),
                                EndDate = x["EndDate"].ToString(),
                                WageTypeDefinition = x["WageTypeDefinition"].ToString(),
                                WTDefinitionDesc = x["WTDefinitionDesc"].ToString(),
                                CalculationDescription = x["CalculationDescription"].ToString(),
                                Sequence = x["Sequence"].ToString(),
                                GrossupSequence = x["GrossupSequence"].ToString(),
                                WageGroup = x["WageGroup"].ToString(),
                                Type = x["Type"].ToString(),
                                Regular = x["Regular"].ToString(),
                                Taxable = x["Taxable"].ToString(),
                                PreTax = x["PreTax"].ToString(),
                                Valuation = x["Valuation"].ToString(),
                                Overwrite = x["Overwrite"].ToString(),
                                IsPesangon = x["IsPesangon"].ToString(),
                                Base = x["Base"].ToString(),
                                Percentage = (decimal)x["Percentage"],
                                MinAmount = Convert.ToDecimal(string.IsNullOrEmpty(x["MinAmount"].ToString()) ? "0" : x["MinAmount"].ToString()),
                                MaxAmount = Convert.ToDecimal(string.IsNullOrEmpty(x["MaxAmount"].ToString()) ? "0" : x["MaxAmount"].ToString()),
                                AmountRangeMsgType = x["AmountRangeMsgType"].ToString(),
                                TaxSubsidy = x["TaxSubsidy"].ToString(),
                                Prorate1 = x["Prorate1"].ToString(),
                                Prorate2 = x["Prorate2"].ToString(),
                                Prorate3 = x["Prorate3"].ToString(),
                                ProrateType = x["ProrateType"].ToString(),
                                ProrateMethod = x["ProrateMethod"].ToString(),
                                DebitAcc = x["DebitAcc"].ToString(),
                                CreditAcc = x["CreditAcc"].ToString(),
                                BudgetAcc = x["BudgetAcc"].ToString(),
                                IncludeToBudget = x["IncludeToBudget"].ToString(),
                                IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(),
                                SPTNo = x["SPTNo"].ToString(),
                                RecapNo = x["RecapNo"].ToString(),
                                IsActive = x["IsActive"].ToString(),
                                Deduction = x["Deduction"].ToString(),
                                DeductionPercentage = x["DeductionPercentage"].ToString(),
                                WageTypeGenerated = x["WageTypeGenerated"].ToString(),
                                WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()),
                                WageTypeForeign = x["WageTypeForeign"].ToString(),
                                WTForeignConvType = x["WTForeignConvType"].ToString(),
                                Notes = x["Notes"].ToString(),
                                CreateBy = x["CreateBy"].ToString(),
                                CreateDate = x["CreateDate"].ToString(),
                                ChangeBy = x["ChangeBy"].ToString(),
                                ChangeDate = x["ChangeDate"].ToString()
                            }
                        };

            // The stored Amount column is used as the Rate. Amount is Number times that rate,
            // rounded by SolreraRound with the tax rounding settings. For example, Number 2 and a
            // stored value of 150000 give Rate 150000 and Amount 300000 before rounding.
            foreach(PY_Contract.WageTypeDecrypt wtDecrypt in WTDEC){

                PY_Contract.WageType wtnew = new PY_Contract.WageType();
                wtnew.Code = wtDecrypt.Code;
                wtnew.StartDate = wtDecrypt.StartDate;
                wtnew.EndDate = wtDecrypt.EndDate;
                wtnew.Description = wtDecrypt.Description;
                wtnew.Number = wtDecrypt.Number;
                // When isEncrypted is "1", the value is first passed through SQLUtil.SDE and then
                // parsed with the current culture. Otherwise it is parsed with en-US, so a period
                // is required as the decimal separator.
                wtnew.Rate = isEncrypted == "1" ? decimal.Parse(SQLUtil.SDE(wtDecrypt.Amount, "<payroll-encryption-key>")) : decimal.Parse(wtDecrypt.Amount, CultureInfo.CreateSpecificCulture("en-US"));
                wtnew.Amount = isEncrypted == "1" ? SolreraRound(wtDecrypt.Number * decimal.Parse(SQLUtil.SDE(wtDecrypt.Amount, "<payroll-encryption-key>")), HR_PY_TAX_ROUNDING_DECIMAL, HR_PY_TAX_ROUNDING_DIRECTION) : SolreraRound(wtDecrypt.Number * decimal.Parse(wtDecrypt.Amount, CultureInfo.CreateSpecificCulture("en-US")), HR_PY_TAX_ROUNDING_DECIMAL, HR_PY_TAX_ROUNDING_DIRECTION);
                wtnew.Curr = wtDecrypt.Curr;
                wtnew.Flag = wtDecrypt.Flag;
                wtnew.Configuration = wtDecrypt.Configuration;

                newWageTypes.Add(wtnew);
                
            }


            WT = null;
            
            WTDEC = null;
            return newWageTypes;
        }

        /// <summary>
        /// Adds foreign-currency copies of wage types to sourceWT. The list is only extended, never
        /// replaced or reordered. All copies are collected in addWT and appended after the loop, so
        /// they are not visited in this call. The existence check in the second mode therefore sees
        /// only the original items.
        /// </summary>
        public void GenerateForeignWT(ref List<PY_Contract.WageType> sourceWT, bool copySourceToDestAndConvertInSource, string defConvType, string dateRate, string defCurr, string destCurr)
        {
            string convType;
            decimal currRate;
            convType = defConvType;
            currRate = GetCurrRate(convType, defCurr, destCurr, dateRate);

            List<PY_Contract.WageType> addWT = new List<PY_Contract.WageType>();

            foreach (PY_Contract.WageType wt in sourceWT)
            {
                // Takes the first configuration row for the wage type's code whose validity
                // overlaps the wage type's own dates. A wage type with no such row is skipped
                // entirely.
                var WTFound = wageTypesConf.AsParallel().Where(y => y["WageTypeDefinition"].ToString() == wt.Code && PeriodRangeFilter(wt.StartDate, wt.EndDate, y["StartDate"].ToString(), y["EndDate"].ToString()))
                    .Select(y => new PY_Contract.PHRPYCU0300()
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
                                    MinAmount = Convert.ToDecimal(string.IsNullOrEmpty(y["MinAmount"].ToString()) ? "0" : y["MinAmount"].ToString()),
                                    MaxAmount = Convert.ToDecimal(string.IsNullOrEmpty(y["MaxAmount"].ToString()) ? "0" : y["MaxAmount"].ToString()),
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
                                    WTGeneratedPercentage = Convert.ToDecimal(y["WTGeneratedPercentage"].ToString()),
                                    WageTypeForeign = y["WageTypeForeign"].ToString(),
                                    WTForeignConvType = y["WTForeignConvType"].ToString(),
                                    Notes = y["Notes"].ToString(),
                                    CreateBy = y["CreateBy"].ToString(),
                                    CreateDate = y["CreateDate"].ToString(),
                                    ChangeBy = y["ChangeBy"].ToString(),
                                    ChangeDate = y["ChangeDate"].ToString()
                                }).FirstOrDefault();

                if (WTFound != null)
                {
                    // First mode: a wage type held in a currency other than defCurr is kept in
                    // that currency as a copy, and the original is converted in place. For
                    // example, Amount 100 with a rate of 15000 becomes 1500000.
                    if (copySourceToDestAndConvertInSource)
                    {
                        if (!string.IsNullOrWhiteSpace(wt.Curr) && wt.Curr.CompareTo(defCurr) != 0)
                        {
                            PY_Contract.WageType CopyWT = CreateDuplication<PY_Contract.WageType>(wt);
                            // The copy's code comes from the foreign code in the original's
                            // existing Configuration, while the copy's Configuration and
                            // Description come from WTFound. wt.Configuration must therefore be
                            // non-null.
                            CopyWT.Code = wt.Configuration.WageTypeForeign;

                            CopyWT.Configuration = WTFound;
                            CopyWT.Description = WTFound.WTDefinitionDesc;
                            CopyWT.Curr = wt.Curr;
                            addWT.Add(CopyWT);

                            convType = WTFound.WTForeignConvType;
                            convType = string.IsNullOrEmpty(convType) ? defConvType : convType;
                            // The rate runs from the copy's currency to defCurr, using the
                            // configured conversion type or defConvType when that is empty.
                            currRate = GetCurrRate(convType, CopyWT.Curr, defCurr, dateRate);

                            wt.Rate *= currRate;
                            wt.Amount *= currRate;
                            // The converted original is labelled with defaultCurrPayroll, not with
                            // the defCurr argument.
                            wt.Curr = defaultCurrPayroll;
                        }
                    }
                    else if (!string.IsNullOrEmpty(destCurr) && destCurr.CompareTo(defCurr) != 0 && sourceWT.AsParallel().Where(a => a.Configuration.WageTypeDefinition == wt.Configuration.WageTypeForeign).Count() == 0)
                    {
                        PY_Contract.WageType CopyWT = CreateDuplication<PY_Contract.WageType>(wt);
                        CopyWT.Code = wt.Configuration.WageTypeForeign;

                        CopyWT.Configuration = WTFound;
                        // In this mode the Description is set to the configuration's definition
                        // code, not to its description text as in the first mode.
                        CopyWT.Description = WTFound.WageTypeDefinition;
                        convType = WTFound.WTForeignConvType;
                        convType = string.IsNullOrEmpty(convType) ? defConvType : convType;
                        // Converts from defCurr to destCurr. Only the copy is scaled; the original
                        // keeps its amounts.
                        currRate = GetCurrRate(convType, defCurr, destCurr, dateRate);

                        CopyWT.Rate *= currRate;
                        CopyWT.Amount *= currRate;
                        CopyWT.Curr = destCurr;
                        addWT.Add(CopyWT);
                    }
                }
            }
            if (addWT.Count != 0)
            {
                sourceWT.AddRange(addWT);
            }
        }

        /// <summary>
        /// Makes a shallow copy through reflection: public fields and public writable properties
        /// are copied by reference or value, so reference-type members are shared with the
        /// original. T needs a public parameterless constructor, or Activator.CreateInstance
        /// throws.
        /// </summary>
        public static T CreateDuplication <T>(T obj)
        {
            Type objType = obj.GetType();
            T copyObj = Activator.CreateInstance<T>();
            FieldInfo[] fiArr = objType.GetFields();
            foreach (FieldInfo fi in fiArr)
            {
                var getValue = fi.GetValue(obj);
                // Null values are skipped, so the copy keeps whatever its constructor set for
                // those members.
                if (getValue != null)
                    fi.SetValue(copyObj, getValue);
            }
            PropertyInfo[] properties = objType.GetProperties();
            foreach (PropertyInfo prop in properties)
            {
                var getValue = prop.GetValue(obj, null);
                // EntityKey and EntityState are never copied, so the copy does not take over those
                // values from the original.
                if (prop.Name == "EntityKey")
                    getValue = null;
                if (prop.Name == "EntityState")
                    getValue = null;
                if (getValue != null && prop.CanWrite)
                    prop.SetValue(copyObj, getValue, null);
            }
            return copyObj;
        }

        /// <summary>
        /// Formats one wage type as a single log line. For example, Number 1 prints as 1.0000 and
        /// Amount 1234567.5 as 1,234,567.50, using the current culture's separators.
        /// </summary>
        private string LogFromWageType(PY_Contract.WageType wt)
        {
            string logWT = "WT:";
            string wtCurrDesc;
            if (logWT != null)
            {
                // Looks up the currency description for the wage type's currency. When it is not
                // found, an empty string goes inside the parentheses.
                wtCurrDesc = currency.Where(x => x["CurrencyCode"].ToString() == wt.Curr).Select(x => x["CurrencyDescription"].ToString()).FirstOrDefault();

                wtCurrDesc = string.IsNullOrWhiteSpace(wtCurrDesc) ? "" : wtCurrDesc;
                logWT = string.Format("WT: {0} - {1} - {2} - {3} - {4} - ({5}) - {6} - {7}", wt.Code, wt.Description, wt.Number.ToString("###,##0.0000"), wt.Rate.ToString("###,##0.00"), wt.Amount.ToString("###,##0.00"), wtCurrDesc, wt.StartDate, wt.EndDate);
            }
            return logWT;
        }

        public List<PY_Contract.WageType> GenerateNumberDynamic(ref List<PY_Contract.WageType> wtSource, ref PY_Contract.PayrollLog logList, string keydate, string emp_id)
        {
            List<PY_Contract.WageType> newWT = new List<PY_Contract.WageType>();

            return newWT;
        }

        #endregion
    }
}

using System;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using SoldeVex.PriveBex.Core.Util;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PY
    {
        #region HITUNG-PAJAK

        /// <summary>
        /// periodPay and periodRun are yyyyMM strings: each gets "01" appended to form a yyyyMMdd
        /// date, and characters 4–5 of periodPay are read as the month. payBasic must hold at least
        /// one row, because its last row supplies TaxStatus and EmployeeID. The input wage type
        /// objects are shared with the returned list. When the net-income step runs, those whose
        /// Configuration.Base is thpWTCode have Rate and Amount overwritten. log is only written
        /// when isLog is true.
        /// </summary>
        List<PY_Contract.WageType> HitungPajak(PY_Contract.PayrollDataUser payUser, string periodPay, string periodRun, bool wtUntilMonthTax, List<Dictionary<string, object>> empAssignment, List<Dictionary<string, object>> payBasic, List<PY_Contract.WageType> inputWT, List<PY_Contract.WageType> taxSubsidyWT, ref PY_Contract.PayrollLog log, bool isLog)
        {
            var starttime = DateTime.Now;
            var systemDateStrDB8 = DateConverter.Instance.DatetimeToDateStrDB8(DateTime.Today);
            var periodPayStrDatetime = DateConverter.Instance.DateStrDB8ToDatetime(periodPay + "01");
            // Adding one month to the first day and stepping back one day lands on the month's
            // last day whatever its length, so periodPay 202402 gives 2024-02-29 and 202404 gives
            // 2024-04-30.
            var periodPayStrLastDatetime = periodPayStrDatetime.AddMonths(1).AddDays(-1);
            var periodPayStr1 = DateConverter.Instance.DatetimeToDateStrDB8(periodPayStrDatetime);
            var periodPayStr2 = DateConverter.Instance.DatetimeToDateStrDB8(periodPayStrLastDatetime);
            var periodRunStrDatetime = DateConverter.Instance.DateStrDB8ToDatetime(periodRun + "01");
            var periodRunStrLastDatetime = periodRunStrDatetime.AddMonths(1).AddDays(-1);
            var periodRunStr1 = DateConverter.Instance.DatetimeToDateStrDB8(periodRunStrDatetime);
            var periodRunStr2 = DateConverter.Instance.DatetimeToDateStrDB8(periodRunStrLastDatetime);

            var wtList = new List<PY_Contract.WageType>();
            // wtList is a new list holding the same wage type objects as inputWT, so removing
            // entries below leaves inputWT's own list intact, while changing an object's fields
            // shows through both.
            wtList.AddRange(inputWT);

            // Create a Wage Type from a WageTypes Configuration row with the given rate
            Func<Dictionary<string, object>, decimal, PY_Contract.WageType> createWageType = (x, rate) => new PY_Contract.WageType
            {
                Code = x[WT_ID].ToString(),
                Description = x[WT_DESC].ToString(),
                Number = (decimal)x[WT_NUM],
                Rate = rate,
                Amount = (decimal)x[WT_NUM] * rate,
                Configuration = new PY_Contract.WageType.WageTypeConfiguration
                {
                    Type = x[WT_TYPE].ToString(),
                    Regular = x[WT_REGULAR].ToString(),
                    Taxable = x[WT_TAXABLE].ToString(),
                    CumulativeTax = x[WT_CUMULATIVETAX].ToString(),
                    Percentage = x[WT_PERC] == null ? 0 : (decimal)x[WT_PERC],
                    Base = x[WT_BASE].ToString(),
                    WageGroup = x[WT_WAGEGROUP].ToString(),
                    IsPesangon = x[WT_ISPESANGON].ToString(),
                    PreTax = x[WT_PRETAX] == null ? "N" : x[WT_PRETAX].ToString()
                }
            };

            //**Kalkulasi Total Gaji yg Bersifat Regular dan Taxable (Wage Group Gaji)
            var sumRegGross = (from x in wtList.AsParallel()
                               where x.Configuration.Type == "G" &&
                                     x.Configuration.Regular == "Y" &&
                                     x.Configuration.WageGroup == "I" &&
                                     x.Configuration.Taxable == "Y"
                               select x.Amount).Sum();

            // Every header follows this pattern: the wageTypesConf row whose WageTypeDefinition
            // equals the code becomes a wage type whose Rate is the computed total and whose
            // Amount is that total times the row's number. A null percentage becomes 0 and a null
            // PreTax becomes "N". If no row matches, null is appended, and the next query that
            // reads Configuration from wtList throws, so each header code needs a configuration
            // row. Here the total is RG, the summed Amount of taxable regular income-group gross
            // items.
            var regularGrossSumHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == regGrossWTCode).Select(x => createWageType(x, sumRegGross)).FirstOrDefault();
            wtList.Add(regularGrossSumHeaderWType);

            // Log entries are added in the same order as the headers, so the log reads as the
            // calculation sequence. LogFromWageType turns the header into text and the suffix
            // names the step.
            if (isLog)
            {
                var logString = LogFromWageType(regularGrossSumHeaderWType);
                log.children.Add(CreateLog(logString + " ==> Collect Sum Regular Gross", "icon-report_link"));
            }

            //Collect Regular Net Tax Allowance
            var regularNetIncomeTaxAllowance = (from a in taxSubsidyWT.AsParallel().SelectMany(x => wtList, (x, y) => new { x, y })
                                                where a.x.Code == a.y.Code &&
                                                      a.x.Configuration.Type == "N" &&
                                                      a.x.Configuration.Regular == "Y" &&
                                                      a.x.Configuration.WageGroup == "I"
                                                select new PY_Contract.WageType
                                                {
                                                    // Every pairing of a subsidy entry with a wtList
                                                    // item of the same code yields one copy. The copy
                                                    // takes its code and description from the subsidy
                                                    // entry, and its number, rate, amount and
                                                    // configuration from the payroll item. Duplicate
                                                    // codes on either side give one copy per pairing,
                                                    // and the parallel query does not keep wtList order.
                                                    Code = a.x.Code,
                                                    Description = a.x.Description,
                                                    Number = a.y.Number,
                                                    Rate = a.y.Rate,
                                                    Amount = a.y.Amount,
                                                    Configuration = a.y.Configuration
                                                }).ToList();

            // payUser.Process is reset to a trace text, then gets code, description, rate and
            // amount of each matched allowance appended, each preceded by " - ". The allowances
            // appear in whatever order the parallel query produced.
            payUser.Process = "Hitung Pajak Regular Net";
            foreach (var allowance in regularNetIncomeTaxAllowance)
            {
                payUser.Process += " - " + allowance.Code;
                payUser.Process += " - " + allowance.Description;
                payUser.Process += " - " + allowance.Rate;
                payUser.Process += " - " + allowance.Amount;
            }
            // RNT, the allowance total, is kept apart so it can be taken out of RN below and added
            // back when RGI, TI and TGI are built.
            var sumRegNetIncomeTaxAllowance = regularNetIncomeTaxAllowance.Sum(x => x.Amount);

            // Walking wtList from the end lets RemoveAt drop an item without shifting the indexes
            // still to be visited. An item goes when its code equals any regular allowance code.
            for (int j = wtList.Count - 1; j >= 0; j += -1)
            {
                for (int i = regularNetIncomeTaxAllowance.Count - 1; i >= 0; i += -1)
                {
                    if (wtList[j].Code == regularNetIncomeTaxAllowance[i].Code)
                    {
                        wtList.RemoveAt(j);
                    }
                }
            }
            // The copies are appended at the end, so each matched payroll item is replaced by an
            // item with the subsidy's code and description but the payroll item's number, rate,
            // amount and configuration.
            wtList.AddRange(regularNetIncomeTaxAllowance);

            if (isLog)
            {
                foreach (var f in regularNetIncomeTaxAllowance)
                {
                    string logString = LogFromWageType(f);
                    log.children.Add(CreateLog(logString + " ==> Collect Regular Net Tax Allowance", "icon-report_link"));
                }
            }

            //Summarize all Regular Net Income without the Regular Net Tax Allowance
            var sumRegNetIncome = (from x in wtList.AsParallel()
                                   where
                                   x.Configuration.Type == "N" &&
                                   x.Configuration.Regular == "Y" &&
                                   x.Configuration.WageGroup == "I" &&
                                   x.Configuration.Taxable == "Y"
                                   select x.Amount).Sum();
            // RN is summed over wtList, which now holds the allowance copies, and subtracting RNT
            // leaves the other regular net income. Example: regular net items of 3,000,000 with a
            // 400,000 allowance among them give RN 2,600,000.
            sumRegNetIncome = sumRegNetIncome - sumRegNetIncomeTaxAllowance;

            // The RN header carries the reduced total. RNT gets no header of its own and reaches
            // the results only through the sums that add it back.
            var regularNetSumHeaderWageType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == regNetWTCode).Select(x => createWageType(x, sumRegNetIncome)).FirstOrDefault();

            wtList.Add(regularNetSumHeaderWageType);

            if (isLog)
            {
                string logString = LogFromWageType(regularNetSumHeaderWageType);
                log.children.Add(CreateLog(logString + " ==> Collect Sum Regular Net", "icon-report_link"));
            }

            //Collect Irregular Gross
            var irregularTotalGross = (from h in wtList.AsParallel()
                                       where h.Configuration.Type == "G" &&
                                             h.Configuration.Regular == "N" &&
                                             h.Configuration.WageGroup == "I" &&
                                             h.Configuration.Taxable == "Y" &&
                                             h.Configuration.IsPesangon != "Y"
                                       select h.Amount).Sum();

            // IG sums Amount of gross, irregular, income-group, taxable items and leaves out
            // pesangon items, which are totalled separately further down.
            var irregularIncomeGrossHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == irregGrossWTCode).Select(x => createWageType(x, irregularTotalGross)).FirstOrDefault();
            wtList.Add(irregularIncomeGrossHeaderWType);

            if (isLog)
            {
                string logString = LogFromWageType(irregularIncomeGrossHeaderWType);
                log.children.Add(CreateLog(logString + " ==> Collect Sum Irregular Gross", "icon-report_link"));
            }

            //Collect Irregular Net Tax Allowance
            var irregularNetIncomeTaxAllowance = (from a in taxSubsidyWT.AsParallel().SelectMany(x => wtList, (x, y) => new { x, y })
                                                  where a.x.Code == a.y.Code &&
                                                        a.x.Configuration.Type == "N" &&
                                                        a.x.Configuration.Regular == "N" &&
                                                        a.x.Configuration.WageGroup == "I"
                                                  select new PY_Contract.WageType
                {
                    // Same swap as for the regular allowances, selecting subsidy entries
                    // configured as irregular net income. The pesangon flag is not checked in this
                    // join.
                    Code = a.x.Code,
                    Description = a.x.Description,
                    Number = a.y.Number,
                    Rate = a.y.Rate,
                    Amount = a.y.Amount,
                    Configuration = a.y.Configuration
                }).ToList();

            // INT mirrors RNT: it is taken out of IN and restored in IGI, TI and TGI.
            var sumIrregNetIncomeTaxAllowance = irregularNetIncomeTaxAllowance.Sum(x => x.Amount);
            // Same backward removal as above, now matching the irregular allowance codes.
            for (int j = wtList.Count - 1; j >= 0; j += -1)
            {
                for (int i = irregularNetIncomeTaxAllowance.Count - 1; i >= 0; i += -1)
                {
                    if (wtList[j].Code == irregularNetIncomeTaxAllowance[i].Code)
                    {
                        wtList.RemoveAt(j);
                    }
                }
            }

            // Appending the copies before IN is summed lets that sum see them, and subtracting INT
            // afterwards takes the allowance amounts back out.
            wtList.AddRange(irregularNetIncomeTaxAllowance);

            if (isLog)
            {
                foreach (var f in irregularNetIncomeTaxAllowance)
                {
                    string logString = LogFromWageType(f);
                    log.children.Add(CreateLog(logString + " ==> Collect Irregular Net Tax Allowance", "icon-report_link"));
                }
            }

            //Summarize all Irregular Net Income without the Irregular Net Tax Allowance
            var sumIrregNetIncome = (from x in wtList.AsParallel()
                                     where x.Configuration.Type == "N" &&
                                           x.Configuration.Regular == "N" &&
                                           x.Configuration.WageGroup == "I" &&
                                           x.Configuration.Taxable == "Y" &&
                                           x.Configuration.IsPesangon != "Y"
                                     select x.Amount).Sum();
            // Example: irregular net items of 1,500,000 including a 300,000 allowance give IN
            // 1,200,000.
            sumIrregNetIncome = sumIrregNetIncome - sumIrregNetIncomeTaxAllowance;

            var irregularNetSumHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == irregNetWTCode).Select(x => createWageType(x, sumIrregNetIncome)).FirstOrDefault();
            wtList.Add(irregularNetSumHeaderWType);

            if (isLog)
            {
                string logString = LogFromWageType(irregularNetSumHeaderWType);
                log.children.Add(CreateLog(logString + " ==> Collect Sum Irregular Net", "icon-report_link"));
            }

            //Collect Pesangon
            var pesangon = wtList.AsParallel().Where(x => x.Configuration.WageGroup == "I" &&
                                                        x.Configuration.IsPesangon == "Y").Sum(x => SolreraRound(x.Number * x.Rate, HR_PY_TAX_ROUNDING_DECIMAL, "D"));
            // Pesangon covers every income-group item flagged IsPesangon = Y, whatever its type or
            // taxable flag. Each item is valued as Number × Rate rounded by SolreraRound rather
            // than by its Amount. The total enters only TI in this method, so it stays out of
            // every taxable sum, and it is logged only when positive.
            if (isLog && pesangon > 0) { string logString = "Total Pesangon : " + pesangon.ToString("###,##0.00"); log.children.Add(CreateLog(logString, "icon-report_link")); }

            //Summarize all Insurance
            var sumInsuranceDeduction = wtList.AsParallel().Where(
                                            x =>
                                              x.Configuration.WageGroup == "D" &&
                                              x.Configuration.Taxable == "Y" &&
                                              (x.Configuration.IsPesangon != "Y") &&
                                              (x.Configuration.PreTax == "N")).Sum(x => SolreraRound(x.Number * x.Rate, HR_PY_TAX_ROUNDING_DECIMAL, "D"));

            // The taxable insurance total covers deduction-group items that are taxable, not
            // pesangon and not pre-tax, each as rounded Number × Rate. In this method it appears
            // only in the log; RTI below subtracts the PreTax = Y deductions instead.
            if (isLog && sumInsuranceDeduction > 0)
            {
                string logString = "Total Potongan Taxable Income : " + sumInsuranceDeduction.ToString("###,##0.00");
                log.children.Add(CreateLog(logString, "icon-report_link"));
            }

            //Summarize all Non Taxable Income Item
            var sumNonTaxableIncome = wtList.AsParallel().Where(x => x.Configuration.Taxable == "N" &&
                                                                  x.Configuration.WageGroup == "I" &&
                                                          (x.Configuration.IsPesangon != "Y")).Sum(x => SolreraRound(x.Number * x.Rate, HR_PY_TAX_ROUNDING_DECIMAL, "D"));

            // Create Non Taxable Income Wage Type from WageTypes Configuration
            var allNonTaxableIncomeHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == nonTaxableIncomeWTCode).Select(x => createWageType(x, sumNonTaxableIncome)).FirstOrDefault();
            // NTI takes every non-taxable, non-pesangon income item in wtList as rounded Number ×
            // Rate. Headers appended earlier are counted too whenever their configuration row is
            // income-group and non-taxable.
            wtList.Add(allNonTaxableIncomeHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(allNonTaxableIncomeHeaderWType);
                log.children.Add(CreateLog(logString + " ==> NTI = Collect All Non Taxable Income", "icon-report_link"));
            }

            //Total RGI + IGI + NTI
            var sumTotInWT = sumRegGross + sumRegNetIncome + sumRegNetIncomeTaxAllowance + irregularTotalGross + sumIrregNetIncome + sumIrregNetIncomeTaxAllowance + pesangon + sumNonTaxableIncome;

            // TI adds everything earned this period: RG + RN + RNT + IG + IN + INT + pesangon +
            // NTI. Example: RG 10,000,000, IG 2,000,000, NTI 500,000 and the rest 0 give
            // 12,500,000. NI later subtracts the month tax from this total.
            var totalInputHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == totInWTCode).Select(x => createWageType(x, sumTotInWT)).FirstOrDefault();
            wtList.Add(totalInputHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(totalInputHeaderWType);
                log.children.Add(CreateLog(logString + " ==> TI = Collect All Income", "icon-report_link"));
            }

            //Semua Regular Item (RG + RN + RNT)
            var sumRegGrossInWT = sumRegGross + sumRegNetIncome + sumRegNetIncomeTaxAllowance;

            var noneTaxableRegularIncome = inputWT.AsParallel().Where(x => x.Configuration.Taxable != "Y" && x.Configuration.Regular == "Y" && x.Configuration.WageGroup == "I").Sum(x => x.Number * x.Rate);

            // RGI puts RNT back beside RG and RN, so the whole regular income, allowance included,
            // is taxed. Example: RG 10,000,000, RN 2,600,000 and RNT 400,000 give 13,000,000.
            var regularTotalGrossInputHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == regGrossInWTCode).Select(x => createWageType(x, sumRegGrossInWT)).FirstOrDefault();
            wtList.Add(regularTotalGrossInputHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(regularTotalGrossInputHeaderWType);
                log.children.Add(CreateLog(logString + " ==> RGI = RG + RN + RNT", "icon-report_link"));
            }

            //Semua Irregular Item (IG + IN + INT)
            var sumIrregGrossInWT = irregularTotalGross + sumIrregNetIncome + sumIrregNetIncomeTaxAllowance;

            var noneTaxableIrregularIncome = inputWT.AsParallel().Where(x => x.Configuration.Taxable != "Y" && x.Configuration.Regular == "N" && x.Configuration.WageGroup == "I" && x.Configuration.IsPesangon != "Y").Sum(x => x.Number * x.Rate);

            // IGI is the irregular counterpart, IG + IN + INT, with no pesangon, because IG and IN
            // both left it out.
            var irregTotGrossInHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == irregGrossInWTCode).Select(x => createWageType(x, sumIrregGrossInWT)).FirstOrDefault();
            wtList.Add(irregTotGrossInHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(irregTotGrossInHeaderWType);
                log.children.Add(CreateLog(logString + " ==> IGI = IG + IN + INT", "icon-report_link"));
            }

            //Total Gross In Income (TGI) = Semua Regular Item  + Semua Irregular Item
            var sumTotGrossInWT = sumRegGrossInWT + sumIrregGrossInWT;

            // TGI = RGI + IGI. Unlike TI, it holds neither pesangon nor non-taxable income.
            var totGrossInHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == totGrossInWTCode).Select(x => createWageType(x, sumTotGrossInWT)).FirstOrDefault();
            wtList.Add(totGrossInHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(totGrossInHeaderWType);
                log.children.Add(CreateLog(logString + " ==> TGI = RG + RN + RNT + IG + IN + INT", "icon-report_link"));
            }

            //Looping table CUM to calculate for accumulation before current period
            int monthsInTaxYear = 12;
            string awalTahun = "";
            var monthBeforeAwalPenyetahunan = "";
            // This sets monthsInTaxYear (12 by default), awalTahun (tax year start
            // as yyyyMMdd) and the cumulative lookup month. Everything below assumes awalTahun has
            // at least 6 characters.
            GetVariablePenyetahunan(payUser, periodPay, periodRun, ref monthsInTaxYear, ref awalTahun, ref monthBeforeAwalPenyetahunan);

            //Collect Cumulative Regular Income before Beginning of the year                    
            decimal sumTotPrevAwalTahunRegIncome = 0;
            // Only when the tax year starts in a month other than "01" is the amount recorded
            // before the tax year start looked up; for a January start APRI stays 0.
            if (awalTahun.Substring(4, 2).CompareTo("01") != 0)
            {
                // A record qualifies when its pay period equals awalTahun and its run period sorts
                // before it. Both are compared as strings, which orders digit dates correctly only
                // when both sides share length and format. The latest pay period, then the latest
                // run period, supplies its Amount string; no match gives null and so 0.
                var cumulativeRegularIncomeBeforeBeginningOfYear = payUser.cumPayroll.AsParallel()
                                                                  .Where(x => x.PayPeriodMonth.CompareTo(awalTahun) == 0 &&
                                                                              x.RunPeriodMonth.CompareTo(awalTahun) < 0 && x.WageType == regTaxInWTCode).OrderByDescending(x => x.PayPeriodMonth).ThenByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();

                // Stored amounts use a dot decimal, so this parse, like the later ones, is en-US.
                sumTotPrevAwalTahunRegIncome = string.IsNullOrEmpty(cumulativeRegularIncomeBeforeBeginningOfYear) ? 0 : decimal.Parse(cumulativeRegularIncomeBeforeBeginningOfYear, CultureInfo.CreateSpecificCulture("en-US"));
            }

            // APRI is stored as a header even when it is 0, so the returned list carries it in
            // every run.
            var prevRegIncomeBeforeBeginningOfYearHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == prevAwalTahunRegInWTCode).Select(x => createWageType(x, sumTotPrevAwalTahunRegIncome)).FirstOrDefault();
            wtList.Add(prevRegIncomeBeforeBeginningOfYearHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(prevRegIncomeBeforeBeginningOfYearHeaderWType);
                log.children.Add(CreateLog(logString + " ==> Collect Cumulative Previous Taxable Regular Income (APRI) before Beginning of the Year Tax", "icon-report_link"));
            }


            //Collect Cumulative Irregular Income before Beginning of the year
            decimal sumTotPrevAwalTahunIrregIncome = 0;
            if (awalTahun.Substring(4, 2).CompareTo("01") != 0)
            {
                // Same lookup as APRI, reading the irregular taxable income wage type to give
                // APII.
                var cumulativeIrregularIncomeBeginingOfYear = payUser.cumPayroll.AsParallel()
                                                                   .Where(x => x.PayPeriodMonth.CompareTo(awalTahun) == 0 &&
                                                                               x.RunPeriodMonth.CompareTo(awalTahun) < 0 && x.WageType == irregTaxInWTCode).OrderByDescending(x => x.PayPeriodMonth).ThenByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();

                sumTotPrevAwalTahunIrregIncome = string.IsNullOrEmpty(cumulativeIrregularIncomeBeginingOfYear) ? 0 : decimal.Parse(cumulativeIrregularIncomeBeginingOfYear, CultureInfo.CreateSpecificCulture("en-US"));
            }

            var prevIrregIncomeBeforeBeginningOfYearHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == prevAwalTahunIrregInWTCode).Select(x => createWageType(x, sumTotPrevAwalTahunIrregIncome)).FirstOrDefault();
            wtList.Add(prevIrregIncomeBeforeBeginningOfYearHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(prevIrregIncomeBeforeBeginningOfYearHeaderWType);
                log.children.Add(CreateLog(logString + " ==> Collect Cumulative Previous Taxable Irregular Income (APII) before Beginning of the Year Tax", "icon-report_link"));
            }

            //Collect Cumulative Regular Income period before
            decimal sumTotPrevRegIncome = 0;

            // currentPeriodPayPeriod1 is the pay month's first day as yyyyMMdd, the same shape as
            // awalTahun, so the two compare correctly as strings.
            var currentPeriodPayPeriod1 = periodPay + "01";
            // Only the two-digit month of the previous month is kept: 202403 gives "02", and
            // 202401 steps back into December and gives "12".
            var monthBeforeAwalPeriodPay = DateConverter.Instance.DatetimeToDateStrDB8(DateConverter.Instance.DateStrDB8ToDatetime(currentPeriodPayPeriod1).AddMonths(-1)).Substring(4, 2);

            // Earlier-period amounts are read only when the pay month starts after the tax year
            // start; in the first month, where both are equal, PRI stays 0. Example: awalTahun
            // 20240101 with periodPay 202401 skips the lookup, while periodPay 202402 runs it.
            if (currentPeriodPayPeriod1.CompareTo(awalTahun) > 0)
            {
                // The filter is the IsRegTaxBeforePayPeriodStart method of a TaxCalculationScope
                // holding this instance and the previous month. Of the records it keeps, the one
                // with the latest pay period and then run period supplies the amount.
                var cumulativeRegularIncomePeriodBefore = payUser.cumPayroll.AsParallel()
                                                                .Where(new TaxCalculationScope { wageTypeCodes = this, monthBeforeAwalPeriodPay = monthBeforeAwalPeriodPay }.IsRegTaxBeforePayPeriodStart
                                                                ).OrderByDescending(x => x.PayPeriodMonth).ThenByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();

                sumTotPrevRegIncome = string.IsNullOrEmpty(cumulativeRegularIncomePeriodBefore) ? 0 : decimal.Parse(cumulativeRegularIncomePeriodBefore, CultureInfo.CreateSpecificCulture("en-US"));
                // Taking APRI out leaves PRI as the amount after the tax year start, which ARI
                // scales to a year while adding APRI back unscaled. Example: a stored 20,000,000
                // with APRI 4,000,000 gives PRI 16,000,000.
                sumTotPrevRegIncome -= sumTotPrevAwalTahunRegIncome;
            }

            var previousRegIncomeTypeMapping = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == prevRegInWTCode).Select(x => createWageType(x, sumTotPrevRegIncome)).FirstOrDefault();
            wtList.Add(previousRegIncomeTypeMapping);

            if (isLog)
            {
                var logString = LogFromWageType(previousRegIncomeTypeMapping);
                log.children.Add(CreateLog(logString + " ==> Collect Cumulative Previous Taxable Regular Income (PRI) period before, in time of Year Tax", "icon-report_link"));
            }


            //Collect Cumulative Irregular Income period before
            decimal sumTotPrevIrregIncome = 0;
            if (currentPeriodPayPeriod1.CompareTo(awalTahun) > 0)
            {
                // Records qualify when their PayPeriodMonth sorts at or before the previous-month
                // string and their wage type is the irregular taxable income code. The newest by
                // pay period, then run period, supplies the amount.
                var cumulativeIrregulaIncomePeriodBefore = payUser.cumPayroll.AsParallel()
                                                                .Where(x => x.PayPeriodMonth.CompareTo(monthBeforeAwalPeriodPay) <= 0 &&
                                                                            x.WageType == irregTaxInWTCode)
                                                                .OrderByDescending(x => x.PayPeriodMonth).ThenByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();

                sumTotPrevIrregIncome = string.IsNullOrEmpty(cumulativeIrregulaIncomePeriodBefore) ? 0 : decimal.Parse(cumulativeIrregulaIncomePeriodBefore, CultureInfo.CreateSpecificCulture("en-US"));
                // APII is removed the same way, so PII covers only the tax year.
                sumTotPrevIrregIncome -= sumTotPrevAwalTahunIrregIncome;
            }

            var previousIrregIncomeTypeMapping = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == prevIrregInWTCode).Select(x => createWageType(x, sumTotPrevIrregIncome)).FirstOrDefault();
            wtList.Add(previousIrregIncomeTypeMapping);

            if (isLog)
            {
                var logString = LogFromWageType(previousIrregIncomeTypeMapping);
                log.children.Add(CreateLog(logString + " ==> Collect Cumulative Previous Taxable Irregular Income (PII) period before, in time of Year Tax", "icon-report_link"));
            }

            //Collect Cumulative Regular Functional Cost before Beginning of the year
            decimal prevAwalTahunRegFuncCost = 0;
            // The earlier functional cost and gross amounts use the same split, but these lookups
            // order by run period only and are not stored as headers. They serve only as limits
            // and bases for the functional cost below.
            if (awalTahun.Substring(4, 2).CompareTo("01") != 0)
            {
                var cumulativeRegFuncCostBeforeBeginningOfYear = payUser.cumPayroll.AsParallel()
                                                                .Where(x => x.PayPeriodMonth.CompareTo(awalTahun) == 0 &&
                                                                            x.RunPeriodMonth.CompareTo(awalTahun) < 0 && x.WageType == biayaJabRegWTCode).OrderByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();
                prevAwalTahunRegFuncCost = string.IsNullOrEmpty(cumulativeRegFuncCostBeforeBeginningOfYear) ? 0 : decimal.Parse(cumulativeRegFuncCostBeforeBeginningOfYear, CultureInfo.CreateSpecificCulture("en-US"));
            }

            //Collect Cumulative Regular Functional Cost period before
            decimal prevRegFuncCost = 0;
            if (currentPeriodPayPeriod1.CompareTo(awalTahun) > 0)
            {
                var cumulativeRegFuncCostPeriodBefore = payUser.cumPayroll.AsParallel()
                                                                .Where(x => x.PayPeriodMonth.CompareTo(monthBeforeAwalPeriodPay) <= 0 &&
                                                                            x.WageType == biayaJabRegWTCode).OrderByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();
                prevRegFuncCost = string.IsNullOrEmpty(cumulativeRegFuncCostPeriodBefore) ? 0 : decimal.Parse(cumulativeRegFuncCostPeriodBefore, CultureInfo.CreateSpecificCulture("en-US"));
                // Functional cost recorded before the tax year start is removed, so
                // prevRegFuncCost counts only what the tax year has used against its monthly
                // limit.
                prevRegFuncCost -= prevAwalTahunRegFuncCost;
            }

            //Collect Cumulative Regular Gross Income before Beginning of the year
            decimal prevAwalTahunRegGross = 0;
            if (awalTahun.Substring(4, 2).CompareTo("01") != 0)
            {
                var cumulativeRegGrossBeforeBeginningOfYear = payUser.cumPayroll.AsParallel()
                                                                .Where(x => x.PayPeriodMonth.CompareTo(awalTahun) == 0 &&
                                                                            x.RunPeriodMonth.CompareTo(awalTahun) < 0 && x.WageType == regGrossInWTCode).OrderByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();
                prevAwalTahunRegGross = string.IsNullOrEmpty(cumulativeRegGrossBeforeBeginningOfYear) ? 0 : decimal.Parse(cumulativeRegGrossBeforeBeginningOfYear, CultureInfo.CreateSpecificCulture("en-US"));
            }

            //Collect Cumulative Regular Gross Income period before
            decimal prevRegGross = 0;
            if (currentPeriodPayPeriod1.CompareTo(awalTahun) > 0)
            {
                var cumulativeRegGrossPeriodBefore = payUser.cumPayroll.AsParallel()
                                                                .Where(x => x.PayPeriodMonth.CompareTo(monthBeforeAwalPeriodPay) <= 0 &&
                                                                            x.WageType == regGrossInWTCode).OrderByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();
                prevRegGross = string.IsNullOrEmpty(cumulativeRegGrossPeriodBefore) ? 0 : decimal.Parse(cumulativeRegGrossPeriodBefore, CultureInfo.CreateSpecificCulture("en-US"));
                // prevRegGross, the regular gross income of earlier months of the tax year,
                // matters only in the final-month recalculation.
                prevRegGross -= prevAwalTahunRegGross;
            }

            //Functional Cost from Regular Income
            int payMonth = int.Parse(periodPay.Substring(4, 2));
            // monthPeriodPay counts months from the tax year start, inclusive. Pay month 3 with
            // start month 01 gives 3, and pay month 9 with start month 07 also gives 3. A pay
            // month before the start month gives zero or less and is raised to 1.
            int monthPeriodPay = payMonth - int.Parse(awalTahun.Substring(4, 2)) + 1;
            if (monthPeriodPay < 1) monthPeriodPay = 1;

            // FCR starts as 5% of RGI; example: RGI 13,000,000 gives 650,000.
            decimal biayaJabRegularIncome = decimal.Parse("0.05", CultureInfo.CreateSpecificCulture("en-US")) * sumRegGrossInWT;
            // The limit is 500,000 per month elapsed, less what earlier months of the tax year
            // used, and never below 0. Example: month 3 with 1,000,000 used gives 500,000, so the
            // 650,000 above is cut to 500,000.
            decimal maxBiayaJabRegular = (decimal)(500000 * monthPeriodPay) - prevRegFuncCost;
            if (maxBiayaJabRegular < 0) maxBiayaJabRegular = 0;
            biayaJabRegularIncome = biayaJabRegularIncome > maxBiayaJabRegular ? maxBiayaJabRegular : biayaJabRegularIncome;
            // Math.Round with a digit count uses its default midpoint-to-even rounding, unlike the
            // SolreraRound calls elsewhere.
            biayaJabRegularIncome = Math.Round(biayaJabRegularIncome, HR_PY_TAX_ROUNDING_DECIMAL);
            // In the tax year's last month the annual figure is checked: 5% of this month's and
            // earlier regular gross, capped at 500,000 × monthsInTaxYear. If it exceeds what was
            // taken before plus this month, this month takes the difference so the year reaches
            // the annual amount. This step never lowers FCR.
            if (monthPeriodPay == monthsInTaxYear)
            {
                decimal annualBiayaJabRegular = decimal.Parse("0.05", CultureInfo.CreateSpecificCulture("en-US")) * (sumRegGrossInWT + prevRegGross);
                annualBiayaJabRegular = annualBiayaJabRegular > (decimal)(500000 * monthsInTaxYear) ? (decimal)(500000 * monthsInTaxYear) : annualBiayaJabRegular;
                annualBiayaJabRegular = Math.Round(annualBiayaJabRegular, HR_PY_TAX_ROUNDING_DECIMAL);
                if (annualBiayaJabRegular > prevRegFuncCost + biayaJabRegularIncome)
                {
                    // Example: annual 5,800,000, earlier 5,200,000 and this month 500,000; since
                    // 5,800,000 > 5,700,000, this month becomes 600,000.
                    biayaJabRegularIncome = annualBiayaJabRegular - prevRegFuncCost;
                }
            }

            //Collect Cumulative Irregular Functional Cost before Beginning of the year
            decimal prevAwalTahunIrregFuncCost = 0;
            // The irregular functional cost and gross lookups mirror the regular ones above,
            // reading the irregular functional cost and irregular gross wage types.
            if (awalTahun.Substring(4, 2).CompareTo("01") != 0)
            {
                var cumulativeIrregFuncCostBeforeBeginningOfYear = payUser.cumPayroll.AsParallel()
                                                                .Where(x => x.PayPeriodMonth.CompareTo(awalTahun) == 0 &&
                                                                            x.RunPeriodMonth.CompareTo(awalTahun) < 0 && x.WageType == biayaJabIrregWTCode).OrderByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();
                prevAwalTahunIrregFuncCost = string.IsNullOrEmpty(cumulativeIrregFuncCostBeforeBeginningOfYear) ? 0 : decimal.Parse(cumulativeIrregFuncCostBeforeBeginningOfYear, CultureInfo.CreateSpecificCulture("en-US"));
            }

            //Collect Cumulative Irregular Functional Cost period before
            decimal prevIrregFuncCost = 0;
            if (currentPeriodPayPeriod1.CompareTo(awalTahun) > 0)
            {
                var cumulativeIrregFuncCostPeriodBefore = payUser.cumPayroll.AsParallel()
                                                                .Where(x => x.PayPeriodMonth.CompareTo(monthBeforeAwalPeriodPay) <= 0 &&
                                                                            x.WageType == biayaJabIrregWTCode).OrderByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();
                prevIrregFuncCost = string.IsNullOrEmpty(cumulativeIrregFuncCostPeriodBefore) ? 0 : decimal.Parse(cumulativeIrregFuncCostPeriodBefore, CultureInfo.CreateSpecificCulture("en-US"));
                // Same removal of the part before the tax year start as for the regular functional
                // cost.
                prevIrregFuncCost -= prevAwalTahunIrregFuncCost;
            }

            //Collect Cumulative Irregular Gross Income before Beginning of the year
            decimal prevAwalTahunIrregGross = 0;
            if (awalTahun.Substring(4, 2).CompareTo("01") != 0)
            {
                var cumulativeIrregGrossBeforeBeginningOfYear = payUser.cumPayroll.AsParallel()
                                                                .Where(x => x.PayPeriodMonth.CompareTo(awalTahun) == 0 &&
                                                                            x.RunPeriodMonth.CompareTo(awalTahun) < 0 && x.WageType == irregGrossInWTCode).OrderByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();
                prevAwalTahunIrregGross = string.IsNullOrEmpty(cumulativeIrregGrossBeforeBeginningOfYear) ? 0 : decimal.Parse(cumulativeIrregGrossBeforeBeginningOfYear, CultureInfo.CreateSpecificCulture("en-US"));
            }

            //Collect Cumulative Irregular Gross Income period before
            decimal prevIrregGross = 0;
            if (currentPeriodPayPeriod1.CompareTo(awalTahun) > 0)
            {
                var cumulativeIrregGrossPeriodBefore = payUser.cumPayroll.AsParallel()
                                                                .Where(x => x.PayPeriodMonth.CompareTo(monthBeforeAwalPeriodPay) <= 0 &&
                                                                            x.WageType == irregGrossInWTCode).OrderByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();
                prevIrregGross = string.IsNullOrEmpty(cumulativeIrregGrossPeriodBefore) ? 0 : decimal.Parse(cumulativeIrregGrossPeriodBefore, CultureInfo.CreateSpecificCulture("en-US"));
                // prevIrregGross, like prevRegGross, feeds only the final-month recalculation of
                // the total.
                prevIrregGross -= prevAwalTahunIrregGross;
            }

            //Functional Cost from Total Income
            decimal biayaJabTotalIncome = decimal.Parse("0.05", CultureInfo.CreateSpecificCulture("en-US")) * (sumRegGrossInWT + sumIrregGrossInWT);
            // The total functional cost shares one monthly limit between regular and irregular
            // income, less both earlier amounts. Example: RGI 13,000,000 and IGI 2,000,000 give
            // 750,000. With month 3 and 1,000,000 regular and 200,000 irregular already used, the
            // limit is 300,000.
            decimal maxBiayaJabTotal = (decimal)(500000 * monthPeriodPay) - prevRegFuncCost - prevIrregFuncCost;
            if (maxBiayaJabTotal < 0) maxBiayaJabTotal = 0;
            biayaJabTotalIncome = biayaJabTotalIncome > maxBiayaJabTotal ? maxBiayaJabTotal : biayaJabTotalIncome;
            biayaJabTotalIncome = Math.Round(biayaJabTotalIncome, HR_PY_TAX_ROUNDING_DECIMAL);
            // The year-end check works as for FCR, on all gross income of the tax year against the
            // same 500,000 × monthsInTaxYear cap.
            if (monthPeriodPay == monthsInTaxYear)
            {
                decimal annualBiayaJabTotal = decimal.Parse("0.05", CultureInfo.CreateSpecificCulture("en-US")) * (sumRegGrossInWT + prevRegGross + (sumIrregGrossInWT + prevIrregGross));
                annualBiayaJabTotal = annualBiayaJabTotal > (decimal)(500000 * monthsInTaxYear) ? (decimal)(500000 * monthsInTaxYear) : annualBiayaJabTotal;
                annualBiayaJabTotal = Math.Round(annualBiayaJabTotal, HR_PY_TAX_ROUNDING_DECIMAL);
                if (annualBiayaJabTotal > prevRegFuncCost + prevIrregFuncCost + biayaJabTotalIncome)
                {
                    biayaJabTotalIncome = annualBiayaJabTotal - prevRegFuncCost - prevIrregFuncCost;
                }
            }

            if (isLog)
            {
                var logString = "Functional Cost from Total Income : " + biayaJabTotalIncome.ToString("###,##0.00");
                log.children.Add(CreateLog(logString, "icon-report_link"));
            }

            //Functional Cost from Irregular Income
            decimal biayaJabIrregularIncome = biayaJabTotalIncome - biayaJabRegularIncome;
            // FCI is what the total leaves after FCR. When FCR alone exceeds the total, FCI
            // becomes 0 and FCR drops to the total, so FCR + FCI equals the total in both
            // branches. Example: total 550,000 with FCR 500,000 gives FCI 50,000. Total 300,000
            // with FCR 500,000 gives FCI 0 and FCR 300,000.
            if (biayaJabIrregularIncome < 0)
            {
                biayaJabIrregularIncome = 0;
                biayaJabRegularIncome = biayaJabTotalIncome;
            }

            var biayaJabRegHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == biayaJabRegWTCode).Select(x => createWageType(x, biayaJabRegularIncome)).FirstOrDefault();
            wtList.Add(biayaJabRegHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(biayaJabRegHeaderWType);
                log.children.Add(CreateLog(logString + " ==> Functional Cost from Regular Income", "icon-report_link"));
            }

            var biayaJabIrregHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == biayaJabIrregWTCode).Select(x => createWageType(x, biayaJabIrregularIncome)).FirstOrDefault();
            wtList.Add(biayaJabIrregHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(biayaJabIrregHeaderWType);
                log.children.Add(CreateLog(logString + " ==> Functional Cost from Irregular Income", "icon-report_link"));
            }

            //Regular Taxable Income
            var sumPreTaxDeduction = inputWT.AsParallel().Where(x => x.Configuration.PreTax == "Y" && x.Configuration.WageGroup == "D").Sum(x => SolreraRound(x.Number * x.Rate, HR_PY_TAX_ROUNDING_DECIMAL, "D"));
            // RTI subtracts from RGI the pre-tax deductions and FCR. The pre-tax deductions are
            // inputWT deduction-group items with PreTax = Y, each rounded by SolreraRound.
            // Example: RGI 13,000,000, pre-tax deductions 200,000 and FCR 500,000 give RTI
            // 12,300,000.
            var sumRegTaxInWT = sumRegGrossInWT - sumPreTaxDeduction - biayaJabRegularIncome;

            var regTaxInHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == regTaxInWTCode).Select(x => createWageType(x, sumRegTaxInWT)).FirstOrDefault();
            wtList.Add(regTaxInHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(regTaxInHeaderWType);
                log.children.Add(CreateLog(logString + " ==> RTI = RGI - (Pre Tax Deduction) - FCR", "icon-report_link"));
            }

            //Irregular Taxable Income
            var sumIrregTaxInWT = sumIrregGrossInWT - biayaJabIrregularIncome;

            // ITI = IGI − FCI, with no pre-tax deductions taken off irregular income. Example: IGI
            // 2,000,000 with FCI 50,000 gives 1,950,000.
            var irregTaxInHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == irregTaxInWTCode).Select(x => createWageType(x, sumIrregTaxInWT)).FirstOrDefault();
            wtList.Add(irregTaxInHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(irregTaxInHeaderWType);
                log.children.Add(CreateLog(logString + " ==> ITI = IGI - FCI", "icon-report_link"));
            }

            //Annual Regular Income
            if (monthPeriodPay < 1) monthPeriodPay = 1;
            // Regular taxable income so far in the tax year is scaled up to a full year, and
            // income from before the tax year start is added unscaled. Example: RTI 8,000,000, PRI
            // 16,000,000, monthsInTaxYear 12 and month 3 give 24,000,000 × 12 / 3 = 96,000,000, plus APRI.
            decimal sumAnnualRegIncome = (sumRegTaxInWT + sumTotPrevRegIncome) * monthsInTaxYear / monthPeriodPay + sumTotPrevAwalTahunRegIncome;
            // ARI is rounded with SolreraRound before it becomes a header and before AGI and ATIR
            // are derived from it.
            sumAnnualRegIncome = SolreraRound(sumAnnualRegIncome, HR_PY_TAX_ROUNDING_DECIMAL, "D");

            var annualRegInHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == annualRegInWTCode).Select(x => createWageType(x, sumAnnualRegIncome)).FirstOrDefault();
            wtList.Add(annualRegInHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(annualRegInHeaderWType);
                log.children.Add(CreateLog(logString + " ==> ARI = ((RTI + PRI) * (" + monthsInTaxYear + "/" + monthPeriodPay + ") )(Summarize Amount Total along Year Tax) + APRI", "icon-report_link"));
            }

            //Annual Gross Income
            decimal sumAnnualGrossIncome = sumAnnualRegIncome + sumIrregTaxInWT + sumTotPrevIrregIncome + sumTotPrevAwalTahunIrregIncome;
            // AGI adds irregular income without scaling: this month's ITI plus PII and APII.
            // Example: ARI 96,000,000 and ITI 1,950,000 with no earlier irregular income give
            // 97,950,000.
            sumAnnualGrossIncome = SolreraRound(sumAnnualGrossIncome, HR_PY_TAX_ROUNDING_DECIMAL, "D");

            var annualGrossInHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == annualGrossInWTCode).Select(x => createWageType(x, sumAnnualGrossIncome)).FirstOrDefault();
            wtList.Add(annualGrossInHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(annualGrossInHeaderWType);
                log.children.Add(CreateLog(logString + " ==> AGI = ARI + ITI + PII + APII", "icon-report_link"));
            }

            //PTKP by Tax Status
            decimal ptkp = ptkpConf.Where(x => x["TaxStatus"].ToString() == payBasic.LastOrDefault()["TaxStatus"].ToString()).Select(x => (decimal)x["PTKP"]).FirstOrDefault();

            // PTKP is looked up in ptkpConf by the TaxStatus of payBasic's last row. An unknown
            // status yields the decimal default 0, so nothing is subtracted.
            var ptkpHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == ptkpWTCode).Select(x => createWageType(x, ptkp)).FirstOrDefault();
            wtList.Add(ptkpHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(ptkpHeaderWType);
                log.children.Add(CreateLog(logString + " ==> PTKP (" + payBasic.LastOrDefault()["TaxStatus"].ToString() + ")", "icon-report_link"));
            }

            //Annual Taxable Income Total
            decimal sumAnnualTaxIncomeTot = 0;
            // ATIT is rounded with TAX_ROUNDING_DECIMAL and TAX_ROUNDING_DIRECTION and only then
            // floored at 0. Example: AGI 97,950,000 and PTKP 54,000,000 give 43,950,000 before
            // rounding.
            sumAnnualTaxIncomeTot = sumAnnualGrossIncome - ptkp;
            sumAnnualTaxIncomeTot = SolreraRound(sumAnnualTaxIncomeTot, TAX_ROUNDING_DECIMAL, TAX_ROUNDING_DIRECTION);
            if (sumAnnualTaxIncomeTot < 0) sumAnnualTaxIncomeTot = 0;

            var annualTaxInTotHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == annualTaxInTotWTCode).Select(x => createWageType(x, sumAnnualTaxIncomeTot)).FirstOrDefault();
            wtList.Add(annualTaxInTotHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(annualTaxInTotHeaderWType);
                log.children.Add(CreateLog(logString + " ==> ATIT = AGI - PTKP", "icon-report_link"));
            }

            //Annual Taxable Income Regular
            decimal sumAnnualTaxIncomeReg = sumAnnualRegIncome - ptkp;
            // ATIR applies the same PTKP and rounding to ARI alone, so the tax on ATIT minus the
            // tax on ATIR isolates the irregular share.
            sumAnnualTaxIncomeReg = SolreraRound(sumAnnualTaxIncomeReg, TAX_ROUNDING_DECIMAL, TAX_ROUNDING_DIRECTION);
            if (sumAnnualTaxIncomeReg < 0) sumAnnualTaxIncomeReg = 0;

            var annualTaxInRegHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == annualTaxInRegWTCode).Select(x => createWageType(x, sumAnnualTaxIncomeReg)).FirstOrDefault();
            wtList.Add(annualTaxInRegHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(annualTaxInRegHeaderWType);
                log.children.Add(CreateLog(logString + " ==> ATIR = ARI - PTKP", "icon-report_link"));
            }

            //Tax rate factor, 1.00 when a valid entry exists within the tax year
            decimal taxRateFactor = decimal.Parse("1.20", CultureInfo.CreateSpecificCulture("en-US"));
            // PHRPA0003 rows are matched on the EmployeeID of payBasic's last row.
            var employeeTaxData = PHRPA0003.AsParallel().Where(x => x["EmployeeID"].ToString() == payBasic.LastOrDefault()["EmployeeID"].ToString()).ToList();
            foreach (var taxData in employeeTaxData)
            {
                // A row counts when its StartDate–EndDate range, read as yyyyMMdd integers,
                // overlaps the calendar year of periodRun. Example: run 202405 tests StartDate ≤
                // 20241231 and EndDate ≥ 20240101, so a row from 20230115 to 20250630 sets the
                // factor to 1.00 and ends the search. With no such row the factor stays 1.20, and
                // a non-numeric date makes Convert.ToInt32 throw.
                if (Convert.ToInt32(taxData["StartDate"].ToString()) <= Convert.ToInt32(periodRun.Substring(0, 4) + "1231") &&
                    Convert.ToInt32(taxData["EndDate"].ToString()) >= Convert.ToInt32(periodRun.Substring(0, 4) + "0101"))
                {
                    taxRateFactor = decimal.Parse("1.00", CultureInfo.CreateSpecificCulture("en-US"));
                    break;
                }
            }

            //Annual Total Tax (Bracket Process)
            decimal sumAnnualTotTax = 0;
            // Zero ATIT skips the bands and leaves ATT at 0.
            if (sumAnnualTaxIncomeTot > 0)
            {
                long lastBracket = 0;
                // Sequences 1 to the row count are looked up one by one, so they must run without
                // gaps; a missing one leaves bracket null and the indexer throws. Bracket holds a
                // cumulative upper bound and BracketRate a percent. The loop shrinks
                // sumAnnualTaxIncomeTot to the part not yet taxed, while the ATIT header created
                // above keeps the full value.
                for (int i = 1; i <= taxBracketConf.Count(); i++)
                {
                    var bracket = taxBracketConf.AsParallel().Where(x => Convert.ToInt32(x["Sequence"]) == i).FirstOrDefault();
                    // Bracket − lastBracket is the width of the current band. A remainder that
                    // fits is taxed at this rate and the loop stops; the second condition is
                    // always true inside the loop.
                    if (sumAnnualTaxIncomeTot <= (decimal)bracket["Bracket"] - lastBracket && i <= taxBracketConf.Count())
                    {
                        // taxRateFactor multiplies every band, so a 9,000,000 tax at factor 1.00
                        // becomes 10,800,000 at 1.20.
                        sumAnnualTotTax = sumAnnualTotTax + sumAnnualTaxIncomeTot * (decimal)bracket["BracketRate"] * taxRateFactor / 100;
                        break;
                    }
                    if (sumAnnualTaxIncomeTot > (decimal)bracket["Bracket"] - lastBracket && i < taxBracketConf.Count())
                    {
                        // A remainder larger than the band pays the whole band at its rate, and
                        // the next band starts at this Bracket. long.Parse accepts the Bracket
                        // value only when its string has no decimal point. Example with bands
                        // 60,000,000 at 5 and 250,000,000 at 15: 100,000,000 pays 3,000,000 here
                        // and leaves 40,000,000. That remainder pays 6,000,000 in the next band,
                        // for 9,000,000 in total.
                        sumAnnualTotTax = sumAnnualTotTax + ((decimal)bracket["Bracket"] - lastBracket) * (decimal)bracket["BracketRate"] * taxRateFactor / 100;
                        sumAnnualTaxIncomeTot = sumAnnualTaxIncomeTot - ((decimal)bracket["Bracket"] - lastBracket);
                        lastBracket = long.Parse(((decimal)bracket["Bracket"]).ToString());
                    }
                    // The last sequence taxes whatever remains at its rate, however large, so it
                    // acts as the open top band.
                    if (i == taxBracketConf.Count())
                    {
                        sumAnnualTotTax = sumAnnualTotTax + sumAnnualTaxIncomeTot * (decimal)bracket["BracketRate"] * taxRateFactor / 100;
                        break;
                    }
                }
            }
            // ATT is rounded once after all bands, not band by band.
            sumAnnualTotTax = SolreraRound(sumAnnualTotTax, HR_PY_TAX_ROUNDING_DECIMAL, "D");

            var annualTotTaxHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == annualTotTaxWTCode).Select(x => createWageType(x, sumAnnualTotTax)).FirstOrDefault();
            wtList.Add(annualTotTaxHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(annualTotTaxHeaderWType);
                log.children.Add(CreateLog(logString + " ==> ATT = ATIT (Bracket Process)", "icon-report_link"));
            }

            //Annual Regular Tax (Bracket Process)
            decimal sumAnnualRegTax = 0;
            // The same band loop runs on ATIR and consumes sumAnnualTaxIncomeReg, whose header
            // already holds the full value.
            if (sumAnnualTaxIncomeReg > 0)
            {
                long lastBracket = 0;
                for (int i = 1; i <= taxBracketConf.Count(); i++)
                {
                    var bracket = taxBracketConf.AsParallel().Where(x => Convert.ToInt32(x["Sequence"]) == i).FirstOrDefault();
                    if (sumAnnualTaxIncomeReg <= (decimal)bracket["Bracket"] - lastBracket && i <= taxBracketConf.Count())
                    {
                        sumAnnualRegTax = sumAnnualRegTax + sumAnnualTaxIncomeReg * (decimal)bracket["BracketRate"] * taxRateFactor / 100;
                        break;
                    }
                    if (sumAnnualTaxIncomeReg > (decimal)bracket["Bracket"] - lastBracket && i < taxBracketConf.Count())
                    {
                        sumAnnualRegTax = sumAnnualRegTax + ((decimal)bracket["Bracket"] - lastBracket) * (decimal)bracket["BracketRate"] * taxRateFactor / 100;
                        sumAnnualTaxIncomeReg = sumAnnualTaxIncomeReg - ((decimal)bracket["Bracket"] - lastBracket);
                        lastBracket = long.Parse(((decimal)bracket["Bracket"]).ToString());
                    }
                    if (i == taxBracketConf.Count())
                    {
                        sumAnnualRegTax = sumAnnualRegTax + sumAnnualTaxIncomeReg * (decimal)bracket["BracketRate"] * taxRateFactor / 100;
                        break;
                    }
                }
            }
            sumAnnualRegTax = SolreraRound(sumAnnualRegTax, HR_PY_TAX_ROUNDING_DECIMAL, "D");

            var annualRegTaxHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == annualRegTaxWTCode).Select(x => createWageType(x, sumAnnualRegTax)).FirstOrDefault();
            wtList.Add(annualRegTaxHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(annualRegTaxHeaderWType);
                log.children.Add(CreateLog(logString + " ==> ART = ATIR (Bracket Process)", "icon-report_link"));
            }

            //Collect Cumulative Regular Tax before Beginning of the year
            decimal sumCurPrevAwalTahunAccRegularTax = 0;

            // Regular tax recorded before the tax year start (APRT) is read from the monthly
            // regular tax wage type with the same awalTahun lookup as APRI.
            if (awalTahun.Substring(4, 2).CompareTo("01") != 0)
            {
                var cumulativeSumAccumulativeRegularTaxFromDb = payUser.cumPayroll.AsParallel()
                                                              .Where(x => x.PayPeriodMonth.CompareTo(awalTahun) == 0 &&
                                                                          x.RunPeriodMonth.CompareTo(awalTahun) < 0 && x.WageType == monthRegTaxCode)
                                                              .OrderByDescending(x => x.PayPeriodMonth).ThenByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();
                sumCurPrevAwalTahunAccRegularTax = string.IsNullOrEmpty(cumulativeSumAccumulativeRegularTaxFromDb) ? 0 : decimal.Parse(cumulativeSumAccumulativeRegularTaxFromDb, CultureInfo.CreateSpecificCulture("en-US"));
            }

            var previousRegTaxBeginningOfYearMapping = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == prevAwalTahunRegTaxWTCode).Select(x => createWageType(x, sumCurPrevAwalTahunAccRegularTax)).FirstOrDefault();
            wtList.Add(previousRegTaxBeginningOfYearMapping);

            if (isLog)
            {
                var logString = LogFromWageType(previousRegTaxBeginningOfYearMapping);
                log.children.Add(CreateLog(logString + " ==> Collect Cumulative Previous Regular Tax (APRT) before Beginning of the Year Tax", "icon-report_link"));
            }

            //Collect Cumulative Irregular Tax before Beginning of the year
            decimal sumCurPrevAwalTahunAccIrregularTax = 0;

            // APIT mirrors APRT, reading the monthly irregular tax wage type.
            if (awalTahun.Substring(4, 2).CompareTo("01") != 0)
            {
                string cumulativeIrregTaxBeforeBeginningOfYear = null;
                cumulativeIrregTaxBeforeBeginningOfYear = payUser.cumPayroll.AsParallel().Where(x => x.PayPeriodMonth.CompareTo(awalTahun) == 0 &&
                                                      x.RunPeriodMonth.CompareTo(awalTahun) < 0 && x.WageType == monthIrregTaxCode).OrderByDescending(x => x.PayPeriodMonth).ThenByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();

                sumCurPrevAwalTahunAccIrregularTax = string.IsNullOrEmpty(cumulativeIrregTaxBeforeBeginningOfYear) ? 0 : decimal.Parse(cumulativeIrregTaxBeforeBeginningOfYear, CultureInfo.CreateSpecificCulture("en-US"));
            }

            var previousIrregTaxBeginningOfYearMapping = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == prevAwalTahunIrregTaxWTCode).Select(x => createWageType(x, sumCurPrevAwalTahunAccIrregularTax)).FirstOrDefault();
            wtList.Add(previousIrregTaxBeginningOfYearMapping);

            if (isLog)
            {
                var logString = LogFromWageType(previousIrregTaxBeginningOfYearMapping);
                log.children.Add(CreateLog(logString + " ==> Collect Cumulative Previous Irregular Tax (APIT) before Beginning of the Year Tax", "icon-report_link"));
            }

            //Collect Cumulative Regular Tax period before
            decimal sumPrevPeriodAccRegularTax = 0;

            // PRT is the amount of the latest monthly regular tax record up to the previous month,
            // newest by pay period then run period, less APRT. Like the other previous-period
            // figures, it stays 0 in the first month of the tax year.
            if (currentPeriodPayPeriod1.CompareTo(awalTahun) > 0)
            {
                string cumulativeRegTaxPeriodBefore = null;

                cumulativeRegTaxPeriodBefore = payUser.cumPayroll.AsParallel().Where(x => x.PayPeriodMonth.CompareTo(monthBeforeAwalPeriodPay) <= 0 &&
                                                      x.WageType == monthRegTaxCode).OrderByDescending(x => x.PayPeriodMonth).ThenByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();

                sumPrevPeriodAccRegularTax = string.IsNullOrEmpty(cumulativeRegTaxPeriodBefore) ? 0 : decimal.Parse(cumulativeRegTaxPeriodBefore, CultureInfo.CreateSpecificCulture("en-US"));
                sumPrevPeriodAccRegularTax = sumPrevPeriodAccRegularTax - sumCurPrevAwalTahunAccRegularTax;
            }

            var previousRegTaxTypeMapping = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == prevRegTaxWTCode).Select(x => createWageType(x, sumPrevPeriodAccRegularTax)).FirstOrDefault();
            wtList.Add(previousRegTaxTypeMapping);

            if (isLog)
            {
                var logString = LogFromWageType(previousRegTaxTypeMapping);
                log.children.Add(CreateLog(logString + " ==> Collect Cumulative Previous Regular Tax (PRT) period before, in time of Year Tax", "icon-report_link"));
            }

            //Collect Cumulative Irregular Tax period before
            decimal sumPrevPeriodAccIrregularTax = 0;

            // PIT mirrors PRT for the monthly irregular tax, less APIT.
            if (currentPeriodPayPeriod1.CompareTo(awalTahun) > 0)
            {
                string cumulativeIrregTaxPeriodBefore = null;
                cumulativeIrregTaxPeriodBefore = payUser.cumPayroll.AsParallel().Where(x => x.PayPeriodMonth.CompareTo(monthBeforeAwalPeriodPay) <= 0 &&
                                                   x.WageType == monthIrregTaxCode).OrderByDescending(x => x.PayPeriodMonth).ThenByDescending(x => x.RunPeriodMonth).Select(x => x.Amount).FirstOrDefault();

                sumPrevPeriodAccIrregularTax = string.IsNullOrEmpty(cumulativeIrregTaxPeriodBefore) ? 0 : decimal.Parse(cumulativeIrregTaxPeriodBefore, CultureInfo.CreateSpecificCulture("en-US"));
                sumPrevPeriodAccIrregularTax = sumPrevPeriodAccIrregularTax - sumCurPrevAwalTahunAccIrregularTax;
            }

            var previousIrregTaxTypeMapping = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == prevIrregTaxWTCode).Select(x => createWageType(x, sumPrevPeriodAccIrregularTax)).FirstOrDefault();
            wtList.Add(previousIrregTaxTypeMapping);

            if (isLog)
            {
                var logString = LogFromWageType(previousIrregTaxTypeMapping);
                log.children.Add(CreateLog(logString + " ==> Collect Cumulative Previous Irregular Tax (PIT) period before, in time of Year Tax", "icon-report_link"));
            }

            //PPh 'PAJAK BULAN - IRREG' by Difference 
            decimal sumMonthIrregTax = sumAnnualTotTax - sumAnnualRegTax - sumCurPrevAwalTahunAccIrregularTax - sumPrevPeriodAccIrregularTax;
            // MIT takes the tax on all income less the tax on regular income alone, giving the
            // irregular share for the year so far, then removes irregular tax already withheld. It
            // is neither scaled by months nor floored, so it can be negative. Example: ATT
            // 10,800,000, ART 7,200,000, APIT 0 and PIT 1,000,000 give 2,600,000.
            sumMonthIrregTax = SolreraRound(sumMonthIrregTax, HR_PY_TAX_ROUNDING_DECIMAL, "D");

            var monthIrregTaxHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == monthIrregTaxCode).Select(x => createWageType(x, sumMonthIrregTax)).FirstOrDefault();
            wtList.Add(monthIrregTaxHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(monthIrregTaxHeaderWType);
                log.children.Add(CreateLog(logString + " ==> MIT = ATT - ART - APIT - PIT", "icon-report_link"));
            }

            //PPh 'PAJAK BULAN - REG' by Sebandingkan
            decimal sumMonthRegTax = (sumAnnualRegTax - sumCurPrevAwalTahunAccRegularTax) * monthPeriodPay / monthsInTaxYear - sumPrevPeriodAccRegularTax;
            // MRT spreads the regular annual tax evenly: the share due by this month, less what
            // earlier months of the tax year withheld. Example: ART 7,200,000, APRT 0 and month 3
            // of 12 give 1,800,000, and with PRT 1,200,000 this month owes 600,000. A share below
            // PRT gives a negative MRT, which is not floored.
            sumMonthRegTax = SolreraRound(sumMonthRegTax, HR_PY_TAX_ROUNDING_DECIMAL, "D");

            var monthRegTaxHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == monthRegTaxCode).Select(x => createWageType(x, sumMonthRegTax)).FirstOrDefault();
            wtList.Add(monthRegTaxHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(monthRegTaxHeaderWType);
                log.children.Add(CreateLog(logString + " ==> MRT = ((ART - APRT) * (" + monthPeriodPay + " / " + monthsInTaxYear + ")) - (PRT)", "icon-report_link"));
            }

            //PPh 'PAJAK BULAN'
            decimal sumMonthTax = sumMonthRegTax + sumMonthIrregTax;
            // MT is the plain sum of the already rounded MRT and MIT.
            var taxMonthHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == monthTaxCode).Select(x => createWageType(x, sumMonthTax)).FirstOrDefault();
            wtList.Add(taxMonthHeaderWType);

            if (isLog)
            {
                var logString = LogFromWageType(taxMonthHeaderWType);
                log.children.Add(CreateLog(logString + " ==> MT = MRT + MIT", "icon-report_link"));
            }

            // With wtUntilMonthTax set, the list ends at the MT header and no input wage type
            // object is changed.
            if (!wtUntilMonthTax)
            {
                // NI = TI − MT, so pesangon and non-taxable income reach net pay even though they
                // were not taxed here. Example: TI 12,500,000 and MT 600,000 give 11,900,000.
                var sumNetIncome = sumTotInWT - sumMonthTax;
                // This header is built field by field the same way createWageType builds the
                // others, with NI as the rate.
                var netIncomeHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == netInWTCode).Select(x => new PY_Contract.WageType
                {
                    Code = x[WT_ID].ToString(),
                    Description = x[WT_DESC].ToString(),
                    Number = (decimal)x[WT_NUM],
                    Rate = sumNetIncome,
                    Amount = (decimal)x[WT_NUM] * sumNetIncome,
                    Configuration = new PY_Contract.WageType.WageTypeConfiguration
                    {
                        Type = x[WT_TYPE].ToString(),
                        Regular = x[WT_REGULAR].ToString(),
                        Taxable = x[WT_TAXABLE].ToString(),
                        CumulativeTax = x[WT_CUMULATIVETAX].ToString(),
                        Percentage = x[WT_PERC] == null ? 0 : (decimal)x[WT_PERC],
                        Base = x[WT_BASE].ToString(),
                        WageGroup = x[WT_WAGEGROUP].ToString(),
                        IsPesangon = x[WT_ISPESANGON].ToString(),
                        PreTax = x[WT_PRETAX] == null ? "N" : x[WT_PRETAX].ToString()
                    }
                }).FirstOrDefault();
                wtList.Add(netIncomeHeaderWType);

                if (isLog)
                {
                    var logString = LogFromWageType(netIncomeHeaderWType);
                    log.children.Add(CreateLog(logString + " ==> NI = TI - MT", "icon-report_link"));
                }

                // Fixed other deductions are inputWT deduction-group items that are non-taxable
                // and not based on thpWTCode. Each is valued as rounded Number × Rate and logged
                // one by one.
                decimal sumTotalDeduction = 0;
                foreach (var x in inputWT.AsParallel().
                                         Where(x => x.Configuration.WageGroup == "D" &&
                                                    x.Configuration.Taxable == "N" &&
                                                    x.Configuration.Base != thpWTCode))
                {
                    sumTotalDeduction = sumTotalDeduction + SolreraRound(x.Number * x.Rate, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                    if (isLog)
                    {
                        var logString = LogFromWageType(x);
                        log.children.Add(CreateLog(logString + " ==> Deduction Item", "icon-report_link"));
                    }
                }
                // The fixed total is rounded again as a whole before it becomes the base for the
                // percentage deductions.
                sumTotalDeduction = SolreraRound(sumTotalDeduction, HR_PY_TAX_ROUNDING_DECIMAL, "D");

                decimal sumCalculatedDeduction = 0;
                // Items whose Base is thpWTCode are percentage deductions of net pay after the
                // fixed deductions. Rate becomes NI minus the fixed total, and Amount becomes
                // Number × Rate × Percentage / 100, rounded. These objects also sit in wtList
                // unless an allowance swap replaced them, so the result carries the new values.
                // Example: NI 11,900,000 and fixed 900,000 give rate 11,000,000, and Number 1 with
                // Percentage 2 gives 220,000.
                foreach (var x in inputWT.AsParallel().
                                            Where(x => x.Configuration.Base == thpWTCode))
                {
                    x.Rate = sumNetIncome - sumTotalDeduction;
                    x.Amount = x.Number * x.Rate * x.Configuration.Percentage / 100;
                    x.Amount = SolreraRound(x.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                    sumCalculatedDeduction = sumCalculatedDeduction + x.Amount;
                    if (isLog)
                    {
                        var logString = LogFromWageType(x);
                        log.children.Add(CreateLog(logString + " ==> Deduction Item", "icon-report_link"));
                    }
                }
                // TD is the fixed total plus the percentage total, the latter rounded once more as
                // a whole.
                sumTotalDeduction = sumTotalDeduction + SolreraRound(sumCalculatedDeduction, HR_PY_TAX_ROUNDING_DECIMAL, "D");

                var otherDeductionHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == othDeductWTCode).Select(x => createWageType(x, sumTotalDeduction)).FirstOrDefault();
                wtList.Add(otherDeductionHeaderWType);

                if (isLog)
                {
                    var logString = LogFromWageType(otherDeductionHeaderWType);
                    log.children.Add(CreateLog(logString + " ==> Total Other Deduction (TD)", "icon-report_link"));
                }

                // THP = NI − TD. Example: 11,900,000 − (900,000 + 220,000) = 10,780,000.
                var takeHomePayRateResult = sumNetIncome - sumTotalDeduction;
                var takeHomePayHeaderWType = wageTypesConf.AsParallel().Where(x => x["WageTypeDefinition"].ToString() == thpWTCode).Select(x => createWageType(x, takeHomePayRateResult)).FirstOrDefault();
                wtList.Add(takeHomePayHeaderWType);

                if (isLog)
                {
                    var logString = LogFromWageType(takeHomePayHeaderWType);
                    log.children.Add(CreateLog(logString + " ==> THP = NI - TD", "icon-report_link"));
                }
            }
            var ts = DateTime.Now.Subtract(starttime);
            // The result starts with the input items, minus any matched allowance items. The
            // regular allowance copies follow the RG header and the irregular copies follow the IG
            // header, and every other header follows in calculation order.
            return wtList;
        }

        #endregion
    }
}

/*
 * Computes one employee's payroll tax for a pay period and returns the wage-type list with every
 * intermediate and final amount added to it. HitungPajak copies the input wage types and then
 * appends summary wage types in a fixed order. The order runs through gross, net and tax-subsidy
 * sums, total and gross income, earlier cumulative figures read from payUser.cumPayroll,
 * functional cost, taxable income, annualised income and tax through the configured brackets, and
 * monthly tax. Unless stopped early, it then adds net income, deductions and take-home pay. Each
 * summary's code, name and flags come from the matching wageTypesConf row, and each step can add a
 * child entry to the shared PayrollLog.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text;
using global::SoldeVex.PriveBex.Data.Access;
using global::SoldeVex.PriveBex.Core.Util;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution
    {

        /// <summary>
        /// Builds the result list from inputWT and from class-level tables (wageTypesConf,
        /// taxBracketConf, ptkpConf, PHRPA0002, PHRPA0003, PHRPA0015, PCMEPEMPTYP). periodPay and
        /// periodRun are yyyyMM strings. When they differ, the month's regular tax is taken from
        /// stored monthly results instead of being computed. wtUntilMonthTax set to true ends the
        /// work after the month-tax wage type. isLog decides whether any log entry is written.
        /// payUser.Process is overwritten with a trace of the regular subsidies.
        /// </summary>
        private List<PY_Contract.WageType> HitungPajak(PY_Contract.PayrollDataUser payUser, string periodPay, string periodRun, bool wtUntilMonthTax, List<Dictionary<string, object>> empAssignment, List<Dictionary<string, object>> payBasic, List<PY_Contract.WageType> inputWT, List<PY_Contract.WageType> taxSubsidyWT, ref PY_Contract.PayrollLog log, bool isLog)
        {

            var start = DateTime.Now;
            string stTodayDB8 = DateConverter.Instance.DatetimeToDateStrDB8(DateTime.Today);
            // periodPay is yyyyMM, so appending "01" gives its first day. Adding a month and
            // subtracting a day gives the last day: "202402" yields 20240201 to 20240229. The
            // yyyyMMdd strings built here are compared as strings with EffectiveDate and
            // assignment dates. That ordering is correct only because the format has a fixed
            // width.
            DateTime dtStartPeriodPay = DateConverter.Instance.DateStrDB8ToDatetime(periodPay + "01");
            DateTime dtEndPeriodPay = dtStartPeriodPay.AddMonths(1).AddDays(-1);
            string stStartPeriodPay = DateConverter.Instance.DatetimeToDateStrDB8(dtStartPeriodPay);
            string stEndPeriodPay = DateConverter.Instance.DatetimeToDateStrDB8(dtEndPeriodPay);

            // The run period gets the same first/last-day pair. stStartPeriodRun is the cutoff
            // that a RetroDate must fall before to trigger the retro gross adjustment further
            // down.
            DateTime dtStartPeriodRun = DateConverter.Instance.DateStrDB8ToDatetime(periodRun + "01");
            DateTime dtEndPeriodRun = dtStartPeriodRun.AddMonths(1).AddDays(-1);
            string stStartPeriodRun = DateConverter.Instance.DatetimeToDateStrDB8(dtStartPeriodRun);
            string stEndPeriodRun = DateConverter.Instance.DatetimeToDateStrDB8(dtEndPeriodRun);

            // wtList is a new list, so the removals and additions below do not change the caller's
            // inputWT list. This list is what the method returns.
            List<PY_Contract.WageType> wtList = new List<PY_Contract.WageType>();
            wtList.AddRange(inputWT);

            // Regular gross takes group "5" items that are regular (IG_regIrreg 0) with IG_senin
            // 1, IG_alasanPajak 0 and IG_taxCalc 0. The same five-field filter, with one or two
            // values changed, selects every income bucket below. A wage type therefore lands in a
            // bucket only through those flags. No match sums to 0.
            decimal sumRegGross = wtList.AsParallel().Where(o => o.IG_WT_Group == "5" && o.IG_regIrreg == 0 && o.IG_senin == 1 && o.IG_alasanPajak == 0 && o.IG_taxCalc == 0).Sum(o => o.Amount);

            // Each summary wage type is built the same way. The wageTypesConf row whose wage_type
            // equals the configured code supplies the name, the group and the flag columns; the
            // computed amount and currency IDR are added. The flag columns must hold integer text,
            // or Convert.ToInt32 throws. With no matching row, FirstOrDefault yields null and that
            // null is still added to wtList.
            var wtSumRegGross = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_Reguler_Gross)).Select(o =>
                                    new PY_Contract.WageType
                                    {
                                        Code = o["wage_type"].ToString(),
                                        Description = o["wage_type_name"].ToString(),
                                        Amount = sumRegGross,
                                        CurrencyCode = "IDR",
                                        SysGroup = o["wt_group"].ToString(),
                                        RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                        Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                        AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                        TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                        Postable = Convert.ToInt32(o["postable"].ToString())
                                    }
                             ).FirstOrDefault();

            // The summary is appended at once, so every later query over wtList, including the
            // subsidy joins, also sees it.
            wtList.Add(wtSumRegGross);

            if (isLog == true)
            {
                // LogFromWageType formats the summary. The label after "==>" names the step, so
                // the log reads as a trace of the calculation in the order it ran.
                string logDetail = LogFromWageType(wtSumRegGross);
                log.children.Add(CreateLog("" + logDetail + " ==> Collect Sum Regular Gross", "icon-report_link"));
            }



            // Pairs every tax-subsidy entry with every wtList entry and keeps the pairs with the
            // same Code whose wtList entry is regular. The result takes Code, Amount and Rate from
            // the subsidy, and the description and flags from the matched wage type. If wtList
            // holds one code twice, that subsidy appears twice. PLINQ without AsOrdered does not
            // keep input order, so the list order can differ between runs.
            var wtTaxSubCummTaxREG = taxSubsidyWT.AsParallel().SelectMany(a => wtList, (a, b) =>
                              new
                              {
                                  taxSubsidy = a,
                                  wageType = b
                              })
                              .Where(p => p.taxSubsidy.Code == p.wageType.Code && p.wageType.IG_regIrreg == 0).Select(
                                q =>
                                new PY_Contract.WageType
                                {
                                    Code = q.taxSubsidy.Code,
                                    Amount = q.taxSubsidy.Amount,
                                    Rate = q.taxSubsidy.Rate,
                                    Description = q.wageType.Description,
                                    CurrencyCode = "IDR",
                                    Postable = q.wageType.Postable,
                                    RegIrreg = q.wageType.RegIrreg,
                                    AlasanPajak = q.wageType.AlasanPajak,
                                    Senin = q.wageType.Senin,
                                    TaxCalc = q.wageType.TaxCalc,
                                    SysGroup = q.wageType.SysGroup

                                }).ToList();
            // The sum is held as object and cast back to decimal where it is used. The cast works
            // because Sum over decimals returns a decimal. This amount is subtracted from regular
            // net below and added back as RNT in RGI and TI.
            object sumWTTaxSubCummTaxREG = wtTaxSubCummTaxREG.AsParallel().Sum(o => o.Amount);

            // Process is replaced here, not appended to. Afterwards it receives the code,
            // description, rate and amount of each regular subsidy, each separated by " - ".
            payUser.Process = "Hitung Pajak Regular Net";

            foreach (PY_Contract.WageType wtg in wtTaxSubCummTaxREG)
            {
                payUser.Process += " - " + wtg.Code;
                payUser.Process += " - " + wtg.Description;
                payUser.Process += " - " + wtg.Rate;
                payUser.Process += " - " + wtg.Amount;
            }

            // Removes every wtList entry whose code appears among the built subsidies, then
            // appends the subsidies, so each matched entry is replaced by its subsidy-valued copy.
            // Walking i downward keeps the indexes not yet visited valid after RemoveAt. The inner
            // break stops at the first hit because the entry is already gone.
            for (int i = wtList.Count - 1; i >= 0; i--)
            {
                for (int d = wtTaxSubCummTaxREG.Count - 1; d >= 0; d--)
                {
                    if (wtList[i].Code == wtTaxSubCummTaxREG[d].Code)
                    {
                        wtList.RemoveAt(i);
                        break;
                    }
                }
            }
            wtList.AddRange(wtTaxSubCummTaxREG);

            if (isLog == true)
            {
                // One log line per regular subsidy, in the order the parallel query produced them.
                foreach (PY_Contract.WageType subsidyWT in wtTaxSubCummTaxREG)
                {
                    string logDetail = LogFromWageType(subsidyWT);
                    log.children.Add(CreateLog("" + logDetail + " ==> Collect Regular Net Tax Allowance", "icon-report_link"));
                }
            }

            // Regular net uses the regular gross filter with IG_alasanPajak 1. The appended
            // subsidy entries carry the flags of the entries they replaced, so any that match this
            // filter are inside the sum. Subtracting the subsidy total takes them back out. For
            // example, net items of 2,000,000 that include a 300,000 subsidy give 1,700,000 here.
            // The 300,000 returns as RNT in RGI.
            decimal sumRegNet = wtList.AsParallel().Where(o => o.IG_WT_Group == "5" && o.IG_regIrreg == 0 && o.IG_senin == 1 && o.IG_alasanPajak == 1 && o.IG_taxCalc == 0).Sum(o => o.Amount);
            sumRegNet = sumRegNet - (decimal)sumWTTaxSubCummTaxREG;
            // Stored under IG_Sum_Reguler_Net with the subsidy amount already removed.
            var wtSumRegNet = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_Reguler_Net)).Select(o =>
                                    new PY_Contract.WageType
                                    {
                                        Code = o["wage_type"].ToString(),
                                        Description = o["wage_type_name"].ToString(),
                                        Amount = sumRegNet,
                                        CurrencyCode = "IDR",
                                        SysGroup = o["wt_group"].ToString(),
                                        RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                        Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                        AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                        TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                        Postable = Convert.ToInt32(o["postable"].ToString())
                                    }
                             ).FirstOrDefault();

            wtList.Add(wtSumRegNet);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumRegNet);
                log.children.Add(CreateLog("" + logDetail + " ==> Collect Sum Regular Net", "icon-report_link"));
            }

            // Irregular gross uses the regular gross filter with IG_regIrreg 1. It is summed after
            // the regular subsidy replacement, so a replaced entry counts here only if the flags
            // copied from its original mark it irregular.
            decimal sumIrregGross = wtList.AsParallel().Where(o => o.IG_WT_Group == "5" && o.IG_regIrreg == 1 && o.IG_senin == 1 && o.IG_alasanPajak == 0 && o.IG_taxCalc == 0).Sum(o => o.Amount);

            var wtSumIrregGross = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_Irregular_Gross)).Select(o =>
                                    new PY_Contract.WageType
                                    {
                                        Code = o["wage_type"].ToString(),
                                        Description = o["wage_type_name"].ToString(),
                                        Amount = sumIrregGross,
                                        CurrencyCode = "IDR",
                                        SysGroup = o["wt_group"].ToString(),
                                        RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                        Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                        AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                        TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                        Postable = Convert.ToInt32(o["postable"].ToString())
                                    }
                             ).FirstOrDefault();

            wtList.Add(wtSumIrregGross);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumIrregGross);
                log.children.Add(CreateLog("" + logDetail + " ==> Collect Sum Irregular Gross", "icon-report_link"));
            }



            // The second join keeps pairs whose wtList entry is irregular. It runs against wtList
            // as it now stands, including the regular subsidies and the summaries already
            // appended. Those match only if a subsidy code equals theirs.
            var wtTaxSubCummTaxIRREG = taxSubsidyWT.AsParallel().SelectMany(a => wtList, (a, b) =>
                              new
                              {
                                  taxSubsidy = a,
                                  wageType = b
                              })
                              .Where(p => p.taxSubsidy.Code == p.wageType.Code && p.wageType.IG_regIrreg == 1).Select(
                                q =>
                                new PY_Contract.WageType
                                {
                                    Code = q.taxSubsidy.Code,
                                    Amount = q.taxSubsidy.Amount,
                                    Rate = q.taxSubsidy.Rate,
                                    Description = q.wageType.Description,
                                    CurrencyCode = "IDR",
                                    Postable = q.wageType.Postable,
                                    RegIrreg = q.wageType.RegIrreg,
                                    AlasanPajak = q.wageType.AlasanPajak,
                                    Senin = q.wageType.Senin,
                                    TaxCalc = q.wageType.TaxCalc,
                                    SysGroup = q.wageType.SysGroup

                                }).ToList();
            // This total is summed without AsParallel; the decimal result is the same either way.
            object sumWTTaxSubCummTaxIRREG = wtTaxSubCummTaxIRREG.Sum(o => o.Amount);

            // Same replace-in-place as for the regular subsidies: matching entries are removed
            // from the end backwards and the irregular subsidy copies are appended.
            for (int i = wtList.Count - 1; i >= 0; i--)
            {
                for (int d = wtTaxSubCummTaxIRREG.Count - 1; d >= 0; d--)
                {
                    if (wtList[i].Code == wtTaxSubCummTaxIRREG[d].Code)
                    {
                        wtList.RemoveAt(i);
                        break;
                    }
                }
            }
            wtList.AddRange(wtTaxSubCummTaxIRREG);

            if (isLog == true)
            {
                foreach (PY_Contract.WageType subsidyWT in wtTaxSubCummTaxIRREG)
                {
                    string logDetail = LogFromWageType(subsidyWT);
                    log.children.Add(CreateLog("" + logDetail + " ==> Collect Irregular Net Tax Allowance", "icon-report_link"));
                }
            }



            // Irregular net less the irregular subsidy total, mirroring the regular net step. IN
            // plus INT therefore restores the full irregular net amount in IGI.
            decimal sumIrregNet = wtList.AsParallel().Where(o => o.IG_WT_Group == "5" && o.IG_regIrreg == 1 && o.IG_senin == 1 && o.IG_alasanPajak == 1 && o.IG_taxCalc == 0).Sum(o => o.Amount);
            sumIrregNet = sumIrregNet - (decimal)sumWTTaxSubCummTaxIRREG;

            var wtSumIrregNet = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_Irregular_Net)).Select(o =>
                                    new PY_Contract.WageType
                                    {
                                        Code = o["wage_type"].ToString(),
                                        Description = o["wage_type_name"].ToString(),
                                        Amount = sumIrregNet,
                                        CurrencyCode = "IDR",
                                        SysGroup = o["wt_group"].ToString(),
                                        RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                        Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                        AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                        TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                        Postable = Convert.ToInt32(o["postable"].ToString())
                                    }
                             ).FirstOrDefault();

            wtList.Add(wtSumIrregNet);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumIrregNet);
                log.children.Add(CreateLog("" + logDetail + " ==> Collect Sum Irregular Net", "icon-report_link"));
            }

            // Pesangon takes group "0" with IG_alasanPajak 0 or 1 and IG_taxCalc 0; it does not
            // check regular/irregular or IG_senin. It is added to TI but not to RGI, IGI or TGI.
            // It therefore enters neither the functional cost nor the annualised tax base, but it
            // does reach net income.
            object sumPesangon = wtList.AsParallel().Where(o => o.IG_WT_Group == "0" && (o.IG_alasanPajak == 0 || o.IG_alasanPajak == 1) && o.IG_taxCalc == 0).Sum(o => o.Amount);
            // Logged only when positive. The format "###,##0.00" always prints at least "0.00" and
            // uses the current culture's separators.
            if (isLog == true && (decimal)sumPesangon > 0)
            {
                string logDetail = "Total Pesangon : " + ((decimal)sumPesangon).ToString("###,##0.00");
                log.children.Add(CreateLog("" + logDetail + "", "icon-report_link"));
            }


            // Group "2" items with IG_senin 0 and IG_alasanPajak 1. This total appears only in the
            // log. The pre-tax deduction used for RTI is summed again from inputWT rather than
            // wtList.
            object sumOtherPotonganPajak = wtList.AsParallel().Where(o => o.IG_WT_Group == "2" && o.IG_regIrreg == 0 && o.IG_senin == 0 && o.IG_alasanPajak == 1 && o.IG_taxCalc == 0).Sum(o => o.Amount);
            if (isLog == true && (decimal)sumOtherPotonganPajak > 0)
            {
                string logDetail = "Total Potongan Taxable Income : " + ((decimal)sumOtherPotonganPajak).ToString("###,##0.00");
                log.children.Add(CreateLog("" + logDetail + "", "icon-report_link"));
            }

            // Non-taxable income takes group "7" that is regular, with IG_senin 1, IG_alasanPajak
            // 0, IG_taxCalc 0 and SourceNo "n/a". A non-retro item always counts. A retro item
            // counts only if its EffectiveDate lies inside the pay period, compared as yyyyMMdd
            // strings. With periodPay "202405", a retro item dated 20240415 is left out, one dated
            // 20240520 is kept, and one with an empty date is left out.
            decimal sumNonTaxableIncome = wtList.AsParallel().Where(o => o.IG_WT_Group == "7" && o.IG_regIrreg == 0 && o.IG_senin == 1 && o.IG_alasanPajak == 0 && o.IG_taxCalc == 0 && o.SourceNo == "n/a"
            && (
                o.SourceRetro == false || (o.SourceRetro == true && o.EffectiveDate != "" && o.EffectiveDate.CompareTo(stStartPeriodPay) >= 0 && o.EffectiveDate.CompareTo(stEndPeriodPay) <= 0)
               )
            ).Sum(o => o.Amount);

            // NTI is the only summary marked SourceForRetro 1 and tagged with the class field
            // recalculatedPeriod.
            var wtSumNTI = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_Non_Taxable_Income)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumNonTaxableIncome,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString()),
                                SourceForRetro = 1,
                                RecalculatedPeriod = recalculatedPeriod
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumNTI);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumNTI);
                log.children.Add(CreateLog("" + logDetail + " ==> NTI = Collect All Non Taxable Income", "icon-report_link"));
            }

            // TI adds all eight buckets. For example, RG 10,000,000, RN 1,700,000, RNT 300,000, IG
            // 2,000,000, no irregular net or subsidy, no pesangon and NTI 500,000 give a TI of
            // 14,500,000. TI is later the base for net income.
            decimal sumTotInWT = sumRegGross + sumRegNet + (decimal)sumWTTaxSubCummTaxREG + sumIrregGross + sumIrregNet + (decimal)sumWTTaxSubCummTaxIRREG + (decimal)sumPesangon + sumNonTaxableIncome;

            var wtSumTI = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_Income)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumTotInWT,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumTI);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumTI);
                log.children.Add(CreateLog("" + logDetail + " ==> TI = Collect All Income", "icon-report_link"));
            }


            //sum reg Gross income
            decimal sumRegGrossInWT = sumRegGross + sumRegNet + (decimal)sumWTTaxSubCummTaxREG;

            decimal sumNonTaxableIncomeReg = inputWT.AsParallel().Where(o => o.IG_WT_Group == "7" && o.IG_regIrreg == 0 && o.IG_senin == 0 && o.IG_alasanPajak == 0 && o.IG_taxCalc == 0).Sum(o => o.Amount);
            // RGI stores sumRegGrossInWT, which is regular gross plus regular net with the subsidy
            // restored.
            var wtSumRGI = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_RGI)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumRegGrossInWT,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumRGI);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumRGI);
                log.children.Add(CreateLog("" + logDetail + " ==> RGI = RG + RN + RNT", "icon-report_link"));
            }

            //sum irreg gross income
            decimal sumIrregGrossInWT = sumIrregGross + sumIrregNet + (decimal)sumWTTaxSubCummTaxIRREG;

            decimal sumNonTaxableIncomeIrreg = inputWT.AsParallel().Where(o => o.IG_WT_Group == "7" && o.IG_regIrreg == 1 && o.IG_senin == 0 && o.IG_alasanPajak == 0 && o.IG_taxCalc == 0).Sum(o => o.Amount);
            // IGI is the irregular counterpart: irregular gross, irregular net and irregular
            // subsidy.
            var wtSumIGI = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_IGI)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumIrregGrossInWT,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumIGI);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumIGI);
                log.children.Add(CreateLog("" + logDetail + " ==> IGI = IG + IN + INT", "icon-report_link"));
            }

            //summarize gross income
            decimal sumTotGrossInWT = sumRegGrossInWT + sumIrregGrossInWT;

            // TGI stores the total as it is at this point. sumTotGrossInWT can be raised later in
            // the retro branch, but the decimal already assigned to this summary's Amount keeps
            // the earlier value.
            var wtSumTGI = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_TGI)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumTotGrossInWT,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumTGI);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumTGI);
                log.children.Add(CreateLog("" + logDetail + " ==> TGI = RG + RN + RNT + IG + IN + INT", "icon-report_link"));
            }





            /** ANNUAL TAX PROCESS **/
            int totalTaxPeriod = 12;

            // Filled by GetVariablePenyetahunan, together with totalTaxPeriod, which stays 12 if
            // that call leaves it unchanged. Later code takes Substring(4, 2) of
            // stEntryMonthPenyetahunan and compares it with periodPay + "01", so it must be a
            // yyyyMMdd string. If it is left empty, Substring throws.
            string stEntryMonthPenyetahunan = "";
            string monthBeforeAwalPenyetahunan = "";


            // Everything from here to the monthly tax depends on the three values this call sets
            // by ref. monthBeforeAwalPenyetahunan is matched exactly against cumPayroll.periode.
            GetVariablePenyetahunan(payUser, periodPay, periodRun, ref totalTaxPeriod, ref stEntryMonthPenyetahunan, ref monthBeforeAwalPenyetahunan);

            //sum reg income before eoy
            decimal sumTotPrevAwalTahunRegIncome = 0;
            // Only an entry month other than January has a balance from before entry to read.
            // Every history lookup follows one pattern. It takes cumPayroll rows for the given
            // periode in the pay year, skipping runNo "06", orders them by runNo and then counter
            // descending, and reads the first value. Null or empty becomes 0.
            if (stEntryMonthPenyetahunan.Substring(4, 2).CompareTo("01") != 0)
            {
                var sumTotPreviuosRegIncome = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPenyetahunan && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prRGI).FirstOrDefault();
                // This parse uses the current culture, unlike the en-US parses used for some of
                // the later history values.
                sumTotPrevAwalTahunRegIncome = string.IsNullOrEmpty(sumTotPreviuosRegIncome) ? 0 : Decimal.Parse(sumTotPreviuosRegIncome);
            }

            var wtSumTGIBEOY = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_TGI_BEOY)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumTotPrevAwalTahunRegIncome,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            // APRI: regular taxable income recorded before the entry month, added to the
            // annualised regular income without scaling.
            wtList.Add(wtSumTGIBEOY);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumTGIBEOY);
                log.children.Add(CreateLog("" + logDetail + " ==> Collect Cumulative Previous Taxable Regular Income (APRI) before Beginning of the Year Tax", "icon-report_link"));
            }

            //sum irreg income before eoy
            decimal sumTotPrevAwalTahunIrregIncome = 0;
            if (stEntryMonthPenyetahunan.Substring(4, 2).CompareTo("01") != 0)
            {
                var sumTotPreviuosIrregIncome = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPenyetahunan && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prIGI).FirstOrDefault();
                sumTotPrevAwalTahunIrregIncome = string.IsNullOrEmpty(sumTotPreviuosIrregIncome) ? 0 : Decimal.Parse(sumTotPreviuosIrregIncome);
            }

            var wtSumTIIBEOY = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_TII_BEOY)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumTotPrevAwalTahunIrregIncome,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            // APII: the irregular counterpart, read from prIGI and added unscaled to AGI.
            wtList.Add(wtSumTIIBEOY);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumTIIBEOY);
                log.children.Add(CreateLog("" + logDetail + " ==> Collect Cumulative Previous Taxable Irregular Income (APII) before Beginning of the Year Tax", "icon-report_link"));
            }

            //sum reg income before month process
            decimal sumTotPrevRegIncome = 0;
            // Gives the two-digit month before the pay month, which is matched against the periode
            // field in the history lookups. For periodPay "202405" it is "04". For "202401" it is
            // "12", while the taxYear filter still asks for the pay year.
            string monthBeforeAwalPeriodPay = DateConverter.Instance.DatetimeToDateStrDB8(DateConverter.Instance.DateStrDB8ToDatetime(periodPay + "01").AddMonths(-1)).Substring(4, 2);

            // Runs only when the pay month starts after the entry date. The figure stored for the
            // previous month includes everything before entry, so the amount from before entry is
            // subtracted. For example, 45,000,000 recorded for April less 15,000,000 recorded
            // before a March entry leaves 30,000,000 as PRI.
            if ((periodPay + "01").CompareTo(stEntryMonthPenyetahunan) > 0)
            {
                var sumTotPreviuosRegIncome = payUser.cumPayroll.AsParallel().Where(o =>
                o.periode == monthBeforeAwalPeriodPay && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
            ).OrderByDescending(o => o.runNo)
            .ThenByDescending(o => o.counter)
            .Select(o => o.prRGI).FirstOrDefault();
                sumTotPrevRegIncome = string.IsNullOrEmpty(sumTotPreviuosRegIncome) ? 0 : Decimal.Parse(sumTotPreviuosRegIncome);

                sumTotPrevRegIncome = sumTotPrevRegIncome - sumTotPrevAwalTahunRegIncome;
            }


            var wtSumTAGBP = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_TAGI_BP)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumTotPrevRegIncome,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            // PRI is stored under IG_Sum_TAGI_BP and feeds the ARI annualisation.
            wtList.Add(wtSumTAGBP);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumTAGBP);
                log.children.Add(CreateLog("" + logDetail + " ==> Collect Cumulative Previous Taxable Regular Income (PRI) period before, in time of Year Tax", "icon-report_link"));
            }

            //sum irreg income before month process
            decimal sumTotPrevIrregIncome = 0;
            // The irregular mirror of PRI: prIGI of the previous month less APII, giving PII for
            // AGI.
            if ((periodPay + "01").CompareTo(stEntryMonthPenyetahunan) > 0)
            {
                var sumTotPreviuosIrregIncome = payUser.cumPayroll.AsParallel().Where(o =>
            o.periode == monthBeforeAwalPeriodPay && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prIGI).FirstOrDefault();
                sumTotPrevIrregIncome = string.IsNullOrEmpty(sumTotPreviuosIrregIncome) ? 0 : Decimal.Parse(sumTotPreviuosIrregIncome);

                sumTotPrevIrregIncome = sumTotPrevIrregIncome - sumTotPrevAwalTahunIrregIncome;
            }




            var wtSumIAGBP = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_IAGI_BP)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumTotPrevIrregIncome,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumIAGBP);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumIAGBP);
                log.children.Add(CreateLog("" + logDetail + " ==> Collect Cumulative Previous Taxable Irregular Income (PII) period before, in time of Year Tax", "icon-report_link"));
            }


            /** FUNCTIONAL COST PROCESS **/
            //regular functional cost before eoy
            decimal sumPrevAwalTahunFuncCostReg = 0;
            // Functional-cost history comes from prFCR, with the same before-entry and
            // previous-month rules as the income lookups. The prRGI values read again just below
            // equal APRI and PRI; they feed the year-end recomputation.
            if (stEntryMonthPenyetahunan.Substring(4, 2).CompareTo("01") != 0)
            {
                // As in the income lookups, the highest runNo, then the highest counter, is taken.
                var tempPrevAwalTahunFuncCostReg = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPenyetahunan && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prFCR).FirstOrDefault();
                sumPrevAwalTahunFuncCostReg = string.IsNullOrEmpty(tempPrevAwalTahunFuncCostReg) ? 0 : Decimal.Parse(tempPrevAwalTahunFuncCostReg);
            }

            //regular functional cost before month process
            decimal sumPrevFuncCostReg = 0;
            // Regular functional cost already taken from the entry month up to the previous month.
            // It limits what this month may still take.
            if ((periodPay + "01").CompareTo(stEntryMonthPenyetahunan) > 0)
            {
                var tempPrevFuncCostReg = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPeriodPay && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prFCR).FirstOrDefault();
                sumPrevFuncCostReg = string.IsNullOrEmpty(tempPrevFuncCostReg) ? 0 : Decimal.Parse(tempPrevFuncCostReg);
                sumPrevFuncCostReg = sumPrevFuncCostReg - sumPrevAwalTahunFuncCostReg;
            }

            //regular gross income before eoy
            decimal sumPrevAwalTahunRegGross = 0;
            if (stEntryMonthPenyetahunan.Substring(4, 2).CompareTo("01") != 0)
            {
                var tempPrevAwalTahunRegGross = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPenyetahunan && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prRGI).FirstOrDefault();
                sumPrevAwalTahunRegGross = string.IsNullOrEmpty(tempPrevAwalTahunRegGross) ? 0 : Decimal.Parse(tempPrevAwalTahunRegGross);
            }

            //regular gross income before month process
            decimal sumPrevRegGross = 0;
            if ((periodPay + "01").CompareTo(stEntryMonthPenyetahunan) > 0)
            {
                var tempPrevRegGross = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPeriodPay && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prRGI).FirstOrDefault();
                sumPrevRegGross = string.IsNullOrEmpty(tempPrevRegGross) ? 0 : Decimal.Parse(tempPrevRegGross);
                sumPrevRegGross = sumPrevRegGross - sumPrevAwalTahunRegGross;
            }

            // Counts the months from entry through the pay month, with a minimum of 1. An entry of
            // 20240301 with periodPay "202405" gives 5 - 3 + 1 = 3.
            int payMonth = int.Parse(periodPay.Substring(4, 2));
            int postingPeriod = payMonth - int.Parse(stEntryMonthPenyetahunan.Substring(4, 2)) + 1;
            if (postingPeriod < 1) postingPeriod = 1;

            // Regular functional cost is 5% of RGI. It is capped at 500,000 per posting month less
            // what earlier months since entry already took, the cap never goes below 0, and the
            // result is rounded. With RGI 12,000,000, postingPeriod 3 and 1,000,000 already taken,
            // 600,000 meets a cap of 500,000 and gives 500,000. The rate is parsed with en-US so
            // that "0.05" reads the same under any culture.
            decimal biayaJabRegularIncome = decimal.Parse("0.05", CultureInfo.CreateSpecificCulture("en-US")) * sumRegGrossInWT;
            decimal maxBiayaJabRegularIncome = (decimal)(500000 * postingPeriod) - sumPrevFuncCostReg;
            if (maxBiayaJabRegularIncome < 0) maxBiayaJabRegularIncome = 0;
            biayaJabRegularIncome = biayaJabRegularIncome > maxBiayaJabRegularIncome ? maxBiayaJabRegularIncome : biayaJabRegularIncome;
            biayaJabRegularIncome = Math.Round(biayaJabRegularIncome, HR_PY_TAX_ROUNDING_DECIMAL);

            // In the final posting period the whole year is recomputed: 5% of this month's plus
            // earlier regular gross, capped at 500,000 times totalTaxPeriod. If earlier months
            // took 4,000,000 and this month 500,000, a yearly figure of 5,200,000 raises this
            // month to 1,200,000. The month amount is only raised here, never lowered.
            if (postingPeriod == totalTaxPeriod)
            {
                decimal biayaJabRegularYear = decimal.Parse("0.05", CultureInfo.CreateSpecificCulture("en-US")) * (sumRegGrossInWT + sumPrevRegGross);
                biayaJabRegularYear = biayaJabRegularYear > (decimal)(500000 * totalTaxPeriod) ? (decimal)(500000 * totalTaxPeriod) : biayaJabRegularYear;
                biayaJabRegularYear = Math.Round(biayaJabRegularYear, HR_PY_TAX_ROUNDING_DECIMAL);
                if (biayaJabRegularYear > sumPrevFuncCostReg + biayaJabRegularIncome)
                {
                    biayaJabRegularIncome = biayaJabRegularYear - sumPrevFuncCostReg;
                }
            }

            //irregular functional cost before eoy
            decimal sumPrevAwalTahunFuncCostIrreg = 0;
            // Irregular history reads prFCI and prIGI and parses them with en-US, following the
            // same before-entry and previous-month rules.
            if (stEntryMonthPenyetahunan.Substring(4, 2).CompareTo("01") != 0)
            {
                var tempPrevAwalTahunFuncCostIrreg = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPenyetahunan && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prFCI).FirstOrDefault();
                sumPrevAwalTahunFuncCostIrreg = string.IsNullOrEmpty(tempPrevAwalTahunFuncCostIrreg) ? 0 : Decimal.Parse(tempPrevAwalTahunFuncCostIrreg, CultureInfo.CreateSpecificCulture("en-US"));
            }

            //irregular functional cost before month process
            decimal sumPrevFuncCostIrreg = 0;
            if ((periodPay + "01").CompareTo(stEntryMonthPenyetahunan) > 0)
            {
                var tempPrevFuncCostIrreg = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPeriodPay && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prFCI).FirstOrDefault();
                sumPrevFuncCostIrreg = string.IsNullOrEmpty(tempPrevFuncCostIrreg) ? 0 : Decimal.Parse(tempPrevFuncCostIrreg, CultureInfo.CreateSpecificCulture("en-US"));
                sumPrevFuncCostIrreg = sumPrevFuncCostIrreg - sumPrevAwalTahunFuncCostIrreg;
            }

            //irregular gross income before eoy
            decimal sumPrevAwalTahunIrregGross = 0;
            if (stEntryMonthPenyetahunan.Substring(4, 2).CompareTo("01") != 0)
            {
                var tempPrevAwalTahunIrregGross = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPenyetahunan && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prIGI).FirstOrDefault();
                sumPrevAwalTahunIrregGross = string.IsNullOrEmpty(tempPrevAwalTahunIrregGross) ? 0 : Decimal.Parse(tempPrevAwalTahunIrregGross, CultureInfo.CreateSpecificCulture("en-US"));
            }

            //irregular gross income before month process
            decimal sumPrevIrregGross = 0;
            if ((periodPay + "01").CompareTo(stEntryMonthPenyetahunan) > 0)
            {
                var tempPrevIrregGross = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPeriodPay && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prIGI).FirstOrDefault();
                sumPrevIrregGross = string.IsNullOrEmpty(tempPrevIrregGross) ? 0 : Decimal.Parse(tempPrevIrregGross, CultureInfo.CreateSpecificCulture("en-US"));
                sumPrevIrregGross = sumPrevIrregGross - sumPrevAwalTahunIrregGross;
            }

            //total gross income before eoy
            decimal sumPrevAwalTahunTotGross = 0;
            // Total gross history comes from prTGI. It is used only for the excess functional cost
            // below.
            if (stEntryMonthPenyetahunan.Substring(4, 2).CompareTo("01") != 0)
            {
                var tempPrevAwalTahunTotGross = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPenyetahunan && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prTGI).FirstOrDefault();
                sumPrevAwalTahunTotGross = string.IsNullOrEmpty(tempPrevAwalTahunTotGross) ? 0 : Decimal.Parse(tempPrevAwalTahunTotGross);
            }

            //total gross income before month process
            decimal sumPrevTotGross = 0;
            if ((periodPay + "01").CompareTo(stEntryMonthPenyetahunan) > 0)
            {
                var tempPrevTotGross = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPeriodPay && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prTGI).FirstOrDefault();
                sumPrevTotGross = string.IsNullOrEmpty(tempPrevTotGross) ? 0 : Decimal.Parse(tempPrevTotGross);
                sumPrevTotGross = sumPrevTotGross - sumPrevAwalTahunTotGross;
            }

            // The excess carries forward earlier total gross whose 5% went beyond the cap of
            // previous months. It is 5% of the earlier total gross since entry, minus 500,000 per
            // earlier posting month, with a floor of 0. With 30,000,000 earlier and postingPeriod
            // 3, 1,500,000 - 1,000,000 = 500,000 is added to this month's 5%.
            decimal excessFuncCost = sumPrevTotGross * decimal.Parse("0.05", CultureInfo.CreateSpecificCulture("en-US")) - (decimal)(500000 * (postingPeriod - 1));
            if (excessFuncCost < 0) excessFuncCost = 0;

            // Total functional cost is 5% of RGI plus IGI, plus that excess. Its cap is 500,000
            // per posting month less the regular and irregular cost already taken, with a floor of
            // 0.
            decimal biayaJabTotalIncome = decimal.Parse("0.05", CultureInfo.CreateSpecificCulture("en-US")) * (sumRegGrossInWT + sumIrregGrossInWT) + excessFuncCost;
            decimal maxBiayaJabTotalIncome = (decimal)(500000 * postingPeriod) - sumPrevFuncCostReg - sumPrevFuncCostIrreg;
            if (maxBiayaJabTotalIncome < 0) maxBiayaJabTotalIncome = 0;

            // The total cost is capped by the remaining limit. Once the limit is used up, it is 0.
            if (biayaJabTotalIncome < 500000)
            {
                biayaJabTotalIncome = biayaJabTotalIncome > maxBiayaJabTotalIncome ? maxBiayaJabTotalIncome : biayaJabTotalIncome;
            }
            else
            {
                if (maxBiayaJabTotalIncome > 0)
                {
                    biayaJabTotalIncome = biayaJabTotalIncome > maxBiayaJabTotalIncome ? maxBiayaJabTotalIncome : biayaJabTotalIncome;
                }
                else
                {
                    biayaJabTotalIncome = 0;
                }
            }
            biayaJabTotalIncome = Math.Round(biayaJabTotalIncome, HR_PY_TAX_ROUNDING_DECIMAL);

            // Year-end recomputation for the total, the same way as for the regular share. This
            // month is raised so that the yearly total reaches 5% of all gross, up to 500,000
            // times totalTaxPeriod.
            if (postingPeriod == totalTaxPeriod)
            {
                decimal biayaJabTotalYear = decimal.Parse("0.05", CultureInfo.CreateSpecificCulture("en-US")) * (sumRegGrossInWT + sumPrevRegGross + (sumIrregGrossInWT + sumPrevIrregGross));
                biayaJabTotalYear = biayaJabTotalYear > (decimal)(500000 * totalTaxPeriod) ? (decimal)(500000 * totalTaxPeriod) : biayaJabTotalYear;
                biayaJabTotalYear = Math.Round(biayaJabTotalYear, HR_PY_TAX_ROUNDING_DECIMAL);
                if (biayaJabTotalYear > sumPrevFuncCostReg + sumPrevFuncCostIrreg + biayaJabTotalIncome)
                {
                    biayaJabTotalIncome = biayaJabTotalYear - sumPrevFuncCostReg - sumPrevFuncCostIrreg;
                }
            }

            if (isLog == true)
            {
                string logDetail = "Functional Cost from Total Income : " + biayaJabTotalIncome.ToString("###,##0.00");
                log.children.Add(CreateLog("" + logDetail + "", "icon-report_link"));
            }

            // Irregular cost is whatever the total leaves after the regular share. When the
            // regular share is larger, irregular becomes 0 and regular is cut to the total. The
            // two shares therefore always add up to biayaJabTotalIncome.
            decimal biayaJabIrregularIncome = biayaJabTotalIncome - biayaJabRegularIncome;
            if (biayaJabIrregularIncome < 0)
            {
                biayaJabIrregularIncome = 0;
                biayaJabRegularIncome = biayaJabTotalIncome;
            }

            // The employee type comes from the first PHRPA0002 row for the employee, and
            // taxTreatment from the PCMEPEMPTYP row with that type. Without an assignment row,
            // taxTreatment stays empty, which matches neither "0" nor "2". If an assignment exists
            // but PCMEPEMPTYP has no row for its type, empTypeRow is null and reading TaxTreatment
            // throws.
            var empTypeAssignment = PHRPA0002.Where(a => a["EmpID"].ToString().Equals(payUser.empID));
            string EmpType = string.Empty;
            string taxTreatment = string.Empty;
            if (empTypeAssignment.Count() > 0)
            {
                var firstAssignment = empTypeAssignment.FirstOrDefault();
                string assignmentEmpType = firstAssignment["EmployeeType"].ToString();
                if (!string.IsNullOrEmpty(assignmentEmpType)) EmpType = assignmentEmpType;
                var empTypeConf = PCMEPEMPTYP.Where(a => a["EmployeeType"].ToString().Equals(EmpType));
                var empTypeRow = empTypeConf.FirstOrDefault();
                taxTreatment = empTypeRow["TaxTreatment"].ToString();
            }

            // Treatment "0" records FCR and FCI as wage types. Below, it also lowers irregular
            // taxable income by FCI.
            if (taxTreatment == "0")
            {
                var wtSumFCR = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_FCR)).Select(o =>
                                new PY_Contract.WageType
                                {
                                    Code = o["wage_type"].ToString(),
                                    Description = o["wage_type_name"].ToString(),
                                    Amount = biayaJabRegularIncome,
                                    CurrencyCode = "IDR",
                                    SysGroup = o["wt_group"].ToString(),
                                    RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                    Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                    AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                    TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                    Postable = Convert.ToInt32(o["postable"].ToString())
                                }
                         ).FirstOrDefault();

                wtList.Add(wtSumFCR);

                if (isLog == true)
                {
                    string logDetail = LogFromWageType(wtSumFCR);
                    log.children.Add(CreateLog("" + logDetail + " ==> Functional Cost from Regular Income", "icon-report_link"));
                }

                var wtSumFCI = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_FCI)).Select(o =>
                                new PY_Contract.WageType
                                {
                                    Code = o["wage_type"].ToString(),
                                    Description = o["wage_type_name"].ToString(),
                                    Amount = biayaJabIrregularIncome,
                                    CurrencyCode = "IDR",
                                    SysGroup = o["wt_group"].ToString(),
                                    RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                    Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                    AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                    TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                    Postable = Convert.ToInt32(o["postable"].ToString())
                                }
                         ).FirstOrDefault();

                wtList.Add(wtSumFCI);

                if (isLog == true)
                {
                    string logDetail = LogFromWageType(wtSumFCI);
                    log.children.Add(CreateLog("" + logDetail + " ==> Functional Cost from Irregular Income", "icon-report_link"));
                }
            }

            //regular taxable income
            decimal sumPreTaxDeduction = inputWT.AsParallel().Where(o => o.IG_WT_Group == "2" && o.IG_regIrreg == 0 && o.IG_senin == 0 && o.IG_alasanPajak == 1 && o.IG_taxCalc == 0).Sum(o => o.Amount);
            // RTI subtracts the pre-tax deductions and the regular functional cost whatever the
            // tax treatment; only the irregular side depends on it. For example, RGI 12,000,000, a
            // pre-tax deduction of 200,000 and FCR 500,000 give an RTI of 11,300,000.
            decimal sumRegTaxInWT = sumRegGrossInWT - sumPreTaxDeduction - biayaJabRegularIncome;

            var wtSumRTI = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_RTI)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumRegTaxInWT,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumRTI);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumRTI);
                log.children.Add(CreateLog("" + logDetail + " ==> RTI = RGI - (Pre Tax Deduction) - FCR", "icon-report_link"));
            }

            //irregular taxable income
            decimal sumIrregTaxInWT = sumIrregGrossInWT;
            // For any treatment other than "0", ITI equals IGI, so the irregular functional cost
            // computed above is neither stored nor deducted.
            if (taxTreatment == "0")
            {
                sumIrregTaxInWT = sumIrregGrossInWT - biayaJabIrregularIncome;
            }
            else
            {
                sumIrregTaxInWT = sumIrregGrossInWT;
            }

            var wtSumITI = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_ITI)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumIrregTaxInWT,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumITI);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumITI);
                log.children.Add(CreateLog("" + logDetail + " ==> ITI = IGI - FCI", "icon-report_link"));
            }

            //annual regular income
            if (postingPeriod < 1) postingPeriod = 1;
            // Annualises regular taxable income. This month's RTI plus PRI is scaled from
            // postingPeriod months to totalTaxPeriod months, and the before-entry APRI is added
            // unscaled. With RTI 10,000,000, PRI 20,000,000, a total of 12 and postingPeriod 3:
            // 30,000,000 × 12 / 3 = 120,000,000, plus APRI.
            decimal sumAnnualRegIncome = (sumRegTaxInWT + sumTotPrevRegIncome) * (decimal)totalTaxPeriod / (decimal)postingPeriod + sumTotPrevAwalTahunRegIncome;
            sumAnnualRegIncome = SolreraRound(sumAnnualRegIncome, HR_PY_TAX_ROUNDING_DECIMAL, "D");

            var wtSumARI = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_ARI)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumAnnualRegIncome,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumARI);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumARI);
                log.children.Add(CreateLog("" + logDetail + " ==> ARI = ((RTI + PRI) * (" + totalTaxPeriod + "/" + postingPeriod + ") )(Summarize Amount Total along Year Tax) + APRI", "icon-report_link"));
            }

            //annual gross income
            decimal sumAnnualGrossIncome = sumAnnualRegIncome + sumIrregTaxInWT + sumTotPrevIrregIncome + sumTotPrevAwalTahunIrregIncome;
            // Irregular amounts are added without scaling: this month's ITI, plus PII and APII.
            sumAnnualGrossIncome = SolreraRound(sumAnnualGrossIncome, HR_PY_TAX_ROUNDING_DECIMAL, "D");

            var wtSumAGI = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_AGI)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumAnnualGrossIncome,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumAGI);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumAGI);
                log.children.Add(CreateLog("" + logDetail + " ==> AGI = ARI + ITI + PII + APII", "icon-report_link"));
            }

            //non taxable income allowance
            decimal ptkp = ptkpConf.Where(a => a["TaxStatus"].ToString().Equals(payBasic.LastOrDefault()["TaxStatus"].ToString())).Select(a => Convert.ToDecimal(a["Amount"].ToString())).FirstOrDefault();

            // PTKP is the Amount of the ptkpConf row whose TaxStatus equals the TaxStatus of the
            // last payBasic row; no match gives 0. An empty payBasic makes LastOrDefault return
            // null, and the indexer then throws.
            var wtSumPTKP = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_PTKP)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = ptkp,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumPTKP);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumPTKP);
                log.children.Add(CreateLog("" + logDetail + " ==> PTKP (" + payBasic.LastOrDefault()["TaxStatus"].ToString() + ")", "icon-report_link"));
            }

            //annual taxable income total
            decimal sumAnnualTaxIncomeTot = 0;
            // For treatment "2" the halving comes before rounding, and the floor at 0 comes after
            // it. An AGI below PTKP therefore gives 0 taxable income rather than a negative one.
            sumAnnualTaxIncomeTot = sumAnnualGrossIncome - ptkp;
            if (taxTreatment == "2")
            {
                sumAnnualTaxIncomeTot = sumAnnualTaxIncomeTot / 2;
            }
            sumAnnualTaxIncomeTot = SolreraRound(sumAnnualTaxIncomeTot, TAX_ROUNDING_DECIMAL, TAX_ROUNDING_DIRECTION);
            if (sumAnnualTaxIncomeTot < 0) sumAnnualTaxIncomeTot = 0;

            var wtSumATIT = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_ATIT)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumAnnualTaxIncomeTot,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumATIT);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumATIT);
                log.children.Add(CreateLog("" + logDetail + " ==> ATIT = AGI - PTKP", "icon-report_link"));
            }

            //annual taxable income regular
            decimal sumAnnualTaxIncomeReg = sumAnnualRegIncome - ptkp;
            // The regular figure is never halved, even for treatment "2". The resulting ART is the
            // basis of the annualised monthly tax used in December and for terminated employees.
            sumAnnualTaxIncomeReg = SolreraRound(sumAnnualTaxIncomeReg, TAX_ROUNDING_DECIMAL, TAX_ROUNDING_DIRECTION);
            if (sumAnnualTaxIncomeReg < 0) sumAnnualTaxIncomeReg = 0;

            var wtSumATIR = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_ATIR)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumAnnualTaxIncomeReg,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumATIR);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumATIR);
                log.children.Add(CreateLog("" + logDetail + " ==> ATIR = ARI - PTKP", "icon-report_link"));
            }

            //tax rate factor, reduced when a tax id is registered within the year
            decimal taxRateFactor = decimal.Parse("1.20", CultureInfo.CreateSpecificCulture("en-US"));
            // Collects this employee's PHRPA0003 rows so their date ranges can be tested against
            // the run year.
            var empTaxIds = PHRPA0003.AsParallel().Where(a => a["EmpID"].ToString().Equals(payUser.empID)).ToList();
            foreach (Dictionary<string, object> empTaxId in empTaxIds)
            {
                // A row counts if its StartDate..EndDate overlaps the run year, with dates
                // compared as yyyyMMdd integers. StartDate 20230615 with EndDate 99991231 and
                // periodRun 202405 meets both 20230615 ≤ 20241231 and 99991231 ≥ 20240101, so the
                // factor drops to 1.00. The first overlapping row ends the search.
                if (Convert.ToInt32(empTaxId["StartDate"].ToString()) <= Convert.ToInt32(periodRun.Substring(0, 4) + "1231") && Convert.ToInt32(empTaxId["EndDate"].ToString()) >= Convert.ToInt32(periodRun.Substring(0, 4) + "0101"))
                {
                    taxRateFactor = decimal.Parse("1.00", CultureInfo.CreateSpecificCulture("en-US"));
                    break;
                }
            }

            //annual total tax
            decimal sumAnnualTotTax = 0;
            // Progressive bracket walk. Rows are fetched by Sequence 1..N. Bracket is a cumulative
            // upper limit, and BracketRate is a percent multiplied by taxRateFactor. Each full
            // bracket below the income is taxed on its width and subtracted; the remainder is
            // taxed in the bracket it fits, and the last bracket taxes whatever is left. With
            // limits 100 and 300, a top bracket, rates 5 and 15, and factor 1, an income of 250
            // gives 5 + 150 × 15% = 27.5.
            if (sumAnnualTaxIncomeTot > 0)
            {
                long prevBracket = 0;
                // The loop consumes sumAnnualTaxIncomeTot, so afterwards the variable no longer
                // holds ATIT; the ATIT wage type has already stored the value. Sequence must run
                // from 1 to N without gaps, because a missing number gives a null row. Bracket and
                // BracketRate must be stored as decimals for the unboxing casts.
                for (int i = 1; i <= taxBracketConf.Count(); i++)
                {
                    var bracket = taxBracketConf.AsParallel().Where(o => Convert.ToInt32(o["Sequence"].ToString()) == i).FirstOrDefault();
                    if (sumAnnualTaxIncomeTot <= (decimal)bracket["Bracket"] - (decimal)prevBracket && i <= taxBracketConf.Count())
                    {
                        sumAnnualTotTax = sumAnnualTotTax + sumAnnualTaxIncomeTot * (decimal)bracket["BracketRate"] * taxRateFactor / 100;
                        break;
                    }
                    if (sumAnnualTaxIncomeTot > (decimal)bracket["Bracket"] - (decimal)prevBracket && i < taxBracketConf.Count())
                    {
                        sumAnnualTotTax = sumAnnualTotTax + ((decimal)bracket["Bracket"] - (decimal)prevBracket) * (decimal)bracket["BracketRate"] * taxRateFactor / 100;
                        sumAnnualTaxIncomeTot = sumAnnualTaxIncomeTot - ((decimal)bracket["Bracket"] - (decimal)prevBracket);
                        // prevBracket becomes this row's limit. long.Parse of the decimal's string
                        // form needs a value with no fractional digits; a stored scale such as
                        // 100.00 would not parse.
                        prevBracket = long.Parse(((decimal)bracket["Bracket"]).ToString());
                    }
                    if (i == taxBracketConf.Count())
                    {
                        sumAnnualTotTax = sumAnnualTotTax + sumAnnualTaxIncomeTot * (decimal)bracket["BracketRate"] * taxRateFactor / 100;
                        break;
                    }
                }
            }
            // ATT is rounded only after every bracket's share has been added.
            sumAnnualTotTax = SolreraRound(sumAnnualTotTax, HR_PY_TAX_ROUNDING_DECIMAL, "D");

            var wtSumATT = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_ATT)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumAnnualTotTax,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumATT);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumATT);
                log.children.Add(CreateLog("" + logDetail + " ==> ATT = ATIT (Bracket Process)", "icon-report_link"));
            }

            //annual regular tax
            decimal sumAnnualRegTax = 0;
            // Same bracket walk applied to ATIR, with the same taxRateFactor. This consumes
            // sumAnnualTaxIncomeReg in the same way.
            if (sumAnnualTaxIncomeReg > 0)
            {
                long prevBracket = 0;
                for (int i = 1; i <= taxBracketConf.Count(); i++)
                {
                    var bracket = taxBracketConf.AsParallel().Where(o => Convert.ToInt32(o["Sequence"].ToString()) == i).FirstOrDefault();
                    if (sumAnnualTaxIncomeReg <= (decimal)bracket["Bracket"] - (decimal)prevBracket && i <= taxBracketConf.Count())
                    {
                        sumAnnualRegTax = sumAnnualRegTax + sumAnnualTaxIncomeReg * (decimal)bracket["BracketRate"] * taxRateFactor / 100;
                        break;
                    }
                    if (sumAnnualTaxIncomeReg > (decimal)bracket["Bracket"] - (decimal)prevBracket && i < taxBracketConf.Count())
                    {
                        sumAnnualRegTax = sumAnnualRegTax + ((decimal)bracket["Bracket"] - (decimal)prevBracket) * (decimal)bracket["BracketRate"] * taxRateFactor / 100;
                        sumAnnualTaxIncomeReg = sumAnnualTaxIncomeReg - ((decimal)bracket["Bracket"] - (decimal)prevBracket);
                        prevBracket = long.Parse(((decimal)bracket["Bracket"]).ToString());
                    }
                    if (i == taxBracketConf.Count())
                    {
                        sumAnnualRegTax = sumAnnualRegTax + sumAnnualTaxIncomeReg * (decimal)bracket["BracketRate"] * taxRateFactor / 100;
                        break;
                    }
                }
            }
            sumAnnualRegTax = SolreraRound(sumAnnualRegTax, HR_PY_TAX_ROUNDING_DECIMAL, "D");

            var wtSumART = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_ART)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumAnnualRegTax,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumART);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumART);
                log.children.Add(CreateLog("" + logDetail + " ==> ART = ATIR (Bracket Process)", "icon-report_link"));
            }


            //sum reg tax before eoy
            decimal sumPrevAwalTahunRegTax = 0;
            // APRT is the regular tax recorded before the entry month, read from prRGT and parsed
            // with en-US. It is subtracted from ART in the annualised monthly tax.
            if (stEntryMonthPenyetahunan.Substring(4, 2).CompareTo("01") != 0)
            {


                var sumTotTaxPreviuosEOY = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPenyetahunan && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prRGT).FirstOrDefault();
                sumPrevAwalTahunRegTax = string.IsNullOrEmpty(sumTotTaxPreviuosEOY) ? 0 : Decimal.Parse(sumTotTaxPreviuosEOY, CultureInfo.CreateSpecificCulture("en-US"));

            }

            // Stored under IG_Sum_AdditionalArtBefOY_Heutung.
            var wtSumTotArtBeofYearHeutung = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_AdditionalArtBefOY_Heutung)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumPrevAwalTahunRegTax,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumTotArtBeofYearHeutung);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumTotArtBeofYearHeutung);
                log.children.Add(CreateLog("" + logDetail + " ==> Collect Cumulative Previous Regular Tax (APRT) before Beginning of the Year Tax", "icon-report_link"));
            }

            //sum irreg tax before eoy
            decimal sumPrevAwalTahunIrregTax = 0;
            // APIT is the irregular tax recorded before the entry month, read from prIGT.
            if (stEntryMonthPenyetahunan.Substring(4, 2).CompareTo("01") != 0)
            {
                var sumTotTaxPreviuosEOYIrreg = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPenyetahunan && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prIGT).FirstOrDefault();
                sumPrevAwalTahunIrregTax = string.IsNullOrEmpty(sumTotTaxPreviuosEOYIrreg) ? 0 : Decimal.Parse(sumTotTaxPreviuosEOYIrreg, CultureInfo.CreateSpecificCulture("en-US"));
            }

            var wtSumTotIrregArtBeofYearHeutung = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_AdditionalInArtBefOY_Heutung)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumPrevAwalTahunIrregTax,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumTotIrregArtBeofYearHeutung);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumTotIrregArtBeofYearHeutung);
                log.children.Add(CreateLog("" + logDetail + " ==> Collect Cumulative Previous Irregular Tax (APIT) before Beginning of the Year Tax", "icon-report_link"));
            }

            //sum reg tax before month process
            decimal sumPrevRegTax = 0;
            // PRT is the regular tax recorded through the previous month less APRT, so it covers
            // only the months since entry. It is subtracted in the annualised monthly tax.
            if ((periodPay + "01").CompareTo(stEntryMonthPenyetahunan) > 0)
            {
                var sumTotPreviuosTax = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPeriodPay && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prRGT).FirstOrDefault();
                sumPrevRegTax = string.IsNullOrEmpty(sumTotPreviuosTax) ? 0 : Decimal.Parse(sumTotPreviuosTax, CultureInfo.CreateSpecificCulture("en-US"));
                sumPrevRegTax = sumPrevRegTax - sumPrevAwalTahunRegTax;
            }

            // PRT is stored under IG_Sum_ArtPerBln_Heutung. The month's own result goes to
            // IG_Sum_ArtPerBln_Heutung_result further down.
            var wtSumTotArtHeutung = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_ArtPerBln_Heutung)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumPrevRegTax,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumTotArtHeutung);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumTotArtHeutung);
                log.children.Add(CreateLog("" + logDetail + " ==> Collect Cumulative Previous Regular Tax (PRT) period before, in time of Year Tax", "icon-report_link"));
            }

            //sum irreg tax before month process
            decimal sumPrevIrregTax = 0;
            // PIT is the irregular counterpart: prIGT through the previous month less APIT.
            if ((periodPay + "01").CompareTo(stEntryMonthPenyetahunan) > 0)
            {
                var sumTotPreviuosIrregTax = payUser.cumPayroll.AsParallel().Where(o =>
                    o.periode == monthBeforeAwalPeriodPay && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.prIGT).FirstOrDefault();
                sumPrevIrregTax = string.IsNullOrEmpty(sumTotPreviuosIrregTax) ? 0 : Decimal.Parse(sumTotPreviuosIrregTax, CultureInfo.CreateSpecificCulture("en-US"));
                sumPrevIrregTax = sumPrevIrregTax - sumPrevAwalTahunIrregTax;
            }

            var wtSumTotArtIrregHeutung = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_ArtPerBln_Irreg_Heutung)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumPrevIrregTax,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumTotArtIrregHeutung);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumTotArtIrregHeutung);
                log.children.Add(CreateLog("" + logDetail + " ==> Collect Cumulative Previous Irregular Tax (PIT) period before, in time of Year Tax", "icon-report_link"));
            }

            // sumMonthIrregTax is set to 0 here and is not changed later, so MIT carries 0 and MT
            // equals MRT.
            int sumMonthIrregTax = 0;
            var wtSumTaxMonth3Utj = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_Tax_Month_Irreg_3Utj)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumMonthIrregTax,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumTaxMonth3Utj);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumTaxMonth3Utj);
                log.children.Add(CreateLog("" + logDetail + " ==> MIT = ATT - ART - APIT - PIT", "icon-report_link"));
            }


            decimal sumMonthRegTax = 0;

            // A run for an earlier pay period reuses taxReg from payUser.monthlyPayroll. It takes
            // the row with period up to periodPay, with the highest runNo and then counter, and
            // applies no tax-year or runNo filter. Nothing is recomputed in that case.
            if (periodPay != periodRun)
            {
                decimal sumMonthTaxMRT = 0;
                var tempsumMonthTaxMRT = payUser.monthlyPayroll.AsParallel().Where(o =>
                            o.period.CompareTo(periodPay) <= 0
                                    ).OrderByDescending(o => o.runNo)
                .ThenByDescending(o => o.counter)
                .Select(o => o.taxReg).FirstOrDefault();
                sumMonthTaxMRT = string.IsNullOrEmpty(tempsumMonthTaxMRT) ? 0 : Decimal.Parse(tempsumMonthTaxMRT);
                sumMonthRegTax = sumMonthTaxMRT;
                sumMonthRegTax = SolreraRound(sumMonthRegTax, 0, "D");
            }
            else
            {

                // Needs a PHRPA0015 row for the employee with ViewIdx "4" and ViewCount "1"; First
                // throws when there is none.
                var empPayStatus = PHRPA0015.Where(a => a["EmpID"].ToString().Equals(payUser.empID) && a["ViewIdx"].ToString() == "4" && a["ViewCount"].ToString() == "1").First();

                if (empPayStatus["RetroDate"].ToString() != "")
                {
                    // A RetroDate before the run's first day triggers an adjustment of
                    // sumTotGrossInWT. That value is the base handed to the percentage lookup
                    // below.
                    if (empPayStatus["RetroDate"].ToString().CompareTo(stStartPeriodRun) < 0)
                    {
                        // The first check for earlier pay reads the latest taxReg from cumPayroll
                        // for months up to the previous one in the pay year, with periode compared
                        // as strings.
                        var tempsumMonthTaxMRTRetro = payUser.cumPayroll.AsParallel().Where(o =>
                            o.periode.CompareTo(monthBeforeAwalPeriodPay) <= 0 && !o.runNo.Equals("06") && o.taxYear == periodPay.Substring(0, 4)
                        ).OrderByDescending(o => o.runNo)
                        .ThenByDescending(o => o.counter)
                        .Select(o => o.taxReg).FirstOrDefault();

                        // The second check reads the latest payHeaderData periode for this pay
                        // month outside payGroup "07", ordered by change date and then time.
                        var sumMonthTaxMRTRetro = payUser.payHeaderData.AsParallel().Where(o =>
                            o.payMonth.CompareTo(periodPay) == 0 && o.payGroup != "07"
                        ).OrderByDescending(o => o.changedOnDate)
                        .ThenByDescending(o => o.changedOnTime)
                        .Select(o => o.periode).FirstOrDefault();



                        // When neither check finds anything, the latest taxReg stored for the
                        // termination status is added to the gross base; otherwise the retro
                        // deltas are added.
                        if (tempsumMonthTaxMRTRetro == null && sumMonthTaxMRTRetro == null)
                        {
                            decimal terminationTaxReg = 0;
                            // Searches every cumPayroll row regardless of year or runNo and
                            // matches employeeStatus exactly to employee_status_code_termination.
                            var tempTerminationTaxReg = payUser.cumPayroll.AsParallel().Where(o =>
                                o.employeeStatus.CompareTo(employee_status_code_termination) == 0
                            ).OrderByDescending(o => o.runNo)
                            .ThenByDescending(o => o.counter)
                            .Select(o => o.taxReg).FirstOrDefault();
                            terminationTaxReg = string.IsNullOrEmpty(tempTerminationTaxReg) ? 0 : Decimal.Parse(tempTerminationTaxReg);
                            terminationTaxReg = SolreraRound(terminationTaxReg, 0, "D");
                            sumTotGrossInWT = sumTotGrossInWT + terminationTaxReg;
                            sumTotGrossInWT = SolreraRound(sumTotGrossInWT, 0, "D");
                        }
                        else
                        {
                            decimal retroDeltaGross = 0;
                            // Each retro delta is the first WTDeltaRetro amount for its group and
                            // the current recalculatedPeriod. A missing delta is 0.
                            retroDeltaGross = payUser.WTDeltaRetro.AsParallel().Where(o =>
                                o.SysGroup.Equals(IG_WTGROUP_GROSS) && o.RecalculatedPeriod == recalculatedPeriod
                            ).Select(o => o.Amount).FirstOrDefault();

                            retroDeltaGross = SolreraRound(retroDeltaGross, 0, "D");


                            decimal retroDeltaAllowance = 0;
                            retroDeltaAllowance = payUser.WTDeltaRetro.AsParallel().Where(o =>
                                o.SysGroup.Equals(IG_WTGROUP_ALLOWANCE) && o.RecalculatedPeriod == recalculatedPeriod
                            ).Select(o => o.Amount).FirstOrDefault();
                            retroDeltaAllowance = SolreraRound(retroDeltaAllowance, 0, "D");



                            decimal retroDeltaGrade = 0;
                            decimal retroDeltaGring = 0;
                            // The grade and gring deltas are looked up only when this month has
                            // regular gross above 0.
                            if (sumRegGross > 0)
                            {
                                retroDeltaGrade = payUser.WTDeltaRetro.AsParallel().Where(o =>
                                    o.SysGroup.Equals(IG_WTGRADE) && o.RecalculatedPeriod == recalculatedPeriod
                                ).Select(o => o.Amount).FirstOrDefault();
                                retroDeltaGrade = SolreraRound(retroDeltaGrade, 0, "D");




                                retroDeltaGring = payUser.WTDeltaRetro.AsParallel().Where(o =>
                                    o.SysGroup.Equals(IG_WTGRING) && o.RecalculatedPeriod == recalculatedPeriod
                                ).Select(o => o.Amount).FirstOrDefault();
                                retroDeltaGring = SolreraRound(retroDeltaGring, 0, "D");
                            }


                            // The adjusted base feeds only the percentage branch below. TGI and TI
                            // keep their earlier values.
                            sumTotGrossInWT = sumTotGrossInWT + (retroDeltaGross + retroDeltaAllowance + retroDeltaGrade + retroDeltaGring);
                            sumTotGrossInWT = SolreraRound(sumTotGrossInWT, 0, "D");

                        }


                    }

                }




                // Finds the employee status on the last day of the pay period. Assignment rows
                // covering that date are ordered by StartDate and then Idx, both as strings, and
                // the last one wins.
                var retroAssignment = PHRPA0002.AsParallel().Where(a => a["EmpID"].ToString().Equals(payUser.empID) && a["StartDate"].ToString().CompareTo(stEndPeriodPay) <= 0 && a["EndDate"].ToString().CompareTo(stEndPeriodPay) >= 0).OrderBy(o => o["StartDate"].ToString()).ThenBy(o => o["Idx"].ToString()).ToList();
                string strEmpStatus = string.Empty;
                if (retroAssignment.Count() > 0)
                {
                    strEmpStatus = retroAssignment.LastOrDefault()["EmployeeStatus"].ToString();
                }
                else
                {
                    //mencari empstatus variable di next payrun periode
                    string stdtnextrunperiod = DateConverter.Instance.DatetimeToDateStrDB8(DateConverter.Instance.DateStrDB8ToDatetime(stEndPeriodPay).AddDays(1));
                    var nexRetroAssignment = PHRPA0002.AsParallel().Where(a => a["EmpID"].ToString().Equals(payUser.empID) && a["StartDate"].ToString().CompareTo(stdtnextrunperiod) <= 0 && a["EndDate"].ToString().CompareTo(stdtnextrunperiod) >= 0).OrderBy(o => o["StartDate"].ToString()).ThenBy(o => o["Idx"].ToString()).ToList();

                    if (nexRetroAssignment.Count() > 0)
                    {
                        strEmpStatus = nexRetroAssignment.LastOrDefault()["EmployeeStatus"].ToString();
                    }
                }


                // Months before December, for employees not in termination status, use a flat
                // percentage of the gross base. December or termination status falls through to
                // the annualised method.
                if (Convert.ToInt32(periodPay.Substring(4, 2)) < 12 && strEmpStatus != employee_status_code_termination)
                {
                    List<Dictionary<string, object>> dicTaxPotonganPajak2024 = new List<Dictionary<string, object>>();

                    var executeSQLCode = new StringBuilder();
                    var returnString = string.Empty;

                    //get db connection string
                    var ConfigDBConnection = ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;

                    string taxStatus = payBasic.LastOrDefault()["TaxStatus"].ToString();
                    // The stored procedure PHRPYTAXPERCENTAGE2024 receives the gross base in
                    // invariant culture, the tax status with single quotes doubled, and the period
                    // end as yyyyMMdd.
                    var sqlQRY = " EXECUTE PHRPYTAXPERCENTAGE2024 " + sumTotGrossInWT.ToString(CultureInfo.InvariantCulture) + ", '" + taxStatus.Replace("'", "''") + "', '" + stEndPeriodPay + "' ";
                    DbParameter[] inputParameter = new DbParameter[0];
                    DbParameter[] outputParameter = new DbParameter[0];


                    // ConfigurationManager.GetSection returns null when the section is missing,
                    // and the "as" cast yields null for any other type. In either case, reading
                    // DatabaseType here throws.
                    DbAccess da = new DbAccess(ConfigDBConnection.DatabaseType, ConfigDBConnection.Server, ConfigDBConnection.Database, ConfigDBConnection.User, ConfigDBConnection.Password);
                    executeSQLCode.Append(sqlQRY);
                    dicTaxPotonganPajak2024 = (List<Dictionary<string, object>>)da.ExecuteToDictionary(inputParameter, ref outputParameter, executeSQLCode.ToString(), ref returnString);

                    // Only TaxPercentage of the first returned row is read. An empty result makes
                    // FirstOrDefault null and the indexer throw. Example: a gross base of
                    // 10,000,000 and a TaxPercentage of 2.5 give 250,000 before rounding.
                    sumMonthRegTax = sumTotGrossInWT * (Convert.ToDecimal(dicTaxPotonganPajak2024.FirstOrDefault()["TaxPercentage"].ToString()) / 100);
                    sumMonthRegTax = SolreraRound(sumMonthRegTax, HR_PY_TAX_ROUNDING_DECIMAL, "D");

                }
                else
                {
                    // Annualised method. ART less APRT is spread over totalTaxPeriod months and
                    // scaled to postingPeriod months, then the PRT already withheld is subtracted.
                    // With ART 6,000,000, APRT 0, postingPeriod 12, totalTaxPeriod 12 and PRT
                    // 4,400,000, the month's tax is 1,600,000. A negative result is kept as is.
                    sumMonthRegTax = ((sumAnnualRegTax - sumPrevAwalTahunRegTax) * (Decimal)postingPeriod / (Decimal)totalTaxPeriod) - (sumPrevRegTax);
                    sumMonthRegTax = SolreraRound(sumMonthRegTax, 0, "D");
                }
            }


            // MRT is stored whichever branch produced it. The log formula shows only the
            // annualised form.
            var wtSumArtHeutung = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_ArtPerBln_Heutung_result)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumMonthRegTax,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumArtHeutung);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumArtHeutung);
                log.children.Add(CreateLog("" + logDetail + " ==> MRT = ((ART - APRT) * (" + postingPeriod + " / " + totalTaxPeriod + ")) - (PRT)", "icon-report_link"));
            }


            // MT is the month's total tax. It is subtracted from TI to give net income.
            decimal sumMonthTax = sumMonthRegTax + sumMonthIrregTax;


            var wtSumMT = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_Month_Tax)).Select(o =>
                            new PY_Contract.WageType
                            {
                                Code = o["wage_type"].ToString(),
                                Description = o["wage_type_name"].ToString(),
                                Amount = sumMonthTax,
                                CurrencyCode = "IDR",
                                SysGroup = o["wt_group"].ToString(),
                                RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                Postable = Convert.ToInt32(o["postable"].ToString())
                            }
                     ).FirstOrDefault();

            wtList.Add(wtSumMT);

            if (isLog == true)
            {
                string logDetail = LogFromWageType(wtSumMT);
                log.children.Add(CreateLog("" + logDetail + " ==> MT = MRT + MIT", "icon-report_link"));
            }


            /** NET INCOME PROCESS **/
            if (wtUntilMonthTax == false)
            {
                // With wtUntilMonthTax true, everything below is skipped and the list ends at MT.
                // NI is TI less MT, so pesangon and NTI, which are included in TI, reach net
                // income.
                decimal sumNetIncome = sumTotInWT - sumMonthTax;

                var wtSumNetIncome = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_Net_Income)).Select(o =>
                                new PY_Contract.WageType
                                {
                                    Code = o["wage_type"].ToString(),
                                    Description = o["wage_type_name"].ToString(),
                                    Amount = sumNetIncome,
                                    CurrencyCode = "IDR",
                                    SysGroup = o["wt_group"].ToString(),
                                    RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                    Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                    AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                    TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                    Postable = Convert.ToInt32(o["postable"].ToString())
                                }
                         ).FirstOrDefault();

                wtList.Add(wtSumNetIncome);

                if (isLog == true)
                {
                    string logDetail = LogFromWageType(wtSumNetIncome);
                    log.children.Add(CreateLog("" + logDetail + " ==> NI = TI - MT", "icon-report_link"));

                }


                decimal sumTotalDeduction = 0;

                // Tax-related deductions are read from inputWT: group "2", IG_alasanPajak 1,
                // IG_taxCalc 0, and RecalculatedPeriod equal to the field recalculatedPeriod,
                // regular and irregular alike. This selection differs from the pre-tax deduction
                // used for RTI, which also required regular and IG_senin 0.
                var taxDeductionWT = inputWT.AsParallel().Where(o => o.IG_WT_Group == "2" && o.IG_alasanPajak == 1 && o.IG_taxCalc == 0 && o.RecalculatedPeriod == recalculatedPeriod);
                foreach (PY_Contract.WageType _DeductionItem in taxDeductionWT)
                {
                    sumTotalDeduction = sumTotalDeduction + _DeductionItem.Amount;

                    if (isLog == true)
                    {
                        string logDetail = LogFromWageType(_DeductionItem);
                        log.children.Add(CreateLog("" + logDetail + " ==> Deduction Item", "icon-report_link"));
                    }

                }

                // Other deductions use the same filter with IG_alasanPajak 0. The query is lazy
                // and runs when its foreach starts, after the tax-related sum is complete.
                var otherDeductionWT = inputWT.AsParallel().Where(o => o.IG_WT_Group == "2" && o.IG_alasanPajak == 0 && o.IG_taxCalc == 0 && o.RecalculatedPeriod == recalculatedPeriod);
                decimal sumOtherDeduction = 0;

                foreach (PY_Contract.WageType _DeductionItem in otherDeductionWT)
                {

                    // Each other deduction gets Rate set to NI minus the tax-related deductions
                    // only, because sumOtherDeduction joins the total after the loop. With NI
                    // 9,000,000 and tax-related deductions of 200,000, every such item gets a Rate
                    // of 8,800,000. Setting Rate does not change the Amount summed here.
                    _DeductionItem.Rate = sumNetIncome - sumTotalDeduction;
                    sumOtherDeduction = sumOtherDeduction + _DeductionItem.Amount;

                    if (isLog == true)
                    {
                        string logDetail = LogFromWageType(_DeductionItem);
                        log.children.Add(CreateLog("" + logDetail + " ==> Deduction Item", "icon-report_link"));
                    }

                }
                // TD therefore covers both the tax-related and the other deductions.
                sumTotalDeduction += sumOtherDeduction;


                var wtSumTD = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_Total_Deduction)).Select(o =>
                                new PY_Contract.WageType
                                {
                                    Code = o["wage_type"].ToString(),
                                    Description = o["wage_type_name"].ToString(),
                                    Amount = sumTotalDeduction,
                                    CurrencyCode = "IDR",
                                    SysGroup = o["wt_group"].ToString(),
                                    RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                    Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                    AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                    TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                    Postable = Convert.ToInt32(o["postable"].ToString())
                                }
                         ).FirstOrDefault();

                wtList.Add(wtSumTD);

                if (isLog == true)
                {
                    string logDetail = LogFromWageType(wtSumTD);
                    log.children.Add(CreateLog("" + logDetail + " ==> Total Other Deduction (TD)", "icon-report_link"));
                }

                // THP is NI less TD. It can be negative when the deductions exceed net income.
                decimal sumTHP = sumNetIncome - sumTotalDeduction;

                var wtSumTHP = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(IG_Sum_THP)).Select(o =>
                                new PY_Contract.WageType
                                {
                                    Code = o["wage_type"].ToString(),
                                    Description = o["wage_type_name"].ToString(),
                                    Amount = sumTHP,
                                    CurrencyCode = "IDR",
                                    SysGroup = o["wt_group"].ToString(),
                                    RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                    Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                    AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                    TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                    Postable = Convert.ToInt32(o["postable"].ToString())
                                }
                         ).FirstOrDefault();

                wtList.Add(wtSumTHP);

                if (isLog == true)
                {
                    string logDetail = LogFromWageType(wtSumTHP);
                    log.children.Add(CreateLog("" + logDetail + " ==> THP = NI - TD", "icon-report_link"));
                }

                // Rounding runs only when thpRoundWTCode is set, and that code also needs a
                // wageTypesConf row. Example: THP 1,234,567 with thpRoundAmount 100 gives
                // 12345.67, fraction "67", which Math.Round takes to 12346; times 100 that is
                // 1,234,600. A thpRoundAmount of 0 would make the division throw.
                if (thpRoundWTCode != "")
                {
                    //start THP rounding
                    decimal sumTHPR = 0;
                    // Take-home-pay rounding. The quotient of THP by thpRoundAmount is formatted
                    // with the invariant culture, so the decimal separator is always '.'. Only when
                    // the digits after the point are a half ("5", "50", "50000"...) is the quotient
                    // rounded with direction "U". For example, 1234.5 and 1234.50000 go to that
                    // branch. Any other fraction goes to Math.Round.
                    string[] thpParts = (sumTHP / Convert.ToDecimal(thpRoundAmount)).ToString(CultureInfo.InvariantCulture).Split('.');
                    string thpFraction = thpParts.Length > 1 ? thpParts[1] : "0";

                    if (thpFraction.TrimEnd('0') == "5")
                    {
                        sumTHPR = SolreraRound(sumTHP / Convert.ToDecimal(thpRoundAmount), HR_PY_TAX_ROUNDING_DECIMAL, "U") * Convert.ToDecimal(thpRoundAmount);
                    }
                    else
                    {
                        // Math.Round on a decimal with no MidpointRounding argument uses
                        // round-half-to-even; a half never reaches it.
                        sumTHPR = Math.Round(((sumTHP / Convert.ToDecimal(thpRoundAmount))), 0) * Convert.ToDecimal(thpRoundAmount);
                    }

                    // The rounded THP gets its own wage type under thpRoundWTCode. The unrounded
                    // THP stays in the list as well.
                    var wtSumTHPR = wageTypesConf.AsParallel().Where(o => o["wage_type"].ToString().Equals(thpRoundWTCode)).Select(o =>
                                    new PY_Contract.WageType
                                    {
                                        Code = o["wage_type"].ToString(),
                                        Description = o["wage_type_name"].ToString(),
                                        Amount = sumTHPR,
                                        CurrencyCode = "IDR",
                                        SysGroup = o["wt_group"].ToString(),
                                        RegIrreg = Convert.ToInt32(o["IG_regIrreg"].ToString()),
                                        Senin = Convert.ToInt32(o["IG_senin"].ToString()),
                                        AlasanPajak = Convert.ToInt32(o["IG_alasanPajak"].ToString()),
                                        TaxCalc = Convert.ToInt32(o["IG_taxCalc"].ToString()),
                                        Postable = Convert.ToInt32(o["postable"].ToString())
                                    }
                             ).FirstOrDefault();

                    wtList.Add(wtSumTHPR);

                    if (isLog == true)
                    {
                        string logDetailTHPR = LogFromWageType(wtSumTHPR);
                        log.children.Add(CreateLog("" + logDetailTHPR + " ==> THP = NI - TD", "icon-report_link"));
                    }
                    //end THP rounding
                }

            }
            /** End **/


            var end = DateTime.Now.Subtract(start).TotalSeconds;


            // The returned list holds the input entries with subsidy entries replaced, followed by
            // the summaries in calculation order. FCR and FCI appear only for treatment "0", and
            // the net-income block only when wtUntilMonthTax is false.
            return wtList;

        }
    }
}

/*
 * Supplies the small predicates, key selectors, projections and merge functions for payroll
 * calculation, each shaped to fit a LINQ delegate (Where, Select, Sum, GroupBy, Join). Wage-type
 * filters classify a WageType by its Configuration flags: Type, Regular, WageGroup, Taxable,
 * IsPesangon and PreTax. Definition predicates compare a dictionary row's "WageTypeDefinition"
 * entry with a code held in an instance field. Other selectors read the pay-period month,
 * run-period month or amount string from result, cumulative and header records. Instance members
 * depend on those code fields of the class, while static members read only their arguments.
 */
namespace SoldeVex.PriveBex.Business.PY
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    public partial class PayrollExecution
    {
        /// <summary>
        /// Uses string equality, which is ordinal and case-sensitive. A null Code matches only when
        /// othDeductWTCode is also null.
        /// </summary>
        private bool IsOtherDeductionWageType(PY_Contract.WageType x) => x.Code == othDeductWTCode;
        private bool IsTakeHomePayWageType(PY_Contract.WageType x) => x.Code == thpWTCode;
        /// <summary>
        /// Guards against a null Configuration, so a wage type with no configuration is treated as
        /// having no debit account. A whitespace-only DebitAcc also counts as absent.
        /// </summary>
        private static bool HasDebitAccount(PY_Contract.WageType x) => x.Configuration != null && !String.IsNullOrWhiteSpace(x.Configuration.DebitAcc);
        /// <summary>
        /// Returns Amount unchanged. The debit side gets no sign flip or rounding.
        /// </summary>
        private static decimal GetDebitAmount(PY_Contract.WageType x) => x.Amount;
        /// <summary>
        /// Same null and whitespace rule as HasDebitAccount, applied to CreditAcc.
        /// </summary>
        private static bool HasCreditAccount(PY_Contract.WageType x) => x.Configuration != null && !String.IsNullOrWhiteSpace(x.Configuration.CreditAcc);
        /// <summary>
        /// Returns the same unsigned Amount as GetDebitAmount, so both sides of a posting carry
        /// equal values.
        /// </summary>
        private static decimal GetCreditAmount(PY_Contract.WageType x) => x.Amount;
        /// <summary>
        /// Performs exactly the same test as IsTakeHomePayWageType against thpWTCode.
        /// </summary>
        private bool MatchesTakeHomePayCode(PY_Contract.WageType x) => x.Code == thpWTCode;
        /// <summary>
        /// Matches result rows by their WageType string, not by a WageType object.
        /// </summary>
        private bool IsTakeHomePayResult(PY_Contract.PHRPYTR0301 x) => x.WageType == thpWTCode;
        /// <summary>
        /// Cumulative-row counterpart of IsTakeHomePayResult, using the same thpWTCode.
        /// </summary>
        private bool IsTakeHomePayCumulative(PY_Contract.PHRPYTR0301CUM x) => x.WageType == thpWTCode;
        /// <summary>
        /// Join result selector that keeps both matched rows as a tuple so ToOvertimeEntry can read
        /// from each.
        /// </summary>
        private static (Dictionary<string, object> x, Dictionary<string, object> y) PairOvertimeWithConfiguration(Dictionary<string, object> x, Dictionary<string, object> y) => (x, y);
        
        /// <summary>
        /// x is the overtime setting row and y is the wage-type definition row; the entry's
        /// description and the whole configuration come from y. Every key is read through the
        /// indexer, so a missing key throws KeyNotFoundException, and a null value throws on
        /// ToString. Min, max and interval bounds stay strings and are parsed later. Percentage is
        /// unboxed, so it must be stored as a boxed decimal; a boxed double or int throws
        /// InvalidCastException. MinAmount, MaxAmount and WTGeneratedPercentage turn an empty
        /// string into "0". For example, "" gives 0m and "1500" gives 1500m, parsed in the current
        /// culture.
        /// </summary>
        private static (string workScheduleType, string dayType, string wageType, string description, string min, string max, string intervalLow, string intervalHigh, PY_Contract.PHRPYCU0300 configuration) ToOvertimeEntry((Dictionary<string, object> x, Dictionary<string, object> y) pair) => (
            pair.x["WorkScheduleType"].ToString(), 
            pair.x["DayType"].ToString(),
            pair.x["WageType"].ToString(),
            pair.y["WTDefinitionDesc"].ToString(),
            pair.x["OvertimeMinimum"].ToString(),
            pair.x["OvertimeMaximum"].ToString(),
            pair.x["IntervalLow"].ToString(),
            pair.x["IntervalHigh"].ToString(),
            new PY_Contract.PHRPYCU0300{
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
                MinAmount = System.Convert.ToDecimal(!String.IsNullOrEmpty(pair.y["MinAmount"].ToString()) ? pair.y["MinAmount"].ToString() : "0"),
                MaxAmount = System.Convert.ToDecimal(!String.IsNullOrEmpty(pair.y["MaxAmount"].ToString()) ? pair.y["MaxAmount"].ToString() : "0"),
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
                WTGeneratedPercentage = System.Convert.ToDecimal(!String.IsNullOrEmpty(pair.y["WTGeneratedPercentage"].ToString()) ? pair.y["WTGeneratedPercentage"].ToString() : "0"),
                WageTypeForeign = pair.y["WageTypeForeign"].ToString(),
                WTForeignConvType = pair.y["WTForeignConvType"].ToString(),
                Notes = pair.y["Notes"].ToString(),
                CreateBy = pair.y["CreateBy"].ToString(),
                CreateDate = pair.y["CreateDate"].ToString(),
                ChangeBy = pair.y["ChangeBy"].ToString(),
                ChangeDate = pair.y["ChangeDate"].ToString()
            }
        );
                        
        /// <summary>
        /// Parses with a fixed en-US culture, so "1.5" reads as 1.5 whatever the server culture is.
        /// An empty or non-numeric min throws FormatException, unlike the empty-to-zero handling in
        /// ToOvertimeEntry.
        /// </summary>
        private static decimal GetOvertimeMinimum((string workScheduleType, string dayType, string wageType, string description, string min, string max, string intervalLow, string intervalHigh, PY_Contract.PHRPYCU0300 configuration) x) => decimal.Parse(x.min, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));


        /// <summary>
        /// Collapses the entries that share a code into one. Number and Amount are summed; dates,
        /// description, configuration and Rate come from the first element in group order. First()
        /// cannot fail, because a group is never empty. For example, entries with Number 1 and 2
        /// and Amount 100 and 50 give Number 3 and Amount 150, and only the first entry's Rate is
        /// kept.
        /// </summary>
        private static PY_Contract.WageType MergeWageTypeGroup(IGrouping<string, PY_Contract.WageType> g) => new PY_Contract.WageType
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
        /// <summary>
        /// Dereferences Configuration without a null check, so every wage type passed in must have
        /// one. All four flags must match exactly: Type "G", Regular "Y", WageGroup "I" and Taxable
        /// "Y".
        /// </summary>
        private static bool IsRegularGrossTaxableIncome(PY_Contract.WageType x) => x.Configuration.Type == "G" && x.Configuration.Regular == "Y" && x.Configuration.WageGroup == "I" && x.Configuration.Taxable == "Y";
        private static decimal GetRegularGrossAmount(PY_Contract.WageType x) => x.Amount;
        /// <summary>
        /// Instance fields hold the definition codes; this compares against regGrossWTCode.
        /// </summary>
        private bool IsRegularGrossDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == regGrossWTCode;
        /// <summary>
        /// Join selector pairing two wage-type lists before IsMatchingRegularNetIncome filters the
        /// pairs.
        /// </summary>
        private static (PY_Contract.WageType x, PY_Contract.WageType y) PairRegularNetWageTypes(PY_Contract.WageType x, PY_Contract.WageType y) => (x, y);
        /// <summary>
        /// Requires equal codes, and checks Type "N", Regular "Y" and WageGroup "I" on x only.
        /// Taxable is not tested here, unlike IsRegularNetTaxableIncome.
        /// </summary>
        private static bool IsMatchingRegularNetIncome((PY_Contract.WageType x, PY_Contract.WageType y) pair) => pair.x.Code == pair.y.Code && pair.x.Configuration.Type == "N" && pair.x.Configuration.Regular == "Y" && pair.x.Configuration.WageGroup == "I";
        /// <summary>
        /// Takes code and description from x, but number, rate, amount and configuration from y.
        /// The output therefore carries y's values under x's identity.
        /// </summary>
        private static PY_Contract.WageType ToRegularNetWageType((PY_Contract.WageType x, PY_Contract.WageType y) pair) => new PY_Contract.WageType
        {
            Code = pair.x.Code,
            Description = pair.x.Description,
            Number = pair.y.Number,
            Rate = pair.y.Rate,
            Amount = pair.y.Amount,
            Configuration = pair.y.Configuration
        };

        /// <summary>
        /// Sums the amounts of pairs built by ToRegularNetWageType, so this is y's Amount.
        /// </summary>
        private static decimal GetRegularNetPairAmount(PY_Contract.WageType x) => x.Amount;
        /// <summary>
        /// Net counterpart of IsRegularGrossTaxableIncome, differing only in Type "N".
        /// </summary>
        private static bool IsRegularNetTaxableIncome(PY_Contract.WageType x) => x.Configuration.Type == "N" && x.Configuration.Regular == "Y" && x.Configuration.WageGroup == "I" && x.Configuration.Taxable == "Y";
        private static decimal GetRegularNetAmount(PY_Contract.WageType x) => x.Amount;
        /// <summary>
        /// Matches the row whose definition equals regNetWTCode.
        /// </summary>
        private bool IsRegularNetDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == regNetWTCode;
        /// <summary>
        /// Excludes severance by testing IsPesangon != "Y", so null, empty and "N" all pass as
        /// non-severance.
        /// </summary>
        private static bool IsIrregularGrossTaxableIncome(PY_Contract.WageType x) => x.Configuration.Type == "G" && x.Configuration.Regular == "N" && x.Configuration.WageGroup == "I" && x.Configuration.Taxable == "Y" && x.Configuration.IsPesangon != "Y";
        private static decimal GetIrregularGrossAmount(PY_Contract.WageType x) => x.Amount;
        private bool IsIrregularGrossDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == irregGrossWTCode;
        /// <summary>
        /// Join selector for the irregular net match, mirroring PairRegularNetWageTypes.
        /// </summary>
        private static (PY_Contract.WageType x, PY_Contract.WageType y) PairIrregularNetWageTypes(PY_Contract.WageType x, PY_Contract.WageType y) => (x, y);
        /// <summary>
        /// Same as IsMatchingRegularNetIncome but requires Regular "N"; it has no IsPesangon
        /// filter.
        /// </summary>
        private static bool IsMatchingIrregularNetIncome((PY_Contract.WageType x, PY_Contract.WageType y) pair) => pair.x.Code == pair.y.Code && pair.x.Configuration.Type == "N" && pair.x.Configuration.Regular == "N" && pair.x.Configuration.WageGroup == "I";
        /// <summary>
        /// Mirrors ToRegularNetWageType: identity from x, values and configuration from y.
        /// </summary>
        private static PY_Contract.WageType ToIrregularNetWageType((PY_Contract.WageType x, PY_Contract.WageType y) pair) => new PY_Contract.WageType
        {
            Code = pair.x.Code,
            Description = pair.x.Description,
            Number = pair.y.Number,
            Rate = pair.y.Rate,
            Amount = pair.y.Amount,
            Configuration = pair.y.Configuration
        };

        private static decimal GetIrregularNetPairAmount(PY_Contract.WageType x) => x.Amount;
        /// <summary>
        /// Irregular net taxable income, excluding severance in the same way as the gross test.
        /// </summary>
        private static bool IsIrregularNetTaxableIncome(PY_Contract.WageType x) => x.Configuration.Type == "N" && x.Configuration.Regular == "N" && x.Configuration.WageGroup == "I" && x.Configuration.Taxable == "Y" && x.Configuration.IsPesangon != "Y";
        private static decimal GetIrregularNetAmount(PY_Contract.WageType x) => x.Amount;
        private bool IsIrregularNetDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == irregNetWTCode;
        /// <summary>
        /// Selects severance income by WageGroup and IsPesangon alone, whatever its Regular,
        /// Taxable or Type.
        /// </summary>
        private static bool IsSeveranceIncome(PY_Contract.WageType x) => x.Configuration.WageGroup == "I" && x.Configuration.IsPesangon == "Y";
        /// <summary>
        /// Recomputes the value as Number * Rate instead of reading Amount, then rounds it with the
        /// tax rounding setting and mode "D". For example, Number 2 and Rate 1000.5 give 2001.0
        /// before rounding.
        /// </summary>
        private decimal GetRoundedSeveranceAmount(PY_Contract.WageType x) => SolreraRound(x.Number * x.Rate, HR_PY_TAX_ROUNDING_DECIMAL, "D");
        /// <summary>
        /// A deduction (WageGroup "D") counts only if it is taxable, not severance, and PreTax is
        /// exactly "N"; a null or blank PreTax is excluded.
        /// </summary>
        private static bool IsTaxableDeduction(PY_Contract.WageType x) => x.Configuration.WageGroup == "D" && x.Configuration.Taxable == "Y" && x.Configuration.IsPesangon != "Y" && x.Configuration.PreTax == "N";
        private decimal GetRoundedDeductionAmount(PY_Contract.WageType x) => SolreraRound(x.Number * x.Rate, HR_PY_TAX_ROUNDING_DECIMAL, "D");
        /// <summary>
        /// Requires Taxable to be exactly "N". IsRegularNonTaxableIncome and
        /// IsIrregularNonTaxableIncome use != "Y", so a blank Taxable is counted there but not
        /// here.
        /// </summary>
        private static bool IsNonTaxableIncome(PY_Contract.WageType x) => x.Configuration.Taxable == "N" && x.Configuration.WageGroup == "I" && x.Configuration.IsPesangon != "Y";
        /// <summary>
        /// Rounds the stored Amount, unlike the severance and deduction selectors, which round
        /// Number * Rate.
        /// </summary>
        private decimal GetRoundedNonTaxableAmount(PY_Contract.WageType x) => SolreraRound(x.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
        private bool IsNonTaxableIncomeDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == nonTaxableIncomeWTCode;
        private bool IsTotalIncomeDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == totInWTCode;
        /// <summary>
        /// Treats any Taxable value other than "Y", including null or blank, as non-taxable. It
        /// applies no severance filter.
        /// </summary>
        private static bool IsRegularNonTaxableIncome(PY_Contract.WageType x) => x.Configuration.Taxable != "Y" && x.Configuration.Regular == "Y" && x.Configuration.WageGroup == "I";
        /// <summary>
        /// Returns Number * Rate without rounding.
        /// </summary>
        private static decimal GetRegularNonTaxableAmount(PY_Contract.WageType x) => x.Number * x.Rate;
        private bool IsRegularGrossIncomeDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == regGrossInWTCode;
        /// <summary>
        /// Irregular version of the non-taxable test, which also drops severance.
        /// </summary>
        private static bool IsIrregularNonTaxableIncome(PY_Contract.WageType x) => x.Configuration.Taxable != "Y" && x.Configuration.Regular == "N" && x.Configuration.WageGroup == "I" && x.Configuration.IsPesangon != "Y";
        /// <summary>
        /// Unrounded Number * Rate, matching GetRegularNonTaxableAmount.
        /// </summary>
        private static decimal GetIrregularNonTaxableAmount(PY_Contract.WageType x) => x.Number * x.Rate;
        private bool IsIrregularGrossIncomeDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == irregGrossInWTCode;
        private bool IsTotalGrossIncomeDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == totGrossInWTCode;
        /// <summary>
        /// Amounts and months in cumulative records are strings, so any arithmetic on them needs a
        /// parse step.
        /// </summary>
        private static string GetPrevStartRegInPayPeriod(PY_Contract.PHRPYTR0301CUM x) => x.PayPeriodMonth;

        private static string GetPrevStartRegInRunPeriod(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetPrevStartRegInAmount(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        /// <summary>
        /// Identifies the previous start-of-year regular income row by prevAwalTahunRegInWTCode.
        /// </summary>
        private bool IsPrevStartRegInDefinition(Dictionary<string, object> x) =>    
            x["WageTypeDefinition"].ToString() == prevAwalTahunRegInWTCode;

        /// <summary>
        /// Irregular counterpart of the start-of-year selectors above, reading the same three
        /// fields.
        /// </summary>
        private static string GetPrevStartIrregInPayPeriod(PY_Contract.PHRPYTR0301CUM x) => x.PayPeriodMonth;

        private static string GetPrevStartIrregInRunPeriod(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetPrevStartIrregInAmount(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        /// <summary>
        /// Compares against prevAwalTahunIrregInWTCode.
        /// </summary>
        private bool IsPrevStartIrregInDefinition(Dictionary<string, object> x) =>    
            x["WageTypeDefinition"].ToString() == prevAwalTahunIrregInWTCode;

        /// <summary>
        /// Previous regular income selectors read the same fields as the start-of-year ones; only
        /// the definition code differs.
        /// </summary>
        private static string GetPrevRegInPayPeriod(PY_Contract.PHRPYTR0301CUM x) => x.PayPeriodMonth;

        private static string GetPrevRegInRunPeriod(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetPrevRegInAmount(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        /// <summary>
        /// Compares against prevRegInWTCode.
        /// </summary>
        private bool IsPrevRegInDefinition(Dictionary<string, object> x) => 
            x["WageTypeDefinition"].ToString() == prevRegInWTCode;

        /// <summary>
        /// Previous irregular income selectors, structured like the regular ones.
        /// </summary>
        private static string GetPrevIrregInPayPeriod(PY_Contract.PHRPYTR0301CUM x) => x.PayPeriodMonth;

        private static string GetPrevIrregInRunPeriod(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetPrevIrregInAmount(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        /// <summary>
        /// Compares against prevIrregInWTCode.
        /// </summary>
        private bool IsPrevIrregInDefinition(Dictionary<string, object> x) => 
            x["WageTypeDefinition"].ToString() == prevIrregInWTCode;
        /// <summary>
        /// Numbered cumulative selectors 1 to 10 each return RunPeriodMonth or Amount unchanged;
        /// the bodies are identical and differ only in name.
        /// </summary>
        private static string GetCumulativeRunPeriod1(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetCumulativeAmount1(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        private static
        string GetCumulativeRunPeriod2(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetCumulativeAmount2(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        private static
        string GetCumulativeRunPeriod3(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetCumulativeAmount3(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        private static
        string GetCumulativeRunPeriod4(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetCumulativeAmount4(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        private static
        string GetCumulativeRunPeriod5(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetCumulativeAmount5(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        private static
        string GetCumulativeRunPeriod6(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetCumulativeAmount6(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        private static
        string GetCumulativeRunPeriod7(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetCumulativeAmount7(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        private static
        string GetCumulativeRunPeriod8(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetCumulativeAmount8(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        private static
        string GetCumulativeRunPeriod9(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetCumulativeAmount9(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        private static
        string GetCumulativeRunPeriod10(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetCumulativeAmount10(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        
        /// <summary>
        /// Compares against biayaJabRegWTCode.
        /// </summary>
        private bool IsRegularOccupationalCostDefinition(Dictionary<string, object> x) =>
            x["WageTypeDefinition"].ToString() == biayaJabRegWTCode;

        /// <summary>
        /// Compares against biayaJabIrregWTCode.
        /// </summary>
        private bool IsIrregularOccupationalCostDefinition(Dictionary<string, object> x) =>
            x["WageTypeDefinition"].ToString() == biayaJabIrregWTCode;
                                
        /// <summary>
        /// Same Number * Rate rounding as GetRoundedDeductionAmount, under the same tax rounding
        /// setting and mode "D".
        /// </summary>
        private decimal GetRoundedPreTaxDeductionAmount(PY_Contract.WageType x) => SolreraRound(x.Number * x.Rate, HR_PY_TAX_ROUNDING_DECIMAL, "D");
        private bool IsRegularTaxableIncomeDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == regTaxInWTCode;
        private bool IsIrregularTaxableIncomeDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == irregTaxInWTCode;
        private bool IsAnnualRegularIncomeDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == annualRegInWTCode;
        private bool IsAnnualGrossIncomeDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == annualGrossInWTCode;
        /// <summary>
        /// Unboxes "PTKP", so the row must store a boxed decimal; any other numeric box throws
        /// InvalidCastException.
        /// </summary>
        private static decimal GetPtkp(Dictionary<string, object> x) => (decimal)x["PTKP"];
        private bool IsPtkpDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == ptkpWTCode;
        /// <summary>
        /// Annual total and regular taxable income, and annual total and regular tax, each match
        /// their own code field.
        /// </summary>
        private bool IsAnnualTaxableTotalIncomeDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == annualTaxInTotWTCode;
        private bool IsAnnualTaxableRegularIncomeDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == annualTaxInRegWTCode;
        private bool IsAnnualTotalTaxDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == annualTotTaxWTCode;
        private bool IsAnnualRegularTaxDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == annualRegTaxWTCode;
        /// <summary>
        /// Start-of-year previous regular tax selectors, which return the raw strings.
        /// </summary>
        private static string GetPrevStartRegTaxPayPeriod(PY_Contract.PHRPYTR0301CUM x) => x.PayPeriodMonth;

        private static string GetPrevStartRegTaxRunPeriod(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetPrevStartRegTaxAmount(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        /// <summary>
        /// Compares against prevAwalTahunRegTaxWTCode.
        /// </summary>
        private bool IsPrevStartRegTaxDefinition(Dictionary<string, object> x) =>    
            x["WageTypeDefinition"].ToString() == prevAwalTahunRegTaxWTCode;

        /// <summary>
        /// Irregular tax version of the start-of-year selectors.
        /// </summary>
        private static string GetPrevStartIrregTaxPayPeriod(PY_Contract.PHRPYTR0301CUM x) => x.PayPeriodMonth;

        private static string GetPrevStartIrregTaxRunPeriod(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetPrevStartIrregTaxAmount(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        /// <summary>
        /// Compares against prevAwalTahunIrregTaxWTCode.
        /// </summary>
        private bool IsPrevStartIrregTaxDefinition(Dictionary<string, object> x) =>    
            x["WageTypeDefinition"].ToString() == prevAwalTahunIrregTaxWTCode;

        /// <summary>
        /// Previous regular tax selectors, the same shape as the income ones.
        /// </summary>
        private static string GetPrevRegTaxPayPeriod(PY_Contract.PHRPYTR0301CUM x) => x.PayPeriodMonth;

        private static string GetPrevRegTaxRunPeriod(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetPrevRegTaxAmount(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        /// <summary>
        /// Compares against prevRegTaxWTCode.
        /// </summary>
        private bool IsPrevRegTaxDefinition(Dictionary<string, object> x) => 
            x["WageTypeDefinition"].ToString() == prevRegTaxWTCode;

        /// <summary>
        /// Previous irregular tax selectors.
        /// </summary>
        private static string GetPrevIrregTaxPayPeriod(PY_Contract.PHRPYTR0301CUM x) => x.PayPeriodMonth;

        private static string GetPrevIrregTaxRunPeriod(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        private static string GetPrevIrregTaxAmount(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        /// <summary>
        /// Compares against prevIrregTaxWTCode.
        /// </summary>
        private bool IsPrevIrregTaxDefinition(Dictionary<string, object> x) => 
            x["WageTypeDefinition"].ToString() == prevIrregTaxWTCode;
        /// <summary>
        /// Compares against monthIrregTaxCode.
        /// </summary>
        private bool IsMonthIrregularTaxDefinition(Dictionary<string, object> x) => 
            x["WageTypeDefinition"].ToString() == monthIrregTaxCode;
        /// <summary>
        /// Result-row selectors read PHRPYTR0301, not the cumulative type, but return the same
        /// three string fields.
        /// </summary>
        private static string GetResultPayPeriod(PY_Contract.PHRPYTR0301 x) => x.PayPeriodMonth;
        private static string GetResultRunPeriod(PY_Contract.PHRPYTR0301 x) => x.RunPeriodMonth;
        private static string GetResultAmount(PY_Contract.PHRPYTR0301 x) => x.Amount;
        /// <summary>
        /// Cumulative selectors 11 and 12 add a PayPeriodMonth reader to the run-period and amount
        /// pair.
        /// </summary>
        private static string GetCumulativePayPeriod11(PY_Contract.PHRPYTR0301CUM x) => x.PayPeriodMonth;
        private static string GetCumulativeRunPeriod11(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;
        private static string GetCumulativeAmount11(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        /// <summary>
        /// Header selectors return the period months and employee ID of a PHRPYTR0300 header row.
        /// </summary>
        private static string GetHeaderPayPeriod(PY_Contract.PHRPYTR0300 x) => x.PayPeriodMonth;
        private static string GetHeaderRunPeriod(PY_Contract.PHRPYTR0300 x) => x.RunPeriodMonth;
        private static string GetHeaderEmployeeID(PY_Contract.PHRPYTR0300 x) => x.EmployeeID;
        private static string GetCumulativePayPeriod12(PY_Contract.PHRPYTR0301CUM x) => x.PayPeriodMonth;
        private static string GetCumulativeRunPeriod12(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;
        private static string GetCumulativeAmount12(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        /// <summary>
        /// Compares with literal codes "IN", "RN", "IG" and "RG" rather than instance fields, so
        /// these match fixed codes however the code fields are set.
        /// </summary>
        private static bool IsIrregularNetCode(PY_Contract.WageType x) => x.Code == "IN";
        private static decimal GetIrregularNetCodeAmount(PY_Contract.WageType x) => x.Amount;
        private static bool IsRegularNetCode(PY_Contract.WageType x) => x.Code == "RN";
        private static decimal GetRegularNetCodeAmount(PY_Contract.WageType x) => x.Amount;
        private static bool IsIrregularGrossCode(PY_Contract.WageType x) => x.Code == "IG";
        private static decimal GetIrregularGrossCodeAmount(PY_Contract.WageType x) => x.Amount;
        private static bool IsRegularGrossCode(PY_Contract.WageType x) => x.Code == "RG";
        private static decimal GetRegularGrossCodeAmount(PY_Contract.WageType x) => x.Amount;
        /// <summary>
        /// Returns the raw ToString text, not a parsed DateTime; a missing key throws and a null
        /// value throws on ToString.
        /// </summary>
        private static string GetRowStartDate(Dictionary<string, Object> x) => x["StartDate"].ToString();

        private static string GetRowEndDate(Dictionary<string, Object> x) => x["EndDate"].ToString();

        /// <summary>
        /// Reads the same keys as GetRowStartDate and GetRowEndDate, applied to a settings row.
        /// </summary>
        private static string GetSettingStartDate(Dictionary<string, Object> x) => x["StartDate"].ToString();

        private static string GetSettingEndDate(Dictionary<string, Object> x) => x["EndDate"].ToString();
        /// <summary>
        /// Compares against monthRegTaxCode.
        /// </summary>
        private bool IsMonthRegularTaxDefinition(Dictionary<string, object> x) => x["WageTypeDefinition"].ToString() == monthRegTaxCode;

        /// <summary>
        /// Compares against monthTaxCode.
        /// </summary>
        private bool IsMonthTaxDefinition(Dictionary<string, object> x) => 
            x["WageTypeDefinition"].ToString() == monthTaxCode;
    }
}

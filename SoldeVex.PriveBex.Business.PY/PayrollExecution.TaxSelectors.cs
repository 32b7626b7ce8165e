/*
 * Small functions that map configuration rows to payroll objects and classify wage types for the
 * tax steps. Each configuration row is a dictionary keyed by column name. The mappers copy it into
 * a PHRPYCU0300 configuration, or into a WageType that carries one. The predicates test a wage
 * type's Configuration flags, or compare a code with an instance field, and the getters return one
 * member of a wage type or a transaction record. The static methods depend only on their
 * arguments; the instance methods also read fields of this PayrollExecution, such as wageTypesConf
 * and the tax code fields, at the moment they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SoldeVex.PriveBex.Business.PY {
    public partial class PayrollExecution {
        /// <summary>
        /// Copies every column of a configuration row into a new PHRPYCU0300, keeping all values as
        /// text except Percentage, MinAmount, MaxAmount and WTGeneratedPercentage, which go through
        /// Convert.ToDecimal with the current culture; DeductionPercentage stays a string. A
        /// missing column throws KeyNotFoundException, and a null value throws
        /// NullReferenceException at ToString. A DBNull value becomes an empty string, which is
        /// accepted for text columns but makes Convert.ToDecimal throw FormatException in the four
        /// numeric ones. For example, "12.5" parses to 12.5 only where the culture uses '.' as its
        /// decimal separator.
        /// </summary>
        private static PY_Contract.PHRPYCU0300 ToConfiguration(Dictionary<string,object> x) { return new PY_Contract.PHRPYCU0300() { StartDate = x["StartDate"].ToString(), EndDate = x["EndDate"].ToString(), WageTypeDefinition = x["WageTypeDefinition"].ToString(), WTDefinitionDesc = x["WTDefinitionDesc"].ToString(), CalculationDescription = x["CalculationDescription"].ToString(), Sequence = x["Sequence"].ToString(), GrossupSequence = x["GrossupSequence"].ToString(), WageGroup = x["WageGroup"].ToString(), Type = x["Type"].ToString(), Regular = x["Regular"].ToString(), Taxable = x["Taxable"].ToString(), PreTax = x["PreTax"].ToString(), Valuation = x["Valuation"].ToString(), Overwrite = x["Overwrite"].ToString(), IsPesangon = x["IsPesangon"].ToString(), Base = x["Base"].ToString(), Percentage = Convert.ToDecimal(x["Percentage"].ToString()), MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()), MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()), AmountRangeMsgType = x["AmountRangeMsgType"].ToString(), TaxSubsidy = x["TaxSubsidy"].ToString(), Prorate1 = x["Prorate1"].ToString(), Prorate2 = x["Prorate2"].ToString(), Prorate3 = x["Prorate3"].ToString(), ProrateType = x["ProrateType"].ToString(), ProrateMethod = x["ProrateMethod"].ToString(), DebitAcc = x["DebitAcc"].ToString(), CreditAcc = x["CreditAcc"].ToString(), BudgetAcc = x["BudgetAcc"].ToString(), IncludeToBudget = x["IncludeToBudget"].ToString(), IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(), SPTNo = x["SPTNo"].ToString(), RecapNo = x["RecapNo"].ToString(), IsActive = x["IsActive"].ToString(), Deduction = x["Deduction"].ToString(), DeductionPercentage = x["DeductionPercentage"].ToString(), WageTypeGenerated = x["WageTypeGenerated"].ToString(), WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()), WageTypeForeign = x["WageTypeForeign"].ToString(), WTForeignConvType = x["WTForeignConvType"].ToString(), Notes = x["Notes"].ToString(), CreateBy = x["CreateBy"].ToString(), CreateDate = x["CreateDate"].ToString(), ChangeBy = x["ChangeBy"].ToString(), ChangeDate = x["ChangeDate"].ToString() }; }
        /// <summary>
        /// Same column mapping and failure cases as ToConfiguration. The mappers are separate
        /// methods, so a new or renamed column has to be changed in each of them, including the
        /// nested ones in ToSeveranceTaxWageType and ToSeveranceTaxAllowanceWageType.
        /// </summary>
        private static PY_Contract.PHRPYCU0300 ToConfigurationSecond(Dictionary<string,object> x) { return new PY_Contract.PHRPYCU0300() { StartDate = x["StartDate"].ToString(), EndDate = x["EndDate"].ToString(), WageTypeDefinition = x["WageTypeDefinition"].ToString(), WTDefinitionDesc = x["WTDefinitionDesc"].ToString(), CalculationDescription = x["CalculationDescription"].ToString(), Sequence = x["Sequence"].ToString(), GrossupSequence = x["GrossupSequence"].ToString(), WageGroup = x["WageGroup"].ToString(), Type = x["Type"].ToString(), Regular = x["Regular"].ToString(), Taxable = x["Taxable"].ToString(), PreTax = x["PreTax"].ToString(), Valuation = x["Valuation"].ToString(), Overwrite = x["Overwrite"].ToString(), IsPesangon = x["IsPesangon"].ToString(), Base = x["Base"].ToString(), Percentage = Convert.ToDecimal(x["Percentage"].ToString()), MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()), MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()), AmountRangeMsgType = x["AmountRangeMsgType"].ToString(), TaxSubsidy = x["TaxSubsidy"].ToString(), Prorate1 = x["Prorate1"].ToString(), Prorate2 = x["Prorate2"].ToString(), Prorate3 = x["Prorate3"].ToString(), ProrateType = x["ProrateType"].ToString(), ProrateMethod = x["ProrateMethod"].ToString(), DebitAcc = x["DebitAcc"].ToString(), CreditAcc = x["CreditAcc"].ToString(), BudgetAcc = x["BudgetAcc"].ToString(), IncludeToBudget = x["IncludeToBudget"].ToString(), IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(), SPTNo = x["SPTNo"].ToString(), RecapNo = x["RecapNo"].ToString(), IsActive = x["IsActive"].ToString(), Deduction = x["Deduction"].ToString(), DeductionPercentage = x["DeductionPercentage"].ToString(), WageTypeGenerated = x["WageTypeGenerated"].ToString(), WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()), WageTypeForeign = x["WageTypeForeign"].ToString(), WTForeignConvType = x["WTForeignConvType"].ToString(), Notes = x["Notes"].ToString(), CreateBy = x["CreateBy"].ToString(), CreateDate = x["CreateDate"].ToString(), ChangeBy = x["ChangeBy"].ToString(), ChangeDate = x["ChangeDate"].ToString() }; }
        /// <summary>
        /// True when the row's WageTypeGenerated column holds visible text; empty, whitespace-only
        /// or DBNull values (which give an empty string) return false. The column must exist and
        /// must not hold null, or the lookup or ToString throws first.
        /// </summary>
        private static bool HasGeneratedWageType(Dictionary<string,object> x) { return !string.IsNullOrWhiteSpace(x["WageTypeGenerated"].ToString()); }
        /// <summary>
        /// Uses the same column mapping as ToConfiguration, so WageTypeGenerated and
        /// WTGeneratedPercentage carry over unchanged. Any row passed here goes through the same
        /// decimal parsing and can fail in the same way, even when HasGeneratedWageType was checked
        /// first.
        /// </summary>
        private static PY_Contract.PHRPYCU0300 ToGeneratedConfiguration(Dictionary<string,object> x) { return new PY_Contract.PHRPYCU0300() { StartDate = x["StartDate"].ToString(), EndDate = x["EndDate"].ToString(), WageTypeDefinition = x["WageTypeDefinition"].ToString(), WTDefinitionDesc = x["WTDefinitionDesc"].ToString(), CalculationDescription = x["CalculationDescription"].ToString(), Sequence = x["Sequence"].ToString(), GrossupSequence = x["GrossupSequence"].ToString(), WageGroup = x["WageGroup"].ToString(), Type = x["Type"].ToString(), Regular = x["Regular"].ToString(), Taxable = x["Taxable"].ToString(), PreTax = x["PreTax"].ToString(), Valuation = x["Valuation"].ToString(), Overwrite = x["Overwrite"].ToString(), IsPesangon = x["IsPesangon"].ToString(), Base = x["Base"].ToString(), Percentage = Convert.ToDecimal(x["Percentage"].ToString()), MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()), MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()), AmountRangeMsgType = x["AmountRangeMsgType"].ToString(), TaxSubsidy = x["TaxSubsidy"].ToString(), Prorate1 = x["Prorate1"].ToString(), Prorate2 = x["Prorate2"].ToString(), Prorate3 = x["Prorate3"].ToString(), ProrateType = x["ProrateType"].ToString(), ProrateMethod = x["ProrateMethod"].ToString(), DebitAcc = x["DebitAcc"].ToString(), CreditAcc = x["CreditAcc"].ToString(), BudgetAcc = x["BudgetAcc"].ToString(), IncludeToBudget = x["IncludeToBudget"].ToString(), IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(), SPTNo = x["SPTNo"].ToString(), RecapNo = x["RecapNo"].ToString(), IsActive = x["IsActive"].ToString(), Deduction = x["Deduction"].ToString(), DeductionPercentage = x["DeductionPercentage"].ToString(), WageTypeGenerated = x["WageTypeGenerated"].ToString(), WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()), WageTypeForeign = x["WageTypeForeign"].ToString(), WTForeignConvType = x["WTForeignConvType"].ToString(), Notes = x["Notes"].ToString(), CreateBy = x["CreateBy"].ToString(), CreateDate = x["CreateDate"].ToString(), ChangeBy = x["ChangeBy"].ToString(), ChangeDate = x["ChangeDate"].ToString() }; }
        /// <summary>
        /// Uses the same mapping and failure cases as ToConfiguration.
        /// </summary>
        private static PY_Contract.PHRPYCU0300 ToConfigurationThird(Dictionary<string,object> x) { return new PY_Contract.PHRPYCU0300() { StartDate = x["StartDate"].ToString(), EndDate = x["EndDate"].ToString(), WageTypeDefinition = x["WageTypeDefinition"].ToString(), WTDefinitionDesc = x["WTDefinitionDesc"].ToString(), CalculationDescription = x["CalculationDescription"].ToString(), Sequence = x["Sequence"].ToString(), GrossupSequence = x["GrossupSequence"].ToString(), WageGroup = x["WageGroup"].ToString(), Type = x["Type"].ToString(), Regular = x["Regular"].ToString(), Taxable = x["Taxable"].ToString(), PreTax = x["PreTax"].ToString(), Valuation = x["Valuation"].ToString(), Overwrite = x["Overwrite"].ToString(), IsPesangon = x["IsPesangon"].ToString(), Base = x["Base"].ToString(), Percentage = Convert.ToDecimal(x["Percentage"].ToString()), MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()), MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()), AmountRangeMsgType = x["AmountRangeMsgType"].ToString(), TaxSubsidy = x["TaxSubsidy"].ToString(), Prorate1 = x["Prorate1"].ToString(), Prorate2 = x["Prorate2"].ToString(), Prorate3 = x["Prorate3"].ToString(), ProrateType = x["ProrateType"].ToString(), ProrateMethod = x["ProrateMethod"].ToString(), DebitAcc = x["DebitAcc"].ToString(), CreditAcc = x["CreditAcc"].ToString(), BudgetAcc = x["BudgetAcc"].ToString(), IncludeToBudget = x["IncludeToBudget"].ToString(), IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(), SPTNo = x["SPTNo"].ToString(), RecapNo = x["RecapNo"].ToString(), IsActive = x["IsActive"].ToString(), Deduction = x["Deduction"].ToString(), DeductionPercentage = x["DeductionPercentage"].ToString(), WageTypeGenerated = x["WageTypeGenerated"].ToString(), WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()), WageTypeForeign = x["WageTypeForeign"].ToString(), WTForeignConvType = x["WTForeignConvType"].ToString(), Notes = x["Notes"].ToString(), CreateBy = x["CreateBy"].ToString(), CreateDate = x["CreateDate"].ToString(), ChangeBy = x["ChangeBy"].ToString(), ChangeDate = x["ChangeDate"].ToString() }; }

        /// <summary>
        /// Uses the same mapping and failure cases as ToConfiguration.
        /// </summary>
        private static PY_Contract.PHRPYCU0300 ToConfigurationFourth(Dictionary<string,object> x) { return new PY_Contract.PHRPYCU0300() { StartDate = x["StartDate"].ToString(), EndDate = x["EndDate"].ToString(), WageTypeDefinition = x["WageTypeDefinition"].ToString(), WTDefinitionDesc = x["WTDefinitionDesc"].ToString(), CalculationDescription = x["CalculationDescription"].ToString(), Sequence = x["Sequence"].ToString(), GrossupSequence = x["GrossupSequence"].ToString(), WageGroup = x["WageGroup"].ToString(), Type = x["Type"].ToString(), Regular = x["Regular"].ToString(), Taxable = x["Taxable"].ToString(), PreTax = x["PreTax"].ToString(), Valuation = x["Valuation"].ToString(), Overwrite = x["Overwrite"].ToString(), IsPesangon = x["IsPesangon"].ToString(), Base = x["Base"].ToString(), Percentage = Convert.ToDecimal(x["Percentage"].ToString()), MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()), MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()), AmountRangeMsgType = x["AmountRangeMsgType"].ToString(), TaxSubsidy = x["TaxSubsidy"].ToString(), Prorate1 = x["Prorate1"].ToString(), Prorate2 = x["Prorate2"].ToString(), Prorate3 = x["Prorate3"].ToString(), ProrateType = x["ProrateType"].ToString(), ProrateMethod = x["ProrateMethod"].ToString(), DebitAcc = x["DebitAcc"].ToString(), CreditAcc = x["CreditAcc"].ToString(), BudgetAcc = x["BudgetAcc"].ToString(), IncludeToBudget = x["IncludeToBudget"].ToString(), IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(), SPTNo = x["SPTNo"].ToString(), RecapNo = x["RecapNo"].ToString(), IsActive = x["IsActive"].ToString(), Deduction = x["Deduction"].ToString(), DeductionPercentage = x["DeductionPercentage"].ToString(), WageTypeGenerated = x["WageTypeGenerated"].ToString(), WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()), WageTypeForeign = x["WageTypeForeign"].ToString(), WTForeignConvType = x["WTForeignConvType"].ToString(), Notes = x["Notes"].ToString(), CreateBy = x["CreateBy"].ToString(), CreateDate = x["CreateDate"].ToString(), ChangeBy = x["ChangeBy"].ToString(), ChangeDate = x["ChangeDate"].ToString() }; }
        /// <summary>
        /// All three tests are exact, case-sensitive string comparisons, so "d" or "y" do not
        /// match. A deduction with PreTax "Y" fails this test but passes IsPreTaxDeduction. A
        /// deduction with PreTax empty or "N" and Taxable not "Y" passes neither. A null
        /// Configuration throws NullReferenceException.
        /// </summary>
        private static bool IsTaxableNonPreTaxDeduction(PY_Contract.WageType x) { return x.Configuration.WageGroup=="D" && x.Configuration.Taxable=="Y" && x.Configuration.PreTax=="N"; }
        /// <summary>
        /// Returns a parallel query over wageTypesConf whatever wage type is passed, so each wage
        /// type gets the same set of rows. PLINQ does not keep source order unless AsOrdered is
        /// added, so any step that relies on row order must sort afterwards.
        /// </summary>
        private IEnumerable<Dictionary<string,object>> GetWageTypesConfParallel(PY_Contract.WageType x) { return wageTypesConf.AsParallel(); }
        /// <summary>
        /// Wraps the two arguments in a Pair in the order given. IsTaxSubsidyMatch and
        /// GetGrossupSequence read them back through a.x and a.y.
        /// </summary>
        private static Pair<PY_Contract.WageType, Dictionary<string,object>> PairWithConfiguration(PY_Contract.WageType x, Dictionary<string,object> y) { return new Pair<PY_Contract.WageType, Dictionary<string,object>>(x, y); }
        /// <summary>
        /// Every condition must hold. Type must be "N", WageGroup "I" and Taxable "Y". IsPesangon
        /// must be anything but "Y", so "N" and an empty value both pass. TaxSubsidy must equal the
        /// paired row's WageTypeDefinition exactly. If TaxSubsidy is empty, it matches only a row
        /// whose WageTypeDefinition is also empty.
        /// </summary>
        private static bool IsTaxSubsidyMatch(Pair<PY_Contract.WageType, Dictionary<string,object>> a) { return a.x.Configuration.Type=="N" && a.x.Configuration.WageGroup=="I" && a.x.Configuration.Taxable=="Y" && a.x.Configuration.IsPesangon!="Y" && a.x.Configuration.TaxSubsidy==a.y["WageTypeDefinition"].ToString(); }
        /// <summary>
        /// Returns the sequence as text. If it is used as a sort key, the comparison is textual, so
        /// "10" orders before "9" unless the values have the same width.
        /// </summary>
        private static string GetGrossupSequence(Pair<PY_Contract.WageType, Dictionary<string,object>> a) { return a.x.Configuration.GrossupSequence; }
        /// <summary>
        /// Checks only Type and Regular, so any wage group passes, including deductions.
        /// IsRegularNetIncome narrows this to WageGroup "I" with IsPesangon not "Y".
        /// </summary>
        private static bool IsRegularNetType(PY_Contract.WageType x) { return x.Configuration.Type=="N" && x.Configuration.Regular=="Y"; }
        /// <summary>
        /// Ignores Taxable, so a taxable pre-tax deduction also passes.
        /// </summary>
        private static bool IsPreTaxDeduction(PY_Contract.WageType x) { return x.Configuration.WageGroup=="D" && x.Configuration.PreTax=="Y"; }
        /// <summary>
        /// Key selector returning the wage type's code; GetCode2 to GetCode5 return the same
        /// member.
        /// </summary>
        private static string GetCode1(PY_Contract.WageType x) { return x.Code; }
        private static string GetCode2(PY_Contract.WageType x) { return x.Code; }
        /// <summary>
        /// String == compares ordinally and is case sensitive; a null Code equals a null
        /// monthRegTaxCode. The field is read each time the method runs, not when a delegate to it
        /// is created. IsMonthRegTax2 to IsMonthRegTax4 apply the same test.
        /// </summary>
        private bool IsMonthRegTax1(PY_Contract.WageType x) { return x.Code==monthRegTaxCode; }
        /// <summary>
        /// The amount is the product of Number and Rate in decimal, for example 2 × 1500.50 =
        /// 3001.00. Decimal multiplication throws OverflowException rather than wrapping when the
        /// result is out of range. ComputeAmount2 to ComputeAmount6 and ComputeSeveranceTaxAmount use the same formula.
        /// </summary>
        private static decimal ComputeAmount1(PY_Contract.WageType x) { return x.Number*x.Rate; }
        /// <summary>
        /// Returns Rate alone, without multiplying by Number, so for Number 3 and Rate 100 it gives
        /// 100 where ComputeAmount1 gives 300.
        /// </summary>
        private static decimal GetRate1(PY_Contract.WageType x) { return x.Rate; }
        /// <summary>
        /// Regular gross income: Type "G", Regular "Y", WageGroup "I", and IsPesangon not "Y". A
        /// row with IsPesangon "Y" is left out here even if the other three flags match.
        /// </summary>
        private static bool IsRegularGrossIncome(PY_Contract.WageType x) { return x.Configuration.Type=="G" && x.Configuration.Regular=="Y" && x.Configuration.WageGroup=="I" && x.Configuration.IsPesangon!="Y"; }
        /// <summary>
        /// Same as IsRegularGrossIncome except that Type must be "N".
        /// </summary>
        private static bool IsRegularNetIncome(PY_Contract.WageType x) { return x.Configuration.Type=="N" && x.Configuration.Regular=="Y" && x.Configuration.WageGroup=="I" && x.Configuration.IsPesangon!="Y"; }
        private bool IsMonthRegTax2(PY_Contract.WageType x) { return x.Code==monthRegTaxCode; }
        private static decimal ComputeAmount2(PY_Contract.WageType x) { return x.Number*x.Rate; }
        private bool IsMonthRegTax3(PY_Contract.WageType x) { return x.Code==monthRegTaxCode; }
        /// <summary>
        /// Accepts Regular "Y" with any Type, or Type "G" with Regular "N", and then requires
        /// WageGroup "I" and IsPesangon not "Y". Traced: N/Y passes, G/Y passes, G/N passes, N/N
        /// fails, and G with an empty Regular fails.
        /// </summary>
        private static bool IsGrossOrRegularIncome(PY_Contract.WageType x) { return ((x.Configuration.Type=="G" && x.Configuration.Regular=="N") || x.Configuration.Regular=="Y") && x.Configuration.WageGroup=="I" && x.Configuration.IsPesangon!="Y"; }
        /// <summary>
        /// The irregular counterpart of IsRegularGrossIncome: the only difference is Regular "N". A
        /// Regular value that is neither "Y" nor "N" passes neither test.
        /// </summary>
        private static bool IsIrregularGrossIncome(PY_Contract.WageType x) { return x.Configuration.Type=="G" && x.Configuration.Regular=="N" && x.Configuration.WageGroup=="I" && x.Configuration.IsPesangon!="Y"; }
        private static string GetCode3(PY_Contract.WageType x) { return x.Code; }
        private static string GetCode4(PY_Contract.WageType x) { return x.Code; }
        /// <summary>
        /// Compares with monthTaxCode, a different field from the monthRegTaxCode used by the
        /// IsMonthRegTax methods; IsMonthTax2 applies the same test.
        /// </summary>
        private bool IsMonthTax1(PY_Contract.WageType x) { return x.Code==monthTaxCode; }
        private static decimal ComputeAmount3(PY_Contract.WageType x) { return x.Number*x.Rate; }
        private bool IsMonthRegTax4(PY_Contract.WageType x) { return x.Code==monthRegTaxCode; }
        private static decimal ComputeAmount4(PY_Contract.WageType x) { return x.Number*x.Rate; }
        /// <summary>
        /// Like IsRegularNetType, this checks only Type and Regular, so every wage group and
        /// pesangon rows pass.
        /// </summary>
        private static bool IsIrregularNetType(PY_Contract.WageType x) { return x.Configuration.Type=="N" && x.Configuration.Regular=="N"; }
        /// <summary>
        /// Returns the pay period month as text. Any ordering or grouping on it is by string
        /// comparison, so the stored format decides the order.
        /// </summary>
        private static string GetPayPeriodMonth1(PY_Contract.PHRPYTR0301CUM x) { return x.PayPeriodMonth; }
        /// <summary>
        /// Returns the run period month, which is separate from the pay period month on the same
        /// cumulative record.
        /// </summary>
        private static string GetRunPeriodMonth1(PY_Contract.PHRPYTR0301CUM x) { return x.RunPeriodMonth; }
        /// <summary>
        /// The cumulative amount is a string, unlike the decimal Number and Rate on WageType, so it
        /// has to be parsed before any arithmetic; an empty or non-numeric value would make that
        /// parse fail.
        /// </summary>
        private static string GetCumulativeAmount(PY_Contract.PHRPYTR0301CUM x) { return x.Amount; }
        /// <summary>
        /// Matches a configuration row whose WageTypeDefinition equals the
        /// taxAllowanceIrregularForce field, using exact, case-sensitive comparison.
        /// </summary>
        private bool IsIrregularForceAllowance(Dictionary<string,object> x) { return x["WageTypeDefinition"].ToString()==taxAllowanceIrregularForce; }
        /// <summary>
        /// Uses the same mapping and failure cases as ToConfiguration, applied to the row chosen by
        /// IsIrregularForceAllowance.
        /// </summary>
        private static PY_Contract.PHRPYCU0300 ToIrregularForceConfiguration(Dictionary<string,object> x) { return new PY_Contract.PHRPYCU0300() { StartDate = x["StartDate"].ToString(), EndDate = x["EndDate"].ToString(), WageTypeDefinition = x["WageTypeDefinition"].ToString(), WTDefinitionDesc = x["WTDefinitionDesc"].ToString(), CalculationDescription = x["CalculationDescription"].ToString(), Sequence = x["Sequence"].ToString(), GrossupSequence = x["GrossupSequence"].ToString(), WageGroup = x["WageGroup"].ToString(), Type = x["Type"].ToString(), Regular = x["Regular"].ToString(), Taxable = x["Taxable"].ToString(), PreTax = x["PreTax"].ToString(), Valuation = x["Valuation"].ToString(), Overwrite = x["Overwrite"].ToString(), IsPesangon = x["IsPesangon"].ToString(), Base = x["Base"].ToString(), Percentage = Convert.ToDecimal(x["Percentage"].ToString()), MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()), MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()), AmountRangeMsgType = x["AmountRangeMsgType"].ToString(), TaxSubsidy = x["TaxSubsidy"].ToString(), Prorate1 = x["Prorate1"].ToString(), Prorate2 = x["Prorate2"].ToString(), Prorate3 = x["Prorate3"].ToString(), ProrateType = x["ProrateType"].ToString(), ProrateMethod = x["ProrateMethod"].ToString(), DebitAcc = x["DebitAcc"].ToString(), CreditAcc = x["CreditAcc"].ToString(), BudgetAcc = x["BudgetAcc"].ToString(), IncludeToBudget = x["IncludeToBudget"].ToString(), IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(), SPTNo = x["SPTNo"].ToString(), RecapNo = x["RecapNo"].ToString(), IsActive = x["IsActive"].ToString(), Deduction = x["Deduction"].ToString(), DeductionPercentage = x["DeductionPercentage"].ToString(), WageTypeGenerated = x["WageTypeGenerated"].ToString(), WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()), WageTypeForeign = x["WageTypeForeign"].ToString(), WTForeignConvType = x["WTForeignConvType"].ToString(), Notes = x["Notes"].ToString(), CreateBy = x["CreateBy"].ToString(), CreateDate = x["CreateDate"].ToString(), ChangeBy = x["ChangeBy"].ToString(), ChangeDate = x["ChangeDate"].ToString() }; }
        /// <summary>
        /// Same test as IsMonthTax1.
        /// </summary>
        private bool IsMonthTax2(PY_Contract.WageType x) { return x.Code==monthTaxCode; }
        /// <summary>
        /// Same formula as ComputeAmount1.
        /// </summary>
        private static decimal ComputeAmount5(PY_Contract.WageType x) { return x.Number*x.Rate; }
        /// <summary>
        /// Returns Rate alone, like GetRate1.
        /// </summary>
        private static decimal GetRate2(PY_Contract.WageType x) { return x.Rate; }
        /// <summary>
        /// Taxable must not be "Y", so "N" and an empty value both pass, while IsPesangon must be
        /// exactly "Y". Type and Regular are not checked.
        /// </summary>
        private static bool IsNonTaxablePesangonIncome(PY_Contract.WageType x) { return x.Configuration.WageGroup=="I" && x.Configuration.Taxable!="Y" && x.Configuration.IsPesangon=="Y"; }
        /// <summary>
        /// Checks only Type "N", so it covers everything that IsRegularNetType and
        /// IsIrregularNetType accept, plus net types whose Regular is neither "Y" nor "N".
        /// IsNetType2 applies the same test.
        /// </summary>
        private static bool IsNetType(PY_Contract.WageType x) { return x.Configuration.Type=="N"; }
        private static bool IsNetType2(PY_Contract.WageType x) { return x.Configuration.Type=="N"; }
        private static decimal ComputeAmount6(PY_Contract.WageType x) { return x.Number*x.Rate; }
        /// <summary>
        /// Matches a configuration row whose WageTypeDefinition equals the
        /// taxAllowancePesangonWTCode field.
        /// </summary>
        private bool IsPesangonTaxAllowance(Dictionary<string,object> y) { return y["WageTypeDefinition"].ToString()==taxAllowancePesangonWTCode; }
        private static decimal ComputeSeveranceTaxAmount(PY_Contract.WageType x) { return x.Number*x.Rate; }
        /// <summary>
        /// Matches a configuration row whose WageTypeDefinition equals the taxPesangonWTCode field,
        /// a different field from the one used by IsPesangonTaxAllowance.
        /// </summary>
        private bool IsPesangonTax(Dictionary<string,object> y) { return y["WageTypeDefinition"].ToString()==taxPesangonWTCode; }
        /// <summary>
        /// Returns the transaction's wage type code as a string, which can be compared with
        /// WageType.Code; GetTransactionWageType2 returns the same member.
        /// </summary>
        private static string GetTransactionWageType1(PY_Contract.PHRPYTR0301 x) { return x.WageType; }
        /// <summary>
        /// Builds a wage type from a configuration row. Code is taken from WageTypeDefinition and
        /// Description from WTDefinitionDesc. Number is 1, so Number*Rate in
        /// ComputeSeveranceTaxAmount equals whatever Rate is later assigned: a Rate of 250000 gives
        /// 250000. Amount is a separate member set to 0, not derived from Number and Rate. The
        /// nested configuration repeats the mapping of ToConfiguration and fails on the same
        /// inputs.
        /// </summary>
        private static PY_Contract.WageType ToSeveranceTaxWageType(Dictionary<string,object> x) { return new PY_Contract.WageType() { Code = x["WageTypeDefinition"].ToString(), Description = x["WTDefinitionDesc"].ToString(), Number = 1, Rate = 0, Amount = 0, Configuration = new PY_Contract.PHRPYCU0300() { StartDate = x["StartDate"].ToString(), EndDate = x["EndDate"].ToString(), WageTypeDefinition = x["WageTypeDefinition"].ToString(), WTDefinitionDesc = x["WTDefinitionDesc"].ToString(), CalculationDescription = x["CalculationDescription"].ToString(), Sequence = x["Sequence"].ToString(), GrossupSequence = x["GrossupSequence"].ToString(), WageGroup = x["WageGroup"].ToString(), Type = x["Type"].ToString(), Regular = x["Regular"].ToString(), Taxable = x["Taxable"].ToString(), PreTax = x["PreTax"].ToString(), Valuation = x["Valuation"].ToString(), Overwrite = x["Overwrite"].ToString(), IsPesangon = x["IsPesangon"].ToString(), Base = x["Base"].ToString(), Percentage = Convert.ToDecimal(x["Percentage"].ToString()), MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()), MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()), AmountRangeMsgType = x["AmountRangeMsgType"].ToString(), TaxSubsidy = x["TaxSubsidy"].ToString(), Prorate1 = x["Prorate1"].ToString(), Prorate2 = x["Prorate2"].ToString(), Prorate3 = x["Prorate3"].ToString(), ProrateType = x["ProrateType"].ToString(), ProrateMethod = x["ProrateMethod"].ToString(), DebitAcc = x["DebitAcc"].ToString(), CreditAcc = x["CreditAcc"].ToString(), BudgetAcc = x["BudgetAcc"].ToString(), IncludeToBudget = x["IncludeToBudget"].ToString(), IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(), SPTNo = x["SPTNo"].ToString(), RecapNo = x["RecapNo"].ToString(), IsActive = x["IsActive"].ToString(), Deduction = x["Deduction"].ToString(), DeductionPercentage = x["DeductionPercentage"].ToString(), WageTypeGenerated = x["WageTypeGenerated"].ToString(), WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()), WageTypeForeign = x["WageTypeForeign"].ToString(), WTForeignConvType = x["WTForeignConvType"].ToString(), Notes = x["Notes"].ToString(), CreateBy = x["CreateBy"].ToString(), CreateDate = x["CreateDate"].ToString(), ChangeBy = x["ChangeBy"].ToString(), ChangeDate = x["ChangeDate"].ToString() } }; }
        private static string GetTransactionWageType2(PY_Contract.PHRPYTR0301 x) { return x.WageType; }
        /// <summary>
        /// Same defaults as ToSeveranceTaxWageType: Number 1, Rate 0, Amount 0, so Number*Rate is 0 until Rate
        /// is assigned.
        /// </summary>
        private static PY_Contract.WageType ToSeveranceTaxAllowanceWageType(Dictionary<string,object> x) { return new PY_Contract.WageType() { Code = x["WageTypeDefinition"].ToString(), Description = x["WTDefinitionDesc"].ToString(), Number = 1, Rate = 0, Amount = 0, Configuration = new PY_Contract.PHRPYCU0300() { StartDate = x["StartDate"].ToString(), EndDate = x["EndDate"].ToString(), WageTypeDefinition = x["WageTypeDefinition"].ToString(), WTDefinitionDesc = x["WTDefinitionDesc"].ToString(), CalculationDescription = x["CalculationDescription"].ToString(), Sequence = x["Sequence"].ToString(), GrossupSequence = x["GrossupSequence"].ToString(), WageGroup = x["WageGroup"].ToString(), Type = x["Type"].ToString(), Regular = x["Regular"].ToString(), Taxable = x["Taxable"].ToString(), PreTax = x["PreTax"].ToString(), Valuation = x["Valuation"].ToString(), Overwrite = x["Overwrite"].ToString(), IsPesangon = x["IsPesangon"].ToString(), Base = x["Base"].ToString(), Percentage = Convert.ToDecimal(x["Percentage"].ToString()), MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()), MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()), AmountRangeMsgType = x["AmountRangeMsgType"].ToString(), TaxSubsidy = x["TaxSubsidy"].ToString(), Prorate1 = x["Prorate1"].ToString(), Prorate2 = x["Prorate2"].ToString(), Prorate3 = x["Prorate3"].ToString(), ProrateType = x["ProrateType"].ToString(), ProrateMethod = x["ProrateMethod"].ToString(), DebitAcc = x["DebitAcc"].ToString(), CreditAcc = x["CreditAcc"].ToString(), BudgetAcc = x["BudgetAcc"].ToString(), IncludeToBudget = x["IncludeToBudget"].ToString(), IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(), SPTNo = x["SPTNo"].ToString(), RecapNo = x["RecapNo"].ToString(), IsActive = x["IsActive"].ToString(), Deduction = x["Deduction"].ToString(), DeductionPercentage = x["DeductionPercentage"].ToString(), WageTypeGenerated = x["WageTypeGenerated"].ToString(), WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()), WageTypeForeign = x["WageTypeForeign"].ToString(), WTForeignConvType = x["WTForeignConvType"].ToString(), Notes = x["Notes"].ToString(), CreateBy = x["CreateBy"].ToString(), CreateDate = x["CreateDate"].ToString(), ChangeBy = x["ChangeBy"].ToString(), ChangeDate = x["ChangeDate"].ToString() } }; }

        /// <summary>
        /// Returns the same member as GetPayPeriodMonth1; GetPayPeriodMonth3 does too.
        /// </summary>
        private static string GetPayPeriodMonth(PY_Contract.PHRPYTR0301CUM x) { return x.PayPeriodMonth; }
        /// <summary>
        /// Returns the same member as GetRunPeriodMonth1; GetRunPeriodMonth3 does too.
        /// </summary>
        private static string GetRunPeriodMonth2(PY_Contract.PHRPYTR0301CUM x) { return x.RunPeriodMonth; }
        private static string GetPayPeriodMonth3(PY_Contract.PHRPYTR0301CUM x) { return x.PayPeriodMonth; }
        private static string GetRunPeriodMonth3(PY_Contract.PHRPYTR0301CUM x) { return x.RunPeriodMonth; }
        /// <summary>
        /// Compares with the netInWTCode field; IsNetIncome2 applies the same test.
        /// </summary>
        private bool IsNetIncome1(PY_Contract.WageType x) { return x.Code==netInWTCode; }
        /// <summary>
        /// Compares with the othDeductWTCode field, exact and case sensitive.
        /// </summary>
        private bool IsOtherDeduction(PY_Contract.WageType x) { return x.Code==othDeductWTCode; }
        /// <summary>
        /// Compares with the thpWTCode field. Like the other code checks, it reads the field at
        /// call time.
        /// </summary>
        private bool IsTakeHomePay(PY_Contract.WageType x) { return x.Code==thpWTCode; }
        private static string GetCode5(PY_Contract.WageType x) { return x.Code; }
        /// <summary>
        /// Returns the transaction's run period month as text, so comparisons on it are by string;
        /// GetTransactionRunPeriodMonth2 returns the same member.
        /// </summary>
        private static string GetTransactionRunPeriodMonth1(PY_Contract.PHRPYTR0301 x) { return x.RunPeriodMonth; }
        private static string GetTransactionRunPeriodMonth2(PY_Contract.PHRPYTR0301 x) { return x.RunPeriodMonth; }
        /// <summary>
        /// Same test as IsNetIncome1.
        /// </summary>
        private bool IsNetIncome2(PY_Contract.WageType x) { return x.Code==netInWTCode; }
    }
}

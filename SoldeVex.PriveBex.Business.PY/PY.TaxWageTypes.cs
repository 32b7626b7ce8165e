/*
 * Builds payroll wage-type records from configuration rows, and gives each one of the running
 * totals held in the enclosing tax scope. CreateWageType copies each column of a row dictionary
 * into a WageType and its Configuration. The To…WageType members pair a row with one specific sum
 * field. They read that field when called, so the record carries whatever total the scope holds at
 * that moment. The Is… predicates select cumulative records by pay month and tax wage-type code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SoldeVex.PriveBex.Business.PY {
    public partial class PY {
        private sealed partial class TaxCalculationScope {
            /// <summary>
            /// Each listed key must exist in the row, or the indexer throws KeyNotFoundException. A
            /// null value makes its ToString call throw. Only Percentage, MinAmount, MaxAmount and
            /// WTGeneratedPercentage are converted to decimal, using the current culture, so an
            /// empty or non-numeric text throws FormatException. Every other column stays a string.
            /// The amount is used as both Rate and Amount with Number fixed at 1. For example, an
            /// amount of 1500000 yields Number 1, Rate 1500000 and Amount 1500000.
            /// </summary>
            private static PY_Contract.WageType CreateWageType( Dictionary<string, object> prmRow, decimal prmAmount ) {
                return new PY_Contract.WageType {
                    Code = prmRow["WageTypeDefinition"].ToString(),
                    Description = prmRow["WTDefinitionDesc"].ToString(),
                    Number = 1m,
                    Rate = prmAmount,
                    Amount = prmAmount,
                    Configuration = new PY_Contract.PHRPYCU0300 {
                        StartDate = prmRow["StartDate"].ToString(),
                        EndDate = prmRow["EndDate"].ToString(),
                        WageTypeDefinition = prmRow["WageTypeDefinition"].ToString(),
                        WTDefinitionDesc = prmRow["WTDefinitionDesc"].ToString(),
                        CalculationDescription = prmRow["CalculationDescription"].ToString(),
                        Sequence = prmRow["Sequence"].ToString(),
                        GrossupSequence = prmRow["GrossupSequence"].ToString(),
                        WageGroup = prmRow["WageGroup"].ToString(),
                        Type = prmRow["Type"].ToString(),
                        Regular = prmRow["Regular"].ToString(),
                        Taxable = prmRow["Taxable"].ToString(),
                        PreTax = prmRow["PreTax"].ToString(),
                        Valuation = prmRow["Valuation"].ToString(),
                        Overwrite = prmRow["Overwrite"].ToString(),
                        IsPesangon = prmRow["IsPesangon"].ToString(),
                        Base = prmRow["Base"].ToString(),
                        Percentage = Convert.ToDecimal( prmRow["Percentage"].ToString() ),
                        MinAmount = Convert.ToDecimal( prmRow["MinAmount"].ToString() ),
                        MaxAmount = Convert.ToDecimal( prmRow["MaxAmount"].ToString() ),
                        AmountRangeMsgType = prmRow["AmountRangeMsgType"].ToString(),
                        TaxSubsidy = prmRow["TaxSubsidy"].ToString(),
                        Prorate1 = prmRow["Prorate1"].ToString(),
                        Prorate2 = prmRow["Prorate2"].ToString(),
                        Prorate3 = prmRow["Prorate3"].ToString(),
                        ProrateType = prmRow["ProrateType"].ToString(),
                        ProrateMethod = prmRow["ProrateMethod"].ToString(),
                        DebitAcc = prmRow["DebitAcc"].ToString(),
                        CreditAcc = prmRow["CreditAcc"].ToString(),
                        BudgetAcc = prmRow["BudgetAcc"].ToString(),
                        IncludeToBudget = prmRow["IncludeToBudget"].ToString(),
                        IncludeToVacancyBudget = prmRow["IncludeToVacancyBudget"].ToString(),
                        SPTNo = prmRow["SPTNo"].ToString(),
                        RecapNo = prmRow["RecapNo"].ToString(),
                        IsActive = prmRow["IsActive"].ToString(),
                        Deduction = prmRow["Deduction"].ToString(),
                        DeductionPercentage = prmRow["DeductionPercentage"].ToString(),
                        WageTypeGenerated = prmRow["WageTypeGenerated"].ToString(),
                        WTGeneratedPercentage = Convert.ToDecimal( prmRow["WTGeneratedPercentage"].ToString() ),
                        WageTypeForeign = prmRow["WageTypeForeign"].ToString(),
                        WTForeignConvType = prmRow["WTForeignConvType"].ToString(),
                        Notes = prmRow["Notes"].ToString(),
                        CreateBy = prmRow["CreateBy"].ToString(),
                        CreateDate = prmRow["CreateDate"].ToString(),
                        ChangeBy = prmRow["ChangeBy"].ToString(),
                        ChangeDate = prmRow["ChangeDate"].ToString()
                    }
                };
            }

            /// <summary>
            /// The same row shape can become any of the summary records below. Only the sum field
            /// passed as the amount differs.
            /// </summary>
            public PY_Contract.WageType ToRegNetWageType( Dictionary<string, object> x ) => CreateWageType( x, sumRegNet );

            public PY_Contract.WageType ToIrregGrossWageType( Dictionary<string, object> x ) => CreateWageType( x, sumIrregGross );

            /// <summary>
            /// The argument is not used. The whole wtList is returned as a parallel query, so
            /// consumers should not rely on the list's order.
            /// </summary>
            public IEnumerable<PY_Contract.WageType> GetParallelWageTypes( PY_Contract.WageType x ) => wtList.AsParallel();

            public PY_Contract.WageType ToIrregNetWageType( Dictionary<string, object> x ) => CreateWageType( x, sumIrregNet );

            public PY_Contract.WageType ToNonTaxableIncomeWageType( Dictionary<string, object> x ) => CreateWageType( x, sumNonTaxableIncome );

            public PY_Contract.WageType ToTotalInWageType( Dictionary<string, object> x ) => CreateWageType( x, sumTotInWT );

            public PY_Contract.WageType ToRegGrossInWageType( Dictionary<string, object> x ) => CreateWageType( x, sumRegGrossInWT );

            public PY_Contract.WageType ToIrregGrossInWageType( Dictionary<string, object> x ) => CreateWageType( x, sumIrregGrossInWT );

            public PY_Contract.WageType ToTotalGrossInWageType( Dictionary<string, object> x ) => CreateWageType( x, sumTotGrossInWT );

            /// <summary>
            /// True only when both tests hold: the record's month compares at or before
            /// monthBeforeAwalPenyetahunan (inclusive), and its wage type is the regular tax code.
            /// The comparison uses PayPeriodMonth's own CompareTo, so the order depends on that
            /// type's ordering.
            /// </summary>
            public bool IsRegTaxBeforeAnnualStart( PY_Contract.PHRPYTR0301CUM x ) =>
                x.PayPeriodMonth.CompareTo( monthBeforeAwalPenyetahunan ) <= 0 && x.WageType == wageTypeCodes.regTaxInWTCode;

            /// <summary>
            /// Pairs the row with sumTotPrevAwalTahunRegIncome. That is presumably a total built
            /// from records that IsRegTaxBeforeAnnualStart accepts, though this code does not show
            /// it.
            /// </summary>
            public PY_Contract.WageType ToPrevAnnualRegIncomeWageType( Dictionary<string, object> x ) => CreateWageType( x, sumTotPrevAwalTahunRegIncome );

            /// <summary>
            /// This is the irregular counterpart of IsRegTaxBeforeAnnualStart. It has the same
            /// inclusive month bound and differs only in requiring irregTaxInWTCode.
            /// </summary>
            public bool IsIrregTaxBeforeAnnualStart( PY_Contract.PHRPYTR0301CUM x ) =>
                x.PayPeriodMonth.CompareTo( monthBeforeAwalPenyetahunan ) <= 0 && x.WageType == wageTypeCodes.irregTaxInWTCode;

            /// <summary>
            /// Pairs the row with sumTotPrevAwalTahunIrregIncome, which mirrors the regular
            /// previous-annual record.
            /// </summary>
            public PY_Contract.WageType ToPrevAnnualIrregIncomeWageType( Dictionary<string, object> x ) => CreateWageType( x, sumTotPrevAwalTahunIrregIncome );

            /// <summary>
            /// Uses monthBeforeAwalPeriodPay as the inclusive upper month instead of the
            /// annualisation month. It matches only the regular tax code.
            /// </summary>
            public bool IsRegTaxBeforePayPeriodStart( PY_Contract.PHRPYTR0301CUM x ) =>
                x.PayPeriodMonth.CompareTo( monthBeforeAwalPeriodPay ) <= 0 && x.WageType == wageTypeCodes.regTaxInWTCode;
        }
    }
}

/*
 * Holds the small static and instance helpers that turn loosely typed database rows (string-keyed
 * dictionaries of objects) into typed payroll records, filter wage types by configuration flags,
 * and pick keys and totals. The helper signatures fit together as projection, pairing, key and sum
 * delegates. Loan payments, special payments and repayments are each mapped from a row, paired
 * with a loan header, keyed by the header's LoanType, reduced back to the payment or repayment,
 * and summed per group. Every row mapper reads values by exact key and calls ToString on them, so
 * a missing key throws KeyNotFoundException and a null value throws NullReferenceException. The
 * instance helpers compare against wage type codes held in fields of PY, and the pairing selectors
 * read the PCMEPEMPSTAT and wageTypesConf sets, so those members must be filled before these
 * helpers run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SoldeVex.PriveBex.Business.PY
{
    /// <summary>
    /// Description of PY,
    /// Business process layer of Payroll
    /// </summary>
    public partial class PY
    {
        #region Private Methods

        #region GenerateLoanDetail1

        /// <summary>
        /// Takes both dates from the first item of the pair, the assignment row, not the status
        /// row. Both keys must be present and non-null, or the lookup or ToString throws.
        /// </summary>
        private static ValidityPeriod<string, string> SelectEmpStatPeriod(AssignmentStatusPair<Dictionary<string, object>, Dictionary<string, object>> pair) => new ValidityPeriod<string, string>(pair.assignment["StartDate"].ToString(), pair.assignment["EndDate"].ToString());

        /// <summary>
        /// Ignores its argument and returns the whole PCMEPEMPSTAT set, so pairing each assignment
        /// row with it yields every combination. For 3 assignment rows and 4 status rows, 12 pairs
        /// reach the next step.
        /// </summary>
        private IEnumerable<Dictionary<string, object>> SelectEmployeeStatuses(Dictionary<string, object> a) => PCMEPEMPSTAT;

        /// <summary>
        /// Builds the pair that the two selectors above work on: the assignment row goes in the
        /// first slot and the employee status row in the second. Neither row is copied or checked
        /// here, so a null row only fails later, when a selector indexes into it.
        /// </summary>
        private static AssignmentStatusPair<Dictionary<string, object>, Dictionary<string, object>> PairAssignmentWithEmpStat(Dictionary<string, object> assignment, Dictionary<string, object> status) => new AssignmentStatusPair<Dictionary<string, object>, Dictionary<string, object>>(assignment, status);

        /// <summary>
        /// Like SelectEmpStatPeriod, this reads the assignment row and never the status row, so
        /// every pair built from the same assignment gets the same key. The key is the raw text of
        /// StartDate, so ordering or grouping by it follows string comparison, not calendar value.
        /// </summary>
        private static string EmpStatStartDateKey(AssignmentStatusPair<Dictionary<string, object>, Dictionary<string, object>> pair) => pair.assignment["StartDate"].ToString();
        #endregion GenerateLoanDetail1

        #region GenerateLoanDetail2

        #region LoanPayment
        /// <summary>
        /// Builds the same period from the assignment slot's StartDate and EndDate that
        /// SelectEmpStatPeriod does. Both values stay strings and neither is parsed or checked for
        /// order, so an EndDate that comes before StartDate passes through unchanged.
        /// </summary>
        private static ValidityPeriod<string, string> SelectLoanPaymentPeriod(AssignmentStatusPair<Dictionary<string, object>, Dictionary<string, object>> pair) => new ValidityPeriod<string, string>(pair.assignment["StartDate"].ToString(), pair.assignment["EndDate"].ToString());

        /// <summary>
        /// Maps a loan header row to eleven positional values: ten text columns and Amount as
        /// decimal. Amount goes through ToString and then Convert.ToDecimal using the current
        /// culture, so a DBNull value becomes an empty string and throws FormatException. The order
        /// of the arguments is the constructor's order, so a column added or moved here must match
        /// LoanHeader exactly.
        /// </summary>
        private static LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal> ToLoanHeader(Dictionary<string, object> x) => new LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal>(
            x["StartDate"].ToString(),
            x["EndDate"].ToString(),
            x["EmployeeID"].ToString(),
            x["HeaderSequence"].ToString(),
            x["RepaymentType"].ToString(),
            x["Notes"].ToString(),
            x["LoanType"].ToString(),
            x["AgreementNumber"].ToString(),
            x["ApprovalDate"].ToString(),
            x["Currency"].ToString(),
            Convert.ToDecimal(x["Amount"].ToString())
            );

        /// <summary>
        /// Maps a loan payment row into nine positional values, with Amount as the only decimal.
        /// HeaderSequence and Sequence are kept as text, so a later join or key built on them
        /// compares strings; for example "01" and "1" are different values.
        /// </summary>
        private static LoanPayment<string, string, string, string, string, string, string, decimal, string> ToLoanPayment(Dictionary<string, object> x) => new LoanPayment<string, string, string, string, string, string, string, decimal, string>(
            x["StartDate"].ToString(),
            x["EndDate"].ToString(),
            x["EmployeeID"].ToString(),
            x["HeaderSequence"].ToString(),
            x["Sequence"].ToString(),
            x["PaymentType"].ToString(),
            x["Currency"].ToString(),
            Convert.ToDecimal(x["Amount"].ToString()),
            x["Notes"].ToString()
            );

        /// <summary>
        /// Reads the same nine columns in the same order as ToLoanPayment and builds the same
        /// LoanPayment type, so special payment rows must carry the same column names as ordinary
        /// payment rows.
        /// </summary>
        private static LoanPayment<string, string, string, string, string, string, string, decimal, string> ToLoanSpecialPayment(Dictionary<string, object> x) => new LoanPayment<string, string, string, string, string, string, string, decimal, string>(
            x["StartDate"].ToString(),
            x["EndDate"].ToString(),
            x["EmployeeID"].ToString(),
            x["HeaderSequence"].ToString(),
            x["Sequence"].ToString(),
            x["PaymentType"].ToString(),
            x["Currency"].ToString(),
            Convert.ToDecimal(x["Amount"].ToString()),
            x["Notes"].ToString()
            );

        /// <summary>
        /// Maps a repayment row into six text values followed by four decimals, in the order
        /// Principal, Interest, Repayment, Balance. Each decimal is parsed from text, so any of the
        /// four columns holding DBNull or non-numeric text throws FormatException, and the whole
        /// mapping fails.
        /// </summary>
        private static LoanRepayment<string, string, string, string, string, string, decimal, decimal, decimal, decimal> ToLoanRepayment(Dictionary<string, object> x) => new LoanRepayment<string, string, string, string, string, string, decimal, decimal, decimal, decimal>(
            x["StartDate"].ToString(),
            x["EndDate"].ToString(),
            x["EmployeeID"].ToString(),
            x["HeaderSequence"].ToString(),
            x["Sequence"].ToString(),
            x["Period"].ToString(),
            Convert.ToDecimal(x["Principal"].ToString()),
            Convert.ToDecimal(x["Interest"].ToString()),
            Convert.ToDecimal(x["Repayment"].ToString()),
            Convert.ToDecimal(x["Balance"].ToString())
            );

        /// <summary>
        /// Pairs a payment (x) with a header (y) without checking that their EmployeeID or
        /// HeaderSequence agree, so any matching has to be done by whatever produces the pairs.
        /// </summary>
        private static ValuePair<LoanPayment<string, string, string, string, string, string, string, decimal, string>, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal>> JoinPaymentWithHeader(LoanPayment<string, string, string, string, string, string, string, decimal, string> x, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal> y) => new ValuePair<LoanPayment<string, string, string, string, string, string, string, decimal, string>, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal>>(x, y);

        /// <summary>
        /// The grouping key comes from the header in slot y, not from the payment, because
        /// LoanPayment carries no loan type. A null LoanType on a header gives a null key, and
        /// GroupBy keeps a null key as a group of its own.
        /// </summary>
        private static string PaymentLoanTypeKey(ValuePair<LoanPayment<string, string, string, string, string, string, string, decimal, string>, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal>> pair) => pair.y.LoanType;

        /// <summary>
        /// Drops the header once the loan type key has been taken, so the sum step sees only
        /// payments.
        /// </summary>
        private static LoanPayment<string, string, string, string, string, string, string, decimal, string> SelectPayment(ValuePair<LoanPayment<string, string, string, string, string, string, string, decimal, string>, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal>> pair) => pair.x;

        /// <summary>
        /// Adds up Amount across every payment in one loan type group. Groups coming out of GroupBy
        /// always have at least one element, so the total is never the result of an empty set;
        /// payments of 100 and 250.5 give 350.5. A decimal sum past decimal's range throws
        /// OverflowException.
        /// </summary>
        private static LoanPaymentTotal<decimal> SumPaymentAmount(IGrouping<string, LoanPayment<string, string, string, string, string, string, string, decimal, string>> g) => new LoanPaymentTotal<decimal>(g.Sum(xx => xx.Amount));
        #endregion LoanPayment

        #region LoanSpecialPayment

        /// <summary>
        /// Instance method because it compares against the loanPaymentAccumWTCode field; the match
        /// is exact and case-sensitive on WageTypeDefinition.
        /// </summary>
        private bool IsLoanPaymentAccum(PY_Contract.PHRPYCU0300 x) => x.WageTypeDefinition == loanPaymentAccumWTCode;

        /// <summary>
        /// Same shape as JoinPaymentWithHeader, kept as a separate member for the special payment
        /// chain: payment in x, header in y, and no check that they belong together.
        /// </summary>
        private static ValuePair<LoanPayment<string, string, string, string, string, string, string, decimal, string>, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal>> JoinSpecialPaymentWithHeader(LoanPayment<string, string, string, string, string, string, string, decimal, string> x, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal> y) => new ValuePair<LoanPayment<string, string, string, string, string, string, string, decimal, string>, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal>>(x, y);

        /// <summary>
        /// Keys special payments by the paired header's LoanType, exactly as PaymentLoanTypeKey
        /// does for ordinary payments.
        /// </summary>
        private static string SpecialPaymentLoanTypeKey(ValuePair<LoanPayment<string, string, string, string, string, string, string, decimal, string>, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal>> pair) => pair.y.LoanType;

        /// <summary>
        /// Returns the special payment from slot x and discards the header once its key has been
        /// used.
        /// </summary>
        private static LoanPayment<string, string, string, string, string, string, string, decimal, string> SelectSpecialPayment(ValuePair<LoanPayment<string, string, string, string, string, string, string, decimal, string>, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal>> pair) => pair.x;

        /// <summary>
        /// Totals Amount per loan type group for special payments; with amounts 40 and 60 in one
        /// group the result holds 100.
        /// </summary>
        private static LoanPaymentTotal<decimal> SumSpecialPaymentAmount(IGrouping<string, LoanPayment<string, string, string, string, string, string, string, decimal, string>> g) => new LoanPaymentTotal<decimal>(g.Sum(xx => xx.Amount));
        #endregion LoanSpecialPayment

        #region LoanRepayment

        /// <summary>
        /// Exact, case-sensitive match of WageTypeDefinition against the
        /// loanSpecialRepaymentAccumWTCode field.
        /// </summary>
        private bool IsLoanSpecialRepaymentAccum(PY_Contract.PHRPYCU0300 x) => x.WageTypeDefinition == loanSpecialRepaymentAccumWTCode;

        /// <summary>
        /// Pairs a repayment (x) with a loan header (y) so the repayment can be keyed by the
        /// header's loan type; nothing here checks that the two rows share an employee or header
        /// sequence.
        /// </summary>
        private static ValuePair<LoanRepayment<string, string, string, string, string, string, decimal, decimal, decimal, decimal>, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal>> JoinRepaymentWithHeader(LoanRepayment<string, string, string, string, string, string, decimal, decimal, decimal, decimal> x, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal> y) => new ValuePair<LoanRepayment<string, string, string, string, string, string, decimal, decimal, decimal, decimal>, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal>>(x, y);

        /// <summary>
        /// Takes the grouping key from the header's LoanType, since LoanRepayment has no loan type
        /// of its own.
        /// </summary>
        private static string RepaymentLoanTypeKey(ValuePair<LoanRepayment<string, string, string, string, string, string, decimal, decimal, decimal, decimal>, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal>> pair) => pair.y.LoanType;

        /// <summary>
        /// Reduces the pair back to the repayment so the sum step can read its decimal fields.
        /// </summary>
        private static LoanRepayment<string, string, string, string, string, string, decimal, decimal, decimal, decimal> SelectRepayment(ValuePair<LoanRepayment<string, string, string, string, string, string, decimal, decimal, decimal, decimal>, LoanHeader<string, string, string, string, string, string, string, string, string, string, decimal>> pair) => pair.x;

        /// <summary>
        /// Produces three sums per loan type group in the order Principal, Interest, Balance. For
        /// two rows with Principal 100 and 100, Interest 10 and 8, and Balance 900 and 800, the
        /// result is 200, 18 and 1700.
        /// </summary>
        private static LoanRepaymentTotal<decimal, decimal, decimal> SumRepayment(IGrouping<string, LoanRepayment<string, string, string, string, string, string, decimal, decimal, decimal, decimal>> g) => new LoanRepaymentTotal<decimal, decimal, decimal>(g.Sum(xx => xx.Principal), g.Sum(xx => xx.Interest), g.Sum(xx => xx.Balance));

        /// <summary>
        /// Exact match of WageTypeDefinition against the loanRepaymentPrincipalAccumWTCode field.
        /// </summary>
        private bool IsLoanRepaymentPrincipalAccum(PY_Contract.PHRPYCU0300 x) => x.WageTypeDefinition == loanRepaymentPrincipalAccumWTCode;

        /// <summary>
        /// Exact match of WageTypeDefinition against the loanRepaymentInterestAccumWTCode field.
        /// </summary>
        private bool IsLoanRepaymentInterestAccum(PY_Contract.PHRPYCU0300 x) => x.WageTypeDefinition == loanRepaymentInterestAccumWTCode;

        /// <summary>
        /// Exact match of WageTypeDefinition against the loanBalanceAccumWTCode field.
        /// </summary>
        private bool IsLoanBalanceAccum(PY_Contract.PHRPYCU0300 x) => x.WageTypeDefinition == loanBalanceAccumWTCode;
        #endregion LoanRepayment
        #endregion GenerateLoanDetail2

        #region GenerateLoanDetail3
        /// <summary>
        /// Pairs a wage type with a code string so that IsValuationI3Match can test the two
        /// together and SelectPairedWageType can then take the wage type back out.
        /// </summary>
        private static ValuePair<PY_Contract.WageType, string> PairWageTypeWithCode(PY_Contract.WageType x, string y) => new ValuePair<PY_Contract.WageType, string>(x, y);
        /// <summary>
        /// Both conditions must hold: the wage type's Code must equal the paired string exactly,
        /// and its Valuation must be "I3". The Code test comes first and &amp;&amp; short-circuits,
        /// so Configuration is only read for wage types whose code matches.
        /// </summary>
        private static bool IsValuationI3Match(ValuePair<PY_Contract.WageType, string> pair) => pair.x.Code == pair.y && pair.x.Configuration.Valuation == "I3";
        /// <summary>
        /// Returns the wage type from a pair that passed the filter; the code string is no longer
        /// needed.
        /// </summary>
        private static PY_Contract.WageType SelectPairedWageType(ValuePair<PY_Contract.WageType, string> pair) => pair.x;
        #endregion GenerateLoanDetail3

        #region IrregularCode
        /// <summary>
        /// Treats any non-null PublicHoliday as a holiday, so an empty string still counts; only
        /// null excludes the schedule day.
        /// </summary>
        private static bool HasPublicHoliday(PY_Contract.PersonalWorkShedule x) => x.PublicHoliday != null;

        /// <summary>
        /// Returns the day's DateSpecified text as it is stored, without parsing it.
        /// </summary>
        private static string SelectScheduleDate(PY_Contract.PersonalWorkShedule x) => x.DateSpecified;
        #endregion IrregularCode

        #region UpdatingPHRPYCU0300
        /// <summary>
        /// A row counts as generating another wage type when WageTypeGenerated has any
        /// non-whitespace text. Null, empty and blank-only values all fail, for example "  ". A
        /// missing key throws instead of returning false.
        /// </summary>
        private static bool HasGeneratedWageType(Dictionary<string, object> x) => !String.IsNullOrWhiteSpace(x["WageTypeGenerated"].ToString());

        /// <summary>
        /// Copies 45 columns of a wage type definition row into a PHRPYCU0300. Only Percentage,
        /// MinAmount, MaxAmount and WTGeneratedPercentage are parsed to decimal;
        /// DeductionPercentage and every other column stay text. A DBNull in any of the four parsed
        /// columns gives an empty string and Convert.ToDecimal throws FormatException, so those
        /// columns must hold numbers.
        /// </summary>
        private static PY_Contract.PHRPYCU0300 ToGeneratedWageTypeRow(Dictionary<string, object> x) => new PY_Contract.PHRPYCU0300() {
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
            Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
            MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
            MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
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
            };

        /// <summary>
        /// Copies the same 45 columns in the same way as ToGeneratedWageTypeRow, with the same four
        /// decimal conversions and the same failure on a missing key or non-numeric text.
        /// </summary>
        private static PY_Contract.PHRPYCU0300 ToWageTypeRow(Dictionary<string, object> x) => new PY_Contract.PHRPYCU0300() {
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
            Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
            MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
            MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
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
            };

        /// <summary>
        /// Same test as HasGeneratedWageType: true only when WageTypeGenerated holds non-whitespace
        /// text, and a missing key throws KeyNotFoundException.
        /// </summary>
        private static bool HasWageTypeGenerated(Dictionary<string, object> x) => !String.IsNullOrWhiteSpace(x["WageTypeGenerated"].ToString());

        /// <summary>
        /// Copies the same 45 columns as ToGeneratedWageTypeRow, with Percentage, MinAmount,
        /// MaxAmount and WTGeneratedPercentage parsed using the current culture.
        /// </summary>
        private static PY_Contract.PHRPYCU0300 ToGeneratedWageTypeRowSecond(Dictionary<string, object> x) => new PY_Contract.PHRPYCU0300() {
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
            Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
            MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
            MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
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
            };

        /// <summary>
        /// Copies the same 45 columns and performs the same four decimal conversions as the mappers
        /// above, so a column added to PHRPYCU0300 needs adding to each of them to stay consistent.
        /// </summary>
        private static PY_Contract.PHRPYCU0300 ToWageTypeRowSecond(Dictionary<string, object> x) => new PY_Contract.PHRPYCU0300() {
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
            Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
            MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
            MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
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
            };

        /// <summary>
        /// Builds a PHRPYCU0300 from the same 45 keys, in the same way as the other four row
        /// mappers.
        /// </summary>
        private static PY_Contract.PHRPYCU0300 ToWageTypeRowThird(Dictionary<string, object> x) => new PY_Contract.PHRPYCU0300() {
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
            Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
            MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
            MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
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
            };

        #region TaxSubsidy

        /// <summary>
        /// Selects deduction wage types (WageGroup "D") that are taxable and explicitly not
        /// pre-tax. PreTax must be exactly "N", so a deduction whose PreTax is empty or "y" matches
        /// neither this filter nor IsPreTaxDeduction.
        /// </summary>
        private static bool IsTaxableNonPreTaxDeduction(PY_Contract.WageType x) => x.Configuration.WageGroup == "D" && x.Configuration.Taxable == "Y" && x.Configuration.PreTax == "N";

        /// <summary>
        /// Ignores its argument and returns every wageTypesConf row for each wage type, as a
        /// parallel query, so pairing yields the full cross product: 5 wage types and 20 config
        /// rows give 100 pairs for IsTaxSubsidyMatch to filter. A parallel query does not keep
        /// source order unless it is asked to.
        /// </summary>
        private IEnumerable<Dictionary<string, object>> SelectWageTypeConfigs(PY_Contract.WageType x) => wageTypesConf.AsParallel();

        /// <summary>
        /// Pairs a wage type with one configuration row so that IsTaxSubsidyMatch can compare the
        /// two.
        /// </summary>
        private static ValuePair<PY_Contract.WageType, Dictionary<string, object>> PairWageTypeWithConfig(PY_Contract.WageType x, Dictionary<string, object> y) => new ValuePair<PY_Contract.WageType, Dictionary<string, object>>(x, y);

        /// <summary>
        /// Keeps a pair only when the wage type is net (Type "N"), in income group "I", taxable,
        /// not flagged Pesangon "Y", and its TaxSubsidy equals the config row's WageTypeDefinition.
        /// The config row is read last, so the dictionary lookup only runs for wage types that pass
        /// the first four tests.
        /// </summary>
        private static bool IsTaxSubsidyMatch(ValuePair<PY_Contract.WageType, Dictionary<string, object>> pair) => pair.x.Configuration.Type == "N" && pair.x.Configuration.WageGroup == "I" && pair.x.Configuration.Taxable == "Y" && pair.x.Configuration.IsPesangon != "Y" && pair.x.Configuration.TaxSubsidy == pair.y["WageTypeDefinition"].ToString();

        /// <summary>
        /// Keys matched pairs by the wage type's GrossupSequence text, so sequences compare as
        /// strings: "10" orders before "9".
        /// </summary>
        private static string GrossupSequenceKey(ValuePair<PY_Contract.WageType, Dictionary<string, object>> pair) => pair.x.Configuration.GrossupSequence;
        #endregion TaxSubsidy

        /// <summary>
        /// Regular gross income: Type "G", Regular "Y", WageGroup "I", and IsPesangon anything but
        /// "Y", which includes null or empty.
        /// </summary>
        private static bool IsRegularGrossIncome(PY_Contract.WageType x) => x.Configuration.Type == "G" && x.Configuration.Regular == "Y" && x.Configuration.WageGroup == "I" && x.Configuration.IsPesangon != "Y";

        /// <summary>
        /// Any deduction (WageGroup "D") with PreTax exactly "Y", whatever its Taxable flag is.
        /// </summary>
        private static bool IsPreTaxDeduction(PY_Contract.WageType x) => x.Configuration.WageGroup == "D" && x.Configuration.PreTax == "Y";

        /// <summary>
        /// Exact match of the wage type Code against the monthRegTaxCode field.
        /// </summary>
        private bool IsMonthRegTax(PY_Contract.WageType x) => x.Code == monthRegTaxCode;

        /// <summary>
        /// Amount is Number times Rate; Number 2 and Rate 150.5 give 301.0.
        /// </summary>
        private static decimal RegularAmount(PY_Contract.WageType x) => x.Number * x.Rate;
        #endregion UpdatingPHRPYCU0300

        #region MonthlyRegular

        /// <summary>
        /// Compares Code against the same monthRegTaxCode field that IsMonthRegTax uses.
        /// </summary>
        private bool IsMonthlyRegularTax(PY_Contract.WageType x) => x.Code == monthRegTaxCode;
        #endregion MonthlyRegular

        #region NormalIrregular

        /// <summary>
        /// Net wage types flagged Regular "Y"; unlike IsTaxSubsidyMatch it does not test WageGroup
        /// or IsPesangon.
        /// </summary>
        private static bool IsRegularNet(PY_Contract.WageType x) => x.Configuration.Type == "N" && x.Configuration.Regular == "Y";

        /// <summary>
        /// Uses the wage type Code as the key, so several entries with one code fall into one
        /// group.
        /// </summary>
        private static string NormalIrregularCode(PY_Contract.WageType x) => x.Code;
        #endregion NormalIrregular

        #region IrregularMonthly

        /// <summary>
        /// Returns Code unchanged, for use as a key or projection in the irregular monthly steps.
        /// </summary>
        private static string IrregularMonthlyCode(PY_Contract.WageType x) => x.Code;

        /// <summary>
        /// Also tests Code against monthRegTaxCode, the same field that the other month-regular tax
        /// checks use.
        /// </summary>
        private bool IsIrregularMonthRegTax(PY_Contract.WageType x) => x.Code == monthRegTaxCode;

        /// <summary>
        /// Multiplies Number by Rate; Number 3 and Rate 200 give 600.
        /// </summary>
        private static decimal IrregularMonthlyAmount(PY_Contract.WageType x) => x.Number * x.Rate;

        /// <summary>
        /// Returns Rate alone, without multiplying by Number, so for Number 3 and Rate 200 it
        /// yields 200 rather than 600.
        /// </summary>
        private static decimal WageTypeRate(PY_Contract.WageType x) => x.Rate;

        /// <summary>
        /// Matches gross income in group "I" whose Regular flag is exactly "N" or "Y", the union of
        /// IsRegularGrossIncome and IsIrregularGrossIncome. A wage type with an empty or other
        /// Regular value is excluded.
        /// </summary>
        private static bool IsGrossIncome(PY_Contract.WageType x) => x.Configuration.Type == "G" && (x.Configuration.Regular == "N" || x.Configuration.Regular == "Y") && x.Configuration.WageGroup == "I" && x.Configuration.IsPesangon != "Y";

        /// <summary>
        /// Gross income with Regular "N"; the other conditions match IsRegularGrossIncome, so these
        /// two filters never select the same wage type.
        /// </summary>
        private static bool IsIrregularGrossIncome(PY_Contract.WageType x) => x.Configuration.Type == "G" && x.Configuration.Regular == "N" && x.Configuration.WageGroup == "I" && x.Configuration.IsPesangon != "Y";

        /// <summary>
        /// Returns the wage type Code for irregular gross income entries.
        /// </summary>
        private static string IrregularGrossCode(PY_Contract.WageType x) => x.Code;

        /// <summary>
        /// Returns the wage type Code for irregular tax entries.
        /// </summary>
        private static string IrregularTaxCode(PY_Contract.WageType x) => x.Code;

        /// <summary>
        /// Compares against monthTaxCode, a field separate from the monthRegTaxCode used by the
        /// month-regular checks.
        /// </summary>
        private bool IsMonthTax(PY_Contract.WageType x) => x.Code == monthTaxCode;
        #endregion IrregularMonthly

        #region IrregularAnnualOnetime

        /// <summary>
        /// Annual amount as Number times Rate; Number 12 and Rate 1000 give 12000.
        /// </summary>
        private static decimal AnnualAmount(PY_Contract.WageType x) => x.Number * x.Rate;

        /// <summary>
        /// Exact match of Code against monthRegTaxCode, as in the other month-regular tax checks.
        /// </summary>
        private bool IsAnnualMonthRegTax(PY_Contract.WageType x) => x.Code == monthRegTaxCode;

        /// <summary>
        /// One-time amount as Number times Rate, computed the same way as AnnualAmount.
        /// </summary>
        private static decimal OnetimeAmount(PY_Contract.WageType x) => x.Number * x.Rate;

        /// <summary>
        /// Net wage types with Regular exactly "N"; together with IsRegularNet it covers only net
        /// types whose Regular flag is "Y" or "N".
        /// </summary>
        private static bool IsIrregularNet(PY_Contract.WageType x) => x.Configuration.Type == "N" && x.Configuration.Regular == "N";

        /// <summary>
        /// Keys cumulative rows by PayPeriodMonth text, so rows of one pay month fall into one
        /// group.
        /// </summary>
        private static string PayPeriodMonthKey(PY_Contract.PHRPYTR0301CUM x) => x.PayPeriodMonth;

        /// <summary>
        /// Keys cumulative rows by RunPeriodMonth, the month of the run rather than the pay period.
        /// </summary>
        private static string RunPeriodMonthKey(PY_Contract.PHRPYTR0301CUM x) => x.RunPeriodMonth;

        /// <summary>
        /// Returns Amount as the stored text; anything that adds these values up has to convert
        /// them to a number first.
        /// </summary>
        private static string CumulativeAmount(PY_Contract.PHRPYTR0301CUM x) => x.Amount;
        #endregion IrregularAnnualOnetime

        #region TaxAllowanceIrregular

        /// <summary>
        /// Instance method because it reads the taxAllowanceIrregularForce field; the comparison is
        /// exact and case-sensitive, and a row without a WageTypeDefinition key throws.
        /// </summary>
        private bool IsTaxAllowanceIrregularForce(Dictionary<string, object> x) =>x["WageTypeDefinition"].ToString() == taxAllowanceIrregularForce;
        #endregion TaxAllowanceIrregular
        #endregion Private Methods
    }
}

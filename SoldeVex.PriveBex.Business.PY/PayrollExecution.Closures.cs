/*
 * Turns configuration rows, held as string-keyed dictionaries, into PY_Contract.WageType entries
 * for one employee's payroll run, and supplies the predicates that decide which rows apply. In
 * SpecialDateScope, AttendanceScope and AbsenceScope, a predicate tests a rule row (a.y) against
 * the employee's assignment and payroll-basic rows held by EmployeeRunScope. A projection then
 * builds a WageType from the paired definition row (a.z). The small scope classes share state only
 * through their fields: back-references to EmployeeRunScope and ExecutionScope, plus one captured
 * value such as a code, a date row, a record or a WageType. Their methods take a single element
 * and return a bool or a new object, so they serve as per-element predicates and projections. Any
 * field a method reads must be set before that method is called.
 */
using System;
using System.Collections.Generic;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution
    {
        private sealed partial class EmployeeRunScope
        {
            /// <summary>
            /// Builds a WageType from one definition row y, taking Code, Description and Flag from
            /// the row and the period dates from this scope. Number starts at 25, Rate at 1 and
            /// Amount at 0. Flag is the first character of Valuation, and Substring(0, 1) throws
            /// ArgumentOutOfRangeException when Valuation is empty. Every key read here must exist,
            /// or the indexer throws KeyNotFoundException, and must hold a non-null value for
            /// ToString.
            /// </summary>
            public PY_Contract.WageType cib(Dictionary<string, object> y)
            {
                // Configuration copies the row column by column as text; only Percentage,
                // MinAmount, MaxAmount and WTGeneratedPercentage become decimals, parsed under the
                // current culture. MinAmount and MaxAmount fall back to "0" when empty, so ""
                // gives 0. An empty Percentage or WTGeneratedPercentage makes Convert.ToDecimal
                // throw FormatException.
                return new PY_Contract.WageType()
                {
                    Code = y["WageTypeDefinition"].ToString(),
                    Description = y["WTDefinitionDesc"].ToString(),
                    StartDate = this.stStartPeriod,
                    EndDate = this.stEndPeriod,
                    Flag = y["Valuation"].ToString().Substring(0, 1),
                    Number = 25M,
                    Rate = 1M,
                    Amount = 0M,
                    Configuration = new PY_Contract.PHRPYCU0300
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
                        WTGeneratedPercentage = Convert.ToDecimal(y["WTGeneratedPercentage"].ToString()),
                        WageTypeForeign = y["WageTypeForeign"].ToString(),
                        WTForeignConvType = y["WTForeignConvType"].ToString(),
                        Notes = y["Notes"].ToString(),
                        CreateBy = y["CreateBy"].ToString(),
                        CreateDate = y["CreateDate"].ToString(),
                        ChangeBy = y["ChangeBy"].ToString(),
                        ChangeDate = y["ChangeDate"].ToString(),
                    }
                };
            }

            /// <summary>
            /// Produces the same WageType as cib for the same row and scope, including Number 25
            /// and Rate 1. The two bodies are separate copies, so editing one leaves the other as
            /// it was.
            /// </summary>
            public PY_Contract.WageType cic(Dictionary<string, object> y)
            {
                return new PY_Contract.WageType()
                {
                    Code = y["WageTypeDefinition"].ToString(),
                    Description = y["WTDefinitionDesc"].ToString(),
                    StartDate = this.stStartPeriod,
                    EndDate = this.stEndPeriod,
                    Flag = y["Valuation"].ToString().Substring(0, 1),
                    Number = 25M,
                    Rate = 1M,
                    Amount = 0M,
                    Configuration = new PY_Contract.PHRPYCU0300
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
                        WTGeneratedPercentage = Convert.ToDecimal(y["WTGeneratedPercentage"].ToString()),
                        WageTypeForeign = y["WageTypeForeign"].ToString(),
                        WTForeignConvType = y["WTForeignConvType"].ToString(),
                        Notes = y["Notes"].ToString(),
                        CreateBy = y["CreateBy"].ToString(),
                        CreateDate = y["CreateDate"].ToString(),
                        ChangeBy = y["ChangeBy"].ToString(),
                        ChangeDate = y["ChangeDate"].ToString(),
                    }
                };
            }

            /// <summary>
            /// Maps the row in a.y column for column as cib does, but Number starts at 1 and Rate
            /// at 0 instead of 25 and 1. The decimal columns parse the same way, with the same "0"
            /// fallback for empty MinAmount and MaxAmount.
            /// </summary>
            public PY_Contract.WageType ToGeneratedWageType(Duo<PY_Contract.WageType, Dictionary<string, object>> a)
            {
                // Valuation[0] throws IndexOutOfRangeException when Valuation is empty, so every
                // row must carry at least one character there. The period dates come from EmployeeRunScope, not
                // from the row.
                return new PY_Contract.WageType()
                {
                    Code = a.y["WageTypeDefinition"].ToString(),
                    Description = a.y["WTDefinitionDesc"].ToString(),
                    Flag = a.y["Valuation"].ToString()[0].ToString(),
                    Number = 1M,
                    Rate = 0M,
                    Amount = 0M,
                    StartDate = this.stStartPeriod,
                    EndDate = this.stEndPeriod,
                    Configuration = new PY_Contract.PHRPYCU0300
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
                        Percentage = Convert.ToDecimal(a.y["Percentage"].ToString()),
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
                        WTGeneratedPercentage = Convert.ToDecimal(a.y["WTGeneratedPercentage"].ToString()),
                        WageTypeForeign = a.y["WageTypeForeign"].ToString(),
                        WTForeignConvType = a.y["WTForeignConvType"].ToString(),
                        Notes = a.y["Notes"].ToString(),
                        CreateBy = a.y["CreateBy"].ToString(),
                        CreateDate = a.y["CreateDate"].ToString(),
                        ChangeBy = a.y["ChangeBy"].ToString(),
                        ChangeDate = a.y["ChangeDate"].ToString(),
                    }
                };
            }

            /// <summary>
            /// True for a cumulation record whose PayPeriodMonth compares at or before
            /// monthBeforeAwalPeriodPay and whose WageType equals the execution's irregNetWTCode.
            /// The month test runs first and &amp;&amp; short-circuits, so the wage type is only
            /// compared for records that pass it.
            /// </summary>
            public bool IsEarlierIrregularNetCumulation(PY_Contract.PHRPYTR0301CUM x)
            {
                return x.PayPeriodMonth.CompareTo(this.monthBeforeAwalPeriodPay) <= 0 && x.WageType == this.executionScope.execution.irregNetWTCode;
            }
        }

        /// <summary>
        /// Captures one wage type code so that MatchesCode can test WageType entries against it.
        /// </summary>
        private sealed class WageTypeCodeScope
        {
            public EmployeeRunScope runScope;
            public ExecutionScope executionScope;
            /// <summary>
            /// The code that MatchesCode compares with; it must be assigned before the predicate is
            /// used.
            /// </summary>
            public string _wtCode;

            /// <summary>
            /// Uses string ==, so the match is ordinal and case-sensitive, and a null Code matches
            /// only a null _wtCode. A null x throws NullReferenceException.
            /// </summary>
            public bool MatchesCode(PY_Contract.WageType x)
            {
                return x.Code == _wtCode;
            }
        }

        /// <summary>
        /// Captures one additional WageType record; both methods test other entries by their Code
        /// against its Code.
        /// </summary>
        private sealed class AdditionalPayScope
        {
            public WageTypeCodeScope codeScope;
            public EmployeeRunScope runScope;
            public ExecutionScope executionScope;
            /// <summary>
            /// Must be set before either method runs, because both read its Code without a null
            /// check.
            /// </summary>
            public PY_Contract.WageType _firstRecordAdditional;

            /// <summary>
            /// Equality is ordinal and case-sensitive, so "ab" does not match "AB".
            /// </summary>
            public bool MatchesAdditionalCode(PY_Contract.WageType x)
            {
                return x.Code == _firstRecordAdditional.Code;
            }

            /// <summary>
            /// Same test as MatchesAdditionalCode.
            /// </summary>
            public bool IsReplacedByAdditional(PY_Contract.WageType x)
            {
                return x.Code == _firstRecordAdditional.Code;
            }
        }

        /// <summary>
        /// Links one special-date row (dateSpec) to the employee's run. The predicate picks rules
        /// for that row's DateType, and the projection turns a matched rule into a WageType dated
        /// on dateSpec["Date"].
        /// </summary>
        private sealed class SpecialDateScope
        {
            public EmployeeRunScope runScope;
            public ExecutionScope executionScope;
            /// <summary>
            /// Special-date row; the predicate reads its DateType and the projection reads its
            /// Date.
            /// </summary>
            public Dictionary<string, object> dateSpec;

            /// <summary>
            /// a.y is the rule row and a.z the wage-type definition row. A rule matches when its
            /// DateType equals dateSpec's and its WageTypeGenerated names a.z's WageTypeDefinition.
            /// Each employee and payroll column must equal the employee's value or be "*", and the
            /// grade must lie between PayrollGradeMin and PayrollGradeMax, where "*" leaves that
            /// side open.
            /// </summary>
            public bool IsMatchingSpecialDateRule(RuleWithDefinition<Dictionary<string, object>, Dictionary<string, object>> a)
            {
                // Grades and dates compare as strings with CompareTo. With bounds "2" to "9",
                // grade "10" fails, because "2" sorts after "10". String order matches date order
                // only for fixed-width, year-first text. Both date tests use stEndPeriod, so the
                // rule must be in force on the period's end date, that is StartDate <= stEndPeriod
                // <= EndDate.
                return (dateSpec["DateType"].ToString() == a.y["DateType"].ToString() && a.y["WageTypeGenerated"].ToString() == a.z["WageTypeDefinition"].ToString() && (a.y["EmployeeStatus"].ToString() == this.runScope.empAssignmentEffPayPeriod["EmployeeStatus"].ToString() || a.y["EmployeeStatus"].ToString() == "*") && (a.y["EmployeeSubType"].ToString() == this.runScope.empAssignmentEffPayPeriod["EmployeeSubType"].ToString() || a.y["EmployeeSubType"].ToString() == "*") && (a.y["EmployeeType"].ToString() == this.runScope.empAssignmentEffPayPeriod["EmployeeType"].ToString() || a.y["EmployeeType"].ToString() == "*") && (a.y["PayrollArea"].ToString() == this.runScope.payBasicEffPayPeriod["PayrollArea"].ToString() || a.y["PayrollArea"].ToString() == "*") && (a.y["PayrollClass"].ToString() == this.runScope.payBasicEffPayPeriod["PayrollClass"].ToString() || a.y["PayrollClass"].ToString() == "*") && (a.y["PayrollType"].ToString() == this.runScope.payBasicEffPayPeriod["PayrollType"].ToString() || a.y["PayrollType"].ToString() == "*") && (a.y["PayrollGradeMin"].ToString() == "*" || a.y["PayrollGradeMin"].ToString().CompareTo(this.runScope.payBasicEffPayPeriod["PayrollGrade"].ToString()) <= 0) && (a.y["PayrollGradeMax"].ToString() == "*" || a.y["PayrollGradeMax"].ToString().CompareTo(this.runScope.payBasicEffPayPeriod["PayrollGrade"].ToString()) >= 0) && a.y["StartDate"].ToString().CompareTo(this.runScope.stEndPeriod) <= 0 && !(a.y["EndDate"].ToString().CompareTo(this.runScope.stEndPeriod) < 0));
            }

            /// <summary>
            /// Pairs the rule row a.y with a new WageType built from the definition row a.z.
            /// StartDate and EndDate both take dateSpec["Date"], so the entry covers that single
            /// date, with Number 1, Rate 0 and Amount 0.
            /// </summary>
            public Pair<Dictionary<string, object>, PY_Contract.WageType> ToSpecialDateWageType(RuleWithDefinition<Dictionary<string, object>, Dictionary<string, object>> a)
            {
                // Percentage and WTGeneratedPercentage are unboxed with (decimal), which works
                // only when the stored object is a boxed decimal. A double, int or string there
                // throws InvalidCastException, unlike the Convert.ToDecimal parsing the other
                // builders use.
                return new Pair<Dictionary<string, object>, PY_Contract.WageType>(a.y, new PY_Contract.WageType()
                {
                    Code = a.z["WageTypeDefinition"].ToString(),
                    Configuration = new PY_Contract.PHRPYCU0300
                    {
                        StartDate = a.z["StartDate"].ToString(),
                        EndDate = a.z["EndDate"].ToString(),
                        WageTypeDefinition = a.z["WageTypeDefinition"].ToString(),
                        WTDefinitionDesc = a.z["WTDefinitionDesc"].ToString(),
                        CalculationDescription = a.z["CalculationDescription"].ToString(),
                        Sequence = a.z["Sequence"].ToString(),
                        GrossupSequence = a.z["GrossupSequence"].ToString(),
                        WageGroup = a.z["WageGroup"].ToString(),
                        Type = a.z["Type"].ToString(),
                        Regular = a.z["Regular"].ToString(),
                        Taxable = a.z["Taxable"].ToString(),
                        PreTax = a.z["PreTax"].ToString(),
                        Valuation = a.z["Valuation"].ToString(),
                        Overwrite = a.z["Overwrite"].ToString(),
                        IsPesangon = a.z["IsPesangon"].ToString(),
                        Base = a.z["Base"].ToString(),
                        Percentage = (decimal)a.z["Percentage"],
                        MinAmount = Convert.ToDecimal(!string.IsNullOrEmpty(a.z["MinAmount"].ToString()) ? a.z["MinAmount"].ToString() : "0"),
                        MaxAmount = Convert.ToDecimal(!string.IsNullOrEmpty(a.z["MaxAmount"].ToString()) ? a.z["MaxAmount"].ToString() : "0"),
                        AmountRangeMsgType = a.z["AmountRangeMsgType"].ToString(),
                        TaxSubsidy = a.z["TaxSubsidy"].ToString(),
                        Prorate1 = a.z["Prorate1"].ToString(),
                        Prorate2 = a.z["Prorate2"].ToString(),
                        Prorate3 = a.z["Prorate3"].ToString(),
                        ProrateType = a.z["ProrateType"].ToString(),
                        ProrateMethod = a.z["ProrateMethod"].ToString(),
                        DebitAcc = a.z["DebitAcc"].ToString(),
                        CreditAcc = a.z["CreditAcc"].ToString(),
                        BudgetAcc = a.z["BudgetAcc"].ToString(),
                        IncludeToBudget = a.z["IncludeToBudget"].ToString(),
                        IncludeToVacancyBudget = a.z["IncludeToVacancyBudget"].ToString(),
                        SPTNo = a.z["SPTNo"].ToString(),
                        RecapNo = a.z["RecapNo"].ToString(),
                        IsActive = a.z["IsActive"].ToString(),
                        Deduction = a.z["Deduction"].ToString(),
                        DeductionPercentage = a.z["DeductionPercentage"].ToString(),
                        WageTypeGenerated = a.z["WageTypeGenerated"].ToString(),
                        WTGeneratedPercentage = (decimal)a.z["WTGeneratedPercentage"],
                        WageTypeForeign = a.z["WageTypeForeign"].ToString(),
                        WTForeignConvType = a.z["WTForeignConvType"].ToString(),
                        Notes = a.z["Notes"].ToString(),
                        CreateBy = a.z["CreateBy"].ToString(),
                        CreateDate = a.z["CreateDate"].ToString(),
                        ChangeBy = a.z["ChangeBy"].ToString(),
                        ChangeDate = a.z["ChangeDate"].ToString(),
                    },
                    Description = a.z["WTDefinitionDesc"].ToString(),
                    StartDate = dateSpec["Date"].ToString(),
                    EndDate = dateSpec["Date"].ToString(),
                    Number = 1M,
                    Rate = 0M,
                    Amount = 0M,
                });
            }
        }

        /// <summary>
        /// Compares a row's PublicHoliday text with the PublicHoliday of the x element returned by
        /// cir.SchedulePair(). The classes an, ao, ap and aq repeat this test over other wrapper
        /// types.
        /// </summary>
        private sealed class am
        {
            public Triple<Duo<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> cir;

            public bool cis(Dictionary<string, object> a)
            {
                // Both values go through ToString, so the key must exist and be non-null on both
                // sides. Equality is ordinal and case-sensitive.
                return a["PublicHoliday"].ToString() == this.cir.SchedulePair().x["PublicHoliday"].ToString();
            }
        }

        /// <summary>
        /// Same PublicHoliday comparison as am, over the value held in cit.
        /// </summary>
        private sealed class an
        {
            public Quad<Duo<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> cit;

            public bool ciu(Dictionary<string, object> a)
            {
                return a["PublicHoliday"].ToString() == this.cit.SchedulePair().x["PublicHoliday"].ToString();
            }
        }

        /// <summary>
        /// Same PublicHoliday comparison as am, over the value held in civ.
        /// </summary>
        private sealed class ao
        {
            public Quin<Duo<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> civ;

            public bool ciw(Dictionary<string, object> a)
            {
                return a["PublicHoliday"].ToString() == this.civ.SchedulePair().x["PublicHoliday"].ToString();
            }
        }

        /// <summary>
        /// Same PublicHoliday comparison as am, over the value held in cix.
        /// </summary>
        private sealed class ap
        {
            public Sen<Duo<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> cix;

            public bool ciy(Dictionary<string, object> a)
            {
                return a["PublicHoliday"].ToString() == this.cix.SchedulePair().x["PublicHoliday"].ToString();
            }
        }

        /// <summary>
        /// Same PublicHoliday comparison as am, over the value held in ciz.
        /// </summary>
        private sealed class aq
        {
            public Set<Duo<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> ciz;

            public bool cja(Dictionary<string, object> a)
            {
                return a["PublicHoliday"].ToString() == this.ciz.SchedulePair().x["PublicHoliday"].ToString();
            }
        }

        /// <summary>
        /// Same PublicHoliday comparison, but SchedulePair is read on cjb without a call, unlike am
        /// through aq.
        /// </summary>
        private sealed class ar
        {
            public Ok<Duo<Dictionary<string, object>, Dictionary<string, object>>, Dictionary<string, object>> cjb;

            /// <summary>
            /// Same PublicHoliday match, read through cjb.SchedulePair.
            /// </summary>
            public bool cjc(Dictionary<string, object> a)
            {
                return a["PublicHoliday"].ToString() == cjb.SchedulePair.x["PublicHoliday"].ToString();
            }
        }

        /// <summary>
        /// Links one attendance record, attData, to the employee's run. The predicate selects
        /// active time-management rules for its AttendanceType, and the projection makes a one-day
        /// WageType on the record's StartDate.
        /// </summary>
        private sealed class AttendanceScope
        {
            public EmployeeRunScope runScope;
            public ExecutionScope executionScope;
            /// <summary>
            /// Attendance record; the predicate reads AttendanceType and the projection reads
            /// StartDate.
            /// </summary>
            public Dictionary<string, object> attData;

            /// <summary>
            /// Matches an attendance record against a time-management rule. TableReference must
            /// equal "PHRPA0019", the rule must be Active "1", and its TimeManagementType must
            /// equal the record's AttendanceType. The employee and payroll filters work as in
            /// SpecialDateScope.IsMatchingSpecialDateRule: exact value or "*", with string-ordered grade bounds. This predicate does
            /// not check the rule's StartDate or EndDate.
            /// </summary>
            public bool IsMatchingAttendanceRule(RuleWithDefinition<Dictionary<string, object>, Dictionary<string, object>> a)
            {
                // The rule's WageTypeGenerated must also equal a.z's WageTypeDefinition, which
                // pairs each rule with its own definition row. Active is compared with the text
                // "1", so a value such as "Y" or "true" rejects the rule.
                return (this.attData["AttendanceType"].ToString() == a.y["TimeManagementType"].ToString() && a.y["TableReference"].ToString().CompareTo("PHRPA0019") == 0 && a.y["WageTypeGenerated"].ToString() == a.z["WageTypeDefinition"].ToString() && (a.y["EmployeeStatus"].ToString() == this.runScope.empAssignmentEffPayPeriod["EmployeeStatus"].ToString() || a.y["EmployeeStatus"].ToString() == "*") && (a.y["EmployeeSubType"].ToString() == this.runScope.empAssignmentEffPayPeriod["EmployeeSubType"].ToString() || a.y["EmployeeSubType"].ToString() == "*") && (a.y["EmployeeType"].ToString() == this.runScope.empAssignmentEffPayPeriod["EmployeeType"].ToString() || a.y["EmployeeType"].ToString() == "*") && (a.y["PayrollArea"].ToString() == this.runScope.payBasicEffPayPeriod["PayrollArea"].ToString() || a.y["PayrollArea"].ToString() == "*") && (a.y["PayrollClass"].ToString() == this.runScope.payBasicEffPayPeriod["PayrollClass"].ToString() || a.y["PayrollClass"].ToString() == "*") && (a.y["PayrollType"].ToString() == this.runScope.payBasicEffPayPeriod["PayrollType"].ToString() || a.y["PayrollType"].ToString() == "*") && (a.y["PayrollGradeMin"].ToString() == "*" || a.y["PayrollGradeMin"].ToString().CompareTo(this.runScope.payBasicEffPayPeriod["PayrollGrade"].ToString()) <= 0) && (a.y["PayrollGradeMax"].ToString() == "*" || a.y["PayrollGradeMax"].ToString().CompareTo(this.runScope.payBasicEffPayPeriod["PayrollGrade"].ToString()) >= 0) && a.y["Active"].ToString() == "1");
            }

            /// <summary>
            /// StartDate and EndDate both take attData["StartDate"], so each entry spans only the
            /// attendance's start day. Number is 1, Rate 0 and Amount 0. An empty Percentage or
            /// WTGeneratedPercentage on a.z throws FormatException.
            /// </summary>
            public PY_Contract.WageType ToAttendanceWageType(RuleWithDefinition<Dictionary<string, object>, Dictionary<string, object>> a)
            {
                return new PY_Contract.WageType()
                {
                    Code = a.z["WageTypeDefinition"].ToString(),
                    Configuration = new PY_Contract.PHRPYCU0300
                    {
                        StartDate = a.z["StartDate"].ToString(),
                        EndDate = a.z["EndDate"].ToString(),
                        WageTypeDefinition = a.z["WageTypeDefinition"].ToString(),
                        WTDefinitionDesc = a.z["WTDefinitionDesc"].ToString(),
                        CalculationDescription = a.z["CalculationDescription"].ToString(),
                        Sequence = a.z["Sequence"].ToString(),
                        GrossupSequence = a.z["GrossupSequence"].ToString(),
                        WageGroup = a.z["WageGroup"].ToString(),
                        Type = a.z["Type"].ToString(),
                        Regular = a.z["Regular"].ToString(),
                        Taxable = a.z["Taxable"].ToString(),
                        PreTax = a.z["PreTax"].ToString(),
                        Valuation = a.z["Valuation"].ToString(),
                        Overwrite = a.z["Overwrite"].ToString(),
                        IsPesangon = a.z["IsPesangon"].ToString(),
                        Base = a.z["Base"].ToString(),
                        Percentage = Convert.ToDecimal(a.z["Percentage"].ToString()),
                        MinAmount = Convert.ToDecimal(!string.IsNullOrEmpty(a.z["MinAmount"].ToString()) ? a.z["MinAmount"].ToString() : "0"),
                        MaxAmount = Convert.ToDecimal(!string.IsNullOrEmpty(a.z["MaxAmount"].ToString()) ? a.z["MaxAmount"].ToString() : "0"),
                        AmountRangeMsgType = a.z["AmountRangeMsgType"].ToString(),
                        TaxSubsidy = a.z["TaxSubsidy"].ToString(),
                        Prorate1 = a.z["Prorate1"].ToString(),
                        Prorate2 = a.z["Prorate2"].ToString(),
                        Prorate3 = a.z["Prorate3"].ToString(),
                        ProrateType = a.z["ProrateType"].ToString(),
                        ProrateMethod = a.z["ProrateMethod"].ToString(),
                        DebitAcc = a.z["DebitAcc"].ToString(),
                        CreditAcc = a.z["CreditAcc"].ToString(),
                        BudgetAcc = a.z["BudgetAcc"].ToString(),
                        IncludeToBudget = a.z["IncludeToBudget"].ToString(),
                        IncludeToVacancyBudget = a.z["IncludeToVacancyBudget"].ToString(),
                        SPTNo = a.z["SPTNo"].ToString(),
                        RecapNo = a.z["RecapNo"].ToString(),
                        IsActive = a.z["IsActive"].ToString(),
                        Deduction = a.z["Deduction"].ToString(),
                        DeductionPercentage = a.z["DeductionPercentage"].ToString(),
                        WageTypeGenerated = a.z["WageTypeGenerated"].ToString(),
                        WTGeneratedPercentage = Convert.ToDecimal(a.z["WTGeneratedPercentage"].ToString()),
                        WageTypeForeign = a.z["WageTypeForeign"].ToString(),
                        WTForeignConvType = a.z["WTForeignConvType"].ToString(),
                        Notes = a.z["Notes"].ToString(),
                        CreateBy = a.z["CreateBy"].ToString(),
                        CreateDate = a.z["CreateDate"].ToString(),
                        ChangeBy = a.z["ChangeBy"].ToString(),
                        ChangeDate = a.z["ChangeDate"].ToString(),
                    },
                    Description = a.z["WTDefinitionDesc"].ToString(),
                    StartDate = this.attData["StartDate"].ToString(),
                    EndDate = this.attData["StartDate"].ToString(),
                    Number = 1M,
                    Rate = 0M,
                    Amount = 0M
                };
            }
        }

        /// <summary>
        /// Holds one WageType built for an attendance; HasSameCode finds entries carrying the same
        /// Code.
        /// </summary>
        private sealed class AttendanceEntryScope
        {
            public AttendanceScope attendance;
            public EmployeeRunScope runScope;
            public ExecutionScope executionScope;
            public PY_Contract.WageType item;

            public bool HasSameCode(PY_Contract.WageType x)
            {
                // Ordinal, case-sensitive comparison; item must be set, or reading item.Code
                // throws NullReferenceException.
                return (x.Code == item.Code);
            }
        }

        /// <summary>
        /// Links one absence record, absenceData, to the employee's run, for matching
        /// time-management rules and building WageType entries over the absence dates.
        /// </summary>
        private sealed class AbsenceScope
        {
            public EmployeeRunScope runScope;
            public ExecutionScope executionScope;
            /// <summary>
            /// Absence record; read for AbsenceType, StartDate, EndDate and TotalAbsenceTaken.
            /// </summary>
            public Dictionary<string, object> absenceData;

            /// <summary>
            /// Same matching as AttendanceScope.IsMatchingAttendanceRule, but for absence records. TableReference must be
            /// "PHRPA0018", and the rule's TimeManagementType is compared with AbsenceType.
            /// </summary>
            public bool IsMatchingAbsenceRule(RuleWithDefinition<Dictionary<string, object>, Dictionary<string, object>> a)
            {
                // The grade bounds follow string order. With PayrollGradeMin "A" and
                // PayrollGradeMax "C", grade "B" passes and "D" fails. With numeric text, "2" to
                // "9" rejects grade "10".
                return (this.absenceData["AbsenceType"].ToString() == a.y["TimeManagementType"].ToString() && a.y["TableReference"].ToString().CompareTo("PHRPA0018") == 0 && a.y["WageTypeGenerated"].ToString() == a.z["WageTypeDefinition"].ToString() && (a.y["EmployeeStatus"].ToString() == this.runScope.empAssignmentEffPayPeriod["EmployeeStatus"].ToString() || a.y["EmployeeStatus"].ToString() == "*") && (a.y["EmployeeSubType"].ToString() == this.runScope.empAssignmentEffPayPeriod["EmployeeSubType"].ToString() || a.y["EmployeeSubType"].ToString() == "*") && (a.y["EmployeeType"].ToString() == this.runScope.empAssignmentEffPayPeriod["EmployeeType"].ToString() || a.y["EmployeeType"].ToString() == "*") && (a.y["PayrollArea"].ToString() == this.runScope.payBasicEffPayPeriod["PayrollArea"].ToString() || a.y["PayrollArea"].ToString() == "*") && (a.y["PayrollClass"].ToString() == this.runScope.payBasicEffPayPeriod["PayrollClass"].ToString() || a.y["PayrollClass"].ToString() == "*") && (a.y["PayrollType"].ToString() == this.runScope.payBasicEffPayPeriod["PayrollType"].ToString() || a.y["PayrollType"].ToString() == "*") && (a.y["PayrollGradeMin"].ToString() == "*" || a.y["PayrollGradeMin"].ToString().CompareTo(this.runScope.payBasicEffPayPeriod["PayrollGrade"].ToString()) <= 0) && (a.y["PayrollGradeMax"].ToString() == "*" || a.y["PayrollGradeMax"].ToString().CompareTo(this.runScope.payBasicEffPayPeriod["PayrollGrade"].ToString()) >= 0) && a.y["Active"].ToString() == "1");
            }

            /// <summary>
            /// Unlike the attendance projection, StartDate and EndDate come from the absence
            /// record's own StartDate and EndDate, so the entry spans the whole absence. Rate and
            /// Amount start at 0.
            /// </summary>
            public PY_Contract.WageType ToAbsenceWageType(RuleWithDefinition<Dictionary<string, object>, Dictionary<string, object>> a)
            {
                // For Number, NumberType "FIX" uses NumberFix, so "2" gives 2 whatever was taken.
                // Otherwise a blank or whitespace TotalAbsenceTaken gives -1, and "3.5" gives 3.5
                // under a culture that uses '.' for decimals. Non-numeric text in either column
                // throws FormatException.
                return new PY_Contract.WageType()
                {
                    Code = a.z["WageTypeDefinition"].ToString(),
                    Configuration = new PY_Contract.PHRPYCU0300
                    {
                        StartDate = a.z["StartDate"].ToString(),
                        EndDate = a.z["EndDate"].ToString(),
                        WageTypeDefinition = a.z["WageTypeDefinition"].ToString(),
                        WTDefinitionDesc = a.z["WTDefinitionDesc"].ToString(),
                        CalculationDescription = a.z["CalculationDescription"].ToString(),
                        Sequence = a.z["Sequence"].ToString(),
                        GrossupSequence = a.z["GrossupSequence"].ToString(),
                        WageGroup = a.z["WageGroup"].ToString(),
                        Type = a.z["Type"].ToString(),
                        Regular = a.z["Regular"].ToString(),
                        Taxable = a.z["Taxable"].ToString(),
                        PreTax = a.z["PreTax"].ToString(),
                        Valuation = a.z["Valuation"].ToString(),
                        Overwrite = a.z["Overwrite"].ToString(),
                        IsPesangon = a.z["IsPesangon"].ToString(),
                        Base = a.z["Base"].ToString(),
                        Percentage = Convert.ToDecimal(a.z["Percentage"].ToString()),
                        MinAmount = Convert.ToDecimal(!string.IsNullOrEmpty(a.z["MinAmount"].ToString()) ? a.z["MinAmount"].ToString() : "0"),
                        MaxAmount = Convert.ToDecimal(!string.IsNullOrEmpty(a.z["MaxAmount"].ToString()) ? a.z["MaxAmount"].ToString() : "0"),
                        AmountRangeMsgType = a.z["AmountRangeMsgType"].ToString(),
                        TaxSubsidy = a.z["TaxSubsidy"].ToString(),
                        Prorate1 = a.z["Prorate1"].ToString(),
                        Prorate2 = a.z["Prorate2"].ToString(),
                        Prorate3 = a.z["Prorate3"].ToString(),
                        ProrateType = a.z["ProrateType"].ToString(),
                        ProrateMethod = a.z["ProrateMethod"].ToString(),
                        DebitAcc = a.z["DebitAcc"].ToString(),
                        CreditAcc = a.z["CreditAcc"].ToString(),
                        BudgetAcc = a.z["BudgetAcc"].ToString(),
                        IncludeToBudget = a.z["IncludeToBudget"].ToString(),
                        IncludeToVacancyBudget = a.z["IncludeToVacancyBudget"].ToString(),
                        SPTNo = a.z["SPTNo"].ToString(),
                        RecapNo = a.z["RecapNo"].ToString(),
                        IsActive = a.z["IsActive"].ToString(),
                        Deduction = a.z["Deduction"].ToString(),
                        DeductionPercentage = a.z["DeductionPercentage"].ToString(),
                        WageTypeGenerated = a.z["WageTypeGenerated"].ToString(),
                        WTGeneratedPercentage = Convert.ToDecimal(a.z["WTGeneratedPercentage"].ToString()),
                        WageTypeForeign = a.z["WageTypeForeign"].ToString(),
                        WTForeignConvType = a.z["WTForeignConvType"].ToString(),
                        Notes = a.z["Notes"].ToString(),
                        CreateBy = a.z["CreateBy"].ToString(),
                        CreateDate = a.z["CreateDate"].ToString(),
                        ChangeBy = a.z["ChangeBy"].ToString(),
                        ChangeDate = a.z["ChangeDate"].ToString(),
                    },
                    Description = a.z["WTDefinitionDesc"].ToString(),
                    StartDate = this.absenceData["StartDate"].ToString(),
                    EndDate = this.absenceData["EndDate"].ToString(),
                    Number = a.y["NumberType"].ToString() == "FIX" ? Convert.ToDecimal(a.y["NumberFix"].ToString()) :
                            String.IsNullOrWhiteSpace(this.absenceData["TotalAbsenceTaken"].ToString()) ? -1.0M :
                            Convert.ToDecimal(this.absenceData["TotalAbsenceTaken"].ToString()),
                    Rate = 0M,
                    Amount = 0M
                };
            }
        }

        /// <summary>
        /// Holds one WageType built for an absence; HasSameCode finds entries with the same Code.
        /// </summary>
        private sealed class AbsenceEntryScope
        {
            public AbsenceScope absence;
            public EmployeeRunScope runScope;
            public ExecutionScope executionScope;
            public PY_Contract.WageType item;

            public bool HasSameCode(PY_Contract.WageType x)
            {
                // Ordinal, case-sensitive comparison; item must be set before the predicate is
                // used.
                return (x.Code == item.Code);
            }
        }

        /// <summary>
        /// Holds one WageType built for a special date; HasSameCode finds entries with the same
        /// Code.
        /// </summary>
        private sealed class SpecialDateEntryScope
        {
            public EmployeeRunScope runScope;
            public ExecutionScope executionScope;
            public PY_Contract.WageType item;

            public bool HasSameCode(PY_Contract.WageType x)
            {
                // Ordinal, case-sensitive comparison; a null x or item throws
                // NullReferenceException.
                return x.Code == item.Code;
            }
        }
    }
}

using System.Collections.Generic;

namespace SoldeVex.PriveBex.Business.PY
{
    /// <summary>
    /// The closure and anonymous-type carriers that PayrollExecution.Selectors, .TaxSelectors and .Closures use:
    /// each holds just the members those files read.
    /// </summary>
    public partial class PayrollExecution
    {
        // Closure of the per-employee run (PayrollExecution.Closures.cs): the locals its lambdas read.
        private sealed partial class EmployeeRunScope
        {
            // The closure that captured the PayrollExecution instance.
            public ExecutionScope executionScope;
            // The employee's assignment row (PHRPA0002) in force in the pay period.
            public Dictionary<string, object> empAssignmentEffPayPeriod;
            // The employee's payroll attributes row (PHRPA0003) in force in the pay period.
            public Dictionary<string, object> payBasicEffPayPeriod;
            // The last month before the annualisation start, compared with PHRPYTR0301CUM.PayPeriodMonth.
            public string monthBeforeAwalPeriodPay;
            // First and last day of the pay period (yyyyMMdd).
            public string stStartPeriod;
            public string stEndPeriod;
        }

        // Closure holding the PayrollExecution instance that the closures of PayrollExecution.Closures.cs reach through execution.
        private sealed class ExecutionScope
        {
            // The captured PayrollExecution instance.
            public PayrollExecution execution;
        }

        // Anonymous-type carrier of a salary row paired with its wage type definition row (PairWageTypeDefinition).
        private sealed class WageTypeDefinitionPair<T1, T2>
        {
            public readonly T1 x;
            public readonly T2 y;
            // Builds the pair from its two rows.
            public WageTypeDefinitionPair(T1 x, T2 y)
            {
                this.x = x;
                this.y = y;
            }
        }

        // Anonymous-type carrier of a schedule pair with its day type row (PairPersonalDayWithDayType): SchedulePair() the pair, z the day type.
        private sealed class PersonalDayWithDayType<T1, T2>
        {
            private readonly T1 first;
            public readonly T2 z;
            // Builds the carrier from the schedule pair and the day type row.
            public PersonalDayWithDayType(T1 first, T2 z)
            {
                this.first = first;
                this.z = z;
            }
            // The schedule pair.
            public T1 SchedulePair()
            {
                return first;
            }
        }

        // Anonymous-type carrier of a schedule pair with its day type row (PairDayType2): SchedulePair() the pair, z the day type.
        private sealed class n<T1, T2>
        {
            private readonly T1 first;
            public readonly T2 z;
            // Builds the carrier from the schedule pair and the day type row.
            public n(T1 first, T2 z)
            {
                this.first = first;
                this.z = z;
            }
            // The schedule pair.
            public T1 SchedulePair()
            {
                return first;
            }
        }

        // Anonymous-type carrier of a schedule pair with its day type row (PairCalendarDayWithDayType): SchedulePair() the pair, z the day type.
        private sealed class CalendarDayWithDayType<T1, T2>
        {
            private readonly T1 first;
            public readonly T2 z;
            // Builds the carrier from the schedule pair and the day type row.
            public CalendarDayWithDayType(T1 first, T2 z)
            {
                this.first = first;
                this.z = z;
            }
            // The schedule pair.
            public T1 SchedulePair()
            {
                return first;
            }
        }

        // Anonymous-type carrier of a schedule pair with its day type row (PairDayType4).
        private sealed class p<T1, T2>
        {
            public readonly T1 x;
            public readonly T2 z;
            // Builds the carrier from the schedule pair and the day type row.
            public p(T1 x, T2 z)
            {
                this.x = x;
                this.z = z;
            }
        }

        // Anonymous-type carrier of a pair (PayrollExecution.TaxSelectors.cs, .Closures.cs): x the first value, y the second.
        private sealed class Pair<T1, T2>
        {
            public readonly T1 x;
            public readonly T2 y;
            // Builds the pair from its two values.
            public Pair(T1 x, T2 y)
            {
                this.x = x;
                this.y = y;
            }
        }

        // Anonymous-type carrier of a wage type or row with its configuration row (EmployeeRunScope.ToGeneratedWageType): x and y.
        private sealed class Duo<T1, T2>
        {
            public readonly T1 x;
            public readonly T2 y;
            // Builds the pair from its two values.
            public Duo(T1 x, T2 y)
            {
                this.x = x;
                this.y = y;
            }
        }

        // Anonymous-type carrier of a time-management rule row (y) with its wage type definition row (z).
        private sealed class RuleWithDefinition<T1, T2>
        {
            public readonly T1 y;
            public readonly T2 z;
            // Builds the carrier from the rule row and the definition row.
            public RuleWithDefinition(T1 y, T2 z)
            {
                this.y = y;
                this.z = z;
            }
        }

        // Anonymous-type carrier of a schedule pair with its holiday row (am.cir): SchedulePair() the pair, z the row.
        private sealed class Triple<T1, T2>
        {
            private readonly T1 first;
            public readonly T2 z;
            // Builds the carrier from the schedule pair and the row.
            public Triple(T1 first, T2 z)
            {
                this.first = first;
                this.z = z;
            }
            // The schedule pair.
            public T1 SchedulePair()
            {
                return first;
            }
        }

        // Anonymous-type carrier of a schedule pair with its holiday row (an.cit): SchedulePair() the pair, z the row.
        private sealed class Quad<T1, T2>
        {
            private readonly T1 first;
            public readonly T2 z;
            // Builds the carrier from the schedule pair and the row.
            public Quad(T1 first, T2 z)
            {
                this.first = first;
                this.z = z;
            }
            // The schedule pair.
            public T1 SchedulePair()
            {
                return first;
            }
        }

        // Anonymous-type carrier of a schedule pair with its holiday row (ao.civ): SchedulePair() the pair, z the row.
        private sealed class Quin<T1, T2>
        {
            private readonly T1 first;
            public readonly T2 z;
            // Builds the carrier from the schedule pair and the row.
            public Quin(T1 first, T2 z)
            {
                this.first = first;
                this.z = z;
            }
            // The schedule pair.
            public T1 SchedulePair()
            {
                return first;
            }
        }

        // Anonymous-type carrier of a schedule pair with its holiday row (ap.cix): SchedulePair() the pair, z the row.
        private sealed class Sen<T1, T2>
        {
            private readonly T1 first;
            public readonly T2 z;
            // Builds the carrier from the schedule pair and the row.
            public Sen(T1 first, T2 z)
            {
                this.first = first;
                this.z = z;
            }
            // The schedule pair.
            public T1 SchedulePair()
            {
                return first;
            }
        }

        // Anonymous-type carrier of a schedule pair with its holiday row (aq.ciz): SchedulePair() the pair, z the row.
        private sealed class Set<T1, T2>
        {
            private readonly T1 first;
            public readonly T2 z;
            // Builds the carrier from the schedule pair and the row.
            public Set(T1 first, T2 z)
            {
                this.first = first;
                this.z = z;
            }
            // The schedule pair.
            public T1 SchedulePair()
            {
                return first;
            }
        }

        // Anonymous-type carrier of a schedule pair with its holiday row (ar.cjb): SchedulePair the pair, z the row.
        private sealed class Ok<T1, T2>
        {
            // The schedule pair.
            public T1 SchedulePair { get; private set; }
            public readonly T2 z;
            // Builds the carrier from the schedule pair and the row.
            public Ok(T1 schedulePair, T2 z)
            {
                this.SchedulePair = schedulePair;
                this.z = z;
            }
        }
    }
}

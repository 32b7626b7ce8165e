using System.Linq;
using SoldeVex.PriveBex.Business.PY;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;
using Xunit;

namespace PriveBex.Tests
{
    /// <summary>
    /// The steps PY.PayrollExecution joins besides the recurring pay, on pay group MONTHLY of tests/data/sample.sql, period
    /// 202401 (TK/0: PTKP 54,000,000; 5% to 60,000,000, then 15%): 20000021 a one-off bonus, 20000022 a generated wage
    /// type, 20000023 a deduction and 20000024 a tax subsidy; 20000071 a wage type in dollars and 20000072 a hire.
    /// </summary>
    [Collection("Database")]
    public class PayrollRunStepsTests : IClassFixture<PayrollRunStepsTests.RealRun>
    {
        /// <summary>One real run of the four employees and one of 20000071..20000072, whose stored lines the tests read.</summary>
        public sealed class RealRun
        {
            public readonly SolreraResult Result = new SolreraResult();
            public readonly SolreraResult OtherResult = new SolreraResult();

            public RealRun()
            {
                UserData.SignIn(new UserData { UserName = "ADMIN", Token = "payroll-steps-token", LangId = "EN" });
                new PY().PayrollExecution("202401", "MONTHLY", "", "", "", "20000021", "20000024", "0", false, "", "", false, "payroll-steps-token", "", ref Result);
                new PY().PayrollExecution("202401", "MONTHLY", "", "", "", "20000071", "20000072", "0", false, "", "", false, "payroll-steps-token", "", ref OtherResult);
            }
        }

        private readonly RealRun realRun;

        public PayrollRunStepsTests(RealRun realRun)
        {
            this.realRun = realRun;
        }

        /// <summary>The decoded amounts of the employee's stored 01/2024 lines (table PHRPYTR0301 or PHRPYTR0301CUM) of the wage types.</summary>
        private static decimal[] Amounts(string empID, string table, params string[] wageTypes) => wageTypes.Select(w => DatabaseFixture.Amounts(table, empID, w).Single()).ToArray();

        [Fact]
        public void OneOffPaymentIsIrregularIncome()
        {
            // Basic pay 8,000,000 and a bonus of 5,000,000: functional cost 400,000 regular, 100,000 irregular (500,000 in
            // all); a year of 7,600,000 less PTKP is 37,200,000 (tax 1,860,000), with the bonus's 4,900,000 42,100,000
            // (2,105,000): the bonus's tax is the difference, 245,000, the month's tax 155,000 + 245,000.
            Assert.Equal("PY0000", realRun.Result.message.id);
            Assert.Equal(new[] { 5000000m, 5000000m, 4900000m, 245000m, 400000m, 12600000m }, Amounts("20000021", "PHRPYTR0301", "5201", "9012", "9033", "9060", "9062", "9072"));
            Assert.Equal(new[] { 5000000m, 5000000m }, Amounts("20000021", "PHRPYTR0301CUM", "5201", "9012"));
        }

        [Fact]
        public void GeneratedWageTypeTakesItsPercentage()
        {
            // 25% of the shift allowance 1,000,000, in the regular gross with it.
            Assert.Equal(new[] { 250000m, 8250000m }, Amounts("20000022", "PHRPYTR0301", "5203", "9010"));
        }

        [Fact]
        public void DeductionTakesItsPercentageOfTheSource()
        {
            // 2% of the basic pay 6,000,000, deducted after tax (60,000).
            Assert.Equal(new[] { 120000m, 120000m, 5820000m }, Amounts("20000023", "PHRPYTR0301", "5204", "9071", "9072"));
        }

        [Fact]
        public void TaxSubsidyIsGrossedUpToTheTax()
        {
            // The allowance is the month's regular tax on the basic pay 10,000,000 and itself: 294,112 (a year of
            // 9,794,112 less PTKP is 63,529,000 after rounding), carried apart from the regular net income, so the
            // employee takes home the basic pay.
            Assert.Equal(new[] { 294112m, 294112m, 0m, 10000000m }, Amounts("20000024", "PHRPYTR0301", "5205", "9061", "9011", "9072"));
        }

        [Fact]
        public void ForeignCurrencyWageTypeIsConvertedAtItsRate()
        {
            // 100 dollars at 15,000 rupiah a dollar; the copy under the foreign wage type 5702 keeps the dollars.
            Assert.Equal("PY0000", realRun.OtherResult.message.id);
            Assert.Equal(new[] { 1500000m, 100m }, Amounts("20000071", "PHRPYTR0301", "5701", "5702"));
        }

        [Fact]
        public void HireIsAnnualisedOverTheYear()
        {
            // Hired on 15 January (movement reason 01), annualised on his own assignment, not 20000071's of the same run:
            // 12,000,000 x 17/31 = 6,580,645, its 95% over twelve months 75,019,356; less PTKP 21,019,000 after rounding
            // (tax 1,050,950), the month's tax a twelfth of it.
            Assert.Equal(new[] { 75019356m, 87579m }, Amounts("20000072", "PHRPYTR0301", "9040", "9062"));
        }
    }
}

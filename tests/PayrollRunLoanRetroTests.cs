using System.Globalization;
using System.Linq;
using SoldeVex.PriveBex.Business.PY;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;
using Xunit;

namespace PriveBex.Tests
{
    /// <summary>
    /// Loans, severance tax and retro of PY.PayrollExecution on pay group MONTHLY of tests/data/sample.sql (issue 12 block),
    /// employees 20000031 (car loan), 20000032 (severance) and 20000033 (retro), all TK/0; 20000073 and 20000074 (issue 22,
    /// 23 block) a retro with a wage type defined from February and a second month.
    /// </summary>
    [Collection("Database")]
    public class PayrollRunLoanRetroTests : IClassFixture<PayrollRunLoanRetroTests.JanuaryRun>
    {
        private const string Token = "payroll-run-token";

        static PayrollRunLoanRetroTests()
        {
            UserData.SignIn(new UserData { UserName = "ADMIN", Token = Token, LangId = "EN" });
        }

        /// <summary>The real run of 01/2024 for the three employees, which the tests read.</summary>
        public sealed class JanuaryRun
        {
            public readonly SolreraResult Result = Run("202401", "20000031", "20000033", false);
        }

        private readonly JanuaryRun januaryRun;

        public PayrollRunLoanRetroTests(JanuaryRun januaryRun)
        {
            this.januaryRun = januaryRun;
        }

        private static SolreraResult Run(string period, string empIDStart, string empIDEnd, bool forceRetro)
        {
            var result = new SolreraResult();
            new PY().PayrollExecution(period, "MONTHLY", "", "", "", empIDStart, empIDEnd, "0", forceRetro, forceRetro ? "01" : "", forceRetro ? "2024" : "",
                false, Token, "", ref result);
            return result;
        }

        private static decimal Amount(string empID, string wageType) => DatabaseFixture.Amounts("PHRPYTR0301", empID, wageType, "01", "01").Single();

        [Fact]
        public void LoanPaymentAndRepaymentAreAccumulated()
        {
            Assert.Equal("PY0000", januaryRun.Result.message.id);
            // Paid 12,000,000 on 15 January; the January instalment repays 1,000,000 principal and 100,000 interest, 11,000,000 left.
            Assert.Equal(new[] { 12000000m, 1000000m, 100000m, 11000000m }, new[] { "5301", "5303", "5304", "5305" }.Select(w => Amount("20000031", w)));
            // The payment is non-taxable income (NTI), the repayment the other deductions (TD): take-home pay 7,000,000 + 12,000,000
            // less PPh21 107,500 (5% of 7,000,000 x 95% x 12 - 54,000,000, a twelfth) less 1,100,000.
            Assert.Equal(new[] { 12000000m, 1100000m, 17792500m }, new[] { "9014", "9071", "9072" }.Select(w => Amount("20000031", w)));
        }

        [Fact]
        public void SeveranceIsTaxedOnItsOwnBrackets()
        {
            // 120,000,000: 50,000,000 at 0%, 50,000,000 at 5% and 20,000,000 at 15%.
            Assert.Equal(5500000m, Amount("20000032", "9080"));
            // It is total income, outside the annual taxable income of the regular pay (6,000,000 x 95% x 12 - 54,000,000), and its tax a deduction.
            Assert.Equal(new[] { 126000000m, 14400000m, 60000m, 5500000m, 120440000m }, new[] { "9015", "9043", "9062", "9071", "9072" }.Select(w => Amount("20000032", w)));
        }

        [Fact]
        public void RetroRecalculatesJanuaryAndStoresTheDifferences()
        {
            DatabaseFixture.Execute("UPDATE PHRPA0004 SET Amount = TO_BASE64('5500000') WHERE EmployeeID = '20000033' AND WageType = '1001'");
            DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202402' WHERE PayrollGroup = 'MONTHLY'");
            try
            {
                Assert.Equal("PY0000", Run("202402", "20000033", "20000033", true).message.id);
                // January again with basic pay 5,500,000 instead of 5,000,000: PPh21 36,250 instead of 12,500.
                Assert.Equal(new[] { 500000m, 25000m, 5700000m, 23750m, 476250m },
                    new[] { "1001", "9030", "9043", "9062", "9072" }.Select(w => DatabaseFixture.Amounts("PHRPYTR0301RET", "20000033", w, "01", "02").Single()));
                Assert.Empty(DatabaseFixture.Amounts("PHRPYTR0301RET", "20000033", "9042", "01", "02"));
                // February's pay, and its cumulation on the recalculated January.
                Assert.Equal(5500000m, DatabaseFixture.Amounts("PHRPYTR0301", "20000033", "1001", "02", "02").Single());
                Assert.Equal(11000000m, DatabaseFixture.Amounts("PHRPYTR0301CUM", "20000033", "1001", "02", "02").Single());
            }
            finally
            {
                DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202401' WHERE PayrollGroup = 'MONTHLY'");
                DatabaseFixture.Execute("UPDATE PHRPA0004 SET Amount = TO_BASE64('5000000') WHERE EmployeeID = '20000033' AND WageType = '1001'");
            }
        }

        [Fact]
        public void RetroKeepsTheWageTypesOfTheLaterMonth()
        {
            DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202402' WHERE PayrollGroup = 'MONTHLY'");
            try
            {
                Assert.Equal("PY0000", Run("202402", "20000073", "20000073", true).message.id);
                // January is calculated again first; February still cumulates the housing allowance into 5712, defined from February.
                Assert.Equal(1000000m, DatabaseFixture.Amounts("PHRPYTR0301", "20000073", "5712", "02", "02").Single());
            }
            finally
            {
                DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202401' WHERE PayrollGroup = 'MONTHLY'");
            }
        }

        [Fact]
        public void SecondMonthReadsTheStoredAmountsInAnyCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // A comma-decimal culture, as on a server set to Indonesian.
            CultureInfo.CurrentCulture = new CultureInfo("id-ID");
            try
            {
                Assert.Equal("PY0000", Run("202401", "20000074", "20000074", false).message.id);
                DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202402' WHERE PayrollGroup = 'MONTHLY'");
                Assert.Equal("PY0000", Run("202402", "20000074", "20000074", false).message.id);
                // The same pay in both months, so the same PPh21: 5% of 10,000,000 x 95% x 12 - 54,000,000, a twelfth.
                Assert.Equal(new[] { 250000m, 250000m }, new[] { "01", "02" }.Select(m => DatabaseFixture.Amounts("PHRPYTR0301", "20000074", "9062", m, m).Single()));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202401' WHERE PayrollGroup = 'MONTHLY'");
            }
        }
    }
}

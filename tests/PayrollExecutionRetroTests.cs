using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Business.PY;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;
using Xunit;

namespace PriveBex.Tests
{
    /// <summary>
    /// PayrollExecution.PayrollRunExecution on employees 20000051..20000053 of tests/data/sample.sql (pay group MONTHLY,
    /// TK/0): the severance tax, taxed apart from PPh21 by the severance brackets, and the retro recalculation of 01/2024
    /// in the run of 02/2024 after 20000052's basic pay is raised from 7,000,000 to 8,000,000 from 1 January.
    /// </summary>
    [Collection("Database")]
    public class PayrollExecutionRetroTests : IClassFixture<PayrollExecutionRetroTests.JanuaryRun>
    {
        private const string Token = "payroll-retro-token";
        private static readonly UserData User = UserData.SignIn(new UserData { UserName = "ADMIN", Token = Token, LangId = "EN" });

        /// <summary>The run of 01/2024, whose stored lines the tests read and the retro run compares with.</summary>
        public sealed class JanuaryRun
        {
            private readonly UserData signedIn = User;
            public readonly SolreraResult Result = Run("202401", "20000051", "20000053");
        }

        private readonly JanuaryRun januaryRun;

        public PayrollExecutionRetroTests(JanuaryRun januaryRun)
        {
            this.januaryRun = januaryRun;
        }

        private static SolreraResult Run(string period, string empIDStart, string empIDEnd, bool forceRetro = false)
        {
            var param = new Dictionary<string, object>
            {
                ["period"] = period, ["payGroup"] = "MONTHLY", ["empArea"] = "", ["empType"] = "", ["empSubType"] = "",
                ["empIDStart"] = empIDStart, ["empIDEnd"] = empIDEnd, ["payrollStatus"] = "0", ["forceRetro"] = forceRetro,
                ["forceRetroMonth"] = forceRetro ? "01" : "", ["forceRetroYear"] = forceRetro ? "2024" : "", ["simulate"] = false, ["Token"] = Token
            };
            var result = new SolreraResult();
            new PayrollExecution().PayrollRunExecution(param, ref result);
            return result;
        }

        /// <summary>
        /// 150,000,000 of taxable severance: 50,000,000 at 0%, 50,000,000 at 5% and 50,000,000 at 15% give 10,000,000 (9080),
        /// deducted from take-home pay; 20000051's 10,000,000 compensation of rights is severance not taxed. The PPh21 is
        /// that of the basic pay alone (0.75% of 6,000,000), and the severance tax is no pre-tax deduction: the regular
        /// taxable income 9032 is the basic pay less the functional cost (5%). 20000053's net severance gets the tax back as
        /// allowance (9081). Total income: 6,000,000 + 150,000,000 + 10,000,000 (the compensation, or the allowance);
        /// take-home pay less PPh21 and the severance tax.
        /// </summary>
        [Theory]
        [InlineData("20000051", new double[0])]
        [InlineData("20000053", new[] { 10000000d })]
        public void SeveranceIsTaxedApartByTheSeveranceBrackets(string empID, double[] allowance)
        {
            Assert.Equal("PY0000", januaryRun.Result.message.id);
            Assert.Equal(new[] { 10000000m }, DatabaseFixture.Amounts("PHRPYTR0301", empID, "9080", "01", "01"));
            Assert.Equal(allowance.Select(a => (decimal)a), DatabaseFixture.Amounts("PHRPYTR0301", empID, "9081", "01", "01"));
            Assert.Equal(new[] { 6000000m, 5700000m, 45000m, 166000000m, 155955000m },
                new[] { "9018", "9032", "9062", "9015", "9072" }.Select(w => DatabaseFixture.Amounts("PHRPYTR0301", empID, w, "01", "01").Single()));
        }

        /// <summary>
        /// The run of 02/2024 recalculates January (the regular tax stays that of January's run, 87,500), stores the
        /// differences as retro lines and adds the gross difference to February's tax base when the employee's retro date
        /// lies before February: 1.75% of 8,000,000 + 1,000,000, else 1.5% of 8,000,000. A forced retro recalculates
        /// without a retro date. The cumulation adds February to January as stored.
        /// </summary>
        [Theory]
        [InlineData("20240101", false, 157500, new[] { 1000000d })]
        [InlineData("", true, 120000, new[] { 1000000d })]
        [InlineData("", false, 120000, new double[0])]
        public void RetroRecalculatesTheEarlierMonths(string retroDate, bool forceRetro, int februaryTax, double[] retroBasicPay)
        {
            Assert.Equal(new[] { 87500m }, DatabaseFixture.Amounts("PHRPYTR0301", "20000052", "9062", "01", "01"));
            DatabaseFixture.Execute("UPDATE PHRPA0004 SET Amount = TO_BASE64('8000000') WHERE EmployeeID = '20000052' AND WageType = '1001'");
            DatabaseFixture.Execute("UPDATE PHRPA0015 SET RetroDate = @p0 WHERE EmployeeID = '20000052'", retroDate);
            DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202402' WHERE PayrollGroup = 'MONTHLY'");
            try
            {
                Assert.Equal("PY0000", Run("202402", "20000052", "20000052", forceRetro).message.id);
                Assert.Equal(new[] { (decimal)februaryTax }, DatabaseFixture.Amounts("PHRPYTR0301", "20000052", "9062", "02", "02"));
                Assert.Equal(new[] { 15000000m }, DatabaseFixture.Amounts("PHRPYTR0301CUM", "20000052", "1001", "02", "02"));
                Assert.Equal(retroBasicPay.Select(a => (decimal)a), DatabaseFixture.Amounts("PHRPYTR0301RET", "20000052", "1001", "01", "02"));
                Assert.Equal(retroBasicPay.Select(a => (decimal)a), DatabaseFixture.Amounts("PHRPYTR0301RET", "20000052", "THPR", "01", "02"));
                Assert.Empty(DatabaseFixture.Amounts("PHRPYTR0301RET", "20000052", "9062", "01", "02"));
            }
            finally
            {
                DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202401' WHERE PayrollGroup = 'MONTHLY'");
                DatabaseFixture.Execute("UPDATE PHRPA0015 SET RetroDate = '' WHERE EmployeeID = '20000052'");
                DatabaseFixture.Execute("UPDATE PHRPA0004 SET Amount = TO_BASE64('7000000') WHERE EmployeeID = '20000052' AND WageType = '1001'");
            }
        }
    }
}

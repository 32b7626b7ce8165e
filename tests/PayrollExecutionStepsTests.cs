using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using SoldeVex.PriveBex.Business.PY;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;
using Xunit;

namespace PriveBex.Tests
{
    /// <summary>
    /// PayrollExecution.PayrollRunExecution on employees 20000041..20000048 of pay group MONTHLY (tests/data/sample.sql,
    /// issues 13 and 18): the income steps of the run and the cumulation per wage type. TK/0, so months 1 to 11 take the
    /// 2024 monthly percentage of category A of the gross 9018.
    /// </summary>
    [Collection("Database")]
    public class PayrollExecutionStepsTests : IClassFixture<PayrollExecutionStepsTests.RealRun>
    {
        private const string Token = "payroll-steps-token";
        private static readonly UserData User = UserData.SignIn(new UserData { UserName = "ADMIN", Token = Token, LangId = "EN" });

        /// <summary>One real run of the employees for 01/2024, whose stored lines the tests read.</summary>
        public sealed class RealRun
        {
            private readonly UserData signedIn = User;
            public readonly SolreraResult Result = Run("202401");
        }

        private readonly RealRun realRun;

        public PayrollExecutionStepsTests(RealRun realRun)
        {
            this.realRun = realRun;
        }

        private static SolreraResult Run(string period, string empIDStart = "20000041", string empIDEnd = "20000048")
        {
            var param = new Dictionary<string, object>
            {
                ["period"] = period, ["payGroup"] = "MONTHLY", ["empArea"] = "", ["empType"] = "", ["empSubType"] = "",
                ["empIDStart"] = empIDStart, ["empIDEnd"] = empIDEnd, ["payrollStatus"] = "0", ["forceRetro"] = false,
                ["forceRetroMonth"] = "", ["forceRetroYear"] = "", ["simulate"] = false, ["Token"] = Token
            };
            var result = new SolreraResult();
            new PayrollExecution().PayrollRunExecution(param, ref result);
            return result;
        }

        /// <summary>Number and decoded amount of each of the employee's stored lines (table PHRPYTR0301 or its cumulation) of the wage type in the month of 2024.</summary>
        private static (decimal Number, decimal Amount)[] Lines(string table, string empID, string wageType, string month = "01")
        {
            return DatabaseFixture.Query("SELECT Number, FROM_BASE64(Amount) FROM " + table + " WHERE EmployeeID = @p0 AND WageType = @p1 AND PayPeriodMonth = @p2" +
                " AND PayPeriodYear = '2024'", empID, wageType, month)
                .Select(r => ((decimal)r[0], decimal.Parse(Encoding.UTF8.GetString((byte[])r[1]), CultureInfo.InvariantCulture))).ToArray();
        }

        /// <summary>
        /// The step's wage type as one line (number, amount) and the take-home pay 9072 it leads to.
        /// </summary>
        [Theory]
        [InlineData("20000042", "5411", 1, 1000000, 6912500)]  // one-off payments of 600,000 and 400,000 (not February's 500,000); tax 1.25% of 7,000,000
        [InlineData("20000043", "5431", 5, 1500000, 4455000)]  // 5 days unpaid leave at 5% of 6,000,000, deducted; tax 0.75% of 6,000,000
        [InlineData("20000044", "5421", 3, 180000, 6133650)]   // 3 of the 4 attendances at 1% of 6,000,000; tax 0.75% of 6,180,000
        [InlineData("20000045", "5441", 1, 3000000, 8842500)]  // the special date: 50% of 6,000,000; tax 1.75% of 9,000,000
        [InlineData("20000046", "5452", 1, 200000, 7110000)]   // generated from the meal allowance 1,000,000 at 20%; tax 1.25% of 7,200,000
        [InlineData("20000047", "5461", 0, 121827, 8000000)]   // the tax allowance grossed up: 1.5% of 8,121,827 rounded down, the tax itself
        public void IncomeStepGivesItsWageType(string empID, string wageType, int number, int amount, int takeHomePay)
        {
            Assert.Equal("PY0000", realRun.Result.message.id);
            Assert.Equal(new[] { ((decimal)number, (decimal)amount) }, Lines("PHRPYTR0301", empID, wageType));
            Assert.Equal((decimal)takeHomePay, Lines("PHRPYTR0301", empID, "9072").Single().Amount);
        }

        /// <summary>
        /// The two BPJS Kesehatan lines of 1401 (4% and 1% of 10,000,000) are cumulated as one wage type: 500,000 in
        /// January, 1,000,000 after February.
        /// </summary>
        [Fact]
        public void CumulationSumsTheLinesOfAWageType()
        {
            Assert.Equal(new[] { (0.05m, 500000m) }, Lines("PHRPYTR0301CUM", "20000041", "1401"));
            InFebruary("20000041", () =>
            {
                Assert.Equal(new[] { 100000m, 400000m }, Lines("PHRPYTR0301", "20000041", "1401", "02").Select(l => l.Amount).OrderBy(a => a));
                Assert.Equal(new[] { (0.10m, 1000000m) }, Lines("PHRPYTR0301CUM", "20000041", "1401", "02"));
            });
        }

        /// <summary>
        /// An absence is paid once, in the month it starts: 20000048's 4 days from 30 January to 2 February at 5% of
        /// 6,000,000 in January, none in February; its absence of 22 to 24 January with no count gives no line.
        /// </summary>
        [Fact]
        public void AbsenceIsPaidOnceAndOnlyWithItsCount()
        {
            Assert.Equal(new[] { (4m, 1200000m) }, Lines("PHRPYTR0301", "20000048", "5431"));
            InFebruary("20000048", () => Assert.Empty(Lines("PHRPYTR0301", "20000048", "5431", "02")));
        }

        /// <summary>Runs the employee's February with the control row at 202402, checks it, then takes both back.</summary>
        private static void InFebruary(string empID, System.Action check)
        {
            DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202402' WHERE PayrollGroup = 'MONTHLY'");
            try
            {
                Assert.Equal("PY0000", Run("202402", empID, empID).message.id);
                check();
            }
            finally
            {
                DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202401' WHERE PayrollGroup = 'MONTHLY'");
                foreach (string table in new[] { "PHRPYTR0300", "PHRPYTR0301", "PHRPYTR0301CUM" })
                    DatabaseFixture.Execute("DELETE FROM " + table + " WHERE EmployeeID = @p0 AND PayPeriodMonth = '02'", empID);
            }
        }
    }
}

using System.Configuration;
using System.IO;
using System.Linq;
using SoldeVex.PriveBex.Business.PY;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;
using Xunit;

namespace PriveBex.Tests
{
    /// <summary>
    /// PY.PayrollExecution on the issue-10 employees 20000011..20000016 of pay group MONTHLY (tests/data/sample.sql):
    /// the second month's tax, a pay change, a leave by status, off-day overtime, work-day proration, a hire's prorated
    /// benefit and the e-mail of a user without an address; on 20000061..20000063 a benefit left out for a status row,
    /// a benefit's minimum, and the stored lines and cumulation of other pay months.
    /// </summary>
    [Collection("Database")]
    public class PayrollRunFixesTests : IClassFixture<PayrollRunFixesTests.JanuaryRun>
    {
        private const string Token = "payroll-fixes-token";

        static PayrollRunFixesTests()
        {
            UserData.SignIn(new UserData { UserName = "ADMIN", Token = Token, LangId = "EN" });
        }

        /// <summary>One real January run of the employees, whose stored lines the tests read.</summary>
        public sealed class JanuaryRun
        {
            public JanuaryRun()
            {
                Run("202401", "20000011", "20000016", false, Token);
                Run("202401", "20000061", "20000062", false, Token);
            }
        }

        public PayrollRunFixesTests(JanuaryRun run)
        {
        }

        private static SolreraResult Run(string period, string empIDStart, string empIDEnd, bool simulate, string token)
        {
            var result = new SolreraResult();
            new PY().PayrollExecution(period, "MONTHLY", "", "", "", empIDStart, empIDEnd, "0", false, "", "", simulate, token, "", ref result);
            return result;
        }

        [Fact]
        public void SecondMonthTaxCountsTheEarlierMonths()
        {
            DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202402' WHERE PayrollGroup = 'MONTHLY'");
            try
            {
                Assert.Equal("PY0000", Run("202402", "20000011", "20000011", false, Token).message.id);
                // January's taxable income (PRI) and tax (PRT) count: the year's income 234,000,000 less PTKP 54,000,000
                // gives 21,000,000 a year, two twelfths of it less January's 1,750,000.
                Assert.Equal(new[] { 19500000m, 1750000m, 1750000m }, new[] { "9022", "9054", "9062" }.Select(w => DatabaseFixture.Amounts("PHRPYTR0301", "20000011", w, "02").Single()));
            }
            finally
            {
                DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202401' WHERE PayrollGroup = 'MONTHLY'");
                foreach (string table in new[] { "PHRPYTR0300", "PHRPYTR0301", "PHRPYTR0301CUM" })
                    DatabaseFixture.Execute("DELETE FROM " + table + " WHERE EmployeeID = '20000011' AND PayPeriodMonth = '02'");
            }
        }

        [Theory]
        [InlineData("20000012", "1001", new[] { 6774193, 8774193 })] // 15,000,000 x 14/31 and 16,000,000 x 17/31
        [InlineData("20000013", "1001", new[] { 8000000 })]          // 12,400,000 x 20/31: on leave from 21 January
        [InlineData("20000014", "5111", new[] { 800021 })]           // 4 hours x 1.1561% of 17,300,000, the off-day bracket
        [InlineData("20000014", "1301", new int[0])]                 // no work-day bracket on a Saturday
        [InlineData("20000015", "5151", new[] { 1100000 })]          // 2,200,000 x 11/22: the holiday and his day off do not count
        [InlineData("20000016", "5161", new[] { 204000 })]           // 4% of 9,300,000 x 17/31
        [InlineData("20000016", "5162", new[] { 51000 })]            // 1% of it
        [InlineData("20000061", "5602", new[] { 168000 })]           // 4% of 6,200,000 x 21/31: his status row from 22 January
        [InlineData("20000061", "5603", new[] { 42000 })]            // 1% of it
        [InlineData("20000062", "5604", new[] { 200000 })]           // 4% of the minimum 5,000,000, not of the base 4,000,000
        [InlineData("20000062", "5605", new[] { 50000 })]            // 1% of it
        public void EachLineIsPaidForItsPart(string empID, string wageType, int[] amounts)
        {
            Assert.Equal(amounts.Select(a => (decimal)a), DatabaseFixture.Amounts("PHRPYTR0301", empID, wageType));
        }

        [Fact]
        public void RunKeepsTheLinesOfOtherPayMonths()
        {
            DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202402' WHERE PayrollGroup = 'MONTHLY'");
            try
            {
                Assert.Equal("PY0000", Run("202402", "20000063", "20000063", false, Token).message.id);
                Assert.Equal(new[] { 5000000m }, DatabaseFixture.Amounts("PHRPYTR0301", "20000063", "1001", "02"));
                // January's line paid in the February run stays, with its header.
                Assert.Equal(new[] { 500000m }, DatabaseFixture.Amounts("PHRPYTR0301", "20000063", "1001", "01", "02"));
                Assert.Single(DatabaseFixture.Query("SELECT * FROM PHRPYTR0300 WHERE EmployeeID = '20000063' AND PayPeriodMonth = '01'"));
            }
            finally
            {
                DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202401' WHERE PayrollGroup = 'MONTHLY'");
                foreach (string table in new[] { "PHRPYTR0300", "PHRPYTR0301", "PHRPYTR0301CUM" })
                    DatabaseFixture.Execute("DELETE FROM " + table + " WHERE EmployeeID = '20000063' AND PayPeriodMonth = '02'");
            }
        }

        [Fact]
        public void CumulationOfAPayPeriodOfTheYearBeforeIsRead()
        {
            // December 2023, run in January 2024, read for the February run.
            var cumulation = new PY().GetHistCummPayrollPeriod(new PY_Contract.PayrollDataUser { EmpID = "20000063" }, "202312", "202402");
            Assert.Equal(new[] { "12 2023 01 2024" }, cumulation.Select(c => c.PayPeriodMonth + " " + c.PayPeriodYear + " " + c.RunPeriodMonth + " " + c.RunPeriodYear));
        }

        [Fact]
        public void MailOfAUserWithoutAddressGoesToTheEmployeesContact()
        {
            string pickup = Path.GetFullPath(ConfigurationManager.AppSettings["MailPickupDirectory"]);
            if (Directory.Exists(pickup)) Directory.Delete(pickup, true);
            UserData.SignIn(new UserData { UserName = "PAYROLL10", Token = "payroll10-token", LangId = "EN" });
            Run("202401", "20000011", "20000011", true, "payroll10-token");
            Assert.Contains("To: indra.wijaya@example.com", File.ReadAllText(Directory.GetFiles(pickup).Single()));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using MySqlConnector;
using SoldeVex.PriveBex.Business.PY;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;
using Xunit;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;

namespace PriveBex.Tests
{
    /// <summary>
    /// PayrollExecution.PayrollRunExecution on pay group MONTHLY of tests/data/sample.sql, period 202401 (the pay
    /// group of PayrollRunTests, which covers the valuations, cumulation, proration of a hire and the brackets as the
    /// engine in PY computes them). Here: the three jobs as the caller runs them, and the rules this class's amounts
    /// rest on that PY's do not: the benefit proration with its cap and floor, the flat 2024 monthly percentage of
    /// months 1 to 11 and the take-home pay rounding.
    /// </summary>
    [Collection("Database")]
    public class PayrollExecutionRunTests : IClassFixture<PayrollExecutionRunTests.RealRun>
    {
        private const string Token = "payroll-execution-token";
        private static readonly UserData User = UserData.SignIn(new UserData { UserName = "ADMIN", Token = Token, LangId = "EN" });

        /// <summary>One real run of the pay group, whose stored lines the tests read.</summary>
        public sealed class RealRun
        {
            // The host signs the running user in before any run.
            private readonly UserData signedIn = User;
            public readonly SolreraResult Result = Run(Param());
            public readonly object[] Header = DatabaseFixture.Query("SELECT Status, PayrollStatus, EmployeeTotal, EmployeeSuccess, EmployeeError FROM PHRPYTR0303" +
                " WHERE PayrollGroup = 'MONTHLY' ORDER BY ID DESC").First();
        }

        private readonly RealRun realRun;

        public PayrollExecutionRunTests(RealRun realRun)
        {
            this.realRun = realRun;
        }

        private static Dictionary<string, object> Param(string period = "202401", bool simulate = false, string empIDStart = "20000001",
            string empIDEnd = "20000003", bool forceRetro = false, string forceRetroYear = "", string forceRetroMonth = "", string token = Token)
        {
            return new Dictionary<string, object>
            {
                ["period"] = period, ["payGroup"] = "MONTHLY", ["empArea"] = "", ["empType"] = "", ["empSubType"] = "",
                ["empIDStart"] = empIDStart, ["empIDEnd"] = empIDEnd, ["payrollStatus"] = "0", ["forceRetro"] = forceRetro,
                ["forceRetroMonth"] = forceRetroMonth, ["forceRetroYear"] = forceRetroYear, ["simulate"] = simulate, ["Token"] = token
            };
        }

        private static SolreraResult Run(Dictionary<string, object> param)
        {
            var result = new SolreraResult();
            new PayrollExecution().PayrollRunExecution(param, ref result);
            return result;
        }

        /// <summary>The employee's stored 01/2024 amounts of the wage type (decoded), in stored order.</summary>
        private static decimal[] Amounts(string empID, string wageType)
        {
            return DatabaseFixture.Query("SELECT FROM_BASE64(Amount) FROM PHRPYTR0301 WHERE EmployeeID = @p0 AND WageType = @p1 AND PayPeriodMonth = '01'" +
                " AND PayPeriodYear = '2024' AND RunPeriodMonth = '01' AND RunPeriodYear = '2024'", empID, wageType)
                .Select(r => decimal.Parse(Encoding.UTF8.GetString((byte[])r[0]), CultureInfo.InvariantCulture)).ToArray();
        }

        private static decimal Amount(string empID, string wageType) => Amounts(empID, wageType).Single();

        /// <summary>The employee's calculation log of 01/2024, as stored (base64 of the XML).</summary>
        private static string Log(string empID)
        {
            object[] row = DatabaseFixture.Query("SELECT RunStatus, LogXMLFile FROM PHRPYTR0302 WHERE EmployeeID = @p0 AND RunPeriodMonth = '01' AND RunPeriodYear = '2024'", empID).Single();
            return (string)row[0] + " " + Encoding.UTF8.GetString(Convert.FromBase64String((string)row[1]));
        }

        [Fact]
        public void RunStoresThePayOfEachEmployeeAndItsLog()
        {
            Assert.True(realRun.Result.success);
            Assert.Equal("PY0000", realRun.Result.message.id);
            Assert.Equal(new object[] { "F", "1", 3, 3, 0 }, realRun.Header);
            Assert.Equal(3, DatabaseFixture.Query("SELECT * FROM PHRPYTR0300 WHERE EmployeeID LIKE '2000000_' AND PayPeriodMonth = '01' AND PayPeriodYear = '2024'").Count);
            // 20000001: basic pay, transport (I1, the constant once), position allowance (I2, grade G1/3), overtime of 1 and
            // 2 hours at 0.8671% and 1.1561% of the base 8001 (I3), the base, BPJS Kesehatan 4% and 1% of the base capped
            // at 12,000,000, PPh21 and take-home pay.
            Assert.Equal(new[] { 10000000m, 35000m, 2500000m, 108387m, 289025m, 12500000m, 525400m, 13007012m },
                new[] { "1001", "1201", "1202", "1301", "1302", "8001", "9062", "9072" }.Select(w => Amount("20000001", w)));
            Assert.Equal(new[] { 120000m, 480000m }, Amounts("20000001", "1401").OrderBy(a => a));
            // 20000003, hired on 15 January: basic pay and position allowance for 17 of 31 days, rounded down.
            Assert.Equal(new[] { 4387096m, 548387m, 4935483m }, new[] { "1001", "1202", "8001" }.Select(w => Amount("20000003", w)));
            // The cumulation of the tax year starts with this month, and each employee's calculation log is stored.
            Assert.Equal("12500000", Encoding.UTF8.GetString((byte[])DatabaseFixture.Query("SELECT FROM_BASE64(Amount) FROM PHRPYTR0301CUM WHERE EmployeeID = '20000001'" +
                " AND WageType = '8001' AND PayPeriodMonth = '01' AND PayPeriodYear = '2024'").Single()[0]));
            Assert.StartsWith("S ", Log("20000002"));
            Assert.Contains("<text>Hitung Pajak</text>", Log("20000002"));
        }

        [Fact]
        public void SimulationComputesWithoutStoringPay()
        {
            DatabaseFixture.Execute("DELETE FROM PHRPYTR0301 WHERE EmployeeID = '20000002'");
            try
            {
                SolreraResult result = Run(Param(simulate: true, empIDStart: "20000002", empIDEnd: "20000002"));
                Assert.Equal("PY0000", result.message.id);
                Assert.Empty(DatabaseFixture.Query("SELECT * FROM PHRPYTR0301 WHERE EmployeeID = '20000002'"));
                // The run header is marked as a simulation; the log holds the calculation down to the rounded take-home pay.
                Assert.Equal("0", DatabaseFixture.Query("SELECT PayrollStatus FROM PHRPYTR0303 WHERE PayrollGroup = 'MONTHLY' ORDER BY ID DESC").First()[0]);
                Assert.Contains("WT: 9062 - PPh21 this month (MT) - 0.0000 - 0.00 - 118,650.00", Log("20000002"));
                Assert.Contains("WT: THPR - THP rounding - 0.0000 - 0.00 - 7,791,000.00", Log("20000002"));
            }
            finally
            {
                Run(Param(empIDStart: "20000002", empIDEnd: "20000002"));
            }
        }

        [Theory]
        [InlineData("C", "202401", false, Token, "PY0002")]     // the control row in another status
        [InlineData("S", "202402", false, Token, "PY0003")]     // not the control row's period
        [InlineData("S", "202401", true, Token, "PY0004")]      // a forced retro month (12/2023) before the retro limit
        [InlineData("S", "202401", false, "unknown", "PY0001")] // a token nobody signed in with
        public void RunIsRefused(string status, string period, bool forceRetro, string token, string code)
        {
            DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollControlStatus = @p0 WHERE PayrollGroup = 'MONTHLY'", status);
            try
            {
                SolreraResult result = Run(Param(period, forceRetro: forceRetro, forceRetroYear: "2023", forceRetroMonth: "12", token: token));
                Assert.False(result.success);
                Assert.Equal(code, result.message.id);
            }
            finally
            {
                DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollControlStatus = 'S' WHERE PayrollGroup = 'MONTHLY'");
            }
        }

        [Fact]
        public void RunWithoutAParamKeyThrows()
        {
            Dictionary<string, object> param = Param();
            param.Remove("simulate");
            Assert.Throws<KeyNotFoundException>(() => Run(param));
        }

        /// <summary>
        /// GetProrateBenefit on the wage types InitPayroll loads: 4% of a base of the BPJS wage type 1401 for 01/2024, the
        /// base prorated to the active days when 1401 is prorated (Prorate1 'Y', calendar days), then capped at MaxValue
        /// and raised to MinValue ('F') or the regional minimum wage of the office ('U': HQ, JKT 5,067,381), rounded down.
        /// </summary>
        [Theory]
        [InlineData("N", 12500000, "F", "", 480000)]      // the cap: 4% of 12,000,000
        [InlineData("N", 4000000, "", "U", 202695)]       // the floor: 4% of 5,067,381
        [InlineData("N", 4000000, "", "F", 160000)]       // a floor of 2,000,000 does not apply
        [InlineData("Y", 9000000, "F", "F", 127741)]      // 11 of 31 days: 4% of 3,193,548.38
        [InlineData("Y", 9000000, "", "U", 202695)]       // the floor after the proration
        public void BenefitIsProratedThenCappedAndFloored(string prorate, int baseAmount, string maxType, string minType, int expected)
        {
            var payroll = new PayrollExecution();
            var result = new SolreraResult { success = true };
            payroll.InitPayroll(User, ref result);
            Dictionary<string, object> conf = payroll.wageTypesConf.Single(x => x["WageTypeDefinition"].ToString() == "1401");
            conf["Prorate1"] = prorate;
            conf["ProrateType"] = "CD";
            conf["ProrateMethod"] = "A";
            var benefit = new Dictionary<string, object> { ["MaxType"] = maxType, ["MaxValue"] = "12000000", ["MinType"] = minType,
                ["MinValue"] = "2000000", ["Rounding"] = "D" };
            var assignment = new List<Dictionary<string, object>> { new Dictionary<string, object> { ["EmployeeOffice"] = "HQ",
                ["StartDate"] = "20240115", ["EndDate"] = "20240125" } };
            var schedule = new List<PersonalWorkShedule>();
            // Hired on 15 and leaving after 25 January.
            var wt = (WageType)typeof(PayrollExecution).GetMethod("GetProrateBenefit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(payroll,
                new object[] { true, true, "20240101", "20240131", "20240115", "20240125", "8001", 4m, (decimal)baseAmount, benefit, assignment,
                    schedule, schedule, schedule, schedule, schedule });
            Assert.Equal("1401", wt.Configuration.WageTypeDefinition);
            Assert.Equal((decimal)expected, wt.Amount);
        }

        [Fact]
        public void MonthsOneToElevenTakeTheFlat2024PercentageOfGross()
        {
            // Gross (9018) times the rate of the month's gross in the category of the tax status, rounded down:
            // 20000001 K/1 (B) 13,135,000 at 4%, 20000002 TK/0 (A) 7,910,000 at 1.5%, 20000003 TK/0 5,223,851 at 0%.
            Assert.Equal(new[] { 13135000m, 7910000m, 5223851m }, new[] { "20000001", "20000002", "20000003" }.Select(e => Amount(e, "9018")));
            Assert.Equal(new[] { 525400m, 118650m, 0m }, new[] { "20000001", "20000002", "20000003" }.Select(e => Amount(e, "9062")));
            // Not the annualised tax: a twelfth of 20000001's annual tax would be 607,750.
            Assert.Equal(7293000m, Amount("20000001", "9050"));
        }

        [Fact]
        public void TakeHomePayIsRoundedToTheRoundingAmount()
        {
            // To the nearest 1,000: 13,007,012 down, 7,791,350 down, 5,223,851 up.
            Assert.Equal(new[] { 13007000m, 7791000m, 5224000m }, new[] { "20000001", "20000002", "20000003" }.Select(e => Amount(e, "THPR")));
            // A half is rounded up: 13,007,012 / 8 = 1,625,876.5 gives 1,625,877 x 8.
            DatabaseFixture.Execute("UPDATE PHRPYCU0307 SET Value = '8' WHERE PayrollParam = 'takehomepayroundingamount'");
            try
            {
                Run(Param(empIDStart: "20000001", empIDEnd: "20000001"));
                Assert.Equal(13007016m, Amount("20000001", "THPR"));
            }
            finally
            {
                DatabaseFixture.Execute("UPDATE PHRPYCU0307 SET Value = '1000' WHERE PayrollParam = 'takehomepayroundingamount'");
                Run(Param(empIDStart: "20000001", empIDEnd: "20000001"));
            }
        }
        /// <summary>
        /// Employees 20000081..20000083 with a fixed holiday (New Year) in the calendar: an allowance whose wage type is
        /// defined twice, until 2023 and from 2024, is paid once; a one-off payment keeps its dates; an employee without an
        /// assignment in January fails with the step and reason in its log and keeps its pending correction, as a
        /// simulation does.
        /// </summary>
        [Fact]
        public void RunStoresEachLineOnceAndAFailureWithItsReason()
        {
            DatabaseFixture.Execute("INSERT INTO PHRTMPUBHOL (PublicHoliday, PublicHolidayDesc, Fixed, `Date`, StartDate, EndDate)" +
                " VALUES ('H3NY', 'New Year', '1', '0101', '20000101', '99991231')");
            try
            {
                Run(Param(simulate: true, empIDStart: "20000082", empIDEnd: "20000082"));
                Assert.Equal("1", DatabaseFixture.Query("SELECT CorrectStatus FROM PHRPA0015 WHERE EmployeeID = '20000082'").Single()[0]);
                Run(Param(empIDStart: "20000081", empIDEnd: "20000083"));
                Assert.Equal(new[] { 1000000m, 6912500m }, new[] { "5802", "9072" }.Select(w => Amount("20000081", w)));
                Assert.Contains("WT: 5801 - One-off assignment pay - 1.0000 - 500,000.00 - 500,000.00 - (Rupiah) - 20240110 - 20240120", Log("20000082"));
                Assert.Equal(new object[] { "E", "Period - No assignment in payroll for period 20240101 - 20240131" },
                    DatabaseFixture.Query("SELECT RunStatus, RunMessage FROM PHRPYTR0302 WHERE EmployeeID = '20000083'").Single());
                Assert.Contains("<text>error : Period - No assignment in payroll", Log("20000083"));
                Assert.Equal(new object[] { "", "1" }, DatabaseFixture.Query("SELECT CorrectStatus FROM PHRPA0015 WHERE EmployeeID IN ('20000082', '20000083')" +
                    " ORDER BY EmployeeID").Select(r => r[0]));
            }
            finally
            {
                DatabaseFixture.Execute("DELETE FROM PHRTMPUBHOL WHERE PublicHoliday = 'H3NY'");
                DatabaseFixture.Execute("UPDATE PHRPA0015 SET CorrectStatus = '1' WHERE EmployeeID IN ('20000082', '20000083')");
            }
        }

        /// <summary>
        /// GenerateForeignWT without conversion in place: a wage type in the payroll currency gets one copy under its foreign
        /// code, converted at the rate from the payroll currency to the destination (16,000 IDR a dollar), however often it runs.
        /// </summary>
        [Fact]
        public void ForeignCopyIsConvertedIntoTheDestinationCurrencyOnce()
        {
            var payroll = new PayrollExecution();
            var result = new SolreraResult { success = true };
            payroll.InitPayroll(User, ref result);
            var wageTypes = new List<WageType> { new WageType { Code = "5802", Number = 1, Rate = 16000000m, Amount = 16000000m, Curr = "IDR",
                Configuration = new PHRPYCU0300 { WageTypeDefinition = "5802", WageTypeForeign = "5809" } } };
            payroll.GenerateForeignWT(ref wageTypes, false, "M", "20240131", "IDR", "USD");
            payroll.GenerateForeignWT(ref wageTypes, false, "M", "20240131", "IDR", "USD");
            Assert.Equal(new[] { ("5802", 16000000m, "IDR"), ("5809", 1000m, "USD") }, wageTypes.Select(x => (x.Code, x.Amount, x.Curr)));
        }

        [Fact]
        public void RetroKeepsTheWageTypesOfTheLaterMonth()
        {
            DatabaseFixture.Execute("INSERT INTO PHRPYCU0300 (WageTypeDefinition, StartDate, EndDate, IsActive, WTDefinitionDesc, Description, Sequence, WageGroup," +
                " Type, Regular, Taxable, PreTax, Valuation, Overwrite, IsPesangon, Base, Percentage, wt_group, IG_regIrreg, IG_senin, IG_alasanPajak, TmpKey, WageTypeCode)" +
                " VALUES ('5803', '20240201', '99991231', 'Y', 'Housing allowance base', 'Housing allowance base', '583', 'B', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 100, '', 0, 0, 0, '5803', '5803')");
            DatabaseFixture.Execute("INSERT INTO PHRPYCU0305 (WageType, WageTypeCum, Percentage, StartDate, EndDate) VALUES ('5802', '5803', 100, '20000101', '99991231')");
            Run(Param(empIDStart: "20000081", empIDEnd: "20000081"));
            DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202402' WHERE PayrollGroup = 'MONTHLY'");
            try
            {
                Assert.Equal("PY0000", Run(Param("202402", empIDStart: "20000081", empIDEnd: "20000081", forceRetro: true, forceRetroYear: "2024", forceRetroMonth: "01")).message.id);
                // January is calculated again first; February still cumulates the allowance into 5803, defined from February.
                Assert.Equal(new[] { 1000000m }, DatabaseFixture.Amounts("PHRPYTR0301", "20000081", "5803", "02", "02"));
            }
            finally
            {
                DatabaseFixture.Execute("UPDATE PHRPYPGCTRL SET PayrollPeriod = '202401' WHERE PayrollGroup = 'MONTHLY'");
                DatabaseFixture.Execute("DELETE FROM PHRPYCU0300 WHERE WageTypeDefinition = '5803'");
                DatabaseFixture.Execute("DELETE FROM PHRPYCU0305 WHERE WageTypeCum = '5803'");
                foreach (string table in new[] { "PHRPYTR0300", "PHRPYTR0301", "PHRPYTR0301CUM", "PHRPYTR0301RET" })
                    DatabaseFixture.Execute("DELETE FROM " + table + " WHERE EmployeeID = '20000081' AND RunPeriodMonth = '02'");
            }
        }

        [Fact]
        public void CumulationOfAPayPeriodOfTheYearBeforeIsRead()
        {
            // December 2023, run in January 2024, read for the February run.
            var cumulation = new PayrollExecution().GetHistCummPayrollPeriod(new PayrollDataUser { EmpID = "20000063" }, "202312", "202402");
            Assert.Equal(new[] { "12 2023 01 2024" }, cumulation.Select(c => c.PayPeriodMonth + " " + c.PayPeriodYear + " " + c.RunPeriodMonth + " " + c.RunPeriodYear));
        }
    }
}

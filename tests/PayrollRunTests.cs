using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using MySqlConnector;
using SoldeVex.PriveBex.Business.PY;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Data.Core;
using Xunit;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;

namespace PriveBex.Tests
{
    /// <summary>
    /// PY.PayrollExecution on pay group MONTHLY of tests/data/sample.sql, period 202401: 20000001 (K/1, basic pay
    /// 10,000,000, grade G1/3, 3 hours of overtime), 20000002 (TK/0, 6,000,000, grade G1/2) and 20000003 (TK/0,
    /// 8,000,000, grade G1/1, hired on 15 January). Transport 35,000 a day (I1), position allowance by grade (I2),
    /// overtime 0.8671% / 1.1561% of the base 8001 an hour (I3), 8001 = basic pay + position allowance, BPJS
    /// Kesehatan 4% / 1% of 8001 capped at 12,000,000, brackets 5% to 60,000,000 and 15% to 250,000,000.
    /// </summary>
    [Collection("Database")]
    public class PayrollRunTests : IClassFixture<PayrollRunTests.RealRun>
    {
        private const string Token = "payroll-run-token";
        private static readonly UserData User;

        /// <summary>Signs the running user in, as the host does, before any run.</summary>
        static PayrollRunTests()
        {
            User = UserData.SignIn(new UserData { UserName = "ADMIN", Token = Token, LangId = "EN" });
        }

        /// <summary>One real run of the pay group, whose stored lines the rule tests read.</summary>
        public sealed class RealRun
        {
            public readonly SolreraResult Result = Run();
            public readonly object[] Header = DatabaseFixture.Query("SELECT Status, EmployeeTotal, EmployeeSuccess, EmployeeError FROM PHRPYTR0303 ORDER BY ID DESC").First();
        }

        private readonly RealRun realRun;

        public PayrollRunTests(RealRun realRun)
        {
            this.realRun = realRun;
        }

        private static SolreraResult Run(string period = "202401", bool simulate = false, string token = Token,
            string empIDStart = "20000001", string empIDEnd = "20000003")
        {
            var result = new SolreraResult();
            new PY().PayrollExecution(period, "MONTHLY", "", "", "", empIDStart, empIDEnd, "0", false, "", "", simulate, token, "", ref result);
            return result;
        }

        /// <summary>Number, rate and amount of the employee's stored 01/2024 line of the wage type (rate and amount decoded).</summary>
        private static (decimal Number, decimal Rate, decimal Amount) Line(string empID, string wageType)
        {
            object[] row = DatabaseFixture.Query("SELECT Number, FROM_BASE64(Rate), FROM_BASE64(Amount) FROM PHRPYTR0301 WHERE EmployeeID = @p0 AND WageType = @p1" +
                " AND PayPeriodMonth = '01' AND PayPeriodYear = '2024' AND RunPeriodMonth = '01' AND RunPeriodYear = '2024'", empID, wageType).Single();
            Func<object, decimal> text = v => decimal.Parse(System.Text.Encoding.UTF8.GetString((byte[])v), CultureInfo.InvariantCulture);
            return ((decimal)row[0], text(row[1]), text(row[2]));
        }

        private static decimal Amount(string empID, string wageType) => Line(empID, wageType).Amount;

        [Fact]
        public void RunStoresThePayOfEachEmployee()
        {
            Assert.True(realRun.Result.success);
            Assert.Equal("PY0000", realRun.Result.message.id);
            // Take-home pay: net income (total income less this month's PPh21) less the BPJS contribution.
            Assert.Equal(new[] { 13267912m, 8246250m, 5464786m }, new[] { "20000001", "20000002", "20000003" }.Select(e => Amount(e, "9072")));
            Assert.Equal(3, DatabaseFixture.Query("SELECT * FROM PHRPYTR0300 WHERE EmployeeID LIKE '2000000_' AND PayrollGroup = 'MONTHLY' AND PayPeriodMonth = '01'").Count);
            // The cumulation of the tax year starts with this first month.
            Assert.Equal("10000000", DatabaseFixture.Query("SELECT FROM_BASE64(Amount) FROM PHRPYTR0301CUM WHERE EmployeeID = '20000001' AND WageType = '1001'" +
                " AND PayPeriodMonth = '01' AND PayPeriodYear = '2024'").Select(r => System.Text.Encoding.UTF8.GetString((byte[])r[0])).Single());
            Assert.Equal(new object[] { "F", 3, 3, 0 }, realRun.Header);
        }

        [Fact]
        public void SimulationComputesWithoutStoringPay()
        {
            Execute("DELETE FROM PHRPYTR0301 WHERE EmployeeID = '20000002'");
            try
            {
                SolreraResult result = Run(simulate: true, empIDStart: "20000002", empIDEnd: "20000002");
                Assert.Equal("PY0000", result.message.id);
                Assert.Empty(DatabaseFixture.Query("SELECT * FROM PHRPYTR0301 WHERE EmployeeID = '20000002'"));
                // The run header, the detail row and the log row are written, the log itself is left empty.
                Assert.Equal(new object[] { "S", "" }, DatabaseFixture.Query("SELECT RunStatus, LogXMLFile FROM PHRPYTR0302 WHERE EmployeeID = '20000002'" +
                    " AND RunPeriodMonth = '01' AND RunPeriodYear = '2024'").Single());
                Assert.Equal(new object[] { "0", "S" }, DatabaseFixture.Query("SELECT h.PayrollStatus, d.RunStatus FROM PHRPYTR0303 AS h JOIN PHRPYTR0304 AS d" +
                    " ON d.ID = h.ID AND d.EmployeeID = '20000002' ORDER BY h.ID DESC").First());
            }
            finally
            {
                Run(empIDStart: "20000002", empIDEnd: "20000002");
            }
        }

        private static void Execute(string sql, params object[] values) => DatabaseFixture.Execute(sql, values);

        [Fact]
        public void GetXMLReadsTheCalculationLogBack()
        {
            Run(empIDStart: "20000003", empIDEnd: "20000003");
            PayrollLog log = new PY().GetXML("20000003", "01", "2024");
            Assert.Equal("20000003 - Rudi Hartono", log.text);
            Assert.Equal(new[] { "Period", "Regular Pay", "Overtime", "Valuation", "Prorate", "Cumulation", "Benefit", "Hitung Pajak" },
                log.children.Select(c => c.text));
            Assert.Contains(log.children.Last().children, c => c.text.StartsWith("WT: 9072 - Take-home pay (THP) - 1.0000 - 5,464,786.00"));
            Assert.Null(new PY().GetXML("20000003", "02", "2024"));
            // The serializer is built once, not on every read (each one generates an assembly of its own).
            var serializer = ReflectionUtil.CacheXmlSerializer[typeof(PayrollLog)];
            new PY().GetXML("20000003", "01", "2024");
            Assert.Same(serializer, ReflectionUtil.CacheXmlSerializer[typeof(PayrollLog)]);
        }

        [Fact]
        public void SendEmailFillsTheBody()
        {
            string pickup = Path.GetFullPath(ConfigurationManager.AppSettings["MailPickupDirectory"]);
            if (Directory.Exists(pickup)) Directory.Delete(pickup, true);
            new PY().SendEmail("MONTHLY", "202401", User);
            string mail = File.ReadAllText(Directory.GetFiles(pickup).Single()).Replace("=\r\n", "");
            Assert.Contains("To: payroll.admin@example.com", mail);
            Assert.Contains("Subject: Payroll processed", mail);
            Assert.Contains("The payroll of Monthly staff for period 202401 has been processed by ADMIN.", mail);
        }

        [Fact]
        public void EachValuation()
        {
            Assert.Equal((20m, 35000m, 700000m), Line("20000001", "1201"));    // I1: the constant a day, for the days
            Assert.Equal((1m, 2500000m, 2500000m), Line("20000001", "1202")); // I2: by grade G1/3
            Assert.Equal(1500000m, Amount("20000002", "1202"));               // I2: by grade G1/2
            // I3: 0.8671% and 1.1561% of the base 12,500,000 an hour, for 1 and 2 hours, rounded down.
            Assert.Equal((1m, 108387.5m, 108387m), Line("20000001", "1301"));
            Assert.Equal((2m, 144512.5m, 289025m), Line("20000001", "1302"));
        }

        [Fact]
        public void CumulationAndTheBenefitOnIt()
        {
            Assert.Equal(10000000m + 2500000m, Amount("20000001", "8001"));
            Assert.Equal(6000000m + 1500000m, Amount("20000002", "8001"));
            // BPJS: 4% and 1% of the base, capped at 12,000,000.
            Assert.Equal(new[] { 480000m, 120000m }, new[] { Amount("20000001", "1401"), Amount("20000001", "1402") });
            Assert.Equal(new[] { 300000m, 75000m }, new[] { Amount("20000002", "1401"), Amount("20000002", "1402") });
        }

        [Fact]
        public void TaxFromTheBracketsAndPTKP()
        {
            // 20000001: regular gross 13,680,000 less functional cost (capped at 500,000), a year of it less the PTKP of
            // K/1 (63,000,000) gives 95,160,000: 60,000,000 at 5% and 35,160,000 at 15%, a twelfth of it this month.
            Assert.Equal(new[] { 500000m, 158160000m, 63000000m, 95160000m, 8274000m, 689500m },
                new[] { "9030", "9040", "9042", "9043", "9050", "9062" }.Select(w => Amount("20000001", w)));
            // 20000002: functional cost 5% of 8,500,000; 42,900,000 in the first bracket only.
            Assert.Equal(new[] { 425000m, 42900000m, 2145000m, 178750m },
                new[] { "9030", "9043", "9050", "9062" }.Select(w => Amount("20000002", w)));
            // 20000003: the taxable income is rounded down to thousands (9,303,084 to 9,303,000).
            Assert.Equal(9303000m, Amount("20000003", "9043"));
        }

        [Fact]
        public void MidPeriodHireIsProrated()
        {
            // Hired on 15 January: 17 of 31 calendar days, rounded down; transport counts its own 12 days.
            Assert.Equal(4387096m, Amount("20000003", "1001"));
            Assert.Equal(548387m, Amount("20000003", "1202"));
            Assert.Equal(420000m, Amount("20000003", "1201"));
        }

        [Fact]
        public void FailingEmployeeIsCountedWhileTheOthersAreStored()
        {
            // 20000004 has no tax data (PHRPA0003), so its tax cannot be calculated.
            Execute("INSERT INTO PHRPA0001 (EmployeeID, StartDate, EndDate, FullName) VALUES ('20000004', '20200101', '99991231', 'Tanpa Pajak')");
            Execute("INSERT INTO PHRPA0002 (EmployeeID, StartDate, EndDate, EmployeeStatus, PayrollGroup, TaxOffice, EmploymentTypeKey)" +
                " VALUES ('20000004', '20200101', '99991231', '1', 'MONTHLY', 'KPP01', 'PERM')");
            Execute("INSERT INTO PHRPA0015 (EmployeeID, EmployeeStatus, CorrectStatus) VALUES ('20000004', '1', '1')");
            try
            {
                Assert.Equal("PY0000", Run(empIDEnd: "20000004").message.id);
                Assert.Equal(new[] { "S", "S", "S", "E" }, DatabaseFixture.Query("SELECT RunStatus FROM PHRPYTR0302 WHERE EmployeeID LIKE '2000000_'" +
                    " AND RunPeriodMonth = '01' AND RunPeriodYear = '2024' ORDER BY EmployeeID").Select(r => (string)r[0]));
                Assert.Empty(DatabaseFixture.Query("SELECT * FROM PHRPYTR0301 WHERE EmployeeID = '20000004'"));
                Assert.Equal(13267912m, Amount("20000001", "9072"));
                // The run counts the failure, on any day of the month, and keeps its reason in the log row and the
                // run's error status row.
                object[] header = DatabaseFixture.Query("SELECT ID, EmployeeSuccess, EmployeeError FROM PHRPYTR0303 ORDER BY ID DESC").First();
                Assert.Equal(new object[] { 3, 1 }, header.Skip(1));
                string reason = (string)DatabaseFixture.Query("SELECT RunMessage FROM PHRPYTR0302 WHERE EmployeeID = '20000004'").Single()[0];
                Assert.EndsWith(" - Hitung Pajak Regular Net", reason);
                Assert.Equal(new object[] { "E", reason }, DatabaseFixture.Query("SELECT RunStatus, Notes FROM PHRPYTR0304 WHERE ID = @p0 AND EmployeeID = '20000004'", header[0]).Single());
                // Its pending correction stays for the next run.
                Assert.Equal("1", DatabaseFixture.Query("SELECT CorrectStatus FROM PHRPA0015 WHERE EmployeeID = '20000004'").Single()[0]);
            }
            finally
            {
                foreach (string table in new[] { "PHRPA0001", "PHRPA0002", "PHRPA0015", "PHRPYTR0302", "PHRPYTR0304" })
                    Execute("DELETE FROM " + table + " WHERE EmployeeID = '20000004'");
            }
        }

        [Fact]
        public void RunStopsWhenItsEmployeesCannotBeRead()
        {
            // A run of the employees in status 3 (payroll status 1): 20000063 is in it, 20000064's status is not kept yet.
            Execute("UPDATE PHRPA0015 SET EmployeeStatus = '3' WHERE EmployeeID = '20000063'");
            Execute("INSERT INTO PHRPA0015 (EmployeeID) VALUES ('20000064')");
            try
            {
                var result = new SolreraResult();
                new PY().PayrollExecution("202401", "MONTHLY", "", "", "", "20000063", "20000064", "1", false, "", "", false, Token, "", ref result);
                Assert.False(result.success);
                Assert.Equal("000005", result.message.id);
            }
            finally
            {
                Execute("UPDATE PHRPA0015 SET EmployeeStatus = '1' WHERE EmployeeID = '20000063'");
                Execute("DELETE FROM PHRPA0015 WHERE EmployeeID = '20000064'");
                foreach (string table in new[] { "PHRPYTR0300", "PHRPYTR0301", "PHRPYTR0301CUM" })
                    Execute("DELETE FROM " + table + " WHERE EmployeeID = '20000063' AND PayPeriodMonth = '01' AND PayPeriodYear = '2024' AND RunPeriodMonth = '01'");
            }
        }

        [Theory]
        [InlineData("C", "202401", Token, "PY0002")]   // control row in another status
        [InlineData("S", "202402", Token, "PY0003")]   // not the control period
        [InlineData("S", "202401", "unknown", "PY0001")] // unknown token
        public void RunIsRefused(string status, string period, string token, string code)
        {
            Execute("UPDATE PHRPYPGCTRL SET PayrollControlStatus = @p0 WHERE PayrollGroup = 'MONTHLY'", status);
            try
            {
                SolreraResult result = Run(period, token: token);
                Assert.False(result.success);
                Assert.Equal(code, result.message.id);
            }
            finally
            {
                Execute("UPDATE PHRPYPGCTRL SET PayrollControlStatus = 'S' WHERE PayrollGroup = 'MONTHLY'");
            }
        }
    }
}

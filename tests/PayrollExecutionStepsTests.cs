using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using SoldeVex.PriveBex.Business.PY;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;
using Xunit;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;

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

        /// <summary>
        /// The pension fund and benefit steps (employees 20000091..20000095): a contribution is the rule's percentage of the
        /// base 5901 (or 5908), 10,000,000, prorated once, for a hire by the days from the hire and for a leaver by the days
        /// to the leave: on 31 calendar days for 5904 and 5906, on the fixed base of 30 for 5907 and 5909.
        /// </summary>
        [Fact]
        public void PensionFundAndBenefitAreTheContributionProratedOnce()
        {
            Assert.Equal("PY0000", Run("202401", "20000091", "20000095").message.id);
            decimal[] Amounts(string empID, string wageType) => Lines("PHRPYTR0301", empID, wageType).Select(l => l.Amount).OrderBy(a => a).ToArray();
            // The whole period: 6% and 2% of the base.
            Assert.Equal(new[] { 600000m }, Amounts("20000091", "5902"));
            Assert.Equal(new[] { 200000m }, Amounts("20000091", "5903"));
            Assert.Equal(new[] { 600000m }, Amounts("20000094", "5906"));
            Assert.Equal(new[] { 200000m }, Amounts("20000094", "5907"));
            // Hired on 15 January, on an assignment to 31 January: 17 days of 31 and of 30.
            Assert.Equal(new[] { 329032m }, Amounts("20000093", "5906"));
            Assert.Equal(new[] { 113333m }, Amounts("20000093", "5907"));
            Assert.Equal(new[] { 56666m, 226666m }, Amounts("20000093", "5909"));
            // Leaving on 20 January: 20 days of 31 and of 30.
            Assert.Equal(new[] { 387096m }, Amounts("20000095", "5906"));
            Assert.Equal(new[] { 133333m }, Amounts("20000095", "5907"));
            Assert.Equal(new[] { 64516m, 258064m }, Amounts("20000095", "5904"));
        }

        /// <summary>
        /// 20000092's enrolment that ended on 31 January gives no pension fund or benefit lines in February, next to the one
        /// from 1 February.
        /// </summary>
        [Fact]
        public void EndedEnrolmentGivesNoLinesInALaterMonth()
        {
            InFebruary("20000092", () =>
            {
                Assert.Equal(new[] { 600000m }, Lines("PHRPYTR0301", "20000092", "5902", "02").Select(l => l.Amount));
                Assert.Equal(new[] { 100000m, 400000m }, Lines("PHRPYTR0301", "20000092", "5904", "02").Select(l => l.Amount).OrderBy(a => a));
            });
        }

        /// <summary>
        /// GetBaseProrate on the actual working days of a calendar of 1 to 12 January (weekends flag "1"): the employee's
        /// schedule from 8 January (5 days) and the calendar's working days before it (5); with no schedule of the
        /// employee's own, the calendar's working days; with no calendar, the schedule's.
        /// </summary>
        [Theory]
        [InlineData(true, true, 10)]
        [InlineData(false, true, 10)]
        [InlineData(true, false, 5)]
        public void BaseProrateAddsTheCalendarsWorkingDaysBeforeTheSchedule(bool schedule, bool calendar, int expected)
        {
            List<string> days = Enumerable.Range(1, 12).Select(d => "202401" + d.ToString("00")).ToList();
            string DayType(string date) => new DateTime(2024, 1, int.Parse(date.Substring(6))).DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday ? "RST" : "WRK";
            Dictionary<string, object> Row(params (string Key, object Value)[] values)
            {
                var row = new[] { "StartDate", "EndDate", "DayTypeDescription", "StartTime", "EndTime", "StartBreak", "EndBreak", "DailyWorkHour",
                    "Notes", "CreateBy", "CreateDate", "ChangeBy", "ChangeDate" }.ToDictionary(k => k, k => (object)"");
                foreach (var (key, value) in values)
                    row[key] = value;
                return row;
            }
            var payroll = new PayrollExecution
            {
                PHRPA0025 = new[] { Row(("IWSC", "H4")) },
                dayTypeConf = new[] { Row(("IWSC", "H4"), ("DayType", "WRK"), ("Flag", "0")), Row(("IWSC", "H4"), ("DayType", "RST"), ("Flag", "1")) },
                wsCalConf = days.Where(d => calendar).Select(d => Row(("DateSpecified", d), ("WorkScheduleType", "NORM"), ("DayType", DayType(d)),
                    ("D1", 0), ("D2", 0), ("IWSCYEAR", ""))).ToList()
            };
            List<PersonalWorkShedule> personal = days.Skip(7).Where(d => schedule && DayType(d) == "WRK")
                .Select(d => new PersonalWorkShedule { DateSpecified = d, WorkSheduleType = "NORM", DayType = new PHRTMDAYTYP { Flag = "0" } }).ToList();
            Assert.Equal(expected, payroll.GetBaseProrate(personal, "WD", "A", "20240101", "20240131"));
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

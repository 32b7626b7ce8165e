/*
 * Checks the payroll set-up and administration jobs against the sample database, mostly by calling
 * a job and then reading the affected tables back with plain SQL. Tests that write go through
 * Restoring, which copies each named table before the test body and copies it back afterwards,
 * even when an assertion throws. Each test signs in the same user first, so jobs given Token, or
 * the user GetByToken returns for it, record that user's name. Helpers wrap the ref-result calls
 * of PY_PARAM into return values, and Field reads properties off the untyped data objects the jobs
 * return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using MySqlConnector;
using SoldeVex.PriveBex.Business.PY;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Core.Security;
using SoldeVex.PriveBex.Data.Core;
using Xunit;

namespace PriveBex.Tests
{
    /// <summary>
    /// The payroll set-up and administration jobs of PY_PARAM, PY_GETDATA, PY_DBACCESS and PayrollDataAccess
    /// on tests/data/sample.sql: pay groups PG01 (closable at 202401), PG02 (refuses: 10000003 ran in error and
    /// was corrected since) and PG03 (no employees, no control row); the 2024 calendar of period_01 and period_02;
    /// run log ID 1; results of 12/2023 and 01/2024. Each test puts back the tables it changes.
    /// </summary>
    [Collection("Database")]
    public class AdminJobsTests
    {
        /// <summary>
        /// Every job here is called with this token, and the constructor signs PYADMIN in under it,
        /// so any user name a job records is expected to be PYADMIN.
        /// </summary>
        private const string Token = "admin-jobs-token";

        /// <summary>
        /// xUnit builds a new instance for each test, so the sign-in runs before every test;
        /// signing in again under the same token just replaces the entry in UserData's static
        /// dictionary.
        /// </summary>
        public AdminJobsTests()
        {
            UserData.SignIn(new UserData { UserName = "PYADMIN", Token = Token, LangId = "EN" });
        }

        private static List<Dictionary<string, object>> Rows(string sql, params object[] values)
        {
            var rows = new List<Dictionary<string, object>>();
            using (var connection = new MySqlConnection(DatabaseFixture.ConnectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                // Parameters are bound in order, so the SQL text must use @p0, @p1 and so on
                // matching the position of each value.
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                connection.Open();
                // Column names are matched case-insensitively, so lookups such as "n" or
                // "COLUMN_NAME" work however the server spells the column.
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        rows.Add(Enumerable.Range(0, reader.FieldCount).ToDictionary(reader.GetName, reader.GetValue, StringComparer.OrdinalIgnoreCase));
            }
            return rows;
        }

        /// <summary>Runs body, then puts the tables back as they were.</summary>
        private static void Restoring(string[] tables, Action body)
        {
            // The copies are all taken before body runs, so the restore brings back the state the
            // test started from, not a later one.
            foreach (string table in tables)
            {
                // A copy left by an earlier run is dropped first, since CREATE TABLE would fail if
                // bak_ already existed.
                DatabaseFixture.Execute("DROP TABLE IF EXISTS bak_" + table);
                DatabaseFixture.Execute("CREATE TABLE bak_" + table + " AS SELECT * FROM " + table);
            }
            try
            {
                // Any exception from body, assertion failures included, still goes through
                // finally, so a failing test does not leave changed rows for the tests after it.
                body();
            }
            finally
            {
                foreach (string table in tables)
                {
                    // Generated columns are left out of the list because the server computes them
                    // and refuses explicit values; names are quoted with backticks, and the table
                    // name is lowered to match how information_schema stores it in the dbo schema.
                    string columns = string.Join(", ", Rows("SELECT COLUMN_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = 'dbo' AND TABLE_NAME = LOWER(@p0) " +
                        "AND EXTRA NOT LIKE '%GENERATED%' ORDER BY ORDINAL_POSITION", table).Select(c => "`" + c["COLUMN_NAME"] + "`"));
                    // Rows are deleted and copied back rather than the table being swapped, so the
                    // table itself, with its definition and keys, stays the same.
                    DatabaseFixture.Execute("DELETE FROM " + table);
                    DatabaseFixture.Execute("INSERT INTO " + table + " (" + columns + ") SELECT " + columns + " FROM bak_" + table);
                    DatabaseFixture.Execute("DROP TABLE bak_" + table);
                }
            }
        }

        /// <summary>
        /// Turns the ref-result form of GetPayrollControl into a return value; the result's data is
        /// null when the pay group has no control row.
        /// </summary>
        private static SolreraResult Control(string payGroup)
        {
            var result = new SolreraResult();
            new PY_PARAM().GetPayrollControl(payGroup, ref result);
            return result;
        }

        /// <summary>
        /// Same wrapping for UpdatePayrollControl; token defaults to the signed-in test user, and a
        /// test can pass an unknown one to see the sign-in check fail.
        /// </summary>
        private static SolreraResult Update(string payGroup, string status, string period, string token = Token)
        {
            var result = new SolreraResult();
            new PY_PARAM().UpdatePayrollControl(payGroup, status, period, token, ref result);
            return result;
        }

        private static object Field(object data, string name)
        {
            // The data objects come back as object, so properties are read by reflection; a name
            // the type lacks makes GetProperty return null and the call throw.
            return data.GetType().GetProperty(name).GetValue(data);
        }

        // ---- Payroll calendar ----

        [Fact]
        public void GeneratePayrollDate_WritesEachYearAskedAndTheReadersReturnItsStartAndEnd()
        {
            Restoring(new[] { "PHRPYTRPAYPERIOD" }, () =>
            {
                // period_02 from 2025 to 2026 asks for two years of twelve months, hence the 24
                // rows.
                var periods = new PY_PARAM().GeneratePayrollDate("period_02", "2025", "2026", Token);

                Assert.Equal(24, periods.Count);
                // Under period_02 each month runs from the 21st of the month before to the 20th,
                // so the first period of 2025 starts in December 2024.
                Assert.Equal(new object[] { "2025", "01", "20241221", "20250120" },
                    new[] { periods[0]["Year"], periods[0]["Month"], periods[0]["StartDate"], periods[0]["EndDate"] });
                // COUNT(*) comes back as a 64-bit value, hence 24L; the count checks the rows were
                // written, not just returned.
                Assert.Equal(24L, Rows("SELECT COUNT(*) n FROM PHRPYTRPAYPERIOD WHERE PayrollPeriod = 'period_02' AND Year IN ('2025', '2026')")[0]["n"]);

                string start = null, end = null;
                // The year readers give the start of the year's first period and the end of its
                // last, so 2026 spans 20251221 to 20261220.
                new PY_GETDATA().getPayrollDateYear("period_02", "2026", ref start, ref end);
                Assert.Equal(("20251221", "20261220"), (start, end));
                start = end = null;
                // The same calendar is read back through PayrollDataAccess too, both by year and
                // by year range, and each must agree with PY_GETDATA.
                Assert.True(new PayrollDataAccess().GetPayrollDate("period_02", "2025", ref start, ref end).success);
                Assert.Equal(("20241221", "20251220"), (start, end));
                start = end = null;
                new PayrollDataAccess().GetPayrollDateYear("period_02", "2026", ref start, ref end);
                Assert.Equal(("20251221", "20261220"), (start, end));
            });
        }

        [Fact]
        public void GeneratePayrollDate_AgainOverSeveralYears_ReplacesEveryYear()
        {
            Restoring(new[] { "PHRPYTRPAYPERIOD" }, () =>
            {
                // Generating the same two years twice tests that each year is cleared before it is
                // written again, not only the first.
                new PY_PARAM().GeneratePayrollDate("period_02", "2025", "2026", Token);
                new PY_PARAM().GeneratePayrollDate("period_02", "2025", "2026", Token);

                // Twelve rows per year means the second run replaced both years; 24 for a year
                // would mean rows were appended.
                Assert.Equal(new object[] { "2025:12", "2026:12" }, Rows("SELECT Year, COUNT(*) n FROM PHRPYTRPAYPERIOD WHERE PayrollPeriod = 'period_02' " +
                    "AND Year IN ('2025', '2026') GROUP BY Year ORDER BY Year").Select(r => r["Year"] + ":" + r["n"]));
            });
        }

        [Fact]
        public void GeneratePayrollDate_CalendarMonthsReplaceTheYearGivenOnce()
        {
            Restoring(new[] { "PHRPYTRPAYPERIOD" }, () =>
            {
                // An empty end year asks for the start year alone; period_01 uses calendar months.
                new PY_PARAM().GeneratePayrollDate("period_01", "2024", "", Token);

                var rows = Rows("SELECT Month, StartDate, EndDate FROM PHRPYTRPAYPERIOD WHERE PayrollPeriod = 'period_01' AND Year = '2024' ORDER BY Month");
                Assert.Equal(12, rows.Count);
                // 2024 is a leap year, so February must end on the 29th; December checks the last
                // month runs to the 31st.
                Assert.Equal(("20240201", "20240229"), (rows[1]["StartDate"], rows[1]["EndDate"]));
                Assert.Equal(("20241201", "20241231"), (rows[11]["StartDate"], rows[11]["EndDate"]));
            });
        }

        // ---- Pay-group control ----

        [Fact]
        public void PayrollControl_IsCreatedReadMovedOnClosedAndDeleted()
        {
            Restoring(new[] { "PHRPYPGCTRL" }, () =>
            {
                // PG03 starts with no control row in the sample, so creating one succeeds and is
                // answered with message PY0000.
                var created = new PY_PARAM().CreatePayrollControl("PG03", "N", "202412", "202412", Token);
                Assert.True(created.success);
                Assert.Equal("PY0000", created.message.id);
                var data = Control("PG03").data;
                // The read joins in descriptions: the group's name, the status text for N, and
                // ChangeBy taken from the signed-in user.
                Assert.Equal(new object[] { "Expatriates", "N", "New Payroll", "202412", "PYADMIN" },
                    new[] { "PayrollGroupDescription", "PayrollControlStatus", "PayrollControlStatusDescription", "PayrollPeriod", "ChangeBy" }.Select(f => Field(data, f)));

                // Moving the status to S must change its description to Start Payroll, checked
                // through a fresh read.
                Assert.True(Update("PG03", "S", "202412").success);
                Assert.Equal("Start Payroll", Field(Control("PG03").data, "PayrollControlStatusDescription"));

                // Closing December moves the period on to January and the retro limit with it.
                Assert.True(Update("PG03", "F", "202412").success);
                data = Control("PG03").data;
                Assert.Equal(new object[] { "F", "202501", "202501" },
                    new[] { "PayrollControlStatus", "PayrollPeriod", "RetroLimitation" }.Select(f => Field(data, f)));

                var deleted = new SolreraResult();
                new PY_PARAM().DeletePayrollControl("PG03", Token, ref deleted);
                Assert.True(deleted.success);
                // After the delete the read succeeds but finds no row, so data is null.
                Assert.Null(Control("PG03").data);
            });
        }

        [Fact]
        public void CreatePayrollControl_ForAGroupThatHasOneFails()
        {
            Restoring(new[] { "PHRPYPGCTRL" }, () =>
            {
                // PG01 already has a control row, so a second create must fail and leave the
                // existing row, still in status S, untouched.
                var result = new PY_PARAM().CreatePayrollControl("PG01", "N", "202401", "202401", Token);
                Assert.False(result.success);
                Assert.Equal("S", Rows("SELECT PayrollControlStatus FROM PHRPYPGCTRL WHERE PayrollGroup = 'PG01'")[0]["PayrollControlStatus"]);
            });
        }

        [Fact]
        public void ClosingAPayGroup_SetsItsEmployeesPaidUpToThePeriodAndMovesOn()
        {
            Restoring(new[] { "PHRPYPGCTRL", "PHRPA0015" }, () =>
            {
                // Closing PG01 at 202401 also touches employees, so PHRPA0015 is restored along
                // with the control table.
                Assert.True(Update("PG01", "F", "202401").success);

                var control = Rows("SELECT * FROM PHRPYPGCTRL WHERE PayrollGroup = 'PG01'")[0];
                // Here the period moves on to 202402 while the retro limit is expected to stay at
                // the closed period 202401.
                Assert.Equal(("F", "202402", "202401"), (control["PayrollControlStatus"], control["PayrollPeriod"], control["RetroLimitation"]));
                // LIKE '1000000_' picks the eight-character IDs 10000000 to 10000009; the two PG01
                // employees are paid up to 202401, while 10000003 is expected to keep 202312.
                Assert.Equal(new object[] { "202401", "202401", "202312" },
                    Rows("SELECT PaymentUpTo FROM PHRPA0015 WHERE EmployeeID LIKE '1000000_' ORDER BY EmployeeID").Select(r => r["PaymentUpTo"]));
            });
        }

        [Fact]
        public void ClosingAPeriodWithoutCalendarRow_RefusesWithPY0014()
        {
            // The calendar holds 2024 only, so closing 202601 finds no period row; nothing should
            // change, so no tables are restored.
            var result = Update("PG01", "F", "202601");
            Assert.False(result.success);
            Assert.Equal("PY0014", result.message.id);
            Assert.Contains("period_01", result.message.text);
            // The refused close must leave the status as it was.
            Assert.Equal("S", Rows("SELECT PayrollControlStatus FROM PHRPYPGCTRL WHERE PayrollGroup = 'PG01'")[0]["PayrollControlStatus"]);
        }

        [Fact]
        public void ClosingWithCorrectedOrFailedEmployees_RefusesWithPY0007()
        {
            // PG02 holds 10000003, whose run ended in error and was corrected since, so the close
            // is refused and the message counts one such employee.
            var result = Update("PG02", "F", "202401");
            Assert.False(result.success);
            Assert.Equal("PY0007", result.message.id);
            Assert.Contains("Count : 1", result.message.text);
            Assert.Equal("202401", Rows("SELECT PayrollPeriod FROM PHRPYPGCTRL WHERE PayrollGroup = 'PG02'")[0]["PayrollPeriod"]);
        }

        [Fact]
        public void UpdatePayrollControl_ThatTheDatabaseRefuses_ReportsTheError()
        {
            // Start is not a value the status column accepts, so the database rejects the write
            // and the job passes the error text, naming the column, back.
            var result = Update("PG01", "Start", "202401");
            Assert.False(result.success);
            Assert.Contains("PayrollControlStatus", result.message.text);
            Assert.Equal("S", Rows("SELECT PayrollControlStatus FROM PHRPYPGCTRL WHERE PayrollGroup = 'PG01'")[0]["PayrollControlStatus"]);
        }

        [Fact]
        public void UpdatePayrollControl_WithAnUnknownToken_Is000005UserNotFound()
        {
            // An unknown token must be refused before any write, with the fixed id and text
            // checked here.
            var result = Update("PG01", "F", "202401", "no-such-token");
            Assert.False(result.success);
            Assert.Equal(("000005", "User not found"), (result.message.id, result.message.text));
        }

        [Fact]
        public void PayrollControl_WithoutAControlRow_IsReadAsNoDataAndNotUpdated()
        {
            // With no control row the update finds nothing to change yet still reports success,
            // and no row is created.
            Assert.True(Update("PG03", "S", "202401").success);
            Assert.Empty(Rows("SELECT * FROM PHRPYPGCTRL WHERE PayrollGroup = 'PG03'"));
            var result = Control("PG03");
            // Reading a group without a control row is not a failure: success with null data.
            Assert.True(result.success);
            Assert.Null(result.data);
        }

        // ---- Payroll run log ----

        [Fact]
        public void RunLog_ThroughPY_PARAMAndPY_GETDATA_WritesAndUpdatesHeaderAndDetails()
        {
            Restoring(new[] { "PHRPYTR0303", "PHRPYTR0304" }, () =>
            {
                // The PY_GETDATA update methods take the user object rather than the token.
                var user = UserData.GetByToken(Token);
                var msg = new SolreraMessage();
                // The header is expected to take the next ID after the highest one already logged,
                // so that value is computed before the save.
                long id = 0, next = (long)Rows("SELECT MAX(ID) + 1 n FROM PHRPYTR0303")[0]["n"];
                new PY_PARAM().saveHeaderRunPayroll("202402", "PG01", "10000001", "10000002", 0, false, "0", Token, ref id);
                // The saved header's ID comes back through the ref argument and is used by every
                // later call.
                Assert.Equal(next, id);
                new PY_PARAM().saveDetailRunPayroll("202402", "PG01", new List<string> { "10000001", "10000002" }, Token, id);
                var getData = new PY_GETDATA();
                getData.updateTotalEmpPHRPYTR0303(id, 2, user, ref msg);
                // The detail times are stored as 14-digit timestamps and the duration as seconds:
                // 09:00:00 to 09:00:01.500 gives 1.5.
                getData.updatePHRPYTR0304(id, "10000001", "202402", "S", "", new DateTime(2024, 2, 26, 9, 0, 0), new DateTime(2024, 2, 26, 9, 0, 1, 500), user, ref msg);
                getData.updateFinishEmpPHRPYTR0303(id, 1, 1, 0, user, ref msg);
                // The start is set three seconds back so the run has a positive length; TimeEnd
                // depends on the clock, so only its length is checked below.
                getData.updatePHRPYTR0303(id, DateTime.Now.AddSeconds(-3), 1, 1, user, ref msg);
                // The update methods report problems through msg, so a null text means none of the
                // calls reported an error.
                Assert.Null(msg.text);

                var header = Rows("SELECT * FROM PHRPYTR0303 WHERE ID = @p0", id)[0];
                // The header holds the period split into month 02 and year 2024, the group, the
                // status and the employee counts the updates set.
                Assert.Equal(new object[] { "PYADMIN", "02", "2024", "C", "PG01", "1", "F", 2, 1, 1, 1 },
                    new[] { "UserID", "PeriodMonth", "PeriodYear", "RunStatus", "PayrollGroup", "PayrollStatus", "Status", "EmployeeTotal", "EmployeeRunning", "EmployeeSuccess", "EmployeeError" }.Select(c => header[c]));
                Assert.Equal(14, header["TimeEnd"].ToString().Length);
                var details = Rows("SELECT * FROM PHRPYTR0304 WHERE ID = @p0 ORDER BY EmployeeID", id);
                Assert.Equal(new object[] { "S", "20240226090000", "20240226090001", "1.5" },
                    new[] { "RunStatus", "TimeStart", "TimeEnd", "Duration" }.Select(c => details[0][c]));
                // The second employee was listed but never updated, so its detail keeps the run
                // status C it was saved with.
                Assert.Equal("C", details[1]["RunStatus"]);
            });
        }

        [Fact]
        public void RunLog_ThroughPayrollDataAccess_WritesAndUpdatesHeaderAndDetails()
        {
            Restoring(new[] { "PHRPYTR0303", "PHRPYTR0304" }, () =>
            {
                var user = UserData.GetByToken(Token);
                long id = 0, next = (long)Rows("SELECT MAX(ID) + 1 n FROM PHRPYTR0303")[0]["n"];
                // The same log through PayrollDataAccess, for PG02 and one employee; each call
                // returns a result whose success is checked.
                Assert.True(new PayrollDataAccess().SaveHeaderPayrollLog("202401", "PG02", "10000003", "10000003", true, "1", 1, user, ref id).success);
                Assert.Equal(next, id);
                Assert.True(new PayrollDataAccess().SaveDetailPayrollLog(id, "202401", new List<string> { "10000003" }, user).success);
                Assert.True(new PayrollDataAccess().UpdateDetailPayrollLog(id, "10000003", "202401", "E", "No basic pay",
                    new DateTime(2024, 1, 26, 9, 0, 0), new DateTime(2024, 1, 26, 9, 0, 2)).success);
                // Counts given as total 1, success 0, error 1 and status F must land in the
                // header's matching columns.
                Assert.True(new PayrollDataAccess().UpdateHeaderPayrollLog(id, 1, 0, 1, "F", DateTime.Now.AddSeconds(-2), user).success);

                var header = Rows("SELECT * FROM PHRPYTR0303 WHERE ID = @p0", id)[0];
                Assert.Equal(new object[] { "PG02", "0", "1", "F", 1, 1, 0, 1 },
                    new[] { "PayrollGroup", "PayrollStatus", "PayrollAction", "Status", "EmployeeTotal", "EmployeeRunning", "EmployeeSuccess", "EmployeeError" }.Select(c => header[c]));
                var detail = Rows("SELECT * FROM PHRPYTR0304 WHERE ID = @p0", id)[0];
                // Two whole seconds between start and end are stored as "2", and the error note is
                // kept in Notes.
                Assert.Equal(new object[] { "10000003", "E", "No basic pay", "2" }, new[] { "EmployeeID", "RunStatus", "Notes", "Duration" }.Select(c => detail[c]));
            });
        }

        [Fact]
        public void GetPayrollLogHeader_SelectsTheRunsOfTheEmployeeRangeAndArea()
        {
            var param = new PY_PARAM();
            // The filter is four comma-separated fields: employee from, employee to, an empty
            // third field and the area; run log 1 matches 10000001 to 10000002 in JKT.
            Assert.Equal(new object[] { 1L }, param.GetPayrollLogHeader("10000001,10000002,,JKT").Select(h => h["ID"]));
            // A different range or the area MDN matches no run in the sample, so both lists are
            // empty.
            Assert.Empty(param.GetPayrollLogHeader("10000002,10000009,,"));
            Assert.Empty(param.GetPayrollLogHeader(",,,MDN"));
        }

        // ---- Delete closed payroll ----

        [Fact]
        public void DeletePayroll_RemovesTheListedLatestRunOnly()
        {
            Restoring(new[] { "PHRPYTR0300", "PHRPYTR0301", "PHRPYTR0301CUM", "PHRPYTR0301RET" }, () =>
            {
                // Blank employee bounds list all PG01 employees of company C01 with a result to
                // delete; PYDELETE is passed as the menu id.
                var list = new PY_PARAM().GetDeletePayrollList("", "", "C01", "PG01", "PYDELETE", Token);
                // RunPeriod is month then year, so 012024 is the 01/2024 run.
                Assert.Equal(new[] { "10000001|PG01|012024|Budi Santoso Putra", "10000002|PG01|012024|Siti Rahayu" },
                    list.Select(r => r["EmployeeID"] + "|" + r["PayrollGroup"] + "|" + r["RunPeriod"] + "|" + r["EmployeeName"]));

                // Only the first listed employee is passed on, so only 10000001's 2024 run should
                // go.
                var msg = new PY_PARAM().DeletePayroll(list.Take(1).ToList(), Token);

                Assert.Null(msg.text);
                // Every result table must lose 10000001's 2024 rows, not only the main one.
                foreach (string table in new[] { "PHRPYTR0300", "PHRPYTR0301", "PHRPYTR0301CUM", "PHRPYTR0301RET" })
                    Assert.Empty(Rows("SELECT * FROM " + table + " WHERE EmployeeID = '10000001' AND RunPeriodYear = '2024'"));
                // 10000001 keeps its one remaining PHRPYTR0300 row, the 12/2023 result, and
                // 10000002, who was not passed on, keeps its row as well.
                Assert.Single(Rows("SELECT * FROM PHRPYTR0300 WHERE EmployeeID = '10000001'"));
                Assert.Single(Rows("SELECT * FROM PHRPYTR0300 WHERE EmployeeID = '10000002'"));
            });
        }

        [Fact]
        public void GetDeletePayrollList_UnderAnAuthorizationObject_ListsTheAuthorizedEmployeesInTheRange()
        {
            // Under the PYDELETEAO menu only employees the authorization lets through are listed,
            // here the one employee of the range.
            var list = new PY_PARAM().GetDeletePayrollList("10000002", "10000002", "C01", "PG01", "PYDELETEAO", Token);
            Assert.Equal(new object[] { "10000002" }, list.Select(r => r["EmployeeID"]));
        }

        [Fact]
        public void GetDeletePayrollList_ForARangeWithoutEmployees_IsEmpty()
        {
            // The bounds run from 19999999 down to 19999990, and no employee of the sample is
            // found there, so the list is empty.
            Assert.Empty(new PY_PARAM().GetDeletePayrollList("19999999", "19999990", "", "", "PYDELETE", Token));
        }

        // ---- Mass data and amount lookup ----

        private static Dictionary<string, object> WageTypeParam(string wageType, string flag, string amount, string table)
        {
            // One mass-data line: the wage type with a start date and the open-ended end 99991231,
            // flag, amount, notes and the master table the rows go to; an empty amount is left for
            // the job to look up.
            return new Dictionary<string, object> { ["StartDate"] = "20240301", ["EndDate"] = "99991231", ["WageType"] = wageType, ["Number"] = "1",
                ["Amount"] = amount, ["Currency"] = "IDR", ["Flag"] = flag, ["Notes"] = "March", ["Overwrite"] = "", ["PayrollMasterData"] = table };
        }

        private static Dictionary<string, object> EmployeeParam(string from, string to, string payrollGroup)
        {
            // The employee filter; empty fields set no condition here, so only the ID range,
            // company and pay group narrow the list.
            return new Dictionary<string, object> { ["EmployeeIDFrom"] = from, ["EmployeeIDTo"] = to, ["CompanyID"] = "C01", ["EmployeeArea"] = "",
                ["EmployeeOffice"] = "", ["EmployeeType"] = "", ["EmployeeSubtype"] = "", ["EmployeeStatus"] = "", ["PayrollGroup"] = payrollGroup };
        }

        [Fact]
        public void MassData_IsListedWithLookedUpAmountsAppliedAndLogged()
        {
            Restoring(new[] { "PHRPA0004", "PHRPYMASSDATALOG" }, () =>
            {
                var param = new PY_PARAM();
                // Of 10000001 to 10000003 only the PG01 employees are listed, each with an amount
                // looked up for wage type 1300 under flag I2.
                var rows = param.GetListMassData(WageTypeParam("1300", "I2", "", "PHRPA0004"), EmployeeParam("10000001", "10000003", "PG01"));
                Assert.Equal(new[] { "10000001:300000.00", "10000002:250000.00" }, rows.Select(r => r["EmployeeID"] + ":" + r["Amount"]));

                // Executing writes each row to the master table and logs it; the returned rows
                // carry a per-row StatusMessage.
                var done = param.ExecuteMassData(rows, Token);

                Assert.All(done, r => Assert.Equal("", r["StatusMessage"]));
                Assert.Equal(new object[] { "10000001:300000.00:PYADMIN", "10000002:250000.00:PYADMIN" },
                    Rows("SELECT EmployeeID, Amount, CreateBy FROM PHRPA0004 WHERE WageType = '1300' ORDER BY EmployeeID").Select(r => r["EmployeeID"] + ":" + r["Amount"] + ":" + r["CreateBy"]));
                // Both rows are logged with status "2", the value the test expects for a saved
                // row.
                Assert.Equal(new object[] { "2", "2" }, Rows("SELECT Status FROM PHRPYMASSDATALOG ORDER BY EmployeeID").Select(r => r["Status"]));
            });
        }

        [Fact]
        public void MassData_ARowThatCannotBeSavedIsLoggedWithItsError()
        {
            Restoring(new[] { "PHRPYMASSDATALOG" }, () =>
            {
                var param = new PY_PARAM();
                // PHRPA9999 is given as the master table, which the save cannot write to; an empty
                // "to" and pay group still list exactly employee 10000003.
                var rows = param.GetListMassData(WageTypeParam("1200", "D", "1000", "PHRPA9999"), EmployeeParam("10000003", "", ""));

                var done = param.ExecuteMassData(rows, Token);

                // The failure is reported on the row rather than thrown, so ExecuteMassData still
                // returns it.
                Assert.NotEqual("", done.Single()["StatusMessage"]);
                var log = Rows("SELECT * FROM PHRPYMASSDATALOG").Single();
                // The log row gets status "1" and the row's error text as its notes.
                Assert.Equal(("10000003", "1", done.Single()["StatusMessage"]), (log["EmployeeID"], log["Status"], log["Notes"]));
            });
        }

        [Fact]
        public void GetDataAmount_TakesTheConstantValidOnTheDateAndZeroForOtherFlags()
        {
            var param = new PY_PARAM();
            // With flag I1 the amount valid on the given date is taken: 700000 on the December
            // 2023 date, 750000 on the March 2024 one.
            Assert.Equal(700000m, param.getDataAmount("20231215", "10000001", "1200", "I1"));
            Assert.Equal(750000m, param.getDataAmount("20240301", "10000001", "1200", "I1"));
            // Any other flag, such as D, gives zero.
            Assert.Equal(0m, param.getDataAmount("20240301", "10000001", "1200", "D"));
        }

        // ---- Table access ----

        [Theory]
        [InlineData("5Month=03,2Month=07,1Month=05", "03,04,06")]
        [InlineData("4Month=10", "11,12")]
        [InlineData("3Month=02", "01,02")]
        [InlineData("6EndDate=0229", "02")]
        public void KeyPrefixes_BecomeTheSameWhereClausesInEveryReader(string filter, string months)
        {
            // The two keys with prefix 0 carry the period type and year; the theory's pairs are
            // added to them.
            var param = new Dictionary<string, object> { ["0PayrollPeriod"] = "period_01", ["0Year"] = "2024" };
            // Each pair is split on '=' into a prefixed column key and its value, which replaces
            // any earlier value under that key.
            foreach (string pair in filter.Split(','))
                param[pair.Split('=')[0]] = pair.Split('=')[1];
            var msg = new SolreraMessage();
            // Five readers over the same table and filter; each must build the same conditions
            // from the key prefixes.
            var readers = new[]
            {
                new PY_DBACCESS().Instance.getData("PHRPYTRPAYPERIOD", param),
                new PY_DBACCESS().Instance.getDataAccess("PHRPYTRPAYPERIOD", param, UserData.GetByToken(Token), ref msg),
                new PY_DBACCESS().Instance.getData_SQL("PHRPYTRPAYPERIOD", param),
                new PayrollDataAccess().GetData("PHRPYTRPAYPERIOD", param, ref msg),
                new PayrollDataAccess().GetDataSQLScript("PHRPYTRPAYPERIOD", param)
            };
            // Months are sorted before joining because the readers need not return rows in the
            // same order.
            Assert.All(readers, rows => Assert.Equal(months, string.Join(",", rows.Select(r => r["Month"]).OrderBy(m => m))));
        }

        [Fact]
        public void PY_DBACCESS_WritesThroughEachForm()
        {
            Restoring(new[] { "SMENU", "PHRPYTR0303" }, () =>
            {
                // Instance is used here for every call; the next test uses a plain PY_DBACCESS
                // with a principal set instead.
                var db = new PY_DBACCESS().Instance;
                var user = UserData.GetByToken(Token);
                var msg = new SolreraMessage();
                // Lists the T menus as MenuId=AuthorizationObject in one string, so each group of
                // writes is checked with a single comparison.
                Func<string> ao = () => string.Join(",", Rows("SELECT MenuId, AuthorizationObject FROM SMENU WHERE MenuId LIKE 'T%' ORDER BY MenuId").Select(r => r["MenuId"] + "=" + r["AuthorizationObject"]));

                // Three ways of inserting, one menu each: saveData, getData with Action.Save, and
                // SaveDataList with "1".
                db.saveData("SMENU", new List<Dictionary<string, object>> { new Dictionary<string, object> { ["MenuId"] = "T1", ["AuthorizationObject"] = "A" } }, user, ref msg);
                db.getData("SMENU", null, new List<Dictionary<string, object>> { new Dictionary<string, object> { ["MenuId"] = "T2", ["AuthorizationObject"] = "A" } }, null, PY_DBACCESS.Action.Save, ref msg, user);
                db.SaveDataList("SMENU", "1", new List<Dictionary<string, object>> { new Dictionary<string, object> { ["MenuId"] = "T3", ["AuthorizationObject"] = "A" } }, Token, ref msg);
                Assert.Equal("T1=A,T2=A,T3=A", ao());

                // The prefixed keys work as in the readers: the first dictionary holds the values
                // to set, the second the row to match.
                db.updateData("SMENU", new Dictionary<string, object> { ["0AuthorizationObject"] = "B" }, new Dictionary<string, object> { ["0MenuId"] = "T1" }, user, ref msg);
                db.getData("SMENU", new Dictionary<string, object> { ["0MenuId"] = "T2" }, null, new Dictionary<string, object> { ["0AuthorizationObject"] = "C" }, PY_DBACCESS.Action.Update, ref msg);
                db.updateDataTC("SMENU", new List<Dictionary<string, object>> { new Dictionary<string, object> { ["MenuId"] = "T3", ["AuthorizationObject"] = "D" } }, user, ref msg);
                // T2 is updated through getData with Action.Update, and updateDataTC takes whole
                // rows, matching T3 by its MenuId.
                Assert.Equal("T1=B,T2=C,T3=D", ao());

                // The test expects SaveDataList with "0" to set T1 to E and with "2" to remove T2,
                // while deleteData removes T3.
                db.SaveDataList("SMENU", "0", new List<Dictionary<string, object>> { new Dictionary<string, object> { ["MenuId"] = "T1", ["AuthorizationObject"] = "E" } }, Token, ref msg);
                db.SaveDataList("SMENU", "2", new List<Dictionary<string, object>> { new Dictionary<string, object> { ["MenuId"] = "T2" } }, Token, ref msg);
                db.deleteData("SMENU", new Dictionary<string, object> { ["0MenuId"] = "T3" }, user, ref msg);
                Assert.Equal("T1=E", ao());
                // getData with Action.Delete and only a condition removes the last T menu.
                db.getData("SMENU", new Dictionary<string, object> { ["0MenuId"] = "T1" }, null, PY_DBACCESS.Action.Delete, ref msg);
                Assert.Equal("", ao());
                // msg collects errors across all the calls above, so a null text means every one
                // of them went through.
                Assert.Null(msg.text);

                // Update values take their type from the prefix: 1 Integer, 3 BigInteger, 0 VarChar.
                db.updateData("PHRPYTR0303", new Dictionary<string, object> { ["1EmployeeTotal"] = "7", ["3EmployeeError"] = "3", ["0Status"] = "R" },
                    new Dictionary<string, object> { ["0ID"] = 1L }, user, ref msg);
                // Integer columns come back as int, so the expected values below are 7 and 3, not
                // strings.
                var header = Rows("SELECT EmployeeTotal, EmployeeError, Status FROM PHRPYTR0303 WHERE ID = 1")[0];
                Assert.Equal(new object[] { 7, 3, "R" }, new[] { header["EmployeeTotal"], header["EmployeeError"], header["Status"] });
                // getExecuteDataSQL runs the SQL text as given and returns its rows.
                Assert.Equal("R", db.getExecuteDataSQL("SELECT TOP 1 Status FROM PHRPYTR0303 WITH (NOLOCK) WHERE ID = 1").Single()["Status"]);
            });
        }

        [Fact]
        public void PY_DBACCESS_SavesWithTheSignedInUserAndReportsFailedReadsAndUpdates()
        {
            Restoring(new[] { "SMENU" }, () =>
            {
                // This overload of getData takes no user, so the test sets the principal's user
                // first and expects the save to use it.
                SolreraPrincipal.SetUser(UserData.GetByToken(Token));
                var db = new PY_DBACCESS();
                var msg = new SolreraMessage();
                db.getData("SMENU", null, new List<Dictionary<string, object>> { new Dictionary<string, object> { ["MenuId"] = "T4", ["AuthorizationObject"] = "A" } }, PY_DBACCESS.Action.Save, ref msg);
                Assert.Single(Rows("SELECT * FROM SMENU WHERE MenuId = 'T4'"));
                Assert.Null(msg.text);

                var unknownColumn = new Dictionary<string, object> { ["0NoSuchColumn"] = "B" };
                // An update naming a column the table lacks is reported through msg as an Error
                // whose text names the column.
                db.getData("SMENU", new Dictionary<string, object> { ["0MenuId"] = "T4" }, null, unknownColumn, PY_DBACCESS.Action.Update, ref msg);
                Assert.Equal(MessageType.Error, msg.type);
                Assert.Contains("NoSuchColumn", msg.text);
                // getData_SQL does not report through a message; the same bad column makes it
                // throw.
                Assert.ThrowsAny<Exception>(() => db.getData_SQL("SMENU", unknownColumn));
            });
        }

        [Fact]
        public void PayrollDataAccess_ReportsFailedReadsAndStartsEachCallAfresh()
        {
            Restoring(new[] { "SMENU" }, () =>
            {
                var access = new PayrollDataAccess();
                var msg = new SolreraMessage();
                var unknownColumn = new Dictionary<string, object> { ["0NoSuchColumn"] = "B" };
                // GetData answers a failed read with an empty list and the error in msg.
                Assert.Empty(access.GetData("SMENU", unknownColumn, ref msg));
                // GetDataSQLScript is only run when enumerated, hence ToList inside ThrowsAny; the
                // exception must carry the database's message.
                Assert.Contains("NoSuchColumn", msg.text);
                // The run's reads pass a failed query on.
                Assert.Contains("NoSuchColumn", Assert.ThrowsAny<Exception>(() => access.GetDataSQLScript("SMENU", unknownColumn).ToList()).Message);

                // After a save that fails (the menu exists) the same object saves and reads the calendar again.
                var user = UserData.GetByToken(Token);
                // PYDELETE is already a menu, so this save fails; the next calls check that the
                // same object still works afterwards.
                Assert.False(access.SaveData("SMENU", new List<Dictionary<string, object>> { new Dictionary<string, object> { ["MenuId"] = "PYDELETE" } }, user).success);
                Assert.True(access.SaveData("SMENU", new List<Dictionary<string, object>> { new Dictionary<string, object> { ["MenuId"] = "T5", ["AuthorizationObject"] = "A" } }, user).success);
                string start = null, end = null;
                // period_01 in 2024 spans the calendar year.
                Assert.True(access.GetPayrollDate("period_01", "2024", ref start, ref end).success);
                Assert.Equal(("20240101", "20241231"), (start, end));

                // A period type that is not given fails the lookup.
                Assert.False(access.GetPayrollDate(null, "2024", ref start, ref end).success);
            });
        }

        [Fact]
        public void PayrollExecutionData_KeepsItsSettingsThroughTheDataContractSerializer()
        {
            // Each setting is given a value different from its default, so a field lost in
            // serialization would show as a mismatch.
            var settings = new PayrollDataContract.PayrollExecutionData { period = "202401", payGroup = "MONTHLY", empIDStart = "20000001",
                empIDEnd = "20000003", forceRetro = true, forceRetroMonth = "12", forceRetroYear = "2023", simulate = true };
            var serializer = new DataContractSerializer(typeof(PayrollDataContract.PayrollExecutionData));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, settings);
                // The stream is rewound so ReadObject reads what WriteObject just wrote.
                stream.Position = 0;
                var read = (PayrollDataContract.PayrollExecutionData)serializer.ReadObject(stream);
                Assert.Equal(new object[] { "202401", "MONTHLY", "20000001", "20000003", true, "12", "2023", true },
                    new object[] { read.period, read.payGroup, read.empIDStart, read.empIDEnd, read.forceRetro, read.forceRetroMonth, read.forceRetroYear, read.simulate });
            }
        }

        [Fact]
        public void PayrollDataAccess_WritesThroughEachForm()
        {
            Restoring(new[] { "SMENU" }, () =>
            {
                var access = new PayrollDataAccess();
                var user = UserData.GetByToken(Token);
                // A single SaveData call writes both rows, and success covers the whole list.
                Assert.True(access.SaveData("SMENU", new List<Dictionary<string, object>>
                {
                    new Dictionary<string, object> { ["MenuId"] = "T1", ["AuthorizationObject"] = "A" },
                    new Dictionary<string, object> { ["MenuId"] = "T2", ["AuthorizationObject"] = "A" }
                }, user).success);
                Assert.True(access.UpdateData("SMENU", new Dictionary<string, object> { ["0AuthorizationObject"] = "B" }, new Dictionary<string, object> { ["0MenuId"] = "T1" }).success);
                Assert.Equal("B", Rows("SELECT AuthorizationObject FROM SMENU WHERE MenuId = 'T1'")[0]["AuthorizationObject"]);

                // DeleteData and DeleteDataSQLScript each remove one menu, matched by the
                // 0-prefixed key, and both must leave no T menu.
                Assert.True(access.DeleteData("SMENU", new Dictionary<string, object> { ["0MenuId"] = "T1" }).success);
                Assert.True(access.DeleteDataSQLScript("SMENU", new Dictionary<string, object> { ["0MenuId"] = "T2" }).success);
                Assert.Empty(Rows("SELECT * FROM SMENU WHERE MenuId LIKE 'T%'"));

                // A new PayrollDataAccess meets the same duplicate PYDELETE menu and must report
                // failure too.
                var failed = new PayrollDataAccess().SaveData("SMENU", new List<Dictionary<string, object>> { new Dictionary<string, object> { ["MenuId"] = "PYDELETE" } }, user);
                Assert.False(failed.success);
            });
        }
    }
}

/*
 * Computes attendance counts for one employee and one pay period, then the deductions and
 * contributions built on them: leave, absence, lateness and sick deductions on several wage bases,
 * plus zakat and Dankes amounts. Count and base methods read PCMEPGENPARAM settings by parameter
 * name. They then query employee tables or run stored procedures, using SQL text whose quoted
 * values pass through EscapeSql. Deduction methods call those helpers, parse the returned strings
 * with Convert.ToDecimal and combine them, and the zakat and Dankes methods in turn call the
 * deduction methods. No instance state exists, so methods can run in any order; each call's input
 * is the personalData dictionary, which most methods index for EmployeeID, Column1 and Column2 and
 * some for WorkScheduleType, EmployeeType or EmployeeSubType.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Data.Access;
#endregion
namespace SoldeVex.PriveBex.Implementation.Velvovio.Business.TMToPYVar1
{
    /// <summary>
    /// Per employee and pay period, works out attendance counts and pay deductions from attendance
    /// records and general parameters in PCMEPGENPARAM. Every public method takes the same
    /// personalData dictionary and returns its result as a decimal formatted with ToString(). Each
    /// method swallows its own exceptions and returns the value it had reached, usually 0. Callers
    /// therefore cannot tell a failed lookup from a genuine zero.
    /// </summary>
    public class TMToPY
    {

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal without
        /// ending it early. Null goes in and null comes out. Every value concatenated into the
        /// queries below goes through this helper.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Example: the input ab'c becomes ab''c, which SQL Server reads back as ab'c inside a
            // quoted literal. Only the quote character changes, so every other character,
            // including date text, reaches the queries exactly as the caller supplied it.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the number of work days in the period as a string. Column1 is used as the period
        /// start and Column2 as the period end. Both are compared as strings against the date
        /// columns, so they must share the database's date text format. On an exception the result
        /// stays string.Empty, and callers that run Convert.ToDecimal on it throw FormatException.
        /// </summary>
        public string GetTotalWorkDay(Dictionary<string, object> personalData)
        {
            string retVal = string.Empty;
            string dbName = string.Empty;
            // database is used only in the catch block, where it supplies the RollBackTransaction
            // call. Every query in this method goes through the DbAccess instance created inside
            // the try.
            IDatabase database = DatabaseFactory.Create();
            // The configuration is read outside the try block here, so an exception from
            // GetSection itself is not caught. If the section exists but is not a
            // DataConfigSection, the as cast gives null, and the failure moves to the DbAccess
            // constructor call, which is inside the try and ends with the empty result.
            DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
            IEnumerable<Dictionary<string, object>> data = new List<Dictionary<string, object>>();
            IEnumerable<Dictionary<string, object>> dataCalendar = new List<Dictionary<string, object>>();

            try
            {
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();
                // A new DbAccess is built on every call from the configured type, server, database
                // and credentials. Nested calls do the same, so a deduction method that calls four
                // helpers creates one instance for itself and one more in each helper.
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);

                // First source is the employee's own day records wholly inside the period, counted
                // only when their DayType is flagged WORK. One row counts as one day.
                string selectString = string.Format(@" SELECT * FROM dbo.PHRPA0125 WITH ( NOLOCK ) " +
                  "  WHERE EmployeeID = '" + EscapeSql(personalData["EmployeeID"].ToString()) +
                  "'  AND StartDate >= '" + EscapeSql(personalData["Column1"].ToString()) + "' AND EndDate <= '" + EscapeSql(personalData["Column2"].ToString()) +
                  "'  AND DayType IN (SELECT DayType FROM  dbo.PHRTMDAYTYP WHERE Flag = 'WORK') ");

                // The builder only ever holds this single statement, so its ToString yields the
                // query text unchanged.
                inClauseBuilder.Append(selectString);

                // The returned object is cast to List<Dictionary<string, object>>, and a different
                // runtime type makes the cast throw inside the try. Only the row count is used in
                // this method, never a column value, so the columns that SELECT * brings back do
                // not matter here.
                data = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                // Falls back to the country-wide work schedule calendar only when the employee has
                // no qualifying own rows. The two sources are never added together.
                if (data.Count() > 0)
                {
                    // No DISTINCT is applied, so each returned row adds one day. Example: 21
                    // qualifying PHRPA0125 rows give "21", and the calendar query is then never
                    // run.
                    retVal = data.Count().ToString();
                }
                else
                {
                    DbParameter[] inClauseCalendarParams = new DbParameter[0];
                    DbParameter[] parametersCalendar = new DbParameter[0];
                    System.Text.StringBuilder inClauseBuilderCalendar = new System.Text.StringBuilder();


                    // Country is fixed to '0001'. Days come from the calendar of the employee's
                    // WorkScheduleType, inclusive at both ends of the period.
                    string selectStringCalendar = string.Format(@" SELECT * FROM dbo.PHRTMWSCAL WITH ( NOLOCK ) " +
                     " WHERE Country = '0001' " +
                     " AND WorkScheduleType = '" + EscapeSql(personalData["WorkScheduleType"].ToString()) +
                     "'  AND DateSpecified >= '" + EscapeSql(personalData["Column1"].ToString()) + "' AND DateSpecified <= '" + EscapeSql(personalData["Column2"].ToString()) +
                     "'  AND DayType IN (SELECT DayType FROM  dbo.PHRTMDAYTYP WHERE Flag = 'WORK') ");
                    inClauseBuilderCalendar.Append(selectStringCalendar);

                    dataCalendar = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseCalendarParams, out parametersCalendar, inClauseBuilderCalendar.ToString(), out message);
                    // A calendar with no matching days yields "0" here, not an empty string. That
                    // "0" reaches the deduction methods as a divisor of zero, where the decimal
                    // division throws DivideByZeroException and they return "0" as well.
                    retVal = dataCalendar.Count().ToString();
                }



            }
            catch (Exception exc)
            {
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            // On success the value is a row count, so it is always a whole number with no
            // fraction. It is string.Empty only when something in the try threw before either
            // assignment.
            return retVal;
        }

        /// <summary>
        /// Reads the TMTOPYAMOUNTTYPE factor that every deduction below multiplies by. With a
        /// missing parameter or a non-numeric Value1 it returns "0", which zeroes those deductions.
        /// </summary>
        public string GetTotalAmountType(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal totalAmountType = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                // Unlike in GetTotalWorkDay, the configuration read happens inside the try, so a
                // failing GetSection also ends in "0".
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // DISTINCT * still allows several rows. Only the first row's Value1 is used, here
                // and in every other parameter lookup in this class.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'TMTOPYAMOUNTTYPE' ";
                inClauseBuilder.Append(Query);
                // personalData is not read anywhere in this method. The factor comes from one
                // global parameter, so it is the same for every employee and every period.
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {
                    // Convert.ToDecimal(string) parses with the current thread culture, so a
                    // Value1 of "1.5" reads as one and a half only where that culture uses a dot
                    // as its decimal separator. If Value1 holds DBNull, its ToString is empty,
                    // parsing throws FormatException, and the result is "0".
                    totalAmountType = Convert.ToDecimal(settingData["Value1"].ToString());
                }
            }
            catch (Exception exc)
            {
                // The catch then calls RollBackTransaction through two casts on the
                // factory-created database. An exception raised there is outside any try, so it
                // leaves the method instead of producing "0".
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            // A decimal keeps the scale it was parsed with: a Value1 of "1.00" comes back as
            // "1.00", and every caller multiplies by that value unchanged.
            return totalAmountType.ToString();

        }

        /// <summary>
        /// Monthly base amount. The PHRPY_BAS_TTP_BASEWT_BULAN parameter names a cumulation group,
        /// and the amount is the wage record in that group that is valid on the period end date
        /// (Column2). Column1 is passed to the format but the query does not reference it.
        /// </summary>
        public string GetAmountBaseBulanan(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal amountbase = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // Value1 of this parameter is used below as a WageTypeCum code and matched against
                // the cumulation mapping in PHRPYCU0305.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_BASEWT_BULAN' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                // Without the parameter row no wage query runs and the method returns "0". Every
                // deduction built on this base then also returns 0, through either a zero
                // numerator or a failed division.
                if (settingData != null)
                {

                    DbParameter[] inClauseParams1 = new DbParameter[0];
                    DbParameter[] parameters1 = new DbParameter[0];
                    System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();

                    IEnumerable<Dictionary<string, object>> setting1 = new List<Dictionary<string, object>>();
                    // TOP(1) with ORDER BY EndDate DESC picks the latest-ending record when
                    // several overlap the end date. Amounts pass through dbo.SDE before the
                    // conversion to DECIMAL(18,0), so fractions are dropped in SQL.
                    string Query1 = string.Format(" SELECT TOP(1) CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY')) AS amount" +
                        "  FROM dbo.PHRPA0004 AS a LEFT JOIN PHRPYCU0305 AS b ON a.WageType = b.WageType" +
                        "  WHERE   a.EmployeeID = '{0}'" +
                        "  AND a.StartDate <= '{2}' AND a.EndDate >= '{2}'" +
                        "  AND b.WageTypeCum = '{3}'" +
                        "  ORDER BY a.EndDate DESC " +
                        "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(settingData["Value1"].ToString()));
                    // The LEFT JOIN is filtered on b.WageTypeCum in the WHERE clause, so a wage
                    // record with no PHRPYCU0305 mapping is excluded, just as with an inner join.
                    inClauseBuilder1.Append(Query1);
                    setting1 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                    // When no wage record matches, settingData1 is null. The indexer then throws,
                    // the exception is caught, and the method returns "0".
                    var settingData1 = setting1.FirstOrDefault();
                    // Example: two records cover the period end date, one ending on it and one
                    // ending later. The ORDER BY picks the later-ending one, and its amount, say
                    // 5,000,000, is returned as "5000000".
                    amountbase = Convert.ToDecimal(settingData1["amount"].ToString());
                }
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return amountbase.ToString();

        }

        /// <summary>
        /// Deduction amount used by GetPotZakat. It sums every wage record in the cumulation group
        /// named by PHRPY_BAS_TTP_BASEWT_PENGURANGZAKAT that is valid on the period end date, then
        /// multiplies the sum by the Percentage defined for that group.
        /// </summary>
        public string GetAmountPengurangZakat(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal amountbase = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // Value1 is used twice below: as the WageTypeCum filter for the wage sum and as
                // the WageTypeDefinition key for the percentage lookup.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_BASEWT_PENGURANGZAKAT' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {

                    DbParameter[] inClauseParams1 = new DbParameter[0];
                    DbParameter[] parameters1 = new DbParameter[0];
                    System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();

                    IEnumerable<Dictionary<string, object>> setting1 = new List<Dictionary<string, object>>();
                    // SUM returns a single row even when nothing matches, with a NULL amount. The
                    // Count check below therefore still passes, and the result then depends on how
                    // the data layer turns a NULL into a string.
                    string Query1 = string.Format(" SELECT DISTINCT SUM(CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY'))) AS amount" +
                        "  FROM dbo.PHRPA0004 AS a LEFT JOIN PHRPYCU0305 AS b ON a.WageType = b.WageType" +
                        "  WHERE   a.EmployeeID = '{0}'" +
                        "  AND a.StartDate <= '{2}' AND a.EndDate >= '{2}'" +
                        "  AND b.WageTypeCum = '{3}' " +
                        "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(settingData["Value1"].ToString()));
                    inClauseBuilder1.Append(Query1);
                    setting1 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                    // FirstOrDefault is enough because the aggregate query yields a single row.
                    // The Count check further down guards only against an empty list coming back
                    // from the data layer.
                    var settingData1 = setting1.FirstOrDefault();

                    DbParameter[] inClauseParams2 = new DbParameter[0];
                    DbParameter[] parameters2 = new DbParameter[0];
                    System.Text.StringBuilder inClauseBuilder2 = new System.Text.StringBuilder();

                    IEnumerable<Dictionary<string, object>> setting2 = new List<Dictionary<string, object>>();
                    // Percentage is used as a plain multiplier, not divided by 100. For example, a
                    // sum of 1,000,000 with Percentage 0.05 gives 50,000.
                    string Query2 = string.Format(" SELECT Percentage FROM dbo.PHRPYCU0300 WHERE WageTypeDefinition = '{0}' ", EscapeSql(settingData["Value1"].ToString()));
                    inClauseBuilder2.Append(Query2);
                    setting2 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams2, out parameters2, inClauseBuilder2.ToString(), out message);

                    // settingData2 is null when PHRPYCU0300 has no row for the code. Reading
                    // Percentage from it then throws NullReferenceException, and the method
                    // returns "0" even when the wage sum was found.
                    var settingData2 = setting2.FirstOrDefault();

                    if (setting1.Count() > 0)
                    {
                        // Decimal multiplication keeps all fractional digits, so nothing is
                        // rounded here. A sum of 1,234,567 with Percentage 0.025 returns
                        // "30864.175", and GetPotZakat rounds it afterwards.
                        amountbase = Convert.ToDecimal(settingData1["amount"].ToString()) * Convert.ToDecimal(settingData2["Percentage"].ToString());
                    }
                }
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return amountbase.ToString();

        }

        /// <summary>
        /// Total work hours for the period, computed as hours per day from PHRPY_BAS_TTP_WORKHOUR
        /// times GetTotalWorkDay. For example, 8 hours × 20 days = 160.
        /// </summary>
        public string GetTotalJamKerja(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal totalJamKerja = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // Value1 holds hours per work day. It is multiplied with the day count, so a
                // fractional value such as 7.5 scales every day.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_WORKHOUR' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                // With no PHRPY_BAS_TTP_WORKHOUR row, the work-day lookup is skipped entirely and
                // "0" is returned without any further query.
                if (settingData != null)
                {

                    // If no work days are found, the string is empty. Convert.ToDecimal then
                    // throws and the method returns "0". GetPotTelat then divides by 0 and also
                    // returns 0.
                    string dayValue = GetTotalWorkDay(personalData);
                    totalJamKerja = Convert.ToDecimal(settingData["Value1"].ToString()) * Convert.ToDecimal(dayValue.ToString());

                }
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            // Example with a fraction: 7.5 hours × 21 days returns "157.5", which GetPotTelat uses
            // as its divisor.
            return totalJamKerja.ToString();

        }

        /// <summary>
        /// Counts leave records (PHRPA0018) lying wholly inside the period whose AbsenceType
        /// appears in the comma-separated PHRPY_BAS_TTP_IZINCODE list. Each record counts as one,
        /// regardless of its length.
        /// </summary>
        public string GetTotalIzin(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            string[] izinCode = new string[0];
            decimal totalizin = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_IZINCODE' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {

                    string szIzinCode = settingData["Value1"].ToString();
                    // RemoveEmptyEntries drops blanks from a value such as "A,,B". Spaces are
                    // kept, so " B" does not match "B".
                    izinCode = szIzinCode.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    // One query runs per code, and the counts are added together. A code listed
                    // twice, as in "A1,A1", is queried twice and its records are counted twice.
                    foreach (string absenceType in izinCode)
                    {

                        DbParameter[] inClauseParams1 = new DbParameter[0];
                        DbParameter[] parameters1 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting1 = new List<Dictionary<string, object>>();
                        // DISTINCT * collapses only rows that are identical in every column. Two
                        // records with the same dates that differ in any other column are both
                        // counted.
                        string Query1 = string.Format(" SELECT DISTINCT * FROM dbo.PHRPA0018 AS a WITH ( NOLOCK )" +
                            "  WHERE   a.EmployeeID = '{0}'" +
                            "  AND a.StartDate >= '{1}' AND a.EndDate <= '{2}'" +
                            "  AND a.AbsenceType = '{3}' " +
                            "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(absenceType.ToString()));
                        inClauseBuilder1.Append(Query1);
                        setting1 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                        // Example: codes A1 and A2 matching two records and one record give a
                        // total of 3.
                        totalizin += setting1.Count();
                    }




                }
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            // Counts accumulate as the loop runs. If the query for a later code throws, the total
            // from the earlier codes is what comes back.
            return totalizin.ToString();

        }

        /// <summary>
        /// Unexcused-absence count equals the number of rows returned by CACEHTMTOPYALPA for the
        /// employee and the period. The row contents are not read.
        /// </summary>
        public string GetTotalAlpa(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal totalalpa = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // The procedure receives the employee ID, the period start and the period end, in
                // that order, each as a quoted string literal.
                string Query = string.Format(" EXECUTE CACEHTMTOPYALPA '{0}', '{1}', '{2}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()));
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                // Example: a result set of four rows gives "4", whatever columns the procedure
                // returns. An empty result set gives "0".
                totalalpa = setting.Count();



            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return totalalpa.ToString();

        }

        /// <summary>
        /// Late hours come from the jamtelat column of the first row returned by
        /// CACEHTMTOPYJAMTELAT. If no row comes back, the result is "0".
        /// </summary>
        public string GetJamTelat(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal totaltelat = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // Same three arguments in the same order as CACEHTMTOPYALPA.
                string Query = string.Format(" EXECUTE CACEHTMTOPYJAMTELAT '{0}', '{1}', '{2}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()));
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                // jamtelat can carry a fraction: "1.5" is returned as 1.5, and GetPotTelat
                // multiplies by it directly. Parsing follows the current culture, as in every
                // Convert.ToDecimal(string) call in this class.
                totaltelat = Convert.ToDecimal(settingData["jamtelat"].ToString());



            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return totaltelat.ToString();

        }

        /// <summary>
        /// Leave deduction equals monthly base / work days × leave count × amount type, rounded to
        /// a whole amount. Math.Round with 0 digits uses banker's rounding, so 12.5 becomes 12.
        /// Example: 5,000,000 / 20 × 2 × 1 = 500,000. Zero work days make the division throw, and
        /// the result is "0".
        /// </summary>
        public string GetPotIzin(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal potizin = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                // If the configuration section is missing, this constructor call throws and the
                // method returns "0" before any helper runs.
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                // The four helpers run one after another and each catches its own exceptions, so a
                // failure in one never stops the others. Only the conversions below can still
                // throw, for example on the empty string that GetTotalWorkDay returns after its
                // own failure.
                string dayValue = GetTotalWorkDay(personalData);
                string basevalue = GetAmountBaseBulanan(personalData);
                string izinvalue = GetTotalIzin(personalData);
                string amountType = GetTotalAmountType(personalData);

                // Division comes first, so the daily rate keeps full decimal precision until the
                // final rounding.
                potizin = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * Convert.ToDecimal(izinvalue.ToString()) * Convert.ToDecimal(amountType.ToString()), 0);



            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            // Example with rounding: 5,000,000 / 22 × 1 × 1 = 227,272.72…, returned as "227273".
            return potizin.ToString();

        }

        /// <summary>
        /// Same formula as GetPotIzin, with the GetTotalAlpa count in place of leave. Example:
        /// 5,000,000 / 20 × 3 × 1 = 750,000.
        /// </summary>
        public string GetPotAlpa(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal potalpa = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                // Each helper repeats its own database reads. The work-day count and the base here
                // are fetched again, independently of any earlier GetPotIzin call for the same
                // employee.
                string dayValue = GetTotalWorkDay(personalData);
                string basevalue = GetAmountBaseBulanan(personalData);
                string alpavalue = GetTotalAlpa(personalData);
                string amountType = GetTotalAmountType(personalData);

                // Example: 4,500,000 / 21 × 2 × 1 is about 428,571.43 before rounding, so "428571"
                // is returned. With no absence rows the count is 0 and the result is "0".
                potalpa = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * Convert.ToDecimal(alpavalue.ToString()) * Convert.ToDecimal(amountType.ToString()), 0);



            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return potalpa.ToString();

        }

        /// <summary>
        /// Late deduction equals monthly base / total work hours × late hours × amount type.
        /// Example: 3,200,000 / 160 × 2 × 1 = 40,000.
        /// </summary>
        public string GetPotTelat(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal pottelat = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                // GetTotalJamKerja calls GetTotalWorkDay itself, so the divisor here is in hours,
                // not days. When the work-hour parameter is missing it returns "0", the division
                // below throws, and the result is "0".
                string jamKerja = GetTotalJamKerja(personalData);
                string basevalue = GetAmountBaseBulanan(personalData);
                string jamTelatvalue = GetJamTelat(personalData);
                string amountType = GetTotalAmountType(personalData);

                // Example: 3,000,000 / 168 × 1.5 × 1 = 26,785.71…, returned as "26786".
                pottelat = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(jamKerja.ToString()) * Convert.ToDecimal(jamTelatvalue.ToString()) * Convert.ToDecimal(amountType.ToString()), 0);



            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return pottelat.ToString();

        }

        /// <summary>
        /// Base amount for TPK. With the formula parameter at "01", it sums the Amount column from
        /// CACEHTMTOPYBASETPK for each code in PHRPY_BAS_TTP_BASEWT_TPK. Any other value delegates
        /// to GetAmountBaseTPK2024. A missing formula parameter gives "0".
        /// </summary>
        public string GetAmountBaseTPK(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal amountbase = 0;
            string[] infoTypeCode = new string[0];

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // The formula switch is read first. Only its Value1 decides which of the two ways
                // the base is built.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_BASEWT_TPK_FORMULA' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {
                    // The comparison is exact and ordinal, so "1", "01 " or any other spelling
                    // takes the else branch to GetAmountBaseTPK2024.
                    if (settingData["Value1"].ToString() == "01")
                    {
                        DbParameter[] inClauseParams1 = new DbParameter[0];
                        DbParameter[] parameters1 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting1 = new List<Dictionary<string, object>>();
                        // Value1 here is a comma-separated list of codes. Each code is passed
                        // unchanged to the procedure as its third argument.
                        string Query1 = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_BASEWT_TPK' ";
                        inClauseBuilder1.Append(Query1);
                        setting1 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                        var settingData1 = setting1.FirstOrDefault();
                        if (settingData1 != null)
                        {
                            string szInfoType = settingData1["Value1"].ToString();
                            infoTypeCode = szInfoType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string infotype in infoTypeCode)
                            {

                                DbParameter[] inClauseParams2 = new DbParameter[0];
                                DbParameter[] parameters2 = new DbParameter[0];
                                System.Text.StringBuilder inClauseBuilder2 = new System.Text.StringBuilder();

                                IEnumerable<Dictionary<string, object>> setting2 = new List<Dictionary<string, object>>();
                                // Placeholder order is {1},{0},{2}, so the procedure receives the
                                // period end date first, then the employee ID, then the code. Keep
                                // this order if the arguments change.
                                string Query2 = string.Format("EXECUTE CACEHTMTOPYBASETPK '{1}', '{0}', '{2}' "
                                     , EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));
                                inClauseBuilder2.Append(Query2);
                                setting2 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams2, out parameters2, inClauseBuilder2.ToString(), out message);

                                // Only the first row the procedure returns is read; any further
                                // rows are ignored.
                                var settingData2 = setting2.FirstOrDefault();

                                DbParameter[] inClauseParams3 = new DbParameter[0];
                                DbParameter[] parameters3 = new DbParameter[0];
                                System.Text.StringBuilder inClauseBuilder3 = new System.Text.StringBuilder();

                                // A code for which the procedure returns nothing adds nothing.
                                // Example: codes A and B, where only A returns an Amount of
                                // 3,000,000, give a base of 3,000,000.
                                if (settingData2 != null)
                                {
                                    amountbase += Convert.ToDecimal(settingData2["Amount"].ToString());

                                }


                            }
                        }
                    }
                    else
                    {

                        // GetAmountBaseTPK2024 catches its own errors and returns its partial sum
                        // as a numeric string. The parsed value replaces amountbase rather than
                        // adding to it.
                        string amountbaseval = GetAmountBaseTPK2024(personalData);
                        amountbase = Convert.ToDecimal(amountbaseval.ToString());

                    }
                }
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return amountbase.ToString();

        }

        /// <summary>
        /// For each wage type in PHRPY_BAS_TTP_BASEWT_TPK_2024, it adds the latest PHRPA0004 record
        /// valid on the period end date plus every distinct PHRPA0005 amount whose start and end
        /// fall in the month of the period start.
        /// </summary>
        public string GetAmountBaseTPK2024(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal amountbase = 0;
            string[] infoTypeCode = new string[0];

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // Value1 lists wage types directly. Unlike the formula-01 branch of
                // GetAmountBaseTPK, no stored procedure is involved.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_BASEWT_TPK_2024' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {

                    string szInfoType = settingData["Value1"].ToString();
                    infoTypeCode = szInfoType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string infotype in infoTypeCode)
                    {

                        DbParameter[] inClauseParams2 = new DbParameter[0];
                        DbParameter[] parameters2 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder2 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting2 = new List<Dictionary<string, object>>();
                        // This query filters on a.WageType itself, with no PHRPYCU0305 join, so
                        // each list entry must be a wage type, not a cumulation group.
                        string Query2 = string.Format(" SELECT TOP(1) CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY')) AS amount" +
                            "  FROM dbo.PHRPA0004 AS a" +
                            "  WHERE   a.EmployeeID = '{0}'" +
                            "  AND a.StartDate <= '{2}' AND a.EndDate >= '{2}'" +
                            "  AND a.WageType = '{3}'" +
                            "  ORDER BY a.EndDate DESC " +
                            "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                        inClauseBuilder2.Append(Query2);
                        setting2 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams2, out parameters2, inClauseBuilder2.ToString(), out message);

                        var settingData2 = setting2.FirstOrDefault();

                        DbParameter[] inClauseParams3 = new DbParameter[0];
                        DbParameter[] parameters3 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder3 = new System.Text.StringBuilder();
                        IEnumerable<Dictionary<string, object>> setting3 = new List<Dictionary<string, object>>();
                        // LEFT(...,6) compares only the first six characters, for example the
                        // year-month of an 8-character date. Both StartDate and EndDate must fall
                        // in that same month for the record to count.
                        string Query3 = string.Format(" SELECT DISTINCT CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY')) AS amount" +
                            "  FROM dbo.PHRPA0005 AS a" +
                            "  WHERE   a.EmployeeID = '{0}'" +
                            "  AND LEFT(a.StartDate, 6) = LEFT('{1}', 6) AND LEFT(a.EndDate,6) = LEFT('{1}', 6)" +
                            "  AND a.WageType = '{3}' " +
                            "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                        inClauseBuilder3.Append(Query3);
                        setting3 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams3, out parameters3, inClauseBuilder3.ToString(), out message);

                        // Only the first PHRPA0005 row is added, even when DISTINCT returns
                        // several different amounts.
                        var settingData3 = setting3.FirstOrDefault();

                        // The Count checks make an unmatched wage type contribute nothing instead
                        // of throwing. Example: wage type W with a current PHRPA0004 amount of
                        // 4,000,000 and a start-month PHRPA0005 amount of 250,000 adds 4,250,000.
                        if (setting2.Count() > 0)
                        {
                            amountbase += Convert.ToDecimal(settingData2["amount"].ToString());

                        }

                        if (setting3.Count() > 0)
                        {
                            amountbase += Convert.ToDecimal(settingData3["amount"].ToString());

                        }

                    }
                }

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            // Amounts from earlier wage types stay in the sum when a query for a later wage type
            // throws.
            return amountbase.ToString();

        }

        /// <summary>
        /// Sick-day count. It has the same structure as GetTotalIzin, but the absence codes come
        /// from PHRPY_BAS_TTP_SAKITTKCODE.
        /// </summary>
        public string GetTotalSakitTPK(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            string[] sakitCode = new string[0];
            decimal totalsakit = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // The sick codes form a separate list from PHRPY_BAS_TTP_IZINCODE. A code present
                // in both lists is counted by both GetTotalIzin and this method.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_SAKITTKCODE' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {

                    string szSakitCode = settingData["Value1"].ToString();
                    sakitCode = szSakitCode.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string absenceType in sakitCode)
                    {

                        DbParameter[] inClauseParams1 = new DbParameter[0];
                        DbParameter[] parameters1 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting1 = new List<Dictionary<string, object>>();
                        string Query1 = string.Format(" SELECT DISTINCT * FROM dbo.PHRPA0018 AS a WITH ( NOLOCK )" +
                            "  WHERE   a.EmployeeID = '{0}'" +
                            "  AND a.StartDate >= '{1}' AND a.EndDate <= '{2}'" +
                            "  AND a.AbsenceType = '{3}' " +
                            "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(absenceType.ToString()));
                        inClauseBuilder1.Append(Query1);
                        setting1 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                        // Example: a sick code with three records wholly inside the period adds 3,
                        // which GetPotSakitTPK later weighs as one and a half days.
                        totalsakit += setting1.Count();
                    }




                }
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return totalsakit.ToString();

        }

        /// <summary>
        /// TPK leave deduction. It uses the GetPotIzin formula with the TPK base. Example:
        /// 4,000,000 / 20 × 1 × 1 = 200,000.
        /// </summary>
        public string GetPotIzinTPK(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal potizin = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                string dayValue = GetTotalWorkDay(personalData);
                // The base comes from GetAmountBaseTPK, so the TPK formula parameter decides
                // between the procedure-based sum and the wage-type sum.
                string basevalue = GetAmountBaseTPK(personalData);
                // The leave count is the same GetTotalIzin result used for the monthly deduction;
                // only the base differs.
                string izinvalue = GetTotalIzin(personalData);
                string amountType = GetTotalAmountType(personalData);

                // Example with rounding: 4,100,000 / 22 × 1 × 1 = 186,363.63…, returned as
                // "186364".
                potizin = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * Convert.ToDecimal(izinvalue.ToString()) * Convert.ToDecimal(amountType.ToString()), 0);



            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return potizin.ToString();

        }

        /// <summary>
        /// TPK absence deduction. It takes its count from CACEHTMTOPYALPATPK through
        /// GetTotalAlpaTPK, not from GetTotalAlpa.
        /// </summary>
        public string GetPotAlpaTPK(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal potalpa = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                string dayValue = GetTotalWorkDay(personalData);
                string basevalue = GetAmountBaseTPK(personalData);
                string alpavalue = GetTotalAlpaTPK(personalData);
                string amountType = GetTotalAmountType(personalData);

                // Example: 4,000,000 / 20 × 2 × 1 = 400,000. A zero day count makes the division
                // throw, and the result is "0".
                potalpa = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * Convert.ToDecimal(alpavalue.ToString()) * Convert.ToDecimal(amountType.ToString()), 0);



            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return potalpa.ToString();

        }

        /// <summary>
        /// Bracketed lateness deduction on the TPK base. The first row of a late-bracket procedure
        /// supplies four brackets of late counts (Telat), early-leave counts (Cepat), percentages
        /// and caps.
        /// </summary>
        public string GetPotTelatTPK(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal pottelat = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                // data stays an empty list unless one of the procedure calls below replaces it. An
                // empty list skips the whole calculation.
                IEnumerable<Dictionary<string, object>> data = new List<Dictionary<string, object>>();

                DbParameter[] inClauseKeterlambatanParams = new DbParameter[0];
                DbParameter[] parametersKeterlambatan = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilderKeterlambatan = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> settingKeterlambatan = new List<Dictionary<string, object>>();
                // This switch is separate from the TPK formula parameter; it only chooses which
                // late-bracket procedure runs.
                string QueryKeterlambatan = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TMTOPY_KETERLAMBATAN_PARAM' ";
                inClauseBuilderKeterlambatan.Append(QueryKeterlambatan);
                settingKeterlambatan = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseKeterlambatanParams, out parametersKeterlambatan, inClauseBuilderKeterlambatan.ToString(), out message);

                var settingDataKeterlambatan = settingKeterlambatan.FirstOrDefault();
                if (settingDataKeterlambatan != null)
                {
                    // "01" selects the three-argument CACEHTMTOPYLATEBRACKET. Any other value
                    // selects CACEHTMTOPYLATEBRACKETV2, whose fourth argument is the sub type. A
                    // missing parameter leaves data empty, and the result is "0".
                    if (settingDataKeterlambatan["Value1"].ToString() == "01")
                    {

                        DbParameter[] inClauseParams = new DbParameter[0];
                        DbParameter[] parameters = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();
                        string selectString = string.Format(" EXECUTE CACEHTMTOPYLATEBRACKET '{0}', '{1}', '{2}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()));

                        inClauseBuilder.Append(selectString);
                        data = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);
                    }
                    else
                    {

                        string[] subTypeCode = new string[0];
                        string[] izinCode2 = new string[0];
                        DbParameter[] inClauseParams3 = new DbParameter[0];
                        DbParameter[] parameters3 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder3 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting3 = new List<Dictionary<string, object>>();
                        // Value1 is a comma-separated list of sub types, each compared exactly
                        // against EmployeeSubType.
                        string Query3 = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPA_BAS_EMPSUB_TYP_PARAM' ";
                        inClauseBuilder3.Append(Query3);
                        setting3 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams3, out parameters3, inClauseBuilder3.ToString(), out message);

                        var settingData3 = setting3.FirstOrDefault();
                        if (settingData3 != null)
                        {

                            string szSubType = settingData3["Value1"].ToString();
                            subTypeCode = szSubType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            // The empty string doubles as the not-found marker. Because
                            // RemoveEmptyEntries drops blank list entries, an empty
                            // EmployeeSubType can never match, and such an employee always reaches
                            // the fallback call.
                            string employeeSubType = "";
                            foreach (string subType in subTypeCode)
                            {
                                // The employee's sub type is passed through only when it appears
                                // in PHRPA_BAS_EMPSUB_TYP_PARAM. Otherwise the check below calls
                                // the same procedure with an empty sub type. If that parameter
                                // itself is missing, neither call runs and the result is "0".
                                if (personalData["EmployeeSubType"].ToString() == subType)
                                {
                                    employeeSubType = personalData["EmployeeSubType"].ToString();
                                    DbParameter[] inClauseParams1 = new DbParameter[0];
                                    DbParameter[] parameters1 = new DbParameter[0];
                                    System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();
                                    string selectString1 = string.Format(" EXECUTE CACEHTMTOPYLATEBRACKETV2 '{0}', '{1}', '{2}', '{3}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(employeeSubType));

                                    inClauseBuilder1.Append(selectString1);
                                    data = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                                    // The break stops at the first match, so a sub type listed
                                    // twice still runs the procedure only once.
                                    break;
                                }

                            }
                            // This is checked after the loop. A non-empty value means the V2
                            // procedure already ran with the matched sub type, so at most one of
                            // the two calls happens.
                            if (employeeSubType == "")
                            {
                                DbParameter[] inClauseParams1 = new DbParameter[0];
                                DbParameter[] parameters1 = new DbParameter[0];
                                System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();
                                // employeeSubType is empty on this path, so the procedure receives
                                // '' as its fourth argument.
                                string selectString1 = string.Format(" EXECUTE CACEHTMTOPYLATEBRACKETV2 '{0}', '{1}', '{2}', '{3}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(employeeSubType));

                                inClauseBuilder1.Append(selectString1);
                                data = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);
                            }




                        }
                    }
                }
                if (data.Count() > 0)
                {
                    // Only the first row is read, even when the procedure returns several.
                    var settingData = data.FirstOrDefault();
                    // All sixteen columns must be present and parseable. A missing key or a NULL
                    // value throws, and the method returns "0" rather than a partial bracket sum.
                    decimal TelatBracket1 = Convert.ToDecimal(settingData["TelatBracket1"].ToString());
                    decimal TelatBracket2 = Convert.ToDecimal(settingData["TelatBracket2"].ToString());
                    decimal TelatBracket3 = Convert.ToDecimal(settingData["TelatBracket3"].ToString());
                    decimal TelatBracket4 = Convert.ToDecimal(settingData["TelatBracket4"].ToString());

                    decimal CepatBracket1 = Convert.ToDecimal(settingData["CepatBracket1"].ToString());
                    decimal CepatBracket2 = Convert.ToDecimal(settingData["CepatBracket2"].ToString());
                    decimal CepatBracket3 = Convert.ToDecimal(settingData["CepatBracket3"].ToString());
                    decimal CepatBracket4 = Convert.ToDecimal(settingData["CepatBracket4"].ToString());

                    decimal Persen1 = Convert.ToDecimal(settingData["Persen1"].ToString());
                    decimal Persen2 = Convert.ToDecimal(settingData["Persen2"].ToString());
                    decimal Persen3 = Convert.ToDecimal(settingData["Persen3"].ToString());
                    decimal Persen4 = Convert.ToDecimal(settingData["Persen4"].ToString());

                    decimal MaxTelat1 = Convert.ToDecimal(settingData["MaxTelat1"].ToString());
                    decimal MaxTelat2 = Convert.ToDecimal(settingData["MaxTelat2"].ToString());
                    decimal MaxTelat3 = Convert.ToDecimal(settingData["MaxTelat3"].ToString());
                    decimal MaxTelat4 = Convert.ToDecimal(settingData["MaxTelat4"].ToString());

                    // These lookups run only after a bracket row exists. An employee without
                    // bracket data never triggers the base, work-day and amount-type queries.
                    string dayValue = GetTotalWorkDay(personalData);
                    string basevalue = GetAmountBaseTPK(personalData);
                    string amountType = GetTotalAmountType(personalData);


                    // Bracket n pairs TelatBracket n with CepatBracket (5 - n), so bracket 1 uses
                    // Cepat 4. Each bracket equals daily rate × (Persen / 100 / MaxTelat) ×
                    // occurrences. Example: 4,000,000 / 20 = 200,000 per day; with Persen1 5 and
                    // MaxTelat1 10 that is 0.005, and (3 + 1) × 200,000 × 0.005 = 4,000. A
                    // MaxTelat of 0 throws, and the whole result becomes "0".
                    decimal dendaTelatBracket1 = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * (Persen1 / new decimal(100) / MaxTelat1) * (TelatBracket1 + CepatBracket4), 0);
                    decimal dendaTelatBracket2 = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * (Persen2 / new decimal(100) / MaxTelat2) * (TelatBracket2 + CepatBracket3), 0);
                    decimal dendaTelatBracket3 = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * (Persen3 / new decimal(100) / MaxTelat3) * (TelatBracket3 + CepatBracket2), 0);
                    decimal dendaTelatBracket4 = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * (Persen4 / new decimal(100) / MaxTelat4) * (TelatBracket4 + CepatBracket1), 0);

                    // Each bracket is rounded before summing, and the sum is rounded again after
                    // the amount-type factor.
                    pottelat = Math.Round((dendaTelatBracket1 + dendaTelatBracket2 + dendaTelatBracket3 + dendaTelatBracket4) * Convert.ToDecimal(amountType), 0);
                }



            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            // Example: bracket amounts of 4,000 and 6,000, with the other two brackets at 0 and an
            // amount type of 1, give "10000".
            return pottelat.ToString();

        }

        /// <summary>
        /// Sick deduction weighs each sick day at half: base / work days × sick count / 2 × amount
        /// type. Example: 4,000,000 / 20 × 3 / 2 × 1 = 300,000.
        /// </summary>
        public string GetPotSakitTPK(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal potsakit = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                string dayValue = GetTotalWorkDay(personalData);
                string basevalue = GetAmountBaseTPK(personalData);
                // The count comes from GetTotalSakitTPK, so only codes listed in
                // PHRPY_BAS_TTP_SAKITTKCODE affect this deduction.
                string izinvalue = GetTotalSakitTPK(personalData);
                string amountType = GetTotalAmountType(personalData);


                // The operations run left to right, so the halving happens after multiplying by
                // the count. Example: 4,000,000 / 22 × 1 / 2 × 1 = 90,909.09…, returned as
                // "90909".
                potsakit = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * Convert.ToDecimal(izinvalue.ToString()) / 2 * Convert.ToDecimal(amountType.ToString()), 0);


            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return potsakit.ToString();

        }

        /// <summary>
        /// Total TPK deduction equals leave + absence + late + sick, each already rounded. The
        /// amount type is applied inside each part, not here.
        /// </summary>
        public string GetPotTPK(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal pottpk = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                // Each call below repeats its own parameter and work-day lookups, so one total
                // costs many database round trips.
                string pizin = GetPotIzinTPK(personalData);
                // The four parts fail independently. A part whose own calculation throws
                // contributes "0", and the other three are still summed.
                string palpa = GetPotAlpaTPK(personalData);
                string ptelat = GetPotTelatTPK(personalData);
                string psakit = GetPotSakitTPK(personalData);
                string amountType = GetTotalAmountType(personalData);

                // Each part is already a whole number, so the outer Math.Round changes nothing.
                // Example: 200,000 + 400,000 + 10,000 + 90,909 = 700,909.
                pottpk = Math.Round(Convert.ToDecimal(pizin.ToString()) + Convert.ToDecimal(palpa.ToString()) + Convert.ToDecimal(ptelat.ToString()) + Convert.ToDecimal(psakit.ToString()), 0);
                

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return pottpk.ToString();

        }

        /// <summary>
        /// Base amount for production bonus (Jasprod). With formula "01", it sums, per cumulation
        /// group in PHRPY_BAS_TTP_BASEWT_JASPROD, the latest PHRPA0004 record valid on the period
        /// end date plus the first PHRPA0005 amount in the start month. Any other value delegates
        /// to GetAmountBaseJasprod2024.
        /// </summary>
        public string GetAmountBaseJasprod(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal amountbase = 0;
            string[] infoTypeCode = new string[0];

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // This switch chooses between the formula-01 calculation below and
                // GetAmountBaseJasprod2024. It is read independently of the TPK formula switch.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_BASEWT_JASPROD_FORMULA' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {
                    // Exact string comparison, as in GetAmountBaseTPK; any other value, including
                    // a blank one, goes to the 2024 method.
                    if (settingData["Value1"].ToString() == "01")
                    {
                        DbParameter[] inClauseParams1 = new DbParameter[0];
                        DbParameter[] parameters1 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting1 = new List<Dictionary<string, object>>();
                        // Here Value1 lists cumulation groups (WageTypeCum codes), not wage types,
                        // because both queries below go through PHRPYCU0305.
                        string Query1 = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_BASEWT_JASPROD' ";
                        inClauseBuilder1.Append(Query1);
                        setting1 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                        var settingData1 = setting1.FirstOrDefault();
                        if (settingData1 != null)
                        {
                            string szInfoType = settingData1["Value1"].ToString();
                            infoTypeCode = szInfoType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string infotype in infoTypeCode)
                            {

                                DbParameter[] inClauseParams2 = new DbParameter[0];
                                DbParameter[] parameters2 = new DbParameter[0];
                                System.Text.StringBuilder inClauseBuilder2 = new System.Text.StringBuilder();

                                IEnumerable<Dictionary<string, object>> setting2 = new List<Dictionary<string, object>>();
                                // TOP(1) with ORDER BY EndDate DESC picks, per group, the current
                                // record that ends latest, so at most one PHRPA0004 amount per
                                // group is added.
                                string Query2 = string.Format(" SELECT TOP(1) CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY')) AS amount" +
                                    "  FROM dbo.PHRPA0004 AS a LEFT JOIN PHRPYCU0305 AS b ON a.WageType = b.WageType" +
                                    "  WHERE   a.EmployeeID = '{0}'" +
                                    "  AND a.StartDate <= '{2}' AND a.EndDate >= '{2}'" +
                                    "  AND b.WageTypeCum = '{3}'" +
                                    "  ORDER BY a.EndDate DESC " +
                                    "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                                inClauseBuilder2.Append(Query2);
                                setting2 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams2, out parameters2, inClauseBuilder2.ToString(), out message);

                                var settingData2 = setting2.FirstOrDefault();

                                DbParameter[] inClauseParams3 = new DbParameter[0];
                                DbParameter[] parameters3 = new DbParameter[0];
                                System.Text.StringBuilder inClauseBuilder3 = new System.Text.StringBuilder();
                                IEnumerable<Dictionary<string, object>> setting3 = new List<Dictionary<string, object>>();
                                // The month match uses Column1, the period start, while the
                                // PHRPA0004 query above uses Column2, the period end. A period
                                // spanning two months therefore takes the two amounts from
                                // different months.
                                string Query3 = string.Format(" SELECT DISTINCT CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY')) AS amount" +
                                    "  FROM dbo.PHRPA0005 AS a LEFT JOIN PHRPYCU0305 AS b ON a.WageType = b.WageType" +
                                    "  WHERE   a.EmployeeID = '{0}'" +
                                    " AND LEFT(a.StartDate, 6) = LEFT('{1}', 6) AND LEFT(a.EndDate,6) = LEFT('{1}', 6)" +
                                    " AND b.WageTypeCum = '{3}' " +
                                    "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                                inClauseBuilder3.Append(Query3);
                                setting3 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams3, out parameters3, inClauseBuilder3.ToString(), out message);

                                var settingData3 = setting3.FirstOrDefault();

                                // Example: one group with a current PHRPA0004 amount of 6,000,000
                                // and no PHRPA0005 amount in the start month adds 6,000,000 only.
                                if (setting2.Count() > 0)
                                {
                                    amountbase += Convert.ToDecimal(settingData2["amount"].ToString());

                                }

                                // A group with no start-month PHRPA0005 record skips this addition
                                // instead of throwing.
                                if (setting3.Count() > 0)
                                {
                                    amountbase += Convert.ToDecimal(settingData3["amount"].ToString());

                                }

                            }
                        }
                    }
                    else
                    {

                        // The delegated base replaces amountbase. On this path none of the
                        // formula-01 queries run.
                        string amountbaseval = GetAmountBaseJasprod2024(personalData);
                        amountbase = Convert.ToDecimal(amountbaseval.ToString());

                    }
                }
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return amountbase.ToString();

        }

        /// <summary>
        /// Same as GetAmountBaseTPK2024, but the wage types come from
        /// PHRPY_BAS_TTP_BASEWT_JASPROD_2024.
        /// </summary>
        public string GetAmountBaseJasprod2024(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal amountbase = 0;
            string[] infoTypeCode = new string[0];

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // Value1 lists wage types, matched directly against a.WageType in both queries.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_BASEWT_JASPROD_2024' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {
                    string szInfoType = settingData["Value1"].ToString();
                    infoTypeCode = szInfoType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    // One pair of queries runs per listed wage type, so a wage type listed twice
                    // adds its amounts twice.
                    foreach (string infotype in infoTypeCode)
                    {

                        DbParameter[] inClauseParams2 = new DbParameter[0];
                        DbParameter[] parameters2 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder2 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting2 = new List<Dictionary<string, object>>();
                        string Query2 = string.Format(" SELECT TOP(1) CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY')) AS amount" +
                            "  FROM dbo.PHRPA0004 AS a" +
                            "  WHERE   a.EmployeeID = '{0}'" +
                            "  AND a.StartDate <= '{2}' AND a.EndDate >= '{2}'" +
                            "  AND a.WageType = '{3}'" +
                            "  ORDER BY a.EndDate DESC " +
                            "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                        inClauseBuilder2.Append(Query2);
                        setting2 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams2, out parameters2, inClauseBuilder2.ToString(), out message);

                        var settingData2 = setting2.FirstOrDefault();

                        DbParameter[] inClauseParams3 = new DbParameter[0];
                        DbParameter[] parameters3 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder3 = new System.Text.StringBuilder();
                        IEnumerable<Dictionary<string, object>> setting3 = new List<Dictionary<string, object>>();
                        string Query3 = string.Format(" SELECT DISTINCT CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY')) AS amount" +
                            "  FROM dbo.PHRPA0005 AS a" +
                            "  WHERE   a.EmployeeID = '{0}'" +
                            "  AND LEFT(a.StartDate, 6) = LEFT('{1}', 6) AND LEFT(a.EndDate,6) = LEFT('{1}', 6)" +
                            "  AND a.WageType = '{3}' " +
                            "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                        inClauseBuilder3.Append(Query3);
                        setting3 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams3, out parameters3, inClauseBuilder3.ToString(), out message);

                        var settingData3 = setting3.FirstOrDefault();

                        // Example: wage types W1 and W2 with current amounts of 5,000,000 and
                        // 1,000,000 and no start-month PHRPA0005 rows give 6,000,000.
                        if (setting2.Count() > 0)
                        {
                            amountbase += Convert.ToDecimal(settingData2["amount"].ToString());

                        }

                        if (setting3.Count() > 0)
                        {
                            amountbase += Convert.ToDecimal(settingData3["amount"].ToString());

                        }

                    }
                }

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return amountbase.ToString();

        }

        /// <summary>
        /// Jasprod leave deduction, using the GetPotIzin formula with the Jasprod base.
        /// </summary>
        public string GetPotIzinJasprod(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal potizin = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                string dayValue = GetTotalWorkDay(personalData);
                // The base comes from GetAmountBaseJasprod, so the Jasprod formula parameter
                // decides which base is used.
                string basevalue = GetAmountBaseJasprod(personalData);
                string izinvalue = GetTotalIzin(personalData);
                string amountType = GetTotalAmountType(personalData);

                // Example: 6,000,000 / 20 × 1 × 1 = 300,000.
                potizin = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * Convert.ToDecimal(izinvalue.ToString()) * Convert.ToDecimal(amountType.ToString()), 0);

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return potizin.ToString();

        }

        /// <summary>
        /// Jasprod absence deduction, with its count from CACEHTMTOPYALPAJASPROD.
        /// </summary>
        public string GetPotAlpaJasprod(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal potalpa = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                string dayValue = GetTotalWorkDay(personalData);
                string basevalue = GetAmountBaseJasprod(personalData);
                // The count comes from GetTotalAlpaJasprod, a third absence procedure distinct
                // from the monthly one and the TPK one.
                string alpavalue = GetTotalAlpaJasprod(personalData);
                string amountType = GetTotalAmountType(personalData);

                // Example: 6,000,000 / 22 × 2 × 1 = 545,454.54…, returned as "545455".
                potalpa = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * Convert.ToDecimal(alpavalue.ToString()) * Convert.ToDecimal(amountType.ToString()), 0);

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return potalpa.ToString();

        }

        /// <summary>
        /// Jasprod bracketed lateness deduction. Its procedure choice and bracket formula match
        /// GetPotTelatTPK, applied to the Jasprod base.
        /// </summary>
        public string GetPotTelatJasprod(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal pottelat = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                // The bracket row comes from the same procedures as in GetPotTelatTPK, so both
                // methods see identical bracket counts for the same employee and period. Only the
                // base differs.
                IEnumerable<Dictionary<string, object>> data = new List<Dictionary<string, object>>();

                DbParameter[] inClauseKeterlambatanParams = new DbParameter[0];
                DbParameter[] parametersKeterlambatan = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilderKeterlambatan = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> settingKeterlambatan = new List<Dictionary<string, object>>();
                string QueryKeterlambatan = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TMTOPY_KETERLAMBATAN_PARAM' ";
                inClauseBuilderKeterlambatan.Append(QueryKeterlambatan);
                settingKeterlambatan = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseKeterlambatanParams, out parametersKeterlambatan, inClauseBuilderKeterlambatan.ToString(), out message);

                var settingDataKeterlambatan = settingKeterlambatan.FirstOrDefault();
                if (settingDataKeterlambatan != null)
                {
                    // This is the same parameter with the same exact "01" comparison as in the TPK
                    // and bracket variants, so all three switch procedures together.
                    if (settingDataKeterlambatan["Value1"].ToString() == "01")
                    {

                        DbParameter[] inClauseParams = new DbParameter[0];
                        DbParameter[] parameters = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();
                        string selectString = string.Format(" EXECUTE CACEHTMTOPYLATEBRACKET '{0}', '{1}', '{2}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()));

                        inClauseBuilder.Append(selectString);
                        data = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);
                    }
                    else
                    {

                        string[] subTypeCode = new string[0];
                        string[] izinCode2 = new string[0];
                        DbParameter[] inClauseParams3 = new DbParameter[0];
                        DbParameter[] parameters3 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder3 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting3 = new List<Dictionary<string, object>>();
                        string Query3 = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPA_BAS_EMPSUB_TYP_PARAM' ";
                        inClauseBuilder3.Append(Query3);
                        setting3 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams3, out parameters3, inClauseBuilder3.ToString(), out message);

                        var settingData3 = setting3.FirstOrDefault();
                        if (settingData3 != null)
                        {

                            string szSubType = settingData3["Value1"].ToString();
                            subTypeCode = szSubType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            string employeeSubType = "";
                            foreach (string subType in subTypeCode)
                            {
                                // EmployeeSubType is matched exactly and case-sensitively against
                                // each entry. A missing EmployeeSubType key throws
                                // KeyNotFoundException, and the result is "0".
                                if (personalData["EmployeeSubType"].ToString() == subType)
                                {
                                    employeeSubType = personalData["EmployeeSubType"].ToString();
                                    DbParameter[] inClauseParams1 = new DbParameter[0];
                                    DbParameter[] parameters1 = new DbParameter[0];
                                    System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();
                                    string selectString1 = string.Format(" EXECUTE CACEHTMTOPYLATEBRACKETV2 '{0}', '{1}', '{2}', '{3}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(employeeSubType));

                                    inClauseBuilder1.Append(selectString1);
                                    data = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                                    break;
                                }

                            }
                            // Also reached when EmployeeSubType matches nothing in the list. The
                            // procedure then gets an empty fourth argument.
                            if (employeeSubType == "")
                            {
                                DbParameter[] inClauseParams1 = new DbParameter[0];
                                DbParameter[] parameters1 = new DbParameter[0];
                                System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();
                                string selectString1 = string.Format(" EXECUTE CACEHTMTOPYLATEBRACKETV2 '{0}', '{1}', '{2}', '{3}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(employeeSubType));

                                inClauseBuilder1.Append(selectString1);
                                data = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);
                            }




                        }
                    }
                }
                if (data.Count() > 0)
                {
                    var settingData = data.FirstOrDefault();
                    // Column names are looked up exactly as written here, so the procedure's
                    // result set must carry these sixteen names.
                    decimal TelatBracket1 = Convert.ToDecimal(settingData["TelatBracket1"].ToString());
                    decimal TelatBracket2 = Convert.ToDecimal(settingData["TelatBracket2"].ToString());
                    decimal TelatBracket3 = Convert.ToDecimal(settingData["TelatBracket3"].ToString());
                    decimal TelatBracket4 = Convert.ToDecimal(settingData["TelatBracket4"].ToString());

                    decimal CepatBracket1 = Convert.ToDecimal(settingData["CepatBracket1"].ToString());
                    decimal CepatBracket2 = Convert.ToDecimal(settingData["CepatBracket2"].ToString());
                    decimal CepatBracket3 = Convert.ToDecimal(settingData["CepatBracket3"].ToString());
                    decimal CepatBracket4 = Convert.ToDecimal(settingData["CepatBracket4"].ToString());

                    decimal Persen1 = Convert.ToDecimal(settingData["Persen1"].ToString());
                    decimal Persen2 = Convert.ToDecimal(settingData["Persen2"].ToString());
                    decimal Persen3 = Convert.ToDecimal(settingData["Persen3"].ToString());
                    decimal Persen4 = Convert.ToDecimal(settingData["Persen4"].ToString());

                    decimal MaxTelat1 = Convert.ToDecimal(settingData["MaxTelat1"].ToString());
                    decimal MaxTelat2 = Convert.ToDecimal(settingData["MaxTelat2"].ToString());
                    decimal MaxTelat3 = Convert.ToDecimal(settingData["MaxTelat3"].ToString());
                    decimal MaxTelat4 = Convert.ToDecimal(settingData["MaxTelat4"].ToString());

                    string dayValue = GetTotalWorkDay(personalData);
                    // This is the only difference from GetPotTelatTPK: the base comes from
                    // GetAmountBaseJasprod.
                    string basevalue = GetAmountBaseJasprod(personalData);
                    string amountType = GetTotalAmountType(personalData);


                    decimal dendaTelatBracket1 = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * (Persen1 / new decimal(100) / MaxTelat1) * (TelatBracket1 + CepatBracket4), 0);
                    decimal dendaTelatBracket2 = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * (Persen2 / new decimal(100) / MaxTelat2) * (TelatBracket2 + CepatBracket3), 0);
                    decimal dendaTelatBracket3 = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * (Persen3 / new decimal(100) / MaxTelat3) * (TelatBracket3 + CepatBracket2), 0);
                    decimal dendaTelatBracket4 = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * (Persen4 / new decimal(100) / MaxTelat4) * (TelatBracket4 + CepatBracket1), 0);

                    // Example: a base of 6,000,000 over 20 days is 300,000 per day. Persen1 10 and
                    // MaxTelat1 5 give 0.02, and two late plus zero early occurrences give 12,000
                    // for bracket 1.
                    pottelat = Math.Round((dendaTelatBracket1 + dendaTelatBracket2 + dendaTelatBracket3 + dendaTelatBracket4) * Convert.ToDecimal(amountType), 0);
                }



            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return pottelat.ToString();

        }

        /// <summary>
        /// Jasprod sick deduction. It reuses the TPK sick count and the half-day weighting.
        /// </summary>
        public string GetPotSakitJasprod(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal potsakit = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                string dayValue = GetTotalWorkDay(personalData);
                string basevalue = GetAmountBaseJasprod(personalData);
                // The sick count is the TPK one; no separate Jasprod sick list is read.
                string izinvalue = GetTotalSakitTPK(personalData);
                string amountType = GetTotalAmountType(personalData);


                // Example: 6,000,000 / 20 × 2 / 2 × 1 = 300,000.
                potsakit = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * Convert.ToDecimal(izinvalue.ToString()) / 2 * Convert.ToDecimal(amountType.ToString()), 0);

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return potsakit.ToString();

        }

        /// <summary>
        /// Total Jasprod deduction. It sums four already-rounded parts, as in GetPotTPK.
        /// </summary>
        public string GetPotJasprod(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal potjasa = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                string pizin = GetPotIzinJasprod(personalData);
                // The parts fail independently, as in GetPotTPK, and a failing part adds 0.
                string palpa = GetPotAlpaJasprod(personalData);
                string ptelat = GetPotTelatJasprod(personalData);
                string psakit = GetPotSakitJasprod(personalData);
                string amountType = GetTotalAmountType(personalData);

                // Example: 300,000 + 545,455 + 12,000 + 300,000 = 1,157,455.
                potjasa = Math.Round(Convert.ToDecimal(pizin.ToString()) + Convert.ToDecimal(palpa.ToString()) + Convert.ToDecimal(ptelat.ToString()) + Convert.ToDecimal(psakit.ToString()), 0);

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return potjasa.ToString();

        }

        /// <summary>
        /// Zakat base. It is non-zero only when EmployeeType is listed in
        /// PHRPY_BAS_TTP_EMPTYP_ZAKAT. Duplicate entries in that list add the amounts once per
        /// match.
        /// </summary>
        public string GetAmountBaseZakat(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal amountbase = 0;
            string[] infoTypeCode = new string[0];
            string[] empType = new string[0];

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // Value1 is a comma-separated list of the employee types that get a zakat base at
                // all.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_EMPTYP_ZAKAT' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {
                    string szEmpType = settingData["Value1"].ToString();
                    empType = szEmpType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string etype in empType)
                    {
                        // EmployeeType is compared exactly and case-sensitively. A missing
                        // EmployeeType key throws KeyNotFoundException, and the base is "0".
                        if (personalData["EmployeeType"].ToString() == etype)
                        {
                            DbParameter[] inClauseParams1 = new DbParameter[0];
                            DbParameter[] parameters1 = new DbParameter[0];
                            System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();

                            IEnumerable<Dictionary<string, object>> setting1 = new List<Dictionary<string, object>>();
                            // The group parameter is read inside the type loop and only after a
                            // match. An employee whose type is not listed causes no further
                            // queries.
                            string Query1 = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_BASEWT_ZAKAT' ";
                            inClauseBuilder1.Append(Query1);
                            setting1 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                            var settingData1 = setting1.FirstOrDefault();
                            if (settingData1 != null)
                            {
                                string szInfoType = settingData1["Value1"].ToString();
                                infoTypeCode = szInfoType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string infotype in infoTypeCode)
                                {

                                    DbParameter[] inClauseParams2 = new DbParameter[0];
                                    DbParameter[] parameters2 = new DbParameter[0];
                                    System.Text.StringBuilder inClauseBuilder2 = new System.Text.StringBuilder();

                                    IEnumerable<Dictionary<string, object>> setting2 = new List<Dictionary<string, object>>();
                                    // SUM across all records in the group valid on the period end
                                    // date, unlike the TOP(1) used for the monthly base.
                                    string Query2 = string.Format(" SELECT DISTINCT SUM(CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY'))) AS amount" +
                                        "  FROM dbo.PHRPA0004 AS a LEFT JOIN PHRPYCU0305 AS b ON a.WageType = b.WageType" +
                                        "  WHERE   a.EmployeeID = '{0}'" +
                                        "  AND a.StartDate <= '{2}' AND a.EndDate >= '{2}'" +
                                        "  AND b.WageTypeCum = '{3}' " +
                                        "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                                    inClauseBuilder2.Append(Query2);
                                    setting2 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams2, out parameters2, inClauseBuilder2.ToString(), out message);

                                    var settingData2 = setting2.FirstOrDefault();

                                    DbParameter[] inClauseParams3 = new DbParameter[0];
                                    DbParameter[] parameters3 = new DbParameter[0];
                                    System.Text.StringBuilder inClauseBuilder3 = new System.Text.StringBuilder();
                                    IEnumerable<Dictionary<string, object>> setting3 = new List<Dictionary<string, object>>();
                                    string Query3 = string.Format(" SELECT DISTINCT CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY')) AS amount" +
                                        "  FROM dbo.PHRPA0005 AS a LEFT JOIN PHRPYCU0305 AS b ON a.WageType = b.WageType" +
                                        "  WHERE   a.EmployeeID = '{0}'" +
                                        " AND LEFT(a.StartDate, 6) = LEFT('{1}', 6) AND LEFT(a.EndDate,6) = LEFT('{1}', 6)" +
                                        " AND b.WageTypeCum = '{3}' " +
                                        "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                                    inClauseBuilder3.Append(Query3);
                                    setting3 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams3, out parameters3, inClauseBuilder3.ToString(), out message);

                                    var settingData3 = setting3.FirstOrDefault();

                                    // SUM yields NULL when no record matches. If the data layer
                                    // returns that as DBNull, its ToString is empty, the
                                    // conversion throws, and the method returns the sum of the
                                    // groups processed before it.
                                    if (setting2.Count() > 0)
                                    {
                                        amountbase += Convert.ToDecimal(settingData2["amount"].ToString());

                                    }

                                    if (setting3.Count() > 0)
                                    {
                                        amountbase += Convert.ToDecimal(settingData3["amount"].ToString());

                                    }

                                }
                            }
                        }

                    }

                }
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            // Example: one matching type and one group, with PHRPA0004 records summing to
            // 5,500,000 and a start-month PHRPA0005 amount of 500,000, give "6000000".
            return amountbase.ToString();

        }

        /// <summary>
        /// Zakat equals the rate × (zakat base + attendance deductions × amount type), plus the
        /// PENGURANGZAKAT amount when a PHRPA0022 benefit is active at the period end (Column2).
        /// The rate is 2.5%, or 1% when the base is below the PHRPY_BASEZAKAT threshold. A missing
        /// PHRPY_BASEZAKAT or benefit-type parameter throws, and the result is "0".
        /// </summary>
        public string GetPotZakat(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal attendanceDeduction = 0;
            decimal penguranganzakat = 0;
            decimal potzakat = 0;
            // The default rate is 2.5%. Convert.ToDecimal on a double keeps 15 significant digits,
            // so 0.025 and 0.01 arrive as exactly 0.025 and 0.01.
            double rate = 0.025;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BASEZAKAT' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                // nisabzakat is the threshold as text. It is parsed and rounded only at the
                // comparison below.
                string nisabzakat = settingData["Value1"].ToString();

                DbParameter[] inClauseParams1 = new DbParameter[0];
                DbParameter[] parameters1 = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting1 = new List<Dictionary<string, object>>();
                string Query1 = "SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_BENTYPE_IURAN_PESERTA' ";
                inClauseBuilder1.Append(Query1);
                setting1 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                var settingData1 = setting1.FirstOrDefault();
                // benefitType holds one BenefitType code, used as an exact match in the PHRPA0022
                // query.
                string benefitType = settingData1["Value1"].ToString();

                DbParameter[] inClauseParams2 = new DbParameter[0];
                DbParameter[] parameters2 = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder2 = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting2 = new List<Dictionary<string, object>>();
                // Both date bounds use Column2, so the benefit must be active on the period end
                // date itself. A benefit that ended a day earlier does not count.
                string Query2 = "SELECT DISTINCT * FROM dbo.PHRPA0022 WHERE EmployeeID = '" + EscapeSql(personalData["EmployeeID"].ToString()) +
                    "' AND BenefitType = '" + EscapeSql(benefitType) +
                      "' AND StartDate <= '" + EscapeSql(personalData["Column2"].ToString()) +
                      "' AND EndDate >= '" + EscapeSql(personalData["Column2"].ToString()) +
                      "' ";
                inClauseBuilder2.Append(Query2);
                setting2 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams2, out parameters2, inClauseBuilder2.ToString(), out message);

                // Only whether a row exists matters; no column of it is read.
                var settingData2 = setting2.FirstOrDefault();


                // The zakat base and the deduction parts come from different bases. The base is
                // GetAmountBaseZakat, while GetPotIzin, GetPotAlpa and GetPotTelat all use the
                // monthly base from GetAmountBaseBulanan.
                string basezakat = GetAmountBaseZakat(personalData);
                string potizin = GetPotIzin(personalData);
                string potalpa = GetPotAlpa(personalData);
                string pottelat = GetPotTelat(personalData);
                string amountType = GetTotalAmountType(personalData);
                // GetAmountPengurangZakat is always called, but its value joins the sum only when
                // a benefit row was found.
                string pengurangZakat = GetAmountPengurangZakat(personalData);

                // The threshold is rounded before the comparison, so a base equal to it keeps the
                // 2.5% rate.
                if (Convert.ToDecimal(basezakat.ToString()) < Math.Round(Convert.ToDecimal(nisabzakat.ToString())))
                {
                    // Example: a base of 3,000,000 under a threshold of 3,500,000 switches to 1%,
                    // so with no deductions the result is 30,000.
                    rate = 0.01;
                }

                // The deduction parts are already multiplied by the amount type inside each Pot
                // method, and this line multiplies by it again. A factor of 1 leaves the sum
                // unchanged.
                attendanceDeduction = Math.Round((Convert.ToDecimal(potizin.ToString()) + Convert.ToDecimal(potalpa.ToString()) + Convert.ToDecimal(pottelat.ToString())) * Convert.ToDecimal(amountType.ToString()), 0);
                // Math.Round without a digit count rounds to a whole number, with midpoints going
                // to the even neighbour. A PENGURANGZAKAT amount of 30,864.175 becomes 30,864.
                penguranganzakat = Math.Round(Convert.ToDecimal(pengurangZakat.ToString()));
                if (settingData2 != null)
                {
                    // Example: (6,000,000 + 0 + 50,000) × 0.025 = 151,250. The double rate is
                    // converted to decimal before multiplying.
                    potzakat = Math.Round((Convert.ToDecimal(basezakat.ToString()) + attendanceDeduction + penguranganzakat) * Convert.ToDecimal(rate), 0);
                }
                else
                {
                    // Example without a benefit row: (6,000,000 + 100,000) × 0.025 = 152,500.
                    potzakat = Math.Round((Convert.ToDecimal(basezakat.ToString()) + attendanceDeduction) * Convert.ToDecimal(rate), 0);
                }

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return potzakat.ToString();

        }

        /// <summary>
        /// Health-contribution (Dankes) base. It sums, per cumulation group in
        /// PHRPY_BAS_TTP_BASEWT_DANKES, the period-end PHRPA0004 total plus the first start-month
        /// PHRPA0005 amount.
        /// </summary>
        public string GetAmountBaseDankes(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal amountbase = 0;
            string[] infoTypeCode = new string[0];

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // Value1 lists cumulation groups. No employee-type check happens here; that test
                // sits in GetPotDankes.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_BASEWT_DANKES' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {
                    string szInfoType = settingData["Value1"].ToString();
                    infoTypeCode = szInfoType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string infotype in infoTypeCode)
                    {

                        DbParameter[] inClauseParams2 = new DbParameter[0];
                        DbParameter[] parameters2 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder2 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting2 = new List<Dictionary<string, object>>();
                        // This is a SUM over all current records of the group, as for the zakat
                        // base, rather than the TOP(1) used by the TPK and Jasprod formula-01
                        // bases.
                        string Query2 = string.Format(" SELECT DISTINCT SUM(CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY'))) AS amount" +
                            "  FROM dbo.PHRPA0004 AS a LEFT JOIN PHRPYCU0305 AS b ON a.WageType = b.WageType" +
                            "  WHERE   a.EmployeeID = '{0}'" +
                            "  AND a.StartDate <= '{2}' AND a.EndDate >= '{2}'" +
                            "  AND b.WageTypeCum = '{3}' " +
                            "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                        inClauseBuilder2.Append(Query2);
                        setting2 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams2, out parameters2, inClauseBuilder2.ToString(), out message);

                        var settingData2 = setting2.FirstOrDefault();

                        DbParameter[] inClauseParams3 = new DbParameter[0];
                        DbParameter[] parameters3 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder3 = new System.Text.StringBuilder();
                        IEnumerable<Dictionary<string, object>> setting3 = new List<Dictionary<string, object>>();
                        // Start-month amounts for the group. Only the first distinct amount
                        // returned is added below.
                        string Query3 = string.Format(" SELECT DISTINCT CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY')) AS amount" +
                            "  FROM dbo.PHRPA0005 AS a LEFT JOIN PHRPYCU0305 AS b ON a.WageType = b.WageType" +
                            "  WHERE   a.EmployeeID = '{0}'" +
                            " AND LEFT(a.StartDate, 6) = LEFT('{1}', 6) AND LEFT(a.EndDate,6) = LEFT('{1}', 6)" +
                            " AND b.WageTypeCum = '{3}' " +
                            "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                        inClauseBuilder3.Append(Query3);
                        setting3 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams3, out parameters3, inClauseBuilder3.ToString(), out message);

                        var settingData3 = setting3.FirstOrDefault();

                        // Example: group G summing to 4,800,000 plus a start-month amount of
                        // 200,000 gives 5,000,000.
                        if (setting2.Count() > 0)
                        {
                            amountbase += Convert.ToDecimal(settingData2["amount"].ToString());

                        }

                        if (setting3.Count() > 0)
                        {
                            amountbase += Convert.ToDecimal(settingData3["amount"].ToString());

                        }

                    }
                }

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return amountbase.ToString();

        }

        /// <summary>
        /// Health contribution at 4% of (Dankes base + attendance deductions × amount type). It
        /// applies only to employee types in PHRPY_BAS_TTP_EMPTYP_DANKES; all others get "0".
        /// Example: (5,000,000 + 0) × 0.04 = 200,000.
        /// </summary>
        public string GetPotDankes(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal attendanceDeduction = 0;
            decimal potdankes = 0;
            // A fixed 4% rate. No threshold applies, unlike the zakat rate.
            double rate = 0.04;
            string[] empType = new string[0];

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // GetPotDankesKar reads the same eligibility parameter, so both contributions
                // apply to the same employee types.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_EMPTYP_DANKES' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {
                    string szEmpType = settingData["Value1"].ToString();
                    empType = szEmpType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string etype in empType)
                    {
                        // potdankes is assigned, not added, so a type listed twice recomputes the
                        // same value. In GetAmountBaseZakat, by contrast, duplicates add up.
                        if (personalData["EmployeeType"].ToString() == etype)
                        {
                            // These helpers run only for an eligible employee. Any other employee
                            // causes no queries beyond the eligibility list.
                            string baseamount = GetAmountBaseDankes(personalData);
                            string potizin = GetPotIzin(personalData);
                            string potalpa = GetPotAlpa(personalData);
                            string pottelatvalue = GetPotTelat(personalData);
                            string amountType = GetTotalAmountType(personalData);
                            attendanceDeduction = Math.Round((Convert.ToDecimal(potizin.ToString()) + Convert.ToDecimal(potalpa.ToString()) + Convert.ToDecimal(pottelatvalue.ToString())) * Convert.ToDecimal(amountType.ToString()), 0);
                            // Math.Round without a digit count rounds to a whole number with
                            // banker's rounding.
                            potdankes = Math.Round((Convert.ToDecimal(baseamount.ToString()) + attendanceDeduction) * Convert.ToDecimal(rate));
                        }


                    }


                }
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            // Example: (5,000,000 + 50,000) × 0.04 = 202,000.
            return potdankes.ToString();

        }


        /// <summary>
        /// Same as GetAmountBaseDankes, but the cumulation groups come from
        /// PHRPY_BAS_TTP_BASEWT_DANKES_KAR.
        /// </summary>
        public string GetAmountBaseDankesKar(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal amountbase = 0;
            string[] infoTypeCode = new string[0];

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // Only the parameter name differs from GetAmountBaseDankes; the queries are the
                // same.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_BASEWT_DANKES_KAR' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {
                    string szInfoType = settingData["Value1"].ToString();
                    infoTypeCode = szInfoType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string infotype in infoTypeCode)
                    {

                        DbParameter[] inClauseParams2 = new DbParameter[0];
                        DbParameter[] parameters2 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder2 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting2 = new List<Dictionary<string, object>>();
                        // A SUM over the group's current records, as in GetAmountBaseDankes.
                        string Query2 = string.Format(" SELECT DISTINCT SUM(CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY'))) AS amount" +
                            "  FROM dbo.PHRPA0004 AS a LEFT JOIN PHRPYCU0305 AS b ON a.WageType = b.WageType" +
                            "  WHERE   a.EmployeeID = '{0}'" +
                            "  AND a.StartDate <= '{2}' AND a.EndDate >= '{2}'" +
                            "  AND b.WageTypeCum = '{3}' " +
                            "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                        inClauseBuilder2.Append(Query2);
                        setting2 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams2, out parameters2, inClauseBuilder2.ToString(), out message);

                        var settingData2 = setting2.FirstOrDefault();

                        DbParameter[] inClauseParams3 = new DbParameter[0];
                        DbParameter[] parameters3 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder3 = new System.Text.StringBuilder();
                        IEnumerable<Dictionary<string, object>> setting3 = new List<Dictionary<string, object>>();
                        string Query3 = string.Format(" SELECT DISTINCT CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY')) AS amount" +
                            "  FROM dbo.PHRPA0005 AS a LEFT JOIN PHRPYCU0305 AS b ON a.WageType = b.WageType" +
                            "  WHERE   a.EmployeeID = '{0}'" +
                            " AND LEFT(a.StartDate, 6) = LEFT('{1}', 6) AND LEFT(a.EndDate,6) = LEFT('{1}', 6)" +
                            " AND b.WageTypeCum = '{3}' " +
                            "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                        inClauseBuilder3.Append(Query3);
                        setting3 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams3, out parameters3, inClauseBuilder3.ToString(), out message);

                        var settingData3 = setting3.FirstOrDefault();

                        // Example: groups summing to 3,000,000 with no start-month amounts give
                        // 3,000,000.
                        if (setting2.Count() > 0)
                        {
                            amountbase += Convert.ToDecimal(settingData2["amount"].ToString());

                        }

                        if (setting3.Count() > 0)
                        {
                            amountbase += Convert.ToDecimal(settingData3["amount"].ToString());

                        }

                    }
                }

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return amountbase.ToString();

        }

        /// <summary>
        /// Same rule and same eligible employee types as GetPotDankes, applied to the DankesKar
        /// base.
        /// </summary>
        public string GetPotDankesKar(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal attendanceDeduction = 0;
            decimal potdankes = 0;
            double rate = 0.04;
            string[] empType = new string[0];

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_EMPTYP_DANKES' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {
                    string szEmpType = settingData["Value1"].ToString();
                    empType = szEmpType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string etype in empType)
                    {
                        if (personalData["EmployeeType"].ToString() == etype)
                        {
                            // Only the base differs from GetPotDankes. The attendance parts still
                            // come from the monthly-base deductions.
                            string baseamount = GetAmountBaseDankesKar(personalData);
                            string potizin = GetPotIzin(personalData);
                            string potalpa = GetPotAlpa(personalData);
                            string pottelatvalue = GetPotTelat(personalData);
                            string amountType = GetTotalAmountType(personalData);
                            attendanceDeduction = Math.Round((Convert.ToDecimal(potizin.ToString()) + Convert.ToDecimal(potalpa.ToString()) + Convert.ToDecimal(pottelatvalue.ToString())) * Convert.ToDecimal(amountType.ToString()), 0);
                            // Example: (3,000,000 + 0) × 0.04 = 120,000.
                            potdankes = Math.Round((Convert.ToDecimal(baseamount.ToString()) + attendanceDeduction) * Convert.ToDecimal(rate));
                        }


                    }


                }
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return potdankes.ToString();

        }

        /// <summary>
        /// Base for GetPotTelatBracket. Per cumulation group in PHRPY_BAS_TTP_BASEWT_POTTELATNEW,
        /// it adds the latest period-end PHRPA0004 record and the first start-month PHRPA0005
        /// amount.
        /// </summary>
        public string GetAmountBaseTelatBracket(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal amountbase = 0;
            string[] infoTypeCode = new string[0];

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // Value1 lists cumulation groups, and each group contributes its latest current
                // PHRPA0004 record.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TTP_BASEWT_POTTELATNEW' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {
                    string szInfoType = settingData["Value1"].ToString();
                    infoTypeCode = szInfoType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string infotype in infoTypeCode)
                    {

                        DbParameter[] inClauseParams2 = new DbParameter[0];
                        DbParameter[] parameters2 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder2 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting2 = new List<Dictionary<string, object>>();
                        // Joined through PHRPYCU0305, so the list entries are cumulation groups,
                        // as in the Jasprod formula-01 branch.
                        string Query2 = string.Format(" SELECT TOP(1) CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY')) AS amount" +
                            "  FROM dbo.PHRPA0004 AS a LEFT JOIN PHRPYCU0305 AS b ON a.WageType = b.WageType" +
                            "  WHERE   a.EmployeeID = '{0}'" +
                            "  AND a.StartDate <= '{2}' AND a.EndDate >= '{2}'" +
                            "  AND b.WageTypeCum = '{3}'" +
                            "  ORDER BY a.EndDate DESC " +
                            "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                        inClauseBuilder2.Append(Query2);
                        setting2 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams2, out parameters2, inClauseBuilder2.ToString(), out message);

                        var settingData2 = setting2.FirstOrDefault();

                        DbParameter[] inClauseParams3 = new DbParameter[0];
                        DbParameter[] parameters3 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder3 = new System.Text.StringBuilder();
                        IEnumerable<Dictionary<string, object>> setting3 = new List<Dictionary<string, object>>();
                        string Query3 = string.Format(" SELECT DISTINCT CONVERT(DECIMAL(18, 0), dbo.SDE(a.Amount, 'YOUR_SDE_KEY')) AS amount" +
                            "  FROM dbo.PHRPA0005 AS a LEFT JOIN PHRPYCU0305 AS b ON a.WageType = b.WageType" +
                            "  WHERE   a.EmployeeID = '{0}'" +
                            " AND LEFT(a.StartDate, 6) = LEFT('{1}', 6) AND LEFT(a.EndDate,6) = LEFT('{1}', 6)" +
                            " AND b.WageTypeCum = '{3}' " +
                            "", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(infotype.ToString()));

                        inClauseBuilder3.Append(Query3);
                        setting3 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams3, out parameters3, inClauseBuilder3.ToString(), out message);

                        var settingData3 = setting3.FirstOrDefault();

                        // Example: groups G1 at 3,500,000 and G2 at 500,000, with no start-month
                        // amounts, give 4,000,000, the base GetPotTelatBracket divides by the work
                        // days.
                        if (setting2.Count() > 0)
                        {
                            amountbase += Convert.ToDecimal(settingData2["amount"].ToString());

                        }

                        if (setting3.Count() > 0)
                        {
                            amountbase += Convert.ToDecimal(settingData3["amount"].ToString());

                        }

                    }
                }

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return amountbase.ToString();

        }

        /// <summary>
        /// Returns JumlahTelatCepat from the first late-bracket row. It chooses between the two
        /// procedures exactly as GetPotTelatTPK does. If no row comes back, the result is "0".
        /// </summary>
        public string GetJamTelatBracket(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal totaltelat = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // This is the same switch as the bracket deductions use, so this count comes from
                // the same procedure those methods read.
                string Query = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TMTOPY_KETERLAMBATAN_PARAM' ";
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                var settingData = setting.FirstOrDefault();
                if (settingData != null)
                {
                    if (settingData["Value1"].ToString() == "01")
                    {
                        DbParameter[] inClauseParams1 = new DbParameter[0];
                        DbParameter[] parameters1 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting1 = new List<Dictionary<string, object>>();
                        string Query1 = string.Format(" EXECUTE CACEHTMTOPYLATEBRACKET '{0}', '{1}', '{2}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()));
                        inClauseBuilder1.Append(Query1);
                        setting1 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                        var settingData1 = setting1.FirstOrDefault();
                        // An empty result keeps totaltelat at 0. A row without JumlahTelatCepat
                        // throws, which also returns "0".
                        if (setting1.Count() > 0)
                        {
                            // Only JumlahTelatCepat is read; the per-bracket columns used by the
                            // deductions are ignored here.
                            totaltelat = Convert.ToDecimal(settingData1["JumlahTelatCepat"].ToString());
                        }
                    }
                    else
                    {
                        string[] subTypeCode = new string[0];
                        string[] izinCode2 = new string[0];
                        DbParameter[] inClauseParams3 = new DbParameter[0];
                        DbParameter[] parameters3 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder3 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting3 = new List<Dictionary<string, object>>();
                        string Query3 = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPA_BAS_EMPSUB_TYP_PARAM' ";
                        inClauseBuilder3.Append(Query3);
                        setting3 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams3, out parameters3, inClauseBuilder3.ToString(), out message);

                        var settingData3 = setting3.FirstOrDefault();
                        if (settingData3 != null)
                        {

                            string szSubType = settingData3["Value1"].ToString();
                            subTypeCode = szSubType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            string employeeSubType = "";
                            foreach (string subType in subTypeCode)
                            {
                                if (personalData["EmployeeSubType"].ToString() == subType)
                                {
                                    employeeSubType = personalData["EmployeeSubType"].ToString();
                                    DbParameter[] inClauseParams1 = new DbParameter[0];
                                    DbParameter[] parameters1 = new DbParameter[0];
                                    System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();
                                    IEnumerable<Dictionary<string, object>> setting1 = new List<Dictionary<string, object>>();
                                    string Query1 = string.Format(" EXECUTE CACEHTMTOPYLATEBRACKETV2 '{0}', '{1}', '{2}', '{3}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(employeeSubType));

                                    inClauseBuilder1.Append(Query1);
                                    setting1 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                                    var settingData1 = setting1.FirstOrDefault();
                                    if (setting1.Count() > 0)
                                    {
                                        totaltelat = Convert.ToDecimal(settingData1["JumlahTelatCepat"].ToString());
                                    }

                                    // The break ends the search after the first match, so later
                                    // duplicates are not queried.
                                    break;
                                }

                            }

                            // Runs for an employee whose sub type is not listed. The procedure
                            // then receives an empty fourth argument.
                            if (employeeSubType == "")
                            {
                                DbParameter[] inClauseParams1 = new DbParameter[0];
                                DbParameter[] parameters1 = new DbParameter[0];
                                System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();
                                IEnumerable<Dictionary<string, object>> setting1 = new List<Dictionary<string, object>>();
                                string Query1 = string.Format(" EXECUTE CACEHTMTOPYLATEBRACKETV2 '{0}', '{1}', '{2}', '{3}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(employeeSubType));

                                inClauseBuilder1.Append(Query1);
                                setting1 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                                var settingData1 = setting1.FirstOrDefault();
                                if (setting1.Count() > 0)
                                {
                                    totaltelat = Convert.ToDecimal(settingData1["JumlahTelatCepat"].ToString());
                                }
                            }




                        }
                    }
                }

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return totaltelat.ToString();

        }

        /// <summary>
        /// Bracketed lateness deduction on the POTTELATNEW base. Its procedure choice and formula
        /// match GetPotTelatTPK.
        /// </summary>
        public string GetPotTelatBracket(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal pottelat = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;

                // Same data flow as GetPotTelatTPK; only the base method differs.
                IEnumerable<Dictionary<string, object>> data = new List<Dictionary<string, object>>();

                DbParameter[] inClauseKeterlambatanParams = new DbParameter[0];
                DbParameter[] parametersKeterlambatan = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilderKeterlambatan = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> settingKeterlambatan = new List<Dictionary<string, object>>();
                string QueryKeterlambatan = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPY_BAS_TMTOPY_KETERLAMBATAN_PARAM' ";
                inClauseBuilderKeterlambatan.Append(QueryKeterlambatan);
                settingKeterlambatan = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseKeterlambatanParams, out parametersKeterlambatan, inClauseBuilderKeterlambatan.ToString(), out message);

                var settingDataKeterlambatan = settingKeterlambatan.FirstOrDefault();
                if (settingDataKeterlambatan != null)
                {
                    // Exact comparison with "01", as in the other bracket methods.
                    if (settingDataKeterlambatan["Value1"].ToString() == "01")
                    {
                        DbParameter[] inClauseParams = new DbParameter[0];
                        DbParameter[] parameters = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();
                        string selectString = string.Format(" EXECUTE CACEHTMTOPYLATEBRACKET '{0}', '{1}', '{2}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()));

                        inClauseBuilder.Append(selectString);
                        data = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);
                    }
                    else
                    {
                        string[] subTypeCode = new string[0];
                        string[] izinCode2 = new string[0];
                        DbParameter[] inClauseParams3 = new DbParameter[0];
                        DbParameter[] parameters3 = new DbParameter[0];
                        System.Text.StringBuilder inClauseBuilder3 = new System.Text.StringBuilder();

                        IEnumerable<Dictionary<string, object>> setting3 = new List<Dictionary<string, object>>();
                        string Query3 = " SELECT DISTINCT * FROM dbo.PCMEPGENPARAM WITH (NOLOCK) WHERE Parameter = 'PHRPA_BAS_EMPSUB_TYP_PARAM' ";
                        inClauseBuilder3.Append(Query3);
                        setting3 = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams3, out parameters3, inClauseBuilder3.ToString(), out message);

                        var settingData3 = setting3.FirstOrDefault();
                        if (settingData3 != null)
                        {

                            string szSubType = settingData3["Value1"].ToString();
                            subTypeCode = szSubType.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            string employeeSubType = "";
                            foreach (string subType in subTypeCode)
                            {
                                if (personalData["EmployeeSubType"].ToString() == subType)
                                {
                                    employeeSubType = personalData["EmployeeSubType"].ToString();
                                    DbParameter[] inClauseParams1 = new DbParameter[0];
                                    DbParameter[] parameters1 = new DbParameter[0];
                                    System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();
                                    string selectString1 = string.Format(" EXECUTE CACEHTMTOPYLATEBRACKETV2 '{0}', '{1}', '{2}', '{3}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(employeeSubType));

                                    inClauseBuilder1.Append(selectString1);
                                    data = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);

                                    break;
                                }

                            }
                            // The fallback runs at most once, because employeeSubType is set
                            // before the break on any match.
                            if (employeeSubType == "")
                            {
                                DbParameter[] inClauseParams1 = new DbParameter[0];
                                DbParameter[] parameters1 = new DbParameter[0];
                                System.Text.StringBuilder inClauseBuilder1 = new System.Text.StringBuilder();
                                string selectString1 = string.Format(" EXECUTE CACEHTMTOPYLATEBRACKETV2 '{0}', '{1}', '{2}', '{3}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()), EscapeSql(employeeSubType));

                                inClauseBuilder1.Append(selectString1);
                                data = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams1, out parameters1, inClauseBuilder1.ToString(), out message);
                            }




                        }
                    }
                }
                // Only the first row is read, and all sixteen bracket columns must parse, as in
                // GetPotTelatTPK.
                if (data.Count() > 0)
                {
                    var settingData = data.FirstOrDefault();
                    decimal TelatBracket1 = Convert.ToDecimal(settingData["TelatBracket1"].ToString());
                    decimal TelatBracket2 = Convert.ToDecimal(settingData["TelatBracket2"].ToString());
                    decimal TelatBracket3 = Convert.ToDecimal(settingData["TelatBracket3"].ToString());
                    decimal TelatBracket4 = Convert.ToDecimal(settingData["TelatBracket4"].ToString());

                    decimal CepatBracket1 = Convert.ToDecimal(settingData["CepatBracket1"].ToString());
                    decimal CepatBracket2 = Convert.ToDecimal(settingData["CepatBracket2"].ToString());
                    decimal CepatBracket3 = Convert.ToDecimal(settingData["CepatBracket3"].ToString());
                    decimal CepatBracket4 = Convert.ToDecimal(settingData["CepatBracket4"].ToString());

                    decimal Persen1 = Convert.ToDecimal(settingData["Persen1"].ToString());
                    decimal Persen2 = Convert.ToDecimal(settingData["Persen2"].ToString());
                    decimal Persen3 = Convert.ToDecimal(settingData["Persen3"].ToString());
                    decimal Persen4 = Convert.ToDecimal(settingData["Persen4"].ToString());

                    decimal MaxTelat1 = Convert.ToDecimal(settingData["MaxTelat1"].ToString());
                    decimal MaxTelat2 = Convert.ToDecimal(settingData["MaxTelat2"].ToString());
                    decimal MaxTelat3 = Convert.ToDecimal(settingData["MaxTelat3"].ToString());
                    decimal MaxTelat4 = Convert.ToDecimal(settingData["MaxTelat4"].ToString());

                    string dayValue = GetTotalWorkDay(personalData);
                    // The base is GetAmountBaseTelatBracket, built from the
                    // PHRPY_BAS_TTP_BASEWT_POTTELATNEW groups.
                    string basevalue = GetAmountBaseTelatBracket(personalData);
                    string amountType = GetTotalAmountType(personalData);

                    decimal dendaTelatBracket1 = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * (Persen1 / new decimal(100) / MaxTelat1) * (TelatBracket1 + CepatBracket4), 0);
                    decimal dendaTelatBracket2 = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * (Persen2 / new decimal(100) / MaxTelat2) * (TelatBracket2 + CepatBracket3), 0);
                    decimal dendaTelatBracket3 = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * (Persen3 / new decimal(100) / MaxTelat3) * (TelatBracket3 + CepatBracket2), 0);
                    decimal dendaTelatBracket4 = Math.Round(Convert.ToDecimal(basevalue.ToString()) / Convert.ToDecimal(dayValue.ToString()) * (Persen4 / new decimal(100) / MaxTelat4) * (TelatBracket4 + CepatBracket1), 0);

                    // Example: a base of 4,000,000 over 20 days, bracket amounts of 4,000 and
                    // 6,000 and an amount type of 1 return "10000".
                    pottelat = Math.Round((dendaTelatBracket1 + dendaTelatBracket2 + dendaTelatBracket3 + dendaTelatBracket4) * Convert.ToDecimal(amountType), 0);
                }



            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return pottelat.ToString();

        }

        /// <summary>
        /// TPK absence count, equal to the number of rows returned by CACEHTMTOPYALPATPK.
        /// </summary>
        public string GetTotalAlpaTPK(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal totalalpa = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // Same argument order as CACEHTMTOPYALPA: employee ID, period start, period end.
                string Query = string.Format(" EXECUTE CACEHTMTOPYALPATPK '{0}', '{1}', '{2}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()));
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                // Example: three returned rows give "3", which GetPotAlpaTPK uses directly as the
                // absence count.
                totalalpa = setting.Count();



            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return totalalpa.ToString();

        }

        /// <summary>
        /// Jasprod absence count, equal to the number of rows returned by CACEHTMTOPYALPAJASPROD.
        /// </summary>
        public string GetTotalAlpaJasprod(Dictionary<string, object> personalData)
        {
            string errorMessage = string.Empty;
            decimal totalalpa = 0;

            IDatabase database = DatabaseFactory.Create();

            try
            {
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
                DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                string message = string.Empty;
                DbParameter[] inClauseParams = new DbParameter[0];
                DbParameter[] parameters = new DbParameter[0];
                System.Text.StringBuilder inClauseBuilder = new System.Text.StringBuilder();

                IEnumerable<Dictionary<string, object>> setting = new List<Dictionary<string, object>>();
                // Arguments in the same order as the other absence procedures.
                string Query = string.Format(" EXECUTE CACEHTMTOPYALPAJASPROD '{0}', '{1}', '{2}' ", EscapeSql(personalData["EmployeeID"].ToString()), EscapeSql(personalData["Column1"].ToString()), EscapeSql(personalData["Column2"].ToString()));
                inClauseBuilder.Append(Query);
                setting = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(inClauseParams, out parameters, inClauseBuilder.ToString(), out message);

                // The row count is the result; an empty result set gives "0", which makes
                // GetPotAlpaJasprod return 0.
                totalalpa = setting.Count();



            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                ((DbInstance)(database as DatabaseBase).Database).RollBackTransaction();
            }
            return totalalpa.ToString();

        }


    }

}

/*
 * Prices payroll wage types and works out the inputs they need. GetTotalJam turns a start and end
 * time into an hour figure in hundredths, and can round the minutes through a database table. The
 * three BacaTarifWageType methods each copy the wage-type list passed by ref. Each replaces the
 * entries of one valuation kind (I1 constant, I2 pay-scale constant, I3 indirect) with priced
 * items, logs every item, then refills the caller's list in place. GetCumulationWT sums weighted
 * amounts into cumulation wage types, whose Code is what BacaTarifWageTypeI3 matches against an
 * entry's Base. These methods read shared fields such as wtList, pyDate and the configuration row
 * lists; DataEqual and GetWorkingDay stand apart as helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Configuration;

using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Data.Access;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;


namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution
    {
        /// <summary>
        /// Returns worked time as hours times 100 plus minutes as hundredths of an hour, so 8 hours
        /// 45 minutes gives 875. Overtime type "A" can move the start to intervallow and type "B"
        /// can move the end to intervalhigh. Each bound is applied only when it has exactly four
        /// characters.
        /// </summary>
        private decimal GetTotalJam(string ws_type, string day_type, string wage_type, string overtime_type, string day_before_flag, string intervallow, string intervalhigh, string time_start, string time_end)
        {
            decimal totalwt = 0;

            if (overtime_type == "A")
            {
                if (!string.IsNullOrWhiteSpace(intervallow))
                {
                    if (intervallow.Length != 4)
                    {
                    }
                    else
                    {
                        // String comparison of equal-length digit strings orders them as times, so
                        // a later interval start replaces time_start. For example, intervallow
                        // "1800" with time_start "1700" makes the count begin at 1800.
                        if (intervallow.CompareTo(time_start) > 0)
                            time_start = intervallow;
                    }
                }
            }

            if (overtime_type == "B")
            {
                if (!string.IsNullOrWhiteSpace(intervalhigh))
                {
                    if (intervalhigh.Length != 4)
                    {
                    }
                    else
                    {
                        // Likewise an earlier interval end replaces time_end, so only time up to
                        // intervalhigh is counted.
                        if (intervalhigh.CompareTo(time_end) < 0)
                            time_end = intervalhigh;
                    }
                }
            }

            // Times are "HHmm" strings; the hour is read from characters 0-1 and the minute from
            // 2-3. A null or shorter value throws here.
            int end_hour = int.Parse(time_end.Substring(0, 2));
            int start_hour = int.Parse(time_start.Substring(0, 2));

            // The "y" flag adds 24 hours to the end, for an end that falls on the next day: start
            // 2200 and end 0200 give 26 - 22 = 4 hours.
            if (day_before_flag == "y")
                end_hour = end_hour + 24;

            int end_minute = int.Parse(time_end.Substring(2, 2));
            int start_minute = int.Parse(time_start.Substring(2, 2));

            // Start 0815 and end 1700 become 16 hours 60 minutes minus 8 hours 15, which leaves 8
            // hours and 45 minutes. After this step totalmin lies between 0 and 59 for minute
            // fields in that range.
            if (end_minute < start_minute)
            {
                //Borrow 1 hour from end_hour, to calculate fine minute.
                end_minute = end_minute + 60;
                end_hour = end_hour - 1;
            }

            int totalhour = end_hour - start_hour; //result gonna be either positive or negative 
            int totalmin = end_minute - start_minute;

            int jumlahmenit = 0;
            // Only "1" in Value1 of the ACTIVEPHRTMOTROUND general parameter turns minute rounding
            // on. With no row, or with any other value, flag stays "0" and the raw minutes are
            // used.
            string flag = "0";

            IEnumerable<Dictionary<string, object>> ret = new List<Dictionary<string, object>>();
            StringBuilder strSql = new StringBuilder();
            // Each call builds its own DbAccess from the "SolreraDataAccess" configuration section
            // and reruns the parameter query, so the setting is read again for every time pair.
            DataConfigSection daccfg = (DataConfigSection)ConfigurationManager.GetSection("SolreraDataAccess");
            string retMessage = string.Empty;
            string strQuery = string.Format(" SELECT DISTINCT * FROM PCMEPGENPARAM where Parameter =  'ACTIVEPHRTMOTROUND' ");
            DbParameter[] parStored = new DbParameter[] { };
            DbParameter[] paramResult = new DbParameter[] { };
            DbAccess dbAccess = new DbAccess(daccfg.DatabaseType, daccfg.Server, daccfg.Database, daccfg.User, daccfg.Password);

            strSql.Append(strQuery);
            ret = (List<Dictionary<string, object>>)dbAccess.ExecuteToDictionary(parStored, ref paramResult, strSql.ToString(), ref retMessage);

            if (ret != null && ret.Count() > 0)
            {
                flag = ret.FirstOrDefault()["Value1"].ToString();
            }

            if (flag == "1")
            {
                IEnumerable<Dictionary<string, object>> roundRows = new List<Dictionary<string, object>>();
                StringBuilder roundSql = new StringBuilder();
                DataConfigSection roundDaccfg = (DataConfigSection)ConfigurationManager.GetSection("SolreraDataAccess");
                string roundMessage = string.Empty;
                // Picks the row with the smallest IDRound not below totalmin. With rows at 30 and
                // 60 and totalmin 45, the row at 60 is taken and its Value becomes the minute
                // count. The table needs such a row: FirstOrDefault on an empty result gives null,
                // and the indexer below then throws.
                string roundQuery = string.Format(" SELECT TOP 1 Value FROM PHRTMOTROUND  WHERE " + totalmin + " <= IDRound ORDER BY IDRound ASC ");
                DbParameter[] roundParStored = new DbParameter[] { };
                DbParameter[] roundParamResult = new DbParameter[] { };
                DbAccess roundDbAccess = new DbAccess(roundDaccfg.DatabaseType, roundDaccfg.Server, roundDaccfg.Database, roundDaccfg.User, roundDaccfg.Password);

                roundSql.Append(roundQuery);
                roundRows = (List<Dictionary<string, object>>)roundDbAccess.ExecuteToDictionary(roundParStored, ref roundParamResult, roundSql.ToString(), ref roundMessage);
                jumlahmenit = Convert.ToInt32(roundRows.FirstOrDefault()["Value"].ToString());

                // A rounded value of 60 is carried into the hour, so 8 hours 50 minutes rounded up
                // to 60 yields 900.
                if (jumlahmenit == 60)
                {
                    totalhour++;
                    jumlahmenit = 0;
                }
            }
            else
                jumlahmenit = totalmin;

            // Minutes become hundredths of an hour through floating-point division: 45 gives 75,
            // and 20 gives about 33.33, which is not rounded here. A negative totalhour gives a
            // negative result; this happens when the end precedes the start without the next-day
            // flag.
            totalwt = (decimal)(totalhour * 100d) + (decimal)(jumlahmenit * 100 / 60d);

            return totalwt;
        }


        /// <summary>
        /// Replaces wage types with constant valuation "I1" by priced items. Each item is built
        /// from a payConstValConf row whose WageType matches a wtList code valid on the payroll
        /// date and whose Amount is above zero. It has Number 1, Rate equal to that Amount and an
        /// empty Flag.
        /// </summary>
        public void BacaTarifWageTypeI1(string stDate, string eDate, ref List<WageType> wtData, ref PayrollLog log)
        {
            List<WageType> wtDataNew = new List<WageType>();
            wtDataNew.AddRange(wtData);

            // The payroll date is the first six characters of stDate followed by pyDate. This only
            // parses when the combined string is in "yyyyMMdd" form, which is the format the date
            // checks below use.
            string tglPayroll = stDate.Substring(0, 6) + pyDate;

            // find WageType that Valuation is Constant
            var queryWT = payConstValConf.AsParallel().SelectMany(x => wtList.Where(y => x["WageType"].ToString() == y.Code)
                , (x, y) => new
                {
                    x,
                    y
                })
                .Where(h => DateTime.ParseExact(h.y.StartDate, "yyyyMMdd", null) <= DateTime.ParseExact(tglPayroll, "yyyyMMdd", null) 
                    && DateTime.ParseExact(h.y.EndDate, "yyyyMMdd", null) >= DateTime.ParseExact(tglPayroll, "yyyyMMdd", null)
                    && (decimal)h.x["Amount"] > 0)
                .Select(z => new WageType()
                {
                    StartDate = z.y.StartDate,
                    EndDate = z.y.EndDate,
                    Code = z.y.Code,
                    Description = z.y.Description,
                    Flag = "",
                    Number = 1,
                    Rate = (decimal)z.x["Amount"]
                });

            // The parallel query does not keep input order, so the order in which priced items are
            // appended and logged can vary between runs.
            List<WageType> queryResult = queryWT.ToList();
            // With no match, existing "I1" entries are left as they are, and one warning is logged
            // only if any exist.
            if (queryResult.Count == 0)
            {
                if (wtDataNew.Where(x => x.Configuration.Valuation == "I1")
                        .Count() > 0)
                {
                    log.children.Add(CreateLog(
                        "WT Constant Valuation for some wage types specified does not exist",
                            "icon-report_link"
                    ));
                }
            }
            else
            {
                // All "I1" entries are removed first, so a wage type that has no matching constant
                // row is dropped rather than kept unpriced.
                wtDataNew.RemoveAll(x => x.Configuration.Valuation == "I1");
                foreach (WageType item in queryResult)
                {
                    item.Amount = item.Number * item.Rate;
                    // Amount is Number times Rate, which here equals the configured Amount,
                    // rounded with HR_PY_TAX_ROUNDING_DECIMAL and mode "D".
                    item.Amount = SolreraRound(item.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                    wtDataNew.Add(item);

                    // MasterLog
                    string strLog = LogFromWageType(item);
                    
                    log.children.Add(CreateLog(
                        strLog,
                            "icon-report_link"
                    ));
                }
            }

            // The list is refilled in place rather than reassigned, so any other reference to the
            // caller's list sees the new contents too.
            wtData.Clear();
            wtData.AddRange(wtDataNew);
        }


        /// <summary>
        /// Prices wage types that have a pay-scale constant valuation ("I2"). A payBasic row
        /// matches on PayScaleType, PayScaleGroup and PayScaleLevel. Its "yyyyMMdd" validity range
        /// must cover the wage type's "yyyyMMdd" range, and the wage type must be valid on the
        /// payroll date.
        /// </summary>
        public void BacaTarifWageTypeI2(string stDate, string eDate, List<Dictionary<string, object>> payBasic, ref List<WageType> wtData, ref PayrollLog log)
        {
             
            // Works on a copy, so the caller's list changes only at the final Clear and AddRange.
            List<WageType> wtDataNew = new List<WageType>();
            wtDataNew.AddRange(wtData);

            // The payroll date is built the same way as in BacaTarifWageTypeI1.
            string tglPayroll = stDate.Substring(0, 6) + pyDate;

            // find WageType that Valuation is Constant

            var queryResult = (from a in payScaleConstValConf.AsParallel().SelectMany(x => payBasic.Where(y => (string)x["PayScaleType"] == (string)y["PayScaleType"] && (string)x["PayScaleGroup"] == (string)y["PayScaleGroup"] && (string)x["PayScaleLevel"] == (string)y["PayScaleLevel"])
                    , (x, y) => new
                    {
                        x,
                        y
                    })
                    .SelectMany(x => wtList.Where(y => (string)x.x["WageType"] == y.Code)
                    , (x, y) => new
                    {
                        x,
                        y
                    })
                               where (decimal)a.x.x["Amount"] > 0 && 
                                     DateTime.ParseExact(a.x.y["StartDate"].ToString(), "yyyyMMdd", null) <= DateTime.ParseExact(a.y.StartDate, "yyyyMMdd", null) && 
                                     DateTime.ParseExact(a.x.y["EndDate"].ToString(), "yyyyMMdd", null) >= DateTime.ParseExact(a.y.EndDate, "yyyyMMdd", null) && 
                               DateTime.ParseExact(a.y.StartDate, "yyyyMMdd", null) <= DateTime.ParseExact(tglPayroll, "yyyyMMdd", null)
                               && DateTime.ParseExact(a.y.EndDate, "yyyyMMdd", null) >= DateTime.ParseExact(tglPayroll, "yyyyMMdd", null)
                               select new WageType()
                               {
                                   StartDate = a.y.StartDate,
                                   EndDate = a.y.EndDate,
                                   Code = a.y.Code,
                                   Description = a.y.Description,
                                   Flag = "",
                                   Number = 1,
                                   Rate = (decimal)a.x.x["Amount"]
                               })
                                .Distinct().ToList();



            // Keeps the first item per Code and EndDate, so a wage type matched by several
            // pay-scale rows is priced once. Because the list comes from a parallel query, which
            // row's Rate is kept does not follow the row order of the inputs.
            var distinctOrders = queryResult.GroupBy(x => new { x.Code, x.EndDate })
                .Select(g => g.FirstOrDefault())
                .ToList();

            string strLog;

            if (distinctOrders.Count == 0)
            {
                // As with I1, no matches leaves the "I2" entries untouched, and a warning is
                // logged only when such entries exist.
                if (wtDataNew.Where(x => x.Configuration.Valuation == "I2")
                        .Count() > 0)
                {
                    log.children.Add(CreateLog(
                        "WT Pay Scale Constant Valuation for some wage types specified does not exist",
                            "icon-report_link"
                    ));
                }

            }
            else
            {
                // Unmatched "I2" entries are removed along with the matched ones and are not added
                // back.
                wtDataNew.RemoveAll(z => z.Configuration.Valuation == "I2");
                foreach (WageType item in distinctOrders.Distinct())
                {
                    item.Amount = item.Number * item.Rate;
                    item.Amount = SolreraRound(item.Amount, HR_PY_TAX_ROUNDING_DECIMAL, "D");
                    wtDataNew.Add(item);

                    // MasterLog
                    strLog = LogFromWageType(item);

                    log.children.Add(CreateLog(
                        strLog, "icon-report_link"
                    ));
                }

            }

            wtData.Clear();
            // Distinct removes repeated entries according to WageType's own equality, which is
            // reference equality unless the class defines otherwise.
            wtData.AddRange(wtDataNew.Distinct());
        }

        /// <summary>
        /// Prices indirect valuation "I3" entries from cumulation totals; an entry matches a
        /// cumulation item whose Code equals its Configuration.Base. With Overwrite "Y" the rate is
        /// the entry's own Rate scaled by Percentage, otherwise the cumulation Amount scaled. For
        /// example, a base of 5,000,000 at 10 percent gives Rate 500,000, and with Number 2 an
        /// Amount of 1,000,000.
        /// </summary>
        public void BacaTarifWageTypeI3(List<WageType> cumulationWT, ref List<WageType> wtData, ref PayrollLog log)
        {
            List<WageType> wtDataNew = new List<WageType>();
            wtDataNew.AddRange(wtData);

            // Joins every cumulation item with every list entry and then filters, so a Base that
            // occurs twice in cumulationWT yields two priced items.
            var queryResult = cumulationWT.SelectMany(x => wtDataNew
                , (x, y) => new
                {
                    x,
                    y
                })
                .Where(a => a.x.Code == a.y.Configuration.Base && a.y.Configuration.Valuation == "I3")
                .Select(a => new WageType()
                {
                    StartDate = a.y.StartDate,
                    EndDate = a.y.EndDate,
                    Code = a.y.Code,
                    Description = a.y.Description,
                    Flag = a.y.Flag,
                    Number = a.y.Number,
                    Rate = (a.y.Configuration.Overwrite == "Y" ? a.y.Rate * a.y.Configuration.Percentage/100 : a.x.Amount * a.y.Configuration.Percentage/100),
                    Configuration = a.y.Configuration
                })
                .ToList();


            string strLog;
            
            if (queryResult.Count == 0)
            {
                // With no match the list is unchanged, and a warning is logged only if "I3"
                // entries exist.
                if (wtDataNew.Where(x => x.Configuration.Valuation == "I3").Count() > 0)
                {
                    log.children.Add(CreateLog(
                        "WT Personal Indirect Valuation for some wage types does not exist",
                            "icon-report_link"
                    ));
                }
            }
            else
            {
                foreach (WageType item in queryResult)
                {
                    item.Amount = item.Number * item.Rate;
                    // Unlike I1 and I2, the indirect amount is rounded to whole units.
                    item.Amount = SolreraRound(item.Amount, 0, "D"); // round to 0 decimal
                    // Entries whose Code equals the item's Base, the cumulation wage type it was
                    // priced from, are removed before the priced item is appended.
                    wtDataNew.RemoveAll(x => x.Code == item.Configuration.Base);
                    wtDataNew.Add(item);

                    // MasterLog
                    strLog = LogFromWageType(item);
         
                    log.children.Add(CreateLog(
                        strLog,
                        "icon-report_link"
                    ));
                }
            }

            wtData.Clear();
            wtData.AddRange(wtDataNew);
        }


        /// <summary>
        /// Builds one cumulation wage type per WageTypeDefinition. Each wtList code keeps its
        /// latest entry, and cumulationConf rows valid for the whole period map it to a WageTypeCum
        /// with a Percentage. The weighted amounts are summed per WageTypeCum, then scaled by the
        /// definition's own Percentage and rounded to whole units. The wtList parameter hides the
        /// field of the same name inside this method.
        /// </summary>
        public List<WageType> GetCumulationWT(List<WageType> wtList, string startPeriod, string endPeriod)
        {
            // The definitions valid for the whole period, kept apart from the wageTypesConf field,
            // which a later period (a retro month before the run's own) still needs whole.
            var periodWageTypesConf = wageTypesConf.AsParallel().Where(x =>
             DateTime.ParseExact(startPeriod, "yyyyMMdd", null) >= DateTime.ParseExact(x["StartDate"].ToString(), "yyyyMMdd", null)
             && DateTime.ParseExact(endPeriod, "yyyyMMdd", null) <= DateTime.ParseExact(x["EndDate"].ToString(), "yyyyMMdd", null)
            ).ToList();

            // "yyyyMMdd" strings sort by date, so a descending order on EndDate puts the latest
            // ending row first. That choice decides which row per Code counts as the latest.
            var wtListCum = wtList.OrderByDescending(a => a.EndDate).GroupBy(x => x.Code).Select(g => g.FirstOrDefault()).ToList();
           
            // Only cumulationConf rows whose WageType appears in wtListCum contribute. A row also
            // counts only when its StartDate to EndDate covers the whole startPeriod to endPeriod
            // range, so a row that starts partway through the period is ignored.
            var wtListCumSum = from a in cumulationConf.SelectMany(x => wtListCum.Where(y => (string)x["WageType"] == y.Code)
                    , (x, y) => new
                    {
                        x,
                        y
                    })
                                   where  DateTime.ParseExact(startPeriod, "yyyyMMdd", null) >= DateTime.ParseExact(a.x["StartDate"].ToString(), "yyyyMMdd", null)
                                   && DateTime.ParseExact(endPeriod, "yyyyMMdd", null) <= DateTime.ParseExact(a.x["EndDate"].ToString(), "yyyyMMdd", null)
                                   select new
                                   {
                                       WageType = a.x["WageType"].ToString(),
                                       WageTypeCum = a.x["WageTypeCum"].ToString(),
                                       Percentage = (decimal)a.x["Percentage"],
                                       Amount = a.y.Amount,
                                   };

            // Example: A at 1,000,000 with 100 percent and B at 200,000 with 50 percent, both
            // mapped into C, give C a base of 1,100,000.
            var cumulationBaseAmount = wtListCumSum.ToList().GroupBy(x => x.WageTypeCum)
                    .Select(g => new
                    {
                        Wagetype = g.Key,
                        amount = g.Sum(source => source.Amount * source.Percentage / 100)
                    });

            // A cumulation code with no period-valid definition in wageTypesConf produces no item,
            // and a definition with Percentage 100 keeps the base unchanged. Rate and Amount carry
            // the same rounded value. StartDate and EndDate of the returned item are not set here;
            // only those of its Configuration are.
            return periodWageTypesConf.AsParallel().SelectMany(x => cumulationBaseAmount.Where(y => x["WageTypeDefinition"].ToString() == y.Wagetype)
                , (x, y) => new
                {
                    x,
                    y
                })
                .Where(h => DateTime.ParseExact(startPeriod, "yyyyMMdd", null) >= DateTime.ParseExact(h.x["StartDate"].ToString(), "yyyyMMdd", null)
                    && DateTime.ParseExact(endPeriod, "yyyyMMdd", null) <= DateTime.ParseExact(h.x["EndDate"].ToString(), "yyyyMMdd", null)
                    )
                .Select(xx => new WageType()
                {
                    Code = xx.x["WageTypeDefinition"].ToString(),
                    Description = xx.x["WTDefinitionDesc"].ToString(),
                    Number = 1,
                    Rate = SolreraRound(xx.y.amount * (decimal)(xx.x["Percentage"]) / 100, 0, "D"),
                    Amount = SolreraRound(xx.y.amount * (decimal)(xx.x["Percentage"]) / 100, 0, "D"),
                    Flag = "",
                    Configuration = new PHRPYCU0300
                    {
                        StartDate = xx.x["StartDate"].ToString(),
                        EndDate = xx.x["EndDate"].ToString(),
                        WageTypeDefinition = xx.x["WageTypeDefinition"].ToString(),
                        WTDefinitionDesc = xx.x["WTDefinitionDesc"].ToString(),
                        CalculationDescription = xx.x["CalculationDescription"].ToString(),
                        Sequence = xx.x["Sequence"].ToString(),
                        GrossupSequence = xx.x["GrossupSequence"].ToString(),
                        WageGroup = xx.x["WageGroup"].ToString(),
                        Type = xx.x["Type"].ToString(),
                        Regular = xx.x["Regular"].ToString(),
                        Taxable = xx.x["Taxable"].ToString(),
                        PreTax = xx.x["PreTax"].ToString(),
                        Valuation = xx.x["Valuation"].ToString(),
                        Overwrite = xx.x["Overwrite"].ToString(),
                        IsPesangon = xx.x["IsPesangon"].ToString(),
                        Base = xx.x["Base"].ToString(),
                        Percentage = Convert.ToDecimal(xx.x["Percentage"].ToString()),
                        MinAmount = Convert.ToDecimal(xx.x["MinAmount"].ToString()),
                        MaxAmount = Convert.ToDecimal(xx.x["MaxAmount"].ToString()),
                        AmountRangeMsgType = xx.x["AmountRangeMsgType"].ToString(),
                        TaxSubsidy = xx.x["TaxSubsidy"].ToString(),
                        Prorate1 = xx.x["Prorate1"].ToString(),
                        Prorate2 = xx.x["Prorate2"].ToString(),
                        Prorate3 = xx.x["Prorate3"].ToString(),
                        ProrateType = xx.x["ProrateType"].ToString(),
                        ProrateMethod = xx.x["ProrateMethod"].ToString(),
                        DebitAcc = xx.x["DebitAcc"].ToString(),
                        CreditAcc = xx.x["CreditAcc"].ToString(),
                        BudgetAcc = xx.x["BudgetAcc"].ToString(),
                        IncludeToBudget = xx.x["IncludeToBudget"].ToString(),
                        IncludeToVacancyBudget = xx.x["IncludeToVacancyBudget"].ToString(),
                        SPTNo = xx.x["SPTNo"].ToString(),
                        RecapNo = xx.x["RecapNo"].ToString(),
                        IsActive = xx.x["IsActive"].ToString(),
                        Deduction = xx.x["Deduction"].ToString(),
                        DeductionPercentage = xx.x["DeductionPercentage"].ToString(),
                        WageTypeGenerated = xx.x["WageTypeGenerated"].ToString(),
                        WTGeneratedPercentage = Convert.ToDecimal(xx.x["WTGeneratedPercentage"].ToString()),
                        WageTypeForeign = xx.x["WageTypeForeign"].ToString(),
                        WTForeignConvType = xx.x["WTForeignConvType"].ToString(),
                        Notes = xx.x["Notes"].ToString(),
                        CreateBy = xx.x["CreateBy"].ToString(),
                        CreateDate = xx.x["CreateDate"].ToString(),
                        ChangeBy = xx.x["ChangeBy"].ToString(),
                        ChangeDate = xx.x["ChangeDate"].ToString(),
                    }
                    
                })
                .ToList();
        }


        /// <summary>
        /// Compares two objects through the public fields and then the public properties of obj1's
        /// runtime type, using their ToString text. A non-empty include limits the check to the
        /// names it lists, and names in exclude are skipped. Two nulls match, one null fails, and
        /// the first differing member returns false. Because text is compared, decimal 1.0 and 1.00
        /// count as different.
        /// </summary>
        public static bool DataEqual<T>(T obj1, T obj2, string[] include, string[] exclude)
        {
            Type type = obj1.GetType();

            // Get Fields for Comparation
            System.Reflection.FieldInfo[] fields = type.GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                System.Reflection.FieldInfo item = fields[i];
                object value1 = item.GetValue(obj1);
                object value2 = item.GetValue(obj2);

                if (include.Length != 0)
                {
                    if (include.ToList().Exists(x => x == item.Name))
                    {

                    }
                    else
                    {
                        continue;
                    }
                }

                if (exclude.ToList().Exists(x => x == item.Name))
                {

                }
                else
                {
                    if (value1 == null && value2 == null) continue;

                    if (value1 == null && value2 != null) return false;
                    if (value1 != null && value2 == null) return false;

                    if (value1.ToString() != value2.ToString())
                        return false;
                }
            }


            // Get Properties for Comparation
            System.Reflection.PropertyInfo[] properties = type.GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                System.Reflection.PropertyInfo item = properties[i];

                // Properties named EntityKey and EntityState are never compared, whatever include
                // lists.
                if (item.Name == "EntityKey")
                {
                    continue;
                }

                if (item.Name == "EntityState")
                {
                    continue;
                }

                object value1 = item.GetValue(obj1, null);
                object value2 = item.GetValue(obj2, null);

                if (include.Length != 0)
                {
                    if (include.ToList().Exists(x => x == item.Name))
                    {

                    }
                    else
                    {
                        continue;
                    }
                }

                if (exclude.ToList().Exists(x => x == item.Name))
                {
                    continue;
                }

                if (value1 == null && value2 == null) continue;

                if (value1 == null && value2 != null) return false;
                if (value1 != null && value2 == null) return false;

                if (value1.ToString() != value2.ToString())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a day count by method. "CD" counts calendar days inclusively, so equal start and
        /// end give 1 and a 31-day span gives 31. "WD" counts persWS entries whose WorkDescription
        /// is "W" without looking at the dates, so the count covers whatever period persWS holds.
        /// Any other method returns 1.
        /// </summary>
        public int GetWorkingDay(List<PY_Contract.PersonalWorkShedule> persWS, string stDate, string eDate, string method)
        {
            int retVal = 1;

            DateTime DtStart = DateConverter.Instance.DateStrDB8ToDatetime(stDate);
            DateTime DtEnd = DateConverter.Instance.DateStrDB8ToDatetime(eDate);

            if (method == "CD")
            {
                retVal = DtEnd.Subtract(DtStart).Days + 1;
            }

            if (method == "WD")
            {
                retVal = persWS.AsParallel().Where(x => x.WorkDescription == "W").Count();
            }

              
            return retVal;
        }
       
    }

   
}

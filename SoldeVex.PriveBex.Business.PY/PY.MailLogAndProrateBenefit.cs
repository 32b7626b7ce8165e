/*
 * Covers four payroll steps: emailing a user after a payroll run, reading back a stored run log,
 * loading cumulative history rows, and working out a prorated benefit wage type. Every query goes
 * through PY_DBACCESS.getData, with a dictionary of prefixed column names as the filter.
 * GetProrateBenefit builds a WageType from the cached wageTypesConf row and may lower its base for
 * hiring or for a status span. It then passes the base through CekAmountMinMax, which calls GetUMP
 * for regional limits, and rounds the amount. The code also reads class members such as db,
 * EmailCode, PCMEPEMPOFF and PCMEPEMPSTAT.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using SoldeVex.PriveBex.Core.MailUtility;
using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Data.Core;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;
using static SoldeVex.PriveBex.Business.PY.PY_Contract.WageType;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PY
    {
        /// <summary>
        /// Finds the user's address, fills placeholders in the stored body template, and sends the
        /// mail. It returns quietly when the user row or employee ID is missing, and sends nothing
        /// when no address or body template is found.
        /// </summary>
        public void SendEmail(string PayrollGroup, string Periode, UserData User)
        {
            MailUtility m = new MailUtility(db);

            Dictionary<string, object> DataParam = new Dictionary<string, object>();
            string EmpEmail = "";
            DataParam.Add("0UserName", User.UserName);
            // The user is looked up by UserName only; when several rows come back, the first one
            // is used.
            IEnumerable<Dictionary<string, object>> DataEmp = PY_DBACCESS.getData("SUSERGENERALDATA", DataParam);
            if (DataEmp.Count() == 0) return;
            Dictionary<string, object> iEmp = DataEmp.FirstOrDefault();

            // An empty address on the user record falls back to the employee's contact records of
            // the EmailCode communication type.
            if (iEmp["Email"].ToString() == "")
            {
                string empID = iEmp["EmployeeID"].ToString();
                if (empID == "") return;
                DataParam.Clear();
                DataParam.Add("0EmployeeID", empID);
                DataParam.Add("0CommunicationType", EmailCode);
                IEnumerable<Dictionary<string, object>> dataContact = PY_DBACCESS.getData("PHRPA0012", DataParam);
                // The latest contact is chosen by EndDate compared as text, so this works only if
                // dates are stored in a form that sorts as text.
                Dictionary<string, object> iContact = dataContact.OrderByDescending(a => a["EndDate"].ToString()).FirstOrDefault();
                if (iContact != null)
                    EmpEmail = iContact["Email"].ToString();
            }
            else
                EmpEmail = iEmp["Email"].ToString();

            if (EmpEmail != "")
            {
                DataParam.Clear();
                DataParam.Add("0PayrollParam", "EMAILSUBJECT");
                // Subject and body are two rows of the same payroll parameter table, told apart by
                // the parameter name.
                IEnumerable<Dictionary<string, object>> ParamSubject = PY_DBACCESS.getData("PHRPYCU0307", DataParam);

                DataParam.Clear();
                DataParam.Add("0PayrollParam", "EMAILBODY");
                IEnumerable<Dictionary<string, object>> ParamContent = PY_DBACCESS.getData("PHRPYCU0307", DataParam);
                // Only the body's presence decides whether a mail is sent.
                if (ParamContent.Count() > 0)
                {
                    // When several body rows exist, the one with the greatest EndDate text wins.
                    string sParam = ParamContent.OrderByDescending(a => a["EndDate"].ToString()).FirstOrDefault()["Value"].ToString();
                    DataParam.Clear();
                    DataParam.Add("0PayrollGroup", PayrollGroup);
                    // The email shows the group's description, not the PayrollGroup code that was
                    // passed in.
                    string sPayrollGroup = PY_DBACCESS.getData("PHRPYPGRUP", DataParam).FirstOrDefault()["PayrollGroupDescription"].ToString();

                    // Replace is case-sensitive and changes every occurrence. For example,
                    // "Payroll @PayrollGroup for @Period" with description "Monthly Staff" and
                    // period "202403" becomes "Payroll Monthly Staff for 202403".
                    sParam = sParam.Replace("@PayrollGroup", sPayrollGroup);
                    sParam = sParam.Replace("@Period", Periode);
                    sParam = sParam.Replace("@User", User.UserName);

                    // The subject is sent as stored, with no placeholder replacement.
                    string iSubject = ParamSubject.OrderByDescending(a => a["EndDate"].ToString()).FirstOrDefault()["Value"].ToString();

                    m.SendMail(EmpEmail, iSubject, sParam);
                }
            }
        }

        /// <summary>
        /// Returns null when there is no log row for the employee and run month and year. It
        /// returns an empty PayrollLog when the row's LogXMLFile is empty, and otherwise the log
        /// rebuilt from the stored Base64 XML.
        /// </summary>
        public PayrollLog GetXML(string EmployeeID, string RunPeriodMonth, string RunPeriodYear)
        {
            Dictionary<string, object> DataParam = new Dictionary<string, object>();
            DataParam.Clear();
            DataParam.Add("0EmployeeID", EmployeeID);
            DataParam.Add("0RunPeriodMonth", RunPeriodMonth);
            DataParam.Add("0RunPeriodYear", RunPeriodYear);
            
            IEnumerable<Dictionary<string, object>> resData = PY_DBACCESS.getData("PHRPYTR0302", DataParam);
            PayrollLog dataLog = null;
            if (resData.Count() > 0)
            {
                dataLog = new PayrollLog();
                // Only the first matching row is read, even when the query returns several.
                string xmlFile = resData.FirstOrDefault()["LogXMLFile"].ToString();
                // Count() here counts characters, so an empty string skips decoding and leaves the
                // blank PayrollLog.
                if (xmlFile.Count() > 0)
                {
                    // Convert.FromBase64String throws a FormatException when the stored text is
                    // not valid Base64.
                    byte[] dataResult = Convert.FromBase64String(xmlFile);
                    // The serializer is registered with WageType as an extra known type so derived
                    // wage entries deserialize. It is built once and cached, as the run does: each
                    // one built with extra types generates an assembly of its own.
                    if (!ReflectionUtil.CacheXmlSerializer.ContainsKey(typeof(PayrollLog)))
                        ReflectionUtil.CacheXmlSerializer[typeof(PayrollLog)] = new XmlSerializer(typeof(PayrollLog), new Type[] { typeof(WageType) });
                    // The decoded bytes and the cached serializer go to the reflection helper,
                    // which rebuilds the PayrollLog.
                    dataLog = ReflectionUtil.Instance.GetObjectListFromXMLFileBinary<PayrollLog>(ReflectionUtil.CacheXmlSerializer[typeof(PayrollLog)], dataResult);
                }
            }

            return dataLog;
        }

        /// <summary>
        /// Reads the cumulative rows of one employee for a pay period and run period, and copies
        /// each row into a PHRPYTR0301CUM. An empty result gives an empty list, never null.
        /// </summary>
        public List<PHRPYTR0301CUM> GetHistCummPayrollPeriod(PayrollDataUser item, string period, string periodRun)
        {
            // Periods are expected as "yyyyMM" text, e.g. "202403" gives year "2024" and month
            // "03". The pay period has its own year: December 2023 may be run in 2024.
            string year_RunPeriod = periodRun.Substring(0, 4);
            StringBuilder sb = new StringBuilder();
            List<PY_Contract.PHRPYTR0301CUM> ListPHRPYTR0301CUM = new List<PHRPYTR0301CUM>();
            Dictionary<string, object> DataClummulative = new Dictionary<string, object>();
            DataClummulative.Add("0EmployeeID", item.EmpID);
            // Substring(4, 2) throws when the period text is shorter than six characters.
            DataClummulative.Add("0PayPeriodMonth", period.Substring(4, 2));
            DataClummulative.Add("0PayPeriodYear", period.Substring(0, 4));
            DataClummulative.Add("2RunPeriodMonth", periodRun.Substring(4, 2));
            DataClummulative.Add("0RunPeriodYear", year_RunPeriod);
            List<Dictionary<string, object>> dataClummulative = PY_DBACCESS.Instance.getData("PHRPYTR0301CUM", DataClummulative).ToList();

            if (dataClummulative.Count() > 0)
            {
                PHRPYTR0301CUM cumulation;
                foreach (Dictionary<string, object> row in dataClummulative)
                {
                    cumulation = new PY_Contract.PHRPYTR0301CUM();
                    cumulation.EmployeeID = row["EmployeeID"].ToString();
                    cumulation.PayPeriodMonth = row["PayPeriodMonth"].ToString();
                    cumulation.PayPeriodYear = row["PayPeriodYear"].ToString();
                    cumulation.RunPeriodMonth = row["RunPeriodMonth"].ToString();
                    cumulation.RunPeriodYear = row["RunPeriodYear"].ToString();
                    cumulation.SplitIndicator = row["SplitIndicator"].ToString();
                    cumulation.WageType = row["WageType"].ToString();
                    // Number is the only field parsed. decimal.Parse uses the current culture and
                    // throws on empty or non-numeric text, while the other columns stay as text.
                    cumulation.Number = decimal.Parse(row["Number"].ToString());
                    cumulation.Rate = row["Rate"].ToString();
                    cumulation.Amount = row["Amount"].ToString();
                    cumulation.Currency = row["Currency"].ToString();
                    cumulation.Flag = row["Flag"].ToString();
                    cumulation.CreateBy = row["CreateBy"].ToString();
                    cumulation.CreateDate = row["CreateDate"].ToString();
                    cumulation.ChangeBy = row["ChangeBy"].ToString();
                    cumulation.ChangeDate = row["ChangeDate"].ToString();
                    ListPHRPYTR0301CUM.Add(cumulation);

                }
            }

            return ListPHRPYTR0301CUM;
        }

        /// <summary>
        /// Clamps BaseAmount in place against one limit. CType names both the limit column in
        /// DataParam and the direction: "MaxValue" caps the amount, and any other name raises it to
        /// a floor. An empty Type leaves the amount unchanged.
        /// </summary>
        private void CekAmountMinMax(string CType, string Type, Dictionary<string, object> DataParam, List<Dictionary<string, object>> empAssignment
            , ref decimal BaseAmount)
        {
            if (!String.IsNullOrEmpty(Type))
            {
                decimal AmtMinMax = 0;
                switch (Type)
                {
                    // With "F", the limit is the fixed value in the CType column. TryParse sets
                    // the limit to 0 when that text is not a number.
                    case "F":
                        decimal.TryParse(DataParam[CType].ToString(), out AmtMinMax);
                        break;
                    // With "U", the limit is the regional minimum wage from GetUMP. Any other
                    // non-empty Type leaves the limit at 0 and still applies it, so a "MaxValue"
                    // limit then cuts a positive base to 0.
                    case "U":
                        AmtMinMax = GetUMP(empAssignment);
                        break;
                }
                // Example: with a fixed maximum of 5,000,000, a base of 6,000,000 becomes
                // 5,000,000, and a base of 4,000,000 is kept.
                if (CType == "MaxValue")
                {
                    if (BaseAmount > AmtMinMax)
                        BaseAmount = AmtMinMax;
                }
                else
                    if (BaseAmount < AmtMinMax)
                    BaseAmount = AmtMinMax;

            }
        }

        /// <summary>
        /// Returns the regional minimum wage for the employee's office. It gives 0 when the office
        /// is not in PCMEPEMPOFF, when no wage row exists, or when the stored amount does not
        /// parse.
        /// </summary>
        private decimal GetUMP(List<Dictionary<string, object>> empAssignment)
        {
            decimal UMPAmount = 0;
            // Only the first assignment row's office is used.
            var iEmpOff = empAssignment.FirstOrDefault()["EmployeeOffice"].ToString();

            IEnumerable<Dictionary<string, object>> cekEmpOff = PCMEPEMPOFF.Where(x => x["OfficeID"].ToString() == iEmpOff);

            if (cekEmpOff.Count() > 0)
            {
                Dictionary<string, object> DOfficeCode = cekEmpOff.FirstOrDefault();

                string regionalCode = DOfficeCode["MinimumWageRegional"].ToString();
                Dictionary<string, object> DataParam = new Dictionary<string, object>();
                DataParam.Add("0MinimumWageRegional", regionalCode);
                // Only the first wage row for the regional code is read, with no date filter.
                var UmpData = PY_DBACCESS.getData("PHRPYMWR", DataParam);

                if (UmpData.Count() > 0)
                {
                    Dictionary<string, object> dictUmp = UmpData.FirstOrDefault();
                    decimal.TryParse(dictUmp["MinWageRegionalAmount"].ToString(), out UMPAmount);
                }

            }

            return UMPAmount;
        }

        /// <summary>
        /// Builds the benefit wage type WTTarget for one period. When the wage type is set to
        /// prorate, its base is scaled by worked days for a hiring or reduced for a status span.
        /// The base is then limited by DataBenefit's min and max settings, multiplied by the
        /// percentage, and rounded.
        /// </summary>
        private WageType GetProrateBenefit(bool thereHiring, bool thereTermination,
            string startPeriod, string endPeriod, string startActiveAssignment, string endActiveAssignment, string WTTarget,
            decimal Percentage, decimal BaseAmount,
            Dictionary<string, object> DataBenefit, 
            List<Dictionary<string, object>> empAssignment,
            List<PersonalWorkShedule> personalWorkShedule,
            List<PersonalWorkShedule> personalWorkSheduleProrate,
            List<PersonalWorkShedule> personalWorkSheduleAlongYear,
            List<PersonalWorkShedule> personalWorkSheduleAlongYearProrate,
            List<PersonalWorkShedule> personalWorkSheduleAlongYearProrate_base
        )
        {
            // Rate starts as the unprorated BaseAmount, and Number is the percentage as a
            // fraction, e.g. 10 becomes 0.10. The original configuration row stays in
            // OriginalData.
            WageType BPT = wageTypesConf.AsParallel().Where(wage => wage["WageTypeCode"].ToString() == WTTarget)
                .Select(wage => new WageType()
                {
                    Code = wage["WageTypeCode"].ToString(),
                    Description = wage["Description"].ToString(),
                    WageTypeDescription = wage["WageTypeDescription"].ToString(),
                    CalculationCodeType = wage["CalculationCodeType"].ToString(),
                    ShortName = wage["ShortName"].ToString(),
                    Rate = BaseAmount,
                    StartDate = startPeriod,
                    EndDate = endPeriod,

                    Amount = 0,
                    Number = Percentage / 100,
                    Unit = "",

                    Configuration = new WageTypeConfiguration()
                    {
                        StartDate = wage["WTCStartDate"].ToString(),
                        EndDate = wage["WTCEndDate"].ToString(),
                        AccountingReport1234 = wage["AccountingReport1234"].ToString(),
                        AccountingCurrency = wage["AccountingCurrency"].ToString(),
                        AmountWageTypeOnInformationTax = wage["AmountWageTypeOnInformationTax"].ToString(),
                        CasuallyReducingBase = wage["CasuallyReducingBase"].ToString(),
                        Category = wage["Category"].ToString(),
                        ConfirmationCode = wage["ConfirmationCode"].ToString(),
                        Deductible = wage["Deductible"].ToString(),
                        ReducingBaseTax = wage["ReducingBaseTax"].ToString(),
                        IDSync2BPJS = wage["IDSync2BPJS"].ToString(),
                        NotationWageTypeonInformationTax = wage["NotationWageTypeonInformationTax"].ToString(),
                        Prorate1 = wage["Prorate1"].ToString(),
                        ProrateType = wage["ProrateType"].ToString(),
                        RedAssessment = wage["RedAssessment"].ToString(),
                        ReducingBase4Method2 = wage["ReducingBase4Method2"].ToString(),
                        ReductionCode = wage["ReductionCode"].ToString(),
                        ReductionDate = wage["ReductionDate"].ToString(),
                        ReductionMonth = wage["ReductionMonth"].ToString(),
                        Rounding = wage["Rounding"].ToString(),
                        TaxableWages = wage["TaxableWages"].ToString(),
                        ProrateMethod = wage["ProrateMethod"].ToString(),
                        WageTypeEvaluationClass = wage["WageTypeEvaluationClass"].ToString(),
                        WageTypeEvaluationType = wage["WageTypeEvaluationType"].ToString(),
                        WageTypeReport1 = wage["WageTypeReport1"].ToString(),
                        WageTypeReport2 = wage["WageTypeReport2"].ToString(),
                        WageTypeReport3 = wage["WageTypeReport3"].ToString(),
                        WageTypeReport4 = wage["WageTypeReport4"].ToString(),
                        Note = wage["Note"].ToString(),
                        CreateBy = wage["CreateBy"].ToString(),
                        CreateDate = wage["CreateDate"].ToString(),
                        LastSync = wage["LastSync"].ToString()
                    },
                    OriginalData = wage
                }).FirstOrDefault();

            // When Prorate1 is not "Y", BaseAmount goes on to the limits unchanged.
            if (BPT.Configuration.Prorate1 == "Y")  /* Get Prorate Manfaat */
            {
                // The date window is narrowed to the active assignment by text comparison, so
                // dates must sort as text. The narrowing affects only the day counts below.
                if (BPT.StartDate.CompareTo(startActiveAssignment) < 0)
                    BPT.StartDate = startActiveAssignment;

                if (BPT.EndDate.CompareTo(endActiveAssignment) > 0)
                    BPT.EndDate = endActiveAssignment;

                // With both a hiring and a termination, only the hiring ratio applies, and the
                // status reduction below is skipped.
                if (thereHiring && thereTermination)
                {
                    //Prorate Hiring
                    int totalWorkDay = GetWorkingDayHiring(personalWorkShedule, personalWorkSheduleProrate, BPT.StartDate, BPT.EndDate, BPT.Configuration.ProrateType);
                    int baseSdtWorkingDateProrateHiring = GetBaseProrateHiring(personalWorkShedule, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base, BPT.Configuration.ProrateType,
                        BPT.Configuration.ProrateMethod, startPeriod, endPeriod);

                    // Example: a rate of 3,000,000 with 15 worked days over a base of 30 gives
                    // 1,500,000. The base must not be zero, because decimal division by zero
                    // throws.
                    BaseAmount = (BPT.Rate) * totalWorkDay / baseSdtWorkingDateProrateHiring;
                }
                else
                {
                    //Prorate Hiring
                    if (thereHiring)
                    {
                        int totalWorkDay = GetWorkingDayHiring(personalWorkShedule, personalWorkSheduleProrate, BPT.StartDate, BPT.EndDate, BPT.Configuration.ProrateType);
                        int baseSdtWorkingDateProrateHiring = GetBaseProrateHiring(personalWorkShedule, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base, BPT.Configuration.ProrateType,
                            BPT.Configuration.ProrateMethod, startPeriod, endPeriod);

                        // When a status row is found below, its result replaces this one, because
                        // that formula starts again from BPT.Rate.
                        BaseAmount = (BPT.Rate) * totalWorkDay / baseSdtWorkingDateProrateHiring;
                    }

                    // Only the earliest assignment (by assignment StartDate) whose employee has a
                    // status row overlapping the period is used. The suspended span is that status
                    // row's.
                    var empStatus = empAssignment.SelectMany(x => PCMEPEMPSTAT, (x, y) => new { x, y })
                        .Where(xy =>
                            xy.x["EmployeeID"].ToString() == xy.y["EmployeeID"].ToString() &&
                            xy.y["StartDate"].ToString().CompareTo(endPeriod) <= 0 &&
                            xy.y["EndDate"].ToString().CompareTo(startPeriod) >= 0
                        ).OrderBy(xy => xy.x["StartDate"].ToString())
                        .Select(xy => new { StartDate = xy.y["StartDate"].ToString(), EndDate = xy.y["EndDate"].ToString() }).FirstOrDefault();

                    // With no status row overlapping the period, BaseAmount keeps its hiring
                    // result or its original value.
                    if (empStatus != null)
                    {
                        var dateStatusStartDate = empStatus.StartDate;
                        var dateStatusEndDate = empStatus.EndDate;

                        // The status span is clipped to the pay period, so days outside the period
                        // are not deducted.
                        if (dateStatusStartDate.CompareTo(startPeriod) < 0)
                            dateStatusStartDate = startPeriod;
                        if (dateStatusEndDate.CompareTo(endPeriod) > 0)
                            dateStatusEndDate = endPeriod;

                        int workingDaySuspend = 0;
                        // Method "A" counts the days in the clipped status span with
                        // GetWorkingDayResign.
                        if (BPT.Configuration.ProrateMethod == "A")
                        {
                            workingDaySuspend = GetWorkingDayResign(personalWorkSheduleProrate, dateStatusStartDate,
                                                                    dateStatusEndDate, startPeriod, BPT.Configuration.ProrateType);
                        }
                        else
                        {
                            // Other methods take a fixed base from a payroll parameter,
                            // BASEPRORATEFIXCD for "CD" and BASEPRORATEFIXWD otherwise, and count
                            // that day type in the prorate schedule.
                            string configDaySuspend;
                            if (BPT.Configuration.ProrateType == "CD")
                            {
                                configDaySuspend = GetPayrollParam(dateStatusStartDate, dateStatusEndDate, "BASEPRORATEFIXCD");
                                workingDaySuspend = personalWorkSheduleProrate.AsParallel().Where(x => x.DayType.DayType == "CD").Count();
                            }
                            else
                            {
                                configDaySuspend = GetPayrollParam(dateStatusStartDate, dateStatusEndDate, "BASEPRORATEFIXWD");
                                workingDaySuspend = personalWorkSheduleProrate.AsParallel().Where(x => x.DayType.DayType == "WD").Count();
                            }

                            int dWork;
                            // A missing or non-numeric parameter falls back to 30.
                            if (!int.TryParse(configDaySuspend, out dWork))
                                dWork = 30;

                            // Example: a fixed base of 30 and 20 counted entries give 10 days to
                            // deduct.
                            workingDaySuspend = (dWork - workingDaySuspend);
                        }

                        int BaseDay = GetBaseProrateResign(personalWorkShedule, personalWorkSheduleAlongYear,
                            BPT.Configuration.ProrateType, BPT.Configuration.ProrateMethod, startPeriod, endPeriod);
                        // Example: a rate of 3,000,000 with 10 deducted days over a base of 30
                        // gives 3,000,000 − 1,000,000 = 2,000,000. BaseDay must not be zero.
                        BaseAmount = BPT.Rate - ((BPT.Rate) * workingDaySuspend / BaseDay);
                    }
                }
            }

            #region Perhitungan Untuk Mendapatkan Nilai Minimum, Maksimum dan Pembulatan 
            /* Perhitungan Untuk Mendapatkan Nilai Minimum, Maksimum dan Pembulatan */

            string MaxType = DataBenefit["MaxType"].ToString();
            string MinType = DataBenefit["MinType"].ToString();
            // The maximum is applied before the minimum, so a minimum above the maximum wins. With
            // a max of 4,000,000, a min of 5,000,000 and a base of 6,000,000, the result is
            // 5,000,000.
            CekAmountMinMax("MaxValue", MaxType, DataBenefit, empAssignment, ref BaseAmount);
            CekAmountMinMax("MinValue", MinType, DataBenefit, empAssignment, ref BaseAmount);

            string Rounding = DataBenefit["Rounding"].ToString();

            #endregion

            // The wage type's dates are reset to the full period after the earlier narrowing.
            BPT.StartDate = startPeriod;
            BPT.EndDate = endPeriod;
            BPT.Rate = BaseAmount;
            // Amount is Number × Rate: the benefit's percentage of the limited base amount.
            BPT.Amount = BPT.Number * BPT.Rate;

            // "D" rounds down and "U" rounds up. Any other code uses Math.Round with zero
            // decimals, which rounds halves to even for decimal, so 2.5 becomes 2 and 3.5 becomes
            // 4.
            switch (Rounding)
            {
                case "D":
                    BPT.Amount = Math.Floor(BPT.Amount);
                    break;
                case "U":
                    BPT.Amount = Math.Ceiling(BPT.Amount);
                    break;
                default:
                    BPT.Amount = Math.Round(BPT.Amount, 0);
                    break;
            }
            return BPT;
        }
    }
}

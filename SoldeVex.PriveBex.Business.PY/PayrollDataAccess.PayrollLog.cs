/*
 * Keeps a log of payroll runs: one header row per run in table PHRPYTR0303 and one detail row per
 * employee in PHRPYTR0304. The log rows are first inserted and later updated. SaveHeaderPayrollLog
 * hands back the new run ID through its ref parameter. SaveDetailPayrollLog,
 * UpdateDetailPayrollLog and UpdateHeaderPayrollLog match rows by that ID. Every Period argument
 * is read as four year characters followed by two month characters. GetPayrollDate and
 * GetPayrollDateYear find the first and last date of a pay period within a year, and each method
 * reports through the shared Result field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollDataAccess
    {
        /// <summary>
        /// Because the lock is static, every instance in the process shares it, so reading the
        /// highest header ID and inserting the next one run as one step and two runs started
        /// together here cannot get the same ID.
        /// </summary>
        static readonly object RunIDLock = new object();
        /// <summary>
        /// Period needs at least six characters: "202403" gives year "2024" and month "03". A
        /// shorter Period throws inside the try and comes back as a failed result.
        /// </summary>
        public SolreraResult SaveHeaderPayrollLog(string Period, string PayrollGroup, string EmployeeIDStart, string EmployeeIDEnd,
            bool PayrollStatus, string PayrollAction, int TotalEmployee, UserData User, ref long Id)
        {
            var ListData = new List<Dictionary<string, object>>();
            var Param = new Dictionary<string, object>();
            var NewData = new Dictionary<string, object>();
            lock (RunIDLock)
            {
                try
                {
                    Id = 1;
                    // The empty Param becomes an empty filter list, so every header row is read
                    // just to find the highest ID.
                    var RunHeaders = GetData("PHRPYTR0303", Param, ref Message);
                    if (RunHeaders != null && RunHeaders.Count() > 0)
                        Id = RunHeaders.OrderByDescending(x => (Int64)(x["ID"])).Select(x => (Int64)(x["ID"])).FirstOrDefault() + 1;
                    NewData.Add("ID", Id);
                    NewData.Add("UserID", User.UserName);
                    NewData.Add("PeriodMonth", Period.Substring(4, 2));
                    NewData.Add("PeriodYear", Period.Substring(0, 4));
                    NewData.Add("RunStatus", "C");
                    NewData.Add("Date", DateConverter.Instance.DatetimeToDateStrDB8(DateTime.Now));
                    NewData.Add("PayrollGroup", PayrollGroup);
                    NewData.Add("EmployeeIDStart", EmployeeIDStart);
                    NewData.Add("EmployeeIDEnd", EmployeeIDEnd);
                    // True is stored as "0" and false as "1".
                    if (PayrollStatus)
                        NewData.Add("PayrollStatus", "0");
                    else
                        NewData.Add("PayrollStatus", "1");
                    NewData.Add("PayrollAction", PayrollAction);
                    NewData.Add("TimeStart", DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now));
                    NewData.Add("EmployeeTotal", TotalEmployee);
                    ListData.Add(NewData);
                    // Id has already been handed back before this save, so callers must check the
                    // result before trusting Id.
                    Result = SaveData("PHRPYTR0303", ListData, User);
                }
                catch (Exception Exc)
                {
                    Result = GetMessageError(Exc);
                }
            }
            return Result;
        }
        /// <summary>
        /// Builds one detail row per employee under header Id and saves them all in one SaveData
        /// call. Notes and times stay empty until UpdateDetailPayrollLog fills them. An empty list
        /// sends no rows.
        /// </summary>
        public SolreraResult SaveDetailPayrollLog(long Id, string Period, List<string> EmployeeID, UserData User)
        {
            try
            {
                var ListData = new List<Dictionary<string, object>>();
                Dictionary<string, object> NewData;
                foreach (string EmpID in EmployeeID)
                {
                    NewData = new Dictionary<string, object>();
                    NewData.Add("ID", Id);
                    NewData.Add("EmployeeID", EmpID);
                    NewData.Add("PeriodMonth", Period.Substring(4, 2));
                    NewData.Add("PeriodYear", Period.Substring(0, 4));
                    NewData.Add("RunStatus", "C");
                    NewData.Add("Notes", "");
                    NewData.Add("TimeStart", "");
                    NewData.Add("TimeEnd", "");
                    ListData.Add(NewData);
                }
                Result = SaveData("PHRPYTR0304", ListData, User);
            }
            catch (Exception Exc)
            {
                Result = GetMessageError(Exc);
            }
            return Result;
        }
        public SolreraResult UpdateHeaderPayrollLog(long Id, int TotalRan, int TotalSuccess, int TotalError,
            string Status, DateTime StartTime, UserData User)
        {
            try
            {
                var Key = new Dictionary<string, object>();
                var Update = new Dictionary<string, object>();
                // Key prefix "0" is an equality match in setParam, and update prefix "0" is a
                // string field in setUpdateField. Because UserID is part of the key, only a header
                // saved under the same user name is updated.
                Key.Add("0ID", Id);
                Key.Add("0UserID", User.UserName);
                Update.Add("0EmployeeRunning", TotalRan.ToString());
                Update.Add("0EmployeeSuccess", TotalSuccess.ToString());
                Update.Add("0EmployeeError", TotalError.ToString());
                Update.Add("0Status", Status);
                // Only status "F" writes the end time and the duration, which is whole seconds
                // rounded up: 61.2 s becomes "62". Other statuses leave both columns unchanged.
                if (Status == "F")
                {
                    DateTime EndTime = DateTime.Now;
                    double Duration = (EndTime - StartTime).TotalSeconds;
                    Update.Add("0TimeEnd", DateConverter.Instance.DatetimeToDateStrDB14(EndTime));
                    Update.Add("0Duration", Math.Ceiling(Duration).ToString());
                }
                Result = UpdateData("PHRPYTR0303", Update, Key);
            }
            catch (Exception Exc)
            {
                Result = GetMessageError(Exc);
            }
            return Result;
        }
        public SolreraResult UpdateDetailPayrollLog(long Id, string EmployeeId, string Period, string Status, string Notes,
            DateTime StartTime, DateTime EndTime)
        {
            try
            {
                var Key = new Dictionary<string, object>();
                var Update = new Dictionary<string, object>();
                // ID, employee, month and year together pick a single detail row.
                Key.Add("0ID", Id);
                Key.Add("0EmployeeID", EmployeeId);
                Key.Add("0PeriodMonth", Period.Substring(4, 2));
                Key.Add("0PeriodYear", Period.Substring(0, 4));
                // In setUpdateField, "1" marks an Int field, so ID is written as an integer while
                // every other field is written as a string. The key columns are rewritten with
                // their own values.
                Update.Add("1ID", Id);
                Update.Add("0EmployeeID", EmployeeId);
                Update.Add("0PeriodMonth", Period.Substring(4, 2));
                Update.Add("0PeriodYear", Period.Substring(0, 4));
                Update.Add("0RunStatus", Status);
                Update.Add("0Notes", Notes);
                double Duration = (EndTime - StartTime).TotalSeconds;
                Update.Add("0TimeStart", DateConverter.Instance.DatetimeToDateStrDB14(StartTime));
                Update.Add("0TimeEnd", DateConverter.Instance.DatetimeToDateStrDB14(EndTime));
                // Unlike the header, the duration keeps two decimals: 3.456 s becomes "3.46".
                Update.Add("0Duration", Math.Round(Duration, 2).ToString());
                Result = UpdateData("PHRPYTR0304", Update, Key);
            }
            catch (Exception Exc)
            {
                Result = GetMessageError(Exc);
            }
            return Result;
        }

        public SolreraResult GetPayrollDate(string PayrollPeriod, string Year, ref string StartPeriod, ref string EndPeriod)
        {
            var Param = new Dictionary<string, object>();
            Param.Add("0PayrollPeriod", PayrollPeriod);
            Param.Add("0Year", Year);
            // The shared Result and Message are reset first so an earlier error cannot fail this
            // call. GetData signals failure only through Message.
            Result = new SolreraResult { success = true };
            Message = new SolreraMessage { type = MessageType.Information };
            var Data = GetData("PHRPYTRPAYPERIOD", Param, ref Message);
            if (Message.type != MessageType.Information)
            {
                Result.message = Message;
                Result.success = false;
                return Result;
            }
            // Months compare as strings, so the order is right only when all months have equal
            // width, such as "01" to "12", since "10" sorts before "9". With no rows both outputs
            // are null, and a Month that isn't a string sorts as null.
            StartPeriod = Data.OrderBy(a => a["Month"] as string).Select(a => a["StartDate"] as string).FirstOrDefault();
            EndPeriod = Data.OrderByDescending(a => a["Month"] as string).Select(a => a["EndDate"] as string).FirstOrDefault();
            return Result;
        }
        /// <summary>
        /// Does the same lookup but neither checks the read nor returns a result. The dates come
        /// through ToString, so a row with a null StartDate or EndDate throws out of this method,
        /// while no rows leaves both outputs null.
        /// </summary>
        public void GetPayrollDateYear(string PayrollPeriod, string Year, ref string StartPeriod, ref string EndPeriod)
        {
            var Param = new Dictionary<string, object>();
            Param.Add("0PayrollPeriod", PayrollPeriod);
            Param.Add("0Year", Year);
            var Data = GetData("PHRPYTRPAYPERIOD", Param, ref Message);
            StartPeriod = Data.OrderBy(a => a["Month"] as string).Select(a => a["StartDate"].ToString()).FirstOrDefault();
            EndPeriod = Data.OrderByDescending(a => a["Month"] as string).Select(a => a["EndDate"].ToString()).FirstOrDefault();
        }
    }
}

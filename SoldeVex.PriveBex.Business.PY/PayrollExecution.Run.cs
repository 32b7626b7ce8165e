/*
 * Runs one payroll batch: it reads the run parameters and the user token, checks the payroll
 * control and period setup, loads the payroll configuration tables, builds a queue of employees,
 * then calculates each employee and records the outcome. The steps share instance fields.
 * SetParamRunPayroll fills period, payrollGroup, the filters, simulate and user.
 * PayrollGeneralValidation reads them and sets PayrollControl, PHRPYTRPAYPERIOD, pyDate and the
 * period start and end. InitPayroll fills the configuration fields. This is why the three must run
 * in that order, before any employee is calculated. A failing employee is logged and the batch
 * goes on, and every employee's log tree is saved as XML in PHRPYTR0302.
 */
namespace SoldeVex.PriveBex.Business.PY
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using System.Text;
    using System.Xml.Serialization;

    using SoldeVex.PriveBex.Core.Application.Message;
    using SoldeVex.PriveBex.Core.Util;
    using SoldeVex.PriveBex.Data.Access;
    using SoldeVex.PriveBex.Data.Core;

    using static SoldeVex.PriveBex.Business.PY.PY_Contract;

    public partial class PayrollExecution
    {
        /// <summary>
        /// Result is passed by ref. A failure in set-up, validation, configuration or employee
        /// selection returns early with success false and a message. A failure for one employee
        /// does not stop the run.
        /// </summary>
        public void PayrollRunExecution(Dictionary<string, object> Param, ref SolreraResult Result)
        {
            // Result starts as successful. Each step below replaces or updates it, and the method
            // returns at the first step that reports failure.
            Result.success = true;
            string periodType = string.Empty;
            long logId = 0;
            var ListEmployeeSequence = new List < string > ();


            #region init param

            // This must run first, because the validation and the employee selection read the
            // period, group, filters and user that it sets.
            this.SetParamRunPayroll(Param, ref Result);
            if (!Result.success)
            {
                return;
            }

            #endregion

            #region VALIDATION PERIOD & PAYROLL PERIOD

            // The validation returns a new result that replaces the caller's. periodType receives
            // the group's PayrollPeriod value, which is later passed to InitPayrollMD and
            // InitPayrollPersonalMD and stored on each employee.
            Result = this.PayrollGeneralValidation(ref periodType);
            if (!Result.success)
            {
                return;
            }

            #endregion

            #region Get and Init Configuration Payroll

            // The configuration tables are loaded once here and shared by every employee
            // calculated below.
            this.InitPayroll(user, ref Result);
            if (!Result.success)
            {
                return;
            }

            #endregion

            var resultPayrollExecution = new ArrayList();

            // The underscored retro fields mirror the retro settings read from Param.
            this._forceRetro = forceRetro;
            this._forceRetroMonth = forceRetroMonth;
            this._forceRetroYear = forceRetroYear;

            #region PROCESS

            int counterTotalSuccessData = 0, counterTotalErrorData = 0;

            // This root and the error root below collect each employee's log tree. An employee's
            // log goes under exactly one of them, chosen by the outcome of its calculation.
            var successLogListData = new PayrollLog
                                         {
                                             text = "Success Data",
                                             iconCls = "icon-book_go",
                                             children = new List<PayrollLog>()
                                         };

            var errorLogListData = new PayrollLog
                                       {
                                           text = "Error Data",
                                           iconCls = "icon-book_go",
                                           children = new List<PayrollLog>()
                                       };

            // Both log roots are added by reference, so the employee logs attached during the loop
            // also appear in resultData.
            PayrollExecutionData PayrollExecutionData = new PayrollExecutionData();
            PayrollExecutionData.period = period;
            PayrollExecutionData.payGroup = payrollGroup;
            PayrollExecutionData.empArea = employeeArea;
            PayrollExecutionData.empType = employeeType;
            PayrollExecutionData.empSubType = employeeSubType;
            PayrollExecutionData.empIDStart = employeeIDStart;
            PayrollExecutionData.empIDEnd = employeeIDEnd;
            PayrollExecutionData.payrollStatus = payrollStatus;
            PayrollExecutionData.forceRetro = forceRetro;
            PayrollExecutionData.forceRetroMonth = forceRetroMonth;
            PayrollExecutionData.forceRetroYear = forceRetroYear;
            PayrollExecutionData.simulate = simulate;
            PayrollExecutionData.resultData = new List<PayrollLog>();
            PayrollExecutionData.resultData.Add(successLogListData);
            PayrollExecutionData.resultData.Add(errorLogListData);

            string periodRun = DateConverter.Instance.DatetimeToDateStrDB8(DateTime.Now);

            // Employees are calculated first-in, first-out, in the order they are added from
            // PHRPA0015.
            var payrollDataUser = new Queue < PayrollDataUser > ();

            // Failures while building the employee list are caught below and end the run with the
            // error, before any payroll log header is written.
            try
            {
                //init
                InitPayrollMD(periodType);

                #region get data user

                // With payrollStatus "1", null rows are dropped from PHRPA0015 before the loop.
                // Other statuses keep the list unchanged.
                if (PayrollExecutionData.payrollStatus == "1")
                {
                    PHRPA0015 = PHRPA0015.AsParallel().Where(x => x != null).Select(x => x);
                }

                // For each PHRPA0015 row, the personal record and the movements are matched on
                // EmployeeID, compared as strings.
                foreach (var emp_id in PHRPA0015)
                {
                    Dictionary<string, object> GetPersonalData = PHRPA0001.AsParallel()
                        .Where(x => x["EmployeeID"].ToString() == emp_id["EmployeeID"].ToString())
                        .Select(x => x).FirstOrDefault();

                    List<Dictionary<string, object>> GetPersonalMove = PHRPA0002.AsParallel()
                        .Where(x => x["EmployeeID"].ToString() == emp_id["EmployeeID"].ToString())
                        .Select(x => x).ToList();

                    // Keeps the movements whose EmployeeStatus appears in PCMEPEMPSTAT. Because
                    // this is a cross join, a movement repeats once per matching status row. For
                    // example, one movement with status "A" and two PCMEPEMPSTAT rows with "A"
                    // gives two entries. An employee with no such movement is skipped.
                    var checkMovement = GetPersonalMove.SelectMany(a => PCMEPEMPSTAT, (a, b) => new { a, b })
                        .Where(a => a.a["EmployeeStatus"].ToString() == a.b["EmployeeStatus"].ToString())
                        .Select(a => a.a);
                    if (checkMovement.Count() == 0)
                    {
                        continue;
                    }

                    // The first qualifying movement supplies the pay group, employee type and
                    // subtype of the queued employee.
                    var PHRPO0002 = checkMovement.FirstOrDefault();

                    // An employee without a PHRPA0001 record is not queued.
                    if (GetPersonalData != null && PHRPO0002 != null)
                    {
                        var PH_EmpStatus = PCMEPEMPSTAT.AsParallel()
                            .Where(x => x["EmployeeStatus"].ToString() == PHRPO0002["EmployeeStatus"].ToString())
                            .Select(x => x);
                        if (PH_EmpStatus.Count() > 0)
                        {
                            // Process names the current calculation step and starts as "Set
                            // Param". The loop's catch prefixes the error text with it.
                            var PayrollDataUser = new PayrollDataUser
                                                      {
                                                          EmpID = GetPersonalData["EmployeeID"].ToString(),
                                                          EmpName = GetPersonalData["FullName"].ToString(),
                                                          PayGroup = PHRPO0002["PayrollGroup"].ToString(),
                                                          EmpType = PHRPO0002["EmployeeType"].ToString(),
                                                          EmpSubType =
                                                              PHRPO0002["EmployeeSubType"].ToString(),
                                                          PeriodRun = period,
                                                          PeriodType = periodType,
                                                          IndividuPayLog = new List<PHRPYTR0302>(),
                                                          payHeaderData = new List<PHRPYTR0300>(),
                                                          monthlyPayroll = new List<PHRPYTR0301>(),
                                                          cumPayroll = new List<PHRPYTR0301CUM>(),
                                                          WTData =
                                                              new List<SoldeVex.PriveBex.Business.PY.PY_Contract.WageType>
                                                              (),
                                                          WTDeltaRetro =
                                                              new List
                                                              <
                                                              SoldeVex.PriveBex.Business.PY.PY_Contract.WageType
                                                              >(),
                                                          Process = "Set Param"
                                                      };

                            payrollDataUser.Enqueue(PayrollDataUser);
                        }
                    }
                }

                #endregion

                // When no employee qualifies, the run ends with PY0006 before any log header is
                // written.
                if (payrollDataUser.Count == 0)
                {
                    Message = GetMessage.Get("PY0006", user.LangId);
                    Result.success = false;
                    Result.message = Message;
                    return;
                }

                // The ID list is sorted by employee ID for the log. The queue keeps the PHRPA0015
                // order, so the calculation order can differ from this list.
                ListEmployeeSequence.AddRange(
                    payrollDataUser.OrderBy(x => x.EmpID).Select(x => x.EmpID).ToList());
            }
            catch (Exception ex)
            {
                // Any exception while selecting employees becomes the returned error.
                Result = this.PayrollDataAccess.GetMessageError(ex);
                return;
            }

            #region data Payroll Log

            // counterEmployee counts the employees dequeued so far. totalSuccess and totalError
            // count outcomes, and each header update below reports all three.
            int totalEmployee = ListEmployeeSequence.Count();
            int totalSuccess = 0;
            int totalError = 0;
            int counterEmployee = 0;

            // The header row records the employee count and returns logId through ref. Every later
            // header and detail update uses that logId. If this save fails, no employee is
            // calculated.
            Result = this.PayrollDataAccess.SaveHeaderPayrollLog(
                period,
                payrollGroup,
                employeeIDStart,
                employeeIDEnd,
                simulate,
                payrollStatus,
                ListEmployeeSequence.Count(),
                user,
                ref logId);

            if (!Result.success)
            {
                return;
            }

            // One detail row is written per ID in the sorted list. Each one is later updated by
            // employee ID with its status and text.
            Result = this.PayrollDataAccess.SaveDetailPayrollLog(logId, period, ListEmployeeSequence, user);
            if (!Result.success)
            {
                return;
            }

            // processStartTime is sent with every header update, including the final one.
            DateTime processStartTime = DateTime.Now;

            #endregion

            // Each pass handles one employee. Result.success is reset to true at the end of the
            // pass, so every employee starts as successful.
            while (payrollDataUser.Count > 0)
            {
                PayrollDataUser PayrollDataUser = payrollDataUser.Dequeue();

                // A new log per employee is filled by RunningPayroll through ref. It becomes the
                // employee's node under the success or the error root.
                PayrollLog log = new PayrollLog();

                DateTime employeeProcessStartTime = DateTime.Now;

                counterEmployee++;

                #region do Process

                try
                {
                    //init
                    this.InitPayrollPersonalMD(
                        PayrollDataUser.PeriodType,
                        period.Substring(0, 4),
                        PayrollDataUser.EmpID);

                    // The simulate flag is passed on to the calculation. Any exception it throws
                    // is handled in the catch below.
                    this.RunningPayroll(PayrollDataUser, user, simulate, ref log);

                    // totalSuccess counts only calculations that finished without throwing.
                    totalSuccess++;

                    // WTData is sorted by configuration sequence only after a successful
                    // calculation.
                    PayrollDataUser.WTData =
                        PayrollDataUser.WTData.OrderBy(x => x.Configuration.Sequence).ToList();
                }
                catch (Exception ex)
                {
                    // In a simulation, the error branch writes no log updates. Only the in-memory
                    // error result below is set.
                    if (!simulate)
                    {
                        DateTime employeeProcessEndTime = DateTime.Now;

                        Dictionary<string, object> GetPayrollLog = new Dictionary<string, object>();
                        Dictionary<string, object> updateFieldPHRPO0016 = new Dictionary<string, object>();

                        counterTotalErrorData++;

                        // totalError is not yet incremented at this point, so this "R" header
                        // update shows the errors before the current employee.
                        Result = this.PayrollDataAccess.UpdateHeaderPayrollLog(
                            logId,
                            counterEmployee,
                            totalSuccess,
                            totalError,
                            "R",
                            processStartTime,
                            user);


                        string periodTransaction =
                            DateConverter.Instance.DatetimeToDateStrDB8(DateTime.Now);

                        string logTxt = string.Empty;
                        string status = string.Empty;
                        // The text is the step and the exception message. For example, Process
                        // "Set Param" and the message "X" give "Set Param - X".
                        logTxt = PayrollDataUser.Process + " - " + ex.Message;
                        status = "E";

                        Result = this.PayrollDataAccess.UpdateDetailPayrollLog(
                            logId,
                            PayrollDataUser.EmpID,
                            period,
                            status,
                            logTxt,
                            employeeProcessStartTime,
                            employeeProcessEndTime);
                    }

                    // Setting success to false routes this employee into the error branch of the
                    // log handling below, which stores the step and the exception message.
                    Result.success = false;
                    // The same step and message text is used for the error line added to the
                    // employee's log below and for RunMessage.
                    Result.message = new SolreraMessage { type = MessageType.error, text = PayrollDataUser.Process + " - " + ex.Message };
                    totalError++;
                }

                #endregion

                #region generate log html and save to database

                // payrollLogBuff is filled only when the XML serialization below succeeds.
                byte[] payrollLogBuff = null;

                // LogList ends up referring to log.children, and the new list created first is
                // replaced at once.
                PayrollDataUser.LogList = new List<PayrollLog>();
                PayrollDataUser.LogList = log.children;

                // Result.success here reflects the calculation: true if nothing threw, false if
                // the catch above ran.
                if (Result.success)
                {
                    log.err = false;
                    successLogListData.children.Add(log);
                    counterTotalSuccessData++;

                    DateTime employeeProcessEndTime = DateTime.Now;

                    // Unlike the error branch, this branch updates the header and detail also in a
                    // simulation.
                    Result = this.PayrollDataAccess.UpdateHeaderPayrollLog(
                        logId,
                        counterEmployee,
                        totalSuccess,
                        totalError,
                        "R",
                        processStartTime,
                        user);

                    // Result is replaced by the outcome of this detail update, and the RunStatus
                    // chosen below reads this Result.
                    Result = this.PayrollDataAccess.UpdateDetailPayrollLog(
                        logId,
                        PayrollDataUser.EmpID,
                        period,
                        "S",
                        GetMessage.Get("PY0000", user.LangId).text,
                        employeeProcessStartTime,
                        employeeProcessEndTime);
                }
                else
                {
                    log.err = true;
                    errorLogListData.children.Add(log);
                    // The error line carries the step and the exception message. It is put first
                    // in the employee's log.
                    PayrollLog errorLog = this.CreateLog(string.Format("error : {0}", Result.message.text), "icon-cancel");
                    log.children.Insert(0, errorLog);
                }

                try
                {
                    // The XmlSerializer constructor that takes extra types builds a new serializer
                    // assembly on each call. Keeping one instance per type in the shared cache
                    // avoids doing that for every employee. WageType is listed so the serializer
                    // can write WageType objects inside the log tree.
                    if (!ReflectionUtil.CacheXmlSerializer.ContainsKey(typeof(PayrollLog)))
                    {
                        ReflectionUtil.CacheXmlSerializer[typeof(PayrollLog)] = new XmlSerializer(
                            typeof(PayrollLog),
                            new[] { typeof(SoldeVex.PriveBex.Business.PY.PY_Contract.WageType) });
                    }

                    // Serializes the employee's whole log tree, including its children, into a
                    // byte array.
                    payrollLogBuff = ReflectionUtil.Instance.SaveObjectListToXMLFileBinary(
                        ReflectionUtil.CacheXmlSerializer[typeof(PayrollLog)],
                        log);

                    // The base64 text of the XML bytes is what is stored in the LogXMLFile column.
                    var logXmlBase64 = Convert.ToBase64String(payrollLogBuff);

                    // Month and year come from period. For example, "202403" gives RunPeriodMonth
                    // "03" and RunPeriodYear "2024".
                    Dictionary<string, object> dicWherePayrollResult = new Dictionary<string, object>()
                                                                           {
                        { "0EmployeeID", PayrollDataUser.EmpID },
                        { "0RunPeriodMonth", period.Substring(4, 2) },
                        { "0RunPeriodYear", period.Substring(0, 4) }
                    };

                    // The existing result row for the employee and period is deleted before the
                    // insert. This keeps one log row per employee per run period when a period is
                    // run again. Result keeps the employee's outcome for the row below.
                    this.PayrollDataAccess.DeleteData("PHRPYTR0302", dicWherePayrollResult);

                    var listData = new List<Dictionary<string, object>>();
                    var columnData = new Dictionary<string, object>();
                    columnData.Add("EmployeeID", PayrollDataUser.EmpID);
                    columnData.Add("RunPeriodMonth", period.Substring(4, 2));
                    columnData.Add("RunPeriodYear", period.Substring(0, 4));
                    // RunStatus and RunMessage start empty and are set just below from Result.
                    columnData.Add("RunStatus", string.Empty);
                    columnData.Add("RunMessage", string.Empty);
                    columnData.Add("LogXMLFile", logXmlBase64);

                    var payrollResultData = new PHRPYTR0302();
                    payrollResultData.EmployeeID = PayrollDataUser.EmpID;
                    payrollResultData.RunPeriodMonth = period.Substring(4, 2);
                    payrollResultData.RunPeriodYear = period.Substring(0, 4);
                    if (payrollLogBuff != null && payrollLogBuff.Length > 0)
                    {
                        payrollResultData.LogXMLFile = payrollLogBuff;
                    }

                    // "S" is stored when Result is still successful. Otherwise "E" is stored with
                    // the result's message text, or an empty message when Result.message is null.
                    if (Result.success)
                    {
                        columnData["RunStatus"] = "S";
                    }
                    else
                    {
                        columnData["RunStatus"] = "E";
                        string messageTxt = "";
                        if (Result.message != null)
                        {
                            messageTxt = Result.message.text;
                        }

                        columnData["RunMessage"] = messageTxt.ToString();
                    }

                    listData.Add(columnData);

                    // Result is replaced by the outcome of the insert.
                    Result = this.PayrollDataAccess.SaveData("PHRPYTR0302", listData, user);

                    // Update Correct Status
                    Dictionary<string, object> dicWhereCorrectStatus = new Dictionary<string, object>()
                                                                           {
                        { "0EmployeeID", PayrollDataUser.EmpID }
                    };

                    // Clearing CorrectStatus marks the employee as processed, so a pending
                    // correction flag does not stay set after this run. A failed calculation or a
                    // simulation leaves it pending.
                    Dictionary<string, object> updateCorrectStatus = new Dictionary<string, object>()
                                                                         {
                                                                             { "0CorrectStatus", "" }
                                                                         };

                    // The status is read from the saved column value, not from Result, which the
                    // insert has just replaced.
                    if (!simulate && columnData["RunStatus"].ToString() == "S")
                        Result = this.PayrollDataAccess.UpdateData(
                            "PHRPA0015",
                            updateCorrectStatus,
                            dicWhereCorrectStatus);
                }
                catch (Exception ex)
                {
                    // A failure while serializing or saving this employee's result is turned into
                    // Result and does not stop the loop.
                    Result = this.PayrollDataAccess.GetMessageError(ex);
                }

                #endregion

                // The reset means the next employee starts as successful. It also drops any
                // failure from the log-saving steps above.
                Result.success = true;
            }

            // After the last employee, the header is closed with status "F" and the final
            // counters. The run's success now comes from this update.
            Result = this.PayrollDataAccess.UpdateHeaderPayrollLog(
                logId,
                counterEmployee,
                totalSuccess,
                totalError,
                "F",
                processStartTime,
                user);

            // The PY0000 message replaces the header update's message, whatever the individual
            // employees' outcomes were.
            Message = GetMessage.Get("PY0000", user.LangId);

            Result.message = Message;

            #endregion
        }

        /// <summary>
        /// Reads each run parameter into instance fields. A missing key throws KeyNotFoundException
        /// from the dictionary indexer. forceRetro and simulate must hold boxed bool values. The
        /// other values are converted with ToString.
        /// </summary>
        private void SetParamRunPayroll(Dictionary<string, object> Param, ref SolreraResult Result)
        {
            this.period = Param["period"].ToString();
            this.payrollGroup = Param["payGroup"].ToString();
            this.employeeArea = Param["empArea"].ToString();
            this.employeeType = Param["empType"].ToString();
            this.employeeSubType = Param["empSubType"].ToString();
            this.employeeIDStart = Param["empIDStart"].ToString();
            this.employeeIDEnd = Param["empIDEnd"].ToString();
            this.payrollStatus = Param["payrollStatus"].ToString();
            this.forceRetro = (bool)Param["forceRetro"];
            this.forceRetroMonth = Param["forceRetroMonth"].ToString();
            this.forceRetroYear = Param["forceRetroYear"].ToString();
            this.simulate = (bool)Param["simulate"];
            string _token = Param["Token"].ToString();

            // The token is resolved to the user, whose LangId selects the language of every later
            // message.
            this.user = SoldeVex.PriveBex.Data.Core.UserData.GetByToken(_token);

            // Without a user there is no user language yet, so PY0001 is read in "EN". The caller
            // must check Result.success, as the run does.
            if (this.user == null)
            {
                this.Message = GetMessage.Get("PY0001", "EN");
                Result.success = false;
                Result.message = this.Message;
            }
        }

        /// <summary>
        /// Checks that the group can be run for the period and returns a new result. On success,
        /// PayrollPeriod receives the group's PayrollPeriod value. It also sets PayrollControl,
        /// PHRPYTRPAYPERIOD, pyDate, periodRunAwal and periodRunAkhir. It relies on period,
        /// payrollGroup, simulate, the retro fields and user being set by SetParamRunPayroll. The
        /// first failing check returns with its message.
        /// </summary>
        public SolreraResult PayrollGeneralValidation(ref string PayrollPeriod)
        {
            SolreraResult Result = new SolreraResult();
            SolreraMessage Message = new SolreraMessage();
            Message.type = MessageType.error;

            Result.success = true;

            Dictionary<string, object> whereValidation = new Dictionary<string, object>();

            //validation 1 - validation Payroll Control Status = S
            whereValidation.Add("0PayrollGroup", payrollGroup);
            // The group's control row is kept in PayrollControl. A missing row fails with PY0001.
            this.PayrollControl =
                this.PayrollDataAccess.GetData("PHRPYPGCTRL", whereValidation, ref Message).FirstOrDefault();

            if (PayrollControl == null)
            {
                Message = GetMessage.Get("PY0001", user.LangId);
                Result.success = false;
                Result.message = Message;
                return Result;
            }

            // A simulation skips the control-status, period and retro checks. Only the group and
            // period setup below are checked.
            if (!simulate)
            {
                if (PayrollControl["PayrollControlStatus"].ToString() != "S")
                {
                    Message = GetMessage.Get("PY0002", user.LangId);
                    Result.success = false;
                    Result.message = Message;
                    return Result;
                }

                // The requested period must equal the control's PayrollPeriod exactly. For
                // example, "202403" passes only if the control also holds "202403".
                if (period.CompareTo(PayrollControl["PayrollPeriod"].ToString()) != 0)
                {
                    Message = GetMessage.Get("PY0003", user.LangId);
                    Result.success = false;
                    Result.message = Message;
                    return Result;
                }

                // Validation Payroll Retro
                if (forceRetro)
                {
                    // forcePeriod is the year followed by the month. For example, "2023" and "11"
                    // give "202311".
                    string forcePeriod = forceRetroYear + forceRetroMonth;

                    // A RetroLimitation later than the forced period is refused. For example,
                    // "202401" against "202311" compares greater and fails with PY0004. An equal
                    // or earlier limit passes. The string comparison follows date order when both
                    // values use the same YYYYMM digit layout.
                    if (PayrollControl["RetroLimitation"].ToString().CompareTo(forcePeriod) > 0)
                    {
                        Message = GetMessage.Get("PY0004", user.LangId);
                        Result.success = false;
                        Result.message = Message;
                        return Result;
                    }
                }
            }

            // Cek Payroll Group 
            whereValidation.Clear();
            whereValidation.Add("0PayrollGroup", payrollGroup);
            var getPayrollgroup =
                this.PayrollDataAccess.GetData("PHRPYPGRUP", whereValidation, ref Message).FirstOrDefault();

            // The group's PayrollPeriod value is returned to the caller through ref, and an empty
            // value fails with PY0016.
            PayrollPeriod = getPayrollgroup["PayrollPeriod"].ToString();

            if (string.IsNullOrEmpty(PayrollPeriod))
            {
                Message = GetMessage.Get("PY0016", user.LangId);
                Result.success = false;
                Result.message = Message;
                return Result;
            }
            else
            {
                // Cek Payroll Period ada di setup PHRPYTRPAYPERIOD
                whereValidation.Clear();
                whereValidation.Add("0PayrollPeriod", PayrollPeriod);
                // Every period row for that PayrollPeriod value is kept in PHRPYTRPAYPERIOD, and
                // an empty set fails with PY0013.
                this.PHRPYTRPAYPERIOD = this.PayrollDataAccess.GetData("PHRPYTRPAYPERIOD", whereValidation, ref Message);

                if (this.PHRPYTRPAYPERIOD.Count() == 0)
                {
                    Message = GetMessage.Get("PY0013", user.LangId);
                    Result.success = false;
                    Result.message = Message;
                    return Result;
                }

                pyDate = getPayrollgroup["PayrollDate"].ToString();

                // Picks the period row whose Month and Year match period. Its StartDate becomes
                // periodRunAwal.
                var iPayrollPeriod =
                    this.PHRPYTRPAYPERIOD.Where(a => a["Month"].ToString() == period.Substring(4, 2)
                                                     && a["Year"].ToString() == period.Substring(0, 4))
                        .Select(a => a).FirstOrDefault();

                if (iPayrollPeriod == null)
                {
                    Message = GetMessage.Get("PY0013", user.LangId);
                    Result.success = false;
                    Result.message = Message;
                    return Result;
                }

                periodRunAwal = iPayrollPeriod["StartDate"].ToString();


                // Repeats the same lookup to read EndDate into periodRunAkhir. The (string) cast
                // requires Month to be stored as a string.
                var iPayrollPeriodEnd =
                    this.PHRPYTRPAYPERIOD.Where(a => (string)a["Month"] == period.Substring(4, 2)
                                                     && a["Year"].ToString() == period.Substring(0, 4))
                        .Select(a => a).FirstOrDefault();

                if (iPayrollPeriodEnd == null)
                {
                    Message = GetMessage.Get("PY0013", user.LangId);
                    Result.success = false;
                    Result.message = Message;
                    return Result;
                }


                periodRunAkhir = iPayrollPeriodEnd["EndDate"].ToString();
            }

            return Result;
        }

        /// <summary>
        /// Loads the payroll configuration into instance fields: wage types through a stored
        /// procedure, and the tax, PTKP, constants, cumulation, time, overtime, loan, currency,
        /// benefit, employee and minimum-wage tables through GetData. All loads run before a single
        /// error check at the end, so a failure in one load does not stop the others.
        /// </summary>
        public void InitPayroll(UserData user, ref SolreraResult result)
        {
            Dictionary<string, object> whereInit = new Dictionary<string, object>();

            SolreraMessage Message = new SolreraMessage();
            StringBuilder SP = new StringBuilder();
            SoldeVex.PriveBex.Data.Access.DataConfigSection dbconfig =
                ConfigurationManager.GetSection("SolreraDataAccess") as SoldeVex.PriveBex.Data.Access.DataConfigSection;
            String MsgError = string.Empty;
            // The wage type setup comes from a stored procedure run over a separate connection
            // built from the SolreraDataAccess configuration section.
            String hasil = string.Format(" EXECUTE PHRPYCU0300REG ");
            // The procedure takes no parameters, and the output array is replaced by
            // ExecuteToDictionary.
            SoldeVex.PriveBex.Data.Access.DbParameter[] DBParameters = new SoldeVex.PriveBex.Data.Access.DbParameter[] { };
            SoldeVex.PriveBex.Data.Access.DbParameter[] output = new SoldeVex.PriveBex.Data.Access.DbParameter[] { };
            SoldeVex.PriveBex.Data.Access.DbAccess dbAccess = new SoldeVex.PriveBex.Data.Access.DbAccess(dbconfig.DatabaseType, dbconfig.Server, dbconfig.Database, dbconfig.User, dbconfig.Password);

            SP.Append(hasil);

            // The cast requires ExecuteToDictionary to return a list of dictionaries. Its error
            // text fails the set-up through Message, checked at the end.
            this.wageTypesConf = (List<Dictionary<string, object>>)
                dbAccess.ExecuteToDictionary(DBParameters, out output, SP.ToString(), out MsgError);
            // The error text from the stored procedure is carried in Message, which the later
            // GetData calls also receive by ref.
            if (!string.IsNullOrEmpty(MsgError))
                Message = new SolreraMessage { type = MessageType.error, text = MsgError };

            // Every table below is read with the empty whereInit, so no filter conditions are
            // passed.
            this.taxBracketConf = this.PayrollDataAccess.GetData("PHRPYCU0301", whereInit, ref Message);

            this.taxBracketPesangonConf = this.PayrollDataAccess.GetData("PHRPYCU0301_01", whereInit, ref Message);

            this.ptkpConf = this.PayrollDataAccess.GetData("PHRPYCU0302", whereInit, ref Message);

            this.payConstValConf = this.PayrollDataAccess.GetData("PHRPYCU0303", whereInit, ref Message);

            this.payScaleConstValConf = this.PayrollDataAccess.GetData("PHRPYCU0304", whereInit, ref Message);

            this.cumulationConf = this.PayrollDataAccess.GetData("PHRPYCU0305", whereInit, ref Message);

            this.dayTypeConf = this.PayrollDataAccess.GetData("PHRTMDAYTYP", whereInit, ref Message);

            this.pubHolidayConf = this.PayrollDataAccess.GetData("PHRTMPUBHOL", whereInit, ref Message);

            this.wsCalConf = this.PayrollDataAccess.GetData("PHRTMWSCAL", whereInit, ref Message);

            this.overtimeBracketConf = this.PayrollDataAccess.GetData("PHRPYOTBRACKET", whereInit, ref Message);

            this.loanTypeConf = this.PayrollDataAccess.GetData("PHRBNLOANTYP", whereInit, ref Message);

            PayrollParamConf = this.PayrollDataAccess.GetData("PHRPYCU0307", whereInit, ref Message);

            this.SystemParamConf = this.PayrollDataAccess.GetData("PCMEPGENPARAM", whereInit, ref Message);
            this.currency = this.PayrollDataAccess.GetData("PHRPYCURR", whereInit, ref Message);
            this.currency_convert_types = this.PayrollDataAccess.GetData("PHRPYCURRCONTYP", whereInit, ref Message);
            this.PHRPYCURRATE = this.PayrollDataAccess.GetData("PHRPYCURRATE", whereInit, ref Message);

            this.PCMEPEMPOFF = this.PayrollDataAccess.GetData("PCMEPEMPOFF", whereInit, ref Message);
            this.PCMEPEMPTYP = this.PayrollDataAccess.GetData("PCMEPEMPTYP", whereInit, ref Message);
            this.PHRPYBENTYPE = this.PayrollDataAccess.GetData("PHRPYBENTYPE", whereInit, ref Message);
            this.PHRPYBENCAL = this.PayrollDataAccess.GetData("PHRPYBENCAL", whereInit, ref Message);
            this.PHRPYBENLEVEL = this.PayrollDataAccess.GetData("PHRPYBENLEVEL", whereInit, ref Message);
            this.CHRPYDANAPERA = this.PayrollDataAccess.GetData("CHRPYDANAPERA", whereInit, ref Message);

            // These two loads pass a new empty dictionary instead of whereInit, which also means
            // no filter conditions.
            this.empType = this.PayrollDataAccess.GetData("PCMEPEMPTYP", new Dictionary<string, object>(), ref Message);
            this.movementReason = this.PayrollDataAccess.GetData("PCMEPMOVR", new Dictionary<string, object>(), ref Message);


            this.PHRPYCUPROD0001 = this.PayrollDataAccess.GetData("PHRPYCUPROD0001", whereInit, ref Message);
            this.PHRPYCUPROD0002 = this.PayrollDataAccess.GetData("PHRPYCUPROD0002", whereInit, ref Message);

            // get value upah minimum regency
            this.PHRPYMWR = this.PayrollDataAccess.GetData("PHRPYMWR", whereInit, ref Message);

            // Message is shared by ref across every load and checked only here. The result is
            // marked failed only when it ends as an error type.
            if (Message.type == MessageType.error)
            {
                result.success = false;
                result.message = Message;
            }
        }
    }
}

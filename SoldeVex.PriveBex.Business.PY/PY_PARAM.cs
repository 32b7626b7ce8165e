/*
 * Payroll business operations over rows read and written through PY_DBACCESS. It generates monthly
 * pay period date ranges, reads, creates, updates and deletes a payroll group's control record,
 * records run headers and details, lists run logs, deletes run results, and prepares and applies
 * mass wage-type data. Each row is a Dictionary<string, object> keyed by column name, and dates
 * are eight-character strings read as year, month and day by the Substring calls. Closing a period
 * with status F needs the pay period rows that GeneratePayrollDate saves and the run status rows,
 * then advances the control period and each employee's PaymentUpTo. GetListMassData builds the
 * rows that ExecuteMassData saves and logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Business.AuthorizationObject;
using SoldeVex.PriveBex.Data.Core;

namespace SoldeVex.PriveBex.Business.PY
{
    public class PY_PARAM
    {
        /// <summary>
        /// Data access object used by every method. getDataAmount calls getData on it directly,
        /// while the other methods call through PY_DBACCESS.Instance.
        /// </summary>
        PY_DBACCESS PY_DBACCESS = new PY_DBACCESS();

        /// <summary>
        /// Backing field for Instance, created on the first read. It is a per-object field, so each
        /// PY_PARAM object creates and keeps its own separate instance.
        /// </summary>
        PY_PARAM instance = null;
        public PY_PARAM Instance
        {
            get
            {
                if (instance == null)
                    instance = new PY_PARAM();
                return instance;
            }
        }

        public PY_PARAM()
        {

        }

        //PayrollGroupDate
        public List<Dictionary<string, object>> GeneratePayrollDate(string _PayrollPeriod, string _year_from, string _year_to,string Token)
        {
            SolreraMessage msg = new SolreraMessage();
            UserData userData = UserData.GetByToken(Token);

            List<Dictionary<string, object>> resultLists = new List<Dictionary<string, object>>();
            // The same dictionary first filters the group period lookup, then the existing-period
            // lookup once the two year keys are added. It is replaced inside the loops by one new
            // dictionary per generated row.
            Dictionary<string, object> param = new Dictionary<string, object>();

            if (_year_to == "")
                _year_to = _year_from;
            else if (_year_from == "")
                _year_from = _year_to;

            param.Add("0PayrollPeriod", _PayrollPeriod);
            // Gives the DateFrom and DateTo day parts used only by the non-period_01 branch. The
            // period_01 branch runs even when no row is found.
            var groupPeriod = PY_DBACCESS.Instance.getData("PHRPYPPGRUPPERIOD", param).FirstOrDefault();
            param.Add("5Year", _year_from);
            param.Add("3Year", _year_to);
            // Clearing the range before saving keeps a regenerated year from holding duplicate
            // months.
            var existingPeriods = PY_DBACCESS.Instance.getData("PHRPYTRPAYPERIOD", param);
            if (existingPeriods.Count() > 0) {
                PY_DBACCESS.Instance.deleteData("PHRPYTRPAYPERIOD", param, userData, ref msg);
            }

            string start; 
            string year;
            // period_01 produces calendar months. Any other period produces months that end on the
            // group's DateTo day and start on its DateFrom day of the previous month.
            if (_PayrollPeriod == "period_01")
            {

                start = _year_from + "0101";
                year = _year_from;

                // Years are compared as strings, which orders four-digit years numerically. With
                // 2024 to 2024, the loop runs from 20240101 to 20241201, and the next start,
                // 20250101, gives year 2025 and stops it after 12 rows.
                while (year.CompareTo(_year_to) <= 0)
                {
                    DateTime StartDate = DateConverter.Instance.DateStrDB8ToDatetime(start);
                    // Last day of the month. For example, 20240201 plus one month minus one day
                    // gives 20240229.
                    DateTime EndDate = StartDate.AddMonths(1).AddDays(-1);

                    string DateStart = DateConverter.Instance.DatetimeToDateStrDB8(StartDate);
                    string DateEnd = DateConverter.Instance.DatetimeToDateStrDB8(EndDate);

                    string Month = DateStart.Substring(4, 2);
                    param = new Dictionary<string, object>();
                    param.Add("PayrollPeriod", _PayrollPeriod);
                    param.Add("Year", year);
                    param.Add("Month", Month);
                    param.Add("StartDate", DateStart);
                    param.Add("EndDate", DateEnd);

                    resultLists.Add(param);

                    // The next start is the day after this row's end, so months follow each other
                    // with no gap. year is taken from it to test the loop condition.
                    start = DateConverter.Instance.DatetimeToDateStrDB8(EndDate.AddDays(1));
                    year = start.Substring(0, 4);

                }
                PY_DBACCESS.Instance.saveData("PHRPYTRPAYPERIOD", resultLists, userData, ref msg);
            }
            else
            {
                // The first row ends in January of _year_from on the DateTo day. For example, with
                // DateTo "20" and 2024, start is 20240120.
                start = _year_from + "01" + groupPeriod["DateTo"] as string;
                year = _year_from;
                while (year.CompareTo(_year_to) <= 0)
                {
                    DateTime EndDate = DateConverter.Instance.DateStrDB8ToDatetime(start);
                    // One month before the end date; only its year and month are kept. The day
                    // comes from DateFrom, so an end of 20240120 with DateFrom "21" gives a start
                    // of 20231221.
                    DateTime StartDate = EndDate.AddMonths(-1);

                    string yearStart = DateConverter.Instance.DatetimeToDateStrDB8(StartDate).Substring(0, 4);
                    string monthStart = DateConverter.Instance.DatetimeToDateStrDB8(StartDate).Substring(4, 2) ;

                    string DateStart = yearStart + monthStart + groupPeriod["DateFrom"] as string;
                    string DateEnd = DateConverter.Instance.DatetimeToDateStrDB8(EndDate);
                    // The month and the Year column follow the end date, so the row ending
                    // 20240120 is month 01 of 2024 even though it starts in 2023.
                    string Month = DateEnd.Substring(4, 2);

                    param = new Dictionary<string, object>();
                    param.Add("PayrollPeriod", _PayrollPeriod);
                    param.Add("Year", year);
                    param.Add("Month", Month);
                    param.Add("StartDate", DateStart);
                    param.Add("EndDate", DateEnd);

                    resultLists.Add(param);

                    // Advances the end date by one month. From 20241220 the next end is 20250120,
                    // whose year 2025 ends the loop after 12 rows for 2024.
                    start = DateConverter.Instance.DatetimeToDateStrDB8(EndDate.AddMonths(1));
                    year = start.Substring(0, 4);
                }
                PY_DBACCESS.Instance.saveData("PHRPYTRPAYPERIOD", resultLists, userData, ref msg);
            }
       

            return resultLists;   
        }

        #region Payroll Control

        /// <summary>
        /// Fills result.data with the control record of pay_group, adding the group description
        /// valid today and a readable status text. result.success is set to true first and stays
        /// true. When no control row exists, result.data is left untouched.
        /// </summary>
        public void GetPayrollControl(string pay_group, ref SolreraResult result)
        {
            result.success = true;

            var dt = DateConverter.Instance.DatetimeToDateStrDB8(DateTime.Now);

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("0PayrollGroup", pay_group);
            // The control row is looked up with only the group key. The date keys added afterwards
            // apply only to the group lookup below.
            var _PY_Control = PY_DBACCESS.Instance.getData("PHRPYPGCTRL", param).FirstOrDefault();

            param.Add("3StartDate", dt);
            param.Add("5EndDate", dt);

            var _PY_Group = PY_DBACCESS.Instance.getData("PHRPYPGRUP", param);
            if (_PY_Control != null)
            {
                if (_PY_Control.Count > 0)
                {
                    string payrollGroupDescription;
                    // Takes the description of the first group row valid today whose PayrollGroup
                    // matches. If no group is valid today, the description is null.
                    payrollGroupDescription = _PY_Group.Where(x => x["PayrollGroup"] as string == _PY_Control["PayrollGroup"] as string)
                        .Select(x => x["PayrollGroupDescription"].ToString())
                        .FirstOrDefault();

                    string statusDesc = "";
                    // Maps the single-letter status code to display text. Both C and H map to
                    // "Correction Payroll", and any other code leaves the text empty.
                    switch (_PY_Control["PayrollControlStatus"].ToString())
                    {
                        case "N":
                            {
                                statusDesc = "New Payroll";
                                break;
                            }
                        case "S":
                            {
                                statusDesc = "Start Payroll";
                                break;
                            }
                        case "C":
                            {
                                statusDesc = "Correction Payroll";
                                break;
                            }
                        case "H":
                            {
                                statusDesc = "Correction Payroll";
                                break;
                            }
                        case "V":
                            {
                                statusDesc = "Verify Payroll";
                                break;
                            }
                        case "F":
                            {
                                statusDesc = "Finish Payroll";
                                break;
                            }
                    }


                    var data = new
                    {
                        PayrollGroup = _PY_Control["PayrollGroup"] as string,
                        PayrollGroupDescription = payrollGroupDescription,
                        PayrollControlStatus = _PY_Control["PayrollControlStatus"] as string,
                        PayrollControlStatusDescription = statusDesc,
                        PayrollPeriod = _PY_Control["PayrollPeriod"] as string,
                        RetroLimitation = _PY_Control["RetroLimitation"] as string,
                        ChangeBy = _PY_Control["ChangeBy"] as string,
                        ChangeDate = _PY_Control["ChangeDate"] as string
                    };

                    result.data = data;
                }
            }
        }


        /// <summary>
        /// Inserts one control row for _PayGroup with the given status, period and retro
        /// limitation. Notes and the create and change fields are saved empty. A message id set by
        /// the save, or any exception, returns success false with that message. Otherwise it
        /// returns success with message PY0000.
        /// </summary>
        public SolreraResult CreatePayrollControl(string _PayGroup, string _Status, string _Period, string _RetroLimitation,string Token)
        {
            UserData userData = UserData.GetByToken(Token);
            SolreraResult result = new SolreraResult();
            SolreraMessage msg = new SolreraMessage();
            List<Dictionary<string, object>> saveDataList = new List<Dictionary<string, object>>();

            string _CreateDate = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);

            result.success = true;

            Dictionary<string, object> itemData = new Dictionary<string, object>();

            try
            {
                itemData.Add("PayrollGroup", _PayGroup);
                itemData.Add("PayrollControlStatus", _Status);
                itemData.Add("PayrollPeriod", _Period);
                itemData.Add("RetroLimitation", _RetroLimitation);
                itemData.Add("Notes", "");
                itemData.Add("CreateBy", "");
                itemData.Add("CreateDate", "");
                itemData.Add("ChangeBy", "");
                itemData.Add("ChangeDate", "");

                saveDataList.Add(itemData);

                // The save goes through getData with Action.Save and the row list as data. msg.id
                // being set afterwards is treated as the failure signal.
                var dataList = PY_DBACCESS.Instance.getData("PHRPYPGCTRL", null, saveDataList, null, PY_DBACCESS.Action.Save, ref msg,userData);

                if (msg.id != null)
                {
                    result.success = false;
                    result.message = msg;

                    return result;
                }
            }
            catch (Exception)
            {
                result.success = false;

                // Any exception during the save is reported as message 00005 in the user's
                // language, and its details are not passed on.
                msg = GetMessage.Get("00005", userData.LangId);

                result.message = msg;
                return result;
            }
            itemData.Clear();

            msg = GetMessage.Get("PY0000", userData.LangId);
            result.message = msg;

            return result;
        }

        /// <summary>
        /// Updates pay_group's control row to status and period. When status is F, it first checks
        /// that the period can be closed, updates employees' PaymentUpTo, and moves the period on
        /// by one month. period is expected to start with year then month, for example "202412".
        /// </summary>
        public void UpdatePayrollControl(string pay_group, string status, string period,string Token, ref SolreraResult result)
        {
       
            SolreraMessage msg = new SolreraMessage();
            UserData userData = UserData.GetByToken(Token);

            if (userData == null)
            {
                result.success = false;
                // Without a user for the token, nothing is read or written, and the error text is
                // always English.
                msg = GetMessage.GetMessageWithParam("000005", "EN", "User not found");
                result.message = msg;
                return;
            }
            DateTime now = DateTime.Now;

            result.success = true;

            // Month of the period as passed in. It is taken before a close advances period, so
            // closing "202412" still sees "12" below.
            string month = period.Substring(4, 2);

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("0PayrollGroup", pay_group);

            // The group's PayrollPeriod selects which pay period rows to check. This lookup runs
            // before the try, so an exception here reaches the caller instead of becoming a result
            // message.
            Dictionary<string, object> PayGroup = PY_DBACCESS.Instance.getData("PHRPYPGRUP", param).FirstOrDefault();
            string payrollPeriod = PayGroup["PayrollPeriod"].ToString();
            try
            {
                var _PY_Control = PY_DBACCESS.Instance.getData("PHRPYPGCTRL", param);

                // Without an existing control row, nothing is changed and result.success stays
                // true.
                if (_PY_Control.Count() > 0)
                {
                    if (status == "F")
                    {
                        string _month = period.Substring(4, 2);
                        string _year = period.Substring(0, 4);
                        Dictionary<string, object> payPeriodParam = new Dictionary<string, object>();
                        payPeriodParam.Add("0PayrollPeriod", payrollPeriod);
                        payPeriodParam.Add("0Year", _year);
                        payPeriodParam.Add("0Month", _month);
                        Dictionary<string, object>
                            _PHRPYTRPAYPERIOD = PY_DBACCESS.Instance.getData("PHRPYTRPAYPERIOD", payPeriodParam)
                                .FirstOrDefault();

                        // A period with no generated pay period row cannot be closed, and PY0014
                        // names the payroll period.
                        if (_PHRPYTRPAYPERIOD == null)
                        {
                            result.success = false;
                            msg = GetMessage.GetMessageWithParam("PY0014", userData.LangId, payrollPeriod);
                            result.message = msg;
                            return;
                        }

                        Dictionary<string, object> payrollStatusParam = new Dictionary<string, object>();
                        Dictionary<string, object> runPeriodParam = new Dictionary<string, object>();
                        // Loads the employee status rows marked with Payroll "1". Only employees
                        // whose status matches one of these are checked below.
                        payrollStatusParam.Add("0Payroll", "1");
                        runPeriodParam.Add("0RunPeriodMonth", _month);
                        runPeriodParam.Add("0RunPeriodYear", _year);
                        List<Dictionary<string, object>> _PCMEPEMPSTAT =
                            PY_DBACCESS.Instance.getData("PCMEPEMPSTAT", payrollStatusParam).ToList();

                        // Keeps PHRPA0002 rows of the group that overlap the pay period. A row is
                        // kept if it covers the period's start date, covers its end date, or lies
                        // wholly inside it. Dates are compared as strings, which orders
                        // same-length year-month-day strings correctly.
                        List<Dictionary<string, object>> _PHRPA0002 = PY_DBACCESS.Instance.getData_SQL("PHRPA0002", param).ToList().Where(x => ((x["StartDate"].ToString().CompareTo(_PHRPYTRPAYPERIOD["StartDate"].ToString()) > 0 || x["EndDate"].ToString().CompareTo(_PHRPYTRPAYPERIOD["StartDate"].ToString()) < 0) &&
                                                      (x["StartDate"].ToString().CompareTo(_PHRPYTRPAYPERIOD["EndDate"].ToString()) > 0 || x["EndDate"].ToString().CompareTo(_PHRPYTRPAYPERIOD["EndDate"].ToString()) < 0)) != true ||
                                                      (x["StartDate"].ToString().CompareTo(_PHRPYTRPAYPERIOD["StartDate"].ToString()) >= 0 && x["EndDate"].ToString().CompareTo(_PHRPYTRPAYPERIOD["EndDate"].ToString()) <= 0))
                            .ToList();

                        List<Dictionary<string, object>> _PHRPA0015 = PY_DBACCESS.Instance.getData_SQL("PHRPA0015", null).ToList();
                        List<Dictionary<string, object>> _PHRPYTR0302 = PY_DBACCESS.Instance.getData_SQL("PHRPYTR0302", runPeriodParam).ToList();

                        // Cross-joins the overlapping rows with PHRPA0015 and the payroll
                        // statuses. It keeps the IDs of employees who have a PHRPA0015 row and an
                        // employee status marked for payroll, with each ID listed once.
                        List<string> employeeRunningPayroll = _PHRPA0002
                            .SelectMany(x => _PHRPA0015, (x, payrollMaster) => new {x, payrollMaster})
                            .SelectMany(a => _PCMEPEMPSTAT, (a, empStatus) => new {a, empStatus}).Where(a => a.a.x["EmployeeStatus"] as string == a.empStatus["EmployeeStatus"] as string
                                                                                               && a.a.x["EmployeeID"] as string == a.a.payrollMaster["EmployeeID"] as string).Select(a => a.a.x["EmployeeID"] as string).Distinct().ToList();

                        // These counts are row counts, not distinct employees. PHRPA0015 rows with
                        // CorrectStatus "1" and run rows of this run month and year are counted
                        // for the employees found above.
                        long countPayrollMasterData = _PHRPA0015.AsParallel()
                            .Where(x => employeeRunningPayroll.Contains(x["EmployeeID"] as string) && ((x["CorrectStatus"] as string) == "1"))
                            .Select(x => x["EmployeeID"] as string).Count();
                        long countRunningStatus = _PHRPYTR0302.AsParallel()
                            .Where(x => employeeRunningPayroll.Contains(x["EmployeeID"] as string) && ((x["RunStatus"] as string).CompareTo("S") == 0))
                            .Select(x => x["EmployeeID"] as string).Count();
                        long countNoRunningStatus = _PHRPYTR0302.AsParallel()
                            .Where(x => employeeRunningPayroll.Contains(x["EmployeeID"] as string) && ((x["RunStatus"] as string).CompareTo("S") != 0))
                            .Select(x => x["EmployeeID"] as string).Count();

                        // Closing is refused if any correction row or any run row not in status S
                        // exists, or if the S row count differs from the employee count. For
                        // example, 10 employees with 9 S rows blocks the close.
                        if (countPayrollMasterData != 0 || countNoRunningStatus != 0 || countRunningStatus != employeeRunningPayroll.Count())
                        {
                            string _message = "You can not close the payroll for period: " + period + ", since, " +
                                              " 1. There is a correction to one of MD type data of employee in specified Pay Group - Count : " + countPayrollMasterData + 
                                              " 2. There is some employee payroll which is not succeeded running / not running. - Count : " + countNoRunningStatus + " You should running Payroll again to ensure consistency payroll result based on MD type data OR " +
                                              " Make sure all Employee payroll in specified Payroll Group success in running / being running. ";
                            msg = GetMessage.Get("PY0007", userData.LangId);
                            // The text of PY0007 is replaced by the built text, which includes
                            // both counts.
                            msg.text = _message;
                            result.success = false;
                            result.message = msg;
                            return;
                        }

                        // The update runs only after the check has passed, and before the control
                        // row is changed.
                        UpdateEmployeePaymentUpToInClosingPayroll(pay_group, employeeRunningPayroll, _PHRPA0015, period.Substring(0,6));
                        DateTime date = DateConverter.Instance.DateStrDB8ToDatetime(period + "01");
                        // Moves to the first day of the next month. "202412" becomes 20241201 and
                        // then 20250101, so the control row is saved with period "202501".
                        period = DateConverter.Instance.DatetimeToDateStrDB8(date.AddMonths(1));
                    }

                    Dictionary<string, object> controlUpdate = new Dictionary<string, object>();

                    controlUpdate.Add("0PayrollControlStatus", status);
                    // Only the year and month are stored, whether period is the six characters
                    // passed in or the eight-character date after a close.
                    controlUpdate.Add("0PayrollPeriod", period.Substring(0,6));

                    string _changeDate = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
                    controlUpdate.Add("0ChangeBy", userData.UserName);
                    controlUpdate.Add("0ChangeDate", _changeDate);

                    // Closing a December period also sets RetroLimitation to the new period.
                    // Closing "202412" sets it to "202501".
                    if (month == "12" && status == "F")
                        controlUpdate.Add("0RetroLimitation", period.Substring(0,6));

                    // The update is applied to the control rows matching the group key. Only an
                    // error-type message turns the result into a failure.
                    var _dataPreview = PY_DBACCESS.Instance.getData("PHRPYPGCTRL", param, null, controlUpdate, PY_DBACCESS.Action.Update, ref msg);
                    if (msg.type == MessageType.Error)
                    {
                        result.success = false;
                        result.message = msg;
                    }
                }
            }
            catch (Exception ex)
            {
                result.success = false;

                // Exceptions are turned into message 000005 carrying the exception text.
                msg = GetMessage.GetMessageWithParam("000005", userData.LangId,ex.Message);
                result.message = msg;
            }
        }

        /// <summary>
        /// Sets PaymentUpTo to Period (year and month) and clears RetroDate for each listed
        /// employee who has a PHRPA0015 row. Nothing is done if the group has no control row.
        /// </summary>
        private void UpdateEmployeePaymentUpToInClosingPayroll(string pay_group, List<string> employeeRunningPayroll, List<Dictionary<string, object>> PHRPA0015, string Period)
        {
            SolreraMessage msg = new SolreraMessage();

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("0PayrollGroup", pay_group);
            var getPGCTRL = PY_DBACCESS.Instance.getData("PHRPYPGCTRL", param);
            if (getPGCTRL.Count() > 0)
            {
                foreach (string empId in employeeRunningPayroll)
                {
                    Dictionary<string, object> dataParam =  PHRPA0015.Where(x => x["EmployeeID"] as string == empId).FirstOrDefault();
                    if (dataParam != null)
                    {
                        // param is reused, so clearing it drops the group key and each update
                        // matches on the employee ID only.
                        param.Clear();
                        param.Add("0EmployeeID", empId);

                        Dictionary<string, object> paymentUpdate = new Dictionary<string, object>();
                        paymentUpdate.Add("0PaymentUpTo", Period);
                        paymentUpdate.Add("0RetroDate","");

                        var _data = PY_DBACCESS.Instance.getData("PHRPA0015", param, null, paymentUpdate, PY_DBACCESS.Action.Update, ref msg);
                    }
                }
            }
        }
        
        /// <summary>
        /// Deletes the control rows of _PayGroup through getData with Action.Delete. result.success
        /// turns false only when the returned message is of error type.
        /// </summary>
        public void DeletePayrollControl(string _PayGroup,string Token, ref SolreraResult result)
        {
           
            UserData userData = UserData.GetByToken(Token);

            DateTime now = DateTime.Now;
          
            SolreraMessage msg = new SolreraMessage();

            result.success = true;

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("0PayrollGroup", _PayGroup);

            List<Dictionary<string, object>> _PY_Control = PY_DBACCESS.Instance.getData("PHRPYPGCTRL", param, null, PY_DBACCESS.Action.Delete, ref msg).ToList();

            if (msg.type == MessageType.Error)
            {
                result.success = false;
                result.message = msg;
            }
        }
        #endregion

        #region Runpayroll
        /// <summary>
        /// Saves one run header to PHRPYTR0303 and returns its new ID through _id, which
        /// saveDetailRunPayroll then needs for the detail rows. The run starts in status C with the
        /// start time and employee total. PayStatus true is stored as "0" and false as "1".
        /// </summary>
        public SolreraMessage saveHeaderRunPayroll(string period, string payGroup,
            string empIDStart, string empIDEnd, int _TEmp, bool PayStatus, string PayAction, string Token, ref long _id)
        {
            UserData userData = UserData.GetByToken(Token);
            SolreraMessage msg = new SolreraMessage();
            List<Dictionary<string, object>> saveDataList = new List<Dictionary<string, object>>();
            Dictionary<string, object> param = new Dictionary<string, object>();
            Dictionary<string, object> itemData = new Dictionary<string, object>();
            IEnumerable<Dictionary<string, object>> runHeaders;
            // Reading the highest ID and saving the new header happen inside one lock. Two calls
            // in the same process therefore cannot pick the same ID.
            lock (RunIDLock)
            {
                _id = 1;

                runHeaders = PY_DBACCESS.Instance.getDataAccess("PHRPYTR0303", param, userData, ref msg);

                if (runHeaders != null && runHeaders.Count() > 0)
                    _id = runHeaders.OrderByDescending(x => (long)x["ID"]).Select(x => (long)x["ID"]).FirstOrDefault() + 1;
                
                itemData.Add("ID", _id);
                itemData.Add("UserID", userData.UserName);

                // period is read as year in characters 0 to 3 and month in characters 4 and 5.
                itemData.Add("PeriodMonth", period.Substring(4, 2));

                itemData.Add("PeriodYear", period.Substring(0, 4));

                itemData.Add("RunStatus", "C");

                itemData.Add("Date", DateConverter.Instance.DatetimeToDateStrDB8(DateTime.Now));

                itemData.Add("PayrollGroup", payGroup);

                itemData.Add("EmployeeIDStart", empIDStart);

                itemData.Add("EmployeeIDEnd", empIDEnd);

                if (PayStatus)
                    itemData.Add("PayrollStatus", "0");
                else
                    itemData.Add("PayrollStatus", "1");

                itemData.Add("PayrollAction", PayAction);

                itemData.Add("TimeStart", DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now));

                itemData.Add("EmployeeTotal", _TEmp.ToString());

                saveDataList.Add(itemData);

                PY_DBACCESS.Instance.saveData("PHRPYTR0303", saveDataList, userData, ref msg);
            }
            return msg;
        }
        /// <summary>
        /// Static, so it is shared by all PY_PARAM objects and serializes header ID allocation
        /// across them.
        /// </summary>
        private static readonly object RunIDLock = new object();

        /// <summary>
        /// Saves one PHRPYTR0304 row per employee ID, all under the header ID _id, in status C with
        /// empty notes and times. The rows go to saveData in a single call.
        /// </summary>
        public SolreraMessage saveDetailRunPayroll(string period, string payGroup, List<string> empID, string Token,long _id)
        {
            UserData userData = UserData.GetByToken(Token);
            SolreraMessage msg = new SolreraMessage();

            List<Dictionary<string, object>> saveDataList = new List<Dictionary<string, object>>();

            foreach (string emp_id in empID)
            {
                Dictionary<string, object> itemData = new Dictionary<string, object>();

                itemData.Add("ID", _id);

                itemData.Add("EmployeeID", emp_id);

                itemData.Add("PeriodMonth", period.Substring(4, 2));

                itemData.Add("PeriodYear", period.Substring(0, 4));

                itemData.Add("RunStatus", "C");

                itemData.Add("Notes", "");

                itemData.Add("TimeStart", "");

                itemData.Add("TimeEnd", "");

                saveDataList.Add(itemData);
            }
            PY_DBACCESS.Instance.saveData("PHRPYTR0304", saveDataList, userData, ref msg);

            return msg;
        }
        #endregion
        #region PayrollLog
        /// <summary>
        /// Returns run headers from PHRPYTR0303, optionally limited by an employee ID range and an
        /// employee area. _params is comma-separated with the start ID at index 0, the end ID at
        /// index 1 and the area at index 3. At least four parts are needed or the indexing throws.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> GetPayrollLogHeader(string _params)
        {
            List<Dictionary<string, object>> resultLists = new List<Dictionary<string, object>>();

            string employeeIDStart = string.Empty;
            string employeeIDEnd = string.Empty;
            string employeeArea = string.Empty;

            string[] paramValues = _params.Split(',');

            employeeIDStart = paramValues[0];
            employeeIDEnd = paramValues[1];
            employeeArea = paramValues[3];

            Dictionary<string, object> param = new Dictionary<string, object>();
            // An empty start or end ID adds no key, leaving that side of the range open.
            if (employeeIDStart != "")
                param.Add("5EmployeeIDStart", employeeIDStart);
            if (employeeIDEnd != "")
                param.Add("3EmployeeIDEnd", employeeIDEnd);
            resultLists = PY_DBACCESS.Instance.getData("PHRPYTR0303", param).ToList();

            if (employeeArea != "")
            {
                param.Clear();
                param.Add("0EmployeeArea", employeeArea);
                // For an area, its employees are found first, then the run IDs of detail rows that
                // name any of them. A header is kept only if its ID is among those run IDs, with
                // IDs compared as strings.
                List<string> areaEmployees = PY_DBACCESS.Instance.getData("PHRPA0002", param).Select(x => x["EmployeeID"].ToString()).ToList();
                List<string> areaRuns = PY_DBACCESS.Instance.getData("PHRPYTR0304", new Dictionary<string, object>())
                    .Where(x => areaEmployees.Contains(x["EmployeeID"].ToString())).Select(x => x["ID"].ToString()).ToList();
                resultLists = resultLists.Where(x => areaRuns.Contains(x["ID"].ToString())).ToList();
            }

            return resultLists;
        }
        #endregion
        #region Delete Closed Payroll
        /// <summary>
        /// Lists, for each employee in a range, the latest payroll run in PHRPYTR0300 matching
        /// CompanyID and PayrollGroup, where either filter left empty matches any value. The
        /// employee's name comes from the PHRPA0001 row with the latest StartDate. The RunPeriod
        /// values built here are what DeletePayroll reads.
        /// </summary>
        public List<Dictionary<string, object>> GetDeletePayrollList(string EmpTo, string EmpFrom, string CompanyID, 
            string PayrollGroup,string MenuID,string Token)
        {
            List<Dictionary<string, object>> finalResult = new List<Dictionary<string, object>>();

            Dictionary<string, object> param = new Dictionary<string, object>();

            List<Dictionary<string, object>> _newData = new List<Dictionary<string, object>>();

            AuthObject AO_ADMIN = new AuthObject();

            List<string> listEmployeeID = null;

            // Default range covers every eight-digit ID. EmpFrom alone selects that one employee,
            // and EmpTo is used only together with EmpFrom.
            string empmin = "00000000";
            string empmax = "99999999";

            if (EmpFrom != "")
            {
                empmin = EmpFrom;
                if (EmpTo != "")
                {
                    empmax = EmpTo;
                }
                else
                {
                    empmax = EmpFrom;
                }
            }

            param.Clear();
            param.Add("0MenuId", MenuID);
            // If the menu has an authorization object, only the employees it authorizes for this
            // user are considered. Otherwise all employees in PHRPA0001 are. A menu ID with no
            // SMENU row throws here.
            string AO = PY_DBACCESS.Instance.getData("SMENU", param).FirstOrDefault()["AuthorizationObject"].ToString();
            if (AO != "")
            {
                _newData = AO_ADMIN.ListEmpIDAuth(MenuID, Token);
                // The authorized IDs come as one comma-separated string in the first row. Spaces
                // are removed and empty entries are dropped before the range filter.
                string authorizedEmpIds = _newData.FirstOrDefault()["EmployeeID"].ToString().Replace(" ", "");
                listEmployeeID = authorizedEmpIds.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
                listEmployeeID = listEmployeeID.Where(a => (a.CompareTo(empmin) >= 0 && a.CompareTo(empmax) <= 0)).ToList();
            }
            else
            {
                param.Clear();
                var dataBufferinEmp = PY_DBACCESS.Instance.getData("PHRPA0001", param);
                listEmployeeID = dataBufferinEmp.Where(a => (a["EmployeeID"].ToString().CompareTo(empmin) >= 0 && a["EmployeeID"].ToString().CompareTo(empmax) <= 0)).Select(a => a["EmployeeID"].ToString()).Distinct().ToList();
            }


            foreach (string empId in listEmployeeID)
            {
                Dictionary<string, object> _itemDataRunPayroll = new Dictionary<string, object>();

                param.Clear();
                param.Add("0EmployeeID", empId);
                var _dataPayrollRunning = PY_DBACCESS.Instance.getData("PHRPYTR0300", param);
                // Latest run is found by RunPeriodYear and then RunPeriodMonth, both compared as
                // strings, so two-digit months order correctly.
                var lastRun = _dataPayrollRunning.Where(a => (a["CompanyID"].ToString() == CompanyID || CompanyID == "") &&
                    (a["PayrollGroup"].ToString() == PayrollGroup || PayrollGroup == "")).OrderByDescending(a => a["RunPeriodYear"].ToString()).ThenByDescending(a => a["RunPeriodMonth"].ToString()).FirstOrDefault();

                if (lastRun != null)
                {
                    string resultEmployeeName = PY_DBACCESS.Instance.getData("PHRPA0001", param).OrderByDescending(a => a["StartDate"].ToString()).Select(a => a["FullName"].ToString()).FirstOrDefault();

                    _itemDataRunPayroll.Add("EmployeeID", empId);
                    _itemDataRunPayroll.Add("CompanyID", lastRun["CompanyID"].ToString());
                    _itemDataRunPayroll.Add("PayrollGroup", lastRun["PayrollGroup"].ToString());
                    // Month comes first, then year. Month "03" and year "2024" give "032024".
                    _itemDataRunPayroll.Add("RunPeriod", lastRun["RunPeriodMonth"].ToString() + lastRun["RunPeriodYear"].ToString());
                    _itemDataRunPayroll.Add("EmployeeName", resultEmployeeName);
                    finalResult.Add(_itemDataRunPayroll);
                }
                else
                {
                    continue;
                }
            }

            return finalResult;
        }


        /// <summary>
        /// Deletes, for each listed employee and run period, the rows of that month in PHRPYTR0300,
        /// PHRPYTR0301, PHRPYTR0301RET and PHRPYTR0301CUM. The same msg is passed to every delete
        /// and is the one returned.
        /// </summary>
        public SolreraMessage DeletePayroll(List<Dictionary<string, object>> Data,string Token)
        {
            SolreraMessage msg = new SolreraMessage();
            Dictionary<string, object> param = new Dictionary<string, object>();
            UserData UserData = UserData.GetByToken(Token);
            foreach (Dictionary<string, object> item in Data)
            {
                string empId = item["EmployeeID"].ToString();
                // Splits RunPeriod as built by GetDeletePayrollList. "032024" gives month "03" and
                // year "2024".
                string runPeriodMonth = item["RunPeriod"].ToString().Substring(0, 2);
                string runPeriodYear = item["RunPeriod"].ToString().Substring(2, 4);

                param.Clear();
                param.Add("0EmployeeID", empId);
                param.Add("0RunPeriodYear", runPeriodYear);
                param.Add("0RunPeriodMonth", runPeriodMonth);
                PY_DBACCESS.Instance.deleteData("PHRPYTR0300", param, UserData, ref msg);
                PY_DBACCESS.Instance.deleteData("PHRPYTR0301", param, UserData, ref msg);
                PY_DBACCESS.Instance.deleteData("PHRPYTR0301RET", param, UserData, ref msg);
                PY_DBACCESS.Instance.deleteData("PHRPYTR0301CUM", param, UserData, ref msg);
            }
            return msg;
        }
        #endregion
        #region Mass data
        /// <summary>
        /// Builds one mass-data row per distinct employee in PHRPA0002 matching the ParamEmp
        /// filters, each carrying the wage-type values from ParamWageType and Sequence "1". The
        /// rows are only returned here, and ExecuteMassData is what saves them.
        /// </summary>
        public List<Dictionary<string, object>> GetListMassData(Dictionary<string, object> ParamWageType, Dictionary<string, object> ParamEmp)
        {
            List<Dictionary<string, object>> resultList = new List<Dictionary<string, object>>();
            Dictionary<string, object> param = new Dictionary<string, object>();

            string EmployeeIDFrom = ParamEmp["EmployeeIDFrom"].ToString();
            string EmployeeIDTo = ParamEmp["EmployeeIDTo"].ToString();
            string CompanyID = ParamEmp["CompanyID"].ToString();
            string EmployeeArea = ParamEmp["EmployeeArea"].ToString();
            string EmployeeOffice = ParamEmp["EmployeeOffice"].ToString();
            string EmployeeType = ParamEmp["EmployeeType"].ToString();
            string EmployeeSubtype = ParamEmp["EmployeeSubtype"].ToString();
            string EmployeeStatus = ParamEmp["EmployeeStatus"].ToString();
            string PayrollGroup = ParamEmp["PayrollGroup"].ToString();
            param.Clear();
            var LPA = PY_DBACCESS.Instance.getData("PHRPA0002", param);
            // Each non-empty filter narrows the employee rows by exact match, and empty filters
            // are skipped.
            if (CompanyID != "" && CompanyID != null)
                LPA = LPA.Where(a => a["CompanyID"].ToString() == CompanyID);
            if (EmployeeArea != "" && EmployeeArea != null)
                LPA = LPA.Where(a => a["EmployeeArea"].ToString() == EmployeeArea);
            if (EmployeeOffice != "" && EmployeeOffice != null)
                LPA = LPA.Where(a => a["EmployeeOffice"].ToString() == EmployeeOffice);
            if (EmployeeType != "" && EmployeeType != null)
                LPA = LPA.Where(a => a["EmployeeType"].ToString() == EmployeeType);
            if (EmployeeSubtype != "" && EmployeeSubtype != null)
                LPA = LPA.Where(a => a["EmployeeSubtype"].ToString() == EmployeeSubtype);
            if (EmployeeStatus != "" && EmployeeStatus != null)
                LPA = LPA.Where(a => a["EmployeeStatus"].ToString() == EmployeeStatus);
            if (PayrollGroup != "" && PayrollGroup != null)
                LPA = LPA.Where(a => a["PayrollGroup"].ToString() == PayrollGroup);

            // With both IDs, the range is inclusive by string comparison. With only one, just that
            // employee is kept.
            if (EmployeeIDFrom != "" && EmployeeIDTo != "")
                LPA = LPA.Where(a => a["EmployeeID"].ToString().CompareTo(EmployeeIDTo) <= 0 &&
                    a["EmployeeID"].ToString().CompareTo(EmployeeIDFrom) >= 0).ToList();
            else if (EmployeeIDFrom != "" && EmployeeIDTo == "")
                LPA = LPA.Where(a => a["EmployeeID"].ToString() == EmployeeIDFrom).ToList();
            else if (EmployeeIDFrom == "" && EmployeeIDTo != "")
                LPA = LPA.Where(a => a["EmployeeID"].ToString() == EmployeeIDTo).ToList();

            if (LPA != null)
            {
                var listemployee = LPA.Select(a => a["EmployeeID"].ToString()).Distinct();

                string StartDate = ParamWageType["StartDate"].ToString();
                string EndDate = ParamWageType["EndDate"].ToString();
                string WageType = ParamWageType["WageType"].ToString();
                string Number = ParamWageType["Number"].ToString();
                string Amount = ParamWageType["Amount"].ToString();
                string Currency = ParamWageType["Currency"].ToString();
                string Flag = ParamWageType["Flag"].ToString();
                string Notes = ParamWageType["Notes"].ToString();
                string Overwrite = ParamWageType["Overwrite"].ToString();
                string PayrollMasterData = ParamWageType["PayrollMasterData"].ToString();

                foreach (string item in listemployee)
                {
                    string itemAmount = Amount;
                    // An empty Amount is filled from getDataAmount unless Flag is D. Flags other
                    // than I1 and I2 get "0".
                    if (Flag != "D")
                        if (Amount == "")
                            itemAmount = getDataAmount(StartDate, item, WageType, Flag).ToString();

                    Dictionary<string, object> table = new Dictionary<string, object>();
                    table.Add("StartDate", StartDate);
                    table.Add("EndDate", EndDate);
                    table.Add("EmployeeID", item);
                    table.Add("WageType", WageType);
                    table.Add("Sequence", "1");
                    table.Add("Number", Number);
                    table.Add("Amount", itemAmount);
                    table.Add("Currency", Currency);
                    table.Add("Flag", Flag);
                    table.Add("Notes", Notes);
                    table.Add("Overwrite", Overwrite);
                    table.Add("PayrollMasterData", PayrollMasterData);
                    resultList.Add(table);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Saves each row to the table named by its PayrollMasterData value and records the outcome
        /// in the item's StatusMessage and in the mass-data log. All rows are logged as pending
        /// first. The same list, changed in place, is returned.
        /// </summary>
        public List<Dictionary<string, object>> ExecuteMassData(List<Dictionary<string, object>> Data,string Token)
        {
            List<Dictionary<string, object>> resultList = new List<Dictionary<string, object>>();
            UserData UserData = UserData.GetByToken(Token);
            SaveMassDataLog(Data,Token);

            foreach (Dictionary<string, object> item in Data)
            {

                // Removing any StatusMessage left from an earlier call lets the Add below succeed,
                // since Dictionary.Add throws on a duplicate key.
                item.Remove("StatusMessage");
                List<Dictionary<string, object>> saveDataList = new List<Dictionary<string, object>>();
                Dictionary<string, object> saveData = new Dictionary<string, object>();
                Dictionary<string, object> param = new Dictionary<string, object>();
                SolreraMessage msg = new SolreraMessage();
                string TableName = item["PayrollMasterData"].ToString();
                saveData.Add("StartDate", item["StartDate"].ToString());
                saveData.Add("EndDate", item["EndDate"].ToString());
                saveData.Add("EmployeeID", item["EmployeeID"].ToString());
                saveData.Add("WageType", item["WageType"].ToString());
                saveData.Add("Sequence", item["Sequence"].ToString());
                saveData.Add("Number", item["Number"].ToString());
                saveData.Add("Amount", item["Amount"].ToString());
                saveData.Add("Currency", item["Currency"].ToString());
                saveData.Add("Flag", item["Flag"].ToString());
                saveData.Add("Overwrite", item["Overwrite"].ToString());
                saveData.Add("Notes", item["Notes"].ToString());
                saveData.Add("CreateBy", "");
                saveData.Add("CreateDate", "");
                saveData.Add("ChangeBy", "");
                saveData.Add("ChangeDate", "");

                saveDataList.Add(saveData);

                PY_DBACCESS.Instance.saveData(TableName, saveDataList, UserData, ref msg);


                // A message id means the save failed. The row is then logged with status "1" and
                // the message text, and otherwise with status "2" and empty notes.
                if (msg.id!=null)
                {
                    item.Add("StatusMessage", msg.text);
                    UpdateMassDataLog(item, "1",Token);
                }
                else
                {
                    item.Add("StatusMessage", "");
                    UpdateMassDataLog(item, "2",Token);
                }
            }
               
            

            return Data;
        }

        /// <summary>
        /// Passes every existing log row to SaveDataList with mode "2", then adds one row per item
        /// with Status "0" and empty notes through mode "1". Any exception is caught and discarded,
        /// so logging problems never stop ExecuteMassData.
        /// </summary>
        public void SaveMassDataLog(List<Dictionary<string, object>> Data,string Token)
        {
            try
            {
                List<Dictionary<string, object>> saveDataList = new List<Dictionary<string, object>>();
                SolreraMessage msg = new SolreraMessage();
                string TableName = "PHRPYMASSDATALOG";

                Dictionary<string, object> param = new Dictionary<string, object>();
                IEnumerable<Dictionary<string, object>> listBefore = PY_DBACCESS.Instance.getData(TableName, param);

                PY_DBACCESS.Instance.SaveDataList(TableName, "2", listBefore.ToList(),Token, ref msg);

                foreach (Dictionary<string, object> item in Data)
                {
                    Dictionary<string, object> Values = new Dictionary<string, object>();
                    Values.Add("EmployeeID", item["EmployeeID"].ToString());
                    Values.Add("EndDate", item["EndDate"].ToString());
                    Values.Add("StartDate", item["StartDate"].ToString());
                    Values.Add("Status", "0");
                    Values.Add("Notes", "");
                    Values.Add("WageType", item["WageType"].ToString());
                    saveDataList.Add(Values);

                }
                PY_DBACCESS.Instance.SaveDataList(TableName, "1", saveDataList,Token, ref msg);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Writes one log row for an item with status SMsg and the item's StatusMessage as notes,
        /// through SaveDataList with mode "0". The item must already have StatusMessage, which
        /// ExecuteMassData adds before calling. Exceptions are caught and discarded.
        /// </summary>
        public void UpdateMassDataLog(Dictionary<string, object> Data, string SMsg, string Token)
        {
            try
            {
                List<Dictionary<string, object>> saveDataList = new List<Dictionary<string, object>>();
                Dictionary<string, object> saveData = new Dictionary<string, object>();
                Dictionary<string, object> Values = new Dictionary<string, object>();
                SolreraMessage msg = new SolreraMessage();
                string TableName = "PHRPYMASSDATALOG";
                Values.Add("EmployeeID", Data["EmployeeID"].ToString());
                Values.Add("EndDate", Data["EndDate"].ToString());
                Values.Add("StartDate", Data["StartDate"].ToString());
                Values.Add("Status", SMsg);
                Values.Add("Notes", Data["StatusMessage"].ToString());
                Values.Add("WageType", Data["WageType"].ToString());
                saveDataList.Add(Values);

                PY_DBACCESS.Instance.SaveDataList(TableName, "0", saveDataList, Token, ref msg);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Looks up a default wage-type amount valid on Date. Flag I1 takes the first PHRPYCU0303
        /// row for the wage type. Flag I2 takes the first PHRPYCU0304 row whose payroll type, area,
        /// class and grade each equal the employee's PHRPA0003 values or are "*". Any other flag,
        /// or no match, returns 0.
        /// </summary>
        public decimal getDataAmount(string Date, string EmployeeID, string WageType, string Flag)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            decimal output = 0;
            if (Flag == "I1")
            {
                param.Clear();
                param.Add("0WageType", WageType);
                param.Add("3StartDate", Date);
                param.Add("5EndDate", Date);
                IEnumerable<Dictionary<string, object>> dataList = PY_DBACCESS.getData("PHRPYCU0303", param);

                if (dataList.Count() > 0)
                {
                    output = Convert.ToDecimal(dataList.FirstOrDefault()["Amount"].ToString());
                }
            }
            else if (Flag == "I2")
            {
                param.Clear();
                param.Add("0EmployeeID", EmployeeID);
                param.Add("3StartDate", Date);
                param.Add("5EndDate", Date);
                // The employee's payroll attributes valid on Date. Without such a row, the result
                // stays 0.
                IEnumerable<Dictionary<string, object>> lPA = PY_DBACCESS.getData("PHRPA0003", param);
                if (lPA.Count() > 0)
                {
                    Dictionary<string, object> dataLPA = lPA.FirstOrDefault();
                    string PayrollType = dataLPA["PayrollType"].ToString();
                    string PayrollArea = dataLPA["PayrollArea"].ToString();
                    string PayrollClass = dataLPA["PayrollClass"].ToString();
                    string PayrollGrade = dataLPA["PayrollGrade"].ToString();
                    param.Clear();
                    param.Add("0WageType", WageType);
                    param.Add("3StartDate", Date);
                    param.Add("5EndDate", Date);

                    IEnumerable<Dictionary<string, object>> _PHRPYCU0304 = PY_DBACCESS.getData("PHRPYCU0304", param);
                    // "*" in a PHRPYCU0304 column matches any employee value for that column. The
                    // first row in the order returned is used.
                    IEnumerable<Dictionary<string, object>> dataList = _PHRPYCU0304.Where(a => (a["PayrollType"].ToString() == PayrollType || a["PayrollType"].ToString() == "*") &&
                        (a["PayrollArea"].ToString() == PayrollArea || a["PayrollArea"].ToString() == "*") &&
                        (a["PayrollClass"].ToString() == PayrollClass || a["PayrollClass"].ToString() == "*") &&
                        (a["PayrollGrade"].ToString() == PayrollGrade || a["PayrollGrade"].ToString() == "*"));

                    if (dataList.Count() > 0)
                    {
                        output = Convert.ToDecimal(dataList.FirstOrDefault()["Amount"].ToString());
                    }
                }
            }
            return output;
        }
        #endregion
    }
}

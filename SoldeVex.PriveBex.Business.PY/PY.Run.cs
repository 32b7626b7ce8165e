/*
 * Runs payroll for one pay group and period, either for real or as a simulation, and records the
 * outcome per employee and per run. PayrollExecution resolves the caller from a token and loads
 * the pay group's control row. It checks the control status, period and retro limit, then finds
 * the cutoff start and end dates for the period. It queues eligible employees from the PHRPA0015,
 * PHRPA0001 and PHRPA0002 master rows and writes a run header whose id (iCount) ties together all
 * later progress rows. Each employee is then processed in turn with RunningPayroll; per-employee
 * status rows and a Base64 XML log go to the database, and run totals are written last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Data.Core;
using SoldeVex.PriveBex.Core.Application.Message;

namespace SoldeVex.PriveBex.Business.PY
{
    using static SoldeVex.PriveBex.Business.PY.PY_Contract;

    public partial class PY
    {
        /// <summary>
        /// Expects period as a six-character "YYYYMM" string, because year and month are cut from
        /// it by position; e.g. "202405" gives year "2024" and month "05". Failures that stop the
        /// whole run set result.success to false with a message. A failure of a single employee
        /// leaves success true and shows only in the counts and the success and error log trees.
        /// </summary>
        public void PayrollExecution(string period, string payGroup, string empArea, string empType, string empSubType,
            string empIDStart, string empIDEnd, string payrollStatus,bool forceRetro, 
            string forceRetroMonth, string forceRetroYear, bool simulate, 
            string Token, string viewLog,
            ref SolreraResult result)
        {
            SolreraMessage msg = new SolreraMessage();
            // Spaces are turned back into '+' so that a token whose '+' signs became spaces in
            // transit still matches the stored one.
            string _token = Token.Replace(" ", "+");
            UserData _pgmod = UserData.GetByToken(_token);

            // An unknown token fails with PY0001 and an empty language id, because no user
            // language is known yet.
            if (_pgmod == null)
            {
                result.success = false;
                msg = GetMessage.Get("PY0001", "");
                result.message = msg;
            }
            else
            {
                // Success is set true up front and every later failure in this method sets it to
                // false, so a run that reaches the end keeps the empty message until PY0000 is
                // assigned.
                result.success = true;
                result.message = msg;
                // InitPayroll can clear result.success; in that case the run stops before any
                // control or master data is read here.
                InitPayroll(_pgmod, ref result);
                if (!result.success) 
                    return;
                
                // thisDay marks the run start and is passed with the final totals to
                // updatePHRPYTR0303.
                DateTime thisDay = DateTime.Now;
                ArrayList hasil = new ArrayList();

                // The retro settings are stored on instance fields rather than passed along, so
                // they are set before any per-employee processing starts.
                _forceRetro = forceRetro;
                _forceRetroMonth = forceRetroMonth;
                _forceRetroYear = forceRetroYear;

                // sukses and gagal are the totals written to the run row at the end; gagal rises
                // only for failures in a real run, while sukses counts successes in both modes.
                int sukses = 0;
                int gagal = 0;


                // These are the two root nodes of the log tree; each processed employee's node is
                // hung under one of them depending on the outcome.
                PayrollLog sukseslog = new PayrollLog { text = "Success Data", iconCls = "icon-book_go", children = new List<PayrollLog>() };
                PayrollLog gagallog = new PayrollLog { text = "Error Data", iconCls = "icon-book_go", children = new List<PayrollLog>() };

                PayrollExecutionData _payrollExecutionData = new PayrollExecutionData();
                _payrollExecutionData.period = period;
                _payrollExecutionData.payGroup = payGroup;
                _payrollExecutionData.empArea = empArea;
                _payrollExecutionData.empType = empType;
                _payrollExecutionData.empSubType = empSubType;
                _payrollExecutionData.empIDStart = empIDStart;
                _payrollExecutionData.empIDEnd = empIDEnd;
                _payrollExecutionData.payrollStatus = payrollStatus;
                _payrollExecutionData.forceRetro = forceRetro;
                _payrollExecutionData.forceRetroMonth = forceRetroMonth;
                _payrollExecutionData.forceRetroYear = forceRetroYear;
                _payrollExecutionData.simulate = simulate;
                _payrollExecutionData.resultData = new List<PayrollLog>();
                _payrollExecutionData.resultData.Add(sukseslog);
                _payrollExecutionData.resultData.Add(gagallog);

                Boolean valid = false;
                string processDate = DateConverter.Instance.DatetimeToDateStrDB8(DateTime.Now);
                string periodRunAkhir = "";
                string periodRunAwal = "";
                Int64 iCount = 0;
                Dictionary<string, object> _drEmp = null;
                // Holds one work item per eligible employee and is filled completely before any
                // payroll processing starts.
                Queue<PayrollDataUser> payrollList = new Queue<PayrollDataUser>();

                Dictionary<string,object> _payControlKey = new Dictionary<string,object>();
                _payControlKey.Add("0PayrollGroup",payGroup);
                // The pay control row for the group decides whether a run is allowed; a missing
                // row fails with PY0001.
                _payControl = PY_DBACCESS.Instance.getData("PHRPYPGCTRL", _payControlKey).FirstOrDefault();

                if (_payControl == null)
                {
                    msg = GetMessage.Get("PY0001", _pgmod.LangId);
                    result.success = false;
                    result.message = msg;
                }
                else
                {
                   //period paycontrol
                    if (!simulate)
                    {
                        // A real run needs control status "S" and a period equal to the control
                        // row's PayrollPeriod; otherwise it returns PY0002 or PY0003.
                        if (_payControl["PayrollControlStatus"].ToString() != "S")
                        {
                            msg = GetMessage.Get("PY0002", _pgmod.LangId);
                            result.success = false;
                            result.message = msg;
                            return;
                        }

                        if (period.CompareTo(_payControl["PayrollPeriod"].ToString()) != 0)
                        {
                            msg = GetMessage.Get("PY0003", _pgmod.LangId);
                            result.success = false;
                            result.message = msg;
                            return;
                        }
                       
                        //check year month 
                        if (forceRetro)
                        {
                            // Year and month are joined into one text key; e.g. "2023" and "03"
                            // give "202303". If RetroLimitation is "202306", it sorts after that
                            // key and the run fails with PY0004, so a forced retro may not reach
                            // before the limit. Text order matches date order only when the month
                            // has two digits.
                            string _forceMonthYear = forceRetroYear + forceRetroMonth;
                            // period lebih besar dari 
                            if (_payControl["RetroLimitation"].ToString().CompareTo(_forceMonthYear) > 0)
                            {
                                msg = GetMessage.Get("PY0004", _pgmod.LangId);
                                result.success = false;
                                result.message = msg;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // A simulation instead requires the period to equal the control row's
                        // RetroLimitation, otherwise PY0005.
                        if (period.CompareTo(_payControl["RetroLimitation"].ToString()) != 0)
                        {
                            msg = GetMessage.Get("PY0005", _pgmod.LangId);
                            result.success = false;
                            result.message = msg;
                            return;
                        }
                    }

                    //paygroup
                    Dictionary<string, object> _payGroupKey = new Dictionary<string, object>();
                    _payGroupKey.Add("0PayrollGroup", payGroup);
                    // The pay group row supplies the period type used for the cutoff calendar and,
                    // further down, the PayrollDate.
                    var _payGroupRow = PY_DBACCESS.Instance.getData("PHRPYPGRUP", _payGroupKey).FirstOrDefault();
                    string _payrollPeriod = _payGroupRow["PayrollPeriod"].ToString();

                    Dictionary<string, object> _payPeriodKey = new Dictionary<string, object>();
                    _payPeriodKey.Add("0PayrollPeriod", _payrollPeriod);

                    // Loads all calendar rows of that period type into an instance field. An empty
                    // result, or a missing begin or end cutoff row below, fails with PY0013.
                    PHRPYTRPAYPERIOD = PY_DBACCESS.Instance.getData("PHRPYTRPAYPERIOD", _payPeriodKey);
                    if (PHRPYTRPAYPERIOD.Count() == 0)
                    {
                        msg = GetMessage.Get("PY0013", _pgmod.LangId);
                        result.success = false;
                        result.message = msg;
                    }
                    else
                    {
                        // A row belongs to the run when Year and Month concatenated equal period;
                        // e.g. Year "2024" and Month "05" match "202405". The row flagged
                        // BeginCutoff "1" gives the start date and the EndCutoff "1" row gives the
                        // end date, and these may be different rows.
                        var _beginCutoffPeriod = PHRPYTRPAYPERIOD.Where(x => x["Year"].ToString() + x["Month"].ToString() == period && x["BeginCutoff"].ToString() == "1").Select(a => a).FirstOrDefault();
                        if (_beginCutoffPeriod == null)
                        {
                            msg = GetMessage.Get("PY0013", _pgmod.LangId);
                            result.success = false;
                            result.message = msg;
                        }
                        else
                        {
                            periodRunAwal = _beginCutoffPeriod["StartDate"].ToString();
                            var _endCutoffPeriod = PHRPYTRPAYPERIOD.Where(x => x["Year"].ToString() + x["Month"].ToString() == period && x["EndCutoff"].ToString() == "1").Select(a => a).FirstOrDefault();
                            if (_endCutoffPeriod == null)
                            {
                                msg = GetMessage.Get("PY0013", _pgmod.LangId);
                                result.success = false;
                                result.message = msg;
                            }
                            else
                            {
                                periodRunAkhir = _endCutoffPeriod["EndDate"].ToString();
                                // The employee type and movement reason tables are loaded whole,
                                // using an empty key, into instance fields.
                                this.empType = PY_DBACCESS.Instance.getData("PCMEPEMPTYP", new Dictionary<string, object>());
                                movementReason = PY_DBACCESS.Instance.getData("PCMEPMOVR", new Dictionary<string, object>());
                                DateTime _startDateData = DateTime.Now;

                                // pengambilan data pegawai
                                try
                                {
                                    // Writes the run header. iCount comes back by ref and
                                    // identifies the run in every later PHRPYTR0303 and
                                    // PHRPYTR0304 update, so this call must come first.
                                    msg = this.PY_PARAM.Instance.saveHeaderRunPayroll(period, payGroup, empIDStart, empIDEnd, 0, simulate, payrollStatus, _token, ref iCount);

                                    // Loads master data for the period type, the run year and the
                                    // ID range; the loop below then reads PHRPA0015, PHRPA0001,
                                    // PHRPA0002 and PCMEPEMPSTAT from the instance.
                                    InitPayrollMD(_payrollPeriod, period.Substring(0, 4), empIDStart, empIDEnd);

                                    // With payrollStatus "1", only PHRPA0015 rows whose
                                    // EmployeeStatus is 3 are kept. Values pass through decimal
                                    // first, so a stored decimal such as 3.00 still matches 3.
                                    if (_payrollExecutionData.payrollStatus == "1")
                                        this.PHRPA0015 = this.PHRPA0015.AsParallel().Where(x => Convert.ToInt32(Convert.ToDecimal((x["EmployeeStatus"])))
                                    == Convert.ToInt32(Convert.ToDecimal("3"))).Select(x => x);

                                    // Each PHRPA0015 row yields at most one queued employee.
                                    // Employees without a PHRPA0001 row, or without a PHRPA0002
                                    // row whose status is listed in PCMEPEMPSTAT, are skipped
                                    // without any message.
                                    foreach (var _md15Row in PHRPA0015)
                                    {


                                        // Matching uses object Equals, so both EmployeeID values
                                        // must have the same runtime type to match.
                                        Dictionary<string, object> _md01 = PHRPA0001.AsParallel().Where(x => x["EmployeeID"].Equals(_md15Row["EmployeeID"])).Select(x => x).FirstOrDefault();

                                        var _md02List = PHRPA0002.AsParallel().Where(x => x["EmployeeID"].Equals(_md15Row["EmployeeID"])).Select(x => x);

                                        // Pairs every PHRPA0002 row of the employee with every
                                        // PCMEPEMPSTAT entry and keeps rows whose EmployeeStatus
                                        // appears there; if none remain, the employee is skipped.
                                        var _md02WithStatus = _md02List.SelectMany(a => PCMEPEMPSTAT, (a, b) => new { a, b })
                                            .Where(a => a.a["EmployeeStatus"].ToString() == a.b["EmployeeStatus"].ToString()).Select(a => a.a);
                                        if (_md02WithStatus.Count() == 0)
                                            continue;

                                        Dictionary<string, object> _md02 = _md02WithStatus.FirstOrDefault();


                                        if (_md01 != null)
                                            if (_md02 != null)
                                            {

                                                // filter validitas employee
                                                var _dataEmpStatus = PCMEPEMPSTAT.AsParallel().Where(x => x["EmployeeStatus"].ToString() == _md02["EmployeeStatus"].ToString()).Select(x => x);
                                                if (_dataEmpStatus.Count() > 0)
                                                {
                                                    // Builds the per-employee work item with empty
                                                    // result lists. Process is appended to any error
                                                    // text later, so it names the step reached when a
                                                    // failure happens.
                                                    PayrollDataUser _paymas = new PayrollDataUser
                                                    {
                                                        EmpID = _md01["EmployeeID"].ToString(),
                                                        EmpName = _md01["FullName"].ToString(),
                                                        PayGroup = _md02["PayrollGroup"].ToString(),
                                                        EmpType = _md02["EmployeeType"].ToString(),
                                                        EmpSubType = _md02["EmployeeSubType"].ToString(),
                                                        PeriodRun = period,
                                                        PeriodType = _payrollPeriod,
                                                        IndividuPayLog = new List<PHRPYTR0302>(),
                                                        payHeaderData = new List<PHRPYTR0300>(),
                                                        monthlyPayroll = new List<PHRPYTR0301>(),
                                                        cumPayroll = new List<PHRPYTR0301CUM>(),
                                                        WTData = new List<WageType>(),
                                                        WTDeltaRetro = new List<WageType>(),
                                                        Process = "Set Param"
                                                    };
                                                    payrollList.Enqueue(_paymas);
                                                }
                                            }
                                    }
                                }
                                catch (Exception errs)
                                {
                                    // The run stops with the reason instead of going on with part
                                    // of the employees.
                                    msg = GetMessage.GetMessageWithParam("000005", _pgmod.LangId, errs.Message);
                                    // By this point the run header may already be saved, yet no
                                    // totals are written for it.
                                    result.success = false;
                                    result.message = msg;
                                    return;
                                }


                                

                                double lamaData = DateTime.Now.Subtract(_startDateData).TotalSeconds;

                                List<string> empIDuser = new List<string>();
                                // If no employee qualifies, the run fails with PY0006 even though
                                // the header was already written.
                                if (payrollList.Count == 0)
                                {
                                    msg = GetMessage.Get("PY0006", _pgmod.LangId);
                                    result.success = false;
                                    result.message = msg;
                                }
                                else
                                {
                                    empIDuser.AddRange(payrollList.OrderBy(x => x.EmpID).Select(x => x.EmpID).ToList());
                                    DateTime processStart = DateTime.Now;
                                    double beginningprocess = DateTime.Now.Subtract(processStart).TotalSeconds;
                                    // pyDate is set on the instance from the pay group's
                                    // PayrollDate before any employee is processed.
                                    pyDate = _payGroupRow["PayrollDate"].ToString();
                                    //Process payroll 

                                   int countEmp = payrollList.Count();

                                    // iEmp counts employees taken from the queue, sEmp counts
                                    // successes and gEmp counts failures. These running counts go
                                    // to updateFinishEmpPHRPYTR0303 after each employee as
                                    // progress for run iCount.
                                    int sEmp = 0;
                                    int gEmp = 0;
                                    int iEmp = 0;

                                    List<string> emID = new List<string>();
                                    emID = payrollList.Select(a => a.EmpID).ToList();
                                    // Records the number of queued employees as the run total,
                                    // then saves the list of employee IDs as the run detail; both
                                    // calls use iCount from the header.
                                    PY_GETDATA.Instance.updateTotalEmpPHRPYTR0303(iCount, emID.Count(), _pgmod, ref msg);
                                    msg = this.PY_PARAM.Instance.saveDetailRunPayroll(period, payGroup, emID, _token, iCount);

                                    StringBuilder _messagelogs = new StringBuilder();
                                    // Employees leave the queue one at a time, in the order they
                                    // were found in PHRPA0015.
                                    while (payrollList.Count > 0)
                                    {
                                        processStart = DateTime.Now;
                                        var _payrollDataUser = payrollList.Dequeue();

                                        iEmp++;

                                        double beginningprocess2 = DateTime.Now.Subtract(thisDay).TotalSeconds;

                                        var emplog = new PayrollLog();
                                        string messagelog = "";
                                        DateTime processEmpStart = DateTime.Now;

                                        try
                                        {
                                            // set personal param
                                            InitPayrollPersonalMD(_payrollDataUser.PeriodType, period.Substring(0, 4), _payrollDataUser.EmpID);

                                            RunningPayroll(_payrollDataUser, _pgmod, simulate, ref emplog);

                                            // valid is shared by the whole loop, so both the
                                            // success and the failure path set it for every
                                            // employee; otherwise an employee could inherit the
                                            // previous employee's outcome.
                                            valid = true;
                                            sEmp++;

                                            // Wage types are sorted by their configured sequence
                                            // once the employee has been processed.
                                            _payrollDataUser.WTData = _payrollDataUser.WTData.OrderBy(x => x.Configuration.Sequence).ToList();
                                        }
                                        catch (Exception errs)
                                        {
                                            // The reason goes to the error log entry and the log row
                                            // below as well.
                                            messagelog = errs.Message + " - " + _payrollDataUser.Process;
                                            // In a real run, a failure is written at once as
                                            // progress counts plus a PHRPYTR0304 row with status
                                            // "E" and the message. In a simulation nothing is
                                            // written here and gagal is left unchanged.
                                            gEmp++;
                                            if (!simulate)
                                            {
                                                DateTime processEmpEnd = DateTime.Now;
                                                Dictionary<string, object> _mDimensionPy = new Dictionary<string, object>();
                                                
                                                Dictionary<string, object> _pyl = new Dictionary<string, object>();

                                                PY_GETDATA.Instance.updateFinishEmpPHRPYTR0303(iCount, iEmp, sEmp, gEmp, _pgmod, ref msg);
                                                string _messages = string.Empty;
                                                string _status = string.Empty;
                                                _messages = messagelog;
                                                _status = "E";
                                                gagal++;
                                                PY_GETDATA.Instance.updatePHRPYTR0304(iCount, _payrollDataUser.EmpID, period, _status, _messages, processEmpStart, processEmpEnd, _pgmod, ref msg);
                                            }
                                             valid=false;
                                        }

                                        DateTime processLogStart = DateTime.Now;
                                       
                                        // serialize array pay log to xml
                                        Byte[] _xmlData = null;
                                        _payrollDataUser.LogList = new List<PayrollLog>();
                                        // LogList holds the same list object as emplog.children;
                                        // because emplog.children is replaced by a new list
                                        // further down, LogList keeps the entries.
                                        _payrollDataUser.LogList= emplog.children;
                                        // On success, the node joins the success tree, and the
                                        // progress and PHRPYTR0304 rows are written with status
                                        // "S" and the PY0000 text, in simulations as well.
                                        if (valid)
                                        {
                                            emplog.err = false;
                                            sukseslog.children.Add(emplog);
                                            sukses++;
                                            //Update Jumlah Hasil Sukses

                                            DateTime processEmpEnd = DateTime.Now;
                                            PY_GETDATA.Instance.updateFinishEmpPHRPYTR0303(iCount, iEmp, sEmp, gEmp, _pgmod, ref msg);
                                            PY_GETDATA.Instance.updatePHRPYTR0304(iCount, _payrollDataUser.EmpID, period, "S", GetMessage.Get("PY0000", _pgmod.LangId).text, processEmpStart, processEmpEnd, _pgmod, ref msg);
                                        }
                                        else
                                        {
                                            // On failure, the node joins the error tree with an
                                            // error entry placed first among its children, so the
                                            // reason shows at the top.
                                            emplog.err = true;
                                            gagallog.children.Add(emplog);

                                            var logFiles = CreateLog(string.Format("error : {0}", messagelog), "icon-cancel");
                                            emplog.children.Insert(0, logFiles);

                                           
                                        }

                                        

                                        try
                                        {
                                            if (!simulate)
                                            {
                                                // Building an XmlSerializer is costly, so one
                                                // instance per type is cached and reused for every
                                                // employee. WageType is passed as an extra type so
                                                // that such objects inside the log can be written.
                                                if (!ReflectionUtil.CacheXmlSerializer.ContainsKey(typeof(PayrollLog)))
                                                {
                                                    ReflectionUtil.CacheXmlSerializer[typeof(PayrollLog)] = new System.Xml.Serialization.XmlSerializer(typeof(PayrollLog), new Type[] { typeof(WageType) });
                                                }
                                                // The log is serialized only in a real run; any
                                                // serializer error is swallowed and leaves _xmlData
                                                // null.
                                                _xmlData = ReflectionUtil.Instance.SaveObjectListToXMLFileBinary<PayrollLog>
                                                    (ReflectionUtil.CacheXmlSerializer[typeof(PayrollLog)], emplog);
                                            }

                                            
                                        }
                                        catch (Exception errs)
                                        { // do nothing
                                        }

                                        // Without XML data, as in a simulation or after a
                                        // serializer error, LogXMLFile is saved as an empty
                                        // string.
                                        var text = _xmlData != null ? Convert.ToBase64String(_xmlData) : string.Empty;
                                        double beginningprocess3 = DateTime.Now.Subtract(processLogStart).TotalSeconds;

                                        // save to database and clear the log
                                        emplog.children = new List<PayrollLog>();



                                        //Save ke Database

                                        // SAVE PHRPYTR0302
                                        Dictionary<string, object> _data302 = new Dictionary<string, object>();
                                        // The employee's PHRPYTR0302 row for the run month and
                                        // year is deleted first and then saved anew, so rerunning
                                        // a period replaces the log instead of adding a row. For
                                        // example, "202405" gives month "05" and year "2024".
                                        _data302.Add("0EmployeeID", _payrollDataUser.EmpID);
                                        _data302.Add("0RunPeriodMonth", period.Substring(4, 2));
                                        _data302.Add("0RunPeriodYear", period.Substring(0, 4));
                                        var _datadelete = PY_DBACCESS.Instance.getData("PHRPYTR0302", _data302, null, PY_DBACCESS.Action.Delete, ref msg);

                                        var _itemsDetail302 = new List<Dictionary<string, object>>();
                                        var _data302_detail = new Dictionary<string, object>();
                                        _data302_detail.Add("EmployeeID", _payrollDataUser.EmpID);
                                        _data302_detail.Add("RunPeriodMonth", period.Substring(4, 2));
                                        _data302_detail.Add("RunPeriodYear", period.Substring(0, 4));
                                        _data302_detail.Add("RunStatus", "");
                                        _data302_detail.Add("RunMessage", "");
                                        _data302_detail.Add("LogXMLFile", text);

                                        PY_Contract.PHRPYTR0302 _phrpytr0302 = new PY_Contract.PHRPYTR0302();
                                        _phrpytr0302.EmployeeID = _payrollDataUser.EmpID;
                                        _phrpytr0302.RunPeriodMonth = period.Substring(4, 2);
                                        _phrpytr0302.RunPeriodYear = period.Substring(0, 4);
                                        if (_xmlData !=null)
                                        {
                                            if (_xmlData.Length > 0)
                                                _phrpytr0302.LogXMLFile = _xmlData;
                                        }
                                        
                                        // Success stores "S" with an empty message; failure stores
                                        // "E" with the same text that went to PHRPYTR0304.
                                        if (valid)
                                        {
                                            _data302_detail["RunStatus"] = "S";
                                        }
                                        else
                                        {
                                            _data302_detail["RunStatus"] = "E";
                                            _data302_detail["RunMessage"] = messagelog;
                                        }


                                        _itemsDetail302.Add(_data302_detail);
                                        // The save uses the list-of-rows form, whose column names
                                        // carry no "0" prefix, unlike the key dictionary used for
                                        // the delete. It runs in simulations too.
                                        _datadelete = PY_DBACCESS.Instance.getData("PHRPYTR0302",null,_itemsDetail302, null, PY_DBACCESS.Action.Save, ref msg, _pgmod);

                                        Dictionary<string, object> _data15Key = new Dictionary<string, object>();
                                        _data15Key.Add("0EmployeeID", _payrollDataUser.EmpID);
                                        Dictionary<string, object> _data15Value = new Dictionary<string, object>();
                                        _data15Value.Add("0CorrectStatus", "");
                                        // Clears CorrectStatus for the employee after a real run
                                        // has processed him; a failure or a simulation leaves it
                                        // pending.
                                        if (valid && !simulate)
                                        {
                                            var _dataupdate15 = PY_DBACCESS.Instance.getData("PHRPA0015", _data15Key, null, _data15Value, PY_DBACCESS.Action.Update, ref msg, _pgmod);
                                        }
                                    }

                                    // Email is sent only when EmailParam is "1", after every
                                    // employee has been processed.
                                    if (EmailParam == "1")
                                        SendEmail(payGroup, period, _pgmod);

                                    // The run row gets its start time and the final success and
                                    // error counts; result.success stays true here even when some
                                    // employees failed.
                                    PY_GETDATA.Instance.updatePHRPYTR0303(iCount, thisDay, sukses, gagal, _pgmod, ref msg);

                                    // PY0000 is returned as the run message in both real and
                                    // simulated runs.
                                    msg = GetMessage.Get("PY0000", _pgmod.LangId);
                                    result.message = msg;
                                }
                               
                            }
                        }

                    }


                }

            }
        }
    }
}

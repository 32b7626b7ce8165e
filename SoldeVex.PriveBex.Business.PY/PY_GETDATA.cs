/*
 * Builds prefix-coded filter and field dictionaries for payroll tables and hands them to
 * PY_DBACCESS. One method reads a payroll period's start and end dates, and the others update a
 * run's status, timings and employee counts. Keys begin with the operator or type code that
 * PY_DBACCESS expects, mostly 0 for Equal filters and VarChar fields. Updates go through
 * updateData, so an error inside the update lands in the caller's SolreraMessage instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;
using SoldeVex.PriveBex.Core.Util;

namespace SoldeVex.PriveBex.Business.PY
{
    public class PY_GETDATA
    {
        /// <summary>
        /// Creates a PY_GETDATA on first read and keeps it in this object's field, the same way
        /// PY_DBACCESS.Instance does.
        /// </summary>
        public PY_GETDATA Instance
        {
            get { if (instance == null) instance = new PY_GETDATA(); return instance; }
        }
        /// <summary>
        /// Calls go through this field's Instance property, which creates one more PY_DBACCESS
        /// inside it on first use.
        /// </summary>
        private PY_DBACCESS PY_DBACCESS = new PY_DBACCESS();
        private PY_GETDATA instance = null;

        public PY_GETDATA()
        {

        }

        /// <summary>
        /// Returns through the ref strings the StartDate of the row with the lowest Month and the
        /// EndDate of the row with the highest Month for the given period and year. Month is
        /// ordered as text, and with no matching rows both outputs become null. The two-argument
        /// getData discards its message, so a failed read also gives nulls.
        /// </summary>
        public void getPayrollDateYear(string _payroll_period, string _year, ref string _start_period, ref string _end_period)
        {
            Dictionary<string, Object> _param = new Dictionary<string, Object>();
            _param.Add("0PayrollPeriod", _payroll_period);
            _param.Add("0Year", _year);
            IEnumerable<Dictionary<string, Object>> data = PY_DBACCESS.Instance.getData("PHRPYTRPAYPERIOD", _param);
            _start_period = data.OrderBy(x => x["Month"] as string).Select(x => x["StartDate"] as string).FirstOrDefault();
            _end_period = data.OrderByDescending(x => x["Month"] as string).Select(x => x["EndDate"] as string).FirstOrDefault();
        }

        //UPDATE STATUS------------------------------------------------------------------------------------------
        public void updatePHRPYTR0304(long _Id, string _EmpID, string _Period, string _Status, string _Notes,
            DateTime _Start, DateTime _End, UserData _user, ref SolreraMessage _msg)
        {
            Dictionary<string, Object> _param = new Dictionary<string, Object>();
            Dictionary<string, Object> _data = new Dictionary<string, Object>();

            _param.Add("0ID", _Id);
            _param.Add("0EmployeeID", _EmpID);
            // _Period is read as four year characters followed by two month characters; a string
            // shorter than six characters throws here, before any update.
            _param.Add("0PeriodMonth", _Period.Substring(4, 2));
            _param.Add("0PeriodYear", _Period.Substring(0, 4));

            // ID is also written back as an Integer field (prefix 1), while the other fields go as
            // VarChar.
            _data.Add("1ID", _Id);
            _data.Add("0EmployeeID", _EmpID);
            _data.Add("0PeriodMonth", _Period.Substring(4, 2));
            _data.Add("0PeriodYear", _Period.Substring(0, 4));
            _data.Add("0RunStatus", _Status);
            _data.Add("0Notes", _Notes);
            
            // Duration is the seconds from start to end, rounded to two decimals; for example,
            // 90.456 s gives "90.46".
            double duration = (_End - _Start).TotalSeconds;

            _data.Add("0TimeStart", DateConverter.Instance.DatetimeToDateStrDB14(_Start));
            _data.Add("0TimeEnd", DateConverter.Instance.DatetimeToDateStrDB14(_End));
            _data.Add("0Duration", Math.Round(duration,2).ToString());

            PY_DBACCESS.Instance.updateData("PHRPYTR0304", _data, _param, _user, ref _msg);
        }

        public void updatePHRPYTR0303(long _Id, DateTime _StTime, int _EmpS, int _EmpE, UserData _user, ref SolreraMessage _msg)
        {
            Dictionary<string, Object> _param = new Dictionary<string, Object>();
            Dictionary<string, Object> _data = new Dictionary<string, Object>();

            _param.Add("0ID", _Id);
            // Rows are matched on both the ID and the current user's name.
            _param.Add("0UserID", _user.UserName);
            
            DateTime now = DateTime.Now;
            // Duration is measured from _StTime to now and rounded up to whole seconds, so 12.1 s
            // is stored as "13"; the row is also marked with status F.
            double duration = (now-_StTime).TotalSeconds;

            _data.Add("0TimeEnd", DateConverter.Instance.DatetimeToDateStrDB14(now));
            _data.Add("0Duration", Math.Ceiling(duration).ToString());
            _data.Add("0Status", "F");
            _data.Add("0EmployeeSuccess", _EmpS.ToString());
            _data.Add("0EmployeeError", _EmpE.ToString());

            PY_DBACCESS.Instance.updateData("PHRPYTR0303", _data, _param, _user, ref _msg);
        }

        public void updateTotalEmpPHRPYTR0303(long _Id, int TotalEmp, UserData _user, ref SolreraMessage _msg)
        {
            Dictionary<string, Object> _param = new Dictionary<string, Object>();
            Dictionary<string, Object> _data = new Dictionary<string, Object>();

            _param.Add("0ID", _Id);
            _param.Add("0UserID", _user.UserName);
            
             // Sets status S together with the employee total, using the same ID and user filter.
             _data.Add("0Status", "S");
             _data.Add("0EmployeeTotal", TotalEmp.ToString());

            PY_DBACCESS.Instance.updateData("PHRPYTR0303", _data, _param, _user, ref _msg);
        }

        public void updateFinishEmpPHRPYTR0303(long _Id, int TotalEmp, int _EmpS, int _EmpE, UserData _user, ref SolreraMessage _msg)
        {
            Dictionary<string, Object> _param = new Dictionary<string, Object>();
            Dictionary<string, Object> _data = new Dictionary<string, Object>();

            _param.Add("0ID", _Id);
            _param.Add("0UserID", _user.UserName);

            // Only the three counters are sent; no status or time field is included.
            _data.Add("0EmployeeRunning", TotalEmp.ToString());
            _data.Add("0EmployeeSuccess", _EmpS.ToString());
            _data.Add("0EmployeeError", _EmpE.ToString());

           

            PY_DBACCESS.Instance.updateData("PHRPYTR0303", _data, _param, _user, ref _msg);
        }

          
    }
}

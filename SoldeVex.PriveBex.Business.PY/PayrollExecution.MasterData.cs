/*
 * Loads the master data used by a payroll calculation run into public lists of row dictionaries,
 * fetched through PayrollDataAccess. Callers set period and the employee ID filters, then call
 * InitPayrollMD once to load date-bounded tables shared by the run. For each employee they call
 * InitPayrollPersonalMD, which replaces the per-employee lists. Each query gets a small dictionary
 * of prefixed keys holding the payroll start and end dates and, where needed, employee IDs.
 * CreateLog builds the tree nodes for the run log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Core.Application.Message;

namespace SoldeVex.PriveBex.Business.PY
{
    /// <summary>
    /// 建立薪資試算計算執行前主擋案
    /// </summary>
    public partial class PayrollExecution
    {
        //薪資查詢參數條件
        public String period { get; set; }

        //員工參數條件
        public String employeeIDStart { get; set; }
        public String employeeIDEnd { get; set; }


        /// <summary>
        /// Filled once per run by InitPayrollMD.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> PHRPYCU0300_, PHRPYCU0310, PHRPYCU0311, 
                             PHRPA0001, PHRPA0002, PHRPA0003, PHRPA0015, PCMEPEMPSTAT;

        /// <summary>
        /// Filled by InitPayrollPersonalMD; each call overwrites the lists of the previous
        /// employee.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> PHRPA0004, PHRPA0005, PHRPA0016,PHRPA0018,
                             PHRPA0019,PHRPA0022, PHRPA0025, PHRPA0032,PHRPA0033,PHRPA0034,
                             PHRPA0035,PHRPA0039, PHRPA0125;


        /// <summary>
        /// 初始化設定薪資試算會用到的主參數
        /// </summary>
        /// <param name="PayrollPeriodType">薪資區間類別</param>
        public void InitPayrollMD(String PayrollPeriodType)
        {
            string EndDate = "", StartDate = "";
            // The year is the first four characters of period, so period must be set and at least
            // four characters long, or Substring throws.
            PayrollDataAccess.GetPayrollDateYear(PayrollPeriodType, period.Substring(0, 4), ref EndDate, ref  StartDate);

            //查詢薪資參數
            Dictionary<string, object> GPCParams = new Dictionary<string, object>();
            Dictionary<string, object> Params = new Dictionary<string, object>(),
                                       PersonnelParams = new Dictionary<string, object>(),
                                       PayInstanceParams = new Dictionary<string, object>();

            GPCParams.Add("3StartDate", StartDate);
            GPCParams.Add("5EndDate", EndDate);
            PayInstanceParams.Add("0Payroll", "1");
            // PersonnelParams starts with the same two date entries; the employee keys added later
            // differ from them, so Add does not throw a duplicate-key error.
            foreach (var s in GPCParams)
            {
                PersonnelParams.Add(s.Key, s.Value);
            }
            // Only an empty string skips the employee filter; a null ID is not equal to "" and
            // still enters this block.
            if (employeeIDStart != "")
            {
                if (employeeIDEnd != "")
                {
                    Params.Add("3EmployeeID", employeeIDEnd);
                    Params.Add("5EmployeeID", employeeIDStart);
                }
                else
                {
                    // With no end ID, both keys carry the start ID.
                    Params.Add("3EmployeeID", employeeIDStart);
                    Params.Add("5EmployeeID", employeeIDStart);
                }

                foreach (var s in Params)
                {
                    PersonnelParams.Add(s.Key, s.Value);
                }
            }

            // The same Message is passed by reference to each GetData call.
            PHRPYCU0300_ = PayrollDataAccess.GetData("PHRPYCU0300", GPCParams, ref Message).ToList();
            PHRPYCU0310 = PayrollDataAccess.GetData("PHRPYCU0310", GPCParams, ref Message).ToList();
            PHRPYCU0311 = PayrollDataAccess.GetData("PHRPYCU0311", GPCParams, ref Message).ToList();
            
            // This query gets only the "0Payroll" entry, with no dates or employee IDs.
            PCMEPEMPSTAT = PayrollDataAccess.GetData("PCMEPEMPSTAT", PayInstanceParams, ref Message).ToList();

            // These three queries get the dates plus any employee keys, while the three queries
            // above get the dates alone.
            PHRPA0001 = PayrollDataAccess.GetDataSQLScript("PHRPA0001", PersonnelParams).ToList();
            PHRPA0002 = PayrollDataAccess.GetDataSQLScript("PHRPA0002", PersonnelParams).ToList();
            PHRPA0003 = PayrollDataAccess.GetDataSQLScript("PHRPA0003", PersonnelParams).ToList();
            // PHRPA0015 gets only the employee keys and no dates; when employeeIDStart is empty
            // its dictionary is empty.
            PHRPA0015 = PayrollDataAccess.GetDataSQLScript("PHRPA0015", Params).ToList();

            // Each result above was already read into a list by ToList, so clearing the
            // dictionaries here does not change the stored lists.
            GPCParams.Clear(); Params.Clear(); PayInstanceParams.Clear(); PersonnelParams.Clear();
            GPCParams = null; Params = null; PayInstanceParams = null; PersonnelParams = null;
        }


        public void InitPayrollPersonalMD(String _PayrollPeriodType,String _year,String empID)
        {
            SolreraResult res = new SolreraResult();
            string EndDate = "",StartDate = "";
            // Unlike InitPayrollMD, the dates come from GetPayrollDate with the year passed in,
            // not from period.
            res = PayrollDataAccess.GetPayrollDate(_PayrollPeriodType,_year, ref EndDate, ref  StartDate);

            // If the date lookup fails, the employee fails: the lists would still hold the previous
            // employee's records.
            if (!res.success) throw new Exception("No payroll dates for " + _PayrollPeriodType + " " + _year);


            Dictionary<string, object> PersonnelParams = new Dictionary<string, object>();

            PersonnelParams.Add("3StartDate", StartDate);
            PersonnelParams.Add("5EndDate", EndDate);
            // Every query in this method is limited to the single employee ID given.
            PersonnelParams.Add("0EmployeeID", empID);

            PHRPA0004 = PayrollDataAccess.GetDataSQLScript("PHRPA0004", PersonnelParams).ToList();
            PHRPA0005 = PayrollDataAccess.GetDataSQLScript("PHRPA0005", PersonnelParams).ToList();
            PHRPA0016 = PayrollDataAccess.GetDataSQLScript("PHRPA0016", PersonnelParams).ToList();
            PHRPA0018 = PayrollDataAccess.GetDataSQLScript("PHRPA0018", PersonnelParams).ToList();
            PHRPA0019 = PayrollDataAccess.GetDataSQLScript("PHRPA0019", PersonnelParams).ToList();
            PHRPA0025 = PayrollDataAccess.GetDataSQLScript("PHRPA0025", PersonnelParams).ToList();
            PHRPA0032 = PayrollDataAccess.GetDataSQLScript("PHRPA0032", PersonnelParams).ToList();
            PHRPA0033 = PayrollDataAccess.GetDataSQLScript("PHRPA0033", PersonnelParams).ToList();
            PHRPA0034 = PayrollDataAccess.GetDataSQLScript("PHRPA0034", PersonnelParams).ToList();
            PHRPA0035 = PayrollDataAccess.GetDataSQLScript("PHRPA0035", PersonnelParams).ToList();
            PHRPA0039 = PayrollDataAccess.GetDataSQLScript("PHRPA0039", PersonnelParams).ToList();
            PHRPA0125 = PayrollDataAccess.GetDataSQLScript("PHRPA0125", PersonnelParams).ToList();
            PHRPA0022 = PayrollDataAccess.GetDataSQLScript("PHRPA0022", PersonnelParams).ToList();
            PersonnelParams.Clear(); PersonnelParams = null;

        }


        /// <summary>
        /// Builds a leaf node for the payroll log tree; children is an empty list rather than null,
        /// so callers can add to it directly.
        /// </summary>
        public PY_Contract.PayrollLog CreateLog(String text,String iconCls)
        {
            PY_Contract.PayrollLog log = new PY_Contract.PayrollLog();
            log.text = text;
            log.iconCls = iconCls;
            log.children = new List<PY_Contract.PayrollLog>();
            log.leaf = true;
            return log;
        }
   }

}

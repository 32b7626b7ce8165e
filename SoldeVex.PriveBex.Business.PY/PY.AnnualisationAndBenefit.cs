/*
 * Works out annualisation figures and prorated benefit wage types for one employee's payroll.
 * GetVariablePenyetahunan uses the employee's assignments, tax office records and the payroll
 * control's retro limit to find where annualisation starts, how many months it spans and which
 * month comes before it, all returned through ref parameters. GetNextDateInPeriod steps a date
 * forward by a fixed interval and reports the last step that lands inside a period, plus how many
 * steps did. GetBenefitDataWT matches active benefits to calculation rows and appends prorated
 * employer and employee wage types from GetProrateBenefit to _PYWT. Dates are yyyyMMdd strings
 * compared as strings.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Data;
using SoldeVex.PriveBex.Core.Util;
using System.Linq;
#endregion

namespace SoldeVex.PriveBex.Business.PY
{
    #region Class PY
    public partial class PY
    {
        /// <summary>
        /// Sets varPenyetahunan to the number of months to annualise over, awalPenyetahunan to the
        /// yyyyMMdd start of that span, and monthBeforeAwalPenyetahunan to the two-digit month
        /// before that start.
        /// </summary>
        private void GetVariablePenyetahunan(PY_Contract.PayrollDataUser payUser, string periodPay, string periodRun,
           ref int varPenyetahunan, ref string awalPenyetahunan, ref string monthBeforeAwalPenyetahunan)
        {
            string curDate = DateConverter.Instance.DatetimeToDateStrDB8(DateTime.Today);
            // periodPay and periodRun are yyyyMM values, so appending "01" gives the first day of
            // the month, and adding one month then subtracting one day gives its last day.
            DateTime stPeriodPay = DateConverter.Instance.DateStrDB8ToDatetime(periodPay + "01");
            DateTime endPeriodPay = (stPeriodPay.AddMonths(1)).AddDays(-1);
            string stPeriodPayStr = DateConverter.Instance.DatetimeToDateStrDB8(stPeriodPay);
            string endPeriodPayStr = DateConverter.Instance.DatetimeToDateStrDB8(endPeriodPay);
            DateTime stPeriodRun = DateConverter.Instance.DateStrDB8ToDatetime(periodRun + "01");
            DateTime endPeriodRun = (stPeriodRun.AddMonths(1)).AddDays(-1);
            string stPeriodRunStr = DateConverter.Instance.DatetimeToDateStrDB8(stPeriodRun);
            string endPeriodRunStr = DateConverter.Instance.DatetimeToDateStrDB8(endPeriodRun);

            List<Dictionary<string, object>> dataAssignmentReverseAwalToPeriod = new List<Dictionary<string, object>>();
            // Keeps the employee's assignments that overlap the run month. Dates are compared as
            // yyyyMMdd strings.
            dataAssignmentReverseAwalToPeriod = PHRPA0002.AsParallel().Where(x => x["EmployeeID"].ToString() == payUser.EmpID && string.Compare(x["EndDate"].ToString(), stPeriodRunStr) >= 0 && string.Compare(x["StartDate"].ToString(), endPeriodRunStr) <= 0).ToList();

            // Picks an assignment that also overlaps the pay month. It is null when none does, and
            // then neither the movement reason nor the hire/termination month is read from it.
            var empAssignmentCurDate = dataAssignmentReverseAwalToPeriod.AsParallel().Where(x => string.Compare(x["StartDate"].ToString(), endPeriodPayStr) <= 0 && string.Compare(x["EndDate"].ToString(), stPeriodPayStr) >= 0).FirstOrDefault();

            string awalTahun = periodRun.Substring(0, 4) + "0101";

            // Sorting newest start first makes index 0 the latest assignment, so the loop below
            // moves back in time.
            dataAssignmentReverseAwalToPeriod = dataAssignmentReverseAwalToPeriod.AsParallel().Where(x => string.Compare(x["EndDate"].ToString(), awalTahun) >= 0).OrderByDescending(x => x["StartDate"].ToString()).ToList();

            // First throws when the list is empty, so the employee needs at least one assignment
            // overlapping the run month.
            var dataAssignmentLastStartTaxOffice = dataAssignmentReverseAwalToPeriod.First();

            // Fallback tax office, taken from the first office record overlapping the run month.
            // It is used only when an assignment's own TaxOffice is blank.
            string taxOffice = PCMEPEMPOFF.AsParallel().Where(x => string.Compare(x["EndDate"].ToString(), stPeriodRunStr) >= 0 && string.Compare(x["StartDate"].ToString(), endPeriodRunStr) <= 0).Select(x => x["TaxOffice"].ToString()).FirstOrDefault();

            if (!string.IsNullOrWhiteSpace(dataAssignmentLastStartTaxOffice["TaxOffice"].ToString()))
            {
                taxOffice = dataAssignmentLastStartTaxOffice["TaxOffice"].ToString();
            }

            // Walks back through older assignments while their tax office matches the latest one.
            // It stops at the first change, so dataAssignmentLastStartTaxOffice ends as the
            // earliest assignment in that unbroken block. For offices A, A, B from newest to
            // oldest, it stops on the second A.
            for (int i = 1; i < dataAssignmentReverseAwalToPeriod.Count; i++)
            {
                var tempTaxOffice = PCMEPEMPOFF.AsParallel().Where(x => string.Compare(x["EndDate"].ToString(), stPeriodRunStr) >= 0 && string.Compare(x["StartDate"].ToString(), endPeriodRunStr) <= 0)
                                            .Select(x => x["TaxOffice"].ToString()).FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(dataAssignmentReverseAwalToPeriod.ElementAt(i)["TaxOffice"].ToString()))
                {
                    tempTaxOffice = dataAssignmentReverseAwalToPeriod.ElementAt(i)["TaxOffice"].ToString();
                }
                if (tempTaxOffice.CompareTo(taxOffice) != 0)
                {
                    break;
                }

                dataAssignmentLastStartTaxOffice = dataAssignmentReverseAwalToPeriod.ElementAt(i);
            }

            // RetroLimitation holds a yyyyMM value and gains "01" to become a date; when it is
            // empty, annualisation starts on January 1 of the run year.
            awalPenyetahunan = _payControl["RetroLimitation"].ToString();
            awalPenyetahunan = string.IsNullOrEmpty(awalPenyetahunan) ? awalTahun : awalPenyetahunan + "01";

            var currentAssignment = dataAssignmentReverseAwalToPeriod.AsParallel().Where(x => string.Compare(x["StartDate"].ToString(), endPeriodPayStr) <= 0 && string.Compare(x["EndDate"].ToString(), stPeriodPayStr) >= 0).FirstOrDefault();

            // "12" means the count runs to December unless an end month is taken from the
            // assignment below.
            string monthOfHiringTermination = "12";
            bool hasEmpType = false;
            bool hasHireTermination = false;
            if (currentAssignment != null)
            {
                // An employment type with SCHKZ "5" fixes the result at 12 months, whatever the
                // start date.
                var empTypeObj = empType.Where(x => x["TmpKey"].ToString() == currentAssignment["EmploymentTypeKey"].ToString() && x["SCHKZ"].ToString() == "5").FirstOrDefault();
                if (empTypeObj != null)
                {
                    hasEmpType = true;
                    hasHireTermination = true;
                }
            }

            if (empAssignmentCurDate != null)
            {
                // A movement reason with MASSG "01" or "02" keeps the end month at 12.
                var movementReasonObj = movementReason.Where(x => x["TmpKey"].ToString() == empAssignmentCurDate["ReasonForMovement"].ToString() && (x["MASSG"].ToString() == "01" || x["MASSG"].ToString() == "02")).FirstOrDefault();
                if (movementReasonObj != null)
                    hasHireTermination = true;
            }
            if (!hasHireTermination && empAssignmentCurDate != null)
            {
                // Otherwise the end month is the month of the day before the pay-month assignment
                // starts. For example, a start of 20240701 gives 20240630, so the month is "06".
                monthOfHiringTermination = DateConverter.Instance.DatetimeToDateStrDB8(DateConverter.Instance.DateStrDB8ToDatetime(empAssignmentCurDate["StartDate"].ToString()).AddDays(-1)).Substring(4, 2);
            }

            // The count includes both end months. Starting in 01 with end month 06 gives 1 + 6 - 1
            // = 6; with end month 12 it gives 12.
            varPenyetahunan = hasEmpType ? 12 : 1 + int.Parse(monthOfHiringTermination) - int.Parse(awalPenyetahunan.Substring(4, 2));

            // When the current tax office block began after the annualisation start, counting
            // restarts from that block's month. A block starting 20240415 with end month 12 gives
            // 1 + 12 - 4 = 9, and the start becomes 20240401.
            if (string.Compare(dataAssignmentLastStartTaxOffice["StartDate"].ToString(), awalPenyetahunan) > 0)
            {
                varPenyetahunan = hasEmpType ? 12 : 1 + int.Parse(monthOfHiringTermination) - int.Parse(dataAssignmentLastStartTaxOffice["StartDate"].ToString().Substring(4, 2));
                awalPenyetahunan = dataAssignmentLastStartTaxOffice["StartDate"].ToString().Substring(0, 6) + "01";
            }

            // For example, a start of 20240101 gives "12", because subtracting one month crosses
            // into the previous year.
            monthBeforeAwalPenyetahunan = DateConverter.Instance.DatetimeToDateStrDB8(DateConverter.Instance.DateStrDB8ToDatetime(awalPenyetahunan).AddMonths(-1)).Substring(4, 2);
        }

        /// <summary>
        /// Steps forward from date by duration units ("D", "W", "M" or "Y") until the step reaches
        /// endPeriod, and stops after one step when repeatable is false. The start date itself is
        /// never counted. It returns the last stepped date within the period, or "" if there is
        /// none.
        /// </summary>
        private string GetNextDateInPeriod(string period, string date, string startPeriod, string endPeriod, string unit, int duration, bool repeatable, ref decimal number)
        {
            DateTime curDate = DateConverter.Instance.DateStrDB8ToDatetime(date);
            string dateResult = date;
            int minusDay = 0;
            int plusDay = 0;
            // If date already falls on or after endPeriod, the loop does not run, number becomes 0
            // and "" is returned.
            while (string.Compare(date, endPeriod) < 0)
            {
                if (unit == "D")
                {
                    curDate = curDate.AddDays(duration);
                }
                else if (unit == "W")
                {
                    curDate = curDate.AddDays(duration * 7);
                }
                else if (unit == "M")
                {
                    curDate = curDate.AddMonths(duration);
                }
                else if (unit == "Y")
                {
                    curDate = curDate.AddYears(duration);
                }
                else
                {
                    // An unknown unit returns at once and leaves number unchanged.
                    return "";
                }
                date = DateConverter.Instance.DatetimeToDateStrDB8(curDate);

                // minusDay counts steps that land before the period. plusDay counts steps that
                // land on or before its end. Their difference is the number of steps inside the
                // period.
                if (string.Compare(date, startPeriod) < 0)
                {
                    minusDay++;
                }
                if (string.Compare(date, endPeriod) <= 0)
                {
                    plusDay++;
                    dateResult = date;
                }
                if (repeatable == false)
                {
                    break;
                }
            }
            // Example: date 20240115, monthly, start 20240301, end 20240331. The steps land on
            // 0215 (before the period), 0315 (inside) and 0415 (past the end). So number = 2 - 1 =
            // 1 and 20240315 is returned.
            number = plusDay - minusDay;
            if (string.Compare(startPeriod, dateResult) <= 0 &&
                string.Compare(dateResult, endPeriod) <= 0 && number > 0)
            {
                return dateResult;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Uses the active benefits flagged as basic-pay benefits that overlap the period. Each
        /// matching calculation row can add up to two prorated wage types to _PYWT, one for
        /// employer and one for employee.
        /// </summary>
        private void GetBenefitDataWT(PY_Contract.PayrollDataUser EmpData, string startPeriod, string endPeriod, bool thereHiring,
            bool thereTermination, string startActiveAssignment, string endActiveAssignment, List<Dictionary<string, object>> empAssignment,
            List<PY_Contract.PersonalWorkShedule> personalWorkShedule, List<PY_Contract.PersonalWorkShedule> personalWorkSheduleProrate,
            List<PY_Contract.PersonalWorkShedule> personalWorkSheduleAlongYear, List<PY_Contract.PersonalWorkShedule> personalWorkSheduleAlongYearProrate, List<PY_Contract.PersonalWorkShedule> personalWorkSheduleAlongYearProrate_base,
            ref List<PY_Contract.WageType> wtData, ref PY_Contract.PayrollLog log, ref List<PY_Contract.WageType> _PYWT)
        {
            // Note : fungsi ini akan mengambil WT yang perlu di prorate (benapen)

            // cari benefit pada tabel BENCAL
            var empBenefit = PHRPA0022.AsParallel().Where(x => x["InactiveEmployee"].ToString() != "X" && x["BasicPayBenefit"].ToString() == "X" &&
            string.Compare(x["EndDate"].ToString(), startPeriod) >= 0 && string.Compare(x["StartDate"].ToString(), endPeriod) <= 0);

            foreach (var _empBenefit in empBenefit)
            {
                // Matching calculation rows must overlap the benefit's own dates, share its AEBEN
                // plan, and not be flagged NoPayroll or CancelPayroll.
                var benefit = PHRPYBENCAL.AsParallel().Where(x =>
                    x["NoPayroll"] != "X" && x["CancelPayroll"] != "X" &&
                    string.Compare(x["EndDate"].ToString(), _empBenefit["StartDate"].ToString()) >= 0 && string.Compare(x["StartDate"].ToString(), _empBenefit["EndDate"].ToString()) <= 0 &&
                    x["AEBEN"].ToString() == _empBenefit["AEBEN"].ToString());

                if (benefit.Count() == 0) // tidak ada benefit pada BENCAL
                {
                    continue;
                }

                foreach (var _benCal in benefit)
                {
                    string _WTCheckEP;
                    string _WTCheckER;
                    // NWTPeranusahaan gives the key of the base wage type whose amount is
                    // prorated. Without a configured code, or if that wage type is missing from
                    // wtData, the row is skipped.
                    string _WTCheck = wageTypesConf.AsParallel().Where(a => a["TmpKey"].ToString() == _benCal["NWTPeranusahaan"].ToString()).
                        Select(a => a["WageTypeDefinition"].ToString()).FirstOrDefault();

                    if (string.IsNullOrEmpty(_WTCheck))
                    {
                        continue;
                    }

                    var baseWT = wtData.AsParallel().Where(a => a.Code == _WTCheck).FirstOrDefault();

                    if (baseWT == null)
                    {
                        continue;
                    }

                    // tipe tunjangan
                    decimal monthlyAmount = baseWT.Amount;

                    _WTCheckEP = wageTypesConf.AsParallel().Where(a => a["TmpKey"].ToString() == _benCal["NWTPsrhaan"].ToString()).
                        Select(a => a["WageTypeDefinition"].ToString()).FirstOrDefault();
                    // TryParse leaves a percentage at 0 when the text does not parse, so the row
                    // is still processed with a zero rate.
                    decimal.TryParse(_benCal["EmployerPercentage"].ToString(), out decimal _ampersEmployer);
                    decimal.TryParse(_benCal["EmployeePercentage"].ToString(), out decimal _ampersEmployee);
                    _WTCheckER = wageTypesConf.AsParallel().Where(a => a["TmpKey"].ToString() == _benCal["NWTKaryawan"].ToString()).
                        Select(a => a["WageTypeDefinition"].ToString()).FirstOrDefault();

                    PY_Contract.WageType prorateBenefit = new PY_Contract.WageType();
                    PY_Contract.WageType prorateBenefitEE = new PY_Contract.WageType();

                    // insert data tunjangan
                    if (!string.IsNullOrEmpty(_WTCheckEP))
                    {
                        // The NWTPsrhaan code is paired with EmployerPercentage. Both calls share
                        // the same base amount, schedules and assignment window, and differ only
                        // in wage type code and percentage.
                        prorateBenefit = GetProrateBenefit(thereHiring, thereTermination, startPeriod, endPeriod, startActiveAssignment, endActiveAssignment, _WTCheckEP, _ampersEmployer, monthlyAmount, _benCal, empAssignment, personalWorkShedule,
                            personalWorkSheduleProrate, personalWorkSheduleAlongYear, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base);
                        _PYWT.Add(prorateBenefit);
                    }

                    if (!string.IsNullOrEmpty(_WTCheckER))
                    {
                        // The NWTKaryawan code is paired with EmployeePercentage and is added only
                        // when that code resolves.
                        prorateBenefitEE = GetProrateBenefit(thereHiring, thereTermination, startPeriod, endPeriod, startActiveAssignment, endActiveAssignment, _WTCheckER, _ampersEmployee,
                            monthlyAmount, _benCal, empAssignment, personalWorkShedule, personalWorkSheduleProrate, personalWorkSheduleAlongYear, personalWorkSheduleAlongYearProrate, personalWorkSheduleAlongYearProrate_base);

                        _PYWT.Add(prorateBenefitEE);
                    }
                }
            }
        }
    }
    #endregion
}

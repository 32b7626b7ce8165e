/*
 * Replaces one employee's payroll results for a single run period in four tables, by deleting the
 * stored rows that match a period filter and inserting rows built from in-memory data.
 * SavePayrollData splits PeriodRun into year and month and builds one WhereClause list. It then
 * works through the header, detail, cumulative and retro tables in that fixed order. For each
 * table it reads the matching rows with db.GetData, saves them as deletions, then saves the new
 * rows through a SolreraDataTable. The first Save that reports an error ends the method with a
 * PY0017 warning naming that table, so earlier tables keep their new rows and later ones are not
 * touched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Data.Access;
using SoldeVex.PriveBex.Data.Core;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PY
    {
        /// <summary>
        /// Returns a Warning built from PY0017 with the Save error appended when a Save reports an
        /// error, or a PY0017 message carrying the exception text when the try block throws.
        /// PayrollRetroData is written as given, while the other three sources come from
        /// PayrollDataUser and are filtered to the run period.
        /// </summary>
        internal SolreraMessage SavePayrollData(PayrollDataUser PayrollDataUser, List<PHRPYTR0301RET> PayrollRetroData, UserData User) 
        {
            // The message starts as Information. The catch block and every failed Save replace it,
            // and it is returned as it is when all four tables succeed.
            var message = new SolreraMessage { type = MessageType.Information };
            // tableTitle names the stage being processed and is the parameter of every PY0017
            // message, including the one built in the catch block. TableName selects the database
            // table for each stage.
            string tableTitle = "", TableName = "";
            // insertError is passed by ref to every Save call and tested after each one; a
            // nonempty value stops the method at that point.
            var insertError = string.Empty;
            #region Set Common Condition
            // PeriodRun is read as year then month: "202403" gives periodYear "2024" and
            // periodMonth "03". A value shorter than six characters makes Substring throw here,
            // before the try block, so that exception reaches the caller instead of becoming a
            // PY0017 message.
            var periodMonth = PayrollDataUser.PeriodRun.Substring(4, 2);
            var periodYear = PayrollDataUser.PeriodRun.Substring(0, 4);
            // The same filter is built once for the header and reused for the detail, cumulative
            // and retro tables (the retro one without its pay month). Changing it changes which
            // rows are removed from all four tables.
            var where = new List<WhereClause>();
            var newRow = new List<Dictionary<string, object>>();
            #endregion
            // Everything from here on is inside one try block, so an exception in any stage,
            // including GetTableStructure or GetData, skips the remaining stages and becomes a
            // PY0017 message.
            try
            {
                #region Header
                tableTitle = "Header";
                TableName = "PHRPYTR0300";

                #region Prepare Data

                // The table object carries the column structure read from the database for
                // TableName and is used for both the delete Save and the insert Save of this
                // stage.
                var table = new SolreraDataTable(db, TableName) { FieldStructure = db.GetTableStructure(TableName).ToList() };
                // Only header rows whose pay and run month and year all equal the run period are
                // kept; the employee is not checked here. AsParallel does not keep source order,
                // so these rows may be inserted in any order.
                var queResult = PayrollDataUser.payHeaderData.AsParallel().Where(x => x.PayPeriodMonth == periodMonth && x.PayPeriodYear == periodYear && x.RunPeriodMonth == periodMonth && x.RunPeriodYear == periodYear).ToList();

                where.Clear();
                where.Add(new WhereClause { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = PayrollDataUser.EmpID });
                where.Add(new WhereClause { FieldName = "PayPeriodMonth", Operator = WhereClauseOperator.Equal, TargetValue = periodMonth });
                where.Add(new WhereClause { FieldName = "PayPeriodYear", Operator = WhereClauseOperator.Equal, TargetValue = periodYear });
                where.Add(new WhereClause { FieldName = "RunPeriodMonth", Operator = WhereClauseOperator.Equal, TargetValue = periodMonth });
                where.Add(new WhereClause { FieldName = "RunPeriodYear", Operator = WhereClauseOperator.Equal, TargetValue = periodYear });
                // The delete filter matches employee, pay month and year, run month and run year:
                // the rows the save below writes again, and no other pay month's.
                var deletedData = db.GetData(TableName, where);

                #endregion

                #region Delete Data

                // When no stored rows match, the delete Save is skipped and the stage goes
                // straight to inserting.
                if (deletedData.Count() > 0)
                {
                    table.DeleteDataRows = deletedData.ToList();
                    // After this Save the delete list is emptied through the cast, since it is the
                    // List made by ToList above. This matters because the same table object is
                    // saved again below with the new rows.
                    table.Save(User.Token, ref insertError);
                    ((List<Dictionary<string, object>>)table.DeleteDataRows).Clear();
                    // return Error
                    if (!string.IsNullOrEmpty(insertError))
                    {
                        // A failed delete returns before this stage's insert and before any later
                        // table, and the stages already done stay as saved.
                        message = GetMessage.GetMessageWithParam("PY0017", User.LangId, tableTitle);
                        message.type = MessageType.Warning;
                        message.text += insertError;
                        return message;
                    }
                }
                #endregion

                #region Save Data

                // newRow is shared by all four stages and cleared before each one fills it; each
                // dictionary's keys are the column names of the target table.
                newRow.Clear();
                foreach (var item in queResult)
                {
                    var addRow = new Dictionary<string, object>();
                    addRow.Add("EmployeeID", item.EmployeeID);
                    addRow.Add("PayPeriodMonth", item.PayPeriodMonth);
                    addRow.Add("PayPeriodYear", item.PayPeriodYear);
                    addRow.Add("RunPeriodMonth", item.RunPeriodMonth);
                    addRow.Add("RunPeriodYear", item.RunPeriodYear);
                    addRow.Add("SplitIndicator", item.SplitIndicator);
                    addRow.Add("StartDate", item.StartDate);
                    addRow.Add("EndDate", item.EndDate);
                    addRow.Add("DataStatus", item.DataStatus);
                    addRow.Add("CompanyID", item.CompanyID);
                    addRow.Add("CostCenter", item.CostCenter);
                    addRow.Add("EmployeeArea", item.EmployeeArea);
                    addRow.Add("EmployeeOffice", item.EmployeeOffice);
                    addRow.Add("EmployeeStatus", item.EmployeeStatus);
                    addRow.Add("EmployeeType", item.EmployeeType);
                    addRow.Add("EmployeeSubType", item.EmployeeSubType);
                    addRow.Add("PayrollGroup", item.PayrollGroup);
                    addRow.Add("Organization", item.Organization);
                    addRow.Add("Position", item.Position);
                    addRow.Add("Job", item.Job);
                    addRow.Add("PayrollType", item.PayrollType);
                    addRow.Add("PayrollClass", item.PayrollClass);
                    addRow.Add("PayrollGrade", item.PayrollGrade);
                    addRow.Add("PayrollArea", item.PayrollArea);
                    addRow.Add("PayrollCurrency", item.PayrollCurrency);
                    addRow.Add("PayrollCurrencyRate", item.PayrollCurrencyRate);
                    addRow.Add("CreateBy", item.CreateBy);
                    addRow.Add("CreateDate", item.CreateDate);
                    addRow.Add("ChangeBy", item.ChangeBy);
                    addRow.Add("ChangeDate", item.ChangeDate);
                    newRow.Add(addRow);
                }

                // NewDataRows gets a copy of newRow, so clearing newRow in the next stage does not
                // change this list. If no row matched the period, an empty list is still saved.
                table.NewDataRows = newRow.ToList();
                table.Save(User.Token, ref insertError);
                // return Error
                if (!string.IsNullOrEmpty(insertError))
                {
                    // A failed insert returns after this stage's stored rows were already removed
                    // by the delete Save above, and the later tables are not processed.
                    message = GetMessage.GetMessageWithParam("PY0017", User.LangId, tableTitle);
                    message.type = MessageType.Warning;
                    message.text += insertError;
                    return message;
                }
                #endregion
                #endregion

                #region Detail
                tableTitle = "Detail";
                TableName = "PHRPYTR0301";

                #region Prepare Data

                // A new table object replaces the header one, so nothing set on the header table
                // carries over to this stage.
                table = new SolreraDataTable(db, TableName) { FieldStructure = db.GetTableStructure(TableName).ToList() };
                // Detail rows use the same period filter as the header rows. Distinct then drops
                // items that are equal under the item type's equality.
                var queResultDetail = PayrollDataUser.monthlyPayroll.AsParallel().Where(x => x.PayPeriodMonth == periodMonth && x.PayPeriodYear == periodYear && x.RunPeriodMonth == periodMonth && x.RunPeriodYear == periodYear).Distinct().ToList();
                // The detail delete reuses the header's filter unchanged: employee, pay month and
                // year, run month and run year.
                deletedData = db.GetData(TableName, where);

                #endregion

                #region Delete Data

                if (deletedData.Count() > 0)
                {
                    table.DeleteDataRows = deletedData.ToList();
                    table.Save(User.Token, ref insertError);
                    ((List<Dictionary<string, object>>)table.DeleteDataRows).Clear();
                    // return Error
                    if (!string.IsNullOrEmpty(insertError))
                    {
                        message = GetMessage.GetMessageWithParam("PY0017", User.LangId, tableTitle);
                        message.type = MessageType.Warning;
                        message.text += insertError;
                        return message;
                    }
                }
                #endregion

                #region Save Data
                newRow.Clear();

                foreach (var item in queResultDetail)
                {
                    var addRow = new Dictionary<string, object>();

                    // Null or empty Rate and Amount become "0" before saving. The assignment
                    // changes the item inside PayrollDataUser.monthlyPayroll itself, so the caller
                    // sees the new value. Only the detail stage applies this default.
                    if(String.IsNullOrEmpty(item.Rate)) item.Rate = "0";
                    if(String.IsNullOrEmpty(item.Amount)) item.Amount = "0";

                    // When isEncrypted is "1", Rate and Amount are stored as the result of
                    // SQLUtil.SEN with a fixed key; any other value stores them unchanged.
                    var _tempRate = (isEncrypted == "1") ? SQLUtil.SEN(item.Rate, "ENCRYPTION_KEY_PLACEHOLDER") : item.Rate;
                    var _tempAmount = (isEncrypted == "1") ? SQLUtil.SEN(item.Amount, "ENCRYPTION_KEY_PLACEHOLDER") : item.Amount;

                    addRow.Add("EmployeeID", item.EmployeeID);
                    addRow.Add("PayPeriodMonth", item.PayPeriodMonth);
                    addRow.Add("PayPeriodYear", item.PayPeriodYear);
                    addRow.Add("RunPeriodMonth", item.RunPeriodMonth);
                    addRow.Add("RunPeriodYear", item.RunPeriodYear);
                    addRow.Add("SplitIndicator", item.SplitIndicator);
                    addRow.Add("WageType", item.WageType);
                    addRow.Add("Number", item.Number);
                    addRow.Add("Rate", _tempRate);
                    addRow.Add("Amount", _tempAmount);
                    addRow.Add("Currency", item.Currency);
                    addRow.Add("Flag", item.Flag);
                    addRow.Add("CreateBy", item.CreateBy);
                    addRow.Add("CreateDate", item.CreateDate);
                    addRow.Add("ChangeBy", item.ChangeBy);
                    addRow.Add("ChangeDate", item.ChangeDate);
                    newRow.Add(addRow);
                }

                // Same insert pattern as the header: copied list, Save, then a PY0017 warning
                // naming Detail on error.
                table.NewDataRows = newRow.ToList();
                table.Save(User.Token, ref insertError);
                // return Error
                if (!string.IsNullOrEmpty(insertError))
                {
                    message = GetMessage.GetMessageWithParam("PY0017", User.LangId, tableTitle);
                    message.type = MessageType.Warning;
                    message.text += insertError;
                    return message;
                }
                #endregion
                #endregion

                #region Cummulation Save Data
                tableTitle = "Cummulation";
                TableName = "PHRPYTR0301CUM";

                #region Prepare Data

                // Cumulative rows are filtered, de-duplicated and deleted exactly like the detail
                // rows, using the same shared filter.
                table = new SolreraDataTable(db, TableName) { FieldStructure = db.GetTableStructure(TableName).ToList() };
                var queResultCum = PayrollDataUser.cumPayroll.AsParallel().Where(x => x.PayPeriodMonth == periodMonth && x.PayPeriodYear == periodYear && x.RunPeriodMonth == periodMonth && x.RunPeriodYear == periodYear).Distinct().ToList();
                deletedData = db.GetData(TableName, where);

                #endregion

                #region Delete Data

                if (deletedData.Count() > 0)
                {
                    table.DeleteDataRows = deletedData.ToList();
                    table.Save(User.Token, ref insertError);
                    ((List<Dictionary<string, object>>)table.DeleteDataRows).Clear();
                    // return Error
                    if (!string.IsNullOrEmpty(insertError))
                    {
                        message = GetMessage.GetMessageWithParam("PY0017", User.LangId, tableTitle);
                        message.type = MessageType.Warning;
                        message.text += insertError;
                        return message;
                    }
                }
                #endregion

                #region Save Data
                newRow.Clear();

                foreach (var item in queResultCum)
                {
                    var addRow = new Dictionary<string, object>();

                    // No "0" default is applied in this stage, so a null or empty Rate or Amount
                    // reaches SQLUtil.SEN or the row as it is.
                    var _tempRate = (isEncrypted == "1") ? SQLUtil.SEN(item.Rate, "ENCRYPTION_KEY_PLACEHOLDER") : item.Rate;
                    var _tempAmount = (isEncrypted == "1") ? SQLUtil.SEN(item.Amount, "ENCRYPTION_KEY_PLACEHOLDER") : item.Amount;

                    addRow.Add("EmployeeID", item.EmployeeID);
                    addRow.Add("PayPeriodMonth", item.PayPeriodMonth);
                    addRow.Add("PayPeriodYear", item.PayPeriodYear);
                    addRow.Add("RunPeriodMonth", item.RunPeriodMonth);
                    addRow.Add("RunPeriodYear", item.RunPeriodYear);
                    addRow.Add("SplitIndicator", item.SplitIndicator);
                    addRow.Add("WageType", item.WageType);
                    addRow.Add("Number", item.Number);
                    addRow.Add("Rate", _tempRate);
                    addRow.Add("Amount", _tempAmount);
                    addRow.Add("Currency", item.Currency);
                    addRow.Add("Flag", item.Flag);
                    addRow.Add("CreateBy", item.CreateBy);
                    addRow.Add("CreateDate", item.CreateDate);
                    addRow.Add("ChangeBy", item.ChangeBy);
                    addRow.Add("ChangeDate", item.ChangeDate);
                    newRow.Add(addRow);
                }

                table.NewDataRows = newRow.ToList();
                table.Save(User.Token, ref insertError);
                // return Error
                if (!string.IsNullOrEmpty(insertError))
                {
                    message = GetMessage.GetMessageWithParam("PY0017", User.LangId, tableTitle);
                    message.type = MessageType.Warning;
                    message.text += insertError;
                    return message;
                }
                #endregion
                #endregion

                #region Retro Save Data
                tableTitle = "Retro";
                TableName = "PHRPYTR0301RET";

                #region Prepare Data

                // The retro table object is built like the others, but its source rows are not
                // de-duplicated.
                table = new SolreraDataTable(db, TableName) { FieldStructure = db.GetTableStructure(TableName).ToList() };
                // Retro rows come from the PayrollRetroData parameter and are not filtered by
                // period. Only the delete is limited by the shared filter, without its pay month:
                // the run month's retro rows of every pay month are written again.
                deletedData = db.GetData(TableName, where.Where(x => x.FieldName != "PayPeriodMonth").ToList());

                #endregion

                #region Delete Data

                if (deletedData.Count() > 0)
                {
                    table.DeleteDataRows = deletedData.ToList();
                    table.Save(User.Token, ref insertError);
                    ((List<Dictionary<string, object>>)table.DeleteDataRows).Clear();
                    // return Error
                    if (!string.IsNullOrEmpty(insertError))
                    {
                        message = GetMessage.GetMessageWithParam("PY0017", User.LangId, tableTitle);
                        message.type = MessageType.Warning;
                        message.text += insertError;
                        return message;
                    }
                }
                #endregion

                #region Save Data
                newRow.Clear();

                // Every item in PayrollRetroData is inserted, whatever its periods or employee. A
                // null list makes this foreach throw, which the catch block turns into a PY0017
                // message naming Retro.
                foreach (var item in PayrollRetroData)
                {
                    var addRow = new Dictionary<string, object>();

                    // As in the cumulative stage, Rate and Amount get no "0" default before the
                    // isEncrypted check.
                    var _tempRate = (isEncrypted == "1") ? SQLUtil.SEN(item.Rate, "ENCRYPTION_KEY_PLACEHOLDER") : item.Rate;
                    var _tempAmount = (isEncrypted == "1") ? SQLUtil.SEN(item.Amount, "ENCRYPTION_KEY_PLACEHOLDER") : item.Amount;

                    addRow.Add("EmployeeID", item.EmployeeID);
                    addRow.Add("PayPeriodMonth", item.PayPeriodMonth);
                    addRow.Add("PayPeriodYear", item.PayPeriodYear);
                    addRow.Add("RunPeriodMonth", item.RunPeriodMonth);
                    addRow.Add("RunPeriodYear", item.RunPeriodYear);
                    addRow.Add("SplitIndicator", item.SplitIndicator);
                    addRow.Add("WageType", item.WageType);
                    addRow.Add("Number", item.Number);
                    addRow.Add("Rate", _tempRate);
                    addRow.Add("Amount", _tempAmount);
                    addRow.Add("Currency", item.Currency);
                    addRow.Add("Flag", item.Flag);
                    addRow.Add("CreateBy", item.CreateBy);
                    addRow.Add("CreateDate", item.CreateDate);
                    addRow.Add("ChangeBy", item.ChangeBy);
                    addRow.Add("ChangeDate", item.ChangeDate);
                    newRow.Add(addRow);
                }

                // This is the last Save; when it succeeds, the method falls through and returns
                // the message still set to Information.
                table.NewDataRows = newRow.ToList();
                table.Save(User.Token, ref insertError);
                // return Error
                if (!string.IsNullOrEmpty(insertError))
                {
                    message = GetMessage.GetMessageWithParam("PY0017", User.LangId, tableTitle);
                    message.type = MessageType.Warning;
                    message.text += insertError;
                    return message;
                }
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                // The catch text is tableTitle, then " $ ", then the message of the exception at
                // most two levels deep. For example, a detail-stage exception wrapping one inner
                // exception that has no inner exception of its own gives "Detail $ " followed by
                // that inner exception's message.
                tableTitle += " $ ";
                tableTitle += ex.InnerException == null ? ex.Message : ex.InnerException.InnerException == null ? ex.InnerException.Message : ex.InnerException.InnerException.Message;
                // Unlike the Save errors, this message keeps the type GetMessageWithParam gives
                // it; no Warning is set here.
                message = GetMessage.GetMessageWithParam("PY0017", User.LangId, tableTitle);
            }

            // Reached only after the retro stage succeeds or after the catch block, since every
            // Save error has already returned above.
            return message;
        }
    }
}

/*
 * Holds the shared data helpers of PayrollDataAccess. The dictionaries callers pass are keyed by a
 * one-character code followed by a field name. setParam turns such keys into filter clauses for
 * the db object, setUpdateField turns them into typed update fields, and setSQLWhereClause turns
 * them into SQL text for the script methods, which open their own DbAccess from configuration.
 * Failures are turned into the shared Result and Message through GetMessageError, and most methods
 * return that shared Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SoldeVex.PriveBex.Data.Access;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollDataAccess
    {
        /// <summary>
        /// GetData, UpdateData and DeleteData go through this object. The two script methods build
        /// a separate DbAccess each time they are called.
        /// </summary>
        IDatabase db;
        /// <summary>
        /// Result and Message are per instance and shared by every method of the partial class.
        /// Some methods replace them at the start, but GetMessageError changes the current objects
        /// in place, so a caller still holding an earlier Result sees that change.
        /// </summary>
        SolreraResult Result;
        SolreraMessage Message;
        public PayrollDataAccess()
        {
            db = DatabaseFactory.Create();
            Result = new SolreraResult();
            Message = new SolreraMessage();
            Result.success = true;
            Message.type = MessageType.Information;
        }
        /// <summary>
        /// Takes the text of the deepest exception, looking at most two levels below Exc. For a
        /// wrapper holding an inner exception that holds another, the innermost exception's message
        /// is used. The shared Message is marked Warning and the shared Result as failed, then that
        /// Result is returned.
        /// </summary>
        public SolreraResult GetMessageError(Exception Exc)
        {
            Message.type = MessageType.Warning;
            Message.text = ((Exc.InnerException == null) ? Exc.Message : (Exc.InnerException.InnerException == null) ? Exc.InnerException.Message : Exc.InnerException.InnerException.Message);
            Result.success = false;
            Result.message = Message;
            return Result;
        }
        /// <summary>
        /// The first character of each key is the operator and the rest is the field name, so "0ID"
        /// means ID equals the value. Codes 0 to 6 mean equal, not equal, less, less or equal,
        /// greater, greater or equal and like. Keys with any other first character are skipped. A
        /// null value or an empty key throws.
        /// </summary>
        public List<WhereClause> setParam(Dictionary<string, object> _param)
        {
            var ListWhereClause = new List<WhereClause>();
            string KeyValue;
            string TargetVal;
            foreach (KeyValuePair<string, object> Param in _param)
            {
                KeyValue = Param.Key.ToString();
                TargetVal = Param.Value.ToString();
                switch (KeyValue.Substring(0, 1))
                {
                    case "0":
                        ListWhereClause.Add(new WhereClause
                        {
                            FieldName = KeyValue.Substring(1, KeyValue.Length - 1),
                            Operator = WhereClauseOperator.Equal,
                            TargetValue = TargetVal
                        });
                        break;
                    case "1":
                        ListWhereClause.Add(new WhereClause { FieldName = KeyValue.Substring(1, KeyValue.Length - 1), Operator = WhereClauseOperator.NotEqual, TargetValue = TargetVal });
                        break;
                    case "2":
                        ListWhereClause.Add(new WhereClause { FieldName = KeyValue.Substring(1, KeyValue.Length - 1), Operator = WhereClauseOperator.Less, TargetValue = TargetVal });
                        break;
                    case "3":
                        ListWhereClause.Add(new WhereClause { FieldName = KeyValue.Substring(1, KeyValue.Length - 1), Operator = WhereClauseOperator.LessEqual, TargetValue = TargetVal });
                        break;
                    case "4":
                        ListWhereClause.Add(new WhereClause { FieldName = KeyValue.Substring(1, KeyValue.Length - 1), Operator = WhereClauseOperator.Greater, TargetValue = TargetVal });
                        break;
                    case "5":
                        ListWhereClause.Add(new WhereClause { FieldName = KeyValue.Substring(1, KeyValue.Length - 1), Operator = WhereClauseOperator.GreaterEqual, TargetValue = TargetVal });
                        break;
                    case "6":
                        ListWhereClause.Add(new WhereClause { FieldName = KeyValue.Substring(1, KeyValue.Length - 1), Operator = WhereClauseOperator.Like, TargetValue = TargetVal });
                        break;
                }
            }
            return ListWhereClause;
        }
        /// <summary>
        /// Builds SQL text from the same codes, using WHERE before the first condition and AND
        /// before the rest. The dictionary {"0PeriodYear":"2024","6Notes":"err"} gives WHERE
        /// PeriodYear = '2024' AND Notes LIKE '%err%', apart from extra spaces.
        /// </summary>
        public string setSQLWhereClause(Dictionary<string, object> _param)
        {
            var sql = "";
            Decimal i = 0;
            foreach (KeyValuePair<string, object> Param in _param)
            {
                // The joining word is written before the code is checked, so every key passed here
                // must start with a code from 0 to 6.
                if (i == 0)
                {
                    sql += "WHERE ";
                }
                else
                {
                    sql += " AND ";
                }
                i++;
                string KeyValue = Param.Key.ToString();
                // Doubling single quotes keeps the value inside its quoted literal: O'Neil becomes
                // 'O''Neil'.
                string TargetVal = Param.Value.ToString().Replace("'", "''");
                string OperatorCode = KeyValue.Substring(0, 1);
                sql += KeyValue.Substring(1, KeyValue.Length - 1) + " ";
                switch (OperatorCode)
                {
                    case "0":
                        sql += " = '" + TargetVal + "'";
                        break;
                    case "1":
                        sql += " <> '" + TargetVal + "'";
                        break;
                    case "2":
                        sql += " < '" + TargetVal + "'";
                        break;
                    case "3":
                        sql += " <= '" + TargetVal + "'";
                        break;
                    case "4":
                        sql += " > '" + TargetVal + "'";
                        break;
                    case "5":
                        sql += " >= '" + TargetVal + "'";
                        break;
                    case "6":
                        // Putting % on both sides matches any value that contains the text.
                        sql += " LIKE '%" + TargetVal + "%'";
                        break;
                }
            }
            return sql;
        }
        /// <summary>
        /// The first character of each key is a type code: 0 String, 1 Int, 2 DateTime, 3 Decimal,
        /// 4 Boolean. Keys with other codes are skipped, and each value is passed on as its string
        /// form. The same prefix means different things here and in setParam, so "1ID" is an Int
        /// field here but not-equal there.
        /// </summary>
        public List<SolreraDataField> setUpdateField(Dictionary<string, object> _data)
        {
            var ListDataField = new List<SolreraDataField>();
            string KeyVal;
            string Val;
            string DataTypeCode;

            foreach (KeyValuePair<string, object> Data in _data)
            {
                KeyVal = Data.Key.ToString();
                Val = Data.Value.ToString();
                DataTypeCode = KeyVal.Substring(0, 1);

                switch (DataTypeCode)
                {
                    case "0":
                        ListDataField.Add(
                        new SolreraDataField
                        {
                            FieldName = KeyVal.Substring(1, KeyVal.Length - 1),
                            FieldDataType = DataType.String,
                            DataValue = Val
                        });
                        break;
                    case "1":
                        ListDataField.Add(new SolreraDataField { FieldName = KeyVal.Substring(1, KeyVal.Length - 1), FieldDataType = DataType.Int, DataValue = Val });
                        break;
                    case "2":
                        ListDataField.Add(new SolreraDataField { FieldName = KeyVal.Substring(1, KeyVal.Length - 1), FieldDataType = DataType.DateTime, DataValue = Val });
                        break;
                    case "3":
                        ListDataField.Add(new SolreraDataField { FieldName = KeyVal.Substring(1, KeyVal.Length - 1), FieldDataType = DataType.Decimal, DataValue = Val });
                        break;
                    case "4":
                        ListDataField.Add(new SolreraDataField { FieldName = KeyVal.Substring(1, KeyVal.Length - 1), FieldDataType = DataType.Boolean, DataValue = Val });
                        break;
                }
            }
            return ListDataField;
        }
        /// <summary>
        /// Runs a raw SELECT built from the table name and the SQL text from setSQLWhereClause, on
        /// a DbAccess made from the "SolreraDataAccess" configuration section, and returns the rows
        /// as dictionaries. If that section is missing, config is null and the call throws before
        /// the try.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> GetDataSQLScript(string TableName, Dictionary<string, object> Param)
        {
            IEnumerable<Dictionary<string, object>> Dict = new List<Dictionary<string, object>>();
            var ListWhereClause = new List<WhereClause>();
            DbParameter[] ListParameter = new DbParameter[0];
            DbParameter[] OutParam = new DbParameter[0];
            string errorMessage = string.Empty;
            StringBuilder _sqlScript = new StringBuilder();
            DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess")
                as SoldeVex.PriveBex.Data.Access.DataConfigSection;
            DbAccess Db = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
            String databaseType = config.DatabaseType.ToString();

            Decimal i = 0;
            String WITHNOLOCKCLAUSE = " WITH (nolock)";
            // The WITH (nolock) table hint is SQL Server syntax, so it is added only when the
            // configured type is "SQLServer".
            if (databaseType != "SQLServer")
            {
                WITHNOLOCKCLAUSE = "";
            }
            try
            {
                String Sql = "SELECT * FROM " + TableName + " " + WITHNOLOCKCLAUSE + " ";
                _sqlScript.Append(Sql);
                if (Param != null && Param.Count() > 0)
                {
                    Sql += this.setSQLWhereClause(Param);
                }

                Dict = Db.ExecuteToDictionary(ListParameter, ref OutParam, Sql, ref errorMessage);
                // DbAccess reports its errors through errorMessage instead of throwing, so a
                // non-empty message is turned into an exception here.
                if (errorMessage != string.Empty) throw new Exception(errorMessage);
            }
            catch (Exception)
            {
                // A failed read is passed on: an empty list would read as no rows.
                throw;
            }
            return Dict;
        }
        /// <summary>
        /// Builds the DELETE the same way as the SELECT above. With a null or empty Param no WHERE
        /// is added, so the statement targets every row of the table.
        /// </summary>
        public SolreraResult DeleteDataSQLScript(string TableName, Dictionary<string, object> Param)
        {
            Result = new SolreraResult { success = true };
            try
            {
                IEnumerable<Dictionary<string, object>> Dict = new List<Dictionary<string, object>>();
                StringBuilder _sqlScript = new StringBuilder();
                DbParameter[] ListParameter = new DbParameter[0];
                DataConfigSection config = System.Configuration.ConfigurationManager.GetSection("SolreraDataAccess")
                    as SoldeVex.PriveBex.Data.Access.DataConfigSection;
                DbAccess Db = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
                String databaseType = config.DatabaseType.ToString();
                String WITHNOLOCKCLAUSE = " WITH (nolock)";
                string errorMessage = string.Empty;
                if (databaseType != "SQLServer")
                {
                    WITHNOLOCKCLAUSE = "";
                }
                String Statement = "DELETE FROM " + TableName + " ";
                _sqlScript.Append(Statement);

                if (Param != null && Param.Count() > 0)
                {
                    Statement += this.setSQLWhereClause(Param);
                }
                Dict = Db.ExecuteToDictionary(ListParameter, ref ListParameter, Statement, ref errorMessage);
            }
            catch (Exception Exc)
            {
                Result = GetMessageError(Exc);
            }
            return Result;
        }
        /// <summary>
        /// A null Param means no filter. On an exception this returns an empty list and sets
        /// Message to a Warning, so a caller can tell a failure from no rows only by checking
        /// Message.type.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> GetData(string TableName, Dictionary<string, object> Param, ref SolreraMessage Message)
        {
            IEnumerable<Dictionary<string, object>> Dict = new List<Dictionary<string, object>>();
            var ListWhereClause = new List<WhereClause>();
            try
            {
                if (Param != null && Param.Count() >= 0)
                {
                    ListWhereClause = this.setParam(Param);
                }
                Dict = db.GetData(TableName, ListWhereClause);
            }
            catch (Exception Exc)
            {
                Message = GetMessageError(Exc).message;
            }
            return Dict;
        }
        /// <summary>
        /// Inserts all the rows in one SaveTableData call using the user's token. Message is reset
        /// first so the check below sees only this save, and any type other than Information fails
        /// the result with that message attached.
        /// </summary>
        public SolreraResult SaveData(string TableName, List<Dictionary<string, object>> ListData, UserData User)
        {
            IEnumerable<Dictionary<string, object>> SavedRows = new List<Dictionary<string, object>>();
            Result = new SolreraResult { success = true };
            Message = new SolreraMessage { type = MessageType.Information };
            try
            {
                SavedRows = InsertData.Instance.SaveTableData(TableName, ListData, ActionSave.Save, User.Token, ref Message);
                if (Message.type != MessageType.Information)
                {
                    Result.message = Message;
                    Result.success = false;
                    return Result;
                }
            }
            catch (Exception Exc)
            {
                Result = GetMessageError(Exc);
            }
            return Result;
        }
        /// <summary>
        /// UpdateParam becomes filter clauses through setParam and UpdateData becomes typed fields
        /// through setUpdateField. A null dictionary leaves its list empty, and that empty list is
        /// still passed to db.UpdateData.
        /// </summary>
        public SolreraResult UpdateData(string TableName, Dictionary<string, object> UpdateData, Dictionary<string, object> UpdateParam)
        {
            Result = new SolreraResult { success = true };
            try
            {
                var ListWhereClause = new List<WhereClause>();
                var ListDataField = new List<SolreraDataField>();
                if (UpdateParam != null && UpdateParam.Count() >= 0)
                {
                    ListWhereClause = this.setParam(UpdateParam);
                }
                if (UpdateData != null && UpdateData.Count() >= 0)
                {
                    ListDataField = this.setUpdateField(UpdateData);
                }
                db.UpdateData(TableName, ListDataField, ListWhereClause);
            }
            catch (Exception Exc)
            {
                Result = GetMessageError(Exc);
            }
            return Result;
        }
        /// <summary>
        /// Param becomes filter clauses through setParam, and a null Param passes an empty list to
        /// db.DeleteData.
        /// </summary>
        public SolreraResult DeleteData(string TableName, Dictionary<string, object> Param)
        {
            Result = new SolreraResult { success = true };
            try
            {
                var ListWhereClause = new List<WhereClause>();
                if (Param != null && Param.Count() >= 0)
                {
                    ListWhereClause = this.setParam(Param);
                }
                db.DeleteData(TableName, ListWhereClause);
            }
            catch (Exception Exc)
            {
                Result = GetMessageError(Exc);
            }
            return Result;
        }
    }
}

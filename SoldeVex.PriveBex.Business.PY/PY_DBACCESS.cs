/*
 * Translates prefix-coded dictionaries into where clauses and typed update fields, then runs get,
 * save, update and delete operations on named tables through an IDatabase from DatabaseFactory,
 * with saves going through InsertData. In each key the first character is a code and the rest is
 * the column name: for filters the code picks a comparison operator, and for update fields it
 * picks a data type. The table-based methods catch exceptions and write the innermost message, up
 * to two levels deep, into a SolreraMessage passed by reference, returning an empty list on
 * failure. getData_SQL and getExecuteDataSQL instead open a DbAccess from the SolreraDataAccess
 * configuration section and run SQL text directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;
using SoldeVex.PriveBex.Data.Access;
using SoldeVex.PriveBex.Core.Security;
using System.Configuration;


namespace SoldeVex.PriveBex.Business.PY
{
    public class PY_DBACCESS
    {
        /// <summary>
        /// Selects what the full getData overload does: Save uses the row list, Update uses the
        /// type-prefixed update dictionary, and Get and Delete use only the filters.
        /// </summary>
        public enum Action { Get = 0, Save = 1, Delete = 2, Update = 3 };
        
        /// <summary>
        /// Creates a second PY_DBACCESS on first read and keeps it in this object's own field, so
        /// repeated reads through one object return the same instance while each new object gets
        /// its own.
        /// </summary>
        public PY_DBACCESS Instance
        {
            get { if (instance == null) instance = new PY_DBACCESS(); return instance; }
        }
        private PY_DBACCESS instance = null;
        /// <summary>
        /// Created once per object in the constructor and shared by the table-based methods;
        /// getData_SQL and getExecuteDataSQL run their SQL through a separate DbAccess instead.
        /// </summary>
        private IDatabase db;

        public PY_DBACCESS()
        {
            db = DatabaseFactory.Create();
        }


        /// <summary>
        /// Filter-only read that runs a Get with a throwaway message, so a failure reaches the
        /// caller only as an empty result.
        /// </summary>
        public IEnumerable<Dictionary<string, Object>> getData(string _tablename, Dictionary<string, Object> _param)
        {
            SolreraMessage _msg = new SolreraMessage();
            return getData(_tablename, _param, null, Action.Get, ref _msg);
        }
        /// <summary>
        /// Adds the signed-in user from SolreraPrincipal and passes no update dictionary, so an
        /// Update through this overload builds an empty field list.
        /// </summary>
        public IEnumerable<Dictionary<string, Object>> getData(string _tablename, Dictionary<string, Object> _param, List<Dictionary<string, Object>> _data, Action _action, ref SolreraMessage _msg)
        {
            return getData(_tablename, _param, _data, null, _action, ref _msg, SolreraPrincipal.getUser());
        }
        /// <summary>
        /// The 7-argument form without a user, as PY_PARAM calls it for updates; a save is stamped
        /// with the signed-in user.
        /// </summary>
        public IEnumerable<Dictionary<string, Object>> getData(string _tablename, Dictionary<string, Object> _param, List<Dictionary<string, Object>> _data, Dictionary<string, Object> _data_update, Action _action, ref SolreraMessage _msg)
        {
            return getData(_tablename, _param, _data, _data_update, _action, ref _msg, SolreraPrincipal.getUser());
        }

        /// <summary>
        /// Builds the filter list from _param and the field list from _data_update, then runs the
        /// chosen action against _tablename, using _data only for Save. Both lists are built before
        /// the action runs, whatever the action. Errors from any step are caught and reported in
        /// _msg, and the method then returns the empty list it started with.
        /// </summary>
        public IEnumerable<Dictionary<string, Object>> getData(string _tablename, Dictionary<string, Object> _param, List<Dictionary<string, Object>> _data, Dictionary<string, Object> _data_update, Action _action, ref SolreraMessage _msg, UserData user)
        {
            IEnumerable<Dictionary<string, Object>> data = new List<Dictionary<string, object>>();

            List<WhereClause> whereClause = new List<WhereClause>();

            try
            {
                // The count test passes for any non-null dictionary, and an empty one yields no
                // clauses.
                if (_param != null && _param.Count() >= 0)
                {
                    foreach (KeyValuePair<string, Object> kvp in _param)
                    {
                        string key = kvp.Key.ToString();
                        // A null value throws here and an empty key throws at the Substring below;
                        // the catch turns either into an error message instead of letting it
                        // propagate.
                        string value = kvp.Value.ToString();

                        // The first character picks the operator and the rest is the column name;
                        // for example, key "5Amount" with value 100 becomes Amount >= "100". Keys
                        // whose first character is not 0 to 6 are skipped.
                        string operatorCode = key.Substring(0, 1);
                        switch (operatorCode)
                        {
                            case "0":
                                whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.Equal, TargetValue = value });
                                break;
                            case "1":
                                whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.NotEqual, TargetValue = value });
                                break;
                            case "2":
                                whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.LessThan, TargetValue = value });
                                break;
                            case "3":
                                whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.LessThanorEqual, TargetValue = value });
                                break;
                            case "4":
                                whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.GreaterThan, TargetValue = value });
                                break;
                            case "5":
                                whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.GreaterThanorEqual, TargetValue = value });
                                break;
                            case "6":
                                whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.Like, TargetValue = value });
                                break;
                        }
                    }
                }


                List<SolreraDataField> _dataField = new List<SolreraDataField>();

                if (_data_update != null && _data_update.Count() >= 0)
                {
                    foreach (KeyValuePair<string, Object> kvp in _data_update)
                    {
                        string key = kvp.Key.ToString();
                        string value = kvp.Value.ToString();

                        // Type prefixes are 0 VarChar, 1 Integer, 2 DateTime, 3 BigInteger and 4
                        // Float, and the value is always passed on as its string form; for
                        // example, "1ID" with value 7 becomes field ID of type Integer with value
                        // "7". Other prefixes are dropped.
                        string dataTypeCode = key.Substring(0, 1);
                        switch (dataTypeCode)
                        {
                            case "0":
                                _dataField.Add(new SolreraDataField { FieldName = key.Substring(1, key.Length - 1), FieldDataType = DataType.VarChar, DataValue = value });
                                break;
                            case "1":
                                _dataField.Add(new SolreraDataField { FieldName = key.Substring(1, key.Length - 1), FieldDataType = DataType.Integer, DataValue = value });
                                break;
                            case "2":
                                _dataField.Add(new SolreraDataField { FieldName = key.Substring(1, key.Length - 1), FieldDataType = DataType.DateTime, DataValue = value });
                                break;
                            case "3":
                                _dataField.Add(new SolreraDataField { FieldName = key.Substring(1, key.Length - 1), FieldDataType = DataType.BigInteger, DataValue = value });
                                break;
                            case "4":
                                _dataField.Add(new SolreraDataField { FieldName = key.Substring(1, key.Length - 1), FieldDataType = DataType.Float, DataValue = value });
                                break;

                        }
                    }
                }


                // Only the empty string is rejected here; the action runs for any other name, and
                // an empty name returns the empty list.
                if (_tablename != "")
                {

                    switch (_action)
                    {
                        case Action.Get:
                            data = this.db.GetData(_tablename, whereClause);

                            break;

                        case Action.Save:
                            // Save ignores the filters and update fields and hands the row list,
                            // with the user's token, to InsertData.
                            data = InsertData.Instance.SaveTableData(_tablename, _data, ActionSave.Save, user.Token, ref _msg);
                            break;

                        // Update and Delete leave data as the empty list, so callers get no rows
                        // back for them.
                        case Action.Update:
                            this.db.UpdateData(_tablename, _dataField, whereClause);
                            break;

                        case Action.Delete:
                            this.db.DeleteData(_tablename, whereClause);
                            break;

                    }
                }
            }
            catch (Exception e)
            {
                _msg.type = MessageType.Error;
                // Picks the deepest message up to two levels: the top message when there is no
                // inner exception, the inner exception's message when that has no inner exception
                // of its own, and otherwise the inner exception's inner message.
                _msg.text = e.InnerException == null ? e.Message : e.InnerException.InnerException == null ? e.InnerException.Message : e.InnerException.InnerException.Message;
            }


            return data;
        }


        /// <summary>
        /// Get-only read that builds its filters with setParam and reports failures in _msg,
        /// returning an empty list in that case.
        /// </summary>
        public IEnumerable<Dictionary<string, Object>> getDataAccess(string _tablename, Dictionary<string, Object> _param, UserData user, ref SolreraMessage _msg)
        {
            IEnumerable<Dictionary<string, Object>> data = new List<Dictionary<string, object>>();

            List<WhereClause> whereClause = new List<WhereClause>();

            try
            {
                if (_param != null && _param.Count() >= 0)
                {
                    whereClause = setParam(_param);
                }
               
                data = this.db.GetData(_tablename, whereClause);

            }

            catch (Exception e)
            {
                _msg.type = MessageType.Error;
                _msg.text = e.InnerException == null ? e.Message : e.InnerException.InnerException == null ? e.InnerException.Message : e.InnerException.InnerException.Message;
            }

            return data;
        }

        /// <summary>
        /// Builds a SELECT statement as text instead of where-clause objects and runs it through a
        /// DbAccess opened from configuration; unlike getData, it rethrows exceptions to the
        /// caller.
        /// </summary>
        public IEnumerable<Dictionary<string, Object>> getData_SQL(string _tablename, Dictionary<string, Object> _param)
        {
            IEnumerable<Dictionary<string, Object>> data = new List<Dictionary<string, object>>();

            List<WhereClause> whereClause = new List<WhereClause>();
            DbParameter[] inParam = new DbParameter[] { };
            DbParameter[] outParam = new DbParameter[] { };
            string lastInsertID = string.Empty;
            

            StringBuilder result = new StringBuilder();

            //READ FILE DatabaseConfig
            DataConfigSection config = ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
            // The section is read with as, so a missing SolreraDataAccess section leaves config
            // null and this line throws before the try block.
            DbAccess dbAccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
            string database = config.DatabaseType.ToString();
            decimal conditionCount = 0;
            string isLock = @" WITH (nolock)";
            if ( database != "SQLServer" )
            {
                isLock = @"";
            }


            try
            {
                string query = @"SELECT * FROM " + _tablename + " ";
                result.Append(query);
                


                // An empty or null dictionary leaves the statement as a plain SELECT of the whole
                // table.
                if (_param != null && _param.Count() > 0)
                {
                    foreach (KeyValuePair<string, Object> kvp in _param)
                    {
                        // The first condition opens the WHERE and each later one is joined with
                        // AND; for example, {"0Year":"X", "6Name":"ab"} gives SELECT * FROM T
                        // WHERE Year  = 'X' AND Name  LIKE '%ab%'.
                        if (conditionCount == 0)
                        {
                            query += @"WHERE ";
                        }
                        else
                        {
                            query += @" AND ";
                        }
                        conditionCount++;

                        string key = kvp.Key.ToString();
                        // Single quotes in the value are doubled so the value stays inside the
                        // quoted SQL literal.
                        string value = kvp.Value.ToString().Replace("'", "''");

                        string operatorCode = key.Substring(0, 1);
                        query += @"" + key.Substring(1, key.Length - 1) + @" ";

                        switch (operatorCode)
                        {
                            case "0":
                                query += @" = '" + value + @"'";
                                break;
                            case "1":
                                query += @" <> '" + value + @"'";
                                break;
                            case "2":
                                query += @" < '" + value + @"'";
                                break;
                            case "3":
                                query += @" <= '" + value + @"'";
                                break;
                            case "4":
                                query += @" > '" + value + @"'";
                                break;
                            case "5":
                                query += @" >= '" + value + @"'";
                                break;
                            case "6":
                                // Code 6 wraps the value in % on both sides, so the row matches
                                // when the column contains the value anywhere.
                                query += @" LIKE '%" + value + @"%'";
                                break;
                        }
                    }
                }
           
               data = dbAccess.ExecuteToDictionary(inParam,ref outParam, query, ref lastInsertID);
               
            }

            catch (Exception)
            {
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }

            return data;
        }



        /// <summary>
        /// Inserts rows through InsertData with the user's token and passes _msg on by reference;
        /// the rows SaveTableData returns are not handed back to the caller.
        /// </summary>
        public void saveData(string _tablename, List<Dictionary<string, Object>> _data, UserData user, ref SolreraMessage _msg)
        {
            IEnumerable<Dictionary<string, Object>> dataGet = new List<Dictionary<string, object>>();
            dataGet = InsertData.Instance.SaveTableData(_tablename, _data, ActionSave.Save, user.Token, ref _msg);
        }

        /// <summary>
        /// Updates the rows matched by _param, using the filter scheme of setParam, with the fields
        /// typed by setUpdateField from _data, through this object's db.
        /// </summary>
        public void updateData(string _tablename, Dictionary<string, Object> _data, Dictionary<string, Object> _param,  UserData user, ref SolreraMessage _msg)
        {
            List<WhereClause> whereClause = new List<WhereClause>();
            List<SolreraDataField> _dataField = new List<SolreraDataField>();


            try
            {
                if (_param != null && _param.Count() >= 0)
                {
                    whereClause = setParam(_param);
                }

                if (_data != null && _data.Count()>=0)
                {
                    _dataField = setUpdateField(_data);
                }
                // Runs even when a dictionary was null, using an empty filter or field list in
                // that case.
                db.UpdateData(_tablename, _dataField, whereClause);
            }
            catch (Exception e)
            {
                _msg.type = MessageType.Error;
                _msg.text = e.InnerException == null ? e.Message : e.InnerException.InnerException == null ? e.InnerException.Message : e.InnerException.InnerException.Message;
            }
            }

       

        /// <summary>
        /// Deletes the rows matched by _param; a null _param gives an empty filter list, which is
        /// still passed to DeleteData.
        /// </summary>
        public void deleteData(string _tablename, Dictionary<string, Object> _param, UserData user, ref SolreraMessage _msg)
        {

            List<WhereClause> whereClause = new List<WhereClause>();

            try
            {
                if (_param != null && _param.Count() >= 0)
                {
                    whereClause = setParam(_param);
                }


                db.DeleteData(_tablename, whereClause);

            }
            catch (Exception e)
            {
                _msg.type = MessageType.Error;
                _msg.text = e.InnerException == null ? e.Message : e.InnerException.InnerException == null ? e.InnerException.Message : e.InnerException.InnerException.Message;
            }
        }


        /// <summary>
        /// Shared filter translation for getDataAccess, updateData and deleteData, using the same
        /// prefix scheme as getData. It has no catch of its own, so an empty key or a null value
        /// throws to the calling method's handler.
        /// </summary>
        public List<WhereClause> setParam(Dictionary<string, Object> _param)
        {
            List<WhereClause> whereClause = new List<WhereClause>();

            foreach (KeyValuePair<string, Object> kvp in _param)
            {
                string key = kvp.Key.ToString();
                string value = kvp.Value.ToString();

                string operatorCode = key.Substring(0, 1);
                switch (operatorCode)
                {
                    case "0":
                        whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.Equal, TargetValue = value });
                        break;
                    case "1":
                        whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.NotEqual, TargetValue = value });
                        break;
                    case "2":
                        whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.LessThan, TargetValue = value });
                        break;
                    case "3":
                        whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.LessThanorEqual, TargetValue = value });
                        break;
                    case "4":
                        whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.GreaterThan, TargetValue = value });
                        break;
                    case "5":
                        whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.GreaterThanorEqual, TargetValue = value });
                        break;
                    case "6":
                        whereClause.Add(new WhereClause { FieldName = key.Substring(1, key.Length - 1), Operator = WhereClauseOperator.Like, TargetValue = value });
                        break;
                }
            }

            return whereClause;
        }

        /// <summary>
        /// Shared field translation for updateData, using the same type prefixes as getData; an
        /// empty key or a null value throws to the caller.
        /// </summary>
        public List<SolreraDataField> setUpdateField(Dictionary<string, Object> _data)
        {
            List<SolreraDataField> _dataField = new List<SolreraDataField>();

            foreach (KeyValuePair<string, Object> kvp in _data)
            {
                string key = kvp.Key.ToString();
                string value = kvp.Value.ToString();

                string dataTypeCode = key.Substring(0, 1);
                switch (dataTypeCode)
                {
                    case "0":
                        _dataField.Add(new SolreraDataField { FieldName = key.Substring(1, key.Length - 1), FieldDataType = DataType.VarChar, DataValue = value });
                        break;
                    case "1":
                        _dataField.Add(new SolreraDataField { FieldName = key.Substring(1, key.Length - 1), FieldDataType = DataType.Integer, DataValue = value });
                        break;
                    case "2":
                        _dataField.Add(new SolreraDataField { FieldName = key.Substring(1, key.Length - 1), FieldDataType = DataType.DateTime, DataValue = value });
                        break;
                    case "3":
                        _dataField.Add(new SolreraDataField { FieldName = key.Substring(1, key.Length - 1), FieldDataType = DataType.BigInteger, DataValue = value });
                        break;
                    case "4":
                        _dataField.Add(new SolreraDataField { FieldName = key.Substring(1, key.Length - 1), FieldDataType = DataType.Float, DataValue = value });
                        break;
                }
            }

            return _dataField;
        }

        /// <summary>
        /// Runs the given SQL text as is through a DbAccess built from the SolreraDataAccess
        /// section; nothing is caught, so errors reach the caller.
        /// </summary>
        public IEnumerable<Dictionary<string, Object>> getExecuteDataSQL(string _sql)
        {
            List<Dictionary<string, Object>> data = new List<Dictionary<string, Object>>();

            
            
            IDatabase dbAccess = DatabaseFactory.Create();
            DbParameter[] inParam = new DbParameter[] { };
            DbParameter[] outParam = new DbParameter[] { };

            //READ FILE DatabaseConfig
            DataConfigSection config = ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
            DbAccess dbaccess = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
            string lastInsertID = string.Empty;

            string database = config.DatabaseType.ToString();
            
             data = dbaccess.ExecuteToDictionary(inParam, ref outParam, _sql, ref lastInsertID);
            
            
            return data;
        }

        /// <summary>
        /// Same as saveData, but asks InsertData for ActionSave.Update on the given rows.
        /// </summary>
        public void updateDataTC(string _tablename, List<Dictionary<string, Object>> _data, UserData user, ref SolreraMessage _msg)
        {
            IEnumerable<Dictionary<string, Object>> dataGet = new List<Dictionary<string, object>>();
            dataGet = InsertData.Instance.SaveTableData(_tablename, _data, ActionSave.Update, user.Token, ref _msg);
        }
        
        /// <summary>
        /// Applies a list of rows to a table through SolreraDataTable, with the string Action
        /// choosing the list: 0 for update, 1 for insert and 2 for delete. Inside this method the
        /// parameter named Action hides the enum of the same name.
        /// </summary>
        public void SaveDataList(string TableName, string Action, List<Dictionary<string, Object>> Data, string Token, ref SolreraMessage Message)
        {
            List<WhereClause> _whereClause = new List<WhereClause>();
            
            SolreraDataTable dataTable = new SolreraDataTable(this.db, TableName);
            
            string lastInsertID = string.Empty;

            // The table structure from db is copied into a list and set on the data table before
            // any rows are assigned.
            dataTable.FieldStructure = this.db.GetTableStructure(TableName).ToList<TableStructure>();

            // Any other Action value assigns no rows, but Save below is still called.
            switch (Action)
            {
                case "0":
                        // Update rows take the caller's list itself, while the insert and delete
                        // branches get a new list from ToList.
                        dataTable.UpdateDataRows = Data;
                    break;
                case "1":
                        dataTable.NewDataRows = Data.ToList<Dictionary<string, Object>>();              
                    break;
                case "2":
                        dataTable.DeleteDataRows = Data.ToList<Dictionary<string, Object>>();
                    break;
            }

            // lastInsertID receives whatever Save writes, but it is not returned.
            dataTable.Save(Token, ref lastInsertID);
        }
    }
}

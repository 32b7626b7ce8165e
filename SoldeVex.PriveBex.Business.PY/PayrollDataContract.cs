/*
 * Holds the data passed around a payroll run as three plain carrier types nested in one container
 * class. PayrollExecutionData describes a run: its filter fields, retro and simulate flags, and a
 * resultData list of PayrollLog nodes filled with the outcome. PayrollLog nodes nest through
 * children to form a tree, and each node can carry wtData rows as string-keyed dictionaries.
 * PayrollDataUser groups one employee's identifying strings with many row lists, including its own
 * PayrollLog list. No type validates or links its values, so any string or list may be null.
 * Dispose on each type only sets its list references to null and releases nothing else.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;



namespace SoldeVex.PriveBex.Business.PY
{
    /// <summary>
    /// Acts only as a namespace-like container for the nested types; it has no fields, so instances
    /// of it hold no state.
    /// </summary>
    public class PayrollDataContract
    {
        /// <summary>
        /// The empty public constructor keeps the class creatable by serializers and callers; it
        /// sets nothing.
        /// </summary>
        public PayrollDataContract() { }

        /// <summary>
        /// Because the class has DataContract, a data contract serializer writes only the
        /// DataMember properties below. The Serializable attribute matters for field-based
        /// formatters, which would write the private fields instead.
        /// </summary>
        [Serializable]
        [DataContract]
        public class PayrollExecutionData : IDisposable
        {
            /// <summary>
            /// All filter values are kept as strings with no parsing or format check, so a
            /// malformed period or status reaches whatever consumes it unchanged.
            /// </summary>
            private string _period;
            private string _payGroup;
            private string _empArea;
            private string _empType;
            private string _empSubType;
            /// <summary>
            /// The employee range is two independent strings; nothing here enforces that both are
            /// set or that start comes before end.
            /// </summary>
            private string _empIDStart;
            private string _empIDEnd;
            private string _payrollStatus;

            /// <summary>
            /// The retro flag and its month and year strings are stored separately. A month or year
            /// can be present while forceRetro is false, so readers must check the flag themselves.
            /// </summary>
            private bool _forceRetro;
            private string _forceRetroMonth;
            private string _forceRetroYear;

            /// <summary>
            /// simulate is only stored here; this class gives it no behaviour.
            /// </summary>
            private bool _simulate;
            /// <summary>
            /// PayrollLog is Serializable but has no DataContract. When this list goes through a
            /// data contract serializer, PayrollLog's fields rather than its properties therefore
            /// form its contract.
            /// </summary>
            private List<PayrollLog> _resultData;

            [DataMember]
            public string period
            {
                get { return _period; }
                set { _period = value; }
            }

            [DataMember]
            public string payGroup
            {
                get { return _payGroup; }
                set { _payGroup = value; }
            }

            [DataMember]
            public string empArea
            {
                get { return _empArea; }
                set { _empArea = value; }
            }

            [DataMember]
            public string empType
            {
                get { return _empType; }
                set { _empType = value; }
            }

            [DataMember]
            public string empSubType
            {
                get { return _empSubType; }
                set { _empSubType = value; }
            }

            [DataMember]
            public string empIDStart
            {
                get { return _empIDStart; }
                set { _empIDStart = value; }
            }

            [DataMember]
            public string empIDEnd
            {
                get { return _empIDEnd; }
                set { _empIDEnd = value; }
            }

            [DataMember]
            public string payrollStatus
            {
                get { return _payrollStatus; }
                set { _payrollStatus = value; }
            }

            [DataMember]
            public bool forceRetro
            {
                get { return _forceRetro; }
                set { _forceRetro = value; }
            }

            [DataMember]
            public string forceRetroMonth
            {
                get { return _forceRetroMonth; }
                set { _forceRetroMonth = value; }
            }

            [DataMember]
            public string forceRetroYear
            {
                get { return _forceRetroYear; }
                set { _forceRetroYear = value; }
            }

            [DataMember]
            public bool simulate
            {
                get { return _simulate; }
                set { _simulate = value; }
            }

            [DataMember]
            public List<PayrollLog> resultData
            {
                get { return _resultData; }
                set { _resultData = value; }
            }

            /// <summary>
            /// Only resultData is cleared, and the PayrollLog nodes in it are not disposed in turn.
            /// The filter strings and flags keep their values, and calling Dispose again simply
            /// sets null once more.
            /// </summary>
            public void Dispose()
            {
                resultData = null;
            }
         }

           /// <summary>
           /// Tree node for run results: text labels the node, children holds nested nodes, and
           /// leaf, expanded, err and iconCls are plain flags and strings. leaf is never kept in
           /// step with children, so a node can be marked leaf and still have children.
           /// </summary>
           [Serializable]
            public class PayrollLog : IDisposable
            {
                private string _text;
                private string _emp_id;
                private string _wt_id;
                private bool _leaf;
                private bool _expanded;
                private bool _err;
                private string _iconCls;
                /// <summary>
                /// children starts as null, not as an empty list, so code walking the tree must
                /// test for null before iterating.
                /// </summary>
                private List<PayrollLog> _children;
                /// <summary>
                /// The backing field is named _dataTemp while the property is wtData, so
                /// field-based serialization writes the name _dataTemp.
                /// </summary>
                private List<Dictionary<string, object>> _dataTemp;

                public string text
                {
                    get { return _text; }
                    set { _text = value; }
                }

                public string emp_id
                {
                    get { return _emp_id; }
                    set { _emp_id = value; }
                }

                public string wt_id
                {
                    get { return _wt_id; }
                    set { _wt_id = value; }
                }

                public bool leaf
                {
                    get { return _leaf; }
                    set { _leaf = value; }
                }

                public bool expanded
                {
                    get { return _expanded; }
                    set { _expanded = value; }
                }

                public bool err
                {
                    get { return _err; }
                    set { _err = value; }
                }

                public string iconCls
                {
                    get { return _iconCls; }
                    set { _iconCls = value; }
                }

                public List<PayrollLog> children
                {
                    get { return _children; }
                    set { _children = value; }
                }

                public List<Dictionary<string, object>> wtData
                {
                    get { return _dataTemp; }
                    set { _dataTemp = value; }
                }

                /// <summary>
                /// Clears this node's two lists but does not dispose each child, so the nested
                /// nodes are just left for the garbage collector.
                /// </summary>
                public void Dispose()
                {
                    children = null;
                    wtData = null;
                }
            }
       
            /// <summary>
            /// Bundle for a single employee's run: string identity and period values, plus row
            /// lists kept as dictionaries keyed by column name. It has no DataContract, so only
            /// Serializable applies to it.
            /// </summary>
            [Serializable]
            public class PayrollDataUser : IDisposable
            {
                private string _EmpID;
                private string _EmpName;
                private string _PayGroup;
                private string _EmpType;
                private string _EmpSubType;
                private string _PeriodRun;
                private string _PeriodType;
                /// <summary>
                /// LogList reuses the same PayrollLog tree type that
                /// PayrollExecutionData.resultData carries.
                /// </summary>
                private List<PayrollDataContract.PayrollLog> _LogList;
                /// <summary>
                /// Each dictionary list is one set of rows; values are typed object, so readers
                /// must cast every entry they take out.
                /// </summary>
                private List<Dictionary<string, object>> _WTData;
                private List<Dictionary<string, object>> _WTDeltaRetro;
                private List<Dictionary<string, object>> _IndividuPayLog;
                private List<Dictionary<string, object>> _payHeaderData;
                private List<Dictionary<string, object>> _monthlyPayroll;
                private List<Dictionary<string, object>> _cumPayroll;
                private List<Dictionary<string, object>> _BPJSCap;
                /// <summary>
                /// Process is a free string with no set of allowed values defined here.
                /// </summary>
                private string _Process;

                public string EmpID
                {
                    get { return _EmpID; }
                    set { _EmpID = value; }
                }
                public string EmpName
                {
                    get { return _EmpName; }
                    set { _EmpName = value; }
                }
                public string PayGroup
                {
                    get { return _PayGroup; }
                    set { _PayGroup = value; }
                }
                public string EmpType
                {
                    get { return _EmpType; }
                    set { _EmpType = value; }
                }
                public string EmpSubType
                {
                    get { return _EmpSubType; }
                    set { _EmpSubType = value; }
                }
                public string PeriodRun
                {
                    get { return _PeriodRun; }
                    set { _PeriodRun = value; }
                }
                public string PeriodType
                {
                    get { return _PeriodType; }
                    set { _PeriodType = value; }
                }

                public List<PayrollDataContract.PayrollLog> LogList
                {
                    get { return _LogList; }
                    set { _LogList = value; }
                }
                public List<Dictionary<string, object>> WTData
                {
                    get { return _WTData; }
                    set { _WTData = value; }
                }
                public List<Dictionary<string, object>> WTDeltaRetro
                {
                    get { return _WTDeltaRetro; }
                    set { _WTDeltaRetro = value; }
                }
                public List<Dictionary<string, object>> IndividuPayLog
                {
                    get { return _IndividuPayLog; }
                    set { _IndividuPayLog = value; }
                }


                public List<Dictionary<string, object>> payHeaderData
                {
                    get { return _payHeaderData; }
                    set { _payHeaderData = value; }
                }


                public List<Dictionary<string, object>> monthlyPayroll
                {
                    get { return _monthlyPayroll; }
                    set { _monthlyPayroll = value; }
                }


                public List<Dictionary<string, object>> cumPayroll
                {
                    get { return _cumPayroll; }
                    set { _cumPayroll = value; }
                }


                public List<Dictionary<string, object>> BPJSCap
                {
                    get { return _BPJSCap; }
                    set { _BPJSCap = value; }
                }


                public string Process
                {
                    get { return _Process; }
                    set { _Process = value; }
                }
                /// <summary>
                /// Clears all eight list properties, from LogList to BPJSCap. EmpID, EmpName,
                /// PayGroup, EmpType, EmpSubType, PeriodRun, PeriodType and Process keep their
                /// values, so the object still identifies its employee after Dispose.
                /// </summary>
                public void Dispose()
                {
                    LogList = null;
                    WTData = null;
                    WTDeltaRetro = null;
                    IndividuPayLog = null;
                    payHeaderData = null;
                    monthlyPayroll = null;
                    cumPayroll = null;
                    BPJSCap = null;
                }
            }
    }
}

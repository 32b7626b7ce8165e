using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SoldeVex.PriveBex.Business.PY
{
    /// <summary>
    /// Summary description for PY_Contract
    /// </summary>
    public class PY_Contract
    {
        #region Entity
        /// <summary>
        /// Only this type carries [DataContract], so DataContractSerializer writes just the
        /// [DataMember] properties, under the property names. "Date" is sent as "Date" even though
        /// the field behind it is date2. The other [Serializable] types here lack [DataContract],
        /// so that serializer ignores their [DataMember] marks and writes their private fields
        /// instead.
        /// </summary>
        [Serializable]
        [DataContract]
        public class PHRTMPUBHOL
        {
            /// <summary>
            /// Every value is kept as a string, including dates and the Fix setting. Callers parse
            /// them, and an unset field stays null rather than empty.
            /// </summary>
            private string publicholiday;
            private string publicholidaydesc;
            private string fix;
            private string date2;
            private string createBy;
            private string createDate;
            private string changeBy;
            private string changeDate;

            /// <summary>
            /// Public Holiday Code
            /// </summary>
            [DataMember]
            public string PublicHoliday
            {
                get { return this.publicholiday; }
                set { this.publicholiday = value; }
            }
            /// <summary>
            /// Public Holiday Description
            /// </summary>
            [DataMember]
            public string PublicHolidayDesc
            {
                get { return this.publicholidaydesc; }
                set { this.publicholidaydesc = value; }
            }

            /// <summary>
            /// Day Calculation Fix
            /// </summary>
            [DataMember]
            public string Fix
            {
                get { return this.fix; }
                set { this.fix = value; }
            }

            /// <summary>
            /// Date
            /// </summary>
            [DataMember]
            public string Date
            {
                // The wire name comes from the property, so renaming the field is harmless here
                // but renaming the property is not.
                get { return this.date2; }
                set { this.date2 = value; }
            }

            /// <summary>
            /// Create By
            /// </summary>
            [DataMember]
            public string CreateBy
            {
                get { return this.createBy; }
                set { this.createBy = value; }
            }
            /// <summary>
            /// Create Date
            /// </summary>
            [DataMember]
            public string CreateDate
            {
                get { return this.createDate; }
                set { this.createDate = value; }
            }
            /// <summary>
            /// Change By
            /// </summary>
            [DataMember]
            public string ChangeBy
            {
                get { return this.changeBy; }
                set { this.changeBy = value; }
            }
            /// <summary>
            /// Change Date
            /// </summary>
            [DataMember]
            public string ChangeDate
            {
                get { return this.changeDate; }
                set { this.changeDate = value; }
            }
        }

        /// <summary>
        /// Without [DataContract], DataContractSerializer and BinaryFormatter both persist the
        /// private fields of this type, not the [DataMember] properties. Renaming, reordering or
        /// retyping a field changes the serialized shape.
        /// </summary>
        [Serializable]
        public class PHRTMDAYTYP
        {
            /// <summary>
            /// StartDate and EndDate are strings and mark the validity range of this day-type row.
            /// Nothing here checks that the start is not after the end.
            /// </summary>
            private string startDate;
            private string endDate;
            private string dayType;
            private string dayTypeDescription;
            private string flag;
            /// <summary>
            /// Times, breaks and DailyWorkHour are all strings. DailyWorkHour is stored as given
            /// and is not computed from the other four here.
            /// </summary>
            private string startTime;
            private string endTime;
            private string startBreak;
            private string endBreak;
            private string dailyWorkHour;
            private string notes;
            private string createBy;
            private string createDate;
            private string changeBy;
            private string changeDate;

            /// <summary>
            /// Start Date
            /// </summary>
            [DataMember]
            public string StartDate
            {
                get { return this.startDate; }
                set { this.startDate = value; }
            }
            /// <summary>
            /// End Date
            /// </summary>
            [DataMember]
            public string EndDate
            {
                get { return this.endDate; }
                set { this.endDate = value; }
            }

            /// <summary>
            /// Day Type
            /// </summary>
            [DataMember]
            public string DayType
            {
                get { return this.dayType; }
                set { this.dayType = value; }
            }

            /// <summary>
            /// Description
            /// </summary>
            [DataMember]
            public string DayTypeDescription
            {
                get { return this.dayTypeDescription; }
                set { this.dayTypeDescription = value; }
            }

            /// <summary>
            /// Flag
            /// </summary>
            [DataMember]
            public string Flag
            {
                get { return this.flag; }
                set { this.flag = value; }
            }

            /// <summary>
            /// Work Start Hours
            /// </summary>
            [DataMember]
            public string StartTime
            {
                get { return this.startTime; }
                set { this.startTime = value; }
            }
            /// <summary>
            /// WorkEndHours
            /// </summary>
            [DataMember]
            public string EndTime
            {
                get { return this.endTime; }
                set { this.endTime = value; }
            }
            /// <summary>
            /// Break Start
            /// </summary>
            [DataMember]
            public string StartBreak
            {
                get { return this.startBreak; }
                set { this.startBreak = value; }
            }
            /// <summary>
            /// Break End
            /// </summary>
            [DataMember]
            public string EndBreak
            {
                get { return this.endBreak; }
                set { this.endBreak = value; }
            }
            /// <summary>
            /// Daily Work Hours
            /// </summary>
            [DataMember]
            public string DailyWorkHour
            {
                get { return this.dailyWorkHour; }
                set { this.dailyWorkHour = value; }
            }
            /// <summary>
            /// Notes
            /// </summary>
            [DataMember]
            public string Notes
            {
                get { return this.notes; }
                set { this.notes = value; }
            }

            /// <summary>
            /// Create By
            /// </summary>
            [DataMember]
            public string CreateBy
            {
                get { return this.createBy; }
                set { this.createBy = value; }
            }
            /// <summary>
            /// Create Date
            /// </summary>
            [DataMember]
            public string CreateDate
            {
                get { return this.createDate; }
                set { this.createDate = value; }
            }
            /// <summary>
            /// Change By
            /// </summary>
            [DataMember]
            public string ChangeBy
            {
                get { return this.changeBy; }
                set { this.changeBy = value; }
            }
            /// <summary>
            /// Change Date
            /// </summary>
            [DataMember]
            public string ChangeDate
            {
                get { return this.changeDate; }
                set { this.changeDate = value; }
            }
        }




        /// <summary>
        /// This is the wage-type configuration row. It is held by WageType and WageTypeDecrypt as
        /// Configuration, so a change to its fields affects every serialized wage type that carries
        /// one.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlInclude(typeof(WageType.WageTypeConfiguration))]
        public class PHRPYCU0300
        {
            private string startDate;
            private string endDate;
            private string wageTypeDefinition;
            private string wTDefinitionDesc;
            private string calculationDescription;
            /// <summary>
            /// Sequence and GrossupSequence are strings. If they are sorted as text, "10" comes
            /// before "9".
            /// </summary>
            private string sequence;
            private string grossupSequence;
            private string wageGroup;
            private string type;
            private string regular;
            private string taxable;
            private string preTax;
            private string valuation;
            private string overwrite;
            private string pesangon;
            private string basis;
            /// <summary>
            /// The decimal members default to 0 when never set, so an unset Percentage, MinAmount
            /// or MaxAmount cannot be told apart from an explicit zero.
            /// </summary>
            private decimal percentage;
            private decimal minAmount;
            private decimal maxAmount;
            private string amountRangeMsgType;
            private string taxSubsidy;
            private string prorate1;
            private string prorate2;
            private string prorate3;
            private string prorateType;
            private string prorateMethod;
            private string constantNumber;
            private string debitAcc;
            private string creditAcc;
            private string budgetAcc;
            private string includeToBudget;
            private string includeToVacancyBudget;
            /// <summary>
            /// The field is named sITNo while the property is SPTNo. Serialized field data uses
            /// sITNo, and the property name is used only by code.
            /// </summary>
            private string sITNo;
            private string recapNo;
            private string isActive;
            private string deduction;
            /// <summary>
            /// DeductionPercentage is a string, while WTGeneratedPercentage below is a decimal. The
            /// two are not interchangeable without parsing.
            /// </summary>
            private string deductionPercentage;
            private string wTGenerated;
            private decimal wTGeneratedPercentage;
            private string wageTypeForeign;
            private string wTForeignConvType;
            private string notes;
            private string createBy;
            private string createDate;
            private string changeBy;
            private string changeDate;

            /// <summary>
            /// Start Date
            /// </summary>
            [DataMember]
            public string StartDate
            {
                get { return this.startDate; }
                set { this.startDate = value; }
            }
            /// <summary>
            /// End Date
            /// </summary>
            [DataMember]
            public string EndDate
            {
                get { return this.endDate; }
                set { this.endDate = value; }
            }

            /// <summary>
            /// Wtype
            /// </summary>
            [DataMember]
            public string WageTypeDefinition
            {
                get { return this.wageTypeDefinition; }
                set { this.wageTypeDefinition = value; }
            }

            /// <summary>
            /// Wtype
            /// </summary>
            [DataMember]
            public string WTDefinitionDesc
            {
                get { return this.wTDefinitionDesc; }
                set { this.wTDefinitionDesc = value; }
            }

            /// <summary>
            /// Calculation Desc
            /// </summary>
            [DataMember]
            public string CalculationDescription
            {
                get { return this.calculationDescription; }
                set { this.calculationDescription = value; }
            }


            /// <summary>
            /// Sequence
            /// </summary>
            [DataMember]
            public string Sequence
            {
                get { return this.sequence; }
                set { this.sequence = value; }
            }

            /// <summary>
            /// Gross
            /// </summary>
            [DataMember]
            public string GrossupSequence
            {
                get { return this.grossupSequence; }
                set { this.grossupSequence = value; }
            }

            /// <summary>
            /// Grp
            /// </summary>
            [DataMember]
            public string WageGroup
            {
                get { return this.wageGroup; }
                set { this.wageGroup = value; }
            }

            /// <summary>
            /// Type
            /// </summary>
            [DataMember]
            public string Type
            {
                get { return this.type; }
                set { this.type = value; }
            }

            /// <summary>
            /// Regular
            /// </summary>
            [DataMember]
            public string Regular
            {
                get { return this.regular; }
                set { this.regular = value; }
            }

            /// <summary>
            /// Taxable
            /// </summary>
            [DataMember]
            public string Taxable
            {
                get { return this.taxable; }
                set { this.taxable = value; }
            }

            /// <summary>
            /// PreTax
            /// </summary>
            [DataMember]
            public string PreTax
            {
                get { return this.preTax; }
                set { this.preTax = value; }
            }

            /// <summary>
            /// Valuation
            /// </summary>
            [DataMember]
            public string Valuation
            {
                get { return this.valuation; }
                set { this.valuation = value; }
            }

            /// <summary>
            /// Overwrite
            /// </summary>
            [DataMember]
            public string Overwrite
            {
                get { return this.overwrite; }
                set { this.overwrite = value; }
            }

            /// <summary>
            /// Pesangon
            /// </summary>
            [DataMember]
            public string IsPesangon
            {
                // The property IsPesangon reads and writes the field pesangon. Only the field name
                // appears in field-based serialization.
                get { return this.pesangon; }
                set { this.pesangon = value; }
            }

            /// <summary>
            /// Basis
            /// </summary>
            [DataMember]
            public string Base
            {
                // The property Base reads and writes the field basis.
                get { return this.basis; }
                set { this.basis = value; }
            }

            /// <summary>
            /// Percentage
            /// </summary>
            [DataMember]
            public decimal Percentage
            {
                get { return this.percentage; }
                set { this.percentage = value; }
            }
            /// <summary>
            /// Min Amount
            /// </summary>
            [DataMember]
            public decimal MinAmount
            {
                get { return this.minAmount; }
                set { this.minAmount = value; }
            }
            /// <summary>
            /// Max Amount
            /// </summary>
            [DataMember]
            public decimal MaxAmount
            {
                get { return this.maxAmount; }
                set { this.maxAmount = value; }
            }

            /// <summary>
            /// Msg Type
            /// </summary>
            [DataMember]
            public string AmountRangeMsgType
            {
                get { return this.amountRangeMsgType; }
                set { this.amountRangeMsgType = value; }
            }

            /// <summary>
            /// Tax
            /// </summary>
            [DataMember]
            public string TaxSubsidy
            {
                get { return this.taxSubsidy; }
                set { this.taxSubsidy = value; }
            }

            /// <summary>
            /// Prorate 1
            /// </summary>
            [DataMember]
            public string Prorate1
            {
                get { return this.prorate1; }
                set { this.prorate1 = value; }
            }
            /// <summary>
            /// Prorate 2
            /// </summary>
            [DataMember]
            public string Prorate2
            {
                get { return this.prorate2; }
                set { this.prorate2 = value; }
            }
            /// <summary>
            /// Prorate 3
            /// </summary>
            [DataMember]
            public string Prorate3
            {
                get { return this.prorate3; }
                set { this.prorate3 = value; }
            }
            /// <summary>
            /// Prorate Type
            /// </summary>
            [DataMember]
            public string ProrateType
            {
                get { return this.prorateType; }
                set { this.prorateType = value; }
            }

            /// <summary>
            /// Prorate Meth
            /// </summary>
            [DataMember]
            public string ProrateMethod
            {
                get { return this.prorateMethod; }
                set { this.prorateMethod = value; }
            }

            /// <summary>
            /// Const Num
            /// </summary>
            [DataMember]
            public string ConstantNumber
            {
                get { return this.constantNumber; }
                set { this.constantNumber = value; }
            }

            /// <summary>
            /// Debit
            /// </summary>
            [DataMember]
            public string DebitAcc
            {
                get { return this.debitAcc; }
                set { this.debitAcc = value; }
            }

            /// <summary>
            /// Credit
            /// </summary>
            [DataMember]
            public string CreditAcc
            {
                get { return this.creditAcc; }
                set { this.creditAcc = value; }
            }

            /// <summary>
            /// Budget
            /// </summary>
            [DataMember]
            public string BudgetAcc
            {
                get { return this.budgetAcc; }
                set { this.budgetAcc = value; }
            }

            /// <summary>
            /// Include Budget
            /// </summary>
            [DataMember]
            public string IncludeToBudget
            {
                get { return this.includeToBudget; }
                set { this.includeToBudget = value; }
            }

            /// <summary>
            /// Include Vacant Budget
            /// </summary>
            [DataMember]
            public string IncludeToVacancyBudget
            {
                get { return this.includeToVacancyBudget; }
                set { this.includeToVacancyBudget = value; }
            }

            /// <summary>
            /// SPT No
            /// </summary>
            [DataMember]
            public string SPTNo
            {
                get { return this.sITNo; }
                set { this.sITNo = value; }
            }
            /// <summary>
            /// Recap No
            /// </summary>
            [DataMember]
            public string RecapNo
            {
                get { return this.recapNo; }
                set { this.recapNo = value; }
            }
            /// <summary>
            /// Active
            /// </summary>
            [DataMember]
            public string IsActive
            {
                get { return this.isActive; }
                set { this.isActive = value; }
            }


            /// <summary>
            /// Deduction
            /// </summary>
            [DataMember]
            public string Deduction
            {
                get { return this.deduction; }
                set { this.deduction = value; }
            }
            /// <summary>
            /// Deduction %
            /// </summary>
            [DataMember]
            public string DeductionPercentage
            {
                get { return this.deductionPercentage; }
                set { this.deductionPercentage = value; }
            }
            /// <summary>
            /// WT Generated
            /// </summary>
            [DataMember]
            public string WageTypeGenerated
            {
                get { return this.wTGenerated; }
                set { this.wTGenerated = value; }
            }
            /// <summary>
            /// WT Generated %
            /// </summary>
            [DataMember]
            public decimal WTGeneratedPercentage
            {
                get { return this.wTGeneratedPercentage; }
                set { this.wTGeneratedPercentage = value; }
            }
            /// <summary>
            /// WType In Foreign Curr
            /// </summary>
            [DataMember]
            public string WageTypeForeign
            {
                get { return this.wageTypeForeign; }
                set { this.wageTypeForeign = value; }
            }
            /// <summary>
            /// WT Foreign Conv Type
            /// </summary>
            [DataMember]
            public string WTForeignConvType
            {
                get { return this.wTForeignConvType; }
                set { this.wTForeignConvType = value; }
            }

            /// <summary>
            /// Notes
            /// </summary>
            [DataMember]
            public string Notes
            {
                get { return this.notes; }
                set { this.notes = value; }
            }


            /// <summary>
            /// Create By
            /// </summary>
            [DataMember]
            public string CreateBy
            {
                get { return this.createBy; }
                set { this.createBy = value; }
            }
            /// <summary>
            /// Create Date
            /// </summary>
            [DataMember]
            public string CreateDate
            {
                get { return this.createDate; }
                set { this.createDate = value; }
            }
            /// <summary>
            /// Change By
            /// </summary>
            [DataMember]
            public string ChangeBy
            {
                get { return this.changeBy; }
                set { this.changeBy = value; }
            }
            /// <summary>
            /// Change Date
            /// </summary>
            [DataMember]
            public string ChangeDate
            {
                get { return this.changeDate; }
                set { this.changeDate = value; }
            }
        }

        /// <summary>
        /// The wage-type maintenance row (PHRPYMW0601): a wage type's definition code, its
        /// description and its calculation description.
        /// </summary>
        [Serializable]
        public class PHRPYMW0601
        {
            /// <summary>
            /// Wage Type Definition
            /// </summary>
            public string WageTypeDefinition { get; set; }
            /// <summary>
            /// Wage Type Definition Description
            /// </summary>
            public string WTDefinitionDesc { get; set; }
            /// <summary>
            /// Calculation Description
            /// </summary>
            public string CalculationDescription { get; set; }
        }


        /// <summary>
        /// This is the payroll header for one employee. The fields employeeID, pay and run period
        /// month and year, and splitIndicator match the leading fields of PHRPYTR0301, which is how
        /// a header lines up with its wage-type rows.
        /// </summary>
        [Serializable]
        public class PHRPYTR0300
        {
            private string employeeID;
            private string payPeriodMonth;
            private string payPeriodYear;
            private string runPeriodMonth;
            private string runPeriodYear;
            /// <summary>
            /// SplitIndicator is part of that identifying set. Two headers for the same employee
            /// and periods differ only by this value.
            /// </summary>
            private string splitIndicator;
            private string startDate;
            private string endDate;
            private string dataStatus;

            private string companyID;
            private string costCenter;
            private string employeeArea;
            private string employeeOffice;
            private string employeeStatus;
            private string employeeType;
            private string employeeSubType;
            private string payrollGroup;

            private string organization;
            private string position;
            private string job;
            private string payrollType;
            private string payrollClass;
            private string payrollGrade;
            private string payrollArea;
            private string payrollCurrency;
            /// <summary>
            /// This is the only numeric field of the header, so an unset rate reads as 0, not null.
            /// </summary>
            private decimal payrollCurrencyRate;
            private string createBy;
            private string createDate;
            private string changeBy;
            private string changeDate;


            /// <summary>
            /// Employee ID
            /// </summary>
            [DataMember]
            public string EmployeeID
            {
                get { return this.employeeID; }
                set { this.employeeID = value; }
            }
            /// <summary>
            /// Pay Period Month
            /// </summary>
            [DataMember]
            public string PayPeriodMonth
            {
                get { return this.payPeriodMonth; }
                set { this.payPeriodMonth = value; }
            }
            /// <summary>
            /// Pay Period Year
            /// </summary>
            [DataMember]
            public string PayPeriodYear
            {
                get { return this.payPeriodYear; }
                set { this.payPeriodYear = value; }
            }

            /// <summary>
            /// Run Period Month
            /// </summary>
            [DataMember]
            public string RunPeriodMonth
            {
                get { return this.runPeriodMonth; }
                set { this.runPeriodMonth = value; }
            }

            /// <summary>
            /// Run Period Year
            /// </summary>
            [DataMember]
            public string RunPeriodYear
            {
                get { return this.runPeriodYear; }
                set { this.runPeriodYear = value; }
            }


            /// <summary>
            /// Split Indicator
            /// </summary>
            [DataMember]
            public string SplitIndicator
            {
                get { return this.splitIndicator; }
                set { this.splitIndicator = value; }
            }

            /// <summary>
            /// Start Date
            /// </summary>
            [DataMember]
            public string StartDate
            {
                get { return this.startDate; }
                set { this.startDate = value; }
            }
            /// <summary>
            /// End Date
            /// </summary>
            [DataMember]
            public string EndDate
            {
                get { return this.endDate; }
                set { this.endDate = value; }
            }

            /// <summary>
            /// Status
            /// </summary>
            [DataMember]
            public string DataStatus
            {
                get { return this.dataStatus; }
                set { this.dataStatus = value; }
            }


            /// <summary>
            /// Company ID
            /// </summary>
            [DataMember]
            public string CompanyID
            {
                get { return this.companyID; }
                set { this.companyID = value; }
            }

            /// <summary>
            /// Cost Center
            /// </summary>
            [DataMember]
            public string CostCenter
            {
                get { return this.costCenter; }
                set { this.costCenter = value; }
            }

            /// <summary>
            /// Employee Area
            /// </summary>
            [DataMember]
            public string EmployeeArea
            {
                get { return this.employeeArea; }
                set { this.employeeArea = value; }
            }
            /// <summary>
            /// Office
            /// </summary>
            [DataMember]
            public string EmployeeOffice
            {
                get { return this.employeeOffice; }
                set { this.employeeOffice = value; }
            }

            /// <summary>
            /// Employee Status
            /// </summary>
            [DataMember]
            public string EmployeeStatus
            {
                get { return this.employeeStatus; }
                set { this.employeeStatus = value; }
            }

            /// <summary>
            /// Employee Type
            /// </summary>
            [DataMember]
            public string EmployeeType
            {
                get { return this.employeeType; }
                set { this.employeeType = value; }
            }
            /// <summary>
            /// Employee SubType
            /// </summary>
            [DataMember]
            public string EmployeeSubType
            {
                get { return this.employeeSubType; }
                set { this.employeeSubType = value; }
            }

            /// <summary>
            /// Pay Group
            /// </summary>
            [DataMember]
            public string PayrollGroup
            {
                get { return this.payrollGroup; }
                set { this.payrollGroup = value; }
            }

            /// <summary>
            /// Organization
            /// </summary>
            [DataMember]
            public string Organization
            {
                get { return this.organization; }
                set { this.organization = value; }
            }
            /// <summary>
            /// Position
            /// </summary>
            [DataMember]
            public string Position
            {
                get { return this.position; }
                set { this.position = value; }
            }

            /// <summary>
            /// Job
            /// </summary>
            [DataMember]
            public string Job
            {
                get { return this.job; }
                set { this.job = value; }
            }

            /// <summary>
            /// Pay Type
            /// </summary>
            [DataMember]
            public string PayrollType
            {
                get { return this.payrollType; }
                set { this.payrollType = value; }
            }

            /// <summary>
            /// Pay Class
            /// </summary>
            [DataMember]
            public string PayrollClass
            {
                get { return this.payrollClass; }
                set { this.payrollClass = value; }
            }
            /// <summary>
            /// Pay Grade
            /// </summary>
            [DataMember]
            public string PayrollGrade
            {
                get { return this.payrollGrade; }
                set { this.payrollGrade = value; }
            }

            /// <summary>
            /// Payroll Area
            /// </summary>
            [DataMember]
            public string PayrollArea
            {
                get { return this.payrollArea; }
                set { this.payrollArea = value; }
            }

            /// <summary>
            /// Payroll Comp Curr
            /// </summary>
            [DataMember]
            public string PayrollCurrency
            {
                get { return this.payrollCurrency; }
                set { this.payrollCurrency = value; }
            }


            /// <summary>
            /// Payroll Curr Rate
            /// </summary>
            [DataMember]
            public decimal PayrollCurrencyRate
            {
                get { return this.payrollCurrencyRate; }
                set { this.payrollCurrencyRate = value; }
            }
            /// <summary>
            /// Create By
            /// </summary>
            [DataMember]
            public string CreateBy
            {
                get { return this.createBy; }
                set { this.createBy = value; }
            }
            /// <summary>
            /// Create Date
            /// </summary>
            [DataMember]
            public string CreateDate
            {
                get { return this.createDate; }
                set { this.createDate = value; }
            }
            /// <summary>
            /// Change By
            /// </summary>
            [DataMember]
            public string ChangeBy
            {
                get { return this.changeBy; }
                set { this.changeBy = value; }
            }
            /// <summary>
            /// Change Date
            /// </summary>
            [DataMember]
            public string ChangeDate
            {
                get { return this.changeDate; }
                set { this.changeDate = value; }
            }
            /// <summary>
            /// PayrollGroup under the name PayrollExecution uses
            /// </summary>
            public string payGroup { get { return PayrollGroup; } set { PayrollGroup = value; } }
            /// <summary>
            /// PayPeriodMonth under the name PayrollExecution uses
            /// </summary>
            public string periode { get { return PayPeriodMonth; } set { PayPeriodMonth = value; } }
            /// <summary>
            /// Pay period as yyyyMM (PayPeriodYear followed by PayPeriodMonth)
            /// </summary>
            public string payMonth { get { return PayPeriodYear + PayPeriodMonth; } }
            /// <summary>
            /// Date part (yyyyMMdd) of the DB14 ChangeDate
            /// </summary>
            public string changedOnDate { get { return ChangeDate == null || ChangeDate.Length < 8 ? ChangeDate : ChangeDate.Substring(0, 8); } }
            /// <summary>
            /// Time part (HHmmss) of the DB14 ChangeDate
            /// </summary>
            public string changedOnTime { get { return ChangeDate == null || ChangeDate.Length < 8 ? string.Empty : ChangeDate.Substring(8); } }
        }


        /// <summary>
        /// This type has the same fields, in the same order and with the same types, as
        /// PHRPYTR0300. Because of that, values can be copied member by member between the two. Any
        /// change to one should be mirrored in the other.
        /// </summary>
        [Serializable]
        public class PHRPYTR0300SIM
        {
            private string employeeID;
            private string payPeriodMonth;
            private string payPeriodYear;
            private string runPeriodMonth;
            private string runPeriodYear;
            private string splitIndicator;
            private string startDate;
            private string endDate;
            private string dataStatus;

            private string companyID;
            private string costCenter;
            private string employeeArea;
            private string employeeOffice;
            private string employeeStatus;
            private string employeeType;
            private string employeeSubType;
            private string payrollGroup;

            private string organization;
            private string position;
            private string job;
            private string payrollType;
            private string payrollClass;
            private string payrollGrade;
            private string payrollArea;
            private string payrollCurrency;
            private decimal payrollCurrencyRate;
            private string createBy;
            private string createDate;
            private string changeBy;
            private string changeDate;


            /// <summary>
            /// Employee ID
            /// </summary>
            [DataMember]
            public string EmployeeID
            {
                get { return this.employeeID; }
                set { this.employeeID = value; }
            }
            /// <summary>
            /// Pay Period Month
            /// </summary>
            [DataMember]
            public string PayPeriodMonth
            {
                get { return this.payPeriodMonth; }
                set { this.payPeriodMonth = value; }
            }
            /// <summary>
            /// Pay Period Year
            /// </summary>
            [DataMember]
            public string PayPeriodYear
            {
                get { return this.payPeriodYear; }
                set { this.payPeriodYear = value; }
            }

            /// <summary>
            /// Run Period Month
            /// </summary>
            [DataMember]
            public string RunPeriodMonth
            {
                get { return this.runPeriodMonth; }
                set { this.runPeriodMonth = value; }
            }

            /// <summary>
            /// Run Period Year
            /// </summary>
            [DataMember]
            public string RunPeriodYear
            {
                get { return this.runPeriodYear; }
                set { this.runPeriodYear = value; }
            }


            /// <summary>
            /// Split Indicator
            /// </summary>
            [DataMember]
            public string SplitIndicator
            {
                get { return this.splitIndicator; }
                set { this.splitIndicator = value; }
            }

            /// <summary>
            /// Start Date
            /// </summary>
            [DataMember]
            public string StartDate
            {
                get { return this.startDate; }
                set { this.startDate = value; }
            }
            /// <summary>
            /// End Date
            /// </summary>
            [DataMember]
            public string EndDate
            {
                get { return this.endDate; }
                set { this.endDate = value; }
            }

            /// <summary>
            /// Status
            /// </summary>
            [DataMember]
            public string DataStatus
            {
                get { return this.dataStatus; }
                set { this.dataStatus = value; }
            }


            /// <summary>
            /// Company ID
            /// </summary>
            [DataMember]
            public string CompanyID
            {
                get { return this.companyID; }
                set { this.companyID = value; }
            }

            /// <summary>
            /// Cost Center
            /// </summary>
            [DataMember]
            public string CostCenter
            {
                get { return this.costCenter; }
                set { this.costCenter = value; }
            }

            /// <summary>
            /// Employee Area
            /// </summary>
            [DataMember]
            public string EmployeeArea
            {
                get { return this.employeeArea; }
                set { this.employeeArea = value; }
            }
            /// <summary>
            /// Office
            /// </summary>
            [DataMember]
            public string EmployeeOffice
            {
                get { return this.employeeOffice; }
                set { this.employeeOffice = value; }
            }

            /// <summary>
            /// Employee Status
            /// </summary>
            [DataMember]
            public string EmployeeStatus
            {
                get { return this.employeeStatus; }
                set { this.employeeStatus = value; }
            }

            /// <summary>
            /// Employee Type
            /// </summary>
            [DataMember]
            public string EmployeeType
            {
                get { return this.employeeType; }
                set { this.employeeType = value; }
            }
            /// <summary>
            /// Employee SubType
            /// </summary>
            [DataMember]
            public string EmployeeSubType
            {
                get { return this.employeeSubType; }
                set { this.employeeSubType = value; }
            }

            /// <summary>
            /// Pay Group
            /// </summary>
            [DataMember]
            public string PayrollGroup
            {
                get { return this.payrollGroup; }
                set { this.payrollGroup = value; }
            }

            /// <summary>
            /// Organization
            /// </summary>
            [DataMember]
            public string Organization
            {
                get { return this.organization; }
                set { this.organization = value; }
            }
            /// <summary>
            /// Position
            /// </summary>
            [DataMember]
            public string Position
            {
                get { return this.position; }
                set { this.position = value; }
            }

            /// <summary>
            /// Job
            /// </summary>
            [DataMember]
            public string Job
            {
                get { return this.job; }
                set { this.job = value; }
            }

            /// <summary>
            /// Pay Type
            /// </summary>
            [DataMember]
            public string PayrollType
            {
                get { return this.payrollType; }
                set { this.payrollType = value; }
            }

            /// <summary>
            /// Pay Class
            /// </summary>
            [DataMember]
            public string PayrollClass
            {
                get { return this.payrollClass; }
                set { this.payrollClass = value; }
            }
            /// <summary>
            /// Pay Grade
            /// </summary>
            [DataMember]
            public string PayrollGrade
            {
                get { return this.payrollGrade; }
                set { this.payrollGrade = value; }
            }

            /// <summary>
            /// Payroll Area
            /// </summary>
            [DataMember]
            public string PayrollArea
            {
                get { return this.payrollArea; }
                set { this.payrollArea = value; }
            }

            /// <summary>
            /// Payroll Comp Curr
            /// </summary>
            [DataMember]
            public string PayrollCurrency
            {
                get { return this.payrollCurrency; }
                set { this.payrollCurrency = value; }
            }


            /// <summary>
            /// Payroll Curr Rate
            /// </summary>
            [DataMember]
            public decimal PayrollCurrencyRate
            {
                get { return this.payrollCurrencyRate; }
                set { this.payrollCurrencyRate = value; }
            }
            /// <summary>
            /// Create By
            /// </summary>
            [DataMember]
            public string CreateBy
            {
                get { return this.createBy; }
                set { this.createBy = value; }
            }
            /// <summary>
            /// Create Date
            /// </summary>
            [DataMember]
            public string CreateDate
            {
                get { return this.createDate; }
                set { this.createDate = value; }
            }
            /// <summary>
            /// Change By
            /// </summary>
            [DataMember]
            public string ChangeBy
            {
                get { return this.changeBy; }
                set { this.changeBy = value; }
            }
            /// <summary>
            /// Change Date
            /// </summary>
            [DataMember]
            public string ChangeDate
            {
                get { return this.changeDate; }
                set { this.changeDate = value; }
            }
        }


        /// <summary>
        /// This is one wage-type result line for the key employee, pay period, run period and
        /// split. PHRPYTR0301CUM and PHRPYTR0301RET share this exact field layout.
        /// </summary>
        [Serializable]
        public class PHRPYTR0301
        {
            private string employeeID;
            private string payPeriodMonth;
            private string payPeriodYear;
            private string runPeriodMonth;
            private string runPeriodYear;
            private string splitIndicator;

            private string wageType;
            /// <summary>
            /// Number is a decimal, but rate and amount are strings here, unlike WageType, where
            /// Rate and Amount are decimals. Moving values between the two types needs a parse or a
            /// format.
            /// </summary>
            private decimal number;
            /// <summary>
            /// The fields are declared rate then amount, while the properties are listed Amount
            /// then Rate. Field-based serialization follows the declaration order of the fields.
            /// </summary>
            private string rate;
            private string amount;
            private string curr;
            private string flag;
            private string createBy;
            private string createDate;
            private string changeBy;
            private string changeDate;


            /// <summary>
            /// Employee ID
            /// </summary>
            [DataMember]
            public string EmployeeID
            {
                get { return this.employeeID; }
                set { this.employeeID = value; }
            }
            /// <summary>
            /// Pay Period Month
            /// </summary>
            [DataMember]
            public string PayPeriodMonth
            {
                get { return this.payPeriodMonth; }
                set { this.payPeriodMonth = value; }
            }
            /// <summary>
            /// Pay Period Year
            /// </summary>
            [DataMember]
            public string PayPeriodYear
            {
                get { return this.payPeriodYear; }
                set { this.payPeriodYear = value; }
            }

            /// <summary>
            /// Run Period Month
            /// </summary>
            [DataMember]
            public string RunPeriodMonth
            {
                get { return this.runPeriodMonth; }
                set { this.runPeriodMonth = value; }
            }

            /// <summary>
            /// Run Period Year
            /// </summary>
            [DataMember]
            public string RunPeriodYear
            {
                get { return this.runPeriodYear; }
                set { this.runPeriodYear = value; }
            }

            /// <summary>
            /// Split Indicator
            /// </summary>
            [DataMember]
            public string SplitIndicator
            {
                get { return this.splitIndicator; }
                set { this.splitIndicator = value; }
            }


            /// <summary>
            /// Wage Type
            /// </summary>
            [DataMember]
            public string WageType
            {
                get { return this.wageType; }
                set { this.wageType = value; }
            }
            /// <summary>
            /// Number
            /// </summary>
            [DataMember]
            public decimal Number
            {
                get { return this.number; }
                set { this.number = value; }
            }
            /// <summary>
            /// Amount
            /// </summary>
            [DataMember]
            public string Amount
            {
                get { return this.amount; }
                set { this.amount = value; }
            }
            /// <summary>
            /// Rate
            /// </summary>
            [DataMember]
            public string Rate
            {
                get { return this.rate; }
                set { this.rate = value; }
            }
            /// <summary>
            /// Curr
            /// </summary>
            [DataMember]
            public string Currency
            {
                get { return this.curr; }
                set { this.curr = value; }
            }

            /// <summary>
            /// Flag
            /// </summary>
            [DataMember]
            public string Flag
            {
                get { return this.flag; }
                set { this.flag = value; }
            }

            /// <summary>
            /// Create By
            /// </summary>
            [DataMember]
            public string CreateBy
            {
                get { return this.createBy; }
                set { this.createBy = value; }
            }
            /// <summary>
            /// Create Date
            /// </summary>
            [DataMember]
            public string CreateDate
            {
                get { return this.createDate; }
                set { this.createDate = value; }
            }
            /// <summary>
            /// Change By
            /// </summary>
            [DataMember]
            public string ChangeBy
            {
                get { return this.changeBy; }
                set { this.changeBy = value; }
            }
            /// <summary>
            /// Change Date
            /// </summary>
            [DataMember]
            public string ChangeDate
            {
                get { return this.changeDate; }
                set { this.changeDate = value; }
            }
            /// <summary>
            /// Pay period as yyyyMM (PayPeriodYear followed by PayPeriodMonth)
            /// </summary>
            public string period { get { return PayPeriodYear + PayPeriodMonth; } }
            /// <summary>
            /// Run number of the payroll run that wrote the line
            /// </summary>
            public string runNo { get; set; }
            /// <summary>
            /// Counter of the line within its run
            /// </summary>
            public string counter { get; set; }
            /// <summary>
            /// Regular tax of the run
            /// </summary>
            public string taxReg { get; set; }
        }




        /// <summary>
        /// This has the same layout as PHRPYTR0301 and holds cumulative values. It is a separate
        /// type, so lists of it cannot be mixed with monthly rows without conversion.
        /// </summary>
        [Serializable]
        public class PHRPYTR0301CUM
        {
            private string employeeID;
            private string payPeriodMonth;
            private string payPeriodYear;
            private string runPeriodMonth;
            private string runPeriodYear;
            private string splitIndicator;

            private string wageType;
            private decimal number;
            private string rate;
            private string amount;
            private string curr;
            private string flag;
            private string createBy;
            private string createDate;
            private string changeBy;
            private string changeDate;


            /// <summary>
            /// Employee ID
            /// </summary>
            [DataMember]
            public string EmployeeID
            {
                get { return this.employeeID; }
                set { this.employeeID = value; }
            }
            /// <summary>
            /// Pay Period Month
            /// </summary>
            [DataMember]
            public string PayPeriodMonth
            {
                get { return this.payPeriodMonth; }
                set { this.payPeriodMonth = value; }
            }
            /// <summary>
            /// Pay Period Year
            /// </summary>
            [DataMember]
            public string PayPeriodYear
            {
                get { return this.payPeriodYear; }
                set { this.payPeriodYear = value; }
            }

            /// <summary>
            /// Run Period Month
            /// </summary>
            [DataMember]
            public string RunPeriodMonth
            {
                get { return this.runPeriodMonth; }
                set { this.runPeriodMonth = value; }
            }

            /// <summary>
            /// Run Period Year
            /// </summary>
            [DataMember]
            public string RunPeriodYear
            {
                get { return this.runPeriodYear; }
                set { this.runPeriodYear = value; }
            }

            /// <summary>
            /// Split Indicator
            /// </summary>
            [DataMember]
            public string SplitIndicator
            {
                get { return this.splitIndicator; }
                set { this.splitIndicator = value; }
            }


            /// <summary>
            /// Wage Type
            /// </summary>
            [DataMember]
            public string WageType
            {
                get { return this.wageType; }
                set { this.wageType = value; }
            }
            /// <summary>
            /// Number
            /// </summary>
            [DataMember]
            public decimal Number
            {
                get { return this.number; }
                set { this.number = value; }
            }
            /// <summary>
            /// Amount
            /// </summary>
            [DataMember]
            public string Amount
            {
                get { return this.amount; }
                set { this.amount = value; }
            }
            /// <summary>
            /// Rate
            /// </summary>
            [DataMember]
            public string Rate
            {
                get { return this.rate; }
                set { this.rate = value; }
            }
            /// <summary>
            /// Curr
            /// </summary>
            [DataMember]
            public string Currency
            {
                get { return this.curr; }
                set { this.curr = value; }
            }

            /// <summary>
            /// Flag
            /// </summary>
            [DataMember]
            public string Flag
            {
                get { return this.flag; }
                set { this.flag = value; }
            }

            /// <summary>
            /// Create By
            /// </summary>
            [DataMember]
            public string CreateBy
            {
                get { return this.createBy; }
                set { this.createBy = value; }
            }
            /// <summary>
            /// Create Date
            /// </summary>
            [DataMember]
            public string CreateDate
            {
                get { return this.createDate; }
                set { this.createDate = value; }
            }
            /// <summary>
            /// Change By
            /// </summary>
            [DataMember]
            public string ChangeBy
            {
                get { return this.changeBy; }
                set { this.changeBy = value; }
            }
            /// <summary>
            /// Change Date
            /// </summary>
            [DataMember]
            public string ChangeDate
            {
                get { return this.changeDate; }
                set { this.changeDate = value; }
            }
            /// <summary>
            /// PayPeriodMonth under the name PayrollExecution uses
            /// </summary>
            public string periode { get { return PayPeriodMonth; } set { PayPeriodMonth = value; } }
            /// <summary>
            /// PayPeriodYear, the tax year, under the name PayrollExecution uses
            /// </summary>
            public string taxYear { get { return PayPeriodYear; } set { PayPeriodYear = value; } }
            /// <summary>
            /// Run number of the payroll run that wrote the line
            /// </summary>
            public string runNo { get; set; }
            /// <summary>
            /// Counter of the line within its run
            /// </summary>
            public string counter { get; set; }
            /// <summary>
            /// Employee status at the run
            /// </summary>
            public string employeeStatus { get; set; }
            /// <summary>
            /// Cumulated regular tax
            /// </summary>
            public string taxReg { get; set; }
            /// <summary>
            /// Cumulated regular functional cost (FCR)
            /// </summary>
            public string prFCR { get; set; }
            /// <summary>
            /// Cumulated irregular functional cost (FCI)
            /// </summary>
            public string prFCI { get; set; }
            /// <summary>
            /// Cumulated regular gross income (RGI)
            /// </summary>
            public string prRGI { get; set; }
            /// <summary>
            /// Cumulated irregular gross income (IGI)
            /// </summary>
            public string prIGI { get; set; }
            /// <summary>
            /// Cumulated total gross income (TGI)
            /// </summary>
            public string prTGI { get; set; }
            /// <summary>
            /// Cumulated regular tax (RGT)
            /// </summary>
            public string prRGT { get; set; }
            /// <summary>
            /// Cumulated irregular tax (IGT)
            /// </summary>
            public string prIGT { get; set; }
        }

        /// <summary>
        /// This has the same layout as PHRPYTR0301 and holds retroactive rows.
        /// </summary>
        [Serializable]
        public class PHRPYTR0301RET
        {
            private string employeeID;
            private string payPeriodMonth;
            private string payPeriodYear;
            private string runPeriodMonth;
            private string runPeriodYear;
            private string splitIndicator;

            private string wageType;
            private decimal number;
            private string rate;
            private string amount;
            private string curr;
            private string flag;
            private string createBy;
            private string createDate;
            private string changeBy;
            private string changeDate;


            /// <summary>
            /// Employee ID
            /// </summary>
            [DataMember]
            public string EmployeeID
            {
                get { return this.employeeID; }
                set { this.employeeID = value; }
            }
            /// <summary>
            /// Pay Period Month
            /// </summary>
            [DataMember]
            public string PayPeriodMonth
            {
                get { return this.payPeriodMonth; }
                set { this.payPeriodMonth = value; }
            }
            /// <summary>
            /// Pay Period Year
            /// </summary>
            [DataMember]
            public string PayPeriodYear
            {
                get { return this.payPeriodYear; }
                set { this.payPeriodYear = value; }
            }

            /// <summary>
            /// Run Period Month
            /// </summary>
            [DataMember]
            public string RunPeriodMonth
            {
                get { return this.runPeriodMonth; }
                set { this.runPeriodMonth = value; }
            }

            /// <summary>
            /// Run Period Year
            /// </summary>
            [DataMember]
            public string RunPeriodYear
            {
                get { return this.runPeriodYear; }
                set { this.runPeriodYear = value; }
            }

            /// <summary>
            /// Split Indicator
            /// </summary>
            [DataMember]
            public string SplitIndicator
            {
                get { return this.splitIndicator; }
                set { this.splitIndicator = value; }
            }


            /// <summary>
            /// Wage Type
            /// </summary>
            [DataMember]
            public string WageType
            {
                get { return this.wageType; }
                set { this.wageType = value; }
            }
            /// <summary>
            /// Number
            /// </summary>
            [DataMember]
            public decimal Number
            {
                get { return this.number; }
                set { this.number = value; }
            }
            /// <summary>
            /// Amount
            /// </summary>
            [DataMember]
            public string Amount
            {
                get { return this.amount; }
                set { this.amount = value; }
            }
            /// <summary>
            /// Rate
            /// </summary>
            [DataMember]
            public string Rate
            {
                get { return this.rate; }
                set { this.rate = value; }
            }
            /// <summary>
            /// Curr
            /// </summary>
            [DataMember]
            public string Currency
            {
                get { return this.curr; }
                set { this.curr = value; }
            }

            /// <summary>
            /// Flag
            /// </summary>
            [DataMember]
            public string Flag
            {
                get { return this.flag; }
                set { this.flag = value; }
            }

            /// <summary>
            /// Create By
            /// </summary>
            [DataMember]
            public string CreateBy
            {
                get { return this.createBy; }
                set { this.createBy = value; }
            }
            /// <summary>
            /// Create Date
            /// </summary>
            [DataMember]
            public string CreateDate
            {
                get { return this.createDate; }
                set { this.createDate = value; }
            }
            /// <summary>
            /// Change By
            /// </summary>
            [DataMember]
            public string ChangeBy
            {
                get { return this.changeBy; }
                set { this.changeBy = value; }
            }
            /// <summary>
            /// Change Date
            /// </summary>
            [DataMember]
            public string ChangeDate
            {
                get { return this.changeDate; }
                set { this.changeDate = value; }
            }
        }

        /// <summary>
        /// This is a per-employee run log keyed only by run month and year, with no pay period or
        /// split. Repeated runs in the same run period share the same key values.
        /// </summary>
        [Serializable]
        public class PHRPYTR0302
        {
            private string employeeID;
            private string runPeriodMonth;
            private string runPeriodYear;
            private string runStatus;
            private string runMessage;
            /// <summary>
            /// LogXMLFile is raw bytes and may be null. The getter returns the same array instance,
            /// so changes a caller makes to it show up in this object.
            /// </summary>
            private byte[] logXMLFile;

            /// <summary>
            /// Employee ID
            /// </summary>
            [DataMember]
            public string EmployeeID
            {
                get { return this.employeeID; }
                set { this.employeeID = value; }
            }


            /// <summary>
            /// Run Period Month
            /// </summary>
            [DataMember]
            public string RunPeriodMonth
            {
                get { return this.runPeriodMonth; }
                set { this.runPeriodMonth = value; }
            }

            /// <summary>
            /// Run Period Year
            /// </summary>
            [DataMember]
            public string RunPeriodYear
            {
                get { return this.runPeriodYear; }
                set { this.runPeriodYear = value; }
            }
            /// <summary>
            /// Run Status
            /// </summary>
            [DataMember]
            public string RunStatus
            {
                get { return this.runStatus; }
                set { this.runStatus = value; }
            }
            /// <summary>
            /// Run Message
            /// </summary>
            [DataMember]
            public string RunMessage
            {
                get { return this.runMessage; }
                set { this.runMessage = value; }
            }
            /// <summary>
            /// Log XML File
            /// </summary>
            [DataMember]
            public byte[] LogXMLFile
            {
                get { return this.logXMLFile; }
                set { this.logXMLFile = value; }
            }
        }


        /// <summary>
        /// This is an overtime entry for one employee. All times, durations and flags are strings.
        /// DayBeforeFlag and the plan fields are stored as given, with no check against StartTime
        /// and EndTime.
        /// </summary>
        [Serializable]
        public class PHRPA0016
        {
            private string startDate;
            private string endDate;
            private string employeeID;
            private string overtimeType;
            private string startTime;
            private string endTime;
            private string dayType;
            private string duration;
            private string dayBeforeFlag;
            private string planDuration;
            private string startPlan;
            private string endPlan;
            private string notes;
            private string createBy;
            private string createDate;
            private string changeBy;
            private string changeDate;

            /// <summary>
            /// Start Date
            /// </summary>
            [DataMember]
            public string StartDate
            {
                get { return this.startDate; }
                set { this.startDate = value; }
            }
            /// <summary>
            /// End Date
            /// </summary>
            [DataMember]
            public string EndDate
            {
                get { return this.endDate; }
                set { this.endDate = value; }
            }

            /// <summary>
            /// Employee
            /// </summary>
            [DataMember]
            public string EmployeeID
            {
                get { return this.employeeID; }
                set { this.employeeID = value; }
            }

            /// <summary>
            /// Overtime Type
            /// </summary>
            [DataMember]
            public string OvertimeType
            {
                get { return this.overtimeType; }
                set { this.overtimeType = value; }
            }

            /// <summary>
            /// Start Time
            /// </summary>
            [DataMember]
            public string StartTime
            {
                get { return this.startTime; }
                set { this.startTime = value; }
            }

            /// <summary>
            /// End Time
            /// </summary>
            [DataMember]
            public string EndTime
            {
                get { return this.endTime; }
                set { this.endTime = value; }
            }
            /// <summary>
            /// Day Type
            /// </summary>
            [DataMember]
            public string DayType
            {
                get { return this.dayType; }
                set { this.dayType = value; }
            }
            /// <summary>
            /// Duration
            /// </summary>
            [DataMember]
            public string Duration
            {
                get { return this.duration; }
                set { this.duration = value; }
            }

            /// <summary>
            /// Day Before Flag
            /// </summary>
            [DataMember]
            public string DayBeforeFlag
            {
                get { return this.dayBeforeFlag; }
                set { this.dayBeforeFlag = value; }
            }

            /// <summary>
            /// Plan Duration
            /// </summary>
            [DataMember]
            public string PlanDuration
            {
                get { return this.planDuration; }
                set { this.planDuration = value; }
            }

            /// <summary>
            /// Start Plan
            /// </summary>
            [DataMember]
            public string StartPlan
            {
                get { return this.startPlan; }
                set { this.startPlan = value; }
            }

            /// <summary>
            /// End Plan
            /// </summary>
            [DataMember]
            public string EndPlan
            {
                get { return this.endPlan; }
                set { this.endPlan = value; }
            }

            /// <summary>
            /// Notes
            /// </summary>
            [DataMember]
            public string Notes
            {
                get { return this.notes; }
                set { this.notes = value; }
            }


            /// <summary>
            /// Create By
            /// </summary>
            [DataMember]
            public string CreateBy
            {
                get { return this.createBy; }
                set { this.createBy = value; }
            }
            /// <summary>
            /// Create Date
            /// </summary>
            [DataMember]
            public string CreateDate
            {
                get { return this.createDate; }
                set { this.createDate = value; }
            }
            /// <summary>
            /// Change By
            /// </summary>
            [DataMember]
            public string ChangeBy
            {
                get { return this.changeBy; }
                set { this.changeBy = value; }
            }
            /// <summary>
            /// Change Date
            /// </summary>
            [DataMember]
            public string ChangeDate
            {
                get { return this.changeDate; }
                set { this.changeDate = value; }
            }
        }



        #endregion


        /// <summary>
        /// These are the options for one payroll run. The filters are plain strings, and the
        /// employee range is empIDStart to empIDEnd. Any meaning of an empty filter is decided by
        /// the caller.
        /// </summary>
        [Serializable]
        public class PayrollExecutionData : IDisposable
        {
            public string period { get; set; }
            public string payGroup { get; set; }
            public string empArea { get; set; }
            public string empType { get; set; }
            public string empSubType { get; set; }
            public string empIDStart { get; set; }
            public string empIDEnd { get; set; }
            public string payrollStatus { get; set; }
            /// <summary>
            /// forceRetroMonth and forceRetroYear travel with forceRetro, and nothing here ties
            /// them together. They can be set while forceRetro is false.
            /// </summary>
            public bool forceRetro { get; set; }
            public string forceRetroMonth { get; set; }
            public string forceRetroYear { get; set; }

            public bool simulate { get; set; }
            public List<PayrollLog> resultData { get; set; }

            /// <summary>
            /// Dispose only drops the reference to resultData and releases no other resource.
            /// Calling it twice is harmless, and afterwards resultData reads null.
            /// </summary>
            public void Dispose()
            {
                resultData = null;
            }
        }

        /// <summary>
        /// This holds run progress as strings, so counter and total must be parsed before any
        /// arithmetic. For example, a percentage is counter over total, and 25 of 200 gives 12.5.
        /// </summary>
        [Serializable]
        public class ProgressRun
        {
            public string counter { get; set; }
            public string total { get; set; }
            public string running { get; set; }
            public string time_spent { get; set; }
        }

        /// <summary>
        /// This is one node of a recursive log tree. children holds more PayrollLog nodes, and
        /// wtData holds the wage types attached to this node. Either list may be null.
        /// </summary>
        [Serializable]
        public class PayrollLog : IDisposable
        {
            public string text { get; set; }
            public string emp_id { get; set; }
            public string wt_id { get; set; }
            public bool leaf { get; set; }
            public bool expanded { get; set; }
            public bool err { get; set; }
            public string iconCls { get; set; }
            public List<PayrollLog> children { get; set; }
            public List<WageType> wtData { get; set; }

            /// <summary>
            /// Dispose drops only this node's lists and does not visit the children. Child nodes
            /// that are still referenced elsewhere keep their own lists.
            /// </summary>
            public void Dispose()
            {
                children = null;
                wtData = null;
            }
        }

        /// <summary>
        /// This type is not marked [Serializable]. It holds references to a PHRTMDAYTYP and a
        /// PHRTMPUBHOL, and either may be null.
        /// </summary>
        public class PersonalWorkShedule
        {
            private string workSheduleType;
            private string dateSpecified;
            private PHRTMDAYTYP dayType;
            private PHRTMPUBHOL publicHoliday;

            /// <summary>
            /// Workshedule Type
            /// </summary>
            public string WorkSheduleType
            {
                get { return this.workSheduleType; }
                set { this.workSheduleType = value; }
            }

            /// <summary>
            /// Date Specified
            /// </summary>
            public string DateSpecified
            {
                get { return this.dateSpecified; }
                set { this.dateSpecified = value; }
            }

            /// <summary>
            /// Day Type
            /// </summary>
            public PHRTMDAYTYP DayType
            {
                get { return this.dayType; }
                set { this.dayType = value; }
            }
            /// <summary>
            /// Public Holiday
            /// </summary>
            public PHRTMPUBHOL PublicHoliday
            {
                get { return this.publicHoliday; }
                set { this.publicHoliday = value; }
            }
            /// <summary>
            /// Date of the schedule row (yyyyMMdd)
            /// </summary>
            public string Date { get; set; }
            /// <summary>
            /// Adjustment of the schedule row; empty when the day is not adjusted
            /// </summary>
            public string Adjustment { get; set; }
            /// <summary>
            /// Column 1 of the schedule row
            /// </summary>
            public string Col1 { get; set; }
            /// <summary>
            /// Column 2 of the schedule row
            /// </summary>
            public string Col2 { get; set; }
            /// <summary>
            /// Column 3 of the schedule row
            /// </summary>
            public string Col3 { get; set; }
            /// <summary>
            /// Column 4 of the schedule row
            /// </summary>
            public string Col4 { get; set; }
            /// <summary>
            /// Column 5 of the schedule row
            /// </summary>
            public string Col5 { get; set; }
            /// <summary>
            /// Column 6 of the schedule row
            /// </summary>
            public string Col6 { get; set; }
            /// <summary>
            /// Column 7 of the schedule row
            /// </summary>
            public string Col7 { get; set; }
            /// <summary>
            /// Column 8 of the schedule row
            /// </summary>
            public string Col8 { get; set; }
            /// <summary>
            /// Column 9 of the schedule row
            /// </summary>
            public string Col9 { get; set; }
            /// <summary>
            /// Column 10 of the schedule row
            /// </summary>
            public string Col10 { get; set; }
            /// <summary>
            /// Column 11 of the schedule row
            /// </summary>
            public string Col11 { get; set; }
            /// <summary>
            /// Column 12 of the schedule row
            /// </summary>
            public string Col12 { get; set; }
            /// <summary>
            /// Column 13 of the schedule row
            /// </summary>
            public string Col13 { get; set; }
            /// <summary>
            /// Column 14 of the schedule row
            /// </summary>
            public string Col14 { get; set; }
            /// <summary>
            /// Column 15 of the schedule row
            /// </summary>
            public string Col15 { get; set; }
            /// <summary>
            /// Column 16 of the schedule row
            /// </summary>
            public string Col16 { get; set; }
            /// <summary>
            /// Column 17 of the schedule row
            /// </summary>
            public string Col17 { get; set; }
            /// <summary>
            /// Column 18 of the schedule row
            /// </summary>
            public string Col18 { get; set; }
            /// <summary>
            /// Column 19 of the schedule row
            /// </summary>
            public string Col19 { get; set; }
            /// <summary>
            /// Column 20 of the schedule row
            /// </summary>
            public string Col20 { get; set; }
            /// <summary>
            /// Column 21 of the schedule row
            /// </summary>
            public string Col21 { get; set; }
            /// <summary>
            /// Column 22 of the schedule row
            /// </summary>
            public string Col22 { get; set; }
            /// <summary>
            /// Column 23 of the schedule row
            /// </summary>
            public string Col23 { get; set; }
            /// <summary>
            /// Column 24 of the schedule row
            /// </summary>
            public string Col24 { get; set; }
            /// <summary>
            /// Column 25 of the schedule row
            /// </summary>
            public string Col25 { get; set; }
            /// <summary>
            /// Column 26 of the schedule row
            /// </summary>
            public string Col26 { get; set; }
            /// <summary>
            /// Column 27 of the schedule row
            /// </summary>
            public string Col27 { get; set; }
            /// <summary>
            /// Column 28 of the schedule row
            /// </summary>
            public string Col28 { get; set; }
            /// <summary>
            /// Column 29 of the schedule row
            /// </summary>
            public string Col29 { get; set; }
            /// <summary>
            /// Column 30 of the schedule row
            /// </summary>
            public string Col30 { get; set; }
            /// <summary>
            /// Column 31 of the schedule row
            /// </summary>
            public string Col31 { get; set; }
            /// <summary>
            /// Attendance the schedule asks for on the day
            /// </summary>
            public int ShouldAttend { get; set; }
            /// <summary>
            /// Scheduled work of the day, compared with ShouldAttend
            /// </summary>
            public int WorkShedule { get; set; }
            /// <summary>
            /// Work description of the day ("W" for a work day)
            /// </summary>
            public string WorkDescription { get; set; }
            /// <summary>
            /// Work schedule class of the day
            /// </summary>
            public string WorkScheduleClass { get; set; }
        }


        /// <summary>
        /// This type mirrors WageType, but Amount is a string here and Rate is absent. It is also
        /// not marked [Serializable].
        /// </summary>
        public class WageTypeDecrypt
        {
            private int sequence;
            private string startDate;
            private string endDate;
            private string code;
            private string description;
            private decimal number;
            private string amount;
            private string curr;
            private string flag;
            private PHRPYCU0300 configuration;

            /// <summary>
            /// Seq
            /// </summary>
            public int Sequence
            {
                get { return this.sequence; }
                set { this.sequence = value; }
            }

            /// <summary>
            /// Start Date
            /// </summary>
            public string StartDate
            {
                get { return this.startDate; }
                set { this.startDate = value; }
            }
            /// <summary>
            /// End Date
            /// </summary>
            public string EndDate
            {
                get { return this.endDate; }
                set { this.endDate = value; }
            }

            /// <summary>
            /// Wage Type
            /// </summary>
            public string Code
            {
                get { return this.code; }
                set { this.code = value; }
            }

            /// <summary>
            /// Desc
            /// </summary>
            public string Description
            {
                get { return this.description; }
                set { this.description = value; }
            }

            /// <summary>
            /// Number
            /// </summary>
            public decimal Number
            {
                get { return this.number; }
                set { this.number = value; }
            }
            /// <summary>
            /// Amount
            /// </summary>
            public string Amount
            {
                get { return this.amount; }
                set { this.amount = value; }
            }
            /// <summary>
            /// Curr
            /// </summary>
            public string Curr
            {
                get { return this.curr; }
                set { this.curr = value; }
            }

            /// <summary>
            /// Flag
            /// </summary>
            public string Flag
            {
                get { return this.flag; }
                set { this.flag = value; }
            }

            /// <summary>
            /// Config
            /// </summary>
            public PHRPYCU0300 Configuration
            {
                get { return this.configuration; }
                set { this.configuration = value; }
            }
        }

        /// <summary>
        /// This caches the wage-type list for one wt_id. Dispose clears only the list reference, so
        /// wt_id stays readable afterwards.
        /// </summary>
        [Serializable]
        public class WTCache : IDisposable
        {
            public string wt_id { get; set; }
            public List<WageType> wtList { get; set; }

            public void Dispose()
            {
                wtList = null;
            }
        }

        /// <summary>
        /// Dispose has an empty body, so disposing a WageType changes nothing. Configuration is
        /// shared by reference, not copied.
        /// </summary>
        [Serializable]
        public class WageType : IDisposable
        {
            public int Sequence { get; set; }
            public string StartDate { get; set; }
            public string EndDate { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
            public decimal Number { get; set; }
            /// <summary>
            /// Rate and Amount are decimals here but strings in the PHRPYTR0301 types and in
            /// WageTypeDecrypt.
            /// </summary>
            public decimal Rate { get; set; }
            public decimal Amount { get; set; }
            public string Curr { get; set; }
            public string Flag { get; set; }
            public PHRPYCU0300 Configuration { get; set; }
            /// <summary>
            /// Wage type code as the configuration row names it (WageTypeCode).
            /// </summary>
            public string WageTypeCode { get; set; }
            /// <summary>
            /// Wage type description from the configuration row.
            /// </summary>
            public string WageTypeDescription { get; set; }
            /// <summary>
            /// Income code the BPJS benefit wage types are looked up by.
            /// </summary>
            public string WageTypeIncomeCode { get; set; }
            /// <summary>
            /// Wage type ID of the configuration row.
            /// </summary>
            public string WageTypeID { get; set; }
            /// <summary>
            /// The configuration's WageType column; the member cannot be named like its class.
            /// </summary>
            public string WageType_ { get; set; }
            /// <summary>
            /// Wage type category from the configuration row.
            /// </summary>
            public string WageTypeCategory { get; set; }
            /// <summary>
            /// Calculation code type from the configuration row.
            /// </summary>
            public string CalculationCodeType { get; set; }
            /// <summary>
            /// Short name of the wage type.
            /// </summary>
            public string ShortName { get; set; }
            /// <summary>
            /// The same short name under the spelling PayrollExecution uses.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public string Shortname { get { return ShortName; } set { ShortName = value; } }
            /// <summary>
            /// Unit of Number.
            /// </summary>
            public string Unit { get; set; }
            /// <summary>
            /// How Number was obtained.
            /// </summary>
            public string NumberType { get; set; }
            /// <summary>
            /// Rate as first set, before proration.
            /// </summary>
            public decimal _rate { get; set; }
            /// <summary>
            /// Work schedule the wage type was computed on.
            /// </summary>
            public string WorkShedule { get; set; }
            /// <summary>
            /// Start marker copied along with the wage type.
            /// </summary>
            public string Start { get; set; }
            /// <summary>
            /// Valuation type of the wage type, compared with the constant-valuation Type column.
            /// </summary>
            public string Type { get; set; }
            /// <summary>
            /// Currency code of the amount.
            /// </summary>
            public string CurrencyCode { get; set; }
            /// <summary>
            /// Work center code from the configuration row.
            /// </summary>
            public string WorkcenterCode { get; set; }
            /// <summary>
            /// Validity from the configuration row.
            /// </summary>
            public string Validity { get; set; }
            /// <summary>
            /// Participant code of the benefit.
            /// </summary>
            public string ParticipantCode { get; set; }
            /// <summary>
            /// Base amount times the percentage, over 100.
            /// </summary>
            public decimal BaseRate { get; set; }
            /// <summary>
            /// Base type from the configuration row.
            /// </summary>
            public string BaseType { get; set; }
            /// <summary>
            /// Percentage the rate was taken at.
            /// </summary>
            public decimal RatePercentage { get; set; }
            /// <summary>
            /// Accounting group from the configuration row.
            /// </summary>
            public string AccountingGroup { get; set; }
            /// <summary>
            /// System wage type group (wt_group).
            /// </summary>
            public string SysGroup { get; set; }
            /// <summary>
            /// The same group under the name the income-group filters use.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public string IG_WT_Group { get { return SysGroup; } set { SysGroup = value; } }
            /// <summary>
            /// 0 regular, 1 irregular (IG_regIrreg).
            /// </summary>
            public int RegIrreg { get; set; }
            /// <summary>
            /// RegIrreg under its income-group column name.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public int IG_regIrreg { get { return RegIrreg; } set { RegIrreg = value; } }
            /// <summary>
            /// Income-group senin flag (IG_senin).
            /// </summary>
            public int Senin { get; set; }
            /// <summary>
            /// Senin under its income-group column name.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public int IG_senin { get { return Senin; } set { Senin = value; } }
            /// <summary>
            /// 1 when the item counts for the tax allowance (IG_alasanPajak).
            /// </summary>
            public int AlasanPajak { get; set; }
            /// <summary>
            /// AlasanPajak under its income-group column name.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public int IG_alasanPajak { get { return AlasanPajak; } set { AlasanPajak = value; } }
            /// <summary>
            /// 1 when the item is itself a tax result (IG_taxCalc).
            /// </summary>
            public int TaxCalc { get; set; }
            /// <summary>
            /// TaxCalc under its income-group column name.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public int IG_taxCalc { get { return TaxCalc; } set { TaxCalc = value; } }
            /// <summary>
            /// Postable flag of the wage type.
            /// </summary>
            public int Postable { get; set; }
            /// <summary>
            /// Source number of the item; "n/a" when it has none.
            /// </summary>
            public string SourceNo { get; set; }
            /// <summary>
            /// True when the item comes from a retro calculation.
            /// </summary>
            public bool SourceRetro { get; set; }
            /// <summary>
            /// 1 when the item is kept as a source for retro calculation.
            /// </summary>
            public int SourceForRetro { get; set; }
            /// <summary>
            /// Effective date (yyyyMMdd) of a retro item.
            /// </summary>
            public string EffectiveDate { get; set; }
            /// <summary>
            /// Period the item was recalculated for.
            /// </summary>
            public string RecalculatedPeriod { get; set; }
            /// <summary>
            /// The configuration row the wage type was built from.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public Dictionary<string, object> OriginalData { get; set; }
            public void Dispose()
            {

            }

            /// <summary>
            /// The wage type configuration with the columns of the extended wage type model.
            /// </summary>
            [Serializable]
            public class WageTypeConfiguration : PHRPYCU0300
            {
                /// <summary>
                /// Cumulative Tax
                /// </summary>
                public string CumulativeTax { get; set; }
                /// <summary>
                /// Accounting Report 1234
                /// </summary>
                public string AccountingReport1234 { get; set; }
                /// <summary>
                /// Accounting Currency
                /// </summary>
                public string AccountingCurrency { get; set; }
                /// <summary>
                /// Amount Wage Type On Information Tax
                /// </summary>
                public string AmountWageTypeOnInformationTax { get; set; }
                /// <summary>
                /// Casually Reducing Base
                /// </summary>
                public string CasuallyReducingBase { get; set; }
                /// <summary>
                /// Category
                /// </summary>
                public string Category { get; set; }
                /// <summary>
                /// Confirmation Code
                /// </summary>
                public string ConfirmationCode { get; set; }
                /// <summary>
                /// Deductible
                /// </summary>
                public string Deductible { get; set; }
                /// <summary>
                /// Reducing Base Tax
                /// </summary>
                public string ReducingBaseTax { get; set; }
                /// <summary>
                /// ID Sync to BPJS
                /// </summary>
                public string IDSync2BPJS { get; set; }
                /// <summary>
                /// Notation Wage Type on Information Tax
                /// </summary>
                public string NotationWageTypeonInformationTax { get; set; }
                /// <summary>
                /// Red Assessment
                /// </summary>
                public string RedAssessment { get; set; }
                /// <summary>
                /// Reducing Base 4 Method 2
                /// </summary>
                public string ReducingBase4Method2 { get; set; }
                /// <summary>
                /// Reduction Code
                /// </summary>
                public string ReductionCode { get; set; }
                /// <summary>
                /// Reduction Date
                /// </summary>
                public string ReductionDate { get; set; }
                /// <summary>
                /// Reduction Month
                /// </summary>
                public string ReductionMonth { get; set; }
                /// <summary>
                /// Rounding
                /// </summary>
                public string Rounding { get; set; }
                /// <summary>
                /// Taxable Wages
                /// </summary>
                public string TaxableWages { get; set; }
                /// <summary>
                /// Wage Type Evaluation Class
                /// </summary>
                public string WageTypeEvaluationClass { get; set; }
                /// <summary>
                /// Wage Type Evaluation Type
                /// </summary>
                public string WageTypeEvaluationType { get; set; }
                /// <summary>
                /// Wage Type Report 1
                /// </summary>
                public string WageTypeReport1 { get; set; }
                /// <summary>
                /// Wage Type Report 2
                /// </summary>
                public string WageTypeReport2 { get; set; }
                /// <summary>
                /// Wage Type Report 3
                /// </summary>
                public string WageTypeReport3 { get; set; }
                /// <summary>
                /// Wage Type Report 4
                /// </summary>
                public string WageTypeReport4 { get; set; }
                /// <summary>
                /// Note
                /// </summary>
                public string Note { get; set; }
                /// <summary>
                /// Last Sync
                /// </summary>
                public string LastSync { get; set; }
            }
        }

        /// <summary>
        /// This gathers all the data for one employee's payroll processing. Dispose sets every list
        /// to null but leaves the string members as they are.
        /// </summary>
        [Serializable]
        public class PayrollDataUser : IDisposable
        {
            public string EmpID { get; set; }
            public string EmpName { get; set; }
            public string PayGroup { get; set; }
            public string EmpType { get; set; }
            public string EmpSubType { get; set; }

            public string PeriodRun { get; set; }
            public string PeriodType { get; set; }

            public List<PayrollLog> LogList { get; set; }
            public List<WageType> WTData { get; set; }
            public List<WageType> WTDeltaRetro { get; set; }
            public List<PHRPYTR0302> IndividuPayLog { get; set; }
            public List<PHRPYTR0300> payHeaderData { get; set; }
            public List<PHRPYTR0301> monthlyPayroll { get; set; }
            public List<PHRPYTR0301CUM> cumPayroll { get; set; }
            /// <summary>
            /// The property BPJSCap has the same name as its element type. Inside this class the
            /// simple name refers to the property, so Dispose uses this.BPJSCap to make the target
            /// plain.
            /// </summary>
            public List<BPJSCap> BPJSCap { get; set; }
            public string Process { get; set; }
            public void Dispose()
            {
                LogList = null;
                WTData = null;
                WTDeltaRetro = null;
                IndividuPayLog = null;
                payHeaderData = null;
                monthlyPayroll = null;
                cumPayroll = null;
                this.BPJSCap = null;
            }
            /// <summary>
            /// EmpID under the spelling PayrollExecution uses
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public string empID { get { return EmpID; } set { EmpID = value; } }
            /// <summary>
            /// Person the employee belongs to
            /// </summary>
            public string PersonID { get; set; }
            /// <summary>
            /// Assignment of the employee in the run
            /// </summary>
            public string AssignmentID { get; set; }
            /// <summary>
            /// True when the employee joined in the run period
            /// </summary>
            public bool IsNewEmployee { get; set; }
            /// <summary>
            /// System date of the run
            /// </summary>
            public DateTime SystemDate { get; set; }
            /// <summary>
            /// Payroll configuration the employee is run under
            /// </summary>
            public PayrollConfig.PayrollConfig PayrollConfiguration { get; set; }
        }

        /// <summary>
        /// This pairs an overtime record with its work-schedule type and day type. overtime_data
        /// may be null.
        /// </summary>
        public class PersonalOvertime
        {
            private string wsType;
            private string dayType;
            private PHRPA0016 overtimeData;

            /// <summary>
            /// Wstype
            /// </summary>
            public string wstype
            {
                get { return this.wsType; }
                set { this.wsType = value; }
            }

            /// <summary>
            /// Daytype
            /// </summary>
            public string daytype
            {
                get { return this.dayType; }
                set { this.dayType = value; }
            }

            /// <summary>
            /// all overtime data
            /// </summary>
            public PHRPA0016 overtime_data
            {
                get { return this.overtimeData; }
                set { this.overtimeData = value; }
            }
        }

        /// <summary>
        /// This holds two overtime spans, A and B, for one date range. Each span has its own
        /// day-before flag, and nothing here keeps A and B ordered or non-overlapping.
        /// </summary>
        public class PersonalOvertimeCombine
        {

            private string wsType;
            //  Combine_wstype
            public string wstype
            {
                get { return this.wsType; }
                set { this.wsType = value; }
            }

            private string dayType;
            //  Combine_daytype
            public string daytype
            {
                get { return this.dayType; }
                set { this.dayType = value; }
            }

            private string startDate;
            //  Combine_StartDate
            public string start_date
            {
                get { return this.startDate; }
                set { this.startDate = value; }
            }

            private string endDate;
            //  Combine_EndDate
            public string end_date
            {
                get { return this.endDate; }
                set { this.endDate = value; }
            }


            private string timeStartA;
            //  Combine_StartTime_A
            public string time_start_A
            {
                get { return this.timeStartA; }
                set { this.timeStartA = value; }
            }

            private string timeEndA;
            //  Combine_EndTime_A
            public string time_end_A
            {
                get { return this.timeEndA; }
                set { this.timeEndA = value; }
            }


            private string timeStartB;
            //  Combine_StartTime_B
            public string time_start_B
            {
                get { return this.timeStartB; }
                set { this.timeStartB = value; }
            }

            private string timeEndB;
            //  Combine_EndTime_B
            public string time_end_B
            {
                get { return this.timeEndB; }
                set { this.timeEndB = value; }
            }

            private string dayBeforeFlagA;
            //  day_before_flag
            public string day_before_flag_A
            {
                get { return this.dayBeforeFlagA; }
                set { this.dayBeforeFlagA = value; }
            }

            private string dayBeforeFlagB;
            //  day_before_flag
            public string day_before_flag_B
            {
                get { return this.dayBeforeFlagB; }
                set { this.dayBeforeFlagB = value; }
            }
        }

        /// <summary>
        /// This is an insurance cap per wage-type code. amount is nullable, so null means no value
        /// was given, which is distinct from a cap of 0.
        /// </summary>
        [Serializable]
        public class BPJSCap
        {
            private string wtCode;
            private decimal? capAmount;

            /// <summary>
            /// WType
            /// </summary>
            public string wt_code
            {
                get { return this.wtCode; }
                set { this.wtCode = value; }
            }

            /// <summary>
            /// Amount
            /// </summary>
            public decimal? amount
            {
                get { return this.capAmount; }
                set { this.capAmount = value; }
            }
        }

    }

}

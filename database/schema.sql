-- The application's own tables, procedures and function (MariaDB).
-- Dates are yyyyMMdd text, times HHmm text; payroll amounts are stored encoded (see SDE below).

-- General parameters: one value (a number, a code, a comma list or a flag) per parameter name.
CREATE TABLE PCMEPGENPARAM (Parameter VARCHAR(100) NOT NULL, Value1 VARCHAR(255) NOT NULL DEFAULT '');

-- Recurring payments (basic pay, fixed allowances) per employee and validity range; Amount encoded.
CREATE TABLE PHRPA0004 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  WageType VARCHAR(10) NOT NULL, Amount VARCHAR(200) NOT NULL,
  -- PY_PARAM.ExecuteMassData (PayrollMasterData = PHRPA0004): the columns a mass-data row writes.
  Sequence VARCHAR(10) NOT NULL DEFAULT '', Number DECIMAL(18,4) NOT NULL DEFAULT 0, Currency VARCHAR(5) NOT NULL DEFAULT '',
  Flag VARCHAR(10) NOT NULL DEFAULT '', Overwrite VARCHAR(1) NOT NULL DEFAULT '', Notes VARCHAR(255) NOT NULL DEFAULT '',
  CreateBy VARCHAR(50) NOT NULL DEFAULT '', CreateDate VARCHAR(14) NOT NULL DEFAULT '', ChangeBy VARCHAR(50) NOT NULL DEFAULT '',
  ChangeDate VARCHAR(14) NOT NULL DEFAULT '');

-- Additional (one-off) payments per employee; Amount encoded.
CREATE TABLE PHRPA0005 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  WageType VARCHAR(10) NOT NULL, Amount VARCHAR(200) NOT NULL,
  -- PY's and PayrollExecution's RunningPayroll: the payment's number (once by default) and currency, as PHRPA0004's.
  Number DECIMAL(18,4) NOT NULL DEFAULT 1, Currency VARCHAR(5) NOT NULL DEFAULT '');

-- Absences (leave, sick, unexcused) per employee, one record per absence, which may span days.
CREATE TABLE PHRPA0018 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  AbsenceType VARCHAR(10) NOT NULL,
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the days taken (decimal text, blank when not counted).
  TotalAbsenceTaken VARCHAR(10) NOT NULL DEFAULT '');

-- Benefit enrolment per employee.
CREATE TABLE PHRPA0022 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  BenefitType VARCHAR(10) NOT NULL,
  -- PY.PayrollExecution (RunningPayroll): inactive / basic-pay-benefit flags and the benefit (AEBEN) of PHRPYBENCAL;
  -- the Dana Pera rule keys.
  InactiveEmployee VARCHAR(1) NOT NULL DEFAULT '', BasicPayBenefit VARCHAR(1) NOT NULL DEFAULT '', AEBEN VARCHAR(10) NOT NULL DEFAULT '',
  EffectiveStartDate CHAR(8) NOT NULL DEFAULT '', EffectiveEndDate CHAR(8) NOT NULL DEFAULT '', PayrollPath VARCHAR(10) NOT NULL DEFAULT '',
  GradeStepID VARCHAR(10) NOT NULL DEFAULT '', EmployeePositionID VARCHAR(10) NOT NULL DEFAULT '',
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the enrolment as GetBenefitDataWT reads it (date, employee,
  -- flag 'X', plan = benefit type and benefit), and the employee subgroup of the pension-fund rules.
  DateSpecified CHAR(8) AS (StartDate) VIRTUAL, Pernr VARCHAR(20) AS (EmployeeID) VIRTUAL,
  PHPCOBRAGENBNF VARCHAR(1) AS (BasicPayBenefit) VIRTUAL, PHSDCODE VARCHAR(10) AS (BenefitType) VIRTUAL,
  PHBCODE VARCHAR(10) AS (AEBEN) VIRTUAL, EmpSubgroup VARCHAR(10) NOT NULL DEFAULT '');

-- The employee's own day records (personal schedule), one row per day.
CREATE TABLE PHRPA0125 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  DayType VARCHAR(10) NOT NULL);

-- Wage-type definitions; Percentage is a plain multiplier for TMToPY.
CREATE TABLE PHRPYCU0300 (WageTypeDefinition VARCHAR(20) NOT NULL, Percentage DECIMAL(18,4) NOT NULL DEFAULT 0,
  -- PayrollExecution.PHRPYCU0300 (THP rounding wage type): the definition's validity, active flag and settings.
  StartDate CHAR(8) NOT NULL DEFAULT '', EndDate CHAR(8) NOT NULL DEFAULT '', IsActive VARCHAR(1) NOT NULL DEFAULT '',
  WTDefinitionDesc VARCHAR(100) NOT NULL DEFAULT '', CalculationDescription VARCHAR(200) NOT NULL DEFAULT '',
  Sequence VARCHAR(10) NOT NULL DEFAULT '', GrossupSequence VARCHAR(10) NOT NULL DEFAULT '', WageGroup VARCHAR(20) NOT NULL DEFAULT '',
  Type VARCHAR(10) NOT NULL DEFAULT '', Regular VARCHAR(1) NOT NULL DEFAULT '', Taxable VARCHAR(1) NOT NULL DEFAULT '',
  PreTax VARCHAR(1) NOT NULL DEFAULT '', Valuation VARCHAR(10) NOT NULL DEFAULT '', Overwrite VARCHAR(1) NOT NULL DEFAULT '',
  IsPesangon VARCHAR(1) NOT NULL DEFAULT '', Base VARCHAR(20) NOT NULL DEFAULT '', MinAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  MaxAmount DECIMAL(18,2) NOT NULL DEFAULT 0, AmountRangeMsgType VARCHAR(10) NOT NULL DEFAULT '', TaxSubsidy VARCHAR(20) NOT NULL DEFAULT '',
  Prorate1 VARCHAR(10) NOT NULL DEFAULT '', Prorate2 VARCHAR(10) NOT NULL DEFAULT '', Prorate3 VARCHAR(10) NOT NULL DEFAULT '',
  ProrateType VARCHAR(10) NOT NULL DEFAULT '', ProrateMethod VARCHAR(10) NOT NULL DEFAULT '', DebitAcc VARCHAR(20) NOT NULL DEFAULT '',
  CreditAcc VARCHAR(20) NOT NULL DEFAULT '', BudgetAcc VARCHAR(20) NOT NULL DEFAULT '', IncludeToBudget VARCHAR(1) NOT NULL DEFAULT '',
  IncludeToVacancyBudget VARCHAR(1) NOT NULL DEFAULT '', SPTNo VARCHAR(10) NOT NULL DEFAULT '', RecapNo VARCHAR(10) NOT NULL DEFAULT '',
  Deduction VARCHAR(20) NOT NULL DEFAULT '', DeductionPercentage VARCHAR(20) NOT NULL DEFAULT '',
  WageTypeGenerated VARCHAR(20) NOT NULL DEFAULT '', WTGeneratedPercentage DECIMAL(18,4) NOT NULL DEFAULT 0,
  WageTypeForeign VARCHAR(20) NOT NULL DEFAULT '', WTForeignConvType VARCHAR(10) NOT NULL DEFAULT '', Notes VARCHAR(255) NOT NULL DEFAULT '',
  CreateBy VARCHAR(50) NOT NULL DEFAULT '', CreateDate VARCHAR(14) NOT NULL DEFAULT '', ChangeBy VARCHAR(50) NOT NULL DEFAULT '',
  ChangeDate VARCHAR(14) NOT NULL DEFAULT '',
  -- PY.PayrollExecution (RunningPayroll): TmpKey and WageTypeCode name the wage type to the benefit steps; ConstantNumber and CumulativeTax
  -- are read into the tax header wage types (HitungPajak); the rest fill the benefit wage type's configuration.
  TmpKey VARCHAR(20) NOT NULL DEFAULT '', WageTypeCode VARCHAR(20) NOT NULL DEFAULT '', ConstantNumber DECIMAL(18,4) NOT NULL DEFAULT 1,
  CumulativeTax VARCHAR(1) NOT NULL DEFAULT '', Description VARCHAR(100) NOT NULL DEFAULT '',
  WageTypeDescription VARCHAR(100) NOT NULL DEFAULT '', CalculationCodeType VARCHAR(10) NOT NULL DEFAULT '',
  ShortName VARCHAR(20) NOT NULL DEFAULT '', WTCStartDate CHAR(8) NOT NULL DEFAULT '', WTCEndDate CHAR(8) NOT NULL DEFAULT '',
  AccountingReport1234 VARCHAR(10) NOT NULL DEFAULT '', AccountingCurrency VARCHAR(5) NOT NULL DEFAULT '',
  AmountWageTypeOnInformationTax VARCHAR(10) NOT NULL DEFAULT '', CasuallyReducingBase VARCHAR(10) NOT NULL DEFAULT '',
  Category VARCHAR(10) NOT NULL DEFAULT '', ConfirmationCode VARCHAR(10) NOT NULL DEFAULT '', Deductible VARCHAR(10) NOT NULL DEFAULT '',
  ReducingBaseTax VARCHAR(10) NOT NULL DEFAULT '', IDSync2BPJS VARCHAR(10) NOT NULL DEFAULT '',
  NotationWageTypeonInformationTax VARCHAR(10) NOT NULL DEFAULT '', RedAssessment VARCHAR(10) NOT NULL DEFAULT '',
  ReducingBase4Method2 VARCHAR(10) NOT NULL DEFAULT '', ReductionCode VARCHAR(10) NOT NULL DEFAULT '',
  ReductionDate CHAR(8) NOT NULL DEFAULT '', ReductionMonth VARCHAR(2) NOT NULL DEFAULT '', Rounding VARCHAR(1) NOT NULL DEFAULT '',
  TaxableWages VARCHAR(10) NOT NULL DEFAULT '', WageTypeEvaluationClass VARCHAR(10) NOT NULL DEFAULT '',
  WageTypeEvaluationType VARCHAR(10) NOT NULL DEFAULT '', WageTypeReport1 VARCHAR(10) NOT NULL DEFAULT '',
  WageTypeReport2 VARCHAR(10) NOT NULL DEFAULT '', WageTypeReport3 VARCHAR(10) NOT NULL DEFAULT '',
  WageTypeReport4 VARCHAR(10) NOT NULL DEFAULT '', Note VARCHAR(255) NOT NULL DEFAULT '', LastSync VARCHAR(14) NOT NULL DEFAULT '',
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): read through PHRPYCU0300REG as wageTypesConf. The tax group of the
  -- wage type (wt_group '5' income, '7' non-taxable income, '2' deduction, '' in no sum; IG_regIrreg 0 regular, 1
  -- irregular; IG_senin 1 counted as paid; IG_alasanPajak 1 net or tax-relevant deduction; IG_taxCalc 1 a tax result;
  -- postable), the benefit code of a benefit base (PHBECODE), the base wage type a benefit wage type is computed on
  -- (WageType) and its settings, the pension-fund reference and fixed amount, and the overtime rule keys.
  wt_group VARCHAR(2) NOT NULL DEFAULT '', IG_regIrreg INT NOT NULL DEFAULT 0, IG_senin INT NOT NULL DEFAULT 0,
  IG_alasanPajak INT NOT NULL DEFAULT 0, IG_taxCalc INT NOT NULL DEFAULT 0, postable INT NOT NULL DEFAULT 0,
  PHBECODE VARCHAR(10) NOT NULL DEFAULT '', WageType VARCHAR(20) NOT NULL DEFAULT '', WageTypeID VARCHAR(20) NOT NULL DEFAULT '',
  Unit VARCHAR(10) NOT NULL DEFAULT '', WorkcenterCode VARCHAR(10) NOT NULL DEFAULT '', validity VARCHAR(10) NOT NULL DEFAULT '',
  participantCode VARCHAR(10) NOT NULL DEFAULT '', BaseType VARCHAR(10) NOT NULL DEFAULT '', AccountingGroup VARCHAR(10) NOT NULL DEFAULT '',
  WageTypeReference VARCHAR(20) NOT NULL DEFAULT '', Amount DECIMAL(18,2) NOT NULL DEFAULT 0, WageTypeCategory VARCHAR(10) NOT NULL DEFAULT '',
  CurrencyCode VARCHAR(5) NOT NULL DEFAULT '', OvertimeType VARCHAR(1) NOT NULL DEFAULT '', DayType VARCHAR(10) NOT NULL DEFAULT '',
  WorkScheduleType VARCHAR(10) NOT NULL DEFAULT '');

-- Cumulation rules: which wage types add up into which cumulation group.
CREATE TABLE PHRPYCU0305 (WageType VARCHAR(10) NOT NULL, WageTypeCum VARCHAR(20) NOT NULL,
  -- PY.PayrollExecution (RunningPayroll): the percentage of the wage type's amount that goes into the cumulation.
  Percentage DECIMAL(9,4) NOT NULL DEFAULT 100,
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): validity of the rule (GetCumulationWT).
  StartDate CHAR(8) NOT NULL DEFAULT '', EndDate CHAR(8) NOT NULL DEFAULT '');

-- Day types: Flag 'WORK' marks work days; StartTime/EndTime are the scheduled hours (HHmm).
CREATE TABLE PHRTMDAYTYP (DayType VARCHAR(10) NOT NULL, Flag VARCHAR(10) NOT NULL, StartTime CHAR(4) NOT NULL DEFAULT '',
  EndTime CHAR(4) NOT NULL DEFAULT '',
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the rest of the day type (the work schedules).
  DayTypeDescription VARCHAR(100) NOT NULL DEFAULT '', StartDate CHAR(8) NOT NULL DEFAULT '', EndDate CHAR(8) NOT NULL DEFAULT '',
  StartBreak CHAR(4) NOT NULL DEFAULT '', EndBreak CHAR(4) NOT NULL DEFAULT '', DailyWorkHour VARCHAR(5) NOT NULL DEFAULT '',
  Notes VARCHAR(255) NOT NULL DEFAULT '', IWSC VARCHAR(10) NOT NULL DEFAULT '', CreateBy VARCHAR(50) NOT NULL DEFAULT '',
  CreateDate VARCHAR(14) NOT NULL DEFAULT '', ChangeBy VARCHAR(50) NOT NULL DEFAULT '', ChangeDate VARCHAR(14) NOT NULL DEFAULT '');

-- Work-schedule calendar: the day type of each date per country and work schedule type.
CREATE TABLE PHRTMWSCAL (Country VARCHAR(4) NOT NULL, WorkScheduleType VARCHAR(10) NOT NULL, DateSpecified CHAR(8) NOT NULL,
  DayType VARCHAR(10) NOT NULL,
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the calendar's validity in years (GetBaseProrate).
  D1 INT NOT NULL DEFAULT 0, D2 INT NOT NULL DEFAULT 0, IWSCYEAR VARCHAR(4) NOT NULL DEFAULT '');

-- Attendance (clock) records, one row per day worked: times in and out (HHmm) against the day type's hours.
-- The code names no table for them; the late procedures below need them, so this plain table holds them.
CREATE TABLE PHRTMATTEND (EmployeeID VARCHAR(20) NOT NULL, DateSpecified CHAR(8) NOT NULL, DayType VARCHAR(10) NOT NULL,
  TimeIn CHAR(4) NOT NULL, TimeOut CHAR(4) NOT NULL);

-- PayrollExecution.MagicMethodCalculationRegularTax (annual regular PPh21):
-- The employee's salary rows: one per wage type, with the tax status, the annual amount of that wage
-- type, which the code reads as WTGeneratedPercentage, and the employee's tax ID (NPWP, empty when none).
CREATE TABLE PHRPYTR0201 (EmployeeID VARCHAR(20) NOT NULL, WageType VARCHAR(20) NOT NULL, TaxStatus VARCHAR(10) NOT NULL,
  WTGeneratedPercentage DECIMAL(18,2) NOT NULL DEFAULT 0, NPWP VARCHAR(20) NOT NULL DEFAULT '');
-- Wage-type maintenance: description and settings of each wage type (wtmaint.* of the salary-row query).
CREATE TABLE PHRPYMW0601 (WageTypeDefinition VARCHAR(20) NOT NULL, WTDefinitionDesc VARCHAR(100) NOT NULL DEFAULT '',
  CalculationDescription VARCHAR(200) NOT NULL DEFAULT '', StartDate CHAR(8) NOT NULL DEFAULT '', EndDate CHAR(8) NOT NULL DEFAULT '',
  Sequence VARCHAR(10) NOT NULL DEFAULT '', GrossupSequence VARCHAR(10) NOT NULL DEFAULT '', WageGroup VARCHAR(20) NOT NULL DEFAULT '',
  Type VARCHAR(10) NOT NULL DEFAULT '', Regular VARCHAR(1) NOT NULL DEFAULT '', Taxable VARCHAR(1) NOT NULL DEFAULT '',
  PreTax VARCHAR(1) NOT NULL DEFAULT '', Valuation VARCHAR(10) NOT NULL DEFAULT '', Overwrite VARCHAR(1) NOT NULL DEFAULT '',
  IsPesangon VARCHAR(1) NOT NULL DEFAULT '', Base VARCHAR(20) NOT NULL DEFAULT '', Percentage DECIMAL(18,4) NOT NULL DEFAULT 0,
  MinAmount DECIMAL(18,2) NOT NULL DEFAULT 0, MaxAmount DECIMAL(18,2) NOT NULL DEFAULT 0, AmountRangeMsgType VARCHAR(10) NOT NULL DEFAULT '',
  TaxSubsidy VARCHAR(1) NOT NULL DEFAULT '', Prorate1 VARCHAR(10) NOT NULL DEFAULT '', Prorate2 VARCHAR(10) NOT NULL DEFAULT '',
  Prorate3 VARCHAR(10) NOT NULL DEFAULT '', ProrateType VARCHAR(10) NOT NULL DEFAULT '', ProrateMethod VARCHAR(10) NOT NULL DEFAULT '',
  DebitAcc VARCHAR(20) NOT NULL DEFAULT '', CreditAcc VARCHAR(20) NOT NULL DEFAULT '', BudgetAcc VARCHAR(20) NOT NULL DEFAULT '',
  IncludeToBudget VARCHAR(1) NOT NULL DEFAULT '', IncludeToVacancyBudget VARCHAR(1) NOT NULL DEFAULT '', SPTNo VARCHAR(10) NOT NULL DEFAULT '',
  RecapNo VARCHAR(10) NOT NULL DEFAULT '', IsActive VARCHAR(1) NOT NULL DEFAULT '', Deduction VARCHAR(20) NOT NULL DEFAULT '',
  DeductionPercentage VARCHAR(20) NOT NULL DEFAULT '', WageTypeGenerated VARCHAR(20) NOT NULL DEFAULT '',
  WageTypeForeign VARCHAR(20) NOT NULL DEFAULT '', WTForeignConvType VARCHAR(10) NOT NULL DEFAULT '', Notes VARCHAR(255) NOT NULL DEFAULT '',
  CreateBy VARCHAR(50) NOT NULL DEFAULT '', CreateDate VARCHAR(14) NOT NULL DEFAULT '', ChangeBy VARCHAR(50) NOT NULL DEFAULT '',
  ChangeDate VARCHAR(14) NOT NULL DEFAULT '');
-- Generated-value headers: the value (the annual PTKP) a generation rule gives for an action reason (the tax status).
CREATE TABLE PHRPYCU0100 (Number VARCHAR(10) NOT NULL, ActionReason VARCHAR(10) NOT NULL, WGTGeneratedValue DECIMAL(18,2) NOT NULL DEFAULT 0);
-- Generated-value rules: which wage type a rule generates, in which sequence, for which definition ('TAX').
CREATE TABLE PHRPYCU0200 (Number VARCHAR(10) NOT NULL, WageTypeGenerated VARCHAR(20) NOT NULL, WageTypeSequence VARCHAR(10) NOT NULL DEFAULT '',
  WageTypeDefinition VARCHAR(20) NOT NULL);
-- PPh21 tax brackets: Sequence 1..n, Bracket the cumulative upper limit (whole rupiah), BracketRate in percent.
CREATE TABLE PHRPYCU0301 (Sequence INT NOT NULL, Bracket DECIMAL(18,0) NOT NULL, BracketRate DECIMAL(5,2) NOT NULL);
-- Stands in for dbo.[PufModuleCurrentView]('ADMIN','WAGETYPE','HR'), the HR wage types of the ADMIN module:
-- each defined wage type, under its code.
CREATE VIEW PufModuleCurrentView AS SELECT DISTINCT WageTypeDefinition AS Code, WageTypeDefinition AS WageType FROM PHRPYCU0300;

-- PY_PARAM / PY_GETDATA / PayrollDataAccess (payroll set-up and administration jobs) -----------------------
-- Period types: DateFrom/DateTo are the days (2 digits) a pay period starts on and ends on (PY_PARAM.GeneratePayrollDate).
CREATE TABLE PHRPYPPGRUPPERIOD (PayrollPeriod VARCHAR(20) NOT NULL PRIMARY KEY, DateFrom CHAR(2) NOT NULL DEFAULT '',
  DateTo CHAR(2) NOT NULL DEFAULT '');

-- Payroll calendar: one row per period type, year and month (PY_PARAM.GeneratePayrollDate writes it).
CREATE TABLE PHRPYTRPAYPERIOD (PayrollPeriod VARCHAR(20) NOT NULL, Year CHAR(4) NOT NULL, Month CHAR(2) NOT NULL,
  StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  -- PY.PayrollExecution (RunningPayroll): the run starts at the StartDate of the period's row flagged BeginCutoff
  -- and ends at the EndDate of its row flagged EndCutoff; a row is its whole period unless flagged otherwise.
  BeginCutoff VARCHAR(1) NOT NULL DEFAULT '1', EndCutoff VARCHAR(1) NOT NULL DEFAULT '1');

-- Payroll groups: the group's period type and pay day, valid from StartDate to EndDate.
CREATE TABLE PHRPYPGRUP (PayrollGroup VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  PayrollGroupDescription VARCHAR(100) NOT NULL DEFAULT '', PayrollPeriod VARCHAR(20) NOT NULL DEFAULT '',
  PayrollDate CHAR(2) NOT NULL DEFAULT '');

-- Payroll control: one row per pay group; status N/S/C/H/V/F, current period and retro limit (yyyyMM).
CREATE TABLE PHRPYPGCTRL (PayrollGroup VARCHAR(20) NOT NULL PRIMARY KEY, PayrollControlStatus VARCHAR(1) NOT NULL DEFAULT '',
  PayrollPeriod CHAR(6) NOT NULL DEFAULT '', RetroLimitation VARCHAR(6) NOT NULL DEFAULT '', Notes VARCHAR(255) NOT NULL DEFAULT '',
  CreateBy VARCHAR(50) NOT NULL DEFAULT '', CreateDate VARCHAR(14) NOT NULL DEFAULT '', ChangeBy VARCHAR(50) NOT NULL DEFAULT '',
  ChangeDate VARCHAR(14) NOT NULL DEFAULT '');

-- Employee statuses; Payroll '1' marks the statuses that take part in payroll.
CREATE TABLE PCMEPEMPSTAT (EmployeeStatus VARCHAR(10) NOT NULL, Payroll VARCHAR(1) NOT NULL DEFAULT '',
  -- PY.PayrollExecution (RunningPayroll): nature of employment (A active, C on leave); the benefit proration also
  -- reads status rows per employee and validity.
  NatureOfEmployment VARCHAR(1) NOT NULL DEFAULT '', EmployeeID VARCHAR(20) NOT NULL DEFAULT '',
  StartDate CHAR(8) NOT NULL DEFAULT '', EndDate CHAR(8) NOT NULL DEFAULT '');

-- Personal data (name) per employee and validity range.
CREATE TABLE PHRPA0001 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  FullName VARCHAR(100) NOT NULL DEFAULT '');

-- Organisational assignment per employee and validity range.
CREATE TABLE PHRPA0002 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  CompanyID VARCHAR(10) NOT NULL DEFAULT '', EmployeeArea VARCHAR(10) NOT NULL DEFAULT '', EmployeeOffice VARCHAR(10) NOT NULL DEFAULT '',
  EmployeeType VARCHAR(10) NOT NULL DEFAULT '', EmployeeSubType VARCHAR(10) NOT NULL DEFAULT '',
  EmployeeStatus VARCHAR(10) NOT NULL DEFAULT '', PayrollGroup VARCHAR(20) NOT NULL DEFAULT '',
  -- PY.PayrollExecution (RunningPayroll): tax office, employment type (PCMEPEMPTYP.TmpKey) and movement reason
  -- (PCMEPMOVR.TmpKey) of the assignment.
  TaxOffice VARCHAR(10) NOT NULL DEFAULT '', EmploymentTypeKey VARCHAR(10) NOT NULL DEFAULT '',
  ReasonForMovement VARCHAR(10) NOT NULL DEFAULT '',
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the same columns under the names this class reads (one person and
  -- one assignment chain per employee), and the order of assignments starting on the same day.
  EmpID VARCHAR(20) AS (EmployeeID) VIRTUAL, PersonID VARCHAR(20) AS (EmployeeID) VIRTUAL,
  AssignmentID VARCHAR(20) AS (EmployeeID) VIRTUAL, EmploymentStatus VARCHAR(10) AS (EmployeeStatus) VIRTUAL,
  ETKS VARCHAR(10) AS (EmploymentTypeKey) VIRTUAL, MovementReason VARCHAR(10) AS (ReasonForMovement) VIRTUAL,
  Idx VARCHAR(10) NOT NULL DEFAULT '');

-- Payroll attributes (type, area, class, grade) per employee and validity range.
CREATE TABLE PHRPA0003 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  PayrollType VARCHAR(10) NOT NULL DEFAULT '', PayrollArea VARCHAR(10) NOT NULL DEFAULT '',
  PayrollClass VARCHAR(10) NOT NULL DEFAULT '', PayrollGrade VARCHAR(10) NOT NULL DEFAULT '',
  -- PY.PayrollExecution (RunningPayroll): tax status (PHRPYCU0302) and pay-scale grade type and grade (PHRPYCU0304).
  TaxStatus VARCHAR(10) NOT NULL DEFAULT '', GradeType VARCHAR(10) NOT NULL DEFAULT '', Grade VARCHAR(10) NOT NULL DEFAULT '',
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the employee, and the pay scale (type, group = grade type,
  -- level = grade) that PHRPYCU0304 is matched on (BacaTarifWageTypeI2).
  EmpID VARCHAR(20) AS (EmployeeID) VIRTUAL, PayScaleType VARCHAR(10) NOT NULL DEFAULT '',
  PayScaleGroup VARCHAR(10) AS (GradeType) VIRTUAL, PayScaleLevel VARCHAR(10) AS (Grade) VIRTUAL);

-- Payroll status per employee: CorrectStatus '1' = master data corrected since the last run; paid up to (yyyyMM).
CREATE TABLE PHRPA0015 (EmployeeID VARCHAR(20) NOT NULL PRIMARY KEY, EmployeeStatus VARCHAR(10) NOT NULL DEFAULT '',
  CorrectStatus VARCHAR(1) NOT NULL DEFAULT '', RetroDate VARCHAR(8) NOT NULL DEFAULT '', PaymentUpTo VARCHAR(6) NOT NULL DEFAULT '',
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the employee and the view of the status row the tax reads
  -- (ViewIdx '4', ViewCount '1', HitungPajak).
  EmpID VARCHAR(20) AS (EmployeeID) VIRTUAL, ViewIdx VARCHAR(2) NOT NULL DEFAULT '', ViewCount VARCHAR(2) NOT NULL DEFAULT '');

-- Constant valuation of a wage type, valid from StartDate to EndDate (getDataAmount flag I1).
CREATE TABLE PHRPYCU0303 (WageType VARCHAR(10) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  Amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  -- PY.PayrollExecution (RunningPayroll): the constant of a wage type valued I1: active 'Y', ValuationType 'WT', effective
  -- from EffectiveDate to EndEffectiveDate, for the wage types whose Type is this Type as a number.
  IsActive VARCHAR(1) NOT NULL DEFAULT '', ValuationType VARCHAR(5) NOT NULL DEFAULT '', EffectiveDate CHAR(8) NOT NULL DEFAULT '',
  EndEffectiveDate CHAR(8) NOT NULL DEFAULT '', Type VARCHAR(4) NOT NULL DEFAULT '0');

-- Constant valuation of a wage type by payroll type/area/class/grade ('*' = any) (getDataAmount flag I2).
CREATE TABLE PHRPYCU0304 (WageType VARCHAR(10) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  PayrollType VARCHAR(10) NOT NULL DEFAULT '*', PayrollArea VARCHAR(10) NOT NULL DEFAULT '*',
  PayrollClass VARCHAR(10) NOT NULL DEFAULT '*', PayrollGrade VARCHAR(10) NOT NULL DEFAULT '*', Amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  -- PY.PayrollExecution (RunningPayroll): the pay-scale constant of a wage type valued I2, by the employee's grade type
  -- (TarifGroup) and grade (TarifLevel): active 'Y', ValuationType 'WT', EValGroup 'W', effective from
  -- EffectiveDate to EndEffectiveDate.
  TarifGroup VARCHAR(10) NOT NULL DEFAULT '', TarifLevel VARCHAR(10) NOT NULL DEFAULT '', IsActive VARCHAR(1) NOT NULL DEFAULT '',
  ValuationType VARCHAR(5) NOT NULL DEFAULT '', EValGroup VARCHAR(1) NOT NULL DEFAULT '', EffectiveDate CHAR(8) NOT NULL DEFAULT '',
  EndEffectiveDate CHAR(8) NOT NULL DEFAULT '',
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the pay scale of the constant: type, group (TarifGroup) and
  -- level (TarifLevel) (BacaTarifWageTypeI2).
  PayScaleType VARCHAR(10) NOT NULL DEFAULT '', PayScaleGroup VARCHAR(10) AS (TarifGroup) VIRTUAL,
  PayScaleLevel VARCHAR(10) AS (TarifLevel) VIRTUAL);

-- Payroll results: header, monthly lines, cumulated lines and retro lines per employee, pay period and run period.
CREATE TABLE PHRPYTR0300 (EmployeeID VARCHAR(20) NOT NULL, PayPeriodMonth CHAR(2) NOT NULL, PayPeriodYear CHAR(4) NOT NULL,
  RunPeriodMonth CHAR(2) NOT NULL, RunPeriodYear CHAR(4) NOT NULL, SplitIndicator VARCHAR(10) NOT NULL DEFAULT '',
  StartDate CHAR(8) NOT NULL DEFAULT '', EndDate CHAR(8) NOT NULL DEFAULT '', DataStatus VARCHAR(10) NOT NULL DEFAULT '',
  CompanyID VARCHAR(10) NOT NULL DEFAULT '', CostCenter VARCHAR(20) NOT NULL DEFAULT '', EmployeeArea VARCHAR(10) NOT NULL DEFAULT '',
  EmployeeOffice VARCHAR(10) NOT NULL DEFAULT '', EmployeeStatus VARCHAR(10) NOT NULL DEFAULT '', EmployeeType VARCHAR(10) NOT NULL DEFAULT '',
  EmployeeSubType VARCHAR(10) NOT NULL DEFAULT '', PayrollGroup VARCHAR(20) NOT NULL DEFAULT '', Organization VARCHAR(20) NOT NULL DEFAULT '',
  Position VARCHAR(20) NOT NULL DEFAULT '', Job VARCHAR(20) NOT NULL DEFAULT '', PayrollType VARCHAR(10) NOT NULL DEFAULT '',
  PayrollClass VARCHAR(10) NOT NULL DEFAULT '', PayrollGrade VARCHAR(10) NOT NULL DEFAULT '', PayrollArea VARCHAR(10) NOT NULL DEFAULT '',
  PayrollCurrency VARCHAR(5) NOT NULL DEFAULT '', PayrollCurrencyRate DECIMAL(18,6) NOT NULL DEFAULT 1,
  CreateBy VARCHAR(50) NOT NULL DEFAULT '', CreateDate VARCHAR(14) NOT NULL DEFAULT '', ChangeBy VARCHAR(50) NOT NULL DEFAULT '',
  ChangeDate VARCHAR(14) NOT NULL DEFAULT '');
CREATE TABLE PHRPYTR0301 (EmployeeID VARCHAR(20) NOT NULL, PayPeriodMonth CHAR(2) NOT NULL, PayPeriodYear CHAR(4) NOT NULL,
  RunPeriodMonth CHAR(2) NOT NULL, RunPeriodYear CHAR(4) NOT NULL, SplitIndicator VARCHAR(10) NOT NULL DEFAULT '',
  WageType VARCHAR(10) NOT NULL, Number DECIMAL(18,4) NOT NULL DEFAULT 0, Rate VARCHAR(200) NOT NULL DEFAULT '',
  Amount VARCHAR(200) NOT NULL DEFAULT '', Currency VARCHAR(5) NOT NULL DEFAULT '', Flag VARCHAR(10) NOT NULL DEFAULT '',
  CreateBy VARCHAR(50) NOT NULL DEFAULT '', CreateDate VARCHAR(14) NOT NULL DEFAULT '', ChangeBy VARCHAR(50) NOT NULL DEFAULT '',
  ChangeDate VARCHAR(14) NOT NULL DEFAULT '');
CREATE TABLE PHRPYTR0301CUM LIKE PHRPYTR0301;
CREATE TABLE PHRPYTR0301RET LIKE PHRPYTR0301;

-- Per-employee run log of a run month: RunStatus S (succeeded) or E (error), the message and the calculation log.
CREATE TABLE PHRPYTR0302 (EmployeeID VARCHAR(20) NOT NULL, RunPeriodMonth CHAR(2) NOT NULL, RunPeriodYear CHAR(4) NOT NULL,
  RunStatus VARCHAR(1) NOT NULL DEFAULT '', RunMessage TEXT, LogXMLFile LONGTEXT);

-- Payroll run header log; the code computes ID (max + 1) itself, so it is no AUTO_INCREMENT column.
CREATE TABLE PHRPYTR0303 (ID BIGINT NOT NULL PRIMARY KEY, UserID VARCHAR(50) NOT NULL DEFAULT '',
  PeriodMonth CHAR(2) NOT NULL DEFAULT '', PeriodYear CHAR(4) NOT NULL DEFAULT '', RunStatus VARCHAR(1) NOT NULL DEFAULT '',
  `Date` CHAR(8) NOT NULL DEFAULT '', PayrollGroup VARCHAR(20) NOT NULL DEFAULT '', EmployeeIDStart VARCHAR(20) NOT NULL DEFAULT '',
  EmployeeIDEnd VARCHAR(20) NOT NULL DEFAULT '', PayrollStatus VARCHAR(1) NOT NULL DEFAULT '', PayrollAction VARCHAR(10) NOT NULL DEFAULT '',
  Status VARCHAR(1) NOT NULL DEFAULT '', TimeStart VARCHAR(14) NOT NULL DEFAULT '', TimeEnd VARCHAR(14) NOT NULL DEFAULT '',
  Duration VARCHAR(20) NOT NULL DEFAULT '', EmployeeTotal INT NOT NULL DEFAULT 0, EmployeeRunning INT NOT NULL DEFAULT 0,
  EmployeeSuccess INT NOT NULL DEFAULT 0, EmployeeError INT NOT NULL DEFAULT 0);

-- Payroll run detail log: one row per employee of a run.
CREATE TABLE PHRPYTR0304 (ID BIGINT NOT NULL, EmployeeID VARCHAR(20) NOT NULL, PeriodMonth CHAR(2) NOT NULL,
  PeriodYear CHAR(4) NOT NULL, RunStatus VARCHAR(1) NOT NULL DEFAULT '', Notes VARCHAR(1000) NOT NULL DEFAULT '',
  TimeStart VARCHAR(14) NOT NULL DEFAULT '', TimeEnd VARCHAR(14) NOT NULL DEFAULT '', Duration VARCHAR(20) NOT NULL DEFAULT '',
  PRIMARY KEY (ID, EmployeeID, PeriodMonth, PeriodYear));

-- Log of the last mass-data run: Status 0 (queued), 1 (failed, Notes holds the error), 2 (saved).
CREATE TABLE PHRPYMASSDATALOG (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  WageType VARCHAR(10) NOT NULL, Status VARCHAR(1) NOT NULL DEFAULT '', Notes VARCHAR(1000) NOT NULL DEFAULT '',
  PRIMARY KEY (EmployeeID, StartDate, EndDate, WageType));

-- Menus: the authorization object that guards a menu ('' = none).
CREATE TABLE SMENU (MenuId VARCHAR(50) NOT NULL PRIMARY KEY, AuthorizationObject VARCHAR(50) NOT NULL DEFAULT '');
-- end of PY_PARAM / PY_GETDATA / PayrollDataAccess tables ------------------------------------------------------


-- PY.PayrollExecution (run and simulate payroll: InitPayroll, InitPayrollMD, InitPayrollPersonalMD, RunningPayroll,
-- SendEmail) -------------------------------------------------------------------------------------------------
-- Payroll parameters: PayrollParam is the parameter name, stored in lower case (GetPayrollParam compares it with
-- the lower-cased name); Value its text. EMAILSUBJECT/EMAILBODY (SendEmail) are read newest EndDate first.
CREATE TABLE PHRPYCU0307 (PayrollParam VARCHAR(100) NOT NULL, Value VARCHAR(1000) NOT NULL DEFAULT '',
  StartDate CHAR(8) NOT NULL DEFAULT '', EndDate CHAR(8) NOT NULL DEFAULT '');
-- Non-taxable income (PTKP) per tax status, a year's amount.
CREATE TABLE PHRPYCU0302 (TaxStatus VARCHAR(10) NOT NULL, PTKP DECIMAL(18,2) NOT NULL DEFAULT 0,
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the PTKP as HitungPajak reads it, and the category (A, B, C)
  -- of the tax status in the 2024 monthly rates (PHRPYTAXPERCENTAGE2024).
  Amount DECIMAL(18,2) AS (PTKP) VIRTUAL, TaxCategory CHAR(1) NOT NULL DEFAULT '');
-- Severance (pesangon) tax brackets, laid out as PHRPYCU0301.
CREATE TABLE PHRPYCU0301_01 (Sequence INT NOT NULL, Bracket DECIMAL(18,0) NOT NULL, BracketRate DECIMAL(5,2) NOT NULL);
-- Time-management rules, loaded for the payroll year with PHRPYCU0300 (PayrollExecution.RunningPayroll): the wage type
-- a special date (PHRPYCU0310, by DateType) or an attendance or absence (PHRPYCU0311, by TableReference PHRPA0019 or
-- PHRPA0018 and TimeManagementType) generates, for the employees whose status, type, sub type and payroll area,
-- class and type equal the rule's or are '*', and whose grade lies between PayrollGradeMin and PayrollGradeMax ('*':
-- open); an absence counts NumberFix days when NumberType is FIX, else its TotalAbsenceTaken.
CREATE TABLE PHRPYCU0310 (DateType VARCHAR(10) NOT NULL, WageTypeGenerated VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL,
  EndDate CHAR(8) NOT NULL, EmployeeStatus VARCHAR(10) NOT NULL DEFAULT '*', EmployeeSubType VARCHAR(10) NOT NULL DEFAULT '*',
  EmployeeType VARCHAR(10) NOT NULL DEFAULT '*', PayrollArea VARCHAR(10) NOT NULL DEFAULT '*', PayrollClass VARCHAR(10) NOT NULL DEFAULT '*',
  PayrollType VARCHAR(10) NOT NULL DEFAULT '*', PayrollGradeMin VARCHAR(10) NOT NULL DEFAULT '*', PayrollGradeMax VARCHAR(10) NOT NULL DEFAULT '*');
CREATE TABLE PHRPYCU0311 (TableReference VARCHAR(20) NOT NULL, TimeManagementType VARCHAR(10) NOT NULL,
  WageTypeGenerated VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL, Active VARCHAR(1) NOT NULL DEFAULT '1',
  NumberType VARCHAR(10) NOT NULL DEFAULT '', NumberFix VARCHAR(10) NOT NULL DEFAULT '', EmployeeStatus VARCHAR(10) NOT NULL DEFAULT '*',
  EmployeeSubType VARCHAR(10) NOT NULL DEFAULT '*', EmployeeType VARCHAR(10) NOT NULL DEFAULT '*', PayrollArea VARCHAR(10) NOT NULL DEFAULT '*',
  PayrollClass VARCHAR(10) NOT NULL DEFAULT '*', PayrollType VARCHAR(10) NOT NULL DEFAULT '*', PayrollGradeMin VARCHAR(10) NOT NULL DEFAULT '*',
  PayrollGradeMax VARCHAR(10) NOT NULL DEFAULT '*');
-- Overtime brackets: the wage type paying the hours from OvertimeMinimum to OvertimeMaximum (whole hours, en-US
-- text) of an overtime day; IntervalLow/IntervalHigh (HHmm) move the start of type A or the end of type B.
CREATE TABLE PHRPYOTBRACKET (WageType VARCHAR(10) NOT NULL, WorkScheduleType VARCHAR(10) NOT NULL DEFAULT '',
  DayType VARCHAR(10) NOT NULL DEFAULT '', OvertimeMinimum VARCHAR(10) NOT NULL, OvertimeMaximum VARCHAR(10) NOT NULL,
  IntervalLow CHAR(4) NOT NULL DEFAULT '', IntervalHigh CHAR(4) NOT NULL DEFAULT '');
-- Public holidays: Date is yyyyMMdd, or MMdd when Fixed is '1'.
CREATE TABLE PHRTMPUBHOL (PublicHoliday VARCHAR(10) NOT NULL, PublicHolidayDesc VARCHAR(100) NOT NULL DEFAULT '',
  Fixed VARCHAR(1) NOT NULL DEFAULT '', `Date` CHAR(8) NOT NULL DEFAULT '', StartDate CHAR(8) NOT NULL DEFAULT '',
  EndDate CHAR(8) NOT NULL DEFAULT '', CreateBy VARCHAR(50) NOT NULL DEFAULT '', CreateDate VARCHAR(14) NOT NULL DEFAULT '',
  ChangeBy VARCHAR(50) NOT NULL DEFAULT '', ChangeDate VARCHAR(14) NOT NULL DEFAULT '');
-- Loan types, currencies, currency conversion types and exchange rates (rate = Currency2 / Currency1 of a row
-- of ConvRateType, GetCurrRate); benefit types and levels.
CREATE TABLE PHRBNLOANTYP (LoanType VARCHAR(10) NOT NULL, Description VARCHAR(100) NOT NULL DEFAULT '');
CREATE TABLE PHRPYCURR (CurrencyCode VARCHAR(5) NOT NULL, CurrencyDescription VARCHAR(50) NOT NULL DEFAULT '',
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the currency code as LogFromWageType reads it.
  CurrencyKey VARCHAR(5) AS (CurrencyCode) VIRTUAL);
CREATE TABLE PHRPYCURRCONTYP (ConvRateType VARCHAR(10) NOT NULL, Description VARCHAR(100) NOT NULL DEFAULT '');
CREATE TABLE PHRPYCURRATE (ConvRateType VARCHAR(10) NOT NULL, Currency1 VARCHAR(20) NOT NULL, Currency2 VARCHAR(20) NOT NULL,
  DateRate CHAR(8) NOT NULL,
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the rate read as GetCurrRate reads it: Amount2 / Amount1 of
  -- currency FromCurr in currency ToCurr.
  CurrencyRateType VARCHAR(10) AS (ConvRateType) VIRTUAL, FromCurr VARCHAR(5) NOT NULL DEFAULT '', ToCurr VARCHAR(5) NOT NULL DEFAULT '',
  Amount1 VARCHAR(20) AS (Currency1) VIRTUAL, Amount2 VARCHAR(20) AS (Currency2) VIRTUAL);
CREATE TABLE PHRPYBENTYPE (AEBEN VARCHAR(10) NOT NULL, Description VARCHAR(100) NOT NULL DEFAULT '');
CREATE TABLE PHRPYBENLEVEL (AEBEN VARCHAR(10) NOT NULL, BenefitLevel VARCHAR(10) NOT NULL DEFAULT '',
  Description VARCHAR(100) NOT NULL DEFAULT '');
-- Benefit calculation (BPJS) per benefit AEBEN: the base wage type (NWTPeranusahaan), the employer's and the
-- employee's wage types (NWTPsrhaan, NWTKaryawan), each named by PHRPYCU0300.TmpKey, their percentages of the
-- base, a cap and a floor on the base (MaxType/MinType 'F' = MaxValue/MinValue, 'U' = regional minimum wage)
-- and the rounding of the amount (D down, U up, else nearest).
CREATE TABLE PHRPYBENCAL (AEBEN VARCHAR(10) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  NoPayroll VARCHAR(1) NOT NULL DEFAULT '', CancelPayroll VARCHAR(1) NOT NULL DEFAULT '',
  NWTPeranusahaan VARCHAR(20) NOT NULL DEFAULT '', NWTPsrhaan VARCHAR(20) NOT NULL DEFAULT '', NWTKaryawan VARCHAR(20) NOT NULL DEFAULT '',
  EmployerPercentage DECIMAL(9,4) NOT NULL DEFAULT 0, EmployeePercentage DECIMAL(9,4) NOT NULL DEFAULT 0,
  MaxType VARCHAR(1) NOT NULL DEFAULT '', `MaxValue` DECIMAL(18,2) NOT NULL DEFAULT 0, MinType VARCHAR(1) NOT NULL DEFAULT '',
  MinValue DECIMAL(18,2) NOT NULL DEFAULT 0, Rounding VARCHAR(1) NOT NULL DEFAULT '',
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): a row per employee (Pernr) and enrolment date (ADate = PHRPA0022
  -- DateSpecified) of a benefit plan (PHSDCODE, PHBCODE), whose base is the wage type of PHRPYCU0300.PHBECODE.
  Pernr VARCHAR(20) NOT NULL DEFAULT '', ADate CHAR(8) NOT NULL DEFAULT '', PHSDCODE VARCHAR(10) NOT NULL DEFAULT '',
  PHBCODE VARCHAR(10) NOT NULL DEFAULT '', PHBECODE VARCHAR(10) NOT NULL DEFAULT '');
-- Pension fund (Dana Pera) rules per pay path, grade step and position, by years of service.
CREATE TABLE CHRPYDANAPERA (EffectiveStartDate CHAR(8) NOT NULL, PayrollPath VARCHAR(10) NOT NULL DEFAULT '',
  GradeStepID VARCHAR(10) NOT NULL DEFAULT '', EmployeePositionID VARCHAR(10) NOT NULL DEFAULT '',
  YearFrom VARCHAR(5) NOT NULL DEFAULT '', YearTo VARCHAR(5) NOT NULL DEFAULT '', WageType VARCHAR(10) NOT NULL DEFAULT '',
  EmployerPercentage DECIMAL(9,4) NOT NULL DEFAULT 0, EmployeePercentage DECIMAL(9,4) NOT NULL DEFAULT 0,
  EmployerWTBPJS VARCHAR(10) NOT NULL DEFAULT '', EmployeeWTBPJS VARCHAR(10) NOT NULL DEFAULT '',
  WageTypeTargetBPJSR VARCHAR(10) NOT NULL DEFAULT '', WageTypeTargetBPJSE VARCHAR(10) NOT NULL DEFAULT '',
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): rules per employee subgroup and validity, with their target wage
  -- types (PHRPYCU0300.WageTypeReference) (GetBenefitDanaPera).
  EmpSubgroup VARCHAR(10) NOT NULL DEFAULT '', StartDate CHAR(8) NOT NULL DEFAULT '', EndDate CHAR(8) NOT NULL DEFAULT '',
  WTTargetR VARCHAR(20) NOT NULL DEFAULT '', WTTargetE VARCHAR(20) NOT NULL DEFAULT '');
-- Employee offices: tax office and regional minimum wage; employment types (SCHKZ '5': taxed over a full year)
-- and movement reasons (MASSG '01' hiring, '02' termination), keyed by TmpKey.
CREATE TABLE PCMEPEMPOFF (OfficeID VARCHAR(10) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  TaxOffice VARCHAR(10) NOT NULL DEFAULT '', MinimumWageRegional VARCHAR(10) NOT NULL DEFAULT '',
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the office as GetUMP reads it.
  EmployeeOffice VARCHAR(10) AS (OfficeID) VIRTUAL);
CREATE TABLE PCMEPEMPTYP (TmpKey VARCHAR(10) NOT NULL, EmployeeType VARCHAR(10) NOT NULL DEFAULT '',
  SCHKZ VARCHAR(2) NOT NULL DEFAULT '', Description VARCHAR(100) NOT NULL DEFAULT '',
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the key as GetVariablePenyetahunan reads it, and the tax
  -- treatment of the type (HitungPajak: '0' functional cost deducted, '2' half the taxable income taxed).
  Code1 VARCHAR(10) AS (TmpKey) VIRTUAL, TaxTreatment VARCHAR(1) NOT NULL DEFAULT '');
CREATE TABLE PCMEPMOVR (TmpKey VARCHAR(10) NOT NULL, MASSG VARCHAR(2) NOT NULL DEFAULT '', Description VARCHAR(100) NOT NULL DEFAULT '',
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the key as GetVariablePenyetahunan reads it.
  Code1 VARCHAR(10) AS (TmpKey) VIRTUAL);
-- Regional minimum wages.
CREATE TABLE PHRPYMWR (MinimumWageRegional VARCHAR(10) NOT NULL, StartDate CHAR(8) NOT NULL DEFAULT '',
  EndDate CHAR(8) NOT NULL DEFAULT '', MinWageRegionalAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  -- PayrollExecution.PayrollRunExecution (RunningPayroll): the region as GetUMP reads it, and the work status the
  -- amount is for ('01').
  MinWgReg VARCHAR(10) AS (MinimumWageRegional) VIRTUAL, WorkStatus VARCHAR(2) NOT NULL DEFAULT '');
-- Communication (e-mail addresses and the like) per employee: CommunicationType as in EMAILCODEPA0012; Email is the
-- address SendEmail falls back to.
CREATE TABLE PHRPA0012 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  CommunicationType VARCHAR(10) NOT NULL, Email VARCHAR(100) NOT NULL DEFAULT '');
-- Overtime records: one per day and type (A before, B after the schedule), times HHmm; DayBeforeFlag '1' when the
-- overtime ends on the next day.
CREATE TABLE PHRPA0016 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  OvertimeType VARCHAR(1) NOT NULL DEFAULT '', StartTime CHAR(4) NOT NULL DEFAULT '', EndTime CHAR(4) NOT NULL DEFAULT '',
  DayType VARCHAR(10) NOT NULL DEFAULT '', Duration VARCHAR(10) NOT NULL DEFAULT '', DayBeforeFlag VARCHAR(1) NOT NULL DEFAULT '',
  PlanDuration VARCHAR(10) NOT NULL DEFAULT '', StartPlan CHAR(4) NOT NULL DEFAULT '', EndPlan CHAR(4) NOT NULL DEFAULT '',
  Notes VARCHAR(255) NOT NULL DEFAULT '', CreateBy VARCHAR(50) NOT NULL DEFAULT '', CreateDate VARCHAR(14) NOT NULL DEFAULT '',
  ChangeBy VARCHAR(50) NOT NULL DEFAULT '', ChangeDate VARCHAR(14) NOT NULL DEFAULT '');
-- Attendances and work-schedule assignments (WorkScheduleType of PHRTMWSCAL) per employee and validity range;
-- date specifications (PHRPA0039): a date of a date type (the special dates of PayrollExecution.RunningPayroll). Loans:
-- headers (PHRPA0032), payments to the employee (PHRPA0033) and the repayment schedule (PHRPA0035), joined on
-- HeaderSequence (PY.RunningPayroll).
CREATE TABLE PHRPA0019 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  AttendanceType VARCHAR(10) NOT NULL DEFAULT '');
CREATE TABLE PHRPA0025 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  WorkScheduleType VARCHAR(10) NOT NULL DEFAULT '', IWSC VARCHAR(10) NOT NULL DEFAULT '');
CREATE TABLE PHRPA0032 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  HeaderSequence VARCHAR(10) NOT NULL DEFAULT '', RepaymentType VARCHAR(10) NOT NULL DEFAULT '', Notes VARCHAR(255) NOT NULL DEFAULT '',
  LoanType VARCHAR(10) NOT NULL DEFAULT '', AgreementNumber VARCHAR(50) NOT NULL DEFAULT '', ApprovalDate CHAR(8) NOT NULL DEFAULT '',
  Currency VARCHAR(5) NOT NULL DEFAULT '', Amount DECIMAL(18,2) NOT NULL DEFAULT 0);
CREATE TABLE PHRPA0033 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  HeaderSequence VARCHAR(10) NOT NULL DEFAULT '', Sequence VARCHAR(10) NOT NULL DEFAULT '', PaymentType VARCHAR(10) NOT NULL DEFAULT '',
  Currency VARCHAR(5) NOT NULL DEFAULT '', Amount DECIMAL(18,2) NOT NULL DEFAULT 0, Notes VARCHAR(255) NOT NULL DEFAULT '');
-- Loaded per employee by PayrollExecution's run with the other loan tables; no column of it is read by name.
CREATE TABLE PHRPA0034 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL);
CREATE TABLE PHRPA0035 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  HeaderSequence VARCHAR(10) NOT NULL DEFAULT '', Sequence VARCHAR(10) NOT NULL DEFAULT '', Period VARCHAR(6) NOT NULL DEFAULT '',
  Principal DECIMAL(18,2) NOT NULL DEFAULT 0, Interest DECIMAL(18,2) NOT NULL DEFAULT 0, Repayment DECIMAL(18,2) NOT NULL DEFAULT 0,
  Balance DECIMAL(18,2) NOT NULL DEFAULT 0);
CREATE TABLE PHRPA0039 (EmployeeID VARCHAR(20) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  DateType VARCHAR(10) NOT NULL DEFAULT '', Date CHAR(8) NOT NULL DEFAULT '');
-- Users' general data: the e-mail address the payroll notice goes to, and the user's employee.
CREATE TABLE SUSERGENERALDATA (UserName VARCHAR(50) NOT NULL PRIMARY KEY, Email VARCHAR(255) NOT NULL DEFAULT '',
  EmployeeID VARCHAR(20) NOT NULL DEFAULT '');
-- end of PY.PayrollExecution tables -------------------------------------------------------------------------------

DELIMITER //

-- Decodes a stored payroll amount. The real function decrypts with a key that is a site secret not held
-- in this repository (the key in the code is a placeholder); this stand-in pair with SQLUtil.SEN/SDE
-- stores Base64 of the UTF-8 text and ignores the key.
CREATE FUNCTION SDE(pValue TEXT, pKey TEXT) RETURNS TEXT DETERMINISTIC
RETURN CONVERT(FROM_BASE64(pValue) USING utf8mb4) //

-- One row per day in the period covered by an absence whose AbsenceType is in the comma list of the
-- given PCMEPGENPARAM parameter (shared by the three unexcused-absence procedures below).
CREATE PROCEDURE CACEHTMTOPYABSENCEDAYS(IN pEmployeeID VARCHAR(20), IN pStartDate VARCHAR(8), IN pEndDate VARCHAR(8),
  IN pParameter VARCHAR(100))
BEGIN
  WITH RECURSIVE d (DateSpecified) AS (
    SELECT pStartDate
    UNION ALL
    SELECT DATE_FORMAT(STR_TO_DATE(DateSpecified, '%Y%m%d') + INTERVAL 1 DAY, '%Y%m%d') FROM d WHERE DateSpecified < pEndDate)
  SELECT DISTINCT d.DateSpecified
    FROM d JOIN PHRPA0018 AS a ON d.DateSpecified BETWEEN a.StartDate AND a.EndDate
   WHERE a.EmployeeID = pEmployeeID
     AND FIND_IN_SET(a.AbsenceType, (SELECT Value1 FROM PCMEPGENPARAM WHERE Parameter = pParameter LIMIT 1)) > 0
   ORDER BY d.DateSpecified;
END //

-- Unexcused-absence (alpa) days of the employee in the period: absence types in PHRPY_BAS_TTP_ALPACODE.
CREATE PROCEDURE CACEHTMTOPYALPA(IN pEmployeeID VARCHAR(20), IN pStartDate VARCHAR(8), IN pEndDate VARCHAR(8))
  CALL CACEHTMTOPYABSENCEDAYS(pEmployeeID, pStartDate, pEndDate, 'PHRPY_BAS_TTP_ALPACODE') //

-- Unexcused-absence days counted for TPK: absence types in PHRPY_BAS_TTP_ALPATPKCODE.
CREATE PROCEDURE CACEHTMTOPYALPATPK(IN pEmployeeID VARCHAR(20), IN pStartDate VARCHAR(8), IN pEndDate VARCHAR(8))
  CALL CACEHTMTOPYABSENCEDAYS(pEmployeeID, pStartDate, pEndDate, 'PHRPY_BAS_TTP_ALPATPKCODE') //

-- Unexcused-absence days counted for Jasprod: absence types in PHRPY_BAS_TTP_ALPAJASPRODCODE.
CREATE PROCEDURE CACEHTMTOPYALPAJASPROD(IN pEmployeeID VARCHAR(20), IN pStartDate VARCHAR(8), IN pEndDate VARCHAR(8))
  CALL CACEHTMTOPYABSENCEDAYS(pEmployeeID, pStartDate, pEndDate, 'PHRPY_BAS_TTP_ALPAJASPRODCODE') //

-- One row: jamtelat = hours the employee came in after the day type's StartTime, summed over the period.
CREATE PROCEDURE CACEHTMTOPYJAMTELAT(IN pEmployeeID VARCHAR(20), IN pStartDate VARCHAR(8), IN pEndDate VARCHAR(8))
BEGIN
  SELECT CAST(COALESCE(SUM(GREATEST(0, (LEFT(a.TimeIn, 2) * 60 + RIGHT(a.TimeIn, 2)) - (LEFT(t.StartTime, 2) * 60 + RIGHT(t.StartTime, 2)))), 0) / 60
              AS DECIMAL(10,2)) AS jamtelat
    FROM PHRTMATTEND AS a JOIN PHRTMDAYTYP AS t ON t.DayType = a.DayType
   WHERE a.EmployeeID = pEmployeeID AND a.DateSpecified BETWEEN pStartDate AND pEndDate;
END //

-- TPK base of one cumulation group: the employee's PHRPA0004 amounts in the group valid on the date;
-- no row when there are none. Note the argument order of the callers: date first.
CREATE PROCEDURE CACEHTMTOPYBASETPK(IN pDate VARCHAR(8), IN pEmployeeID VARCHAR(20), IN pWageTypeCum VARCHAR(20))
BEGIN
  SELECT b.WageTypeCum, SUM(CAST(SDE(a.Amount, '') AS DECIMAL(18,0))) AS Amount
    FROM PHRPA0004 AS a JOIN PHRPYCU0305 AS b ON a.WageType = b.WageType
   WHERE a.EmployeeID = pEmployeeID AND a.StartDate <= pDate AND a.EndDate >= pDate AND b.WageTypeCum = pWageTypeCum
   GROUP BY b.WageTypeCum;
END //

-- One row of late brackets for the employee in the period. Bracket n (1..4) is the PCMEPGENPARAM row
-- <pPrefix>n, Value1 'from minutes,to minutes,Persen,MaxTelat'. TelatBracket n counts days come in late
-- by minutes within bracket n; early leaves within bracket n count in CepatBracket 5-n (the callers pair
-- TelatBracket n with CepatBracket 5-n). JumlahTelatCepat is the hours late plus hours left early.
CREATE PROCEDURE CACEHTMTOPYLATEBRACKETROWS(IN pEmployeeID VARCHAR(20), IN pStartDate VARCHAR(8), IN pEndDate VARCHAR(8),
  IN pPrefix VARCHAR(100))
BEGIN
  WITH n AS (SELECT 1 AS n UNION ALL SELECT 2 UNION ALL SELECT 3 UNION ALL SELECT 4),
  b AS (SELECT n.n, CAST(SUBSTRING_INDEX(p.Value1, ',', 1) AS DECIMAL(10,0)) AS Lo,
               CAST(SUBSTRING_INDEX(SUBSTRING_INDEX(p.Value1, ',', 2), ',', -1) AS DECIMAL(10,0)) AS Hi,
               CAST(SUBSTRING_INDEX(SUBSTRING_INDEX(p.Value1, ',', 3), ',', -1) AS DECIMAL(10,2)) AS Persen,
               CAST(SUBSTRING_INDEX(SUBSTRING_INDEX(p.Value1, ',', 4), ',', -1) AS DECIMAL(10,0)) AS MaxTelat
          FROM n JOIN PCMEPGENPARAM AS p ON p.Parameter = CONCAT(pPrefix, n.n)),
  x AS (SELECT GREATEST(0, (LEFT(a.TimeIn, 2) * 60 + RIGHT(a.TimeIn, 2)) - (LEFT(t.StartTime, 2) * 60 + RIGHT(t.StartTime, 2))) AS Late,
               GREATEST(0, (LEFT(t.EndTime, 2) * 60 + RIGHT(t.EndTime, 2)) - (LEFT(a.TimeOut, 2) * 60 + RIGHT(a.TimeOut, 2))) AS Early
          FROM PHRTMATTEND AS a JOIN PHRTMDAYTYP AS t ON t.DayType = a.DayType
         WHERE a.EmployeeID = pEmployeeID AND a.DateSpecified BETWEEN pStartDate AND pEndDate),
  c AS (SELECT b.*, (SELECT COUNT(*) FROM x WHERE x.Late BETWEEN b.Lo AND b.Hi) AS Telat,
               (SELECT COUNT(*) FROM x WHERE x.Early BETWEEN b.Lo AND b.Hi) AS Cepat FROM b)
  SELECT COALESCE(SUM(IF(n = 1, Telat, 0)), 0) AS TelatBracket1, COALESCE(SUM(IF(n = 2, Telat, 0)), 0) AS TelatBracket2,
         COALESCE(SUM(IF(n = 3, Telat, 0)), 0) AS TelatBracket3, COALESCE(SUM(IF(n = 4, Telat, 0)), 0) AS TelatBracket4,
         COALESCE(SUM(IF(n = 4, Cepat, 0)), 0) AS CepatBracket1, COALESCE(SUM(IF(n = 3, Cepat, 0)), 0) AS CepatBracket2,
         COALESCE(SUM(IF(n = 2, Cepat, 0)), 0) AS CepatBracket3, COALESCE(SUM(IF(n = 1, Cepat, 0)), 0) AS CepatBracket4,
         COALESCE(SUM(IF(n = 1, Persen, 0)), 0) AS Persen1, COALESCE(SUM(IF(n = 2, Persen, 0)), 0) AS Persen2,
         COALESCE(SUM(IF(n = 3, Persen, 0)), 0) AS Persen3, COALESCE(SUM(IF(n = 4, Persen, 0)), 0) AS Persen4,
         COALESCE(SUM(IF(n = 1, MaxTelat, 0)), 0) AS MaxTelat1, COALESCE(SUM(IF(n = 2, MaxTelat, 0)), 0) AS MaxTelat2,
         COALESCE(SUM(IF(n = 3, MaxTelat, 0)), 0) AS MaxTelat3, COALESCE(SUM(IF(n = 4, MaxTelat, 0)), 0) AS MaxTelat4,
         (SELECT CAST(COALESCE(SUM(Late + Early), 0) / 60 AS DECIMAL(10,2)) FROM x) AS JumlahTelatCepat
    FROM c;
END //

-- Late brackets from PHRPY_BAS_TMTOPY_LATEBRACKET_1..4.
CREATE PROCEDURE CACEHTMTOPYLATEBRACKET(IN pEmployeeID VARCHAR(20), IN pStartDate VARCHAR(8), IN pEndDate VARCHAR(8))
  CALL CACEHTMTOPYLATEBRACKETROWS(pEmployeeID, pStartDate, pEndDate, 'PHRPY_BAS_TMTOPY_LATEBRACKET_') //

-- Late brackets, second version: from PHRPY_BAS_TMTOPY_LATEBRACKETV2_<sub type>_1..4 when a sub type is
-- given, else from PHRPY_BAS_TMTOPY_LATEBRACKETV2_1..4.
CREATE PROCEDURE CACEHTMTOPYLATEBRACKETV2(IN pEmployeeID VARCHAR(20), IN pStartDate VARCHAR(8), IN pEndDate VARCHAR(8),
  IN pEmployeeSubType VARCHAR(10))
  CALL CACEHTMTOPYLATEBRACKETROWS(pEmployeeID, pStartDate, pEndDate,
    CONCAT('PHRPY_BAS_TMTOPY_LATEBRACKETV2_', IF(pEmployeeSubType = '', '', CONCAT(pEmployeeSubType, '_')))) //

DELIMITER ;

-- PayrollCalculation.GetFormulaValue: the formula of each wage type per formula group (FormulaGroup holds the
-- pyFormulaGroupTypeEnum member's name, e.g. 'Eligibility'); Formula is a System.Data (DataTable.Compute) expression
-- over payroll variable names, e.g. IIF(daytype = 'WD', 1, 0).
CREATE TABLE PHRPYFORMULA (WageType VARCHAR(20) NOT NULL, FormulaGroup VARCHAR(20) NOT NULL, Formula VARCHAR(1000) NOT NULL,
  PRIMARY KEY (WageType, FormulaGroup));

-- PayrollExecution.PayrollRunExecution (run and simulate payroll: InitPayroll, RunningPayroll) ---------------------
-- Overtime time rules: a session of OvertimeType on a DayType of a WorkScheduleType counts its hours, or one unit
-- when FixedNumber is 'Y' (GenerateWTBracketTimeOvertime); the wage type is the PHRPYCU0300 row whose Base,
-- Regular and Taxable hold the same three keys. Valid from StartDate to EndDate (yyyyMMdd).
CREATE TABLE PHRPYCUPROD0001 (OvertimeType VARCHAR(1) NOT NULL, DayType VARCHAR(10) NOT NULL, WorkScheduleType VARCHAR(10) NOT NULL,
  StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL, FixedNumber VARCHAR(1) NOT NULL DEFAULT '');
-- Overtime duration rules: a session of at least MinimalDuration hours counts one unit, and when Repeatable is 1
-- one more for each full RepeatableDuration beyond it (GenerateWTDurationOfOvertime).
CREATE TABLE PHRPYCUPROD0002 (OvertimeType VARCHAR(1) NOT NULL, DayType VARCHAR(10) NOT NULL, WorkScheduleType VARCHAR(10) NOT NULL,
  StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL, MinimalDuration VARCHAR(10) NOT NULL DEFAULT '',
  Repeatable VARCHAR(1) NOT NULL DEFAULT '0', RepeatableDuration VARCHAR(10) NOT NULL DEFAULT '0');
-- Monthly PPh21 rates of 2024 (tarif efektif rata-rata): the percentage of a month's gross above GrossFrom up to
-- GrossTo for the tax statuses of TaxCategory (PHRPYCU0302.TaxCategory), valid from StartDate to EndDate.
-- The code names no table for them; PHRPYTAXPERCENTAGE2024 needs them, so this plain table holds them.
CREATE TABLE PHRPYTAXPERCENTAGE (TaxCategory CHAR(1) NOT NULL, StartDate CHAR(8) NOT NULL, EndDate CHAR(8) NOT NULL,
  GrossFrom DECIMAL(18,2) NOT NULL, GrossTo DECIMAL(18,2) NOT NULL, TaxPercentage DECIMAL(5,2) NOT NULL);

DELIMITER //

-- The wage types of the payroll (wageTypesConf of PayrollExecution): the active PHRPYCU0300 rows, with the code and
-- description also under the names the tax steps read (wage_type, wage_type_name).
CREATE PROCEDURE PHRPYCU0300REG()
BEGIN
  SELECT c.*, c.WageTypeDefinition AS wage_type, c.WTDefinitionDesc AS wage_type_name
    FROM PHRPYCU0300 AS c
   WHERE c.IsActive IN ('1', 'Y');
END //

-- The monthly PPh21 percentage of a gross income for a tax status on a date: one row, TaxPercentage in percent
-- (HitungPajak, pay months 1 to 11); no row when the status or the amount is not covered.
CREATE PROCEDURE PHRPYTAXPERCENTAGE2024(IN pGross DECIMAL(18,2), IN pTaxStatus VARCHAR(10), IN pDate VARCHAR(8))
BEGIN
  SELECT t.TaxPercentage
    FROM PHRPYTAXPERCENTAGE AS t JOIN PHRPYCU0302 AS s ON s.TaxCategory = t.TaxCategory
   WHERE s.TaxStatus = pTaxStatus AND pDate BETWEEN t.StartDate AND t.EndDate AND pGross > t.GrossFrom AND pGross <= t.GrossTo
   LIMIT 1;
END //

DELIMITER ;
-- end of PayrollExecution.PayrollRunExecution ----------------------------------------------------------------------

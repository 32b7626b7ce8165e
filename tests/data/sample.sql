-- Sample data for TMToPY: period 20240101..20240131; E001 keeps own day records (20 work days),
-- E002 follows the NORM calendar (22 work days), E003 has no records at all. Amounts stored as SDE expects.

INSERT INTO PCMEPGENPARAM (Parameter, Value1) VALUES
('TMTOPYAMOUNTTYPE', '1'), ('PHRPY_BAS_TTP_WORKHOUR', '8'),
('PHRPY_BAS_TTP_IZINCODE', 'I01,I02'), ('PHRPY_BAS_TTP_SAKITTKCODE', 'S01'),
('PHRPY_BAS_TTP_ALPACODE', 'A01'), ('PHRPY_BAS_TTP_ALPATPKCODE', 'A01,A02'), ('PHRPY_BAS_TTP_ALPAJASPRODCODE', 'A03'),
('PHRPY_BAS_TTP_BASEWT_BULAN', 'BULAN'), ('PHRPY_BAS_TTP_BASEWT_PENGURANGZAKAT', 'PZAKAT'),
('PHRPY_BAS_TTP_BASEWT_TPK_FORMULA', '01'), ('PHRPY_BAS_TTP_BASEWT_TPK', 'TPK'), ('PHRPY_BAS_TTP_BASEWT_TPK_2024', '1000,2000'),
('PHRPY_BAS_TTP_BASEWT_JASPROD_FORMULA', '01'), ('PHRPY_BAS_TTP_BASEWT_JASPROD', 'JASPROD'),
('PHRPY_BAS_TTP_BASEWT_JASPROD_2024', '1100,2000'),
('PHRPY_BAS_TTP_EMPTYP_ZAKAT', '1'), ('PHRPY_BAS_TTP_BASEWT_ZAKAT', 'ZAKAT'), ('PHRPY_BASEZAKAT', '6000000'),
('PHRPY_BAS_TTP_BENTYPE_IURAN_PESERTA', 'ZKT'),
('PHRPY_BAS_TTP_EMPTYP_DANKES', '1'), ('PHRPY_BAS_TTP_BASEWT_DANKES', 'DANKES'), ('PHRPY_BAS_TTP_BASEWT_DANKES_KAR', 'DKAR'),
('PHRPY_BAS_TTP_BASEWT_POTTELATNEW', 'TELAT'),
('PHRPY_BAS_TMTOPY_KETERLAMBATAN_PARAM', '01'), ('PHRPA_BAS_EMPSUB_TYP_PARAM', 'K1'),
-- late brackets: from minutes, to minutes, Persen, MaxTelat
('PHRPY_BAS_TMTOPY_LATEBRACKET_1', '1,30,5,10'), ('PHRPY_BAS_TMTOPY_LATEBRACKET_2', '31,60,10,10'),
('PHRPY_BAS_TMTOPY_LATEBRACKET_3', '61,120,20,5'), ('PHRPY_BAS_TMTOPY_LATEBRACKET_4', '121,9999,50,5'),
('PHRPY_BAS_TMTOPY_LATEBRACKETV2_1', '1,30,10,10'), ('PHRPY_BAS_TMTOPY_LATEBRACKETV2_2', '31,60,20,10'),
('PHRPY_BAS_TMTOPY_LATEBRACKETV2_3', '61,120,40,5'), ('PHRPY_BAS_TMTOPY_LATEBRACKETV2_4', '121,9999,100,5'),
('PHRPY_BAS_TMTOPY_LATEBRACKETV2_K1_1', '1,30,2,10'), ('PHRPY_BAS_TMTOPY_LATEBRACKETV2_K1_2', '31,60,4,10'),
('PHRPY_BAS_TMTOPY_LATEBRACKETV2_K1_3', '61,120,8,5'), ('PHRPY_BAS_TMTOPY_LATEBRACKETV2_K1_4', '121,9999,20,5');

INSERT INTO PHRPYCU0305 (WageType, WageTypeCum) VALUES
('1000', 'BULAN'), ('1000', 'TPK'), ('1000', 'JASPROD'), ('1000', 'ZAKAT'), ('1000', 'DANKES'), ('1000', 'DKAR'),
('1100', 'TPK'), ('1100', 'ZAKAT'), ('1100', 'DANKES'), ('1100', 'TELAT'),
('2000', 'JASPROD'), ('2000', 'ZAKAT'), ('2000', 'TELAT'), ('3000', 'PZAKAT');

INSERT INTO PHRPYCU0300 (WageTypeDefinition, Percentage) VALUES ('PZAKAT', 0.5);

INSERT INTO PHRPA0004 (EmployeeID, StartDate, EndDate, WageType, Amount) VALUES
('E001', '20230101', '20231231', '1000', TO_BASE64('4500000')), ('E001', '20240101', '99991231', '1000', TO_BASE64('5000000')),
('E001', '20240101', '99991231', '1100', TO_BASE64('1000000')), ('E001', '20240101', '99991231', '3000', TO_BASE64('200000')),
('E002', '20240101', '99991231', '1000', TO_BASE64('4400000'));

INSERT INTO PHRPA0005 (EmployeeID, StartDate, EndDate, WageType, Amount) VALUES
('E001', '20240115', '20240115', '2000', TO_BASE64('500000')), ('E001', '20240215', '20240215', '2000', TO_BASE64('600000'));

INSERT INTO PHRPA0022 (EmployeeID, StartDate, EndDate, BenefitType) VALUES ('E001', '20240101', '99991231', 'ZKT');

INSERT INTO PHRPA0018 (EmployeeID, StartDate, EndDate, AbsenceType) VALUES
('E001', '20240108', '20240108', 'I01'), ('E001', '20240122', '20240123', 'I02'), ('E001', '20240130', '20240202', 'I02'),
('E001', '20240111', '20240112', 'S01'),
('E001', '20240115', '20240116', 'A01'), ('E001', '20240131', '20240201', 'A01'), ('E001', '20240126', '20240126', 'A02'),
('E001', '20240105', '20240105', 'A03'),
('E002', '20240110', '20240110', 'I02'), ('E002', '20240112', '20240112', 'A01');

INSERT INTO PHRTMDAYTYP (DayType, Flag, StartTime, EndTime) VALUES ('WD', 'WORK', '0800', '1700'), ('OFF', 'OFF', '', ''),
('PH', 'HOL', '', '');

INSERT INTO PHRPA0125 (EmployeeID, StartDate, EndDate, DayType) VALUES
('E001', '20240102', '20240102', 'WD'), ('E001', '20240103', '20240103', 'WD'), ('E001', '20240104', '20240104', 'WD'),
('E001', '20240105', '20240105', 'WD'), ('E001', '20240108', '20240108', 'WD'), ('E001', '20240109', '20240109', 'WD'),
('E001', '20240110', '20240110', 'WD'), ('E001', '20240111', '20240111', 'WD'), ('E001', '20240112', '20240112', 'WD'),
('E001', '20240115', '20240115', 'WD'), ('E001', '20240116', '20240116', 'WD'), ('E001', '20240117', '20240117', 'WD'),
('E001', '20240118', '20240118', 'WD'), ('E001', '20240119', '20240119', 'WD'), ('E001', '20240122', '20240122', 'WD'),
('E001', '20240123', '20240123', 'WD'), ('E001', '20240124', '20240124', 'WD'), ('E001', '20240125', '20240125', 'WD'),
('E001', '20240126', '20240126', 'WD'), ('E001', '20240131', '20240131', 'WD'),
('E001', '20240129', '20240129', 'OFF'), ('E001', '20240130', '20240130', 'OFF'), ('E001', '20240201', '20240201', 'WD');

INSERT INTO PHRTMWSCAL (Country, WorkScheduleType, DateSpecified, DayType) VALUES
('0001', 'NORM', '20240101', 'PH'), ('0001', 'NORM', '20240102', 'WD'), ('0001', 'NORM', '20240103', 'WD'),
('0001', 'NORM', '20240104', 'WD'), ('0001', 'NORM', '20240105', 'WD'), ('0001', 'NORM', '20240106', 'OFF'),
('0001', 'NORM', '20240107', 'OFF'), ('0001', 'NORM', '20240108', 'WD'), ('0001', 'NORM', '20240109', 'WD'),
('0001', 'NORM', '20240110', 'WD'), ('0001', 'NORM', '20240111', 'WD'), ('0001', 'NORM', '20240112', 'WD'),
('0001', 'NORM', '20240113', 'OFF'), ('0001', 'NORM', '20240114', 'OFF'), ('0001', 'NORM', '20240115', 'WD'),
('0001', 'NORM', '20240116', 'WD'), ('0001', 'NORM', '20240117', 'WD'), ('0001', 'NORM', '20240118', 'WD'),
('0001', 'NORM', '20240119', 'WD'), ('0001', 'NORM', '20240120', 'OFF'), ('0001', 'NORM', '20240121', 'OFF'),
('0001', 'NORM', '20240122', 'WD'), ('0001', 'NORM', '20240123', 'WD'), ('0001', 'NORM', '20240124', 'WD'),
('0001', 'NORM', '20240125', 'WD'), ('0001', 'NORM', '20240126', 'WD'), ('0001', 'NORM', '20240127', 'OFF'),
('0001', 'NORM', '20240128', 'OFF'), ('0001', 'NORM', '20240129', 'WD'), ('0001', 'NORM', '20240130', 'WD'),
('0001', 'NORM', '20240131', 'WD'), ('0001', 'NORM', '20240201', 'WD');

INSERT INTO PHRTMATTEND (EmployeeID, DateSpecified, DayType, TimeIn, TimeOut) VALUES
('E001', '20240102', 'WD', '0800', '1700'), ('E001', '20240103', 'WD', '0830', '1700'), ('E001', '20240110', 'WD', '0900', '1700'),
('E001', '20240117', 'WD', '0930', '1700'), ('E001', '20240124', 'WD', '0800', '1600'), ('E001', '20240125', 'WD', '0800', '1630'),
('E001', '20240201', 'WD', '1000', '1700'),
('E002', '20240104', 'WD', '0845', '1700'), ('E002', '20240105', 'WD', '0815', '1700'), ('E002', '20240111', 'WD', '0800', '1450');

-- PayrollExecution.MagicMethodCalculationRegularTax and PayrollExecution.PHRPYCU0300 (THP rounding wage type):
-- E001 (tax status K/1) and E002 (TK/0) have annual salary rows; E003 has none. Whether an employee is new is the
-- caller's flag (PayrollDataUser.IsNewEmployee). THPR, the THP rounding wage type, is defined for 2024 only,
-- with an inactive definition for 2023.
INSERT INTO PHRPYCU0300 (WageTypeDefinition, StartDate, EndDate, IsActive, WTDefinitionDesc, CalculationDescription, Sequence,
  GrossupSequence, WageGroup, Type, Regular, Taxable, PreTax, Valuation, Overwrite, IsPesangon, Base, Percentage, MinAmount,
  MaxAmount, TaxSubsidy, WTGeneratedPercentage, Notes, CreateBy, CreateDate) VALUES
('APTKP', '20240101', '99991231', '1', 'Annual PTKP', 'Non-taxable income of the tax status', '900', '0', 'TAX', 'N', '1', '0', '0', 'I3', '0', '0', '', 0, 0, 0, '0', 0, '', 'ADMIN', '20240101'),
('ARI', '20240101', '99991231', '1', 'Annual regular income', 'Regular income of the tax year', '910', '0', 'TAX', 'N', '1', '1', '0', 'I3', '0', '0', '', 0, 0, 0, '0', 0, '', 'ADMIN', '20240101'),
('AGI', '20240101', '99991231', '1', 'Annual gross income', 'Gross income of the tax year', '920', '0', 'TAX', 'N', '0', '1', '0', 'I3', '0', '0', '', 0, 0, 0, '0', 0, '', 'ADMIN', '20240101'),
('THPR', '20230101', '20231231', '0', 'THP rounding (old)', 'Take-home pay rounding', '990', '0', 'NET', 'N', '1', '0', '0', 'I3', '0', '0', '', 0, 0, 0, '0', 0, 'replaced', 'ADMIN', '20230101'),
('THPR', '20240101', '20241231', '1', 'THP rounding', 'Take-home pay rounding', '990', '0', 'NET', 'N', '1', '0', '0', 'I3', '0', '0', '', 0, 0, 1000, '0', 0, '', 'ADMIN', '20240101');

INSERT INTO PHRPYMW0601 (WageTypeDefinition, WTDefinitionDesc, CalculationDescription, StartDate, EndDate, Sequence, WageGroup, Type,
  Regular, Taxable, Valuation, IsActive, CreateBy, CreateDate) VALUES
('APTKP', 'Annual PTKP', 'Non-taxable income of the tax status', '20240101', '99991231', '900', 'TAX', 'N', '1', '0', 'I3', '1', 'ADMIN', '20240101'),
('ARI', 'Annual regular income', 'Regular income of the tax year', '20240101', '99991231', '910', 'TAX', 'N', '1', '1', 'I3', '1', 'ADMIN', '20240101'),
('AGI', 'Annual gross income', 'Gross income of the tax year', '20240101', '99991231', '920', 'TAX', 'N', '0', '1', 'I3', '1', 'ADMIN', '20240101'),
('ATIT', 'Annual taxable income (total)', 'Gross income less PTKP', '20240101', '99991231', '930', 'TAX', 'N', '0', '1', 'I3', '1', 'ADMIN', '20240101'),
('ATIR', 'Annual taxable income (regular)', 'Regular income less PTKP', '20240101', '99991231', '940', 'TAX', 'N', '1', '1', 'I3', '1', 'ADMIN', '20240101'),
('ART', 'Annual regular tax', 'PPh21 of the regular taxable income', '20240101', '99991231', '950', 'TAX', 'N', '1', '0', 'I3', '1', 'ADMIN', '20240101');

INSERT INTO PHRPYTR0201 (EmployeeID, WageType, TaxStatus, WTGeneratedPercentage) VALUES
('E001', 'APTKP', 'K/1', 0), ('E001', 'ARI', 'K/1', 120000000), ('E001', 'AGI', 'K/1', 150000000),
('E002', 'APTKP', 'TK/0', 0), ('E002', 'ARI', 'TK/0', 80000000), ('E002', 'AGI', 'TK/0', 90000000);

INSERT INTO PHRPYCU0100 (Number, ActionReason, WGTGeneratedValue) VALUES
('P01', 'TK/0', 54000000), ('P02', 'K/0', 58500000), ('P03', 'K/1', 63000000);
INSERT INTO PHRPYCU0200 (Number, WageTypeGenerated, WageTypeSequence, WageTypeDefinition) VALUES
('P01', 'APTKP', '1', 'TAX'), ('P02', 'APTKP', '1', 'TAX'), ('P03', 'APTKP', '1', 'TAX');

INSERT INTO PHRPYCU0301 (Sequence, Bracket, BracketRate) VALUES
(1, 60000000, 5), (2, 250000000, 15), (3, 500000000, 25), (4, 5000000000, 30), (5, 999999999999999, 35);

-- PY_PARAM / PY_GETDATA / PayrollDataAccess (payroll set-up and administration jobs).
-- Pay group PG01 (calendar months, period_01) is at period 202401 and can be closed: both its employees
-- 10000001 and 10000002 ran successfully in 01/2024 with no pending correction. Pay group PG02 (21st to 20th,
-- period_02) cannot: 10000003's January run ended in error and its master data was corrected since.
-- Pay group PG03 (period_01) has no employees and no control row yet.
-- The 2024 calendar of both period types is there; 2025 is not (closing 202501 has no calendar row).
INSERT INTO PHRPYPPGRUPPERIOD (PayrollPeriod, DateFrom, DateTo) VALUES ('period_01', '01', '31'), ('period_02', '21', '20');

INSERT INTO PHRPYTRPAYPERIOD (PayrollPeriod, Year, Month, StartDate, EndDate) VALUES
('period_01', '2024', '01', '20240101', '20240131'), ('period_01', '2024', '02', '20240201', '20240229'),
('period_01', '2024', '03', '20240301', '20240331'), ('period_01', '2024', '04', '20240401', '20240430'),
('period_01', '2024', '05', '20240501', '20240531'), ('period_01', '2024', '06', '20240601', '20240630'),
('period_01', '2024', '07', '20240701', '20240731'), ('period_01', '2024', '08', '20240801', '20240831'),
('period_01', '2024', '09', '20240901', '20240930'), ('period_01', '2024', '10', '20241001', '20241031'),
('period_01', '2024', '11', '20241101', '20241130'), ('period_01', '2024', '12', '20241201', '20241231'),
('period_02', '2024', '01', '20231221', '20240120'), ('period_02', '2024', '02', '20240121', '20240220'),
('period_02', '2024', '03', '20240221', '20240320'), ('period_02', '2024', '04', '20240321', '20240420'),
('period_02', '2024', '05', '20240421', '20240520'), ('period_02', '2024', '06', '20240521', '20240620'),
('period_02', '2024', '07', '20240621', '20240720'), ('period_02', '2024', '08', '20240721', '20240820'),
('period_02', '2024', '09', '20240821', '20240920'), ('period_02', '2024', '10', '20240921', '20241020'),
('period_02', '2024', '11', '20241021', '20241120'), ('period_02', '2024', '12', '20241121', '20241220');

INSERT INTO PHRPYPGRUP (PayrollGroup, StartDate, EndDate, PayrollGroupDescription, PayrollPeriod, PayrollDate) VALUES
('PG01', '20000101', '99991231', 'Head office staff', 'period_01', '25'),
('PG02', '20000101', '99991231', 'Branch staff', 'period_02', '25'),
('PG03', '20000101', '99991231', 'Expatriates', 'period_01', '28');

INSERT INTO PHRPYPGCTRL (PayrollGroup, PayrollControlStatus, PayrollPeriod, RetroLimitation, Notes, CreateBy, CreateDate, ChangeBy, ChangeDate) VALUES
('PG01', 'S', '202401', '202401', '', 'ADMIN', '20240101080000', 'ADMIN', '20240101080000'),
('PG02', 'S', '202401', '202401', '', 'ADMIN', '20240101080000', 'ADMIN', '20240101080000');

INSERT INTO PCMEPEMPSTAT (EmployeeStatus, Payroll) VALUES ('1', '1'), ('3', '1'), ('9', '0');

INSERT INTO PHRPA0001 (EmployeeID, StartDate, EndDate, FullName) VALUES
('10000001', '20200101', '20221231', 'Budi Santoso'), ('10000001', '20230101', '99991231', 'Budi Santoso Putra'),
('10000002', '20200101', '99991231', 'Siti Rahayu'), ('10000003', '20210101', '99991231', 'Agus Wijaya');

INSERT INTO PHRPA0002 (EmployeeID, StartDate, EndDate, CompanyID, EmployeeArea, EmployeeOffice, EmployeeType, EmployeeSubType, EmployeeStatus, PayrollGroup) VALUES
('10000001', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'PG01'),
('10000002', '20200101', '99991231', 'C01', 'SBY', 'BR1', '1', 'K1', '1', 'PG01'),
('10000003', '20210101', '99991231', 'C01', 'SBY', 'BR1', '1', 'K2', '1', 'PG02');

INSERT INTO PHRPA0003 (EmployeeID, StartDate, EndDate, PayrollType, PayrollArea, PayrollClass, PayrollGrade) VALUES
('10000001', '20200101', '99991231', '01', 'JKT', 'A', '05'), ('10000002', '20200101', '99991231', '01', 'SBY', 'A', '03'),
('10000003', '20210101', '99991231', '01', 'SBY', 'B', '02');

INSERT INTO PHRPA0015 (EmployeeID, EmployeeStatus, CorrectStatus, RetroDate, PaymentUpTo) VALUES
('10000001', '1', '', '', '202312'), ('10000002', '1', '', '', '202312'), ('10000003', '1', '1', '20240105', '202312');

INSERT INTO PHRPYTR0302 (EmployeeID, RunPeriodMonth, RunPeriodYear, RunStatus, RunMessage, LogXMLFile) VALUES
('10000001', '01', '2024', 'S', '', ''), ('10000002', '01', '2024', 'S', '', ''), ('10000003', '01', '2024', 'E', 'No basic pay', '');

-- Constant valuations: wage type 1200 (flat) and 1300 (by payroll area).
INSERT INTO PHRPYCU0303 (WageType, StartDate, EndDate, Amount) VALUES
('1200', '20230101', '20231231', 700000.00), ('1200', '20240101', '99991231', 750000.00);
INSERT INTO PHRPYCU0304 (WageType, StartDate, EndDate, PayrollType, PayrollArea, PayrollClass, PayrollGrade, Amount) VALUES
('1300', '20240101', '99991231', '*', 'JKT', '*', '*', 300000.00), ('1300', '20240101', '99991231', '*', 'SBY', '*', '*', 250000.00);

-- Stored payroll results of 12/2023 and 01/2024 (the deletion list shows each employee's latest run).
INSERT INTO PHRPYTR0300 (EmployeeID, PayPeriodMonth, PayPeriodYear, RunPeriodMonth, RunPeriodYear, StartDate, EndDate, CompanyID, PayrollGroup) VALUES
('10000001', '12', '2023', '12', '2023', '20231201', '20231231', 'C01', 'PG01'),
('10000001', '01', '2024', '01', '2024', '20240101', '20240131', 'C01', 'PG01'),
('10000002', '01', '2024', '01', '2024', '20240101', '20240131', 'C01', 'PG01');
INSERT INTO PHRPYTR0301 (EmployeeID, PayPeriodMonth, PayPeriodYear, RunPeriodMonth, RunPeriodYear, WageType, Number, Rate, Amount, Currency) VALUES
('10000001', '12', '2023', '12', '2023', '1000', 1, '', TO_BASE64('4500000'), 'IDR'),
('10000001', '01', '2024', '01', '2024', '1000', 1, '', TO_BASE64('5000000'), 'IDR'),
('10000002', '01', '2024', '01', '2024', '1000', 1, '', TO_BASE64('4400000'), 'IDR');
INSERT INTO PHRPYTR0301CUM (EmployeeID, PayPeriodMonth, PayPeriodYear, RunPeriodMonth, RunPeriodYear, WageType, Number, Rate, Amount, Currency) VALUES
('10000001', '01', '2024', '01', '2024', '/101', 1, '', TO_BASE64('5000000'), 'IDR');
INSERT INTO PHRPYTR0301RET (EmployeeID, PayPeriodMonth, PayPeriodYear, RunPeriodMonth, RunPeriodYear, WageType, Number, Rate, Amount, Currency) VALUES
('10000001', '12', '2023', '01', '2024', '1000', 1, '', '0', 'IDR');

-- One finished run of PG01 for 01/2024.
INSERT INTO PHRPYTR0303 (ID, UserID, PeriodMonth, PeriodYear, RunStatus, `Date`, PayrollGroup, EmployeeIDStart, EmployeeIDEnd, PayrollStatus, PayrollAction, Status, TimeStart, TimeEnd, Duration, EmployeeTotal, EmployeeRunning, EmployeeSuccess, EmployeeError) VALUES
(1, 'ADMIN', '01', '2024', 'C', '20240126', 'PG01', '10000001', '10000002', '1', '0', 'F', '20240126090000', '20240126090004', '4', 2, 2, 2, 0);
INSERT INTO PHRPYTR0304 (ID, EmployeeID, PeriodMonth, PeriodYear, RunStatus, Notes, TimeStart, TimeEnd, Duration) VALUES
(1, '10000001', '01', '2024', 'S', '', '20240126090000', '20240126090002', '2'),
(1, '10000002', '01', '2024', 'S', '', '20240126090002', '20240126090004', '2');

-- Menus of the deletion list: one guarded by no authorization object, one by an authorization object.
INSERT INTO SMENU (MenuId, AuthorizationObject) VALUES ('PYDELETE', ''), ('PYDELETEAO', 'PY_DELETE');

-- PY.PayrollExecution (RunningPayroll, SendEmail): pay group MONTHLY (calendar months, period_01), at period 202401 in
-- status S, retro limit 202401. Employees 20000001 (K/1, grade G1/3, overtime on 10 January), 20000002 (TK/0,
-- grade G1/2) and 20000003 (TK/0, grade G1/1, hired on 15 January: basic pay and position allowance prorated by
-- calendar days, 17/31). Wage types: 1001 basic pay (PHRPA0004), 1201 transport (I1: 35,000 a day for the days
-- in PHRPA0004.Number), 1202 position allowance (I2: by grade), 1301/1302 overtime (I3: 0.8671% / 1.1561% of the
-- base 8001 an hour, i.e. 1.5 and 2 times 1/173 of it), 8001 the base (cumulation of 1001 and 1202), 1401/1402
-- BPJS Kesehatan (4% / 1% of 8001, capped at 12,000,000); 9010..9072 the tax and net wage types of HitungPajak.
-- Amounts of PHRPA0004 are stored encoded (ENCRYPTPAYROLL 1). Run it with the employee range 20000001..20000003.
INSERT INTO PHRPYCU0300 (WageTypeDefinition, StartDate, EndDate, IsActive, WTDefinitionDesc, Description, Sequence, WageGroup, Type, Regular, Taxable, PreTax, Valuation, Overwrite, IsPesangon, Base, Percentage, Prorate1, ProrateType, ProrateMethod, TmpKey, WageTypeCode) VALUES
('1001', '20000101', '99991231', 'Y', 'Basic pay', 'Basic pay', '010', 'I', 'G', 'Y', 'Y', 'N', 'M', 'N', 'N', '', 0, 'Y', 'CD', 'A', '1001', '1001'),
('1201', '20000101', '99991231', 'Y', 'Transport allowance', 'Transport allowance', '020', 'I', 'G', 'Y', 'Y', 'N', 'I1', 'N', 'N', '', 0, 'N', '', '', '1201', '1201'),
('1202', '20000101', '99991231', 'Y', 'Position allowance', 'Position allowance', '030', 'I', 'G', 'Y', 'Y', 'N', 'I2', 'N', 'N', '', 0, 'Y', 'CD', 'A', '1202', '1202'),
('1301', '20000101', '99991231', 'Y', 'Overtime, first hour', 'Overtime, first hour', '040', 'I', 'C', 'Y', 'N', 'N', 'I3', 'N', 'N', '8001', 0.8671, 'N', '', '', '1301', '1301'),
('1302', '20000101', '99991231', 'Y', 'Overtime, further hours', 'Overtime, further hours', '041', 'I', 'C', 'Y', 'N', 'N', 'I3', 'N', 'N', '8001', 1.1561, 'N', '', '', '1302', '1302'),
('1401', '20000101', '99991231', 'Y', 'BPJS Kesehatan allowance', 'BPJS Kesehatan allowance', '050', 'I', 'G', 'Y', 'Y', 'N', 'B', 'N', 'N', '', 0, 'N', '', '', '1401', '1401'),
('1402', '20000101', '99991231', 'Y', 'BPJS Kesehatan contribution', 'BPJS Kesehatan contribution', '060', 'D', 'N', 'Y', 'N', 'N', 'B', 'N', 'N', '', 0, 'N', '', '', '1402', '1402'),
('8001', '20000101', '99991231', 'Y', 'Base of BPJS and overtime', 'Base of BPJS and overtime', '080', 'B', 'S', 'N', 'N', 'N', 'C', 'N', 'N', '', 100, 'N', '', '', '8001', '8001'),
('9010', '20000101', '99991231', 'Y', 'Regular gross (RG)', 'Regular gross (RG)', '910', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9010', '9010'),
('9011', '20000101', '99991231', 'Y', 'Regular net (RN)', 'Regular net (RN)', '911', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9011', '9011'),
('9012', '20000101', '99991231', 'Y', 'Irregular gross (IG)', 'Irregular gross (IG)', '912', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9012', '9012'),
('9013', '20000101', '99991231', 'Y', 'Irregular net (IN)', 'Irregular net (IN)', '913', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9013', '9013'),
('9014', '20000101', '99991231', 'Y', 'Non-taxable income (NTI)', 'Non-taxable income (NTI)', '914', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9014', '9014'),
('9015', '20000101', '99991231', 'Y', 'Total income (TI)', 'Total income (TI)', '915', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9015', '9015'),
('9016', '20000101', '99991231', 'Y', 'Regular gross income (RGI)', 'Regular gross income (RGI)', '916', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9016', '9016'),
('9017', '20000101', '99991231', 'Y', 'Irregular gross income (IGI)', 'Irregular gross income (IGI)', '917', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9017', '9017'),
('9018', '20000101', '99991231', 'Y', 'Total gross income (TGI)', 'Total gross income (TGI)', '918', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9018', '9018'),
('9020', '20000101', '99991231', 'Y', 'Regular income before the tax year (APRI)', 'Regular income before the tax year (APRI)', '920', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9020', '9020'),
('9021', '20000101', '99991231', 'Y', 'Irregular income before the tax year (APII)', 'Irregular income before the tax year (APII)', '921', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9021', '9021'),
('9022', '20000101', '99991231', 'Y', 'Previous regular income (PRI)', 'Previous regular income (PRI)', '922', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9022', '9022'),
('9023', '20000101', '99991231', 'Y', 'Previous irregular income (PII)', 'Previous irregular income (PII)', '923', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9023', '9023'),
('9030', '20000101', '99991231', 'Y', 'Functional cost, regular (FCR)', 'Functional cost, regular (FCR)', '930', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9030', '9030'),
('9031', '20000101', '99991231', 'Y', 'Functional cost, irregular (FCI)', 'Functional cost, irregular (FCI)', '931', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9031', '9031'),
('9032', '20000101', '99991231', 'Y', 'Regular taxable income (RTI)', 'Regular taxable income (RTI)', '932', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9032', '9032'),
('9033', '20000101', '99991231', 'Y', 'Irregular taxable income (ITI)', 'Irregular taxable income (ITI)', '933', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9033', '9033'),
('9040', '20000101', '99991231', 'Y', 'Annual regular income (ARI)', 'Annual regular income (ARI)', '940', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9040', '9040'),
('9041', '20000101', '99991231', 'Y', 'Annual gross income (AGI)', 'Annual gross income (AGI)', '941', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9041', '9041'),
('9042', '20000101', '99991231', 'Y', 'PTKP', 'PTKP', '942', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9042', '9042'),
('9043', '20000101', '99991231', 'Y', 'Annual taxable income, total (ATIT)', 'Annual taxable income, total (ATIT)', '943', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9043', '9043'),
('9044', '20000101', '99991231', 'Y', 'Annual taxable income, regular (ATIR)', 'Annual taxable income, regular (ATIR)', '944', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9044', '9044'),
('9050', '20000101', '99991231', 'Y', 'Annual PPh21, total (ATT)', 'Annual PPh21, total (ATT)', '950', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9050', '9050'),
('9051', '20000101', '99991231', 'Y', 'Annual PPh21, regular (ART)', 'Annual PPh21, regular (ART)', '951', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9051', '9051'),
('9052', '20000101', '99991231', 'Y', 'Regular PPh21 before the tax year (APRT)', 'Regular PPh21 before the tax year (APRT)', '952', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9052', '9052'),
('9053', '20000101', '99991231', 'Y', 'Irregular PPh21 before the tax year (APIT)', 'Irregular PPh21 before the tax year (APIT)', '953', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9053', '9053'),
('9054', '20000101', '99991231', 'Y', 'Previous regular PPh21 (PRT)', 'Previous regular PPh21 (PRT)', '954', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9054', '9054'),
('9055', '20000101', '99991231', 'Y', 'Previous irregular PPh21 (PIT)', 'Previous irregular PPh21 (PIT)', '955', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9055', '9055'),
('9060', '20000101', '99991231', 'Y', 'PPh21 irregular this month (MIT)', 'PPh21 irregular this month (MIT)', '960', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9060', '9060'),
('9061', '20000101', '99991231', 'Y', 'PPh21 regular this month (MRT)', 'PPh21 regular this month (MRT)', '961', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9061', '9061'),
('9062', '20000101', '99991231', 'Y', 'PPh21 this month (MT)', 'PPh21 this month (MT)', '962', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9062', '9062'),
('9070', '20000101', '99991231', 'Y', 'Net income (NI)', 'Net income (NI)', '970', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9070', '9070'),
('9071', '20000101', '99991231', 'Y', 'Other deductions (TD)', 'Other deductions (TD)', '971', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9071', '9071'),
('9072', '20000101', '99991231', 'Y', 'Take-home pay (THP)', 'Take-home pay (THP)', '972', 'S', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9072', '9072');
INSERT INTO PHRPYCU0305 (WageType, WageTypeCum, Percentage) VALUES ('1001', '8001', 100), ('1202', '8001', 100);
INSERT INTO PHRPYCU0303 (WageType, StartDate, EndDate, Amount, IsActive, ValuationType, EffectiveDate, EndEffectiveDate, Type) VALUES
('1201', '20000101', '99991231', 35000.00, 'Y', 'WT', '20000101', '99991231', '0004');
INSERT INTO PHRPYCU0304 (WageType, StartDate, EndDate, Amount, TarifGroup, TarifLevel, IsActive, ValuationType, EValGroup, EffectiveDate, EndEffectiveDate) VALUES
('1202', '20000101', '99991231', 1000000.00, 'G1', '1', 'Y', 'WT', 'W', '20000101', '99991231'),
('1202', '20000101', '99991231', 1500000.00, 'G1', '2', 'Y', 'WT', 'W', '20000101', '99991231'),
('1202', '20000101', '99991231', 2500000.00, 'G1', '3', 'Y', 'WT', 'W', '20000101', '99991231');
INSERT INTO PHRPYOTBRACKET (WageType, WorkScheduleType, DayType, OvertimeMinimum, OvertimeMaximum, IntervalLow, IntervalHigh) VALUES
('1301', 'NORM', 'WD', '1', '1', '', ''), ('1302', 'NORM', 'WD', '2', '99', '', '');
INSERT INTO PHRPYBENTYPE (AEBEN, Description) VALUES ('KES', 'BPJS Kesehatan');
INSERT INTO PHRPYBENCAL (AEBEN, StartDate, EndDate, NoPayroll, CancelPayroll, NWTPeranusahaan, NWTPsrhaan, NWTKaryawan,
  EmployerPercentage, EmployeePercentage, MaxType, `MaxValue`, MinType, MinValue, Rounding) VALUES
('KES', '20000101', '99991231', '', '', '8001', '1401', '1402', 4, 1, 'F', 12000000, '', 0, 'D');
INSERT INTO PHRPYCU0302 (TaxStatus, PTKP) VALUES ('TK/0', 54000000), ('TK/1', 58500000), ('TK/2', 63000000), ('TK/3', 67500000),
('K/0', 58500000), ('K/1', 63000000), ('K/2', 67500000), ('K/3', 72000000);
INSERT INTO PCMEPEMPTYP (TmpKey, EmployeeType, SCHKZ, Description) VALUES ('PERM', '1', '5', 'Permanent employee');
INSERT INTO PCMEPMOVR (TmpKey, MASSG, Description) VALUES ('01', '01', 'Hiring'), ('02', '02', 'Termination');
INSERT INTO PCMEPEMPOFF (OfficeID, StartDate, EndDate, TaxOffice, MinimumWageRegional) VALUES ('HQ', '20000101', '99991231', 'KPP01', 'JKT');
INSERT INTO PHRPYCURR (CurrencyCode, CurrencyDescription) VALUES ('IDR', 'Rupiah');
INSERT INTO PHRPYCURRCONTYP (ConvRateType, Description) VALUES ('M', 'Average rate');
INSERT INTO PHRPYCU0307 (PayrollParam, Value, StartDate, EndDate) VALUES
('reggrs', '9010', '20000101', '99991231'),
('regnet', '9011', '20000101', '99991231'),
('ireggrs', '9012', '20000101', '99991231'),
('iregnet', '9013', '20000101', '99991231'),
('nontaxableincome', '9014', '20000101', '99991231'),
('totincome', '9015', '20000101', '99991231'),
('reggrsincome', '9016', '20000101', '99991231'),
('ireggrsincome', '9017', '20000101', '99991231'),
('totgrsincome', '9018', '20000101', '99991231'),
('prevawalthnregularincome', '9020', '20000101', '99991231'),
('prevawalthnirregularincome', '9021', '20000101', '99991231'),
('previousregularincome', '9022', '20000101', '99991231'),
('previousirregularincome', '9023', '20000101', '99991231'),
('biayajabatanreg', '9030', '20000101', '99991231'),
('biayajabatanirreg', '9031', '20000101', '99991231'),
('regtaxableincome', '9032', '20000101', '99991231'),
('irregtaxableincome', '9033', '20000101', '99991231'),
('annregincome', '9040', '20000101', '99991231'),
('anntotincome', '9041', '20000101', '99991231'),
('ptkp', '9042', '20000101', '99991231'),
('anntaxablencometot', '9043', '20000101', '99991231'),
('anntaxableincomereg', '9044', '20000101', '99991231'),
('anntottax', '9050', '20000101', '99991231'),
('annregtax', '9051', '20000101', '99991231'),
('prevawalthnregulartax', '9052', '20000101', '99991231'),
('prevawalthnirregulartax', '9053', '20000101', '99991231'),
('previousregulartax', '9054', '20000101', '99991231'),
('previousirregulartax', '9055', '20000101', '99991231'),
('monthiregtax', '9060', '20000101', '99991231'),
('monthregtax', '9061', '20000101', '99991231'),
('monthtax', '9062', '20000101', '99991231'),
('netincome', '9070', '20000101', '99991231'),
('othdeducttot', '9071', '20000101', '99991231'),
('takehomepay', '9072', '20000101', '99991231'),
('encryptpayroll', '1', '20000101', '99991231'), ('convtypecurrhrpay', 'M', '20000101', '99991231'),
('defcurrpayroll', 'IDR', '20000101', '99991231'), ('hr_py_tax_rounding_decimal', '0', '20000101', '99991231'),
('hr_py_tax_rounding_direction', 'D', '20000101', '99991231'), ('taxroundingdecimal', '3', '20000101', '99991231'),
('taxroundingdirection', 'D', '20000101', '99991231'), ('wdayflag', 'WORK', '20000101', '99991231'),
('empstatterminatecode', '9', '20000101', '99991231'), ('baseproratefixcd', '30', '20000101', '99991231'),
('baseproratefixwd', '22', '20000101', '99991231'), ('emailcodepa0012', '0010', '20000101', '99991231'),
('emailparam', '1', '20000101', '99991231'), ('emailsubject', 'Payroll processed', '20000101', '99991231'),
('emailbody', 'The payroll of @PayrollGroup for period @Period has been processed by @User.', '20000101', '99991231');
INSERT INTO SUSERGENERALDATA (UserName, Email, EmployeeID) VALUES ('ADMIN', 'payroll.admin@example.com', '');

INSERT INTO PHRPYPGRUP (PayrollGroup, StartDate, EndDate, PayrollGroupDescription, PayrollPeriod, PayrollDate) VALUES
('MONTHLY', '20000101', '99991231', 'Monthly staff', 'period_01', '25');
INSERT INTO PHRPYPGCTRL (PayrollGroup, PayrollControlStatus, PayrollPeriod, RetroLimitation, Notes, CreateBy, CreateDate, ChangeBy, ChangeDate) VALUES
('MONTHLY', 'S', '202401', '202401', '', 'ADMIN', '20240101080000', 'ADMIN', '20240101080000');
INSERT INTO PHRPA0001 (EmployeeID, StartDate, EndDate, FullName) VALUES
('20000001', '20200101', '99991231', 'Andi Pratama'), ('20000002', '20200101', '99991231', 'Dewi Lestari'),
('20000003', '20240115', '99991231', 'Rudi Hartono');
INSERT INTO PHRPA0002 (EmployeeID, StartDate, EndDate, CompanyID, EmployeeArea, EmployeeOffice, EmployeeType, EmployeeSubType,
  EmployeeStatus, PayrollGroup, TaxOffice, EmploymentTypeKey, ReasonForMovement) VALUES
('20000001', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000002', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000003', '20240115', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', '01');
INSERT INTO PHRPA0003 (EmployeeID, StartDate, EndDate, PayrollType, PayrollArea, PayrollClass, PayrollGrade, TaxStatus, GradeType, Grade) VALUES
('20000001', '20200101', '99991231', '01', 'JKT', 'A', '03', 'K/1', 'G1', '3'),
('20000002', '20200101', '99991231', '01', 'JKT', 'A', '02', 'TK/0', 'G1', '2'),
('20000003', '20240115', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1');
INSERT INTO PHRPA0015 (EmployeeID, EmployeeStatus, CorrectStatus, RetroDate, PaymentUpTo) VALUES
('20000001', '1', '', '', '202312'), ('20000002', '1', '', '', '202312'), ('20000003', '1', '', '', '');
INSERT INTO PHRPA0004 (EmployeeID, StartDate, EndDate, WageType, Amount, Number, Currency) VALUES
('20000001', '20200101', '99991231', '1001', TO_BASE64('10000000'), 1, 'IDR'),
('20000001', '20200101', '99991231', '1201', TO_BASE64('0'), 20, 'IDR'),
('20000001', '20200101', '99991231', '1202', TO_BASE64('0'), 1, 'IDR'),
('20000002', '20200101', '99991231', '1001', TO_BASE64('6000000'), 1, 'IDR'),
('20000002', '20200101', '99991231', '1201', TO_BASE64('0'), 20, 'IDR'),
('20000002', '20200101', '99991231', '1202', TO_BASE64('0'), 1, 'IDR'),
('20000003', '20240115', '99991231', '1001', TO_BASE64('8000000'), 1, 'IDR'),
('20000003', '20240115', '99991231', '1201', TO_BASE64('0'), 12, 'IDR'),
('20000003', '20240115', '99991231', '1202', TO_BASE64('0'), 1, 'IDR');
INSERT INTO PHRPA0016 (EmployeeID, StartDate, EndDate, OvertimeType, StartTime, EndTime, DayType, Duration) VALUES
('20000001', '20240110', '20240110', 'A', '1700', '2000', 'WD', '3');
INSERT INTO PHRPA0025 (EmployeeID, StartDate, EndDate, WorkScheduleType) VALUES
('20000001', '20200101', '99991231', 'NORM'), ('20000002', '20200101', '99991231', 'NORM'), ('20000003', '20240115', '99991231', 'NORM');
INSERT INTO PHRPA0022 (EmployeeID, StartDate, EndDate, BenefitType, InactiveEmployee, BasicPayBenefit, AEBEN) VALUES
('20000001', '20200101', '99991231', 'BPJSKES', '', 'X', 'KES'), ('20000002', '20200101', '99991231', 'BPJSKES', '', 'X', 'KES'),
('20000003', '20240115', '99991231', 'BPJSKES', '', 'X', 'KES');
-- end of PY.PayrollExecution sample data

-- PayrollExecution.PayrollRunExecution (RunningPayroll) on pay group MONTHLY above: what this class reads besides.
-- Take-home pay is rounded to 1,000 (THPR). The tax groups follow the Taxable flags above: 1001, 1201, 1202 and 1401
-- count as regular gross income, the overtime 1301/1302 as non-taxable income (in the net pay, not in the gross); 1401
-- takes both BPJS Kesehatan shares the class computes on base 8001 (PHBECODE KES). The benefit rows,
-- one per employee and enrolment: 4% employer and 1% employee of 8001, the base capped at 12,000,000 (F) and raised
-- to the regional minimum wage of the office (U: JKT 5,067,381), rounded down. Employee type 1 deducts functional
-- cost (tax treatment 0). The 2024 monthly rates by tax category, an excerpt up to 26,000,000 a month. The overtime
-- brackets apply on work days (eligibility formulas).
UPDATE PHRPYCU0300 SET wt_group = '5', IG_senin = 1 WHERE WageTypeDefinition IN ('1001', '1201', '1202', '1401');
UPDATE PHRPYCU0300 SET wt_group = '7', IG_senin = 1 WHERE WageTypeDefinition IN ('1301', '1302');
UPDATE PHRPYCU0300 SET PHBECODE = 'KES' WHERE WageTypeDefinition = '8001';
UPDATE PHRPYCU0300 SET WageType = '8001' WHERE WageTypeDefinition = '1401';
UPDATE PHRPYCU0305 SET StartDate = '20000101', EndDate = '99991231' WHERE WageTypeCum = '8001';
INSERT INTO PHRPYCU0307 (PayrollParam, Value, StartDate, EndDate) VALUES
('takehomepayrounding', 'THPR', '20000101', '99991231'), ('takehomepayroundingamount', '1000', '20000101', '99991231');
UPDATE PCMEPEMPTYP SET TaxTreatment = '0' WHERE TmpKey = 'PERM';
UPDATE PHRPA0015 SET ViewIdx = '4', ViewCount = '1' WHERE EmployeeID IN ('20000001', '20000002', '20000003');
INSERT INTO PHRPYBENCAL (AEBEN, StartDate, EndDate, Pernr, ADate, PHSDCODE, PHBCODE, PHBECODE, EmployerPercentage,
  EmployeePercentage, MaxType, `MaxValue`, MinType, MinValue, Rounding) VALUES
('', '20000101', '99991231', '20000001', '20200101', 'BPJSKES', 'KES', 'KES', 4, 1, 'F', 12000000, 'U', 0, 'D'),
('', '20000101', '99991231', '20000002', '20200101', 'BPJSKES', 'KES', 'KES', 4, 1, 'F', 12000000, 'U', 0, 'D'),
('', '20000101', '99991231', '20000003', '20240115', 'BPJSKES', 'KES', 'KES', 4, 1, 'F', 12000000, 'U', 0, 'D');
INSERT INTO PHRPYMWR (MinimumWageRegional, StartDate, EndDate, MinWageRegionalAmount, WorkStatus) VALUES
('JKT', '20240101', '99991231', 5067381, '01');
UPDATE PHRPYCU0302 SET TaxCategory = 'A' WHERE TaxStatus IN ('TK/0', 'TK/1', 'K/0');
UPDATE PHRPYCU0302 SET TaxCategory = 'B' WHERE TaxStatus IN ('TK/2', 'TK/3', 'K/1', 'K/2');
UPDATE PHRPYCU0302 SET TaxCategory = 'C' WHERE TaxStatus = 'K/3';
INSERT INTO PHRPYTAXPERCENTAGE (TaxCategory, StartDate, EndDate, GrossFrom, GrossTo, TaxPercentage) VALUES
('A', '20240101', '99991231', -1, 5400000, 0), ('A', '20240101', '99991231', 5400000, 5650000, 0.25),
('A', '20240101', '99991231', 5650000, 5950000, 0.5), ('A', '20240101', '99991231', 5950000, 6300000, 0.75),
('A', '20240101', '99991231', 6300000, 6750000, 1), ('A', '20240101', '99991231', 6750000, 7500000, 1.25),
('A', '20240101', '99991231', 7500000, 8550000, 1.5), ('A', '20240101', '99991231', 8550000, 9650000, 1.75),
('A', '20240101', '99991231', 9650000, 10050000, 2), ('A', '20240101', '99991231', 10050000, 10350000, 2.25),
('A', '20240101', '99991231', 10350000, 10700000, 2.5), ('A', '20240101', '99991231', 10700000, 11050000, 3),
('A', '20240101', '99991231', 11050000, 11600000, 3.5), ('A', '20240101', '99991231', 11600000, 12500000, 4),
('A', '20240101', '99991231', 12500000, 13750000, 5), ('A', '20240101', '99991231', 13750000, 15100000, 6),
('A', '20240101', '99991231', 15100000, 16950000, 7), ('A', '20240101', '99991231', 16950000, 19750000, 8),
('A', '20240101', '99991231', 19750000, 24150000, 9), ('A', '20240101', '99991231', 24150000, 26450000, 10),
('B', '20240101', '99991231', -1, 6200000, 0), ('B', '20240101', '99991231', 6200000, 6500000, 0.25),
('B', '20240101', '99991231', 6500000, 6850000, 0.5), ('B', '20240101', '99991231', 6850000, 7300000, 0.75),
('B', '20240101', '99991231', 7300000, 9200000, 1), ('B', '20240101', '99991231', 9200000, 10750000, 1.5),
('B', '20240101', '99991231', 10750000, 11250000, 2), ('B', '20240101', '99991231', 11250000, 11600000, 2.5),
('B', '20240101', '99991231', 11600000, 12600000, 3), ('B', '20240101', '99991231', 12600000, 13600000, 4),
('B', '20240101', '99991231', 13600000, 14950000, 5), ('B', '20240101', '99991231', 14950000, 16400000, 6),
('B', '20240101', '99991231', 16400000, 18450000, 7), ('B', '20240101', '99991231', 18450000, 21850000, 8),
('B', '20240101', '99991231', 21850000, 26000000, 9),
('C', '20240101', '99991231', -1, 6600000, 0), ('C', '20240101', '99991231', 6600000, 6950000, 0.25),
('C', '20240101', '99991231', 6950000, 7350000, 0.5), ('C', '20240101', '99991231', 7350000, 7800000, 0.75),
('C', '20240101', '99991231', 7800000, 8850000, 1), ('C', '20240101', '99991231', 8850000, 9800000, 1.25),
('C', '20240101', '99991231', 9800000, 10950000, 1.5), ('C', '20240101', '99991231', 10950000, 11200000, 1.75),
('C', '20240101', '99991231', 11200000, 12050000, 2), ('C', '20240101', '99991231', 12050000, 12950000, 3),
('C', '20240101', '99991231', 12950000, 14150000, 4), ('C', '20240101', '99991231', 14150000, 15550000, 5),
('C', '20240101', '99991231', 15550000, 17050000, 6), ('C', '20240101', '99991231', 17050000, 19500000, 7),
('C', '20240101', '99991231', 19500000, 22700000, 8), ('C', '20240101', '99991231', 22700000, 26600000, 9);
INSERT INTO PHRPYFORMULA (WageType, FormulaGroup, Formula) VALUES
('1301', 'Eligibility', 'IIF(daytype = ''WD'', 1, 0)'), ('1302', 'Eligibility', 'IIF(daytype = ''WD'', 1, 0)');
-- end of PayrollExecution.PayrollRunExecution sample data

-- issue 11: PY.PayrollExecution (RunningPayroll) on pay group MONTHLY, 202401: one-off payment, generated wage type,
-- deduction and tax subsidy, each on an employee of its own (all TK/0, basic pay 1001 since 2020). 20000021 gets a
-- one-off bonus 5201 of 5,000,000 (PHRPA0005, irregular income); 20000022 a shift allowance 5202 of 1,000,000 that
-- generates 5203 at 25%; 20000023 the cooperative dues 5204, 2% of the basic pay; 20000024 the PPh21 allowance 5205,
-- a net income wage type whose TaxSubsidy is the regular tax of the month (9061), grossed up.
INSERT INTO PHRPYCU0300 (WageTypeDefinition, StartDate, EndDate, IsActive, WTDefinitionDesc, Description, Sequence, GrossupSequence, WageGroup, Type, Regular,
  Taxable, PreTax, Valuation, Overwrite, IsPesangon, TaxSubsidy, Deduction, DeductionPercentage, WageTypeGenerated, WTGeneratedPercentage, TmpKey, WageTypeCode) VALUES
('5201', '20000101', '99991231', 'Y', 'One-off bonus', 'One-off bonus', '015', '', 'I', 'G', 'N', 'Y', 'N', 'M', 'N', 'N', '', '', '', '', 0, '5201', '5201'),
('5202', '20000101', '99991231', 'Y', 'Shift allowance', 'Shift allowance', '016', '', 'I', 'G', 'Y', 'Y', 'N', 'M', 'N', 'N', '', '', '', '5203', 25, '5202', '5202'),
('5203', '20000101', '99991231', 'Y', 'Shift meal supplement', 'Shift meal supplement', '017', '', 'I', 'G', 'Y', 'Y', 'N', 'M', 'N', 'N', '', '', '', '', 0, '5203', '5203'),
('5204', '20000101', '99991231', 'Y', 'Cooperative dues', 'Cooperative dues', '061', '', 'D', 'N', 'Y', 'N', 'N', 'M', 'N', 'N', '', '1001', '2', '', 0, '5204', '5204'),
('5205', '20000101', '99991231', 'Y', 'PPh21 allowance', 'PPh21 allowance', '018', '01', 'I', 'N', 'Y', 'Y', 'N', 'M', 'N', 'N', '9061', '', '', '', 0, '5205', '5205');
INSERT INTO PHRPA0001 (EmployeeID, StartDate, EndDate, FullName) VALUES
('20000021', '20200101', '99991231', 'Bayu Saputra'), ('20000022', '20200101', '99991231', 'Citra Kirana'),
('20000023', '20200101', '99991231', 'Dimas Anggara'), ('20000024', '20200101', '99991231', 'Eka Wulandari');
INSERT INTO PHRPA0002 (EmployeeID, StartDate, EndDate, CompanyID, EmployeeArea, EmployeeOffice, EmployeeType, EmployeeSubType,
  EmployeeStatus, PayrollGroup, TaxOffice, EmploymentTypeKey, ReasonForMovement) VALUES
('20000021', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000022', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000023', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000024', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', '');
INSERT INTO PHRPA0003 (EmployeeID, StartDate, EndDate, PayrollType, PayrollArea, PayrollClass, PayrollGrade, TaxStatus, GradeType, Grade) VALUES
('20000021', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1'), ('20000022', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1'),
('20000023', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1'), ('20000024', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1');
INSERT INTO PHRPA0015 (EmployeeID, EmployeeStatus, CorrectStatus, RetroDate, PaymentUpTo) VALUES
('20000021', '1', '', '', '202312'), ('20000022', '1', '', '', '202312'), ('20000023', '1', '', '', '202312'), ('20000024', '1', '', '', '202312');
INSERT INTO PHRPA0004 (EmployeeID, StartDate, EndDate, WageType, Amount, Number, Currency) VALUES
('20000021', '20200101', '99991231', '1001', TO_BASE64('8000000'), 1, 'IDR'),
('20000022', '20200101', '99991231', '1001', TO_BASE64('7000000'), 1, 'IDR'), ('20000022', '20200101', '99991231', '5202', TO_BASE64('1000000'), 1, 'IDR'),
('20000023', '20200101', '99991231', '1001', TO_BASE64('6000000'), 1, 'IDR'), ('20000023', '20200101', '99991231', '5204', TO_BASE64('0'), 1, 'IDR'),
('20000024', '20200101', '99991231', '1001', TO_BASE64('10000000'), 1, 'IDR'), ('20000024', '20200101', '99991231', '5205', TO_BASE64('0'), 1, 'IDR');
INSERT INTO PHRPA0005 (EmployeeID, StartDate, EndDate, WageType, Amount, Currency) VALUES
('20000021', '20240120', '20240120', '5201', TO_BASE64('5000000'), 'IDR');

-- issue 12: loans, severance tax and retro in PY.PayrollExecution (RunningPayroll), pay group MONTHLY, employees
-- 20000031..20000033 (TK/0). 20000031 (basic pay 7,000,000) has a car loan of 12,000,000, paid to him on 15 January
-- and repaid 1,000,000 principal and 100,000 interest a month: wage types 5301 loan payment (non-taxable income),
-- 5303/5304 principal/interest repaid (deductions), 5305 balance (shown only). 20000032 (basic pay 6,000,000) is
-- paid 120,000,000 severance (5310, IsPesangon) in January, taxed on the severance brackets into 9080 (deduction).
-- 20000033 (basic pay 5,000,000) is the retro case: run January, raise 1001 from January, run February with retro.
INSERT INTO PHRPYCU0300 (WageTypeDefinition, StartDate, EndDate, IsActive, WTDefinitionDesc, Description, Sequence, WageGroup, Type, Regular, Taxable, PreTax, Valuation, Overwrite, IsPesangon, Base, Percentage, Prorate1, ProrateType, ProrateMethod, TmpKey, WageTypeCode) VALUES
('5301', '20000101', '99991231', 'Y', 'Loan payment', 'Loan payment', '531', 'I', 'N', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '5301', '5301'),
('5303', '20000101', '99991231', 'Y', 'Loan repayment, principal', 'Loan repayment, principal', '533', 'D', 'N', 'Y', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '5303', '5303'),
('5304', '20000101', '99991231', 'Y', 'Loan repayment, interest', 'Loan repayment, interest', '534', 'D', 'N', 'Y', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '5304', '5304'),
('5305', '20000101', '99991231', 'Y', 'Loan balance', 'Loan balance', '535', 'B', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '5305', '5305'),
('5310', '20000101', '99991231', 'Y', 'Severance pay', 'Severance pay', '536', 'I', 'G', 'N', 'Y', 'N', 'M', 'N', 'Y', '', 0, 'N', '', '', '5310', '5310');
INSERT INTO PHRPYCU0307 (PayrollParam, Value, StartDate, EndDate) VALUES
('lopaycumwt', '5301', '20000101', '99991231'), ('loprinrepcumwt', '5303', '20000101', '99991231'),
('lointrepcumwt', '5304', '20000101', '99991231'), ('lobalcumwt', '5305', '20000101', '99991231'),
('taxpesangon', '9080', '20000101', '99991231');
INSERT INTO PHRPYCU0301_01 (Sequence, Bracket, BracketRate) VALUES (1, 50000000, 0), (2, 100000000, 5), (3, 500000000, 15), (4, 999999999999, 25);
INSERT INTO PHRPA0001 (EmployeeID, StartDate, EndDate, FullName) VALUES
('20000031', '20200101', '99991231', 'Sari Wulandari'), ('20000032', '20200101', '99991231', 'Bambang Susilo'),
('20000033', '20200101', '99991231', 'Putri Anggraini');
INSERT INTO PHRPA0002 (EmployeeID, StartDate, EndDate, CompanyID, EmployeeArea, EmployeeOffice, EmployeeType, EmployeeSubType,
  EmployeeStatus, PayrollGroup, TaxOffice, EmploymentTypeKey, ReasonForMovement) VALUES
('20000031', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000032', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000033', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', '');
INSERT INTO PHRPA0003 (EmployeeID, StartDate, EndDate, PayrollType, PayrollArea, PayrollClass, PayrollGrade, TaxStatus, GradeType, Grade) VALUES
('20000031', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1'),
('20000032', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1'),
('20000033', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1');
INSERT INTO PHRPA0015 (EmployeeID, EmployeeStatus, CorrectStatus, RetroDate, PaymentUpTo) VALUES
('20000031', '1', '', '', '202312'), ('20000032', '1', '', '', '202312'), ('20000033', '1', '', '', '202312');
INSERT INTO PHRPA0004 (EmployeeID, StartDate, EndDate, WageType, Amount, Number, Currency) VALUES
('20000031', '20200101', '99991231', '1001', TO_BASE64('7000000'), 1, 'IDR'),
('20000032', '20200101', '99991231', '1001', TO_BASE64('6000000'), 1, 'IDR'),
('20000032', '20240101', '20240131', '5310', TO_BASE64('120000000'), 1, 'IDR'),
('20000033', '20200101', '99991231', '1001', TO_BASE64('5000000'), 1, 'IDR');
INSERT INTO PHRPA0025 (EmployeeID, StartDate, EndDate, WorkScheduleType) VALUES
('20000031', '20200101', '99991231', 'NORM'), ('20000032', '20200101', '99991231', 'NORM'), ('20000033', '20200101', '99991231', 'NORM');
INSERT INTO PHRPA0032 (EmployeeID, StartDate, EndDate, HeaderSequence, RepaymentType, Notes, LoanType, AgreementNumber, ApprovalDate, Currency, Amount) VALUES
('20000031', '20240101', '20241231', '1', 'M', 'Car loan', 'CAR', 'L-2024-001', '20231220', 'IDR', 12000000);
INSERT INTO PHRPA0033 (EmployeeID, StartDate, EndDate, HeaderSequence, Sequence, PaymentType, Currency, Amount, Notes) VALUES
('20000031', '20240115', '20240115', '1', '1', '01', 'IDR', 12000000, 'Disbursement');
INSERT INTO PHRPA0035 (EmployeeID, StartDate, EndDate, HeaderSequence, Sequence, Period, Principal, Interest, Repayment, Balance) VALUES
('20000031', '20240101', '20240131', '1', '1', '202401', 1000000, 100000, 1100000, 11000000),
('20000031', '20240201', '20240229', '1', '2', '202402', 1000000, 90000, 1090000, 10000000);
-- end of issue 12 sample data

-- issue 10: PY.PayrollExecution on ordinary input, pay group MONTHLY (tests/PayrollRunFixesTests.cs). Employees, all TK/0 and
-- permanent: 20000011 (basic pay 20,000,000, for a February run after January), 20000012 (basic pay 15,000,000 to 14
-- January, 16,000,000 from 15 January), 20000013 (12,400,000; on 21 January to status 5, on leave, not a payroll
-- status), 20000014 (17,300,000; 4 hours of overtime on Saturday 6 January), 20000015 (hired 15 January; meal
-- allowance 5151 of 2,200,000 prorated by work days on the fixed base of 22, a day record of his own making Monday
-- 29 January a day off; 25 January a company holiday), 20000016 (hired 15 January; basic pay 9,300,000 and benefit B10:
-- 4% / 1% of the base 5160, prorated by calendar days). User PAYROLL10 has no e-mail of its own: SendEmail falls back to
-- the newest e-mail contact row (PHRPA0012, type 0010) of its employee 20000019. Wage types: 5111 overtime on an off day
-- (I3: 1.1561% of 8001 an hour), 5151 meal allowance, 5160 benefit base, 5161 / 5162 benefit B10 (employer / employee).
INSERT INTO PCMEPEMPSTAT (EmployeeStatus, Payroll, NatureOfEmployment) VALUES ('5', '0', 'C');
INSERT INTO PHRTMPUBHOL (PublicHoliday, PublicHolidayDesc, Fixed, `Date`, StartDate, EndDate) VALUES
('H10', 'Company holiday', '', '20240125', '20240101', '20241231');
INSERT INTO PHRPYCU0300 (WageTypeDefinition, StartDate, EndDate, IsActive, WTDefinitionDesc, Description, Sequence, WageGroup, Type, Regular, Taxable, PreTax, Valuation, Overwrite, IsPesangon, Base, Percentage, Prorate1, ProrateType, ProrateMethod, TmpKey, WageTypeCode) VALUES
('5111', '20000101', '99991231', 'Y', 'Overtime, off day', 'Overtime, off day', '042', 'I', 'C', 'Y', 'N', 'N', 'I3', 'N', 'N', '8001', 1.1561, 'N', '', '', '5111', '5111'),
('5151', '20000101', '99991231', 'Y', 'Meal allowance', 'Meal allowance', '025', 'I', 'G', 'Y', 'Y', 'N', 'M', 'N', 'N', '', 0, 'Y', 'WD', 'C', '5151', '5151'),
('5160', '20000101', '99991231', 'Y', 'Base of benefit B10', 'Base of benefit B10', '081', 'B', 'S', 'N', 'N', 'N', 'M', 'N', 'N', '', 0, 'N', '', '', '5160', '5160'),
('5161', '20000101', '99991231', 'Y', 'Benefit B10 allowance', 'Benefit B10 allowance', '052', 'I', 'G', 'Y', 'Y', 'N', 'B', 'N', 'N', '', 0, 'Y', 'CD', 'A', '5161', '5161'),
('5162', '20000101', '99991231', 'Y', 'Benefit B10 contribution', 'Benefit B10 contribution', '062', 'D', 'N', 'Y', 'N', 'N', 'B', 'N', 'N', '', 0, 'Y', 'CD', 'A', '5162', '5162');
INSERT INTO PHRPYOTBRACKET (WageType, WorkScheduleType, DayType, OvertimeMinimum, OvertimeMaximum, IntervalLow, IntervalHigh) VALUES
('5111', 'NORM', 'OFF', '1', '99', '', '');
INSERT INTO PHRPYBENTYPE (AEBEN, Description) VALUES ('B10', 'Benefit of issue 10');
INSERT INTO PHRPYBENCAL (AEBEN, StartDate, EndDate, NoPayroll, CancelPayroll, NWTPeranusahaan, NWTPsrhaan, NWTKaryawan,
  EmployerPercentage, EmployeePercentage, MaxType, `MaxValue`, MinType, MinValue, Rounding) VALUES
('B10', '20000101', '99991231', '', '', '5160', '5161', '5162', 4, 1, '', 0, '', 0, 'D');
INSERT INTO PHRPA0001 (EmployeeID, StartDate, EndDate, FullName) VALUES
('20000011', '20200101', '99991231', 'Bayu Nugroho'), ('20000012', '20200101', '99991231', 'Citra Kusuma'),
('20000013', '20200101', '99991231', 'Eko Saputra'), ('20000014', '20200101', '99991231', 'Fitri Handayani'),
('20000015', '20240115', '99991231', 'Gilang Ramadhan'), ('20000016', '20240115', '99991231', 'Hana Permata'),
('20000019', '20200101', '99991231', 'Indra Wijaya');
INSERT INTO PHRPA0002 (EmployeeID, StartDate, EndDate, CompanyID, EmployeeArea, EmployeeOffice, EmployeeType, EmployeeSubType,
  EmployeeStatus, PayrollGroup, TaxOffice, EmploymentTypeKey, ReasonForMovement) VALUES
('20000011', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000012', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000013', '20200101', '20240120', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000013', '20240121', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '5', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000014', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000015', '20240115', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', '01'),
('20000016', '20240115', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', '01');
INSERT INTO PHRPA0003 (EmployeeID, StartDate, EndDate, PayrollType, PayrollArea, PayrollClass, PayrollGrade, TaxStatus, GradeType, Grade) VALUES
('20000011', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1'),
('20000012', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1'),
('20000013', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1'),
('20000014', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1'),
('20000015', '20240115', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1'),
('20000016', '20240115', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1');
INSERT INTO PHRPA0015 (EmployeeID, EmployeeStatus, CorrectStatus, RetroDate, PaymentUpTo) VALUES
('20000011', '1', '', '', ''), ('20000012', '1', '', '', ''), ('20000013', '1', '', '', ''),
('20000014', '1', '', '', ''), ('20000015', '1', '', '', ''), ('20000016', '1', '', '', '');
INSERT INTO PHRPA0004 (EmployeeID, StartDate, EndDate, WageType, Amount, Number, Currency) VALUES
('20000011', '20200101', '99991231', '1001', TO_BASE64('20000000'), 1, 'IDR'),
('20000012', '20200101', '20240114', '1001', TO_BASE64('15000000'), 1, 'IDR'),
('20000012', '20240115', '99991231', '1001', TO_BASE64('16000000'), 1, 'IDR'),
('20000013', '20200101', '99991231', '1001', TO_BASE64('12400000'), 1, 'IDR'),
('20000014', '20200101', '99991231', '1001', TO_BASE64('17300000'), 1, 'IDR'),
('20000015', '20240115', '99991231', '5151', TO_BASE64('2200000'), 1, 'IDR'),
('20000016', '20240115', '99991231', '1001', TO_BASE64('9300000'), 1, 'IDR'),
('20000016', '20240115', '99991231', '5160', TO_BASE64('9300000'), 1, 'IDR');
INSERT INTO PHRPA0016 (EmployeeID, StartDate, EndDate, OvertimeType, StartTime, EndTime, DayType, Duration) VALUES
('20000014', '20240106', '20240106', 'A', '0800', '1200', 'OFF', '4');
INSERT INTO PHRPA0025 (EmployeeID, StartDate, EndDate, WorkScheduleType) VALUES
('20000011', '20200101', '99991231', 'NORM'), ('20000012', '20200101', '99991231', 'NORM'), ('20000013', '20200101', '99991231', 'NORM'),
('20000014', '20200101', '99991231', 'NORM'), ('20000015', '20240115', '99991231', 'NORM'), ('20000016', '20240115', '99991231', 'NORM');
INSERT INTO PHRPA0125 (EmployeeID, StartDate, EndDate, DayType) VALUES ('20000015', '20240129', '20240129', 'OFF');
INSERT INTO PHRPA0022 (EmployeeID, StartDate, EndDate, BenefitType, InactiveEmployee, BasicPayBenefit, AEBEN) VALUES
('20000016', '20240115', '99991231', 'B10', '', 'X', 'B10');
INSERT INTO SUSERGENERALDATA (UserName, Email, EmployeeID) VALUES ('PAYROLL10', '', '20000019');
INSERT INTO PHRPA0012 (EmployeeID, StartDate, EndDate, CommunicationType, Email) VALUES
('20000019', '20200101', '20231231', '0010', 'indra.old@example.com'), ('20000019', '20240101', '99991231', '0010', 'indra.wijaya@example.com');
-- end of issue 10

-- issue 13: PayrollExecution.PayrollRunExecution, the income steps and the cumulation per wage type, on pay group
-- MONTHLY with employees 20000041..20000048 (TK/0, grade 01, basic pay 1001; the base 8001 is their 1001).
-- 20000041 (10,000,000) is enrolled in BPJS Kesehatan: two lines of 1401 a month, one cumulation of their sum.
-- 20000042 has one-off payments 5411 (PHRPA0005) of 600,000 and 400,000 in January and 500,000 in February.
-- 20000043 is absent 5 days (U54: unpaid leave 5431, 5% of 8001 a day, deducted); 20000044 has three attendances in
-- January and one in February (A54: attendance allowance 5421, 1% of 8001 a day); 20000045 has a special date
-- (D54: 20 January, a long-service award 5441, 50% of 8001, irregular); 20000046's meal allowance 5451 (1,000,000)
-- generates 5452 at 20%; 20000047's tax allowance 5461 (net, 0) bears the month's tax 9062 (gross-up). 20000048 (issue 18)
-- is absent 30 January to 2 February (U54, 4 days, taken in January, where it starts) and 22 to 24 January with no count
-- (no line).
INSERT INTO PHRPYCU0300 (WageTypeDefinition, StartDate, EndDate, IsActive, WTDefinitionDesc, Description, Sequence, WageGroup, Type, Regular,
  Taxable, PreTax, Valuation, Overwrite, IsPesangon, Base, Percentage, WageTypeGenerated, WTGeneratedPercentage, TaxSubsidy, GrossupSequence,
  wt_group, IG_regIrreg, IG_senin, IG_alasanPajak, TmpKey, WageTypeCode) VALUES
('5411', '20000101', '99991231', 'Y', 'One-off bonus', 'One-off bonus', '541', 'I', 'G', 'N', 'Y', 'N', 'M', 'N', 'N', '', 0, '', 0, '', '', '5', 1, 1, 0, '5411', '5411'),
('5421', '20000101', '99991231', 'Y', 'Attendance allowance', 'Attendance allowance', '542', 'I', 'G', 'Y', 'Y', 'N', 'I3', 'N', 'N', '8001', 1, '', 0, '', '', '5', 0, 1, 0, '5421', '5421'),
('5431', '20000101', '99991231', 'Y', 'Unpaid leave', 'Unpaid leave', '543', 'D', 'N', 'Y', 'N', 'N', 'I3', 'N', 'N', '8001', 5, '', 0, '', '', '2', 0, 0, 0, '5431', '5431'),
('5441', '20000101', '99991231', 'Y', 'Long-service award', 'Long-service award', '544', 'I', 'G', 'N', 'Y', 'N', 'I3', 'N', 'N', '8001', 50, '', 0, '', '', '5', 1, 1, 0, '5441', '5441'),
('5451', '20000101', '99991231', 'Y', 'Meal allowance', 'Meal allowance', '545', 'I', 'G', 'Y', 'Y', 'N', 'M', 'N', 'N', '', 0, '5452', 20, '', '', '5', 0, 1, 0, '5451', '5451'),
('5452', '20000101', '99991231', 'Y', 'Meal allowance supplement', 'Meal allowance supplement', '546', 'I', 'G', 'Y', 'Y', 'N', 'M', 'N', 'N', '', 0, '', 0, '', '', '5', 0, 1, 0, '5452', '5452'),
('5461', '20000101', '99991231', 'Y', 'Tax allowance', 'Tax allowance', '547', 'I', 'N', 'Y', 'Y', 'N', 'M', 'N', 'N', '', 0, '', 0, '9062', '01', '5', 0, 1, 1, '5461', '5461');
INSERT INTO PHRPA0001 (EmployeeID, StartDate, EndDate, FullName) VALUES
('20000041', '20200101', '99991231', 'Budi Santoso'), ('20000042', '20200101', '99991231', 'Citra Wulandari'),
('20000043', '20200101', '99991231', 'Eko Saputra'), ('20000044', '20200101', '99991231', 'Fitri Handayani'),
('20000045', '20200101', '99991231', 'Gilang Ramadhan'), ('20000046', '20200101', '99991231', 'Hana Permata'),
('20000047', '20200101', '99991231', 'Indra Kusuma'), ('20000048', '20200101', '99991231', 'Joko Prasetyo');
INSERT INTO PHRPA0002 (EmployeeID, StartDate, EndDate, CompanyID, EmployeeArea, EmployeeOffice, EmployeeType, EmployeeSubType,
  EmployeeStatus, PayrollGroup, TaxOffice, EmploymentTypeKey, ReasonForMovement)
SELECT EmployeeID, '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', '' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000041' AND '20000048';
INSERT INTO PHRPA0003 (EmployeeID, StartDate, EndDate, PayrollType, PayrollArea, PayrollClass, PayrollGrade, TaxStatus, GradeType, Grade)
SELECT EmployeeID, '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000041' AND '20000048';
INSERT INTO PHRPA0015 (EmployeeID, EmployeeStatus, CorrectStatus, RetroDate, PaymentUpTo, ViewIdx, ViewCount)
SELECT EmployeeID, '1', '', '', '202312', '4', '1' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000041' AND '20000048';
INSERT INTO PHRPA0004 (EmployeeID, StartDate, EndDate, WageType, Amount, Number, Currency) VALUES
('20000041', '20200101', '99991231', '1001', TO_BASE64('10000000'), 1, 'IDR'), ('20000042', '20200101', '99991231', '1001', TO_BASE64('6000000'), 1, 'IDR'),
('20000043', '20200101', '99991231', '1001', TO_BASE64('6000000'), 1, 'IDR'), ('20000044', '20200101', '99991231', '1001', TO_BASE64('6000000'), 1, 'IDR'),
('20000045', '20200101', '99991231', '1001', TO_BASE64('6000000'), 1, 'IDR'), ('20000046', '20200101', '99991231', '1001', TO_BASE64('6000000'), 1, 'IDR'),
('20000046', '20200101', '99991231', '5451', TO_BASE64('1000000'), 1, 'IDR'), ('20000047', '20200101', '99991231', '1001', TO_BASE64('8000000'), 1, 'IDR'),
('20000047', '20200101', '99991231', '5461', TO_BASE64('0'), 1, 'IDR'),
('20000048', '20200101', '99991231', '1001', TO_BASE64('6000000'), 1, 'IDR');
INSERT INTO PHRPA0022 (EmployeeID, StartDate, EndDate, BenefitType, InactiveEmployee, BasicPayBenefit, AEBEN) VALUES
('20000041', '20200101', '99991231', 'BPJSKES', '', 'X', 'KES');
INSERT INTO PHRPYBENCAL (AEBEN, StartDate, EndDate, Pernr, ADate, PHSDCODE, PHBCODE, PHBECODE, EmployerPercentage,
  EmployeePercentage, MaxType, `MaxValue`, MinType, MinValue, Rounding) VALUES
('', '20000101', '99991231', '20000041', '20200101', 'BPJSKES', 'KES', 'KES', 4, 1, 'F', 12000000, 'U', 0, 'D');
INSERT INTO PHRPA0005 (EmployeeID, StartDate, EndDate, WageType, Amount, Number, Currency) VALUES
('20000042', '20240115', '20240115', '5411', TO_BASE64('600000'), 1, 'IDR'), ('20000042', '20240125', '20240125', '5411', TO_BASE64('400000'), 1, 'IDR'),
('20000042', '20240215', '20240215', '5411', TO_BASE64('500000'), 1, 'IDR');
INSERT INTO PHRPA0018 (EmployeeID, StartDate, EndDate, AbsenceType, TotalAbsenceTaken) VALUES ('20000043', '20240108', '20240112', 'U54', '5'),
('20000048', '20240130', '20240202', 'U54', '4'), ('20000048', '20240122', '20240124', 'U54', '');
INSERT INTO PHRPA0019 (EmployeeID, StartDate, EndDate, AttendanceType) VALUES ('20000044', '20240105', '20240105', 'A54'),
('20000044', '20240112', '20240112', 'A54'), ('20000044', '20240119', '20240119', 'A54'), ('20000044', '20240202', '20240202', 'A54');
INSERT INTO PHRPA0039 (EmployeeID, StartDate, EndDate, DateType, Date) VALUES ('20000045', '20200101', '99991231', 'D54', '20240120');
INSERT INTO PHRPYCU0310 (DateType, WageTypeGenerated, StartDate, EndDate) VALUES ('D54', '5441', '20240101', '99991231');
INSERT INTO PHRPYCU0311 (TableReference, TimeManagementType, WageTypeGenerated, StartDate, EndDate) VALUES
('PHRPA0019', 'A54', '5421', '20240101', '99991231'), ('PHRPA0018', 'U54', '5431', '20240101', '99991231');
-- end of issue 13 sample data

-- issue 14: PayrollExecution.PayrollRunExecution, severance tax and retro, on pay group MONTHLY (employees 20000051..20000053).
-- 20000051 (TK/0) leaves with a severance 5501 of 150,000,000 (gross, taxable) and 5503 of 10,000,000 (not taxable) in
-- 01/2024; 20000053 (TK/0) with a net severance 5502 of 150,000,000 (the employer bears its tax). The severance tax
-- (TAXPESANGON 9080, deducted from take-home pay only: IG_alasanPajak 0, no pre-tax deduction) is taken by the severance
-- brackets PHRPYCU0301_01 (up to 50,000,000 0%, to 100,000,000 5%, to 500,000,000 15%, above 25%); the net severance gets
-- it back as tax allowance (TAXALLOWANCEPESANGON 9081). Severance is tax group '0' (in total income, not in the gross of
-- PPh21). 20000052 (TK/0, basic pay 7,000,000) is the retro case: run 01/2024, raise 1001 to 8,000,000 from 1 January
-- with RetroDate 20240101, move the control to 202402 and run 02/2024 (README).
INSERT INTO PHRPYCU0300 (WageTypeDefinition, StartDate, EndDate, IsActive, WTDefinitionDesc, Description, Sequence, WageGroup, Type, Regular, Taxable, PreTax, Valuation, Overwrite, IsPesangon, Base, Percentage, Prorate1, ProrateType, ProrateMethod, TmpKey, WageTypeCode, wt_group, IG_alasanPajak) VALUES
('5501', '20000101', '99991231', 'Y', 'Severance pay', 'Severance pay', '085', 'I', 'G', 'N', 'Y', 'N', 'M', 'N', 'Y', '', 0, 'N', '', '', '5501', '5501', '0', 0),
('5502', '20000101', '99991231', 'Y', 'Severance pay, net', 'Severance pay, net', '086', 'I', 'N', 'N', 'Y', 'N', 'M', 'N', 'Y', '', 0, 'N', '', '', '5502', '5502', '0', 1),
('5503', '20000101', '99991231', 'Y', 'Compensation of rights', 'Compensation of rights', '087', 'I', 'G', 'N', 'N', 'N', 'M', 'N', 'Y', '', 0, 'N', '', '', '5503', '5503', '0', 0),
('9080', '20000101', '99991231', 'Y', 'Severance tax', 'Severance tax', '980', 'D', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9080', '9080', '2', 0),
('9081', '20000101', '99991231', 'Y', 'Severance tax allowance', 'Severance tax allowance', '981', 'I', 'S', 'N', 'N', 'N', 'S', 'N', 'N', '', 0, 'N', '', '', '9081', '9081', '0', 1);
-- The severance tax 9080, the parameter taxpesangon and the severance brackets are issue 12's rows above.
INSERT INTO PHRPYCU0307 (PayrollParam, Value, StartDate, EndDate) VALUES
('taxallowancepesangon', '9081', '20000101', '99991231');
INSERT INTO PHRPA0001 (EmployeeID, StartDate, EndDate, FullName) VALUES
('20000051', '20200101', '99991231', 'Sari Wulandari'), ('20000052', '20200101', '99991231', 'Budi Santoso'),
('20000053', '20200101', '99991231', 'Agus Salim');
INSERT INTO PHRPA0002 (EmployeeID, StartDate, EndDate, CompanyID, EmployeeArea, EmployeeOffice, EmployeeType, EmployeeSubType,
  EmployeeStatus, PayrollGroup, TaxOffice, EmploymentTypeKey, ReasonForMovement) VALUES
('20000051', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000052', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000053', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', '');
INSERT INTO PHRPA0003 (EmployeeID, StartDate, EndDate, PayrollType, PayrollArea, PayrollClass, PayrollGrade, TaxStatus, GradeType, Grade) VALUES
('20000051', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1'),
('20000052', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1'),
('20000053', '20200101', '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1');
INSERT INTO PHRPA0015 (EmployeeID, EmployeeStatus, CorrectStatus, RetroDate, PaymentUpTo, ViewIdx, ViewCount) VALUES
('20000051', '1', '', '', '202312', '4', '1'), ('20000052', '1', '', '', '202312', '4', '1'), ('20000053', '1', '', '', '202312', '4', '1');
INSERT INTO PHRPA0004 (EmployeeID, StartDate, EndDate, WageType, Amount, Number, Currency) VALUES
('20000051', '20200101', '99991231', '1001', TO_BASE64('6000000'), 1, 'IDR'),
('20000051', '20240101', '20240131', '5501', TO_BASE64('150000000'), 1, 'IDR'),
('20000051', '20240101', '20240131', '5503', TO_BASE64('10000000'), 1, 'IDR'),
('20000052', '20200101', '99991231', '1001', TO_BASE64('7000000'), 1, 'IDR'),
('20000053', '20200101', '99991231', '1001', TO_BASE64('6000000'), 1, 'IDR'),
('20000053', '20240101', '20240131', '5502', TO_BASE64('150000000'), 1, 'IDR');
INSERT INTO PHRPA0025 (EmployeeID, StartDate, EndDate, WorkScheduleType) VALUES
('20000051', '20200101', '99991231', 'NORM'), ('20000052', '20200101', '99991231', 'NORM'), ('20000053', '20200101', '99991231', 'NORM');
-- end of issue 14 sample data

-- issues 22, 23 and 24: PY.PayrollExecution on pay group MONTHLY (tests/PayrollRunFixesTests.cs), employees TK/0 since
-- 2020. 20000061 (basic pay 6,200,000) has benefit BH1 (4% / 1% of the base 5601, prorated by calendar days) and a
-- status row of his own from 22 January, which the benefit leaves out (10 of 31 days); 20000062 (basic pay 4,000,000)
-- has benefit BH2 on the base 5601 with a fixed minimum of 5,000,000; 20000063 (basic pay 5,000,000) has a January line
-- paid in the February run (PHRPYTR0300/0301, pay month 01, run month 02) and a cumulation of December 2023 run in
-- January 2024. Wage types: 5601 benefit base, 5602 / 5603 benefit BH1, 5604 / 5605 benefit BH2 (employer / employee).
INSERT INTO PCMEPEMPSTAT (EmployeeStatus, Payroll, EmployeeID, StartDate, EndDate) VALUES ('H1', '1', '20000061', '20240122', '20240131');
INSERT INTO PHRPYCU0300 (WageTypeDefinition, StartDate, EndDate, IsActive, WTDefinitionDesc, Description, Sequence, WageGroup, Type, Regular, Taxable, PreTax, Valuation, Overwrite, IsPesangon, Base, Percentage, Prorate1, ProrateType, ProrateMethod, TmpKey, WageTypeCode) VALUES
('5601', '20000101', '99991231', 'Y', 'Base of benefits BH1 and BH2', 'Base of benefits BH1 and BH2', '081', 'B', 'S', 'N', 'N', 'N', 'M', 'N', 'N', '', 0, 'N', '', '', '5601', '5601'),
('5602', '20000101', '99991231', 'Y', 'Benefit BH1 allowance', 'Benefit BH1 allowance', '052', 'I', 'G', 'Y', 'Y', 'N', 'B', 'N', 'N', '', 0, 'Y', 'CD', 'A', '5602', '5602'),
('5603', '20000101', '99991231', 'Y', 'Benefit BH1 contribution', 'Benefit BH1 contribution', '062', 'D', 'N', 'Y', 'N', 'N', 'B', 'N', 'N', '', 0, 'Y', 'CD', 'A', '5603', '5603'),
('5604', '20000101', '99991231', 'Y', 'Benefit BH2 allowance', 'Benefit BH2 allowance', '052', 'I', 'G', 'Y', 'Y', 'N', 'B', 'N', 'N', '', 0, 'N', '', '', '5604', '5604'),
('5605', '20000101', '99991231', 'Y', 'Benefit BH2 contribution', 'Benefit BH2 contribution', '062', 'D', 'N', 'Y', 'N', 'N', 'B', 'N', 'N', '', 0, 'N', '', '', '5605', '5605');
INSERT INTO PHRPYBENTYPE (AEBEN, Description) VALUES ('BH1', 'Benefit BH1'), ('BH2', 'Benefit BH2');
INSERT INTO PHRPYBENCAL (AEBEN, StartDate, EndDate, NoPayroll, CancelPayroll, NWTPeranusahaan, NWTPsrhaan, NWTKaryawan,
  EmployerPercentage, EmployeePercentage, MaxType, `MaxValue`, MinType, MinValue, Rounding) VALUES
('BH1', '20000101', '99991231', '', '', '5601', '5602', '5603', 4, 1, '', 0, '', 0, 'D'),
('BH2', '20000101', '99991231', '', '', '5601', '5604', '5605', 4, 1, '', 0, 'F', 5000000, 'D');
INSERT INTO PHRPA0001 (EmployeeID, StartDate, EndDate, FullName) VALUES
('20000061', '20200101', '99991231', 'Joko Prasetyo'), ('20000062', '20200101', '99991231', 'Kartika Sari'),
('20000063', '20200101', '99991231', 'Lukman Hakim');
INSERT INTO PHRPA0002 (EmployeeID, StartDate, EndDate, CompanyID, EmployeeArea, EmployeeOffice, EmployeeType, EmployeeSubType,
  EmployeeStatus, PayrollGroup, TaxOffice, EmploymentTypeKey, ReasonForMovement)
SELECT EmployeeID, StartDate, '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', '' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000061' AND '20000063';
INSERT INTO PHRPA0003 (EmployeeID, StartDate, EndDate, PayrollType, PayrollArea, PayrollClass, PayrollGrade, TaxStatus, GradeType, Grade)
SELECT EmployeeID, StartDate, '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000061' AND '20000063';
INSERT INTO PHRPA0015 (EmployeeID, EmployeeStatus, CorrectStatus, RetroDate, PaymentUpTo)
SELECT EmployeeID, '1', '', '', '' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000061' AND '20000063';
INSERT INTO PHRPA0004 (EmployeeID, StartDate, EndDate, WageType, Amount, Number, Currency) VALUES
('20000061', '20200101', '99991231', '1001', TO_BASE64('6200000'), 1, 'IDR'), ('20000061', '20200101', '99991231', '5601', TO_BASE64('6200000'), 1, 'IDR'),
('20000062', '20200101', '99991231', '1001', TO_BASE64('4000000'), 1, 'IDR'), ('20000062', '20200101', '99991231', '5601', TO_BASE64('4000000'), 1, 'IDR'),
('20000063', '20200101', '99991231', '1001', TO_BASE64('5000000'), 1, 'IDR');
INSERT INTO PHRPA0025 (EmployeeID, StartDate, EndDate, WorkScheduleType)
SELECT EmployeeID, StartDate, '99991231', 'NORM' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000061' AND '20000063';
INSERT INTO PHRPA0022 (EmployeeID, StartDate, EndDate, BenefitType, InactiveEmployee, BasicPayBenefit, AEBEN) VALUES
('20000061', '20200101', '99991231', 'BH1', '', 'X', 'BH1'), ('20000062', '20200101', '99991231', 'BH2', '', 'X', 'BH2');
INSERT INTO PHRPYTR0300 (EmployeeID, PayPeriodMonth, PayPeriodYear, RunPeriodMonth, RunPeriodYear, StartDate, EndDate, CompanyID, PayrollGroup) VALUES
('20000063', '01', '2024', '02', '2024', '20240101', '20240131', 'C01', 'MONTHLY');
INSERT INTO PHRPYTR0301 (EmployeeID, PayPeriodMonth, PayPeriodYear, RunPeriodMonth, RunPeriodYear, WageType, Number, Rate, Amount, Currency) VALUES
('20000063', '01', '2024', '02', '2024', '1001', 1, TO_BASE64('500000'), TO_BASE64('500000'), 'IDR');
INSERT INTO PHRPYTR0301CUM (EmployeeID, PayPeriodMonth, PayPeriodYear, RunPeriodMonth, RunPeriodYear, WageType, Number, Rate, Amount, Currency) VALUES
('20000063', '12', '2023', '01', '2024', '1001', 12, TO_BASE64('60000000'), TO_BASE64('60000000'), 'IDR');
-- end of issues 22, 23 and 24 sample data

-- issue 22, 23: PayrollExecution.PayrollRunExecution on pay group MONTHLY (employees 20000081..20000083, TK/0, basic pay
-- 1001 6,000,000). 20000081 has an allowance 5802 of 1,000,000 since 2020, a wage type defined twice (until 2023 and
-- from 2024); 20000082 a one-off payment 5801 of 500,000 for 10 to 20 January (PHRPA0005) and a pending correction
-- (CorrectStatus 1); 20000083 is hired on 1 March 2024, so January has no assignment of his (its calculation fails), and
-- has a pending correction too. The rates of the average rate type M on 31 January 2024: 1 USD is 16,000 IDR.
INSERT INTO PHRPYCU0300 (WageTypeDefinition, StartDate, EndDate, IsActive, WTDefinitionDesc, Description, Sequence, WageGroup, Type, Regular,
  Taxable, PreTax, Valuation, Overwrite, IsPesangon, Base, Percentage, wt_group, IG_regIrreg, IG_senin, IG_alasanPajak, TmpKey, WageTypeCode) VALUES
('5801', '20000101', '99991231', 'Y', 'One-off assignment pay', 'One-off assignment pay', '581', 'I', 'G', 'N', 'Y', 'N', 'M', 'N', 'N', '', 0, '5', 1, 1, 0, '5801', '5801'),
('5802', '20000101', '20231231', 'Y', 'Housing allowance (old)', 'Housing allowance', '582', 'I', 'G', 'Y', 'Y', 'N', 'M', 'N', 'N', '', 0, '5', 0, 1, 0, '5802', '5802'),
('5802', '20240101', '99991231', 'Y', 'Housing allowance', 'Housing allowance', '582', 'I', 'G', 'Y', 'Y', 'N', 'M', 'N', 'N', '', 0, '5', 0, 1, 0, '5802', '5802');
INSERT INTO PHRPA0001 (EmployeeID, StartDate, EndDate, FullName) VALUES
('20000081', '20200101', '99991231', 'Lina Marlina'), ('20000082', '20200101', '99991231', 'Made Wirawan'),
('20000083', '20240301', '99991231', 'Nur Aini');
INSERT INTO PHRPA0002 (EmployeeID, StartDate, EndDate, CompanyID, EmployeeArea, EmployeeOffice, EmployeeType, EmployeeSubType,
  EmployeeStatus, PayrollGroup, TaxOffice, EmploymentTypeKey, ReasonForMovement)
SELECT EmployeeID, StartDate, '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', '' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000081' AND '20000083';
INSERT INTO PHRPA0003 (EmployeeID, StartDate, EndDate, PayrollType, PayrollArea, PayrollClass, PayrollGrade, TaxStatus, GradeType, Grade)
SELECT EmployeeID, StartDate, '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000081' AND '20000083';
INSERT INTO PHRPA0015 (EmployeeID, EmployeeStatus, CorrectStatus, RetroDate, PaymentUpTo, ViewIdx, ViewCount) VALUES
('20000081', '1', '', '', '202312', '4', '1'), ('20000082', '1', '1', '', '202312', '4', '1'), ('20000083', '1', '1', '', '', '4', '1');
INSERT INTO PHRPA0004 (EmployeeID, StartDate, EndDate, WageType, Amount, Number, Currency)
SELECT EmployeeID, StartDate, '99991231', '1001', TO_BASE64('6000000'), 1, 'IDR' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000081' AND '20000083';
INSERT INTO PHRPA0004 (EmployeeID, StartDate, EndDate, WageType, Amount, Number, Currency) VALUES
('20000081', '20200101', '99991231', '5802', TO_BASE64('1000000'), 1, 'IDR');
INSERT INTO PHRPA0005 (EmployeeID, StartDate, EndDate, WageType, Amount, Number, Currency) VALUES
('20000082', '20240110', '20240120', '5801', TO_BASE64('500000'), 1, 'IDR');
INSERT INTO PHRPA0025 (EmployeeID, StartDate, EndDate, WorkScheduleType)
SELECT EmployeeID, StartDate, '99991231', 'NORM' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000081' AND '20000083';
INSERT INTO PHRPYCURRATE (ConvRateType, Currency1, Currency2, DateRate, FromCurr, ToCurr) VALUES
('M', '1', '16000', '20240131', 'USD', 'IDR'), ('M', '16000', '1', '20240131', 'IDR', 'USD');
-- end of issue 22, 23 sample data

-- issue 22, 23, 24: PayrollExecution.MagicMethodCalculationRegularTax with the month's regular and irregular PPh21
-- (6102, 6103) and the annual total PPh21 (6101) set up. 20000111's tax status changed over the year (TK/0 to K/0)
-- and has an NPWP; 20000112 (TK/0 throughout) has none.
INSERT INTO PHRPYMW0601 (WageTypeDefinition, WTDefinitionDesc, CalculationDescription, StartDate, EndDate, Sequence, WageGroup, Type,
  Regular, Taxable, Valuation, IsActive, CreateBy, CreateDate) VALUES
('6101', 'Annual total tax', 'PPh21 of the total taxable income', '20240101', '99991231', '945', 'TAX', 'N', '0', '0', 'I3', '1', 'ADMIN', '20240101'),
('6102', 'Monthly regular tax', 'Regular PPh21 of the month', '20240101', '99991231', '960', 'TAX', 'N', '1', '0', 'I3', '1', 'ADMIN', '20240101'),
('6103', 'Monthly irregular tax', 'Irregular PPh21 of the month', '20240101', '99991231', '961', 'TAX', 'N', '0', '0', 'I3', '1', 'ADMIN', '20240101');
INSERT INTO PHRPYTR0201 (EmployeeID, WageType, TaxStatus, WTGeneratedPercentage, NPWP) VALUES
('20000111', 'APTKP', 'TK/0', 0, '01.234.567.8-901.000'), ('20000111', 'ARI', 'K/0', 100000000, '01.234.567.8-901.000'),
('20000111', 'AGI', 'K/0', 110000000, '01.234.567.8-901.000'),
('20000112', 'APTKP', 'TK/0', 0, ''), ('20000112', 'ARI', 'TK/0', 80000000, ''), ('20000112', 'AGI', 'TK/0', 90000000, '');
-- end of issue 22, 23, 24 sample data

-- issue 22 and 24: PayrollExecution.PayrollRunExecution, the benefit and pension-fund (Dana Pera) steps, on pay group
-- MONTHLY with employees 20000091..20000095 (TK/0, basic pay 1001 10,000,000). 5901 is the base of both (10,000,000; in
-- no sum): the pension rules of subgroup H4 give 6% / 2% of it as 5902 / 5903, those of subgroup H4P as 5906 (prorated
-- by calendar days on the actual base) / 5907 (calendar days on the fixed base of 30); the benefit H4B gives 4% / 1% of
-- it as 5904 (prorated as 5906), the benefit H4C 4% / 1% of 5908 (10,000,000) as 5909 (prorated as 5907). Status H4 is
-- a payroll status valid to 99991231. 20000091 (subgroup H4) is there the whole period; 20000092 (H4, benefit H4B)
-- changes its enrolment on 1 February; 20000093 (H4P, benefit H4C) is hired on 15 January, on a first assignment to
-- the end of January; 20000094 (H4P) is there the whole period; 20000095 (H4P, benefit H4B) leaves on 20 January.
INSERT INTO PCMEPEMPSTAT (EmployeeStatus, Payroll, NatureOfEmployment, StartDate, EndDate) VALUES ('H4', '1', 'A', '20000101', '99991231');
INSERT INTO PHRPYCU0300 (WageTypeDefinition, StartDate, EndDate, IsActive, WTDefinitionDesc, Description, Sequence, WageGroup, Type, Regular,
  Taxable, PreTax, Valuation, Overwrite, IsPesangon, Base, Percentage, Prorate1, ProrateType, ProrateMethod, TmpKey, WageTypeCode,
  WageTypeReference, PHBECODE, WageType) VALUES
('5901', '20000101', '99991231', 'Y', 'Base of pension and benefit H4B', 'Base of pension and benefit H4B', '590', 'B', 'S', 'N', 'N', 'N', 'M', 'N', 'N', '', 0, 'N', '', '', '5901', '5901', 'H4BASE', 'H4B', ''),
('5902', '20000101', '99991231', 'Y', 'Pension fund, employer', 'Pension fund, employer', '591', 'B', 'S', 'N', 'N', 'N', 'B', 'N', 'N', '', 0, 'N', '', '', '5902', '5902', 'H4ER', '', ''),
('5903', '20000101', '99991231', 'Y', 'Pension fund, employee', 'Pension fund, employee', '592', 'B', 'S', 'N', 'N', 'N', 'B', 'N', 'N', '', 0, 'N', '', '', '5903', '5903', 'H4EE', '', ''),
('5904', '20000101', '99991231', 'Y', 'Benefit H4B', 'Benefit H4B', '593', 'B', 'S', 'N', 'N', 'N', 'B', 'N', 'N', '', 0, 'Y', 'CD', 'A', '5904', '5904', '', '', '5901'),
('5906', '20000101', '99991231', 'Y', 'Pension fund, employer, prorated', 'Pension fund, employer, prorated', '594', 'B', 'S', 'N', 'N', 'N', 'B', 'N', 'N', '', 0, 'Y', 'CD', 'A', '5906', '5906', 'H4ERP', '', ''),
('5907', '20000101', '99991231', 'Y', 'Pension fund, employee, prorated', 'Pension fund, employee, prorated', '595', 'B', 'S', 'N', 'N', 'N', 'B', 'N', 'N', '', 0, 'Y', 'CD', 'C', '5907', '5907', 'H4EEP', '', ''),
('5908', '20000101', '99991231', 'Y', 'Base of benefit H4C', 'Base of benefit H4C', '596', 'B', 'S', 'N', 'N', 'N', 'M', 'N', 'N', '', 0, 'N', '', '', '5908', '5908', '', 'H4C', ''),
('5909', '20000101', '99991231', 'Y', 'Benefit H4C', 'Benefit H4C', '597', 'B', 'S', 'N', 'N', 'N', 'B', 'N', 'N', '', 0, 'Y', 'CD', 'C', '5909', '5909', '', '', '5908');
INSERT INTO CHRPYDANAPERA (EffectiveStartDate, YearFrom, YearTo, WageType, EmployerPercentage, EmployeePercentage, EmpSubgroup, StartDate,
  EndDate, WTTargetR, WTTargetE) VALUES
('20000101', '0', '99', 'H4BASE', 6, 2, 'H4', '20000101', '99991231', 'H4ER', 'H4EE'),
('20000101', '0', '99', 'H4BASE', 6, 2, 'H4P', '20000101', '99991231', 'H4ERP', 'H4EEP');
INSERT INTO PHRPA0001 (EmployeeID, StartDate, EndDate, FullName) VALUES
('20000091', '20200101', '99991231', 'Adi Nugraha'), ('20000092', '20200101', '99991231', 'Bunga Lestari'),
('20000093', '20240115', '99991231', 'Candra Wijaya'), ('20000094', '20200101', '99991231', 'Dian Puspita'),
('20000095', '20200101', '99991231', 'Eka Saputra');
INSERT INTO PHRPA0002 (EmployeeID, StartDate, EndDate, CompanyID, EmployeeArea, EmployeeOffice, EmployeeType, EmployeeSubType,
  EmployeeStatus, PayrollGroup, TaxOffice, EmploymentTypeKey, ReasonForMovement) VALUES
('20000091', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000092', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000093', '20240115', '20240131', 'C01', 'JKT', 'HQ', '1', 'K1', 'H4', 'MONTHLY', 'KPP01', 'PERM', '01'),
('20000093', '20240201', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', 'H4', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000094', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', 'H4', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000095', '20200101', '20240120', 'C01', 'JKT', 'HQ', '1', 'K1', 'H4', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000095', '20240121', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '9', 'MONTHLY', 'KPP01', 'PERM', '02');
INSERT INTO PHRPA0003 (EmployeeID, StartDate, EndDate, PayrollType, PayrollArea, PayrollClass, PayrollGrade, TaxStatus, GradeType, Grade)
SELECT EmployeeID, StartDate, '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000091' AND '20000095';
INSERT INTO PHRPA0015 (EmployeeID, EmployeeStatus, CorrectStatus, RetroDate, PaymentUpTo, ViewIdx, ViewCount)
SELECT EmployeeID, '1', '', '', '202312', '4', '1' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000091' AND '20000095';
INSERT INTO PHRPA0025 (EmployeeID, StartDate, EndDate, WorkScheduleType)
SELECT EmployeeID, StartDate, '99991231', 'NORM' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000091' AND '20000095';
INSERT INTO PHRPA0004 (EmployeeID, StartDate, EndDate, WageType, Amount, Number, Currency)
SELECT EmployeeID, StartDate, '99991231', '1001', TO_BASE64('10000000'), 1, 'IDR' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000091' AND '20000095'
UNION ALL SELECT EmployeeID, StartDate, '99991231', '5901', TO_BASE64('10000000'), 1, 'IDR' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000091' AND '20000095'
UNION ALL SELECT '20000093', '20240115', '99991231', '5908', TO_BASE64('10000000'), 1, 'IDR';
INSERT INTO PHRPA0022 (EmployeeID, StartDate, EndDate, BenefitType, BasicPayBenefit, AEBEN, EmpSubgroup) VALUES
('20000091', '20200101', '99991231', 'H4PEN', '', '', 'H4'),
('20000092', '20200101', '20240131', 'H4BEN', 'X', 'H4B', 'H4'), ('20000092', '20240201', '99991231', 'H4BEN', 'X', 'H4B', 'H4'),
('20000093', '20240115', '99991231', 'H4BEN', 'X', 'H4C', 'H4P'),
('20000094', '20200101', '99991231', 'H4PEN', '', '', 'H4P'),
('20000095', '20200101', '99991231', 'H4BEN', 'X', 'H4B', 'H4P');
INSERT INTO PHRPYBENCAL (AEBEN, StartDate, EndDate, Pernr, ADate, PHSDCODE, PHBCODE, PHBECODE, EmployerPercentage,
  EmployeePercentage, MaxType, `MaxValue`, MinType, MinValue, Rounding) VALUES
('', '20000101', '99991231', '20000092', '20200101', 'H4BEN', 'H4B', 'H4B', 4, 1, '', 0, '', 0, 'D'),
('', '20000101', '99991231', '20000092', '20240201', 'H4BEN', 'H4B', 'H4B', 4, 1, '', 0, '', 0, 'D'),
('', '20000101', '99991231', '20000093', '20240115', 'H4BEN', 'H4C', 'H4C', 4, 1, '', 0, '', 0, 'D'),
('', '20000101', '99991231', '20000095', '20200101', 'H4BEN', 'H4B', 'H4B', 4, 1, '', 0, '', 0, 'D');
-- end of issue 22 and 24 sample data

-- issue 22, 23: PY.PayrollExecution (RunningPayroll) on pay group MONTHLY, employees 20000071..20000074 (TK/0, grade 01,
-- basic pay 1001). 20000071 (assignment since 1 July 2023) has an expatriate allowance 5701 of 100 USD a month,
-- converted at the rate type of CONVTYPECURRHRPAY (M, 15,000 rupiah a dollar since 1 January) and copied in dollars
-- under its foreign wage type 5702. 20000072, run with him, is hired on 15 January with movement reason 01 (hiring) on
-- an employment type of his own (CONTRH2, not taxed over a full year by its SCHKZ). 20000073's housing allowance 5711
-- (1,000,000) is cumulated into 5712, defined from February only: a February run that recalculates January (retro)
-- still has it. 20000074 (10,000,000) is run in January and February.
INSERT INTO PHRPYCU0300 (WageTypeDefinition, StartDate, EndDate, IsActive, WTDefinitionDesc, Description, Sequence, WageGroup, Type, Regular,
  Taxable, PreTax, Valuation, Overwrite, IsPesangon, Percentage, WageTypeForeign, TmpKey, WageTypeCode) VALUES
('5701', '20000101', '99991231', 'Y', 'Expatriate allowance', 'Expatriate allowance', '571', 'I', 'G', 'Y', 'Y', 'N', 'M', 'N', 'N', 0, '5702', '5701', '5701'),
('5702', '20000101', '99991231', 'Y', 'Expatriate allowance (foreign currency)', 'Expatriate allowance (foreign currency)', '572', 'B', 'S', 'N', 'N', 'N', 'M', 'N', 'N', 0, '', '5702', '5702'),
('5711', '20000101', '99991231', 'Y', 'Housing allowance', 'Housing allowance', '573', 'I', 'G', 'Y', 'Y', 'N', 'M', 'N', 'N', 0, '', '5711', '5711'),
('5712', '20240201', '99991231', 'Y', 'Housing allowance base', 'Housing allowance base', '574', 'B', 'S', 'N', 'N', 'N', 'S', 'N', 'N', 100, '', '5712', '5712');
INSERT INTO PHRPYCU0305 (WageType, WageTypeCum, Percentage, StartDate, EndDate) VALUES ('5711', '5712', 100, '20000101', '99991231');
INSERT INTO PHRPYCURR (CurrencyCode, CurrencyDescription) VALUES ('USD', 'US dollar');
INSERT INTO PHRPYCURRATE (ConvRateType, Currency1, Currency2, DateRate, FromCurr, ToCurr) VALUES ('M', '1', '15000', '20240101', 'USD', 'IDR');
INSERT INTO PCMEPEMPTYP (TmpKey, EmployeeType, SCHKZ, Description, TaxTreatment) VALUES ('CONTRH2', '1', '1', 'Contract employee', '0');
INSERT INTO PHRPA0001 (EmployeeID, StartDate, EndDate, FullName) VALUES
('20000071', '20200101', '99991231', 'Hendra Gunawan'), ('20000072', '20240115', '99991231', 'Lestari Putri'),
('20000073', '20200101', '99991231', 'Maya Sari'), ('20000074', '20200101', '99991231', 'Nur Hidayat');
INSERT INTO PHRPA0002 (EmployeeID, StartDate, EndDate, CompanyID, EmployeeArea, EmployeeOffice, EmployeeType, EmployeeSubType,
  EmployeeStatus, PayrollGroup, TaxOffice, EmploymentTypeKey, ReasonForMovement) VALUES
('20000071', '20230701', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000072', '20240115', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'CONTRH2', '01'),
('20000073', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', ''),
('20000074', '20200101', '99991231', 'C01', 'JKT', 'HQ', '1', 'K1', '1', 'MONTHLY', 'KPP01', 'PERM', '');
INSERT INTO PHRPA0003 (EmployeeID, StartDate, EndDate, PayrollType, PayrollArea, PayrollClass, PayrollGrade, TaxStatus, GradeType, Grade)
SELECT EmployeeID, StartDate, '99991231', '01', 'JKT', 'A', '01', 'TK/0', 'G1', '1' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000071' AND '20000074';
INSERT INTO PHRPA0015 (EmployeeID, EmployeeStatus, CorrectStatus, RetroDate, PaymentUpTo) VALUES
('20000071', '1', '', '', '202312'), ('20000072', '1', '', '', ''), ('20000073', '1', '', '', '202312'), ('20000074', '1', '', '', '202312');
INSERT INTO PHRPA0004 (EmployeeID, StartDate, EndDate, WageType, Amount, Number, Currency) VALUES
('20000071', '20200101', '99991231', '1001', TO_BASE64('5000000'), 1, 'IDR'), ('20000071', '20200101', '99991231', '5701', TO_BASE64('100'), 1, 'USD'),
('20000072', '20240115', '99991231', '1001', TO_BASE64('12000000'), 1, 'IDR'),
('20000073', '20200101', '99991231', '1001', TO_BASE64('6000000'), 1, 'IDR'), ('20000073', '20200101', '99991231', '5711', TO_BASE64('1000000'), 1, 'IDR'),
('20000074', '20200101', '99991231', '1001', TO_BASE64('10000000'), 1, 'IDR');
INSERT INTO PHRPA0025 (EmployeeID, StartDate, EndDate, WorkScheduleType)
SELECT EmployeeID, StartDate, '99991231', 'NORM' FROM PHRPA0001 WHERE EmployeeID BETWEEN '20000071' AND '20000074';
-- end of issue 22, 23 sample data

-- issue 23, 25: TMToPY counts sick leave of every listed absence type (employee E011: S01 once, S02 once, January 2024).
INSERT INTO PHRPA0018 (EmployeeID, StartDate, EndDate, AbsenceType) VALUES
('E011', '20240110', '20240110', 'S01'), ('E011', '20240117', '20240118', 'S02');
-- end of issue 23, 25 sample data

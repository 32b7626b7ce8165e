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
('PG02', '20000101', '99991231', 'Branch staff', 'period_02', '25');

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

-- Menu of the deletion list, guarded by no authorization object.
INSERT INTO SMENU (MenuId, AuthorizationObject) VALUES ('PYDELETE', '');

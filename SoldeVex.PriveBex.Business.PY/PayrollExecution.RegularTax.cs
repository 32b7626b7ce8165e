/*
 * Builds a list of annual tax wage-type entries for one employee from two sources: their salary
 * rows and a list of earlier pay-period entries. It loads the salary rows joined with wage-type
 * setup, then runs a fixed series of blocks. Each block looks up a wage-type configuration through
 * SearchPayPeriodConfiguration, derives one decimal, and may append one WageType whose remaining
 * configuration fields are copied from the first salary row. The first four blocks and the last
 * one sum the Number of period entries dated up to December of the prior year; the taxable-income
 * blocks subtract the PTKP amount from salary-row values, and the two tax blocks pass those
 * differences to PPh21Calculation. Later blocks read values and list entries produced by earlier
 * ones, so the blocks must run in this order, and at least one salary row must exist.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SoldeVex.PriveBex.Data.Access;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;


namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution
    {
        /// <summary>
        /// Calculation Regular Tax
        /// </summary>
        /// <param name="payUser"></param>
        /// <param name="monthRegTaxCode"></param>
        /// <param name="monthIrregTaxCode"></param>
        /// <param name="annualRegTaxCode"></param>
        /// <param name="annualGrossCode"></param>
        /// <param name="annualPTKPCode"></param>
        /// <param name="annualTaxIncomeTotCode"></param>
        /// <param name="annualTaxIncomeRegCode"></param>
        /// <param name="annualTotTaxCode"></param>
        /// <param name="annualRegTaxSiteCode"></param>
        /// <param name="annualRegTaxEmpCode"></param>
        /// <param name="annualIrregTaxCode"></param>
        /// <param name="annualRegTaxPrevAwalTahunCode"></param>
        /// <param name="listPendapatanTidakTeraturSetahun"></param>
        /// <returns></returns>
        public List<WageType> MagicMethodCalculationRegularTax(PayrollDataUser payUser, String monthRegTaxCode,
            String monthIrregTaxCode, String annualRegTaxCode, String annualGrossCode, String annualPTKPCode,
            String annualTaxIncomeTotCode, String annualTaxIncomeRegCode, String annualTotTaxCode, string annualRegTaxSiteCode, String annualRegTaxEmpCode,
            String annualIrregTaxCode, String annualRegTaxPrevAwalTahunCode, List<PHRPYTR0301CUM> listPendapatanTidakTeraturSetahun, out decimal remainIrregWT)
        {
            // Holds the column list of the salary query; it is joined to whereResult when the
            // query runs.
            string selectResult;
            // Holds the FROM and WHERE part of the salary query; it is appended to selectResult
            // rather than run on its own.
            string whereResult;
            // Collects entries in the order the blocks run. The list is also read back while the
            // method runs: the taxable-income step searches it for the PTKP entry, so that entry
            // must be added before that step.
            List<WageType> resultWT = new List<WageType>();

            // The builders and the row lookups further down read columns by name, such as
            // Sequence, Base, TaxStatus, WTGeneratedPercentage and WageTypeDefinition. Renaming a
            // column in the salary or maintenance table therefore breaks every block, not only the
            // query.
            selectResult = "SELECT empsal.*, wt.WageType WageTypeDefinition , wtmaint.WTDefinitionDesc WTDefinitionDesc , wtmaint.CalculationDescription CalculationDescription , wtmaint.* ";
            // The comma joins behave as inner joins, so a salary row with no matching view row or
            // maintenance row is dropped from payBasic. There is no ORDER BY, so row order is
            // whatever the database returns. That order decides which row counts as first and last
            // in the TaxStatus checks and which row supplies the copied configuration.
            whereResult = " FROM PHRPYTR0201 empsal, dbo.[PufModuleCurrentView]('ADMIN','WAGETYPE','HR') wt, PHRPYMW0601 wtmaint WHERE empsal.EmployeeID = @empID AND wt.Code = empsal.WageType AND wtmaint.WageTypeDefinition = wt.WageType";
            // The same parameter dictionary is reused later for the NPWP query, so both queries
            // depend on the @empID name staying the same.
            var paramPayBasic = new Dictionary<string, object>
            {
                { "@empID", payUser.EmpID }
            };
            // Each row is a dictionary from column name to value. An empty result cannot pass
            // through the method. LastOrDefault then returns null and reading TaxStatus from it
            // throws when paramPTKP is built, and in the first two blocks First throws even
            // earlier.
            List<Dictionary<string, object>> payBasic = DbContext.GetQueryResult(selectResult + whereResult, paramPayBasic);

            // This is the last month of the year before the system date, formatted yyyyMM. For a
            // system date in year N, it is December of year N-1. Each sum below keeps only entries
            // whose pay year and month are on or before it, so only periods before the start of
            // the current year are counted.
            String monthBeforeAwalPenyetahunan = new DateTime(payUser.SystemDate.Year, 1, 1).AddDays(-1).ToString("yyyyMM");
            #region Calculate Monthly Regular Tax
            // A null configuration skips the whole block, so no entry is added for this code.
            PHRPYMW0601 regTaxCode = this.SearchPayPeriodConfiguration(monthRegTaxCode);

            // The sum filters on the configuration's WageTypeDefinition, not on the code passed
            // in, and it adds up Number rather than an amount. For example, with a system date in
            // May 2024 the key is 202312. Entries for 202311 and 202312 with Number 2 and 3 give
            // 5, while an entry for 202401 is left out.
            if (regTaxCode != null)
            {
                // SUM nomor wage type tersebut sesuai dengan yg terdapat dalam RT.

                decimal sumRegTaxInWT = listPendapatanTidakTeraturSetahun.Where(x => (x.PayPeriodYear + x.PayPeriodMonth).CompareTo(monthBeforeAwalPenyetahunan) <= 0 && x.WageType == regTaxCode.WageTypeDefinition)
                    .Sum(w => w.Number);

                // A zero total, including the case where no entries match, adds nothing. The next
                // entry in resultWT then comes from a later block.
                if (sumRegTaxInWT > 0)
                {
                    // When the first and last salary rows share a TaxStatus and the payroll
                    // configuration is PPh21, the sum is reset to 0. The entry is still added, so
                    // it carries Amount 0 rather than being left out. With a single salary row,
                    // the first and last rows are the same row, so under PPh21 this reset always
                    // happens.
                    if (payBasic.First()["TaxStatus"].ToString() == payBasic.LastOrDefault()["TaxStatus"].ToString()
                        && payUser.PayrollConfiguration == PayrollConfig.PayrollConfig.PPh21)
                        sumRegTaxInWT = 0;
                    // Select projects the salary rows, but FirstOrDefault stops after the first
                    // one. The code and descriptions of the new entry are those of the block's own
                    // wage type; the rest of its configuration is copied from the first salary row
                    // returned by the query. Number is fixed at 1 and Rate equals Amount, so Number
                    // times Rate gives the summed value.
                    resultWT.Add(payBasic.Select(x => new WageType()
                                {
                                    Code = regTaxCode.WageTypeDefinition,
                                    Description = regTaxCode.WTDefinitionDesc,
                                    Number = 1,
                                    Rate = sumRegTaxInWT,
                                    Amount = sumRegTaxInWT,
                                    Configuration = new PHRPYCU0300()
                                    {
                                        StartDate = x["StartDate"].ToString(),
                                        EndDate = x["EndDate"].ToString(),
                                        WageTypeDefinition = regTaxCode.WageTypeDefinition,
                                        WTDefinitionDesc = regTaxCode.WTDefinitionDesc,
                                        CalculationDescription = regTaxCode.CalculationDescription,
                                        Sequence = x["Sequence"].ToString(),
                                        GrossupSequence = x["GrossupSequence"].ToString(),
                                        WageGroup = x["WageGroup"].ToString(),
                                        Type = x["Type"].ToString(),
                                        Regular = x["Regular"].ToString(),
                                        Taxable = x["Taxable"].ToString(),
                                        PreTax = x["PreTax"].ToString(),
                                        Valuation = x["Valuation"].ToString(),
                                        Overwrite = x["Overwrite"].ToString(),
                                        IsPesangon = x["IsPesangon"].ToString(),
                                        Base = x["Base"].ToString(),
                                        Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
                                        MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
                                        MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
                                        AmountRangeMsgType = x["AmountRangeMsgType"].ToString(),
                                        TaxSubsidy = x["TaxSubsidy"].ToString(),
                                        Prorate1 = x["Prorate1"].ToString(),
                                        Prorate2 = x["Prorate2"].ToString(),
                                        Prorate3 = x["Prorate3"].ToString(),
                                        ProrateType = x["ProrateType"].ToString(),
                                        ProrateMethod = x["ProrateMethod"].ToString(),
                                        DebitAcc = x["DebitAcc"].ToString(),
                                        CreditAcc = x["CreditAcc"].ToString(),
                                        BudgetAcc = x["BudgetAcc"].ToString(),
                                        IncludeToBudget = x["IncludeToBudget"].ToString(),
                                        IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(),
                                        SPTNo = x["SPTNo"].ToString(),
                                        RecapNo = x["RecapNo"].ToString(),
                                        IsActive = x["IsActive"].ToString(),
                                        Deduction = x["Deduction"].ToString(),
                                        DeductionPercentage = x["DeductionPercentage"].ToString(),
                                        WageTypeGenerated = x["WageTypeGenerated"].ToString(),
                                        WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()),
                                        WageTypeForeign = x["WageTypeForeign"].ToString(),
                                        WTForeignConvType = x["WTForeignConvType"].ToString(),
                                        Notes = x["Notes"].ToString(),
                                        CreateBy = x["CreateBy"].ToString(),
                                        CreateDate = x["CreateDate"].ToString(),
                                        ChangeBy = x["ChangeBy"].ToString(),
                                        ChangeDate = x["ChangeDate"].ToString()
                                    }
                                })
                        .FirstOrDefault()
                        );

                }
            }
            #endregion

            #region Calculate Irregular Tax
            // The irregular block follows the monthly block step for step. It uses the irregular
            // configuration in place of the monthly one, with the same date key and the same
            // positive-total rule.
            PHRPYMW0601 irregTaxCode = this.SearchPayPeriodConfiguration(monthIrregTaxCode);

            // A missing irregular configuration skips this block without affecting the monthly
            // entry already added.
            if (irregTaxCode != null)
            {
                // SUM nomor wage type tersebut sesuai dengan yg terdapat dalam RT.
                decimal sumIrregTaxInWT = listPendapatanTidakTeraturSetahun.Where(x => (x.PayPeriodYear + x.PayPeriodMonth).CompareTo(monthBeforeAwalPenyetahunan) <= 0 && x.WageType == irregTaxCode.WageTypeDefinition)
                    .Sum(w => w.Number);
                // Only a positive total adds an entry. The entry is built as in the monthly
                // regular block.
                if (sumIrregTaxInWT > 0)
                {
                    // This is the same TaxStatus and PPh21 rule as in the monthly block. A
                    // positive irregular total becomes a zero-amount entry rather than no entry.
                    if (payBasic.First()["TaxStatus"].ToString() == payBasic.LastOrDefault()["TaxStatus"].ToString()
                        && payUser.PayrollConfiguration == PayrollConfig.PayrollConfig.PPh21)
                        sumIrregTaxInWT = 0;
                    // The configuration fields Percentage, MinAmount, MaxAmount and
                    // WTGeneratedPercentage are parsed from the text of the first salary row. A
                    // blank or non-numeric value throws FormatException, which ends the method and
                    // discards every entry collected so far.
                    resultWT.Add(payBasic.Select(x => new WageType()
                    {
                        Code = irregTaxCode.WageTypeDefinition,
                        Description = irregTaxCode.WTDefinitionDesc,
                        Number = 1,
                        Rate = sumIrregTaxInWT,
                        Amount = sumIrregTaxInWT,
                        Configuration = new PHRPYCU0300()
                        {
                            StartDate = x["StartDate"].ToString(),
                            EndDate = x["EndDate"].ToString(),
                            WageTypeDefinition = irregTaxCode.WageTypeDefinition,
                            WTDefinitionDesc = irregTaxCode.WTDefinitionDesc,
                            CalculationDescription = irregTaxCode.CalculationDescription,
                            Sequence = x["Sequence"].ToString(),
                            GrossupSequence = x["GrossupSequence"].ToString(),
                            WageGroup = x["WageGroup"].ToString(),
                            Type = x["Type"].ToString(),
                            Regular = x["Regular"].ToString(),
                            Taxable = x["Taxable"].ToString(),
                            PreTax = x["PreTax"].ToString(),
                            Valuation = x["Valuation"].ToString(),
                            Overwrite = x["Overwrite"].ToString(),
                            IsPesangon = x["IsPesangon"].ToString(),
                            Base = x["Base"].ToString(),
                            Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
                            MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
                            MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
                            AmountRangeMsgType = x["AmountRangeMsgType"].ToString(),
                            TaxSubsidy = x["TaxSubsidy"].ToString(),
                            Prorate1 = x["Prorate1"].ToString(),
                            Prorate2 = x["Prorate2"].ToString(),
                            Prorate3 = x["Prorate3"].ToString(),
                            ProrateType = x["ProrateType"].ToString(),
                            ProrateMethod = x["ProrateMethod"].ToString(),
                            DebitAcc = x["DebitAcc"].ToString(),
                            CreditAcc = x["CreditAcc"].ToString(),
                            BudgetAcc = x["BudgetAcc"].ToString(),
                            IncludeToBudget = x["IncludeToBudget"].ToString(),
                            IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(),
                            SPTNo = x["SPTNo"].ToString(),
                            RecapNo = x["RecapNo"].ToString(),
                            IsActive = x["IsActive"].ToString(),
                            Deduction = x["Deduction"].ToString(),
                            DeductionPercentage = x["DeductionPercentage"].ToString(),
                            WageTypeGenerated = x["WageTypeGenerated"].ToString(),
                            WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()),
                            WageTypeForeign = x["WageTypeForeign"].ToString(),
                            WTForeignConvType = x["WTForeignConvType"].ToString(),
                            Notes = x["Notes"].ToString(),
                            CreateBy = x["CreateBy"].ToString(),
                            CreateDate = x["CreateDate"].ToString(),
                            ChangeBy = x["ChangeBy"].ToString(),
                            ChangeDate = x["ChangeDate"].ToString()
                        }
                    })
                        .FirstOrDefault()
                        );

                }
            }
            #endregion

            #region Calculate Annual Regular Income
            // Annual regular income is summed like the monthly values but without the TaxStatus
            // and PPh21 reset, so a positive total always keeps its value in the entry.
            PHRPYMW0601 annualRegIncomeCode = this.SearchPayPeriodConfiguration(annualRegTaxCode);
            // A null configuration skips the summed entry only. The later taxable-income figures
            // do not come from this sum; they are read from a salary row further down.
            if (annualRegIncomeCode != null)
            {
                // SUM nomor wage type tersebut sesuai dengan yg terdapat dalam RT.
                decimal sumAnnualRegIncome = listPendapatanTidakTeraturSetahun.Where(x => (x.PayPeriodYear + x.PayPeriodMonth).CompareTo(monthBeforeAwalPenyetahunan) <= 0 && x.WageType == annualRegIncomeCode.WageTypeDefinition)
                    .Sum(w => w.Number);
                // Only a positive sum of Number values is turned into an entry.
                if (sumAnnualRegIncome > 0)
                {
                    // The entry code comes from the configuration found for annualRegTaxCode,
                    // while the row lookup further down matches on the annualRegTaxCode string
                    // itself.
                    resultWT.Add(payBasic.Select(x => new WageType()
                    {
                        Code = annualRegIncomeCode.WageTypeDefinition,
                        Description = annualRegIncomeCode.WTDefinitionDesc,
                        Number = 1,
                        Rate = sumAnnualRegIncome,
                        Amount = sumAnnualRegIncome,
                        Configuration = new PHRPYCU0300()
                        {
                            StartDate = x["StartDate"].ToString(),
                            EndDate = x["EndDate"].ToString(),
                            WageTypeDefinition = annualRegIncomeCode.WageTypeDefinition,
                            WTDefinitionDesc = annualRegIncomeCode.WTDefinitionDesc,
                            CalculationDescription = annualRegIncomeCode.CalculationDescription,
                            Sequence = x["Sequence"].ToString(),
                            GrossupSequence = x["GrossupSequence"].ToString(),
                            WageGroup = x["WageGroup"].ToString(),
                            Type = x["Type"].ToString(),
                            Regular = x["Regular"].ToString(),
                            Taxable = x["Taxable"].ToString(),
                            PreTax = x["PreTax"].ToString(),
                            Valuation = x["Valuation"].ToString(),
                            Overwrite = x["Overwrite"].ToString(),
                            IsPesangon = x["IsPesangon"].ToString(),
                            Base = x["Base"].ToString(),
                            Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
                            MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
                            MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
                            AmountRangeMsgType = x["AmountRangeMsgType"].ToString(),
                            TaxSubsidy = x["TaxSubsidy"].ToString(),
                            Prorate1 = x["Prorate1"].ToString(),
                            Prorate2 = x["Prorate2"].ToString(),
                            Prorate3 = x["Prorate3"].ToString(),
                            ProrateType = x["ProrateType"].ToString(),
                            ProrateMethod = x["ProrateMethod"].ToString(),
                            DebitAcc = x["DebitAcc"].ToString(),
                            CreditAcc = x["CreditAcc"].ToString(),
                            BudgetAcc = x["BudgetAcc"].ToString(),
                            IncludeToBudget = x["IncludeToBudget"].ToString(),
                            IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(),
                            SPTNo = x["SPTNo"].ToString(),
                            RecapNo = x["RecapNo"].ToString(),
                            IsActive = x["IsActive"].ToString(),
                            Deduction = x["Deduction"].ToString(),
                            DeductionPercentage = x["DeductionPercentage"].ToString(),
                            WageTypeGenerated = x["WageTypeGenerated"].ToString(),
                            WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()),
                            WageTypeForeign = x["WageTypeForeign"].ToString(),
                            WTForeignConvType = x["WTForeignConvType"].ToString(),
                            Notes = x["Notes"].ToString(),
                            CreateBy = x["CreateBy"].ToString(),
                            CreateDate = x["CreateDate"].ToString(),
                            ChangeBy = x["ChangeBy"].ToString(),
                            ChangeDate = x["ChangeDate"].ToString()
                        }
                    })
                        .FirstOrDefault()
                        );
                }
            }
            #endregion

            #region Calculate Annual Gross Income
            // Annual gross income is summed the same way as annual regular income, with no
            // TaxStatus reset.
            PHRPYMW0601 annualGrossIncomeCode = this.SearchPayPeriodConfiguration(annualGrossCode);
            // A missing gross configuration skips this entry, but the gross figure used for
            // taxable income is still looked up from the salary rows.
            if (annualGrossIncomeCode != null)
            {
                // SUM nomor wage type tersebut sesuai dengan yg terdapat dalam RT.
                decimal sumAnnualGrossIncome = listPendapatanTidakTeraturSetahun.Where(x => (x.PayPeriodYear + x.PayPeriodMonth).CompareTo(monthBeforeAwalPenyetahunan) <= 0 && x.WageType == annualGrossIncomeCode.WageTypeDefinition)
                    .Sum(w => w.Number);
                // A zero or negative total adds no gross entry.
                if (sumAnnualGrossIncome > 0)
                {
                    // Like the other blocks, this copies the configuration of the first salary
                    // row, not of a row for the gross wage type.
                    resultWT.Add(payBasic.Select(x => new WageType()
                    {
                        Code = annualGrossIncomeCode.WageTypeDefinition,
                        Description = annualGrossIncomeCode.WTDefinitionDesc,
                        Number = 1,
                        Rate = sumAnnualGrossIncome,
                        Amount = sumAnnualGrossIncome,
                        Configuration = new PHRPYCU0300()
                        {
                            StartDate = x["StartDate"].ToString(),
                            EndDate = x["EndDate"].ToString(),
                            WageTypeDefinition = annualGrossIncomeCode.WageTypeDefinition,
                            WTDefinitionDesc = annualGrossIncomeCode.WTDefinitionDesc,
                            CalculationDescription = annualGrossIncomeCode.CalculationDescription,
                            Sequence = x["Sequence"].ToString(),
                            GrossupSequence = x["GrossupSequence"].ToString(),
                            WageGroup = x["WageGroup"].ToString(),
                            Type = x["Type"].ToString(),
                            Regular = x["Regular"].ToString(),
                            Taxable = x["Taxable"].ToString(),
                            PreTax = x["PreTax"].ToString(),
                            Valuation = x["Valuation"].ToString(),
                            Overwrite = x["Overwrite"].ToString(),
                            IsPesangon = x["IsPesangon"].ToString(),
                            Base = x["Base"].ToString(),
                            Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
                            MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
                            MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
                            AmountRangeMsgType = x["AmountRangeMsgType"].ToString(),
                            TaxSubsidy = x["TaxSubsidy"].ToString(),
                            Prorate1 = x["Prorate1"].ToString(),
                            Prorate2 = x["Prorate2"].ToString(),
                            Prorate3 = x["Prorate3"].ToString(),
                            ProrateType = x["ProrateType"].ToString(),
                            ProrateMethod = x["ProrateMethod"].ToString(),
                            DebitAcc = x["DebitAcc"].ToString(),
                            CreditAcc = x["CreditAcc"].ToString(),
                            BudgetAcc = x["BudgetAcc"].ToString(),
                            IncludeToBudget = x["IncludeToBudget"].ToString(),
                            IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(),
                            SPTNo = x["SPTNo"].ToString(),
                            RecapNo = x["RecapNo"].ToString(),
                            IsActive = x["IsActive"].ToString(),
                            Deduction = x["Deduction"].ToString(),
                            DeductionPercentage = x["DeductionPercentage"].ToString(),
                            WageTypeGenerated = x["WageTypeGenerated"].ToString(),
                            WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()),
                            WageTypeForeign = x["WageTypeForeign"].ToString(),
                            WTForeignConvType = x["WTForeignConvType"].ToString(),
                            Notes = x["Notes"].ToString(),
                            CreateBy = x["CreateBy"].ToString(),
                            CreateDate = x["CreateDate"].ToString(),
                            ChangeBy = x["ChangeBy"].ToString(),
                            ChangeDate = x["ChangeDate"].ToString()
                        }
                    })
                        .FirstOrDefault()
                        );
                }
            }
            #endregion

            // Picks the salary row whose WageTypeDefinition column equals the annualRegTaxCode
            // string. Its WTGeneratedPercentage becomes the annual regular income used for the
            // regular taxable income. When no row matches, the result is null and that income
            // counts as 0.
            var annualRegIncome = payBasic.Where(x => x["WageTypeDefinition"].ToString() == annualRegTaxCode).FirstOrDefault();
            // Picks the salary row for annualGrossCode in the same way. Its WTGeneratedPercentage
            // is the gross figure from which PTKP is subtracted, or 0 when no row matches.
            var annualGrossIncome = payBasic.Where(x => x["WageTypeDefinition"].ToString() == annualGrossCode).FirstOrDefault();

            // The first two selected columns are WageTypeGenerated and WageTypeSequence. The ORDER
            // BY in wherePTKP refers to them by position, so reordering this list changes which
            // row is chosen.
            string selectPTKP = @"SELECT b.WageTypeGenerated ,b.WageTypeSequence ,b.WageTypeDefinition, a.ActionReason, a.WGTGeneratedValue ";
            // The setup rows must belong to the TAX wage type definition and have an ActionReason
            // equal to the tax status. ORDER BY 1,2 DESC sorts by WageTypeGenerated ascending,
            // then WageTypeSequence descending.
            string wherePTKP = @" FROM PHRPYCU0100 AS a
                    INNER JOIN PHRPYCU0200 AS b ON a.Number = b.Number
                    WHERE b.WageTypeDefinition = 'TAX'  AND a.ActionReason = @reason
                    ORDER BY 1,2 DESC ";

            // The reason is the TaxStatus of the last salary row. This dictionary is built before
            // the new-employee check, so it is evaluated for every employee, and an empty payBasic
            // throws here.
            var paramPTKP = new Dictionary<string, object>
            {
                { "@reason", payBasic.LastOrDefault()["TaxStatus"].ToString() }
            };

            #region Calculate PTKP
            // Only new employees get a PTKP entry. For others nothing is added, and the PTKP
            // amount read back below is 0 unless another entry already carries the same
            // definition.
            if (payUser.IsNewEmployee)
            {
                // This query runs only on the new-employee path.
                List<Dictionary<string, object>> ptkpResult = DbContext.GetQueryResult(selectPTKP + wherePTKP, paramPTKP);
                // With no matching setup row for the tax status, a general exception stops the
                // method and no entries are returned.
                if(ptkpResult.Count == 0)
                    throw new Exception("WTG configuration is not yet set!");
                // Takes WGTGeneratedValue from the first row in the sort order. The value is
                // parsed from text, so a blank value throws FormatException.
                decimal ptkp = Convert.ToDecimal(ptkpResult.FirstOrDefault()["WGTGeneratedValue"].ToString());
                // This configuration is not checked for null. A missing entry leaves Description,
                // WTDefinitionDesc and CalculationDescription null, while Code and
                // WageTypeDefinition still take the annualPTKPCode string.
                PHRPYMW0601 annualPTKPConf = this.SearchPayPeriodConfiguration(annualPTKPCode);

                // The PTKP entry is added whatever its value, even 0. Its WageTypeDefinition is
                // exactly annualPTKPCode, which is what the lookup for annualPTKPIncome matches
                // on.
                resultWT.Add(payBasic.Select(x => new WageType()
                {
                    Code = annualPTKPCode,
                    Description = annualPTKPConf?.WTDefinitionDesc,
                    Number = 1,
                    Rate = ptkp,
                    Amount = ptkp,
                    Configuration = new PHRPYCU0300()
                    {
                        StartDate = x["StartDate"].ToString(),
                        EndDate = x["EndDate"].ToString(),
                        WageTypeDefinition = annualPTKPCode,
                        WTDefinitionDesc = annualPTKPConf?.WTDefinitionDesc,
                        CalculationDescription = annualPTKPConf?.CalculationDescription,
                        Sequence = x["Sequence"].ToString(),
                        GrossupSequence = x["GrossupSequence"].ToString(),
                        WageGroup = x["WageGroup"].ToString(),
                        Type = x["Type"].ToString(),
                        Regular = x["Regular"].ToString(),
                        Taxable = x["Taxable"].ToString(),
                        PreTax = x["PreTax"].ToString(),
                        Valuation = x["Valuation"].ToString(),
                        Overwrite = x["Overwrite"].ToString(),
                        IsPesangon = x["IsPesangon"].ToString(),
                        Base = x["Base"].ToString(),
                        Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
                        MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
                        MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
                        AmountRangeMsgType = x["AmountRangeMsgType"].ToString(),
                        TaxSubsidy = x["TaxSubsidy"].ToString(),
                        Prorate1 = x["Prorate1"].ToString(),
                        Prorate2 = x["Prorate2"].ToString(),
                        Prorate3 = x["Prorate3"].ToString(),
                        ProrateType = x["ProrateType"].ToString(),
                        ProrateMethod = x["ProrateMethod"].ToString(),
                        DebitAcc = x["DebitAcc"].ToString(),
                        CreditAcc = x["CreditAcc"].ToString(),
                        BudgetAcc = x["BudgetAcc"].ToString(),
                        IncludeToBudget = x["IncludeToBudget"].ToString(),
                        IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(),
                        SPTNo = x["SPTNo"].ToString(),
                        RecapNo = x["RecapNo"].ToString(),
                        IsActive = x["IsActive"].ToString(),
                        Deduction = x["Deduction"].ToString(),
                        DeductionPercentage = x["DeductionPercentage"].ToString(),
                        WageTypeGenerated = x["WageTypeGenerated"].ToString(),
                        WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()),
                        WageTypeForeign = x["WageTypeForeign"].ToString(),
                        WTForeignConvType = x["WTForeignConvType"].ToString(),
                        Notes = x["Notes"].ToString(),
                        CreateBy = x["CreateBy"].ToString(),
                        CreateDate = x["CreateDate"].ToString(),
                        ChangeBy = x["ChangeBy"].ToString(),
                        ChangeDate = x["ChangeDate"].ToString()
                    }
                })
                        .FirstOrDefault()
                        );
                #endregion
            }
            #region Calculate Annual Taxable Income
            // This configuration only supplies descriptions through null-conditional access.
            // Unlike the summed blocks, the taxable-income entry is added even when no
            // configuration is found.
            PHRPYMW0601 annualTaxIncomeTotConf = this.SearchPayPeriodConfiguration(annualTaxIncomeTotCode);
            // Tampung nilai PTKP
            decimal annualPTKPIncome =
                    resultWT.Where(x => x.Configuration.WageTypeDefinition == annualPTKPCode).Select(s => s.Amount).FirstOrDefault();
            // Gross income from the salary row minus PTKP. For example, a gross
            // WTGeneratedPercentage of 60,000,000 and a PTKP of 54,000,000 give 6,000,000. Here
            // Convert.ToDecimal receives the raw value rather than its text, so a database null
            // would throw InvalidCastException.
            decimal sumAnnualTaxIncomeTot = (annualGrossIncome == null ? 0 : Convert.ToDecimal(annualGrossIncome["WTGeneratedPercentage"])) - annualPTKPIncome;
            // Only a positive difference adds an entry. The value itself, even when zero or
            // negative, is still passed to PPh21Calculation in the total tax block.
            if (sumAnnualTaxIncomeTot > 0)
            {
                // Code and WageTypeDefinition are the annualTaxIncomeTotCode string, not a
                // definition taken from a configuration.
                resultWT.Add(payBasic.Select(x => new WageType()
                {
                    Code = annualTaxIncomeTotCode,
                    Description = annualTaxIncomeTotConf?.WTDefinitionDesc,
                    Number = 1,
                    Rate = sumAnnualTaxIncomeTot,
                    Amount = sumAnnualTaxIncomeTot,
                    Configuration = new PHRPYCU0300()
                    {
                        StartDate = x["StartDate"].ToString(),
                        EndDate = x["EndDate"].ToString(),
                        WageTypeDefinition = annualTaxIncomeTotCode,
                        WTDefinitionDesc = annualTaxIncomeTotConf?.WTDefinitionDesc,
                        CalculationDescription = annualTaxIncomeTotConf?.CalculationDescription,
                        Sequence = x["Sequence"].ToString(),
                        GrossupSequence = x["GrossupSequence"].ToString(),
                        WageGroup = x["WageGroup"].ToString(),
                        Type = x["Type"].ToString(),
                        Regular = x["Regular"].ToString(),
                        Taxable = x["Taxable"].ToString(),
                        PreTax = x["PreTax"].ToString(),
                        Valuation = x["Valuation"].ToString(),
                        Overwrite = x["Overwrite"].ToString(),
                        IsPesangon = x["IsPesangon"].ToString(),
                        Base = x["Base"].ToString(),
                        Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
                        MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
                        MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
                        AmountRangeMsgType = x["AmountRangeMsgType"].ToString(),
                        TaxSubsidy = x["TaxSubsidy"].ToString(),
                        Prorate1 = x["Prorate1"].ToString(),
                        Prorate2 = x["Prorate2"].ToString(),
                        Prorate3 = x["Prorate3"].ToString(),
                        ProrateType = x["ProrateType"].ToString(),
                        ProrateMethod = x["ProrateMethod"].ToString(),
                        DebitAcc = x["DebitAcc"].ToString(),
                        CreditAcc = x["CreditAcc"].ToString(),
                        BudgetAcc = x["BudgetAcc"].ToString(),
                        IncludeToBudget = x["IncludeToBudget"].ToString(),
                        IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(),
                        SPTNo = x["SPTNo"].ToString(),
                        RecapNo = x["RecapNo"].ToString(),
                        IsActive = x["IsActive"].ToString(),
                        Deduction = x["Deduction"].ToString(),
                        DeductionPercentage = x["DeductionPercentage"].ToString(),
                        WageTypeGenerated = x["WageTypeGenerated"].ToString(),
                        WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()),
                        WageTypeForeign = x["WageTypeForeign"].ToString(),
                        WTForeignConvType = x["WTForeignConvType"].ToString(),
                        Notes = x["Notes"].ToString(),
                        CreateBy = x["CreateBy"].ToString(),
                        CreateDate = x["CreateDate"].ToString(),
                        ChangeBy = x["ChangeBy"].ToString(),
                        ChangeDate = x["ChangeDate"].ToString()
                    }
                })
                        .FirstOrDefault()
                        );
            }
            #endregion

            #region Calculate Annual Taxable Income Regular
            // This configuration only supplies descriptions, as in the total taxable-income block.
            PHRPYMW0601 annualTaxIncomeRegConf = this.SearchPayPeriodConfiguration(annualTaxIncomeRegCode);
            // Regular income from the salary row minus the same PTKP amount. For example,
            // 58,000,000 minus 54,000,000 gives 4,000,000, and without a matching row the result
            // is -54,000,000.
            decimal sumAnnualTaxIncomeReg = (annualRegIncome == null ? 0 : Convert.ToDecimal(annualRegIncome["WTGeneratedPercentage"])) - annualPTKPIncome;
            // A zero or negative regular taxable income adds no entry, but the value still feeds
            // the annual regular tax calculation.
            if (sumAnnualTaxIncomeReg > 0)
            {
                // The entry is keyed by the annualTaxIncomeRegCode string itself.
                resultWT.Add(payBasic.Select(x => new WageType()
                {
                    Code = annualTaxIncomeRegCode,
                    Description = annualTaxIncomeRegConf?.WTDefinitionDesc,
                    Number = 1,
                    Rate = sumAnnualTaxIncomeReg,
                    Amount = sumAnnualTaxIncomeReg,
                    Configuration = new PHRPYCU0300()
                    {
                        StartDate = x["StartDate"].ToString(),
                        EndDate = x["EndDate"].ToString(),
                        WageTypeDefinition = annualTaxIncomeRegCode,
                        WTDefinitionDesc = annualTaxIncomeRegConf?.WTDefinitionDesc,
                        CalculationDescription = annualTaxIncomeRegConf?.CalculationDescription,
                        Sequence = x["Sequence"].ToString(),
                        GrossupSequence = x["GrossupSequence"].ToString(),
                        WageGroup = x["WageGroup"].ToString(),
                        Type = x["Type"].ToString(),
                        Regular = x["Regular"].ToString(),
                        Taxable = x["Taxable"].ToString(),
                        PreTax = x["PreTax"].ToString(),
                        Valuation = x["Valuation"].ToString(),
                        Overwrite = x["Overwrite"].ToString(),
                        IsPesangon = x["IsPesangon"].ToString(),
                        Base = x["Base"].ToString(),
                        Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
                        MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
                        MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
                        AmountRangeMsgType = x["AmountRangeMsgType"].ToString(),
                        TaxSubsidy = x["TaxSubsidy"].ToString(),
                        Prorate1 = x["Prorate1"].ToString(),
                        Prorate2 = x["Prorate2"].ToString(),
                        Prorate3 = x["Prorate3"].ToString(),
                        ProrateType = x["ProrateType"].ToString(),
                        ProrateMethod = x["ProrateMethod"].ToString(),
                        DebitAcc = x["DebitAcc"].ToString(),
                        CreditAcc = x["CreditAcc"].ToString(),
                        BudgetAcc = x["BudgetAcc"].ToString(),
                        IncludeToBudget = x["IncludeToBudget"].ToString(),
                        IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(),
                        SPTNo = x["SPTNo"].ToString(),
                        RecapNo = x["RecapNo"].ToString(),
                        IsActive = x["IsActive"].ToString(),
                        Deduction = x["Deduction"].ToString(),
                        DeductionPercentage = x["DeductionPercentage"].ToString(),
                        WageTypeGenerated = x["WageTypeGenerated"].ToString(),
                        WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()),
                        WageTypeForeign = x["WageTypeForeign"].ToString(),
                        WTForeignConvType = x["WTForeignConvType"].ToString(),
                        Notes = x["Notes"].ToString(),
                        CreateBy = x["CreateBy"].ToString(),
                        CreateDate = x["CreateDate"].ToString(),
                        ChangeBy = x["ChangeBy"].ToString(),
                        ChangeDate = x["ChangeDate"].ToString()
                    }
                })
                        .FirstOrDefault()
                        );
            }

            #endregion


            #region Calculate Annual Total Tax
            // The total tax entry needs both a configuration and an employee tax ID. Without
            // either, the entry is skipped.
            PHRPYMW0601 annualTotTaxConf = this.SearchPayPeriodConfiguration(annualTotTaxCode);

            // A null configuration skips the tax ID query entirely, so that query runs only when
            // this code is configured.
            if (annualTotTaxConf != null)
            {
                // The employee's tax ID (NPWP) is kept on the salary rows.
                var npwpRows = DbContext.GetQueryResult("SELECT EmployeeID, NPWP FROM PHRPYTR0201 WHERE EmployeeID = @empID", paramPayBasic);
                // Rows are filtered again in memory by comparing the employee ID as text. An NPWP
                // value of zero or one character, including an empty value, does not count.
                var rowsWithNPWP = npwpRows.Where(x => x["EmployeeID"].ToString() == payUser.EmpID && x["NPWP"].ToString().Length > 1);

                // Without any row that has a tax ID, no total tax entry is added. The annual
                // regular tax block below has no such condition.
                if (rowsWithNPWP.Count() > 0)
                {
                    // Uses the total taxable income computed above, even when it was zero or
                    // negative and produced no entry. Only a positive tax result becomes an entry.
                    decimal sumAnnualTotTax = PPh21Calculation(sumAnnualTaxIncomeTot);
                    // A zero result, such as for a low taxable income, adds nothing.
                    if (sumAnnualTotTax > 0)
                    {
                        // Here Code comes from the configuration's WageTypeDefinition, not from
                        // the code string passed in.
                        resultWT.Add(payBasic.Select(x => new WageType()
                        {
                            Code = annualTotTaxConf.WageTypeDefinition,
                            Description = annualTotTaxConf.WTDefinitionDesc,
                            Number = 1,
                            Rate = sumAnnualTotTax,
                            Amount = sumAnnualTotTax,
                            Configuration = new PHRPYCU0300()
                            {
                                StartDate = x["StartDate"].ToString(),
                                EndDate = x["EndDate"].ToString(),
                                WageTypeDefinition = annualTotTaxConf.WageTypeDefinition,
                                WTDefinitionDesc = annualTotTaxConf.WTDefinitionDesc,
                                CalculationDescription = annualTotTaxConf.CalculationDescription,
                                Sequence = x["Sequence"].ToString(),
                                GrossupSequence = x["GrossupSequence"].ToString(),
                                WageGroup = x["WageGroup"].ToString(),
                                Type = x["Type"].ToString(),
                                Regular = x["Regular"].ToString(),
                                Taxable = x["Taxable"].ToString(),
                                PreTax = x["PreTax"].ToString(),
                                Valuation = x["Valuation"].ToString(),
                                Overwrite = x["Overwrite"].ToString(),
                                IsPesangon = x["IsPesangon"].ToString(),
                                Base = x["Base"].ToString(),
                                Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
                                MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
                                MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
                                AmountRangeMsgType = x["AmountRangeMsgType"].ToString(),
                                TaxSubsidy = x["TaxSubsidy"].ToString(),
                                Prorate1 = x["Prorate1"].ToString(),
                                Prorate2 = x["Prorate2"].ToString(),
                                Prorate3 = x["Prorate3"].ToString(),
                                ProrateType = x["ProrateType"].ToString(),
                                ProrateMethod = x["ProrateMethod"].ToString(),
                                DebitAcc = x["DebitAcc"].ToString(),
                                CreditAcc = x["CreditAcc"].ToString(),
                                BudgetAcc = x["BudgetAcc"].ToString(),
                                IncludeToBudget = x["IncludeToBudget"].ToString(),
                                IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(),
                                SPTNo = x["SPTNo"].ToString(),
                                RecapNo = x["RecapNo"].ToString(),
                                IsActive = x["IsActive"].ToString(),
                                Deduction = x["Deduction"].ToString(),
                                DeductionPercentage = x["DeductionPercentage"].ToString(),
                                WageTypeGenerated = x["WageTypeGenerated"].ToString(),
                                WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()),
                                WageTypeForeign = x["WageTypeForeign"].ToString(),
                                WTForeignConvType = x["WTForeignConvType"].ToString(),
                                Notes = x["Notes"].ToString(),
                                CreateBy = x["CreateBy"].ToString(),
                                CreateDate = x["CreateDate"].ToString(),
                                ChangeBy = x["ChangeBy"].ToString(),
                                ChangeDate = x["ChangeDate"].ToString()
                            }
                        })
                                .FirstOrDefault()
                                );
                    }
                }
            }
            #endregion

            #region Calculate Annual Regular Tax
            // The annual regular tax uses the configuration looked up for annualRegTaxSiteCode.
            PHRPYMW0601 annualRegTaxSiteConf = this.SearchPayPeriodConfiguration(annualRegTaxSiteCode);

            // A missing configuration skips both the PPh21 calculation and the entry.
            if (annualRegTaxSiteConf != null)
            {
                // Uses the regular taxable income with no tax ID check, unlike the total tax
                // block.
                decimal sumAnnualRegTax = PPh21Calculation(sumAnnualTaxIncomeReg);
                // Only a positive tax adds an entry.
                if (sumAnnualRegTax > 0)
                {
                    // The entry code and descriptions come from the configuration for
                    // annualRegTaxSiteCode.
                    resultWT.Add(payBasic.Select(x => new WageType()
                    {
                        Code = annualRegTaxSiteConf.WageTypeDefinition,
                        Description = annualRegTaxSiteConf.WTDefinitionDesc,
                        Number = 1,
                        Rate = sumAnnualRegTax,
                        Amount = sumAnnualRegTax,
                        Configuration = new PHRPYCU0300()
                        {
                            StartDate = x["StartDate"].ToString(),
                            EndDate = x["EndDate"].ToString(),
                            WageTypeDefinition = annualRegTaxSiteConf.WageTypeDefinition,
                            WTDefinitionDesc = annualRegTaxSiteConf.WTDefinitionDesc,
                            CalculationDescription = annualRegTaxSiteConf.CalculationDescription,
                            Sequence = x["Sequence"].ToString(),
                            GrossupSequence = x["GrossupSequence"].ToString(),
                            WageGroup = x["WageGroup"].ToString(),
                            Type = x["Type"].ToString(),
                            Regular = x["Regular"].ToString(),
                            Taxable = x["Taxable"].ToString(),
                            PreTax = x["PreTax"].ToString(),
                            Valuation = x["Valuation"].ToString(),
                            Overwrite = x["Overwrite"].ToString(),
                            IsPesangon = x["IsPesangon"].ToString(),
                            Base = x["Base"].ToString(),
                            Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
                            MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
                            MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
                            AmountRangeMsgType = x["AmountRangeMsgType"].ToString(),
                            TaxSubsidy = x["TaxSubsidy"].ToString(),
                            Prorate1 = x["Prorate1"].ToString(),
                            Prorate2 = x["Prorate2"].ToString(),
                            Prorate3 = x["Prorate3"].ToString(),
                            ProrateType = x["ProrateType"].ToString(),
                            ProrateMethod = x["ProrateMethod"].ToString(),
                            DebitAcc = x["DebitAcc"].ToString(),
                            CreditAcc = x["CreditAcc"].ToString(),
                            BudgetAcc = x["BudgetAcc"].ToString(),
                            IncludeToBudget = x["IncludeToBudget"].ToString(),
                            IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(),
                            SPTNo = x["SPTNo"].ToString(),
                            RecapNo = x["RecapNo"].ToString(),
                            IsActive = x["IsActive"].ToString(),
                            Deduction = x["Deduction"].ToString(),
                            DeductionPercentage = x["DeductionPercentage"].ToString(),
                            WageTypeGenerated = x["WageTypeGenerated"].ToString(),
                            WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()),
                            WageTypeForeign = x["WageTypeForeign"].ToString(),
                            WTForeignConvType = x["WTForeignConvType"].ToString(),
                            Notes = x["Notes"].ToString(),
                            CreateBy = x["CreateBy"].ToString(),
                            CreateDate = x["CreateDate"].ToString(),
                            ChangeBy = x["ChangeBy"].ToString(),
                            ChangeDate = x["ChangeDate"].ToString()
                        }
                    })
                            .FirstOrDefault()
                            );
                }
            }
            #endregion


            #region Calculate Annual Prev Awal Tahun
            // The configuration for annualRegTaxPrevAwalTahunCode supplies only the code and
            // descriptions of this entry.
            PHRPYMW0601 prevAwalTahunTaxCode = this.SearchPayPeriodConfiguration(annualRegTaxPrevAwalTahunCode);

            // The sum filters on this.monthRegTaxCode, the class member, not on the
            // monthRegTaxCode parameter or this configuration's definition. Changing the parameter
            // therefore does not change this total. The same date key as the other sums applies.
            if (prevAwalTahunTaxCode != null)
            {
                // SUM nomor wage type tersebut sesuai dengan yg terdapat dalam RT.
                decimal sumPrevAwalTahunRegTax = listPendapatanTidakTeraturSetahun.Where(x => (x.PayPeriodYear + x.PayPeriodMonth).CompareTo(monthBeforeAwalPenyetahunan) <= 0 && x.WageType == this.monthRegTaxCode)
                    .Sum(w => w.Number);
                // A zero total adds no entry.
                if (sumPrevAwalTahunRegTax > 0)
                {
                    // The amount is the summed Number, with no TaxStatus reset, unlike the monthly
                    // block.
                    resultWT.Add(payBasic.Select(x => new WageType()
                    {
                        Code = prevAwalTahunTaxCode.WageTypeDefinition,
                        Description = prevAwalTahunTaxCode.WTDefinitionDesc,
                        Number = 1,
                        Rate = sumPrevAwalTahunRegTax,
                        Amount = sumPrevAwalTahunRegTax,
                        Configuration = new PHRPYCU0300()
                        {
                            StartDate = x["StartDate"].ToString(),
                            EndDate = x["EndDate"].ToString(),
                            WageTypeDefinition = prevAwalTahunTaxCode.WageTypeDefinition,
                            WTDefinitionDesc = prevAwalTahunTaxCode.WTDefinitionDesc,
                            CalculationDescription = prevAwalTahunTaxCode.CalculationDescription,
                            Sequence = x["Sequence"].ToString(),
                            GrossupSequence = x["GrossupSequence"].ToString(),
                            WageGroup = x["WageGroup"].ToString(),
                            Type = x["Type"].ToString(),
                            Regular = x["Regular"].ToString(),
                            Taxable = x["Taxable"].ToString(),
                            PreTax = x["PreTax"].ToString(),
                            Valuation = x["Valuation"].ToString(),
                            Overwrite = x["Overwrite"].ToString(),
                            IsPesangon = x["IsPesangon"].ToString(),
                            Base = x["Base"].ToString(),
                            Percentage = Convert.ToDecimal(x["Percentage"].ToString()),
                            MinAmount = Convert.ToDecimal(x["MinAmount"].ToString()),
                            MaxAmount = Convert.ToDecimal(x["MaxAmount"].ToString()),
                            AmountRangeMsgType = x["AmountRangeMsgType"].ToString(),
                            TaxSubsidy = x["TaxSubsidy"].ToString(),
                            Prorate1 = x["Prorate1"].ToString(),
                            Prorate2 = x["Prorate2"].ToString(),
                            Prorate3 = x["Prorate3"].ToString(),
                            ProrateType = x["ProrateType"].ToString(),
                            ProrateMethod = x["ProrateMethod"].ToString(),
                            DebitAcc = x["DebitAcc"].ToString(),
                            CreditAcc = x["CreditAcc"].ToString(),
                            BudgetAcc = x["BudgetAcc"].ToString(),
                            IncludeToBudget = x["IncludeToBudget"].ToString(),
                            IncludeToVacancyBudget = x["IncludeToVacancyBudget"].ToString(),
                            SPTNo = x["SPTNo"].ToString(),
                            RecapNo = x["RecapNo"].ToString(),
                            IsActive = x["IsActive"].ToString(),
                            Deduction = x["Deduction"].ToString(),
                            DeductionPercentage = x["DeductionPercentage"].ToString(),
                            WageTypeGenerated = x["WageTypeGenerated"].ToString(),
                            WTGeneratedPercentage = Convert.ToDecimal(x["WTGeneratedPercentage"].ToString()),
                            WageTypeForeign = x["WageTypeForeign"].ToString(),
                            WTForeignConvType = x["WTForeignConvType"].ToString(),
                            Notes = x["Notes"].ToString(),
                            CreateBy = x["CreateBy"].ToString(),
                            CreateDate = x["CreateDate"].ToString(),
                            ChangeBy = x["ChangeBy"].ToString(),
                            ChangeDate = x["ChangeDate"].ToString()
                        }
                    })
                            .FirstOrDefault()
                            );
                }
            }
            #endregion

            // The out parameter must be set before returning. It is always 0 on this path.
            remainIrregWT = 0;

            // Returns the entries in block order. The list holds no entries when none of the
            // blocks adds one.
            return resultWT;
        }
    }
}

/*
 * Looks up the active definition row in PHRPYCU0300 for a wage type code whose date range covers
 * the payroll period. It then turns that row into a wage type that carries the row as its
 * configuration. The query is built as text and run through the payroll context, and the first
 * returned row is mapped field by field. When no row matches, the result is null, so callers must
 * check for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using SoldeVex.PriveBex.Data.Access.ReportingServices;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PayrollExecution
    {
		#region PHRPYCU0300 WAGE TYPE DEFINITION

		/// <summary>
		/// Number is always 1, and both Rate and Amount are set to sumTHPR, so sumTHPR 2500000
		/// gives Rate 2500000 and Amount 2500000. Percentage, MinAmount and MaxAmount from the row
		/// are only stored in Configuration and are not applied here.
		/// </summary>
		public PY_Contract.WageType PHRPYCU0300(SMEPayrollContext dbSME, TR_Table TRObject, string PHID, string PayrollPeriod, string WageTypeCode, decimal sumTHPR)
		{
			// Single quotes in the code and period are doubled so each value stays inside its SQL
			// string literal, and a null argument becomes an empty string. BETWEEN includes both
			// the start and end dates.
			string sqlCu = " SELECT * FROM PHRPYCU0300 AS A " +
							"WHERE A.WageTypeDefinition = '" + (WageTypeCode ?? "").Replace("'", "''") + "' AND A.IsActive = '1' AND " +
							" '" + (PayrollPeriod ?? "").Replace("'", "''") + "' BETWEEN A.StartDate and A.EndDate  ";
			// Each row comes back as a dictionary keyed by column name, so indexing a column
			// missing from the result throws KeyNotFoundException.
			List<Dictionary<string, object>> drRetCU = dbSME.ExecuteQueryKEYVALUE<Dictionary<string, object>>(sqlCu);

			// A null result and an empty list both return null, which avoids the exception that
			// First would throw on no rows.
			if (drRetCU == null || !drRetCU.Any()) return null;

			// Select is lazy, so only the first matching row is mapped. With no ORDER BY, which
			// row wins among several matches is up to the database. A database NULL in Percentage,
			// MinAmount, MaxAmount or WTGeneratedPercentage turns into an empty string here, which
			// is taken as 0.
			return drRetCU.Select(x => new PY_Contract.WageType
			{
				Code = x["WageTypeDefinition"].ToString(),
				Description = x["WTDefinitionDesc"].ToString(),
				Number = 1,
				Rate = sumTHPR,
				Amount = sumTHPR,
				Configuration = new PY_Contract.PHRPYCU0300()
				{
					StartDate = x["StartDate"].ToString(),
					EndDate = x["EndDate"].ToString(),
					WageTypeDefinition = x["WageTypeDefinition"].ToString(),
					WTDefinitionDesc = x["WTDefinitionDesc"].ToString(),
					CalculationDescription = x["CalculationDescription"].ToString(),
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
					Percentage = Convert.ToDecimal(!string.IsNullOrEmpty(x["Percentage"].ToString()) ? x["Percentage"].ToString() : "0"),
					MinAmount = Convert.ToDecimal(!string.IsNullOrEmpty(x["MinAmount"].ToString()) ? x["MinAmount"].ToString() : "0"),
					MaxAmount = Convert.ToDecimal(!string.IsNullOrEmpty(x["MaxAmount"].ToString()) ? x["MaxAmount"].ToString() : "0"),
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
					WTGeneratedPercentage = Convert.ToDecimal(!string.IsNullOrEmpty(x["WTGeneratedPercentage"].ToString()) ? x["WTGeneratedPercentage"].ToString() : "0"),
					WageTypeForeign = x["WageTypeForeign"].ToString(),
					WTForeignConvType = x["WTForeignConvType"].ToString(),
					Notes = x["Notes"].ToString(),
					CreateBy = x["CreateBy"].ToString(),
					CreateDate = x["CreateDate"].ToString(),
					ChangeBy = x["ChangeBy"].ToString(),
					ChangeDate = x["ChangeDate"].ToString()
				}
			}).First();
		}

		#endregion
	}
}

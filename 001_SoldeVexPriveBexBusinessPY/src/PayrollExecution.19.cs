using System;
using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Data.Access;
using SoldeVex.PriveBex.Data.Core;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;

namespace SoldeVex.PriveBex.Business.PY
{
    /// <summary>
    /// The members of PayrollExecution that the other parts use and that no part declared. Where class
    /// PY declares a field of the same name (PY.2.cs), the declaration is the same.
    /// </summary>
    public partial class PayrollExecution
    {
        #region FIELDS

        // Wage type codes read from the payroll parameters by SetParamsValue (as in PY).
        public string regGrossWTCode = "";
        public string regNetWTCode = "";
        public string irregGrossWTCode = "";
        public string irregNetWTCode = "";
        public string totGrossInWTCode = "";
        public string totInWTCode = "";
        public string nonTaxableIncomeWTCode = "";
        public string taxAllowanceIrregularForce = "";
        public string regGrossInWTCode = "";
        public string irregGrossInWTCode = "";
        public string regTaxInWTCode = "";
        public string irregTaxInWTCode = "";
        public string biayaJabRegWTCode = "";
        public string biayaJabIrregWTCode = "";
        public string ptkpWTCode = "";
        public string annualRegInWTCode = "";
        public string annualGrossInWTCode = "";
        public string prevAwalTahunRegInWTCode = "";
        public string prevAwalTahunIrregInWTCode = "";
        public string prevRegInWTCode = "";
        public string prevIrregInWTCode = "";
        public string annualTaxInTotWTCode = "";
        public string annualTaxInRegWTCode = "";
        public string prevAwalTahunRegTaxWTCode = "";
        public string prevAwalTahunIrregTaxWTCode = "";
        public string prevRegTaxWTCode = "";
        public string prevIrregTaxWTCode = "";
        public string annualTotTaxWTCode = "";
        public string annualRegTaxWTCode = "";
        public string monthIrregTaxCode = "";
        public string monthRegTaxCode = "";
        public string monthTaxCode = "";
        public string netInWTCode = "";
        public string othDeductWTCode = "";
        public string thpWTCode = "";
        public string loanBalanceAccumWTCode = "";
        public string loanPaymentAccumWTCode = "";
        public string loanRepaymentInterestAccumWTCode = "";
        public string loanRepaymentPrincipalAccumWTCode = "";
        public string loanSpecialRepaymentAccumWTCode = "";
        public string payrollLoanBalanceAktif = "";
        public string payrollLoanRepayInterestAktif = "";
        public string payrollLoanRepayPrincipalAktif = "";
        public string payrollLoanPaymentAktif = "";
        public string payrollLoanSpecialRepayAktif = "";
        public string taxAllowancePesangonWTCode = "";
        public string taxPesangonWTCode = "";
        // Wage type and switch codes that only PayrollExecution reads from the payroll parameters (SetParamsValue).
        public string loanAdminFeeAccumWTCode = "";
        public string payrollLoanAdminFeeAktif = "";
        public string thpRoundWTCode = "";
        public string thpRoundAmount = "";

        // Status codes, rounding settings and e-mail/date codes from the payroll parameters (as in PY).
        public string employee_status_code_termination = "";
        public string workDayFlag = "";
        public string HR_PY_TAX_ROUNDING_DIRECTION = "";
        public string TAX_ROUNDING_DIRECTION = "";
        public int HR_PY_TAX_ROUNDING_DECIMAL = 0;
        public int TAX_ROUNDING_DECIMAL = 0;
        public string EmailCode = "";
        public string EmailParam = "";
        public string DateSpecifikationCode = "";
        // Currency code given to wage types whose configuration row carries none (GetBenefitDanaPera).
        public string HR_PY_CURRENCY = "";

        // Scratch map of payroll variables that GetVariable fills and the eligibility formulas read (as in PY).
        private Dictionary<string, object> variablePayroll = new Dictionary<string, object>();

        // Configuration and master data lists that InitPayroll and PayrollGeneralValidation load (as in PY).
        public IEnumerable<Dictionary<string, object>> wageTypesConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> taxBracketConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> taxBracketPesangonConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> ptkpConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> payConstValConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> payScaleConstValConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> cumulationConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> empType = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> movementReason = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> SystemParamConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> dayTypeConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> pubHolidayConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> wsCalConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> overtimeBracketConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> loanTypeConf = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> currency = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> currency_convert_types = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYTRPAYPERIOD = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYCURRATE = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PCMEPEMPOFF = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PCMEPEMPTYP = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYBENTYPE = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYBENCAL = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYBENLEVEL = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> CHRPYDANAPERA = new List<Dictionary<string, object>>();
        // Configuration lists that only PayrollExecution loads in InitPayroll: overtime rules and regional minimum wages.
        public IEnumerable<Dictionary<string, object>> PHRPYCUPROD0001 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYCUPROD0002 = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> PHRPYMWR = new List<Dictionary<string, object>>();

        // Run parameters that SetParamRunPayroll reads from the caller's Param dictionary.
        private string payrollGroup;
        private string employeeArea;
        private string employeeType;
        private string employeeSubType;
        private string payrollStatus;
        private bool forceRetro;
        private string forceRetroMonth;
        private string forceRetroYear;
        private bool simulate;
        // Forced-retro settings copied from the run parameters by PayrollRunExecution (as PY's properties).
        public bool _forceRetro { get; set; }
        public string _forceRetroMonth { get; set; }
        public string _forceRetroYear { get; set; }
        // The pay group's PHRPYPGCTRL row and the run period's first and last day, set by PayrollGeneralValidation.
        private Dictionary<string, object> PayrollControl;
        private string periodRunAwal;
        private string periodRunAkhir;

        // Wage type codes of the summary wage types that HitungPajak builds (rows of wageTypesConf keyed by wage_type).
        public string IG_Sum_Reguler_Gross = "";
        public string IG_Sum_Reguler_Net = "";
        public string IG_Sum_Irregular_Gross = "";
        public string IG_Sum_Irregular_Net = "";
        public string IG_Sum_Non_Taxable_Income = "";
        public string IG_Sum_Income = "";
        public string IG_Sum_RGI = "";
        public string IG_Sum_IGI = "";
        public string IG_Sum_TGI = "";
        public string IG_Sum_TGI_BEOY = "";
        public string IG_Sum_TII_BEOY = "";
        public string IG_Sum_TAGI_BP = "";
        public string IG_Sum_IAGI_BP = "";
        public string IG_Sum_FCR = "";
        public string IG_Sum_FCI = "";
        public string IG_Sum_RTI = "";
        public string IG_Sum_ITI = "";
        public string IG_Sum_ARI = "";
        public string IG_Sum_AGI = "";
        public string IG_Sum_PTKP = "";
        public string IG_Sum_ATIT = "";
        public string IG_Sum_ATIR = "";
        public string IG_Sum_ATT = "";
        public string IG_Sum_ART = "";
        public string IG_Sum_AdditionalArtBefOY_Heutung = "";
        public string IG_Sum_AdditionalInArtBefOY_Heutung = "";
        public string IG_Sum_ArtPerBln_Heutung = "";
        public string IG_Sum_ArtPerBln_Irreg_Heutung = "";
        public string IG_Sum_Tax_Month_Irreg_3Utj = "";
        public string IG_Sum_ArtPerBln_Heutung_result = "";
        public string IG_Sum_Month_Tax = "";
        public string IG_Sum_Net_Income = "";
        public string IG_Sum_Total_Deduction = "";
        public string IG_Sum_THP = "";
        // Wage type system groups that HitungPajak sums for the retro recalculation.
        public string IG_WTGROUP_GROSS = "";
        public string IG_WTGROUP_ALLOWANCE = "";
        public string IG_WTGRADE = "";
        public string IG_WTGRING = "";
        // The period whose wage types HitungPajak recalculates; copied into WageType.RecalculatedPeriod and matched against it.
        public string recalculatedPeriod;

        // Wage types that BacaTarifWageTypeI1 and BacaTarifWageTypeI2 price.
        public List<WageType> wtList = new List<WageType>();

        #endregion

        #region METHODS

        // The per-employee payroll calculation that PayrollRunExecution calls for each employee; written in its own issue.
        private void RunningPayroll(PayrollDataUser PayrollDataUser, UserData user, bool simulate, ref PayrollLog log)
        {
            throw new NotImplementedException("RunningPayroll of PayrollExecution: issue 'Run and simulate payroll with PayrollExecution.PayrollRunExecution'");
        }

        // The wage type maintenance row (PHRPYMW0601) of a wage type code, or null when the code is not set up there.
        public PHRPYMW0601 SearchPayPeriodConfiguration(string wageTypeCode)
        {
            // The code is sent as a parameter; a null or empty code matches no row, so the caller skips that step.
            List<Dictionary<string, object>> rows = DbContext.GetQueryResult(
                "SELECT WageTypeDefinition, WTDefinitionDesc, CalculationDescription FROM PHRPYMW0601 WHERE WageTypeDefinition = @code",
                new Dictionary<string, object> { { "@code", wageTypeCode } });
            return rows.Select(x => new PHRPYMW0601
            {
                WageTypeDefinition = x["WageTypeDefinition"].ToString(),
                WTDefinitionDesc = x["WTDefinitionDesc"].ToString(),
                CalculationDescription = x["CalculationDescription"].ToString()
            }).FirstOrDefault();
        }

        // The annual PPh21 of an annual taxable income, by the progressive brackets of taxBracketConf (PHRPYCU0301).
        public decimal PPh21Calculation(decimal taxableIncome)
        {
            // The brackets are loaded here when InitPayroll has not loaded them, as GetPayrollParam loads its parameters.
            if (taxBracketConf == null || taxBracketConf.ToList().Count == 0)
                taxBracketConf = PayrollDataAccess.GetData("PHRPYCU0301", new Dictionary<string, object>(), ref Message);

            // The same band walk as HitungPajak: "Bracket" is a cumulative upper limit per Sequence 1..n, each band
            // is taxed at its BracketRate percent, and what is left after the last band is taxed at the last rate.
            // A zero or negative income gives no tax.
            decimal tax = 0;
            if (taxableIncome > 0)
            {
                decimal prevBracket = 0;
                int bracketCount = taxBracketConf.Count();
                for (int i = 1; i <= bracketCount; i++)
                {
                    var bracket = taxBracketConf.Where(o => Convert.ToInt32(o["Sequence"].ToString()) == i).FirstOrDefault();
                    decimal band = (decimal)bracket["Bracket"] - prevBracket;
                    if (taxableIncome <= band || i == bracketCount)
                    {
                        tax = tax + taxableIncome * (decimal)bracket["BracketRate"] / 100;
                        break;
                    }
                    tax = tax + band * (decimal)bracket["BracketRate"] / 100;
                    taxableIncome = taxableIncome - band;
                    prevBracket = (decimal)bracket["Bracket"];
                }
            }
            // Rounded as HitungPajak rounds the annual tax: payroll tax precision, direction "D".
            return SolreraRound(tax, HR_PY_TAX_ROUNDING_DECIMAL, "D");
        }

        // The configuration of a wage type: its wageTypesConf row mapped by ToConfiguration, or null when it has none.
        private PY_Contract.PHRPYCU0300 getWTConfiguration(string wageTypeCode)
        {
            return wageTypesConf.Where(x => x["WageTypeDefinition"].ToString() == wageTypeCode).Select(ToConfiguration).FirstOrDefault();
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Business.PY;
using SoldeVex.PriveBex.Data.Access.ReportingServices;
using Xunit;
using static SoldeVex.PriveBex.Business.PY.PY_Contract;

namespace PriveBex.Tests
{
    /// <summary>
    /// PayrollExecution's two standalone jobs on tests/data/sample.sql. Salary rows (annual amounts): E001, K/1,
    /// ARI 120,000,000 and AGI 150,000,000; E002, TK/0 (PTKP 54,000,000), ARI 80,000,000 and AGI 90,000,000. Each
    /// result line carries the code of its own wage type. Brackets 5% to 60,000,000, 15% to 250,000,000.
    /// THPR, the THP rounding wage type, is active from 20240101 to 20241231.
    /// </summary>
    [Collection("Database")]
    public class RegularTaxTests
    {
        private static List<WageType> RegularTax(string empID, bool isNewEmployee, string monthRegTaxCode = "", string monthIrregTaxCode = "",
            string annualTotTaxCode = "", params PHRPYTR0301CUM[] earlierYears)
        {
            var payUser = new PayrollDataUser { EmpID = empID, IsNewEmployee = isNewEmployee, SystemDate = new DateTime(2024, 12, 31),
                PayrollConfiguration = SoldeVex.PriveBex.Business.PY.PayrollConfig.PayrollConfig.PPh21 };
            decimal remainIrregWT;
            List<WageType> result = new PayrollExecution().MagicMethodCalculationRegularTax(payUser, monthRegTaxCode, monthIrregTaxCode, "ARI", "AGI",
                "APTKP", "ATIT", "ATIR", annualTotTaxCode, "ART", "", "", "", earlierYears.ToList(), out remainIrregWT);
            Assert.Equal(0, remainIrregWT);
            return result;
        }

        [Fact]
        public void RegularTaxOfExistingEmployee()
        {
            // Taxable total and regular income in full, then the regular tax: 60,000,000 × 5% + 60,000,000 × 15%.
            Assert.Equal(new[] { 150000000m, 120000000m, 12000000m }, RegularTax("E001", false).Select(w => w.Amount));
        }

        [Fact]
        public void NewEmployeeGetsThePTKPLine()
        {
            // PTKP of TK/0 first, deducted from both incomes; tax 26,000,000 × 5%.
            List<WageType> result = RegularTax("E002", true);
            Assert.Equal(new[] { 54000000m, 36000000m, 26000000m, 1300000m }, result.Select(w => w.Amount));
            Assert.Equal(new[] { "APTKP", "ATIT", "ATIR", "ART" }, result.Select(w => w.Code));
        }

        /// <summary>
        /// With the month's regular and irregular tax (6102, 6103) and the annual total tax (6101) set up: the month taxes
        /// of earlier years (not March 2024's) count when the tax status changed over the salary rows (20000111: TK/0,
        /// then K/0), and the annual total tax, 60,000,000 × 5% + 50,000,000 × 15%, is that of an employee with an NPWP
        /// (20000111).
        /// </summary>
        [Theory]
        [InlineData("20000111", new[] { "6102", "6103", "ATIT", "ATIR", "6101", "ART" }, new[] { 1200000d, 300000d, 110000000d, 100000000d, 10500000d, 9000000d })]
        [InlineData("20000112", new[] { "6102", "6103", "ATIT", "ATIR", "ART" }, new[] { 0d, 0d, 90000000d, 80000000d, 6000000d })]
        public void MonthTaxesAndAnnualTotalTax(string empID, string[] codes, double[] amounts)
        {
            List<WageType> result = RegularTax(empID, false, "6102", "6103", "6101",
                new PHRPYTR0301CUM { PayPeriodMonth = "12", PayPeriodYear = "2023", WageType = "6102", Number = 1200000m },
                new PHRPYTR0301CUM { PayPeriodMonth = "12", PayPeriodYear = "2023", WageType = "6103", Number = 300000m },
                new PHRPYTR0301CUM { PayPeriodMonth = "03", PayPeriodYear = "2024", WageType = "6102", Number = 500000m });
            Assert.Equal(codes, result.Select(w => w.Code));
            Assert.Equal(amounts.Select(a => (decimal)a), result.Select(w => w.Amount));
        }

        private static WageType THPRounding(string period)
        {
            return new PayrollExecution().PHRPYCU0300(new SMEPayrollContext(), new TR_Table(), "E001", period, "THPR", 250000m);
        }

        [Fact]
        public void THPRoundingWageType()
        {
            WageType wt = THPRounding("20240615");
            Assert.Equal(("THPR", 1m, 250000m, 250000m), (wt.Code, wt.Number, wt.Rate, wt.Amount));
            Assert.Equal(("20240101", "20241231"), (wt.Configuration.StartDate, wt.Configuration.EndDate));
        }

        [Fact]
        public void NoTHPRoundingWageTypeOutsideTheDefinition()
        {
            Assert.Null(THPRounding("20250115"));
            Assert.Null(THPRounding("20230615")); // the 2023 definition is inactive
        }
    }
}

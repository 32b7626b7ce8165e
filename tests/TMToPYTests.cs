using System.Collections.Generic;
using SoldeVex.PriveBex.Implementation.Velvovio.Business.TMToPYVar1;
using Xunit;

namespace PriveBex.Tests
{
    /// <summary>
    /// TMToPY's jobs on tests/data/sample.sql, period 20240101..20240131, amount type 1.
    /// E001: 20 own work days of 8 hours; leave I01 and I02 once each (a third runs past the period end); sick S01 once;
    /// alpa A01 on 15, 16 and 31 Jan, for TPK also A02 on 26 Jan, for Jasprod only A03 on 5 Jan; late 30, 60
    /// and 90 minutes (3 h), early leave 60 and 30 minutes. Pay: 1000 = 5,000,000, 1100 = 1,000,000,
    /// 3000 = 200,000, and 2000 = 500,000 paid once in January.
    /// </summary>
    [Collection("Database")]
    public class TMToPYTests
    {
        private static Dictionary<string, object> Employee(string id, string schedule = "NORM", string type = "1", string subType = "K1")
        {
            return new Dictionary<string, object> { ["EmployeeID"] = id, ["Column1"] = "20240101", ["Column2"] = "20240131",
                ["WorkScheduleType"] = schedule, ["EmployeeType"] = type, ["EmployeeSubType"] = subType };
        }

        private static string Run(string job, Dictionary<string, object> personalData)
        {
            return (string)typeof(TMToPY).GetMethod(job).Invoke(new TMToPY(), new object[] { personalData });
        }

        [Theory]
        [InlineData(nameof(TMToPY.GetTotalWorkDay), "20")]        // own day records flagged WORK
        [InlineData(nameof(TMToPY.GetTotalJamKerja), "160")]      // 8 × 20
        [InlineData(nameof(TMToPY.GetTotalIzin), "2")]            // I01 once and I02 once: each listed code counts
        [InlineData(nameof(TMToPY.GetTotalAlpa), "3")]
        [InlineData(nameof(TMToPY.GetJamTelat), "3.00")]          // (30 + 60 + 90) / 60
        [InlineData(nameof(TMToPY.GetTotalSakitTPK), "1")]
        [InlineData(nameof(TMToPY.GetTotalAlpaTPK), "4")]
        [InlineData(nameof(TMToPY.GetTotalAlpaJasprod), "1")]
        [InlineData(nameof(TMToPY.GetJamTelatBracket), "4.50")]   // (180 + 60 + 30) / 60
        public void AttendanceCounts(string job, string expected)
        {
            Assert.Equal(expected, Run(job, Employee("E001")));
        }

        [Theory]
        [InlineData(nameof(TMToPY.GetTotalAmountType), "1")]
        [InlineData(nameof(TMToPY.GetAmountBaseBulanan), "5000000")]          // BULAN: 1000 (the 2023 record has ended)
        [InlineData(nameof(TMToPY.GetAmountPengurangZakat), "100000.0000")]   // PZAKAT: 200,000 × 0.5
        [InlineData(nameof(TMToPY.GetAmountBaseTPK), "6000000")]              // formula 01: CACEHTMTOPYBASETPK TPK = 1000 + 1100
        [InlineData(nameof(TMToPY.GetAmountBaseTPK2024), "5500000")]          // wage types 1000, 2000
        [InlineData(nameof(TMToPY.GetAmountBaseJasprod), "5500000")]          // formula 01: JASPROD = 1000 + 2000
        [InlineData(nameof(TMToPY.GetAmountBaseJasprod2024), "1500000")]      // wage types 1100, 2000
        [InlineData(nameof(TMToPY.GetAmountBaseZakat), "6500000")]            // ZAKAT: 1000 + 1100 + 2000
        [InlineData(nameof(TMToPY.GetAmountBaseDankes), "6000000")]           // DANKES: 1000 + 1100
        [InlineData(nameof(TMToPY.GetAmountBaseDankesKar), "5000000")]        // DKAR: 1000
        [InlineData(nameof(TMToPY.GetAmountBaseTelatBracket), "1500000")]     // TELAT: 1100 + 2000
        public void BaseAmounts(string job, string expected)
        {
            Assert.Equal(expected, Run(job, Employee("E001")));
        }

        // Daily rates over 20 days: monthly 250,000, TPK 300,000, Jasprod 275,000, late bracket 75,000.
        // Late brackets ("01"): 1-30 min 5%/10, 31-60 min 10%/10, 61-120 min 20%/5; occurrences late + early
        // 2, 2 and 1, so a bracket deduction is rate × (0.005 × 2 + 0.01 × 2 + 0.04 × 1) = rate × 0.07.
        [Theory]
        [InlineData(nameof(TMToPY.GetPotIzin), "500000")]          // 250,000 × 2
        [InlineData(nameof(TMToPY.GetPotAlpa), "750000")]          // 250,000 × 3
        [InlineData(nameof(TMToPY.GetPotTelat), "93750")]          // 5,000,000 / 160 × 3
        [InlineData(nameof(TMToPY.GetPotIzinTPK), "600000")]       // 300,000 × 2
        [InlineData(nameof(TMToPY.GetPotAlpaTPK), "1200000")]      // 300,000 × 4
        [InlineData(nameof(TMToPY.GetPotTelatTPK), "21000")]       // 300,000 × 0.07
        [InlineData(nameof(TMToPY.GetPotSakitTPK), "150000")]      // 300,000 × 1 / 2
        [InlineData(nameof(TMToPY.GetPotTPK), "1971000")]          // sum of the four above
        [InlineData(nameof(TMToPY.GetPotIzinJasprod), "550000")]   // 275,000 × 2
        [InlineData(nameof(TMToPY.GetPotAlpaJasprod), "275000")]   // 275,000 × 1
        [InlineData(nameof(TMToPY.GetPotTelatJasprod), "19250")]   // 275,000 × 0.07
        [InlineData(nameof(TMToPY.GetPotSakitJasprod), "137500")]  // 275,000 × 1 / 2
        [InlineData(nameof(TMToPY.GetPotJasprod), "981750")]       // sum of the four above
        [InlineData(nameof(TMToPY.GetPotZakat), "198594")]         // (6,500,000 + 1,343,750 + 100,000) × 2.5%
        [InlineData(nameof(TMToPY.GetPotDankes), "293750")]        // (6,000,000 + 1,343,750) × 4%
        [InlineData(nameof(TMToPY.GetPotDankesKar), "253750")]     // (5,000,000 + 1,343,750) × 4%
        [InlineData(nameof(TMToPY.GetPotTelatBracket), "5250")]    // 75,000 × 0.07
        public void Deductions(string job, string expected)
        {
            Assert.Equal(expected, Run(job, Employee("E001")));
        }

        // E002 has no own day records (22 calendar work days), pay 4,400,000, type 2, leave 1, alpa 1, late 1 h.
        [Theory]
        [InlineData(nameof(TMToPY.GetTotalWorkDay), "22")]  // falls back to the NORM calendar
        [InlineData(nameof(TMToPY.GetPotZakat), "4250")]    // below the threshold, no benefit: (0 + 200,000 + 200,000 + 25,000) × 1%
        [InlineData(nameof(TMToPY.GetPotDankes), "0")]      // employee type not in PHRPY_BAS_TTP_EMPTYP_DANKES
        public void CalendarEmployee(string job, string expected)
        {
            Assert.Equal(expected, Run(job, Employee("E002", type: "2", subType: "K9")));
        }

        // E011 is sick once under S01 and once under S02; with both codes listed each counts.
        [Fact]
        public void SickCountsEveryListedCode()
        {
            DatabaseFixture.WithParameter("PHRPY_BAS_TTP_SAKITTKCODE", "S01,S02",
                () => Assert.Equal("2", Run(nameof(TMToPY.GetTotalSakitTPK), Employee("E011"))));
        }

        // Any formula other than "01" takes the 2024 wage-type lists.
        [Theory]
        [InlineData("PHRPY_BAS_TTP_BASEWT_TPK_FORMULA", nameof(TMToPY.GetAmountBaseTPK), "5500000")]
        [InlineData("PHRPY_BAS_TTP_BASEWT_JASPROD_FORMULA", nameof(TMToPY.GetAmountBaseJasprod), "1500000")]
        public void FormulaOtherThan01(string parameter, string job, string expected)
        {
            DatabaseFixture.WithParameter(parameter, "02", () => Assert.Equal(expected, Run(job, Employee("E001"))));
        }

        // Other than "01": CACEHTMTOPYLATEBRACKETV2 with the sub type when PHRPA_BAS_EMPSUB_TYP_PARAM lists it
        // (K1 brackets 2%/10, 4%/10, 8%/5), else with '' (10%/10, 20%/10, 40%/5).
        [Theory]
        [InlineData("K1", "2100")]   // 75,000 × (0.002 × 2 + 0.004 × 2 + 0.016 × 1)
        [InlineData("K9", "10500")]  // 75,000 × (0.01 × 2 + 0.02 × 2 + 0.08 × 1)
        public void LateBracketV2(string subType, string expected)
        {
            DatabaseFixture.WithParameter("PHRPY_BAS_TMTOPY_KETERLAMBATAN_PARAM", "02",
                () => Assert.Equal(expected, Run(nameof(TMToPY.GetPotTelatBracket), Employee("E001", subType: subType))));
        }

        [Theory]
        [InlineData("TMTOPYAMOUNTTYPE", nameof(TMToPY.GetTotalAmountType))]
        [InlineData("PHRPY_BAS_TTP_BASEWT_TPK_FORMULA", nameof(TMToPY.GetAmountBaseTPK))]
        [InlineData("PHRPY_BAS_TMTOPY_KETERLAMBATAN_PARAM", nameof(TMToPY.GetPotTelatBracket))]
        [InlineData("PHRPY_BASEZAKAT", nameof(TMToPY.GetPotZakat))]
        public void MissingParameterGivesZero(string parameter, string job)
        {
            DatabaseFixture.WithParameter(parameter, null, () => Assert.Equal("0", Run(job, Employee("E001"))));
        }

        // E003 has no records, and no calendar for its schedule.
        [Theory]
        [InlineData(nameof(TMToPY.GetAmountBaseBulanan))]     // no wage row: the TOP(1) read throws
        [InlineData(nameof(TMToPY.GetAmountPengurangZakat))]  // SUM of no rows is NULL
        [InlineData(nameof(TMToPY.GetPotIzin))]               // zero work days: the division throws
        public void MissingRowGivesZero(string job)
        {
            Assert.Equal("0", Run(job, Employee("E003", schedule: "NONE")));
        }
    }
}

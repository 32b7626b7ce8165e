namespace SoldeVex.PriveBex.Business.PY
{
    // Payroll code constants shared by the payroll classes.
    public class PYC000
    {
        // Work-schedule type codes, compared with PersonalWorkShedule.WorkSheduleType.
        public static class PersonalWorkScheduleType
        {
            // The public-holiday code, the same "PH" that names the public-holiday day type.
            public const string Public_Holiday = "PH";
        }
    }
}

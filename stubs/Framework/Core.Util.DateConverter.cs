// Stand-in for the ERP framework, which is not part of this repository; written from its callers here.
using System;
using System.Globalization;

namespace SoldeVex.PriveBex.Core.Util
{
    /// <summary>Date text as the database keeps it: DB8 is yyyyMMdd, DB14 is yyyyMMddHHmmss.</summary>
    public class DateConverter
    {
        public static DateConverter Instance { get; } = new DateConverter();

        public string DatetimeToDateStrDB8(DateTime date)
        {
            return date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        public string DatetimeToDateStrDB14(DateTime date)
        {
            return date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        public DateTime DateStrDB8ToDatetime(string date)
        {
            return DateTime.ParseExact(date.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture);
        }
    }
}

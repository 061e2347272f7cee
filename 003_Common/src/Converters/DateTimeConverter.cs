/*
 * Formats dates for WPF bindings and parses them back. A DateTime, or a string holding a
 * millisecond count added to a 1970-01-01 epoch, becomes text in the format given as the binding
 * parameter, or in "yyyy-MM-dd HH:mm:ss" when no format is given. Any date falling on 0001-01-01
 * comes out as null. ConvertBack parses the text into a DateTime and returns DBNull.Value when
 * parsing fails.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;


namespace Common.Converters
{
    public class DateTimeConverter : IValueConverter
    {

        private string DefaultFormat = "yyyy-MM-dd HH:mm:ss";

        #region Convert
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value != DBNull.Value && value is DateTime)//对时间进行判断
            {
                DateTime d = (DateTime)value;

                // Only the date part is checked, so default(DateTime) (0001-01-01 00:00) and any
                // time on that day are shown as empty.
                if (d.Year == 1 && d.Month == 1 && d.Day == 1)
                    return null;
                else
                    return d.ToString(string.IsNullOrWhiteSpace(parameter as string) ? DefaultFormat : parameter as string);
            }
            else if (value is string)
            {
                // Non-numeric text, numbers outside the long range and results outside the
                // DateTime range all end in the catch and return null.
                try
                {
                    long milliseconds = long.Parse(value.ToString());
                    // The epoch passes through the current time zone before the count is added, so
                    // "1000" yields one second after that shifted epoch.
                    DateTime epoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                    DateTime date = epoch.AddMilliseconds(milliseconds);

                    if (date.Year == 1 && date.Month == 1 && date.Day == 1)
                        return null;

                    return date.ToString(string.IsNullOrWhiteSpace(parameter as string) ? DefaultFormat : parameter as string);
                }
                catch
                {
                    return null;
                }
            }
            else
                return null;
        }
        #endregion

        #region ConvertBack
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                DateTimeFormatInfo info = new DateTimeFormatInfo();
                // The pattern is put on a fresh DateTimeFormatInfo that is passed as the format
                // provider for parsing.
                info.FullDateTimePattern = string.IsNullOrWhiteSpace(parameter as string) ? DefaultFormat : parameter as string;
                return Convert.ToDateTime(value, info);
            }
            catch (Exception)
            {
                return DBNull.Value;
            }
        }
        #endregion
    }

}

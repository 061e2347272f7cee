/*
 * Inverts a boolean in both directions of a WPF binding. Convert and ConvertBack share the same
 * rules. A bool is used as it is. The strings "true" and "false" are matched regardless of case.
 * An int or decimal counts only when it is 0 or 1. A recognised value comes back negated as a
 * bool?. Anything else, including null, comes back as null. Because negation undoes itself, the
 * same rules serve the reverse direction.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Common.Converters
{
    public class ReverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This stays null for values outside the recognised set, such as int 2, "yes" or a
            // double, so the result is null rather than false.
            bool? nullable = null;
            if (value != null)
            {
                if (value is bool)
                {
                    nullable = (bool)value;
                }
                else if (value is string)
                {
                    // Case is ignored, so "True", "TRUE" and "true" all map to true.
                    if (((string)value).ToLower().Equals("true"))
                    {
                        nullable = true;
                    }
                    else if (((string)value).ToLower().Equals("false"))
                    {
                        nullable = false;
                    }
                }
                else if (value is int)
                {
                    if ((int)value == 0)
                    {
                        nullable = false;
                    }
                    else if ((int)value == 1)
                    {
                        nullable = true;
                    }
                }
                else if (value is decimal)
                {
                    // Decimal comparison is by value, so 1.0m counts as 1 and becomes true.
                    if ((decimal)value == 0)
                    {
                        nullable = false;
                    }
                    else if ((decimal)value == 1)
                    {
                        nullable = true;
                    }
                }
                // Example: an int 0 becomes false and is returned as true; a null nullable
                // short-circuits to a null return.
                return nullable == null ? null : new bool?(!nullable.Value);
            }
            return null;
        }

        /// <summary>
        /// The body repeats Convert, so a control value of "False" or 0 is written back to the
        /// source as true.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool? nullable = null;
            if (value != null)
            {
                if (value is bool)
                {
                    nullable = (bool)value;
                }
                else if (value is string)
                {
                    if (((string)value).ToLower().Equals("true"))
                    {
                        nullable = true;
                    }
                    else if (((string)value).ToLower().Equals("false"))
                    {
                        nullable = false;
                    }
                }
                else if (value is int)
                {
                    if ((int)value == 0)
                    {
                        nullable = false;
                    }
                    else if ((int)value == 1)
                    {
                        nullable = true;
                    }
                }
                else if (value is decimal)
                {
                    if ((decimal)value == 0)
                    {
                        nullable = false;
                    }
                    else if ((decimal)value == 1)
                    {
                        nullable = true;
                    }
                }
                return nullable == null ? null : new bool?(!nullable.Value);
            }
            return null;
        }
    }
}

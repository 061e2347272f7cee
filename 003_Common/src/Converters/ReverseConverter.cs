using System;
using System.Globalization;
using System.Windows.Data;

namespace Common.Converters
{
    public class ReverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int num = 1;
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
                    var nums = value as int?;
                    var numeralBoolean = 0;
                    if (nums == numeralBoolean)
                    {
                        nullable = false;
                    }
                    else
                    {
                        nums = value as int?;
                        numeralBoolean = 1;
                        if (nums == numeralBoolean)
                        {
                            nullable = true;
                        }
                    }
                }
                else if (value is decimal)
                {
                    var nums = value as decimal?;
                    var numeralBoolean = (decimal)0; ;
                    if (nums == numeralBoolean)
                    {
                        nullable = false;
                    }
                    else
                    {
                        nums = value as decimal?;
                        numeralBoolean = (decimal)num;
                        if (nums == numeralBoolean)
                        {
                            nullable = true;
                        }
                    }
                }
                return nullable == null ? null : new bool?(!nullable.Value);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int num = 1;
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
                    var nums = value as int?;
                    var numeralBoolean = 0;
                    if (nums == numeralBoolean)
                    {
                        nullable = false;
                    }
                    else
                    {
                        nums = value as int?;
                        numeralBoolean = 1;
                        if (nums == numeralBoolean)
                        {
                            nullable = true;
                        }
                    }
                }
                else if (value is decimal)
                {
                    var nums = value as decimal?;
                    var numeralBoolean = (decimal)0; ;
                    if (nums == numeralBoolean)
                    {
                        nullable = false;
                    }
                    else
                    {
                        nums = value as decimal?;
                        numeralBoolean = (decimal)num;
                        if (nums == numeralBoolean)
                        {
                            nullable = true;
                        }
                    }
                }
                return nullable == null ? null : new bool?(!nullable.Value);
            }
            return null;
        }
    }
}

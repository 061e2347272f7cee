/*
 * Converts an object to a requested type with System.Convert.ChangeType, after a few
 * substitutions. For integer and decimal targets the exact strings "True" and "False" become 1 and
 * 0. For bool targets "1" or 1 becomes true and "0" or 0 becomes false. Null or DBNull gives null
 * for reference and nullable targets, and DBNull for plain value types, which the generic overload
 * replaces with default(T). A failed conversion gives the type's default for plain value types and
 * null for everything else.
 */
using System;
using System.ComponentModel;

namespace Common.Utils
{
    public class Converter
    {
        public static T Convert<T>(object value)
        {
            Type t = typeof(T);
            var result = Convert(value, t);
            // Example: Convert<int>(null) gets DBNull back and returns 0; any other result is
            // converted to T dynamically at run time.
            return result is DBNull ? default(T) : result;
        }

        public static dynamic Convert(object value, Type type)
        {
            try
            {
                if (IsNullableType(type))
                {
                    if (value == null || value == System.Convert.DBNull)
                    {
                        return null;
                    }
                    // Matching is exact and case-sensitive, so "true" is passed on to ChangeType,
                    // which fails for a number, and the catch returns null.
                    if (type.Equals(typeof(Nullable<int>)) || type.Equals(typeof(Nullable<short>)) || type.Equals(typeof(Nullable<long>)) || type.Equals(typeof(Nullable<decimal>)))
                    {
                        if (value.Equals("True"))
                        {
                            value = 1;
                        }
                        else if (value.Equals("False"))
                        {
                            value = 0;
                        }
                    }
                    else if (type.Equals(typeof(Nullable<bool>)))
                    {
                        // Equals(1) matches only a boxed int, so a long or decimal 1 is left for
                        // ChangeType.
                        if (value.Equals("1") || value.Equals(1))
                        {
                            value = true;
                        }
                        else if (value.Equals("0") || value.Equals(0))
                        {
                            value = false;
                        }
                    }
                    // ChangeType cannot target Nullable<T> itself, so it converts to the
                    // underlying type, and the boxed result is still usable as the nullable type.
                    NullableConverter nullableConverter = new NullableConverter(type);
                    return System.Convert.ChangeType(value, nullableConverter.UnderlyingType);

                }
                else
                {
                    if (value == null || value == System.Convert.DBNull)
                    {
                        // DBNull serves as a marker for value types so that Convert<T> can
                        // substitute default(T) instead of failing to convert null.
                        return type.IsValueType ? System.Convert.DBNull : null;
                    }
                    if (type.Equals(typeof(int)) || type.Equals(typeof(short)) || type.Equals(typeof(long)) || type.Equals(typeof(decimal)))
                    {
                        if (value.Equals("True"))
                        {
                            value = 1;
                        }
                        else if (value.Equals("False"))
                        {
                            value = 0;
                        }
                    }
                    else if (type.Equals(typeof(bool)))
                    {
                        if (value.Equals("1") || value.Equals(1))
                        {
                            value = true;
                        }
                        else if (value.Equals("0") || value.Equals(0))
                        {
                            value = false;
                        }
                    }
                    return System.Convert.ChangeType(value, type);
                }
            }
            catch (Exception)
            {
                // Example: Convert<int>("abc") throws a FormatException inside the try and yields
                // 0, while int? or string targets yield null.
                return type.IsValueType && !IsNullableType(type) ? Activator.CreateInstance(type) : null;
            }
        }

        private static bool IsNullableType(Type theType)
        {
            return (theType.IsGenericType && theType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)));
        }
    }
}

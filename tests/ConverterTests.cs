/*
 * Tests how Converter turns missing values, true/false text, one and zero, and text that does not
 * parse into the requested type, using both the generic Convert<T> and the form that takes a Type.
 */
using Common.Utils;
using System;
using Xunit;

namespace Tests
{
    public class ConverterTests
    {
        [Fact]
        public void NullableTargetsGiveNullForMissingValues()
        {
            Assert.Null(Converter.Convert<int?>(null));
            Assert.Null(Converter.Convert<decimal?>(DBNull.Value));
            Assert.Equal(12, Converter.Convert<int?>("12"));
        }

        [Fact]
        public void PlainValueTypeGivesDBNullForARowAndDefaultForAValue()
        {
            // The Type form gives DBNull.Value for null when the target is a plain value type,
            // while the generic form gives that type's default, here zero.
            Assert.Equal(DBNull.Value, (object)Converter.Convert(null, typeof(int)));
            Assert.Null(Converter.Convert<string>(DBNull.Value));
            Assert.Equal(0, Converter.Convert<int>(null));
        }

        [Fact]
        public void TrueAndFalseTextsBecomeNumbers()
        {
            Assert.Equal(1, Converter.Convert<int>("True"));
            Assert.Equal(0m, Converter.Convert<decimal?>("False"));
        }

        [Fact]
        public void OneAndZeroBecomeBooleans()
        {
            Assert.True(Converter.Convert<bool>("1"));
            Assert.False(Converter.Convert<bool?>(0));
        }

        [Fact]
        public void ValueThatDoesNotConvertGivesZero()
        {
            // Text that cannot be read as the target type gives zero, not an exception.
            Assert.Equal(0, (object)Converter.Convert("abc", typeof(int)));
        }
    }
}

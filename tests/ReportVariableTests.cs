/*
 * Tests ReportRunViewModel.Variables, which turns a definition text into variables, one per
 * non-blank line. A line of the form name = dictionary gives a variable bound to that dictionary.
 * The tests also check what each variable reports as its Value.
 */
using Report.ViewModels;
using Xunit;

namespace Tests
{
    public class ReportVariableTests
    {
        [Fact]
        public void VariablesAreOneALineInOrderSkippingBlankLines()
        {
            // The definition mixes CRLF and LF line endings and has an empty line, a
            // whitespace-only line, and spaces around the equals sign.
            var variables = ReportRunViewModel.Variables("开始日期\r\n\r\n  \n客户状态 = 客户状态\n");

            Assert.Equal(2, variables.Count);
            Assert.Equal("开始日期", variables[0].Name);
            Assert.False(variables[0].HasDictionary);
            Assert.Equal("客户状态", variables[1].Name);
            Assert.Equal("客户状态", variables[1].Dictionary);
        }

        [Fact]
        public void NoDefinitionMeansNoVariables()
        {
            Assert.Empty(ReportRunViewModel.Variables(null));
        }

        [Fact]
        public void ValueIsTheTypedTextOrThePickedCode()
        {
            var plain = ReportRunViewModel.Variables("名称")[0];
            plain.Text = "杭州";
            var dictionary = ReportRunViewModel.Variables("状态=客户状态")[0];
            // For a dictionary variable, picking an item sets Text to the item's Name and Value to
            // its Id.
            dictionary.Pick(new Report.Models.SelectedItem { Id = "1", Name = "审核通过" });

            Assert.Equal("杭州", plain.Value);
            Assert.Equal("1", dictionary.Value);
            Assert.Equal("审核通过", dictionary.Text);
        }
    }
}

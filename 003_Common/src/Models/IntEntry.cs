/*
 * Pairs an optional integer value with its display name for a drop-down choice.
 */
namespace Common.Models {
    /// <summary>
    /// 下拉框的整数选项
    /// </summary>
    public class IntEntry {
        public int? Value { get; set; }
        public string Name { get; set; }
    }
}

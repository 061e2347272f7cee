/*
 * A checkable item with a string Id and a display Name, both read by ReportVariable.Pick.
 */
using Common;

namespace Report.Models
{
    /// <summary>
    /// 选择窗口中可勾选的一项：角色、组织、用户或字典项
    /// </summary>
    public class SelectedItem : Selectable
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}

/*
 * Shows text as a transient notice by constructing a ToastWindow that callers don't keep a
 * reference to.
 */
namespace Common.Utils {
    /// <summary>
    /// 几秒后自动消失的提示
    /// </summary>
    public class Toast {
        public static void Show(string text) {
            new ToastWindow(text, 2);
        }
    }
}

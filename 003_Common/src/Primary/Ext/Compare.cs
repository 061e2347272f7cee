/*
 * Attached properties that compare two values on any dependency object and publish the result.
 * Setting NewValue or OldValue runs one shared callback that reads both values and writes true or
 * false to Equal. Equal stays null until either input changes.
 */
using System.Windows;

namespace Primary.Ext {
    public class Compare : DependencyObject {
        public static readonly DependencyProperty NewValueProperty = DependencyProperty.RegisterAttached("NewValue", typeof(object), typeof(Compare), new FrameworkPropertyMetadata(OnValueChanged));

        public static object GetNewValue(DependencyObject obj) {
            return obj.GetValue(NewValueProperty);
        }

        public static void SetNewValue(DependencyObject obj, object value) {
            obj.SetValue(NewValueProperty, value);
        }

        /// <summary>
        /// Uses the same callback as NewValue, so the two values can be set in either order and
        /// Equal is recomputed on each assignment.
        /// </summary>
        public static readonly DependencyProperty OldValueProperty = DependencyProperty.RegisterAttached("OldValue", typeof(object), typeof(Compare), new FrameworkPropertyMetadata(OnValueChanged));

        public static object GetOldValue(DependencyObject obj) {
            return obj.GetValue(OldValueProperty);
        }

        public static void SetOldValue(DependencyObject obj, object value) {
            obj.SetValue(OldValueProperty, value);
        }

        /// <summary>
        /// Has no callback, so writing Equal directly does not trigger a comparison.
        /// </summary>
        public static readonly DependencyProperty EqualProperty = DependencyProperty.RegisterAttached("Equal", typeof(bool?), typeof(Compare), new PropertyMetadata());

        public static bool? GetEqual(DependencyObject obj) {
            return (bool?)obj.GetValue(EqualProperty);
        }

        public static void SetEqual(DependencyObject obj, bool? value) {
            obj.SetValue(EqualProperty, value);
        }

        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            // Both values are read from the object rather than from the event args, because only
            // one of them changed.
            dynamic newValue = GetNewValue(obj);
            object oldValue = GetOldValue(obj);
            if (newValue == null && oldValue == null) {
                SetEqual(obj, true);
            }
            else {
                if (newValue != null && oldValue != null) {
                    // The first value's own Equals decides, so boxed int 5 against boxed long 5
                    // gives false.
                    if (newValue.Equals(oldValue)) {
                        SetEqual(obj, true);
                    }
                    else {
                        SetEqual(obj, false);
                    }
                }
                else {
                    // Exactly one value is null here.
                    SetEqual(obj, false);
                }
            }
        }
    }
}

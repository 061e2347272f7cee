/*
 * Base for XAML markup extensions yielding a T; the framework override returns the subclass's
 * parameterless ProvideValue result.
 */
using System;
using System.Windows.Markup;

namespace Common {
    public abstract class ObjectMarkupExtension<T> : MarkupExtension {
        public abstract T ProvideValue();

        public override object ProvideValue(IServiceProvider serviceProvider) {
            return ProvideValue();
        }
    }
}

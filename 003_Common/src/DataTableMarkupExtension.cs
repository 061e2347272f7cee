/*
 * Base for XAML markup extensions that yield a DataTable; the framework override returns whatever
 * the subclass's parameterless ProvideValue builds.
 */
using System;
using System.Data;
using System.Windows.Markup;

namespace Common {
    public abstract class DataTableMarkupExtension : MarkupExtension {
        public bool Optional { get; set; } = false;
        public abstract DataTable ProvideValue();

        public override object ProvideValue(IServiceProvider serviceProvider) {
            return ProvideValue();
        }
    }
}

/*
 * Base for XAML markup extensions that yield a list; the framework's ProvideValue override returns
 * whatever the subclass's parameterless ProvideValue builds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace Common {
    public abstract class CollectionMarkupExtension<T> : MarkupExtension {
        public bool Optional { get; set; } = false;
        public abstract IList<T> ProvideValue();

        public override object ProvideValue(IServiceProvider serviceProvider) {
            return ProvideValue();
        }
    }
}

/*
 * Stand-in for AvalonEdit's TextEditor, which NuGet does not serve here: a plain text box whose text
 * follows its Document both ways. SyntaxHighlighting and ShowLineNumbers are kept but not drawn.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : TextBox
    {
        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.Register("Document", typeof(TextDocument), typeof(TextEditor), new PropertyMetadata(null, OnDocumentChanged));

        public static readonly DependencyProperty SyntaxHighlightingProperty =
            DependencyProperty.Register("SyntaxHighlighting", typeof(IHighlightingDefinition), typeof(TextEditor), new PropertyMetadata(null));

        public static readonly DependencyProperty ShowLineNumbersProperty =
            DependencyProperty.Register("ShowLineNumbers", typeof(bool), typeof(TextEditor), new PropertyMetadata(false));

        /// <summary>
        /// AvalonEdit's own editor starts with an empty TextDocument; this stub leaves Document
        /// null until one is set, and text typed before that stays only in the text box.
        /// </summary>
        public TextEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            TextWrapping = TextWrapping.NoWrap;
        }

        public TextDocument Document
        {
            get { return (TextDocument)GetValue(DocumentProperty); }
            set { SetValue(DocumentProperty, value); }
        }

        public IHighlightingDefinition SyntaxHighlighting
        {
            get { return (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty); }
            set { SetValue(SyntaxHighlightingProperty, value); }
        }

        public bool ShowLineNumbers
        {
            get { return (bool)GetValue(ShowLineNumbersProperty); }
            set { SetValue(ShowLineNumbersProperty, value); }
        }

        private static void OnDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (TextEditor)d;
            if (e.OldValue is TextDocument oldDocument)
            {
                oldDocument.TextChanged -= editor.DocumentTextChanged;
            }
            if (e.NewValue is TextDocument newDocument)
            {
                newDocument.TextChanged += editor.DocumentTextChanged;
            }
            editor.DocumentTextChanged(null, EventArgs.Empty);
        }

        private void DocumentTextChanged(object sender, EventArgs e)
        {
            string text = Document?.Text ?? "";
            if (Text != text)
            {
                Text = text;
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (Document != null)
            {
                Document.Text = Text;
            }
        }
    }
}

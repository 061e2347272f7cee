/*
 * A text viewer dialog built on an AvalonEdit TextDocument. The window is its own DataContext, so
 * its dependency properties drive the display. TextLanguage picks a highlighting definition by
 * name, and IsEditable keeps a matching visibility string in step. The buttons copy the text or
 * close the window with a DialogResult.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Report.Views.WIN
{
    /// <summary>
    /// TextWindow
    /// </summary>
    public partial class TextWindow : System.Windows.Window
    {
        /// <summary>
        /// Registered with a null default; the constructor then assigns an empty document, which
        /// the Text property relies on.
        /// </summary>
        public static readonly DependencyProperty TextDocumentProperty =
               DependencyProperty.Register("TextDocument", typeof(ICSharpCode.AvalonEdit.Document.TextDocument), typeof(TextWindow), new PropertyMetadata(null));

        /// <summary>
        /// Registered privately and reached only through TextLanguage, which stores the definition
        /// it looks up by name.
        /// </summary>
        private static readonly DependencyProperty SyntaxHighlightingProperty =
            DependencyProperty.Register("SyntaxHighlighting", typeof(ICSharpCode.AvalonEdit.Highlighting.IHighlightingDefinition), typeof(TextWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty ShowLineNumbersProperty =
            DependencyProperty.Register("ShowLineNumbers", typeof(bool), typeof(TextWindow), new PropertyMetadata(false));


        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(TextWindow), new PropertyMetadata(false, (d, e) => d.SetValue(IsEditableVisibleProperty, (bool)e.NewValue ? "Visible" : "Collapsed")));

        /// <summary>
        /// Holds "Visible" or "Collapsed" as a string and follows IsEditableProperty through its
        /// change callback, so a binding or SetValue keeps it in step as the CLR setter does.
        /// </summary>
        private static readonly DependencyProperty IsEditableVisibleProperty =
            DependencyProperty.Register("IsEditableVisible", typeof(string), typeof(TextWindow), new PropertyMetadata("Collapsed"));


        public TextWindow()
        {
            InitializeComponent();
            // Pointing DataContext at the window lets XAML bindings reach these dependency
            // properties directly.
            this.DataContext = this;
            TextDocument = new ICSharpCode.AvalonEdit.Document.TextDocument();
        }


        /// <summary>
        /// Gets/Sets the document displayed by the text editor.
        /// </summary>
        public ICSharpCode.AvalonEdit.Document.TextDocument TextDocument
        {
            get { return (ICSharpCode.AvalonEdit.Document.TextDocument)GetValue(TextDocumentProperty); }
            set { SetValue(TextDocumentProperty, value); }
        }

        /// <summary>
        /// Get/sets the syntax highlighting definition displayed by the text editor.
        /// </summary>
        ICSharpCode.AvalonEdit.Highlighting.IHighlightingDefinition SyntaxHighlighting
        {
            get { return (ICSharpCode.AvalonEdit.Highlighting.IHighlightingDefinition)GetValue(SyntaxHighlightingProperty); }
            set { SetValue(SyntaxHighlightingProperty, value); }
        }

        /// <summary>
        /// Get/sets the highlighting definition name used to highlight the text.
        /// null: no syntax highlighting is used
        /// </summary>
        public string TextLanguage
        {
            get
            {
                return SyntaxHighlighting == null ? null : SyntaxHighlighting.Name;
            }
            set
            {
                // HighlightingManager returns null for an unknown name, which leaves the text
                // without highlighting; a null name is not looked up, as the lookup refuses it.
                SyntaxHighlighting = value == null ? null : ICSharpCode.AvalonEdit.Highlighting.HighlightingManager.Instance.GetDefinition(value);
            }
        }

        /// <summary>
        /// Gets/Sets whether to show Line Numbers.
        /// </summary>
        public bool ShowLineNumbers
        {
            get { return (bool)GetValue(ShowLineNumbersProperty); }
            set { SetValue(ShowLineNumbersProperty, value); }
        }

        /// <summary>
        /// Gets/sets the text in the editor.
        /// </summary>
        public string Text
        {
            get { return TextDocument.Text; }
            set
            {
                // A null value is stored as an empty string.
                TextDocument.Text = value ?? "";
            }
        }

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set
            {
                // For example, setting true stores "Visible" first and then true in
                // IsEditableProperty.
                if (value)
                {
                    this.SetValue(IsEditableVisibleProperty, "Visible");
                }
                else
                {
                    this.SetValue(IsEditableVisibleProperty, "Collapsed");
                }
                this.SetValue(IsEditableProperty, value);
            }
        }
        private string IsEditableVisible
        {
            get { return (string)GetValue(IsEditableVisibleProperty); }
            set { this.SetValue(IsEditableVisibleProperty, value); }
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clipboard.SetText can throw when another process holds the clipboard; any
                // exception is swallowed, so a failed copy gives no feedback.
                Clipboard.SetText(TextDocument.Text);
            }
            catch (Exception)
            {
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult works only when the window was opened with ShowDialog;
            // otherwise WPF throws an InvalidOperationException.
            this.DialogResult = false;
            Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            Close();
        }
    }
}

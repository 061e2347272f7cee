/*
 * Window that shows text in an AvalonEdit TextDocument and has its DataContext set to itself, so
 * its XAML binds to its own dependency properties. Text reads and writes the document.
 * TextLanguage turns a language name into a highlighting definition through HighlightingManager.
 * IsEditable drives a string visibility value for the parts shown only while editing. The buttons
 * copy the text to the clipboard or close the window, with DialogResult set to true for OK and
 * false for Close.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit;

namespace Common.Views
{
    /// <summary>
    /// TextWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TextWindow : Window
    {
        public TextWindow()
        {
            this.InitializeComponent();
            // Bindings resolve against the window itself. Because TextDocument is a dependency
            // property, assigning it on the next line still updates those bindings.
            this.DataContext = this;
            // Text reads and writes this document directly, so replacing it with null would make
            // Text throw a NullReferenceException.
            this.TextDocument = new ICSharpCode.AvalonEdit.Document.TextDocument();
        }

        #region AvalonEditor属性

        /// <summary>
        /// TextDocument
        /// </summary>
        public ICSharpCode.AvalonEdit.Document.TextDocument TextDocument
        {
            get { return (ICSharpCode.AvalonEdit.Document.TextDocument)GetValue(TextDocumentProperty); }
            set { SetValue(TextDocumentProperty, value); }
        }

        public static readonly DependencyProperty TextDocumentProperty =
            DependencyProperty.Register("TextDocument",
            typeof(ICSharpCode.AvalonEdit.Document.TextDocument),
            typeof(TextWindow), new PropertyMetadata(null));

        /// <summary>
        /// SyntaxHighlighting
        /// </summary>
        private IHighlightingDefinition SyntaxHighlighting
        {
            get { return (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty); }
            set { SetValue(SyntaxHighlightingProperty, value); }
        }
        private static readonly DependencyProperty SyntaxHighlightingProperty =
            DependencyProperty.Register("SyntaxHighlighting",
            typeof(IHighlightingDefinition),
            typeof(TextWindow), new PropertyMetadata(null));

        /// <summary>
        /// TextLanguage
        /// </summary>
        public string TextLanguage
        {
            get { return SyntaxHighlighting == null ? null : SyntaxHighlighting.Name; }
            // The name is looked up in HighlightingManager.Instance, and a null name clears
            // highlighting. The getter reports the name of the stored definition rather than the
            // text that was set.
            set { SyntaxHighlighting = value == null ? null : HighlightingManager.Instance.GetDefinition(value); }
        }

        /// <summary>
        /// 是否显示行号，默认为false
        /// </summary>
        public bool ShowLineNumbers
        {
            get { return (bool)GetValue(ShowLineNumbersProperty); }
            set { SetValue(ShowLineNumbersProperty, value); }
        }
        public static readonly DependencyProperty ShowLineNumbersProperty =
            DependencyProperty.Register("ShowLineNumbers",
            typeof(bool),
            typeof(TextWindow), new PropertyMetadata(false));


        /// <summary>
        /// 文本内容
        /// </summary>
        public string Text
        {
            get
            {
                return this.TextDocument.Text;
            }
            set
            {
                // Null is stored as an empty string, so after a set the getter returns "" instead
                // of null.
                this.TextDocument.Text = value ?? "";
            }
        }
        /// <summary>
        /// 是否可编辑 可双向绑定
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return (bool)GetValue(IsEditableProperty);
            }
            set
            {
                // The CLR setter updates the visibility itself. Bindings bypass this setter, so
                // the property-changed callback below does the same job for bound values.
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
        /// <summary>
        /// The callback maps true to "Visible" and false to "Collapsed". XAML can convert these
        /// strings into Visibility values.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable",
            typeof(bool),
            typeof(TextWindow), new PropertyMetadata(false, (d, e) => d.SetValue(IsEditableVisibleProperty, (bool)e.NewValue ? "Visible" : "Collapsed")));

        /// <summary>
        /// 可编辑时才显示的内容的可见性
        /// </summary>
        private string IsEditableVisible
        {
            get
            {
                return (string)GetValue(IsEditableVisibleProperty);
            }
            set
            {
                this.SetValue(IsEditableVisibleProperty, value);
            }
        }
        /// <summary>
        /// The default "Collapsed" matches the default false of IsEditable, so editing parts start
        /// hidden.
        /// </summary>
        private static readonly DependencyProperty IsEditableVisibleProperty =
            DependencyProperty.Register("IsEditableVisible",
            typeof(string),
            typeof(TextWindow), new PropertyMetadata("Collapsed"));


        #endregion

        #region Clipboard操作
        /// <summary>
        /// 复制文本到剪切板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clipboard.SetText can throw, for example when another process holds the
                // clipboard. Such errors are ignored, and the copy silently does nothing.
                Clipboard.SetText(TextDocument.Text);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// 设置DialogResult的值，并关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // WPF allows DialogResult to be set only on a window opened with ShowDialog; otherwise
            // it throws InvalidOperationException.
            this.DialogResult = false;
            Close();
        }


        /// <summary>
        /// 保存内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // A true result tells the ShowDialog caller to accept the content, which it can read
            // back through Text.
            this.DialogResult = true;
            Close();
        }
    }
}

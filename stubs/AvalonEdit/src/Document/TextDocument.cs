/*
 * Stand-in for AvalonEdit's TextDocument, which NuGet does not serve here: a text that tells when
 * it changes.
 */
using System;

namespace ICSharpCode.AvalonEdit.Document
{
    public class TextDocument
    {
        private string _text = "";

        public event EventHandler TextChanged;

        public string Text
        {
            get { return _text; }
            set
            {
                value = value ?? "";
                if (_text == value)
                {
                    return;
                }
                _text = value;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

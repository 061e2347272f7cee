/*
 * Stand-in for AvalonEdit's highlighting definitions, which NuGet does not serve here: a definition
 * is only its name; the stand-in editor does not colour text.
 */
namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    public class HighlightingManager
    {
        public static HighlightingManager Instance { get; } = new HighlightingManager();

        public IHighlightingDefinition GetDefinition(string name)
        {
            return string.IsNullOrEmpty(name) ? null : new Definition(name);
        }

        private class Definition : IHighlightingDefinition
        {
            public Definition(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }
    }
}

/*
 * Wraps a single source string and nothing else.
 */
namespace MightySync
{
    class GhostItem
    {
        public string Source;

        public GhostItem(string source)
        {
            Source = source;
        }
    }
}

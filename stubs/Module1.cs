// Stand-in for Module1 of the original build, whose SERT is its hidden-string decoder.
// It decodes nothing: SERT returns the string it is given.
namespace Obsalin
{
    public static class Module1
    {
        public static string SERT(string text, int key)
        {
            return text;
        }
    }
}

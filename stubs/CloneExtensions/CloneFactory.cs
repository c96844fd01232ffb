// Stand-in for the CloneExtensions package (not served here): CloneFactory.GetClone(), the deep copy the detail view
// models take of an entity (and the entities it holds) before a dialog edits it. The copy is made by DeepCloner.
using Force.DeepCloner;

namespace CloneExtensions
{
    public static class CloneFactory
    {
        public static T GetClone<T>(this T source) => source.DeepClone();
    }
}

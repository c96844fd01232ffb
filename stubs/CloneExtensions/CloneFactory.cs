// Stand-in for the CloneExtensions package (not served here): GetClone(), the one member the screens
// and the Backoffice call, a deep copy of an object graph, here made by the served DeepCloner package.
using Force.DeepCloner;

namespace CloneExtensions;

public static class CloneFactory
{
    public static T GetClone<T>(this T source) => source.DeepClone();
}

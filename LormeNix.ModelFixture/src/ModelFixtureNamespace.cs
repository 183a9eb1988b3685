// LormeNix.ModelFixture, which no part holds: the model fixture properties (part 312) import the namespace and call none of its types; this class only lets it exist.
namespace LormeNix.ModelFixture
{
    public static class ModelFixtureNamespace
    {
    }
}

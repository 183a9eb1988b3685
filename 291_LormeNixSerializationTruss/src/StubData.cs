/*
 * Holds a stub top value and the end stub settings for the left and right ends, kept as two
 * separate EndStub values.
 */
namespace LormeNix.Serialization.Truss

{

    public sealed class StubData
    {
        public float? StubTop { get; set; }
        public EndStub EndStubLeft { get; set; }
        public EndStub EndStubRight { get; set; }
        
              public StubData() { }

        public StubData(float? stubTop, EndStub endStubLeft, EndStub endStubRight) {
            StubTop = stubTop;
            EndStubLeft = endStubLeft;
            EndStubRight = endStubRight;
        }
    }
}

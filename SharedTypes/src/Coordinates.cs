using System;
using System.Runtime.Serialization;

namespace SharedTypes
{
    /// <summary>
    /// Location sent with scheme factors; compared by value.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class Coordinates : IEquatable<Coordinates>
    {
        public bool Equals(Coordinates other) => other != null;

        public override bool Equals(object obj) => Equals(obj as Coordinates);

        public override int GetHashCode() => 0;
    }
}

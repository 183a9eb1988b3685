namespace Daldaren.Shared
{
    public partial class Mesh
    {
        public partial class Face
        {
            /// <summary>
            /// A face needs three corners.
            /// </summary>
            public bool IsValid
            {
                get { return Count >= 3; }
            }

            /// <summary>
            /// The face cut into triangles: index triples into its own corners, in order; null until
            /// worked out.
            /// </summary>
            public int[] Triangles { get; set; }
        }
    }
}

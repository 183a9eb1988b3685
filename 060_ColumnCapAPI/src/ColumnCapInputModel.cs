/*
 * Holds the request side of a column-cap query: the cap type and a list of connecting members,
 * each with position, material, ply count, size and loads.
 */
using System.Collections.Generic;

namespace ColumnCapAPI
{
    public class ColumnCapInputModel
    {
        public ColumnCapModel.CapTypeEnum columnCapType;
       

        public List<ConnectingMember> Members;

        public ColumnCapInputModel()
        {
            // Starts empty rather than null, so members can be added and iterated without a null
            // check.
            Members = new List<ConnectingMember>();
        }

        public class ConnectingMember
        {
            

            public MemberPosition position; //enum: column, main beam, side beams
            public MemberMaterial productClass; // LVL, solid sawn, structural steel, ijoist, etc.
            /// <summary>
            /// ColumnCapAPIMappingHelper multiplies width by plies for table-mapped materials.
            /// </summary>
            public int plies;

            /// <summary>
            /// The mapping helper divides these by 0.0254 to get inches, so it reads them as
            /// meters.
            /// </summary>
            public double width;
            public double depth;

            public double load;
            public double uplift;

            /// <summary>
            /// Column materials use values below 100 and beam materials start at 101.
            /// </summary>
            public enum MemberMaterial
            {
                Column_LVL = 0,
                Column_SolidSawn = 1,
                Column_Glulam = 2,

                Column_StructuralSteel = 8,
                Column_Masonry = 9,

                Beam_IJoist = 101,
                Beam_VersaLam = 102, //LVL
                Beam_Glulam = 103,
                Beam_SolidSawn = 105
            }

            public enum MemberPosition
            {
                Column = 0,
                Main_Beam = 1,
                Side_Beam_A = 2,
                Side_Beam_B = 3
            }
        }
    }
}

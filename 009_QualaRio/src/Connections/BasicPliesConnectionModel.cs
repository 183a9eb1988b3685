using System;
using System.Dynamic;

namespace QualaRio.Connections
{
    /// <summary>
    /// Marked serializable, so the private field names and types below are part of the serialized
    /// form. Renaming them breaks reading data that was stored earlier.
    /// </summary>
    [Serializable]
    public class BasicPliesConnectionModel
    {
        /// <summary>
        /// The explicit numbers are the stored values of designType. Renumbering a member changes
        /// the meaning of data that already exists.
        /// </summary>
        public enum TypeOfMember
        {
            FloorBeam = 4,
            Column = 8,
            Stud = 9
        };
        int id;
        string locale;
        int plies;
        double minMemberDepth;
        double maxMemberDepth;
        double plyThickness;
        string connectionType;
        int connectors;
        double diameter;
        double capacity;
        string desc;
        string vendor;
        /// <summary>
        /// Backs designType, despite the field's name.
        /// </summary>
        TypeOfMember development;

        /// <summary>
        /// Property for (DB) table ID
        /// </summary>
        public int ID { get { return id; } set { id = value; } }

        /// <summary>
        /// Property for (DB) table Locale
        /// </summary>
        public string Locale { get { return locale; } set { locale = value; } }

        /// <summary>
        /// Property for (DB) table Plies
        /// </summary>
        public int Plies { get { return plies; } set { plies = value; } }

        /// <summary>
        /// Property for (DB) table Min Member Depth
        /// </summary>
        public double MinMemberDepth { get { return minMemberDepth; } set { minMemberDepth = value; } }

        /// <summary>
        /// Property for (DB) table Max Member Depth
        /// </summary>
        public double MaxMemberDepth { get { return maxMemberDepth; } set { maxMemberDepth = value; } }

        /// <summary>
        /// Property for (DB) table Ply Thickness
        /// </summary>
        public double PlyThickness { get { return plyThickness; } set { plyThickness = value; } }

        /// <summary>
        /// Property for (DB) table Connection Type
        /// </summary>
        public string ConnectionType { get { return connectionType; } set { connectionType = value; } }

        /// <summary>
        /// Property for (DB) table Connectors
        /// </summary>
        public int Connectors { get { return connectors; } set { connectors = value; } }

        /// <summary>
        /// Property for (DB) table Diameter
        /// </summary>
        public double Diameter { get { return diameter; } set { diameter = value; } }

        /// <summary>
        /// Property for (DB) table Capacity
        /// </summary>
        public double Capacity { get { return capacity; } set { capacity = value; } }

        /// <summary>
        /// Property for (DB) table Description
        /// </summary>
        public string Description { get { return desc; } set { desc = value; } }

        /// <summary>
        /// Property for (DB) table Vendor
        /// </summary>
        public string Vendor { get { return vendor; } set { vendor = value; } }

        /// <summary>
        /// Property for table’s corresponding design type
        /// </summary>
        public TypeOfMember designType { get { return development; } set { development = value; } }

        /// <summary>
        /// Calculate capacity based on a blue book capacity of a connection type for a connection with multiple plies considering number of connectors, and number of plies of connection being evaluated.
        /// </summary>
        public double CalculateCapacity()
        {
            // Casting to float forces floating-point division; integer division would give 1 for
            // every Plies of 2 or more. Example: Capacity 1000, Connectors 4, Plies 3 gives 1000 *
            // 4 * (3/2) = 6000. Plies 2 doubles the result. Plies 1 divides by zero, which yields
            // infinity rather than throwing. Zero connectors gives zero.
            double totalCap = Capacity * Connectors * ((float)Plies / (Plies - 1f));
            return totalCap;
        }
    }
}

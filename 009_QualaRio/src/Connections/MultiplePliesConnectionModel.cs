/*
 * Extends the base ply connection record with an OCS value, an EMF_ID string and an edge distance.
 * The full constructor sets the inherited fields except ID through their public setters, then sets
 * the three added ones. The empty constructor leaves every field at its default. Capacity
 * calculation is inherited unchanged.
 */
using System;
using System.Linq;

namespace QualaRio.Connections
{
    [Serializable]
    public class MultiplePliesConnectionModel: BasicPliesConnectionModel
    {
        double ocs;
        string emf_id;
        double edgeDistance;

        public double OCS { get { return ocs; } set { ocs = value; } }
        public string EMF_ID { get { return emf_id; } set { emf_id = value; } }

        /// <summary>
        /// Property to store distance from the bolt/nail to the edge of the timber (for reduction factor)
        /// </summary>
        public double aEdge { get { return edgeDistance; } set { edgeDistance = value; } }

        public MultiplePliesConnectionModel() { }
        /// <summary>
        /// ID is not a parameter, so it stays 0 here, and aEdge is 0.0 when the caller omits it.
        /// </summary>
        public MultiplePliesConnectionModel(string locale, int plies, double minMemberDepth, double maxMemberDepth,
                                            double plyThickness, string connectionType, double OCS, int connectors,double diameter, double capacity,
                                            string description, string vendor, string emf_id, TypeOfMember designType, double aEdge = 0.0)
        {
            Locale = locale;
            Plies = plies;
            MinMemberDepth = minMemberDepth;
            MaxMemberDepth = maxMemberDepth;
            PlyThickness = plyThickness;
            ConnectionType = connectionType;
            this.OCS = OCS;             //engineered multiple ply connection specific
            Connectors = connectors;
            Diameter = diameter;
            Capacity = capacity;
            Description = description;
            Vendor = vendor;
            EMF_ID = emf_id;            //engineered multiple ply connection specific
            // The parameters OCS, designType and aEdge share their property names, so this. is
            // needed; without it each would be assigned to itself.
            this.designType = designType;
            this.aEdge = aEdge;
        }
    }
}

using System;

namespace LormeNix.Reporting.ReportEngine.DataContext
{
    /// <summary>
    /// Saves information about an association
    /// </summary>
    public class DataAssociation :Association<DataContextPart, DataContextPart>, IEquatable<DataAssociation>
    {   
        /// <summary>
        /// Construct the association
        /// </summary>
        /// <param name="partA">End of first part of association</param>
        /// <param name="partB">End of second part of association</param>
        public DataAssociation(DataContextPart partA, DataContextPart partB)
            : base(partA, partB)
        {
        }

        #region IEquatable<DataAssociation> Members
        /// <summary>
        /// Inherited 
        /// </summary>
        /// <param name="dataAssociationX"></param>
        /// <param name="dataAssociationY"></param>
        /// <returns></returns>
        public static new bool Equals(DataAssociation dataAssociationX, DataAssociation dataAssociationY)
        {
            return Association<DataContextPart, DataContextPart>.Equals(dataAssociationX, dataAssociationY);
        }

        /// <summary>
        /// Object format
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            DataAssociation v = obj as DataAssociation;
            // When obj is some other type, v is null and the base Equals returns false.
            return (obj == null) ? false : Equals(this, v);
        }

        /// <summary>
        /// Inherited
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Kept in line with the base, so an equal pair hashes the same as an equal base
            // association.
            return base.GetHashCode();
        }

        /// <summary>
        /// Member function
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(DataAssociation other)
        {
            return Equals(this, other);
        }
        #endregion      //  IEquatable<DataAssociation> Members
    }
}

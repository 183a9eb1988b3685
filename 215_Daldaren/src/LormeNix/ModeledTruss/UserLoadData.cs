/*
 * Holds an immutable pairing of a load Guid and a label breakout option, both set once in the
 * constructor, and gives it value equality so that two instances with the same pair compare equal
 * and hash alike.
 */
using System;

namespace LormeNix.ModeledTruss
{
    public class UserLoadData : IUserLoadData, IEquatable<UserLoadData>
    {
        #region Fields

        private Guid _loadID;
        private LabelGroupBreakoutOption _labelBreakOutOption;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// Both values are stored as given, with no checks, and have no setters, so the hash code
        /// of an instance never changes.
        /// </summary>
        public UserLoadData(Guid loadID, LabelGroupBreakoutOption labelBreakOutOption)
        {
            _loadID = loadID;
            _labelBreakOutOption = labelBreakOutOption;
        }

        #endregion // Constructor

        #region Properties
        public Guid LoadID
        {
            get { return _loadID; }
        }

        public LabelGroupBreakoutOption LabelBreakOutOption
        {
            get { return _labelBreakOutOption; }
        }
        #endregion // Properties

        #region Methods
        public override string ToString()
        {
            return "ID: " + LoadID.ToString()+ "   Option: " + LabelBreakOutOption.ToString();
        }

        public override bool Equals(object obj)
        {
            // An object that is not a UserLoadData, or is null, becomes null here and so yields
            // false.
            return Equals(obj as UserLoadData);
        }

        public override int GetHashCode()
        {
            // Both fields compared by Equals feed the hash, so equal instances get equal hashes.
            return LoadID.GetHashCode() + LabelBreakOutOption.GetHashCode();
        }

        public bool Equals(UserLoadData other)
        {
            if (other == null)
            {
                return false;
            }

            IUserLoadData otherTemp = (IUserLoadData)other;
            // The option is compared only when the IDs match, so true needs both fields equal.
            bool retValue = LoadID.Equals(otherTemp.LoadID);
            if (retValue)
            {
                retValue = LabelBreakOutOption.Equals(otherTemp.LabelBreakOutOption);
            }
            return retValue;
        }

        #endregion // Methods

    }

}

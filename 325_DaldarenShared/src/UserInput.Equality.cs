using System;

namespace Daldaren.Shared
{
    // Two user inputs are equal when they hold the same values. Part 020's views test an input
    // against null before routing it (`info != null`), which the equality operators let them write
    // for this value type: the test is then always true.
    public partial struct UserInput : IEquatable<UserInput>
    {
        public bool Equals(UserInput other)
        {
            return Equals(Point, other.Point)
                && Pt3D.Equals(other.Pt3D)
                && MousePosition == other.MousePosition
                && Tolerance == other.Tolerance
                && ViewType == other.ViewType
                && Details == other.Details
                && EventDetails == other.EventDetails
                && Equals(EventArgs, other.EventArgs)
                && Equals(CommandModelUpdateInfo, other.CommandModelUpdateInfo)
                && LeftButtonDown == other.LeftButtonDown
                && LeftButtonUp == other.LeftButtonUp
                && RightButtonDown == other.RightButtonDown
                && RightButtonUp == other.RightButtonUp
                && MiddleButtonDown == other.MiddleButtonDown
                && MiddleButtonUp == other.MiddleButtonUp
                && UseFirstEntityOnly == other.UseFirstEntityOnly
                && Equals(SelectedEntityIDs, other.SelectedEntityIDs);
        }

        public override bool Equals(object obj)
        {
            return obj is UserInput && Equals((UserInput)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = MousePosition.GetHashCode();
                hash = hash * 397 ^ ViewType.GetHashCode();
                hash = hash * 397 ^ (int)Details;
                hash = hash * 397 ^ (int)EventDetails;
                return hash;
            }
        }

        public static bool operator ==(UserInput left, UserInput right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(UserInput left, UserInput right)
        {
            return !left.Equals(right);
        }
    }
}

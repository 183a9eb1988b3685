using System;
 
namespace LormeNix.Geometry
{
    ///<summary>Represents a two-dimensional rectangle using single-precision floating-point values.</summary>
    [Serializable()]
    public sealed class Rect2D : System.ICloneable
    {
        private float _top;
        private float _left;
        private float _bottom;
        private float _right;
 
        /// <summary>Constructor which defines top, left, bottom, and right members.</summary>
        /// <param name="f">Scalar value for each member.</param>
        /// <remarks><para> All members are real numbers in absolute cartesian units.</para></remarks>
        public Rect2D(float f)
        {
            _top = f;
            _left = f;
            _bottom = f;
            _right = f;
        }
 
        /// <summary>Constructor which defines width and height given the upper-left-hand corner position.</summary>
        /// <param name="left">Scalar value for left.</param>
        /// <param name="top">Scalar value for top.</param>
        /// <param name="width">Scalar value for width.</param>
        /// <param name="height">Scalar value for height.</param>
        /// <remarks><para> All members are real numbers in absolute cartesian units.</para></remarks>
        public Rect2D(float left, float top, float width, float height)
        {
            _left = left;
            _top = top;
            _right = left + width;
            // Y grows upward, so bottom lies below top. For example, top 10 with height 4 gives
            // bottom 6.
            _bottom = top - height;
        }
 
        /// <summary>Constructor which copies from another Rect2D object.</summary>
        /// <param name="rect">Rect2D reference to be copied.</param>
        public Rect2D(Rect2D rect)
        {
            // A null argument throws NullReferenceException here, since there is no null check.
            _left = rect.left;
            _right = rect.right;
            _top = rect.top;
            _bottom = rect.bottom;
        }
 
        /// <summary>Default constructor.</summary>
        public Rect2D()
        {
            // If class is Rect2D, initialize member variables to default state.
            if (GetType().ToString() == "LormeNix.Geometry.Rect2D")
            {
                // Initialize member variables to default state.
                Initialize();
            }
        }
 
        /// <summary> Method resets containers to specific initial value.</summary>
        public void Initialize()
        {
            // Initialize member variables to default state.
            _top = 0F;
            _left = 0F;
            _bottom = 0F;
            _right = 0F;
        }
 
        ///<summary>Gets and sets the top edge in absolute cartesian units.</summary>
        public float top
        {
            get { return _top; }
            set { _top = value; }
        }
 
        ///<summary>Gets and sets the bottom edge in absolute cartesian units.</summary>
        public float bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }
 
        ///<summary>Gets and sets the left edge in absolute cartesian units.</summary>
        public float left
        {
            get { return _left; }
            set { _left = value; }
        }
 
        ///<summary>Gets and sets the right edge in absolute cartesian units.</summary>
        public float right
        {
            get { return _right; }
            set { _right = value; }
        }
 
        ///<summary>Copy a Rect2D object.</summary>
        public void Copy(Rect2D from)
        {
            // Copying from itself or from null does nothing.
            if (from == null || this == from) return;
            _top = from.top;
            _left = from.left;
            _bottom = from.bottom;
            _right = from.right;
        }
 
        ///<summary>A clone method that clones this object.</summary>
        ///<returns>Clone of this object.</returns>
        public object Clone()
        {
            // Clone this object.
            return this.MemberwiseClone();
        }
    }
}

/*
 * Implements a hole as a serializable pair of settable width and height floats, both zero until
 * set.
 */
using System;
using LormeNix.Integration.FramingModel;

namespace LormeNix.Integration.FramingModel.Implementation
{
    [Serializable]
    public class Hole : IHole
    {
        private float _width;

        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }
        private float _height;

        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }
    }
}

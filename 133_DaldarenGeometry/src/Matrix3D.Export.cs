namespace Daldaren.Geometry
{
    // Members that part 293's OBJ export calls.
    public partial class Matrix3D
    {
        /// <summary>
        /// Follows this transformation by a rotation of the angle (radians) about the X axis.
        /// </summary>
        public void RotateX(float angle)
        {
            Rotate(1, 0, 0, angle);
        }

        /// <summary>
        /// Follows this transformation by a uniform scaling about the origin.
        /// </summary>
        public void Scale(float factor)
        {
            for (int row = 0; row < 3; row++)
                for (int column = 0; column < 4; column++)
                    cells[row, column] *= factor;
        }
    }
}

using System;
using System.Drawing;
using Daldaren.ServiceInterfaces;

// The camera of the program's 3D views (ProjectionView): where the eye is, what it looks at and
// which way is up, its projection, and the moves the user's navigation makes (written from part
// 020's callers; it does what the renderer's own Camera in part 304, LormeNix.Utilities.Renderer,
// does, on the suite's Vector3DStruct; angles are radians, turned with Vector3DStruct.Rotate).
namespace Daldaren.Shared.Graphics3D
{
    /// <summary>
    /// A 3D view's camera: position, target and up vector, field of view and clip distances.
    /// </summary>
    public class Camera3D
    {
        private Vector3DStruct position;
        private Vector3DStruct target;
        private Vector3DStruct up;
        private Vector3DStruct worldOrigin;
        private SizeF viewSize;

        /// <summary>
        /// The default camera: 15 units back on the -Z axis, looking at the origin, up along +Y,
        /// a 45 degree field of view and clip planes at 1 and 1000.
        /// </summary>
        public Camera3D()
        {
            position = new Vector3DStruct(0, 0, -15);
            target = new Vector3DStruct(0, 0, 0);
            up = new Vector3DStruct(0, 1, 0);
            worldOrigin = new Vector3DStruct(0, 0, 0);
            FieldOfView = (float)(Math.PI / 4.0);
            Near = 1.0f;
            Far = 1000.0f;
            viewSize = new SizeF(1, 1);
        }

        public Vector3DStruct Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector3DStruct Target
        {
            get { return target; }
            set { target = value; }
        }

        public Vector3DStruct Up
        {
            get { return up; }
            set { up = value; }
        }

        /// <summary>
        /// The point the world turns about (RotateWorld, RotateWorldZ).
        /// </summary>
        public Vector3DStruct WorldOrigin
        {
            get { return worldOrigin; }
            set { worldOrigin = value; }
        }

        /// <summary>
        /// The field of view in radians.
        /// </summary>
        public float FieldOfView { get; set; }

        public float Near { get; set; }

        public float Far { get; set; }

        /// <summary>
        /// The size of the view in pixels.
        /// </summary>
        public SizeF ViewSize
        {
            get { return viewSize; }
            set { viewSize = value; }
        }

        /// <summary>
        /// Width over height of the view; 1 while either is zero.
        /// </summary>
        public float AspectRatio
        {
            get
            {
                if (viewSize.Width != 0 && viewSize.Height != 0)
                    return Math.Abs(viewSize.Width / viewSize.Height);
                return 1.0f;
            }
        }

        /// <summary>
        /// The unit vector from the position towards the target.
        /// </summary>
        public Vector3DStruct Direction
        {
            get { return Vector3DStruct.Normalize(target - position); }
        }

        /// <summary>
        /// The camera's sideways axis (Up crossed with Direction, at unit length).
        /// </summary>
        public Vector3DStruct Perpendicular
        {
            get { return Vector3DStruct.Normalize(Vector3DStruct.Normalize(up).Cross(Direction)); }
        }

        /// <summary>
        /// The up axis made square to Direction and Perpendicular (Up itself may lean).
        /// </summary>
        public Vector3DStruct Up_Actual
        {
            get { return Vector3DStruct.Normalize(Direction.Cross(Perpendicular)); }
        }

        /// <summary>
        /// Moves position and target by the offset.
        /// </summary>
        public void Translate(Vector3DStruct offset)
        {
            position.Translate(offset);
            target.Translate(offset);
        }

        /// <summary>
        /// Steps along the camera's own axes (world lengths): sideways along Perpendicular, up
        /// along Up_Actual, forward along Direction. The view direction stays.
        /// </summary>
        public void Move(float leftRight, float upDown, float forwardBackward)
        {
            if (leftRight != 0)
                Translate(Vector3DStruct.Scale(Perpendicular, leftRight));
            if (upDown != 0)
                Translate(Vector3DStruct.Scale(Up_Actual, upDown));
            if (forwardBackward != 0)
                Translate(Vector3DStruct.Scale(Direction, forwardBackward));
        }

        /// <summary>
        /// Turns the whole camera (position, target and up) by the angle about the axis through
        /// the point.
        /// </summary>
        public void Rotate(Vector3DStruct axis, float angle, Vector3DStruct point)
        {
            if (angle == 0)
                return;
            axis.Normalize();
            position = Vector3DStruct.Rotate(axis, position - point, angle) + point;
            target = Vector3DStruct.Rotate(axis, target - point, angle) + point;
            up.Rotate(axis, angle);
        }

        /// <summary>
        /// Turns the camera in place: horizontally about the world's vertical (Z) axis, then
        /// vertically about its sideways axis (as it is after the first turn).
        /// </summary>
        public void RotateLook(float horizontalAngle, float verticalAngle)
        {
            TurnAboutPosition(Vector3DStruct.UnitZ, horizontalAngle);
            TurnAboutPosition(Perpendicular, verticalAngle);
        }

        /// <summary>
        /// Orbits the camera about WorldOrigin: horizontally about the vertical (Z) axis, then
        /// vertically about its sideways axis.
        /// </summary>
        public void RotateWorld(float horizontalAngle, float verticalAngle)
        {
            RotateWorldZ(horizontalAngle);
            Rotate(Perpendicular, verticalAngle, worldOrigin);
        }

        /// <summary>
        /// Orbits the camera about the vertical (Z) axis through WorldOrigin.
        /// </summary>
        public void RotateWorldZ(float angle)
        {
            Rotate(Vector3DStruct.UnitZ, angle, worldOrigin);
        }

        public void GetViewParameters(ref Vector3DStruct position, ref Vector3DStruct target, ref Vector3DStruct up)
        {
            position = this.position;
            target = this.target;
            up = this.up;
        }

        public void SetViewParameters(Vector3DStruct position, Vector3DStruct target, Vector3DStruct up)
        {
            this.position = position;
            this.target = target;
            this.up = up;
        }

        /// <summary>
        /// A bookmark holding the camera's position, target and up vector (the view fills in the
        /// rest).
        /// </summary>
        public ViewBookmark GetBookmark()
        {
            ViewBookmark bookmark = new ViewBookmark();
            bookmark.CameraX = position.X;
            bookmark.CameraY = position.Y;
            bookmark.CameraZ = position.Z;
            bookmark.LookatX = target.X;
            bookmark.LookatY = target.Y;
            bookmark.LookatZ = target.Z;
            bookmark.CameraUpX = up.X;
            bookmark.CameraUpY = up.Y;
            bookmark.CameraUpZ = up.Z;
            return bookmark;
        }

        /// <summary>
        /// Takes the position, target and up vector of the bookmark.
        /// </summary>
        public void SetFromBookmark(ViewBookmark bookmark)
        {
            if (bookmark == null)
                throw new ArgumentNullException(nameof(bookmark));
            position = new Vector3DStruct(bookmark.CameraX, bookmark.CameraY, bookmark.CameraZ);
            target = new Vector3DStruct(bookmark.LookatX, bookmark.LookatY, bookmark.LookatZ);
            up = new Vector3DStruct(bookmark.CameraUpX, bookmark.CameraUpY, bookmark.CameraUpZ);
        }

        /// <summary>
        /// Places the camera, keeping its view direction, so that the box moved by the world
        /// translation (the move the renderer gives the model) fills the narrower side of the
        /// view: the target and WorldOrigin go to the box's centre and the position back from it
        /// by the distance at which the box's enclosing sphere touches the field of view. A box
        /// that is not valid leaves the camera as it is.
        /// </summary>
        public void BestFit(CubeF bounds, Vector3DStruct worldTranslation)
        {
            if (!bounds.IsValid())
                return;

            Vector3DStruct center = bounds.Center + worldTranslation;
            float radius = 0.5f * (float)Math.Sqrt(bounds.Width * bounds.Width + bounds.Height * bounds.Height + bounds.Depth * bounds.Depth);

            // The view's field of view is that of its wider side; the narrower side sees it cut
            // by the aspect ratio, and the box must fit that one.
            float ar = AspectRatio;
            float halfAngle = 0.5f * ((ar >= 1) ? FieldOfView / ar : FieldOfView * ar);

            float distance;
            if (radius > 0 && halfAngle > 0 && halfAngle < Math.PI / 2)
                distance = radius / (float)Math.Sin(halfAngle);
            else
                distance = (target - position).Length;
            if (!(distance > Near + radius))
                distance = Near + radius;

            Vector3DStruct direction = Direction;
            if (!direction.IsValid() || direction.Length == 0)
                direction = Vector3DStruct.UnitY;

            target = center;
            worldOrigin = center;
            position = center - Vector3DStruct.Scale(direction, distance);
        }

        /// <summary>
        /// The vector seen along the view without perspective: X along Perpendicular, Y along
        /// Up_Actual, Z along Direction (the depth).
        /// </summary>
        public Vector3DStruct Project_Parallel(Vector3DStruct vector)
        {
            return new Vector3DStruct(vector.Dot(Perpendicular), vector.Dot(Up_Actual), vector.Dot(Direction));
        }

        // Turns target and up about the axis through the camera's position (the camera turns in
        // place).
        private void TurnAboutPosition(Vector3DStruct axis, float angle)
        {
            if (angle == 0)
                return;
            target = Vector3DStruct.Rotate(axis, target - position, angle) + position;
            up.Rotate(axis, angle);
        }
    }
}

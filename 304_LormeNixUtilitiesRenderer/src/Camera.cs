using System;
using System.Drawing;

namespace LormeNix.Utilities.Renderer
{
	/// <summary>
	/// Camera; encapsulates a camera position, direction, target and projection properties
	/// </summary>
	#region Camera Class

	public class Camera
	{
		/// <summary>
		/// Camera Position
		/// </summary>
		private Vector3 position = new Vector3();
		/// <summary>
		/// Camera Target
		/// </summary>
		private Vector3 target = new Vector3();
		/// <summary>
		/// Camera UpVector
		/// </summary>
		private Vector3 up = new Vector3();

		/// <summary>
		/// World origin that should be visible
		/// </summary>
		private Vector3 origin;
		/// <summary>
		/// Perspective View angle (radians)
		/// </summary>
		private float fov;
		/// <summary>
		/// Near View plane distance
		/// </summary>
		private float near;
		/// <summary>
		/// Far View plane distance
		/// </summary>
		private float far;
		/// <summary>
		/// Size of the viewport in pixels
		/// </summary>
		private SizeF viewSize;
		/// <summary>
		/// Real frustum height as specified by user or calculated as a result of setting frustum width
		/// </summary>
		/// <remarks>0 if unset</remarks>
		private float frustumHeight = 0.0f;
		/// <summary>
		/// Camera projection type (perspective or orthographic)
		/// </summary>
		private CameraProjectionType projectionType;
		/// <summary>
		/// Used only when ProjectionType is Orthographic, where it picks how GetProjectionMatrix
		/// sizes the view volume.
		/// </summary>
		private OrthographicProjectionMode orthoMode;
		private CameraWorldVerticalAxis navigationVerticalAxis;

		/// <summary>
		/// Gets and sets the camera position
		/// </summary>
		public Vector3 Position
		{
			get { return position; }
			set { position = value; }
		}

		/// <summary>
		/// Gets and sets the camera target
		/// </summary>
		public Vector3 Target
		{
			get { return target; }
			set { target = value; }
		}

		/// <summary>
		/// Gets and sets the camera up vector
		/// </summary>
		public Vector3 Up
		{
			get { return up; }
			set { up = value; }
		}

		public Vector3 WorldOrigin
		{
			get { return origin; }
			set { origin = value; }
		}

		/// <summary>
		/// Gets and sets the camera field of view angle in radians
		/// </summary>
		public float FieldOfView
		{
			get { return fov; }
			set { fov = value; }
		}

		/// <summary>
		/// Gets and sets the clip plane near distance
		/// </summary>
		public float Near
		{
			get { return near; }
			set { near = value; }
		}

		public float Far
		{
			get { return far; }
			set { far = value; }
		}

		/// <summary>
		/// Gets and sets the view size in pixels
		/// </summary>
		public SizeF ViewSize
		{
			get { return viewSize; }
			set { viewSize = value; }
		}

		/// <summary>
		/// Gets the view aspect ratio
		/// </summary>
		public float AspectRatio
		{
			get
			{
				float aspectRatio = 1.0f;
				// A zero width or height would divide by zero, so the ratio falls back to 1. Abs
				// keeps a negative size from flipping the ratio.
				if (viewSize.Width != 0 && viewSize.Height != 0)
				{
					aspectRatio = Math.Abs(viewSize.Width / viewSize.Height);
				}
				return aspectRatio;
			}
		}

		/// <summary>
		/// View window frustum height
		/// </summary>
		public float FrustumHeight
		{
			get
			{
				// A stored height of 0 means unset, so the height is derived from Near and
				// FieldOfView. With Near 1 and the 45 degree default this gives 2 * tan(22.5) =
				// about 0.83.
				if (frustumHeight != 0)
				{
					return frustumHeight;
				}
				else
				{
					return (float)(Near * Math.Tan(this.FieldOfView / 2)) * 2;
				}
			}
			set
			{
				frustumHeight = value;
			}

		}

		/// <summary>
		/// View window frustum width
		/// </summary>
		public float FrustumWidth
		{
			get { return FrustumHeight * AspectRatio; }
			set
			{
				// Only the height is stored, so the width is kept by dividing by AspectRatio. A
				// later change to ViewSize changes the width that is read back.
				float newHeight = value / AspectRatio;
				FrustumHeight = newHeight;
			}
		}

		/// <summary>
		/// Gets the normalized camera direction (from position towards target)
		/// </summary>
		public Vector3 Direction
		{
			get
			{
				Vector3 direction = Vector3.Subtract(target, position);
				direction.Normalize();
				return direction;
			}
		}

		/// <summary>
		/// The camera's sideways axis, from Up crossed with Direction. It is degenerate when Up is
		/// parallel to the view direction.
		/// </summary>
		public Vector3 Perpendicular
		{
			get
			{
				Vector3 camDirection = Direction;
				Vector3 camUp = up;

				camUp.Normalize();
				Vector3 perpendicularVector = camUp.Cross(camDirection);
				perpendicularVector.Normalize();

				return perpendicularVector;
			}
		}

		/// <summary>
		/// The up axis rebuilt square to both Direction and Perpendicular. Up itself may lean
		/// toward the view direction and is never corrected.
		/// </summary>
		public Vector3 Up_Actual
		{
			get
			{
				Vector3 camDirection = Direction;
				Vector3 perpendicularVector = Perpendicular;
				Vector3 actualUp = camDirection.Cross(perpendicularVector);
				actualUp.Normalize();
				return actualUp;
			}
		}

		/// <summary>
		/// Gets or sets the current projection type
		/// </summary>
		public CameraProjectionType ProjectionType
		{
			get { return projectionType; }
			set { projectionType = value; }
		}


		/// <summary>
		/// Gets or sets the current orthographic projection mode
		/// </summary>
		public OrthographicProjectionMode OrthographicMode
		{
			get { return orthoMode; }
			set { orthoMode = value; }
		}

		/// <summary>
		/// Gets or sets the vertial axis of the world for navigation
		/// </summary>
		public CameraWorldVerticalAxis NavigationVerticalAxis
		{
			get { return navigationVerticalAxis; }
			set { navigationVerticalAxis = value; }
		}

		/// <summary>
		/// Cemera Constructor
		/// </summary>
		/// <remarks>Default position on the -Z axis, up along +Y</remarks>
		/// <seealso cref="Position"/>
		/// <seealso cref="Target"/>
		/// <seealso cref="Up"/>
		public Camera()
		{
			// The target stays at the origin, so the default camera looks along +Z from 15 units
			// back.
			position.Z = -15.0f;
			up.Y = 1.0f;
			Initialize();
		}

		/// <summary>
		/// Camera Constructor (Position, Target, Up)
		/// </summary>
		/// <param name="position">Camera position <see cref="Vector3"/></param>
		/// <param name="target">Camera target <see cref="Vector3"/></param>
		/// <param name="up">Camera up vector <see cref="Vector3"/></param>
		/// <seealso cref="Position"/>
		/// <seealso cref="Target"/>
		/// <seealso cref="Up"/>
		public Camera(Vector3 position, Vector3 target, Vector3 up)
		{
			this.position = position;
			this.target = target;
			this.up = up;
			Initialize();
		}

		/// <summary>
		/// Camera Constructor (Position, Target, Up)
		/// </summary>
		/// <param name="posX">Camera position X</param>
		/// <param name="posY">Camera position Y</param>
		/// <param name="posZ">Camera position Z</param>
		/// <param name="tarX">Camera target X</param>
		/// <param name="tarY">Camera target Y</param>
		/// <param name="tarZ">Camera target Z</param>
		/// <param name="upX">Camera up X</param>
		/// <param name="upY">Camera up Y</param>
		/// <param name="upZ">Camera up Z</param>
		/// <seealso cref="Position"/>
		/// <seealso cref="Target"/>
		/// <seealso cref="Up"/>
		public Camera(float posX, float posY, float posZ, float tarX,
					float tarY, float tarZ, float upX, float upY, float upZ)
		{
			position = new Vector3(posX, posY, posZ);
			target = new Vector3(tarX, tarY, tarZ);
			up = new Vector3(upX, upY, upZ);
			Initialize();
		}

		/// <summary>
		/// Camera copy constructor
		/// </summary>
		/// <param name="camera">Existing camera to copy</param>
		/// <seealso cref="Position"/>
		/// <seealso cref="Target"/>
		/// <seealso cref="Up"/>
		public Camera(Camera camera)
		{
			position = new Vector3(camera.Position);
			target = new Vector3(camera.target);
			up = new Vector3(camera.up);
			Initialize();
		}

		/// <summary>
		/// Camera initialization
		/// </summary>
		private void Initialize()
		{
			// These defaults are applied by every constructor. The copy constructor does not copy
			// them from the source camera.
			fov = (float)(Math.PI / 4.0f);			// Field Of View 45 degrees
			near = 1.0f;
			far = 1000.0f;

			viewSize = new SizeF(1, 1);
			projectionType = CameraProjectionType.Perspective;
			orthoMode = OrthographicProjectionMode.Legacy;
			navigationVerticalAxis = CameraWorldVerticalAxis.Z;
		}

		/// <summary>
		/// Translates the position and target of the camera
		/// </summary>
		/// <param name="x">The x offset</param>
		/// <param name="y">The y offset</param>
		/// <param name="z">The z offset</param>
		public void Translate(float x, float y, float z)
		{
			position.Translate(x, y, z);
			target.Translate(x, y, z);
		}

		/// <summary>
		/// Translates the position and target of the camera
		/// </summary>
		/// <param name="offset">The offset to translate by</param>
		public void Translate(Vector3 offset)
		{
			position.Translate(offset);
			target.Translate(offset);
		}

		/// <summary>
		/// Steps along the camera's own axes, so units are world lengths, not degrees. Position and
		/// target move together, which keeps the view direction.
		/// </summary>
		public void Move(float leftRight, float upDown, float forwardBackward)
		{
			if (leftRight != 0)
			{
				Vector3 panVector = this.Perpendicular;
				panVector.Scale(leftRight);
				position.Translate(panVector);
				target.Translate(panVector);
			}

			if (upDown != 0)
			{
				Vector3 moveVector = this.Up_Actual;
				moveVector.Scale(upDown);
				position.Translate(moveVector);
				target.Translate(moveVector);
			}

			if (forwardBackward != 0)
			{
				Vector3 stepVector = this.Direction;
				stepVector.Scale(forwardBackward);
				position.Translate(stepVector);
				target.Translate(stepVector);
			}
		}

		/// <summary>
		/// Rotates the camera up angle about the camera position parallel to the y-z plane
		/// </summary>
		/// <param name="angle">The rotation angle in degrees</param>
		public void RotateX(float angle)
		{
			if (angle != 0)
			{
				// Target is moved into position-relative space, rotated, then moved back, so the
				// camera turns about its own position.
				target.Translate(-(position));
				target.RotateX(angle);
				up.RotateX(angle);
				target.Translate(position);
			}
		}


		/// <summary>
		/// Rotates the camera up angle about the camera position parallel to the x-z plane
		/// </summary>
		/// <param name="angle">The rotation angle in degrees</param>
		public void RotateY(float angle)
		{
			if (angle != 0)
			{
				target.Translate(-position);
				target.RotateY(angle);
				up.RotateY(angle);
				target.Translate(position);
			}
		}

		/// <summary>
		/// Rotates the camera up angle about the camera position parallel to the x-y plane
		/// </summary>
		/// <param name="angle">The rotation angle in degrees</param>
		public void RotateZ(float angle)
		{
			if (angle != 0)
			{
				target.Translate(-position);
				target.RotateZ(angle);
				up.RotateZ(angle);
				target.Translate(position);
			}
		}

		public void Pitch(float angle)
		{
			if (angle != 0)
			{
				// The axis is captured before the target moves, because Perpendicular depends on
				// target and would change partway through.
				Vector3 perpendicularVector = Perpendicular;

				target.Translate(-(position));
				target.Rotate(perpendicularVector, angle);
				up.Rotate(perpendicularVector, angle);
				target.Translate(position);
			}
		}

		public void Yaw(float angle)
		{
			if (angle != 0)
			{
				// The axis is taken before the rotation for the same reason as in Pitch.
				Vector3 actualUp = Up_Actual;

				target.Translate(-position);
				target.Rotate(actualUp, angle);
				up.Rotate(actualUp, angle);
				target.Translate(position);
			}
		}

		public void Roll(float angle)
		{
			if (angle != 0)
			{
				Vector3 directionVector = this.Direction;

				target.Translate(-position);
				target.Rotate(directionVector, angle);
				up.Rotate(directionVector, angle);
				target.Translate(position);
			}
		}

		/// <summary>
		/// The horizontal turn comes first so that Pitch uses the sideways axis after the turn.
		/// </summary>
		public void RotateLook(float horizontalAngle, float verticalAngle)
		{
			// Rotate horizontal about 'Vertical' axis
			switch (navigationVerticalAxis)
			{
				case CameraWorldVerticalAxis.X:
					RotateX(horizontalAngle);
					break;
				case CameraWorldVerticalAxis.Y:
					RotateY(horizontalAngle);
					break;
				case CameraWorldVerticalAxis.Z:
					RotateZ(horizontalAngle);
					break;
			}

			// Rotate vertically about the perpendicular axis
			Pitch(verticalAngle);
		}


		/// <summary>
		/// Rotates the camera up angle about the axis through the given point
		/// </summary>
		/// <param name="axis">The rotation axis</param>
		/// <param name="angle">The rotation angle in degrees</param>
		/// <param name="point">The point the axis passes through</param>
		public void Rotate(Vector3 axis, float angle, Vector3 point)
		{
			// Only the local copy is normalized. Position, target and up all turn about the same
			// line through the point, and the camera moves around it.
			axis.Normalize();
			position.Translate(-(point));
			target.Translate(-(point));
			position.Rotate(axis, angle);
			target.Rotate(axis, angle);
			up.Rotate(axis, angle);
			position.Translate(point);
			target.Translate(point);
		}

		/// <summary>
		/// Rotates the camera up angle about the world origin parallel to the y-z plane
		/// </summary>
		/// <param name="angle">The rotation angle in degrees</param>
		public void RotateWorldX(float angle)
		{
			if (angle != 0)
			{
				// Orbits the whole camera around WorldOrigin rather than turning it in place.
				position.Translate(-(origin));
				target.Translate(-(origin));
				position.RotateX(angle);
				target.RotateX(angle);
				up.RotateX(angle);
				position.Translate(origin);
				target.Translate(origin);
			}
		}


		/// <summary>
		/// Rotates the camera up angle about the world origin parallel to the x-z plane
		/// </summary>
		/// <param name="angle">The rotation angle in degrees</param>
		public void RotateWorldY(float angle)
		{
			if (angle != 0)
			{
				position.Translate(-(origin));
				target.Translate(-(origin));
				position.RotateY(angle);
				target.RotateY(angle);
				up.RotateY(angle);
				position.Translate(origin);
				target.Translate(origin);
			}
		}

		/// <summary>
		/// Rotates the camera up angle about the world origin parallel to the x-y plane
		/// </summary>
		/// <param name="angle">The rotation angle in degrees</param>
		public void RotateWorldZ(float angle)
		{
			if (angle != 0)
			{
				position.Translate(-(origin));
				target.Translate(-(origin));
				position.RotateZ(angle);
				target.RotateZ(angle);
				up.RotateZ(angle);
				position.Translate(origin);
				target.Translate(origin);
			}
		}

		public void RotateWorld(float horizontalAngle, float verticalAngle)
		{
			// Rotate horizontal about 'Vertical' axis
			switch (navigationVerticalAxis)
			{
				case CameraWorldVerticalAxis.X:
					RotateWorldX(horizontalAngle);
					break;
				case CameraWorldVerticalAxis.Y:
					RotateWorldY(horizontalAngle);
					break;
				case CameraWorldVerticalAxis.Z:
					RotateWorldZ(horizontalAngle);
					break;
			}

			// Rotate vertically about the perpendicular axis
			Rotate(Perpendicular, verticalAngle, origin);
		}


		public void Zoom(float distance, Vector2 aboutViewPoint, Matrix worldTransform)
		{
			if (distance == 0)
			{
				return;
			}

			//		Perspective zoom moves the camera along the ray through the view point
			if (projectionType == CameraProjectionType.Perspective)
			{
				// Unprojecting the cursor at depth 0 and depth 1 gives a ray through that pixel.
				// The camera steps along the ray, so the point under the cursor stays under it.
				Vector3 oldPos = this.UnProject(new Vector3(aboutViewPoint.X, aboutViewPoint.Y, 0), worldTransform);
				Vector3 newPos = this.UnProject(new Vector3(aboutViewPoint.X, aboutViewPoint.Y, 1), worldTransform) - oldPos;
				newPos.Normalize();
				newPos.Scale(distance);
				this.Translate(newPos);
				return;
			}


			// Orthographic zoom steps forward and then pans back by how far the world point under
			// the cursor slid.
			Vector3 oldPos2 = this.UnProject(new Vector3(aboutViewPoint.X, aboutViewPoint.Y, 0), worldTransform);
			Move(0, 0, distance);
			// the point is supposed to still be under the cursor, so move the camera back by the offset
			Vector3 newPos2 = Vector3.Subtract(this.UnProject(new Vector3(aboutViewPoint.X, aboutViewPoint.Y, 0), worldTransform), oldPos2);
			float offsetDist = newPos2.Length;
			if (offsetDist != 0)
			{
				Vector3 offsetVector = Vector3.Normalize(newPos2);
				Vector3 panVector = this.Perpendicular;
				Vector3 upVector = this.Up_Actual;
				{
					Vector3 pan = panVector;
					Vector3 move = upVector;
					// The slide is split onto the pan and up axes using Up_Actual, the same axes
					// that Move steps along.
					float x = offsetVector.Dot(pan) * offsetDist;
					float y = offsetVector.Dot(move) * offsetDist;
					Move(-(x), -(y), 0);
				}
			}
		}

		/// <summary>
		/// Gets the viewing parameters(position, target and up)
		/// </summary>
		/// <param name="position">The camera position</param>
		/// <param name="target">The camera target</param>
		/// <param name="up">The camera up vector</param>
		public void GetViewParameters(ref Vector3 position, ref Vector3 target, ref Vector3 up)
		{
			position = this.position;
			target = this.target;
			up = this.up;
		}

		/// <summary>
		/// Sets the viewing parameters(position, target and up)
		/// </summary>
		/// <param name="position">The camera position</param>
		/// <param name="target">The camera target</param>
		/// <param name="up">The camera up vector</param>
		public void SetViewParameters(Vector3 position, Vector3 target, Vector3 up)
		{
			this.position = position;
			this.target = target;
			this.up = up;
		}

		/// <summary>
		/// Sets the viewing parameters(position, target and up)
		/// </summary>
		/// <param name="camera"> containing the view setttings</param>
		public void SetFromCamera(Camera camera)
		{
			position = new Vector3(camera.position);
			target = new Vector3(camera.target);
			up = new Vector3(camera.up);
		}

		/// <summary>
		/// Copies this camera's viewing parameters(position, target and up) to another camera
		/// </summary>
		/// <param name="camera">The camera to receive the view settings</param>
		public void UpdateCamera(Camera camera)
		{
			camera.position = position;
			camera.target = target;
			camera.up = up;
		}


		/// <summary>
		/// Returns the camera transformation matrix (View)
		/// </summary>
		/// <returns><code>Matrix</code> The camera transformation matrix</returns>
		public Matrix GetViewMatrix()
		{
			return Matrix.View(position, target, up);
		}

		public Matrix GetProjectionMatrix()
		{
			if (projectionType == CameraProjectionType.Orthographic)
			{
				switch (orthoMode)
				{
					case OrthographicProjectionMode.Legacy:
						{
							// The height follows the distance to WorldOrigin, so orthographic zoom
							// works by moving the camera. Width is height divided by aspect, where
							// Automatic multiplies.
							float distance = (Vector3.Subtract(position, origin)).Length;
							float orthographicHeight = (float)(Math.Tan(fov / 2.0f) * distance) * 2;
							float orthographicWidth = orthographicHeight / AspectRatio;
							return Matrix.Projection_Orthographic(orthographicHeight, orthographicWidth, near, far);
						}
					case OrthographicProjectionMode.Automatic:
						{
							Vector3 cameraDirection = this.Direction;
							// Signed distance of the origin along the view direction from the
							// camera plane. It is negative if the origin lies behind the camera.
							float C = -cameraDirection.Dot(position);
							float distance = cameraDirection.Dot(origin) + C;
							float height = (float)(Math.Tan(fov / 2.0f) * distance) * 2;
							return Matrix.Projection_Orthographic(height * AspectRatio, height, near, far);
						}
					case OrthographicProjectionMode.Custom:
						return Matrix.Projection_Orthographic(FrustumWidth, FrustumHeight, near, far);
				}
			}
			else
			{
				return Matrix.Projection_Perspective(fov, AspectRatio, near, far);
			}

			// This path means the projection mode was orthograpic and the orthoMode switch completed without
			//		returning a projection.  Just return perspective if this happens
			return Matrix.Projection_Perspective(fov, AspectRatio, near, far);
		}

		public Vector3 Project(Vector3 worldPoint, Matrix world)
		{
			Matrix view = GetViewMatrix();
			// The order is projection * view * world, so a point goes through world first, then
			// view, then projection.
			Matrix combinedMatrix = Matrix.Multiply(Matrix.Multiply(GetProjectionMatrix(), view), world);
			Vector3 screenPoint = Vector3.TransformPoint(worldPoint, combinedMatrix);
			// This computes w from the fourth column, so the divide below is the perspective
			// divide. Near-zero w skips the divide to avoid blowing up.
			float w = worldPoint.X * combinedMatrix.M14
					+ worldPoint.Y * combinedMatrix.M24
					+ worldPoint.Z * combinedMatrix.M34
					+ 1 * combinedMatrix.M44;
			if (Math.Abs(w) >= 0.00001)
			{
				screenPoint.X = screenPoint.X / w;
				screenPoint.Y = screenPoint.Y / w;
				screenPoint.Z = screenPoint.Z / w;
			}

			float viewX = 0;
			float viewY = 0;
			Vector3 viewPoint = screenPoint;           // Convert from NDC (-1,-1,-1 to 1,1,1) to Screen Coordinates (top-left origin)
			viewPoint.X = (screenPoint.X * viewSize.Width / 2) + viewX + viewSize.Width / 2;
			// NDC Y points up while the screen's Y points down, hence the negative scale. Example:
			// with a height of 600, NDC y of 1 maps to 0 and -1 maps to 600.
			viewPoint.Y = (screenPoint.Y * -viewSize.Height / 2) + viewY + viewSize.Height / 2;
			viewPoint.Z = screenPoint.Z * (far - near);
			return viewPoint;
		}

		public Vector3 UnProject(Vector3 screenPoint, Matrix world)
		{
			float viewX = 0;
			float viewY = 0;
			Vector3 normalizedDeviceCoordinates = Vector3.Empty;
			// This is the reverse of Project's mapping. Example: with a width of 800, x of 400
			// maps to 0. Z is passed through unchanged, so callers give NDC depth, such as 0 or 1,
			// not Project's scaled depth.
			normalizedDeviceCoordinates.X = ((screenPoint.X - viewX) / viewSize.Width) * 2 - 1;
			normalizedDeviceCoordinates.Y = -(((screenPoint.Y - viewY) / viewSize.Height) * 2 - 1);
			normalizedDeviceCoordinates.Z = screenPoint.Z;
			Matrix view = GetViewMatrix();
			Matrix unprojectMatrix = Matrix.Inverse(Matrix.Multiply(Matrix.Multiply(GetProjectionMatrix(), view), world));
			Vector3 unprojectedPoint = Vector3.TransformPoint(normalizedDeviceCoordinates, unprojectMatrix);
			float w = normalizedDeviceCoordinates.X * unprojectMatrix.M14
					+ normalizedDeviceCoordinates.Y * unprojectMatrix.M24
					+ normalizedDeviceCoordinates.Z * unprojectMatrix.M34
					+ 1 * unprojectMatrix.M44;
			if (Math.Abs(w) >= 0.00001)
			{
				unprojectedPoint.X = unprojectedPoint.X / w;
				unprojectedPoint.Y = unprojectedPoint.Y / w;
				unprojectedPoint.Z = unprojectedPoint.Z / w;
			}

			return unprojectedPoint;
		}
	}
	#endregion
}

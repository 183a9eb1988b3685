/*
 * Holds the projection view's clip box and lets callers move each of its six faces by name, or
 * move one "active" face through a single value. ClipActive picks that face from the axis along
 * which the stored inverse camera direction is largest. It then reads or writes the face through
 * GetClipPlaneValue and SetClipPlaneValue. Each face name maps onto a CubeF member, and some of
 * them cross axes.
 */
using System;
using System.Windows.Forms;

using Daldaren;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using static Daldaren.Utilities.WindowSaver;

namespace Daldaren.UI
{
	using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
	public partial class ProjectionView : DrawingView, IRegisterWindow, IDebugConsoleObject
	{
		public partial class ClipVolume
		{
			private bool clipEnabled;
			
			private Vector3DStruct lastActivePlaneNormal;
			/// <summary>
			/// Only read here, by GetActivePlaneNormal. Its largest-magnitude component and that
			/// component's sign decide which face ClipActive moves.
			/// </summary>
			private Vector3DStruct invCameraDir;

			public bool Enabled
			{
				get { return clipEnabled; }
				set { clipEnabled = value; }
			}

			public bool Visible
			{
				get { return clipDraw; }
				set { clipDraw = value; }
			}

			/// <summary>
			/// The getter returns the padded box, not the value last assigned. Every assignment
			/// stores the value in both clipBounds and initBounds, each inflated by 0.001.
			/// </summary>
			public CubeF Bounds
			{
				get { return clipBounds; }
				set
				{
					clipBounds = value;
					clipBounds.Inflate(0.001f);
					initBounds = value;
					initBounds.Inflate(0.001f);
				}
			}

			public float ClipLeft
			{
				get { return clipBounds.Left; }
				set { clipBounds.Left = value; }
			}

			public float ClipRight
			{
				get { return clipBounds.Right; }
				set { clipBounds.Right = value; }
			}

			/// <summary>
			/// Front/Back are stored in the box's Top/Bottom, and Bottom/Top in its Back/Front. Any
			/// change to this mapping must also be made in GetClipPlaneValue and SetClipPlaneValue,
			/// which go through these properties.
			/// </summary>
			public float ClipFront
			{
				get { return clipBounds.Top; }
				set { clipBounds.Top = value; }
			}

			public float ClipBack
			{
				get { return clipBounds.Bottom; }
				set { clipBounds.Bottom = value; }
			}

			public float ClipBottom
			{
				get { return clipBounds.Back; }
				set { clipBounds.Back = value; }
			}

			public float ClipTop
			{
				get { return clipBounds.Front; }
				set { clipBounds.Front = value; }
			}

			/// <summary>
			/// Both accessors recompute the face from the current inverse camera direction. A
			/// camera move between a read and a write can therefore retarget ClipActive to another
			/// face.
			/// </summary>
			public float ClipActive
			{
				get { return GetClipPlaneValue(GetActivePlaneNormal()); }
				set { SetClipPlaneValue(GetActivePlaneNormal(), value); }
			}

			/// <summary>
			/// Returns a unit axis vector pointing along the dominant component of invCameraDir. On
			/// ties X wins over Y, and Y over Z. For example, (0.2, -0.9, 0.3) gives (0, -1, 0),
			/// which selects ClipFront. A zero vector passes the X test (0 &gt;= 0) and yields (-1,
			/// 0, 0), so ClipLeft is used.
			/// </summary>
			private Vector3DStruct GetActivePlaneNormal()
			{
				Vector3DStruct ghostCameraDir = new Vector3DStruct(0, 0, 0);
				if ((Math.Abs(invCameraDir.X) >= Math.Abs(invCameraDir.Y))
					&& (Math.Abs(invCameraDir.X) >= Math.Abs(invCameraDir.Z)))
				{
					ghostCameraDir.X = (invCameraDir.X > 0) ? 1 : -1;
				}
				else if ((Math.Abs(invCameraDir.Y) >= Math.Abs(invCameraDir.X))
					&& (Math.Abs(invCameraDir.Y) >= Math.Abs(invCameraDir.Z)))
				{
					ghostCameraDir.Y = (invCameraDir.Y > 0) ? 1 : -1;
				}
				else if ((Math.Abs(invCameraDir.Z) >= Math.Abs(invCameraDir.X))
					&& (Math.Abs(invCameraDir.Z) >= Math.Abs(invCameraDir.Y)))
				{
					ghostCameraDir.Z = (invCameraDir.Z > 0) ? 1 : -1;
				}

				return ghostCameraDir;
			}

			/// <summary>
			/// Only the first non-zero component and its sign matter: X chooses Left or Right, Y
			/// chooses Front or Back, and anything else falls to Z. A normal of all zeros reaches
			/// the Z branch and reads ClipBottom.
			/// </summary>
			private float GetClipPlaneValue(Vector3DStruct planeNormal)
			{
				if (planeNormal.X != 0)
				{
					return (planeNormal.X < 0) ? ClipLeft : ClipRight;
				}
				else if (planeNormal.Y != 0)
				{
					return (planeNormal.Y < 0) ? ClipFront : ClipBack;
				}
				else
				{
					return (planeNormal.Z < 0) ? ClipTop : ClipBottom;
				}
			}

			/// <summary>
			/// Mirrors GetClipPlaneValue exactly, so the same normal always reads and writes the
			/// same face.
			/// </summary>
			private void SetClipPlaneValue(Vector3DStruct planeNormal, float planeValue)
			{
				if (planeNormal.X != 0)
				{
					if (planeNormal.X < 0)
						ClipLeft = planeValue;
					else
						ClipRight = planeValue;
				}
				else if (planeNormal.Y != 0)
				{
					if (planeNormal.Y < 0)
						ClipFront = planeValue;
					else
						ClipBack = planeValue;
				}
				else
				{
					if (planeNormal.Z < 0)
						ClipTop = planeValue;
					else
						ClipBottom = planeValue;
				}
			}

			public event EventHandler ActivePlaneChanged;
			
			/// <summary>
			/// Raises ActivePlaneChanged with this clip volume as sender and empty arguments. It
			/// does nothing when no handler is attached.
			/// </summary>
			private void TriggerActivePlaneChanged()
			{
				if (ActivePlaneChanged != null)
					ActivePlaneChanged(this, EventArgs.Empty);
			}
		}

		private static float screenAxisBorder = 6.0f;
		private static float screenAxisRadius = 32.0f;
	}
}

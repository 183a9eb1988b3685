/*
 * Loads a native renderer library that matches the process bitness and drives it through function
 * pointers bound to delegates. The static constructor loads the DLL from this assembly's folder
 * and binds each export once for all instances. Each instance then creates a native renderer
 * handle, pushes its display and output options, and attaches to a WinForms control in Initialize.
 * AddMesh flattens mesh data into plain arrays for the native side. Render and the bitmap methods
 * push render state, effects, transforms and lights before drawing. A zero handle means the
 * instance is unusable or disposed, and nearly every method checks it before touching native code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LormeNix.Utilities.Renderer.Effects;

namespace LormeNix.Utilities.Renderer
{
	/// <summary>
	/// Subclasses pick Direct3D or OpenGL through the constructor argument. The Renderer API is
	/// carried out by forwarding each call through the static native delegates, using this
	/// instance's handle.
	/// </summary>
	internal abstract class InteropRendererBase : Renderer
	{

		// ================================================================================
		#region Native Methods
		[DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
		private static extern IntPtr LoadLibrary(string dllname);

		/// <summary>
		/// Returns zero when the named export is not in the module, and MarshalDynamicDelegate
		/// branches on that zero result.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
		private static extern IntPtr GetProcAddress(IntPtr hModule, string procname);
		#endregion

		// ================================================================================
		#region Static Constructor / Member Delegates
		protected enum RuntimeArchitecture
		{
			/// <summary>
			/// Unknown is the zero default of the static cache field, so CurrentArchitecture reads
			/// it as "not yet determined" rather than as a real architecture.
			/// </summary>
			Unknown = 0,
			x32,
			x64,
		}

		/// <summary>
		/// Cached result of the pointer-size check. It stays Unknown when IntPtr.Size is neither 4
		/// nor 8; in that case the property repeats the check on every read and the static
		/// constructor loads no library.
		/// </summary>
		private static RuntimeArchitecture runtimeArch;

		/// <summary>
		/// Maps the pointer size to an architecture on first use. A 4-byte IntPtr means a 32-bit
		/// process and an 8-byte IntPtr means a 64-bit process, so the native DLL chosen always
		/// matches the process bitness.
		/// </summary>
		protected static RuntimeArchitecture CurrentArchitecture
		{
			get
			{
				if (runtimeArch == RuntimeArchitecture.Unknown)
				{
					// Determine the desired architecture based on what IntPtr is sized to.
					if (IntPtr.Size == 4)
					{
						runtimeArch = RuntimeArchitecture.x32;
					}
					else if (IntPtr.Size == 8)
					{
						runtimeArch = RuntimeArchitecture.x64;
					}
				}

				return runtimeArch;
			}
		}

		/// <summary>
		/// The static constructor joins these names with the directory of this managed assembly.
		/// The native DLL for each bitness must therefore be deployed next to it.
		/// </summary>
		private const string InteropAssemblyName32 = "LormeNix.Utilities.RendererInterop_32.dll";
		private const string InteropAssemblyName64 = "LormeNix.Utilities.RendererInterop_64.dll";

		/// <summary>
		/// Each of these fields holds one bound native export, shared by every instance. They stay
		/// null when the library fails to load, and IsRendererAvailable reads only the Create field
		/// to decide availability.
		/// </summary>
		private static DelegateRenderer_Create NativeRenderer_Create;
		private static DelegateRenderer_Release NativeRenderer_Release;
		private static DelegateRenderer_SetDisplayOptions NativeRenderer_SetDisplayOptions;
		private static DelegateRenderer_SetOutputOptions NativeRenderer_SetOutputOptions;
		private static DelegateRenderer_Initialize NativeRenderer_Initialize;
		private static DelegateRenderer_WindowResized NativeRenderer_WindowResized;
		private static DelegateRenderer_GetDeviceCapabilities NativeRenderer_GetDeviceCapabilities;

		private static DelegateRenderer_SetRendererStateParam_Int NativeRenderer_SetRendererStateParam_Int;
		private static DelegateRenderer_SetEffectState NativeRenderer_SetEffectState;
		private static DelegateRenderer_SetEffectStateParam_Int NativeRenderer_SetEffectStateParam_Int;
		private static DelegateRenderer_SetEffectStateParam_Float NativeRenderer_SetEffectStateParam_Float;
		private static DelegateRenderer_SetEffectStateParam_Matrix NativeRenderer_SetEffectStateParam_Matrix;
		private static DelegateRenderer_SetLightProperties NativeRenderer_SetLightProperties;
		private static DelegateRenderer_SetLightStateAmbient NativeRenderer_SetLightStateAmbient;
		private static DelegateRenderer_SetBackgroundColor NativeRenderer_SetBackgroundColor;
		private static DelegateRenderer_SetDeviceTransform NativeRenderer_SetDeviceTransform;

		private static DelegateRenderer_RenderScene NativeRenderer_RenderScene;

		private static DelegateRenderer_ModelData_Reset NativeRenderer_ModelData_Reset;
		private static DelegateRenderer_ModelData_SetVertexMode NativeRenderer_ModelData_SetVertexMode;
		private static DelegateRenderer_ModelData_SetTexture NativeRenderer_ModelData_SetTexture;
		private static DelegateRenderer_ModelData_SetTextureMode NativeRenderer_ModelData_SetTextureMode;

		private static DelegateRenderer_ModelData_AddPoint NativeRenderer_ModelData_AddPoint;
		private static DelegateRenderer_ModelData_AddPoints NativeRenderer_ModelData_AddPoints;
		private static DelegateRenderer_ModelData_AddLine NativeRenderer_ModelData_AddLine;
		private static DelegateRenderer_ModelData_AddLines NativeRenderer_ModelData_AddLines;
		private static DelegateRenderer_ModelData_AddTriangle NativeRenderer_ModelData_AddTriangle;
		private static DelegateRenderer_ModelData_AddTriangles NativeRenderer_ModelData_AddTriangles;
		private static DelegateRenderer_ModelData_AddIndexedLines NativeRenderer_ModelData_AddIndexedLines;
		private static DelegateRenderer_ModelData_AddIndexedTriangles NativeRenderer_ModelData_AddIndexedTriangles;

		private static DelegateRenderer_RenderSceneToBitmap NativeRenderer_RenderSceneToBitmap;
		private static DelegateRenderer_RenderSceneToBitmapTile NativeRenderer_RenderSceneToBitmapTile;
		private static DelegateRenderer_ReleaseLastRenderedBitmap NativeRenderer_ReleaseLastRenderedBitmap;

		/// <summary>
		/// Runs once before first use of the type. It resolves the library path, loads it, and
		/// binds every export. If LoadLibrary returns zero, every delegate stays null, and the
		/// instance constructor later throws RendererNotSupportedException because no handle can be
		/// created.
		/// </summary>
		static InteropRendererBase()
		{
			// Assembly.Location gives the full path of the loaded managed assembly file, and
			// GetDirectoryName strips the file name, leaving the folder that holds the interop
			// DLLs.
			string binFolder = Path.GetDirectoryName(typeof(InteropRendererBase).Assembly.Location);

			IntPtr hModule = IntPtr.Zero;

			if (CurrentArchitecture == RuntimeArchitecture.x32)
			{
				hModule = LoadLibrary(Path.Combine(binFolder, InteropAssemblyName32));
			}

			else if (CurrentArchitecture == RuntimeArchitecture.x64)
			{
				hModule = LoadLibrary(Path.Combine(binFolder, InteropAssemblyName64));
			}

			// Binding happens only for a loaded module; without one, GetProcAddress would have
			// nothing to search.
			if (hModule != IntPtr.Zero)
			{
				NativeRenderer_Create = MarshalDynamicDelegate<DelegateRenderer_Create>(hModule, "Renderer_Create");
				NativeRenderer_Release = MarshalDynamicDelegate<DelegateRenderer_Release>(hModule, "Renderer_Release");
				NativeRenderer_SetDisplayOptions = MarshalDynamicDelegate<DelegateRenderer_SetDisplayOptions>(hModule, "Renderer_SetDisplayOptions");
				NativeRenderer_SetOutputOptions = MarshalDynamicDelegate<DelegateRenderer_SetOutputOptions>(hModule, "Renderer_SetOutputOptions");
				NativeRenderer_Initialize = MarshalDynamicDelegate<DelegateRenderer_Initialize>(hModule, "Renderer_Initialize");
				NativeRenderer_WindowResized = MarshalDynamicDelegate<DelegateRenderer_WindowResized>(hModule, "Renderer_WindowResized");
				NativeRenderer_GetDeviceCapabilities = MarshalDynamicDelegate<DelegateRenderer_GetDeviceCapabilities>(hModule, "Renderer_GetDeviceCapabilities");

				// The string passed here must match the native export name exactly, even though it
				// differs in spelling from the field and delegate names.
				NativeRenderer_SetRendererStateParam_Int = MarshalDynamicDelegate<DelegateRenderer_SetRendererStateParam_Int>(hModule, "Renderer_SetRenderStateParam_Int");
				NativeRenderer_SetEffectState = MarshalDynamicDelegate<DelegateRenderer_SetEffectState>(hModule, "Renderer_SetEffectState");
				NativeRenderer_SetEffectStateParam_Int = MarshalDynamicDelegate<DelegateRenderer_SetEffectStateParam_Int>(hModule, "Renderer_SetEffectStateParam_Int");
				NativeRenderer_SetEffectStateParam_Float = MarshalDynamicDelegate<DelegateRenderer_SetEffectStateParam_Float>(hModule, "Renderer_SetEffectStateParam_Float");
				NativeRenderer_SetEffectStateParam_Matrix = MarshalDynamicDelegate<DelegateRenderer_SetEffectStateParam_Matrix>(hModule, "Renderer_SetEffectStateParam_Matrix");
				NativeRenderer_SetLightProperties = MarshalDynamicDelegate<DelegateRenderer_SetLightProperties>(hModule, "Renderer_SetLightProperties");
				NativeRenderer_SetLightStateAmbient = MarshalDynamicDelegate<DelegateRenderer_SetLightStateAmbient>(hModule, "Renderer_SetLightStateAmbient");
				NativeRenderer_SetBackgroundColor = MarshalDynamicDelegate<DelegateRenderer_SetBackgroundColor>(hModule, "Renderer_SetBackgroundColor");
				NativeRenderer_SetDeviceTransform = MarshalDynamicDelegate<DelegateRenderer_SetDeviceTransform>(hModule, "Renderer_SetDeviceTransform");

				NativeRenderer_RenderScene = MarshalDynamicDelegate<DelegateRenderer_RenderScene>(hModule, "Renderer_RenderScene");

				NativeRenderer_ModelData_Reset = MarshalDynamicDelegate<DelegateRenderer_ModelData_Reset>(hModule, "Renderer_ModelData_Reset");
				NativeRenderer_ModelData_SetVertexMode = MarshalDynamicDelegate<DelegateRenderer_ModelData_SetVertexMode>(hModule, "Renderer_ModelData_SetVertexMode");
				NativeRenderer_ModelData_SetTexture = MarshalDynamicDelegate<DelegateRenderer_ModelData_SetTexture>(hModule, "Renderer_ModelData_SetTexture");
				NativeRenderer_ModelData_SetTextureMode = MarshalDynamicDelegate<DelegateRenderer_ModelData_SetTextureMode>(hModule, "Renderer_ModelData_SetTextureMode");

				NativeRenderer_ModelData_AddPoint = MarshalDynamicDelegate<DelegateRenderer_ModelData_AddPoint>(hModule, "Renderer_ModelData_AddPoint");
				NativeRenderer_ModelData_AddPoints = MarshalDynamicDelegate<DelegateRenderer_ModelData_AddPoints>(hModule, "Renderer_ModelData_AddPoints");
				NativeRenderer_ModelData_AddLine = MarshalDynamicDelegate<DelegateRenderer_ModelData_AddLine>(hModule, "Renderer_ModelData_AddLine");
				NativeRenderer_ModelData_AddLines = MarshalDynamicDelegate<DelegateRenderer_ModelData_AddLines>(hModule, "Renderer_ModelData_AddLines");
				NativeRenderer_ModelData_AddTriangle = MarshalDynamicDelegate<DelegateRenderer_ModelData_AddTriangle>(hModule, "Renderer_ModelData_AddTriangle");
				NativeRenderer_ModelData_AddTriangles = MarshalDynamicDelegate<DelegateRenderer_ModelData_AddTriangles>(hModule, "Renderer_ModelData_AddTriangles");
				NativeRenderer_ModelData_AddIndexedLines = MarshalDynamicDelegate<DelegateRenderer_ModelData_AddIndexedLines>(hModule, "Renderer_ModelData_AddIndexedLines");
				NativeRenderer_ModelData_AddIndexedTriangles = MarshalDynamicDelegate<DelegateRenderer_ModelData_AddIndexedTriangles>(hModule, "Renderer_ModelData_AddIndexedTriangles");

				NativeRenderer_RenderSceneToBitmap = MarshalDynamicDelegate<DelegateRenderer_RenderSceneToBitmap>(hModule, "Renderer_RenderSceneToBitmap");
				NativeRenderer_RenderSceneToBitmapTile = MarshalDynamicDelegate<DelegateRenderer_RenderSceneToBitmapTile>(hModule, "Renderer_RenderSceneToBitmapTile");
				NativeRenderer_ReleaseLastRenderedBitmap = MarshalDynamicDelegate<DelegateRenderer_ReleaseLastRenderedBitmap>(hModule, "Renderer_ReleaseLastRenderedBitmap");
			}

			}

		/// <summary>
		/// Turns a named export into a managed delegate of type T. It first rejects non-delegate T,
		/// then looks up the export address. When the address is found, it wraps it with
		/// Marshal.GetDelegateForFunctionPointer, which applies the Cdecl convention declared on
		/// the delegate type.
		/// </summary>
		private static T MarshalDynamicDelegate<T>(IntPtr library, string methodName)
		{
			// Declared delegate types derive from MulticastDelegate, which derives from Delegate,
			// so every delegate declared in this class passes this check. Non-delegate types such
			// as structs fail it.
			if (!typeof(T).IsSubclassOf(typeof(Delegate)))
			{
				throw new ArgumentException("Generic parameter <T> must be of Delegate type.");
			}

			IntPtr proc = GetProcAddress(library, methodName);

			if (proc != IntPtr.Zero)
			{
				// The result is cast through object because C# permits no direct conversion from
				// Delegate to an unconstrained type parameter.
				return (T)(object)Marshal.GetDelegateForFunctionPointer(proc, typeof(T));
			}
			else
			{
				return (T)Activator.CreateInstance(typeof(T));
			}
		}
		#endregion

		// ================================================================================
		#region Public Members
		public static bool IsRendererAvailable
		{
			// Availability depends only on the Create export having been bound; the other exports
			// are not checked here.
			get { return NativeRenderer_Create != null; }
		}

		#endregion

		// ================================================================================
		#region Member Variables
		// Internal state variables
		private IntPtr nativeRendererHandle;
		/// <summary>
		/// Kept so CameraChanged can read ClientSize and Dispose can detach the SizeChanged
		/// handler. It stays null until Initialize is called.
		/// </summary>
		private Control renderTarget = null;
		/// <summary>
		/// Set only by a successful native Initialize and cleared by Dispose. CameraChanged and the
		/// resize handler act only while it is true.
		/// </summary>
		private bool initComplete = false;
		/// <summary>
		/// Filled from the native capability query right after a successful Initialize.
		/// </summary>
		private DeviceCapabilities deviceCaps;

		// Textures added in the current scene
		private Dictionary<string, TextureResource> texturesAddedPrimary = new Dictionary<string, TextureResource>();
		/// <summary>
		/// One map for each geometry usage, keyed by texture ID. They record which textures were
		/// already sent to the native side since the last ResetModel for that usage, so each
		/// texture bitmap goes across once per scene.
		/// </summary>
		private Dictionary<string, TextureResource> texturesAddedTemporary = new Dictionary<string, TextureResource>();

		// Transform matrices to use during rendering
		private float[] deviceTransform_World = new float[16];
		/// <summary>
		/// Each matrix buffer holds 16 floats, the 4x4 elements in Direct3D order. The buffers are
		/// reused every frame and refilled by GetElements_D3D before SetDeviceTransform.
		/// </summary>
		private float[] deviceTransform_View = new float[16];
		private float[] deviceTransform_Projection = new float[16];
		#endregion

		// ================================================================================
		#region Member Variables (Rendering Effects)
		// Stereo view matrices to use during rendering
		private float[] deviceTransform_View_Left = new float[16];
		/// <summary>
		/// Left and right eye view matrices for the anaglyph effect. They are refilled in
		/// UpdateStereoViewParameters and sent as effect parameters.
		/// </summary>
		private float[] deviceTransform_View_Right = new float[16];
		#endregion

		// ================================================================================
		#region Constructor
		private readonly RenderingSystem interopRenderingSystem;

		/// <summary>
		/// Checks the rendering system, creates the native renderer, then sends the current display
		/// and output preferences. Any failure throws, so a constructed instance always holds a
		/// non-zero handle.
		/// </summary>
		protected InteropRendererBase(RenderingSystem renderingSystem)
		{
			this.interopRenderingSystem = renderingSystem;

			// Only Direct3D and OpenGL are accepted. The throw happens before any native call, so
			// a rejected value creates no native object.
			if (renderingSystem != RenderingSystem.Direct3D && renderingSystem != RenderingSystem.OpenGL)
			{
				throw new ArgumentException($"Invalid rendering system specified -- \"RenderingSystem.{renderingSystem}\" is not supported by this component.", nameof(renderingSystem));
			}

			if (IsRendererAvailable)
			{
				// Default survives only if the switch matches neither case, which the validation
				// above rules out.
				RendererDeviceType deviceType = RendererDeviceType.Default;

				switch (this.interopRenderingSystem)
				{
					case RenderingSystem.Direct3D:
						deviceType = RendererDeviceType.Direct3D9;
						break;

					case RenderingSystem.OpenGL:
						deviceType = RendererDeviceType.OpenGL;
						break;
				}

				// Returns the native renderer handle, which stays owned by this instance until
				// Dispose passes it to Release.
				nativeRendererHandle = NativeRenderer_Create(deviceType);
			}

			// A single test covers both a missing library, where Create is never called, and a
			// native Create that returns zero.
			if (nativeRendererHandle == IntPtr.Zero)
			{
				// The message names the DLL file expected for the current bitness. For an unknown
				// pointer size it falls back to this placeholder text.
				string interopAsmName = "(Unknown Architecture)";

				switch (CurrentArchitecture)
				{
					case RuntimeArchitecture.x32:
						interopAsmName = InteropAssemblyName32;
						break;

					case RuntimeArchitecture.x64:
						interopAsmName = InteropAssemblyName64;
						break;
				}

				string errMessage = $"The required native inter-op renderer assembly or one of its dependencies was not found: {interopAsmName}";
				throw new RendererNotSupportedException($"Renderer {renderingSystem}", errMessage);
			}

			// DisplayPreferences and OutputPreferences come from the base class. They are sent
			// once here, and later changes arrive through OnDisplayPreferencesChanged and
			// OnOutputPreferencesChanged.
			DeviceOptions displayOptions = GetDisplayOptions(DisplayPreferences);
			NativeRenderer_SetDisplayOptions(nativeRendererHandle, displayOptions);

			OutputOptions outputOptions = GetOutputOptions(OutputPreferences);
			NativeRenderer_SetOutputOptions(nativeRendererHandle, outputOptions);
		}

		/// <summary>
		/// Finalizer; Dispose releases the native handle if it is still set, and sets initComplete
		/// to false.
		/// </summary>
		~InteropRendererBase()
		{
			Dispose();
		}

		/// <summary>
		/// A non-zero handle means the native renderer exists and Dispose has not run. Methods that
		/// call native code return early when this is false.
		/// </summary>
		private bool IsValidInstance()
		{
			return nativeRendererHandle != IntPtr.Zero;
		}
		#endregion

		// ================================================================================
		#region Update/State Methods
		private DeviceOptions GetDisplayOptions(RendererDisplayPreferences displayPreferences)
		{
			// Translates managed display preferences into the native DeviceOptions struct one
			// field at a time. Enum values not listed in a switch leave that field at its default
			// zero or false. For example, FourSamples with Anisotropic filtering gives
			// MaxMultiSamples 4 and TextureFilteringLevel 2.
			DeviceOptions nativeDisplayOptions = new DeviceOptions();

			switch (displayPreferences.DepthFormat)
			{
				case DepthBufferFormat.Depth16:
					{
						nativeDisplayOptions.Limit16BitDepthBuffer = true;
					} break;

				// Unspecified is handled the same as Depth24, so only an explicit Depth16 request
				// turns on the 16-bit limit.
				case DepthBufferFormat.Unspecified:
				case DepthBufferFormat.Depth24:
					{
						nativeDisplayOptions.Limit16BitDepthBuffer = false;
					} break;
			}

			// Sample counts are passed as plain numbers: None gives 0, TwoSamples gives 2 and
			// FourSamples gives 4.
			switch (displayPreferences.MultiSampling)
			{
				case MultiSamplingMode.None:
					{
						nativeDisplayOptions.MaxMultiSamples = 0;
					} break;

				case MultiSamplingMode.TwoSamples:
					{
						nativeDisplayOptions.MaxMultiSamples = 2;
					} break;

				case MultiSamplingMode.FourSamples:
					{
						nativeDisplayOptions.MaxMultiSamples = 4;
					} break;
			}

			// Filtering is encoded as an ordinal level, where Point is 0, Linear is 1 and
			// Anisotropic is 2.
			switch (displayPreferences.TextureFiltering)
			{
				case TextureFilteringMode.Point:
					{
						nativeDisplayOptions.TextureFilteringLevel = 0;
					} break;

				case TextureFilteringMode.Linear:
					{
						nativeDisplayOptions.TextureFilteringLevel = 1;
					} break;

				case TextureFilteringMode.Anisotropic:
					{
						nativeDisplayOptions.TextureFilteringLevel = 2;
					} break;
			}

			// Boolean preferences are copied across unchanged.
			nativeDisplayOptions.TextureMipMapping = displayPreferences.TextureMipMappingEnable;
			nativeDisplayOptions.VSyncEnable = displayPreferences.VSyncEnable;

			return nativeDisplayOptions;
		}

		/// <summary>
		/// Sends new display options only when the value differs from the old one and the handle is
		/// live. This can happen before Initialize has been called.
		/// </summary>
		protected override void OnDisplayPreferencesChanged(RendererDisplayPreferences newPreferences, RendererDisplayPreferences oldPreferences)
		{
			if (!newPreferences.Equals(oldPreferences) && IsValidInstance())
			{
				DeviceOptions displayOptions = GetDisplayOptions(newPreferences);
				NativeRenderer_SetDisplayOptions(nativeRendererHandle, displayOptions);
			}
		}

		/// <summary>
		/// Translates output preferences into OutputOptions for bitmap rendering. Any resolution
		/// not listed leaves MaxBitmapResolution at 0, and any sample mode not listed leaves
		/// MultiSampleCount at 0. For example, High with MultiSample8 gives 8192 and 8.
		/// </summary>
		private OutputOptions GetOutputOptions(RendererOutputPreferences outputPreferences)
		{
			OutputOptions nativeOutputOptions = new OutputOptions();

			switch (outputPreferences.MaxImageOutputResolution)
			{
				case ImageOutputResolution.Low:
					{
						nativeOutputOptions.MaxBitmapResolution = 2048;
					} break;

				case ImageOutputResolution.Standard:
					{
						nativeOutputOptions.MaxBitmapResolution = 4096;
					} break;

				case ImageOutputResolution.High:
					{
						nativeOutputOptions.MaxBitmapResolution = 8192;
					} break;
			}

			// Each enum value maps to the sample count it names, from 0 up to 16.
			switch (outputPreferences.MultiSampling)
			{
				case ImageOutputMultiSamples.None:
					{
						nativeOutputOptions.MultiSampleCount = 0;
					} break;

				case ImageOutputMultiSamples.MultiSample2:
					{
						nativeOutputOptions.MultiSampleCount = 2;
					} break;

				case ImageOutputMultiSamples.MultiSample4:
					{
						nativeOutputOptions.MultiSampleCount = 4;
					} break;

				case ImageOutputMultiSamples.MultiSample8:
					{
						nativeOutputOptions.MultiSampleCount = 8;
					} break;

				case ImageOutputMultiSamples.MultiSample16:
					{
						nativeOutputOptions.MultiSampleCount = 16;
					} break;
			}

			return nativeOutputOptions;
		}

		/// <summary>
		/// Same guard as the display case: no change or no handle means no native call.
		/// </summary>
		protected override void OnOutputPreferencesChanged(RendererOutputPreferences newPreferences, RendererOutputPreferences oldPreferences)
		{
			if (!newPreferences.Equals(oldPreferences) && IsValidInstance())
			{
				OutputOptions outputOptions = GetOutputOptions(newPreferences);
				NativeRenderer_SetOutputOptions(nativeRendererHandle, outputOptions);
			}
		}
		#endregion

		// ================================================================================
		#region Renderer Implementation
		public override bool IsInitialized
		{
			// True only between a successful Initialize and Dispose.
			get { return initComplete; }
		}

		public override RenderingSystem RenderingSystem
		{
			// Returns the value validated in the constructor.
			get { return interopRenderingSystem; }
		}


		/// <summary>
		/// Refreshes the camera view size from the new client size first, then tells the native
		/// side to resize. This keeps the projection aspect in line with the window.
		/// </summary>
		private void OnRenderTargetSizeChanged(object sender, EventArgs e)
		{
			if (nativeRendererHandle != IntPtr.Zero && initComplete)
			{
				CameraChanged(this.Camera);
				NativeRenderer_WindowResized(nativeRendererHandle);
			}
		}

		/// <summary>
		/// Binds the native renderer to the control's window handle. It returns true only when this
		/// call performs the initialization. An instance that is already initialized returns false
		/// and does nothing.
		/// </summary>
		public override bool Initialize(Control renderTarget)
		{
			if (renderTarget == null)
			{
				throw new ArgumentNullException("rendererTarget", "Must specify a valid render target form or control.");
			}

			// Dispose sets the handle to zero, so a zero handle here means the instance was
			// disposed and cannot be bound again.
			if (nativeRendererHandle == IntPtr.Zero)
			{
				throw new InvalidOperationException("Renderer has already been disposed, cannot re-initialize a disposed instance.");
			}

			bool success = false;

			// The target is stored before the native call, so it is replaced even when
			// initialization fails or was already done.
			this.renderTarget = renderTarget;

			// The initComplete test keeps a second call from initializing the native device again.
			if (nativeRendererHandle != IntPtr.Zero && !initComplete)
			{
				// The window handle must exist at this point, and reading Control.Handle creates
				// it if needed.
				initComplete = NativeRenderer_Initialize(nativeRendererHandle, renderTarget.Handle);

				if (initComplete)
				{
					// Capabilities are queried only after the device is initialized.
					deviceCaps = NativeRenderer_GetDeviceCapabilities(nativeRendererHandle);

					// The handler is attached only on success; Dispose detaches it only when
					// initComplete is true, which keeps the two in step.
					renderTarget.SizeChanged += OnRenderTargetSizeChanged;
					// Sizes the camera to the control's client area now that CameraChanged's
					// initialized check passes.
					CameraChanged(this.Camera);
					success = true;
				}
			}

			return success;
		}

		/// <summary>
		/// Releases the native renderer and sets the handle to zero so every guarded method does
		/// nothing afterwards. A second call skips the release because the handle is already zero.
		/// </summary>
		public override void Dispose()
		{
			if (nativeRendererHandle != IntPtr.Zero)
			{
				NativeRenderer_Release(nativeRendererHandle);
				nativeRendererHandle = IntPtr.Zero;

				if (initComplete && renderTarget != null)
				{
					renderTarget.SizeChanged -= OnRenderTargetSizeChanged;
				}
			}

			// Cleared outside the handle check, so IsInitialized reports false after any Dispose
			// call.
			initComplete = false;
		}
		#endregion

		// ================================================================================
		#region Render Scene Properties (Camera, Background Color, and Renderer Effects)
		private RenderStateFlags GetViewOptionSupport()
		{
			RenderStateFlags supportedFlags = RenderStateFlags.All;

			return supportedFlags;
		}

		/// <summary>
		/// The color is packed as a 32-bit ARGB integer for the native call.
		/// </summary>
		protected override void BackColorChanged(Color newBackColor)
		{
			if (IsValidInstance())
			{
				NativeRenderer_SetBackgroundColor(nativeRendererHandle, newBackColor.ToArgb());
			}
		}

		/// <summary>
		/// While initialized, keeps the camera's ViewSize equal to the control's client area.
		/// Before Initialize, renderTarget is null and the IsInitialized check keeps it from being
		/// read.
		/// </summary>
		protected override void CameraChanged(Camera newCamera)
		{
			if (IsValidInstance() && IsInitialized)
			{
				newCamera.ViewSize = renderTarget.ClientSize;
			}
		}
		#endregion

		// ================================================================================
		#region Scene Model Geometry
		private Dictionary<string, TextureResource> GetAddedTextureList(GeometryUsage modelUsageType)
		{
			Dictionary<string, TextureResource> nameList = null;

			switch (modelUsageType)
			{
				case GeometryUsage.Primary:
					nameList = texturesAddedPrimary;
					break;

				case GeometryUsage.Temporary:
					nameList = texturesAddedTemporary;
					break;
			}

			return nameList;
		}

		/// <summary>
		/// Clears native geometry for one usage and forgets which textures were sent for it, so the
		/// next AddMesh for that usage sends them again.
		/// </summary>
		public override void ResetModel(GeometryUsage modelResetType)
		{
			if (!IsValidInstance()) { return; }

			// The cast goes through byte, so it depends on GeometryUsage having the same numbers
			// as ModelMode, where Primary is 1 and Temporary is 2.
			ModelMode nativeCoordMode = (ModelMode)(byte)modelResetType;
			NativeRenderer_ModelData_Reset(nativeRendererHandle, nativeCoordMode);

			GetAddedTextureList(modelResetType).Clear();
		}

		/// <summary>
		/// Converts one mesh into flat native arrays and submits it. The steps are: vertex mode,
		/// effect state, transformed positions, colors, normals for lit triangles, texture binding
		/// and coordinates, the primitive call, and finally a texture-mode reset. The arrays are
		/// sized to meshData.Count, so the colors, normals and texture coordinates read here must
		/// have at least that many entries.
		/// </summary>
		protected override void AddMesh(MeshData meshData, GeometryUsage modelMeshUsage, Matrix meshTransform, LormeNix.Utilities.Renderer.Effects.EffectInfo activeEffectState)
		{
			if (!IsValidInstance()) { return; }

			ModelMode nativeCoordMode = (ModelMode)(byte)modelMeshUsage;
			// Meshes already in screen space use ScreenSpace vertices; all others are model-space
			// and go through the device transforms.
			VertexMode nativeVertexMode = meshData.IsTransformedMesh ? VertexMode.ScreenSpace : VertexMode.ModelSpace;

			// Send native model coordinate type
			NativeRenderer_ModelData_SetVertexMode(nativeRendererHandle, nativeCoordMode, nativeVertexMode);


			// Send current effect state information.
			if (activeEffectState == null && meshData.EffectInfo != null)
			{
				// When the caller passes no effect state, the mesh's own effect info is used
				// instead.
				activeEffectState = meshData.EffectInfo;
			}

			// An explicit effect state sends its flags and custom effect ID; otherwise the default
			// global set is used, minus any exclusions that apply.
			if (activeEffectState != null)
			{
				NativeRenderer_SetEffectState(nativeRendererHandle, (EffectStateFlags)activeEffectState.AppliedEffects, activeEffectState.CustomEffectID);
			}

			else
			{
				// Default effects start as depth bias, clip volume and fog. Each exclusion list
				// can remove one of them for this mesh and usage.
				EffectStateFlags defaultEffects = EffectStateFlags.DepthBias | EffectStateFlags.ClipVolume | EffectStateFlags.Fog;

				if (Effects.DefaultGlobalEffectExclusions.Clipping.Contains(meshData, modelMeshUsage))
					defaultEffects &= ~EffectStateFlags.ClipVolume;

				if (Effects.DefaultGlobalEffectExclusions.DepthBias.Contains(meshData, modelMeshUsage))
					defaultEffects &= ~EffectStateFlags.DepthBias;

				if (Effects.DefaultGlobalEffectExclusions.Fog.Contains(meshData, modelMeshUsage))
					defaultEffects &= ~EffectStateFlags.Fog;

				NativeRenderer_SetEffectState(nativeRendererHandle, defaultEffects, null);
			}


			// Send native vertex data
			bool applyTransform = !meshData.IsTransformedMesh && !meshTransform.IsIdentity && !meshTransform.IsEmpty;
			// Every per-vertex array below has this length, and that length is also the point
			// count passed to native code.
			int pointsCount = meshData.Count;
			// Positions are transformed on the managed side. With an identity or empty matrix, or
			// for screen-space meshes, they are copied unchanged.
			FLOAT3[] points = new FLOAT3[pointsCount];

			for (int i = 0; i < pointsCount; ++i)
			{
				if (!applyTransform)
				{
					points[i] = new FLOAT3(meshData.Vertices[i]);
				}
				else
				{
					// Apply transformation matrix
					points[i] = new FLOAT3(Vector3.TransformPoint(meshData.Vertices[i], meshTransform));
				}
			}


			// Send native vertex color data
			int[] pointColors = new int[pointsCount];

			// Every vertex gets a color: its own color when the mesh has per-vertex colors, or
			// else the single mesh color repeated.
			for (int i = 0; i < pointsCount; ++i)
			{
				if (meshData.HasPerVertexColors)
				{
					pointColors[i] = meshData.Colors[i].ToArgb();
				}
				else
				{
					pointColors[i] = meshData.GetMeshColor().ToArgb();
				}
			}


			// Send native vertex normal data, if any.
			FLOAT3[] vertexNormals = null;

			// Normals are built only for model-space triangles; for points, lines and screen-space
			// meshes the array stays null.
			if (meshData.PrimitiveType == PrimitiveType.Triangle && !meshData.IsTransformedMesh)
			{
				vertexNormals = new FLOAT3[pointsCount];

				// Per-vertex normals go through TransformNormal rather than TransformPoint, so the
				// translation does not apply to them.
				if (meshData.HasPerVertexNormals)
				{
					for (int i = 0; i < pointsCount; ++i)
					{
						if (!applyTransform)
						{
							vertexNormals[i] = new FLOAT3(meshData.Normals[i]);
						}
						else
						{
							// Apply transformation matrix
							vertexNormals[i] = new FLOAT3(Vector3.TransformNormal(meshData.Normals[i], meshTransform));
						}
					}
				}
				else
				{
					// Without per-vertex normals, one mesh normal is transformed once and copied
					// to every vertex, which gives flat shading across the whole mesh.
					Vector3 meshNormal = meshData.GetMeshNormal();

					if (applyTransform)
					{
						// Apply transformation matrix
						meshNormal = Vector3.TransformNormal(meshNormal, meshTransform);
					}

					for (int i = 0; i < pointsCount; ++i)
					{
						vertexNormals[i] = new FLOAT3(meshNormal);
					}
				}
			}


			// Send native texture data, if present.
			FLOAT2[] textureCoordinates = null;
			bool textureSet = false;

			// Textures are handled only when the mesh reports a texture and carries texture info.
			if (meshData.HasTexture && meshData.TextureInfo != null)
			{
				Dictionary<string, TextureResource> addedTextures = GetAddedTextureList(modelMeshUsage);

				// The bitmap is sent to the native side only the first time its ID appears for
				// this usage since the last reset.
				if (!addedTextures.ContainsKey(meshData.TextureInfo.TextureID))
				{
					TextureResource texture = Textures.GetTexture(meshData.TextureInfo.TextureID);

					if (texture != null)
					{
						// GetHbitmap creates a GDI bitmap handle from the managed bitmap, and that
						// handle is what the native side receives.
						NativeRenderer_ModelData_SetTexture(nativeRendererHandle, texture.TextureID, texture.Texture.GetHbitmap());
					}

					// The ID is recorded even when no texture was found, so the lookup is not
					// tried again for this usage until ResetModel.
					addedTextures.Add(meshData.TextureInfo.TextureID, texture);
				}

				textureSet = true;

				// The addressing mode is cast through byte, which depends on matching the
				// TextureMode numbers: None 0, Wrap 1, Mirror 2, Clamp 3, Border 4.
				TextureMode nativeWrapMode = (TextureMode)(byte)meshData.TextureInfo.AddressingMode;
				NativeRenderer_ModelData_SetTextureMode(nativeRendererHandle, meshData.TextureInfo.TextureID, nativeWrapMode);

				// There is one coordinate pair for each vertex. When there is no texture this
				// array stays null, and a null array reaches native code as a null pointer.
				textureCoordinates = new FLOAT2[pointsCount];

				for (int i = 0; i < pointsCount; ++i)
				{
					textureCoordinates[i] = new FLOAT2(meshData.TextureCoords[i]);
				}
			}


			// Send mesh data as the corresponding 3D geometry primitive type
			switch (meshData.PrimitiveType)
			{
				// Points
				case PrimitiveType.Point:
					{
						// Points take only positions and colors; normals and texture coordinates
						// are not sent.
						NativeRenderer_ModelData_AddPoints(nativeRendererHandle, pointsCount, points, pointColors);
					}
					break;

				// Lines
				case PrimitiveType.Line:
					{
						if (meshData.HasIndices)
						{
							// Indexed lines send the full vertex arrays plus the index array and
							// its length.
							NativeRenderer_ModelData_AddIndexedLines(nativeRendererHandle, pointsCount, points, pointColors, meshData.Indices.Length, meshData.Indices);
						}
						else
						{
							NativeRenderer_ModelData_AddLines(nativeRendererHandle, pointsCount, points, pointColors);
						}
					}
					break;

				// Triangles
				case PrimitiveType.Triangle:
					{
						if (meshData.HasIndices)
						{
							// Indexed triangles pass normals and texture coordinates, either of
							// which may be null as described above.
							NativeRenderer_ModelData_AddIndexedTriangles(nativeRendererHandle, pointsCount, points, vertexNormals, pointColors, textureCoordinates, meshData.Indices.Length, meshData.Indices);
						}
						else
						{
							NativeRenderer_ModelData_AddTriangles(nativeRendererHandle, pointsCount, points, vertexNormals, pointColors, textureCoordinates);
						}
					}
					break;
			}


			// Calling the ModelTexture_SetTextureMode() method without a valid texture would 
			// have the affect of reseting all textures internally.
			// Be sure to leave this call at the end.
			if (textureSet)
			{
				NativeRenderer_ModelData_SetTextureMode(nativeRendererHandle, null, TextureMode.None);
			}
		}
		#endregion

		// ================================================================================
		#region Primary/State Methods
		// ================================================================================
		private void UpdateViewParameters()
		{
			// Fills the three reusable buffers in Direct3D element order and sends them together,
			// so the native device always receives a consistent world, view and projection set.
			World.GetElements_D3D(ref deviceTransform_World);

			Matrix viewMatrix = this.Camera.GetViewMatrix();
			viewMatrix.GetElements_D3D(ref deviceTransform_View);

			Matrix projMatrix = this.Camera.GetProjectionMatrix();
			projMatrix.GetElements_D3D(ref deviceTransform_Projection);

			// The projection read above depends on the camera's current ViewSize, which the bitmap
			// methods change before calling this.
			NativeRenderer_SetDeviceTransform(nativeRendererHandle, deviceTransform_World, deviceTransform_View, deviceTransform_Projection);

			// Update any state that depends on view parameters
			if (Effects.AnaglyphEffect.Enabled)
			{
				// The stereo matrices depend on the camera as well, so they are rebuilt whenever
				// the view is updated while the anaglyph effect is on.
				UpdateStereoViewParameters();
			}
		}

		// ================================================================================
		private void UpdateStereoViewParameters()
		{
			// Shifts both the eye and the target by half the stereo separation along the camera's
			// Perpendicular vector, in opposite directions, so the two views stay parallel. For
			// example, a separation of 0.06 gives an offset of 0.03, so the left eye sits at
			// position minus Perpendicular times 0.03 and the right eye at position plus
			// Perpendicular times 0.03.
			float eyeHalfOffset = Effects.AnaglyphEffect.StereoSeparation / 2.0f;

			var eyePt = this.Camera.Position;
			var targetPt = this.Camera.Target;
			var upVector = this.Camera.Up;
			var vec = Vector3.Scale(this.Camera.Perpendicular, eyeHalfOffset);

			// Create the left view matrix
			Matrix viewMatrixLeft = Matrix.View((eyePt - vec), (targetPt - vec), upVector);

			// Create the right view matrix
			Matrix viewMatrixRight = Matrix.View((eyePt + vec), (targetPt + vec), upVector);

			// Both stereo matrices are written in Direct3D order into their own buffers before
			// being sent as anaglyph parameters.
			viewMatrixLeft.GetElements_D3D(ref deviceTransform_View_Left);
			viewMatrixRight.GetElements_D3D(ref deviceTransform_View_Right);

			NativeRenderer_SetEffectStateParam_Matrix(nativeRendererHandle, EffectStateParam.Anaglyph_ViewMatrixLeft, deviceTransform_View_Left);
			NativeRenderer_SetEffectStateParam_Matrix(nativeRendererHandle, EffectStateParam.Anaglyph_ViewMatrixRight, deviceTransform_View_Right);
		}

		// ================================================================================
		private void UpdateRenderState()
		{
			// Builds the default render state flags from the managed render states and sends the
			// culling and fill-mode values as separate parameters. For example, lighting and
			// texturing on with culling set to None gives Lighting, Texturing and FillMode, and
			// Culling is sent as the None value.
			RenderStateFlags renderState = RenderStateFlags.None;

			if (RenderStates.Lighting.Enabled) { renderState |= RenderStateFlags.Lighting; }
			if (RenderStates.Texturing.Enabled) { renderState |= RenderStateFlags.Texturing; }
			if (RenderStates.AlphaBlending.Enabled) { renderState |= RenderStateFlags.AlphaBlending; }

			// The Culling flag is set only for a winding order other than None, but the winding
			// value itself is always sent.
			if (RenderStates.Culling.Value != WindingOrder.None) { renderState |= RenderStateFlags.Culling; }
			WindingOrder cullMode = RenderStates.Culling.Value;
			NativeRenderer_SetRendererStateParam_Int(nativeRendererHandle, RenderStateParam.Culling, (int)cullMode);
			
			// FillMode is always flagged, so the fill-mode parameter sent next always applies.
			renderState |= RenderStateFlags.FillMode;
			PrimitiveFillMode primFillMode = RenderStates.FillMode.Value;
			NativeRenderer_SetRendererStateParam_Int(nativeRendererHandle, RenderStateParam.FillMode, (int)primFillMode);

			// The combined flags are sent last, after the parameters they refer to.
			NativeRenderer_SetRendererStateParam_Int(nativeRendererHandle, RenderStateParam.DefaultFlags, (int)renderState);
		}

		// ================================================================================
		private void UpdateLightingState()
		{
			// Lights are pushed only when the collection is marked changed, and the flag is
			// cleared before sending.
			if (Lights.IsCollectionChanged)
			{
				Lights.IsCollectionChanged = false;

				LightProperties defaultLightProps = new LightProperties();
				// One unmanaged buffer, sized for LightProperties, is reused for every light sent
				// in this pass and freed after the loop.
				IntPtr nativeLightPropPtr = Marshal.AllocHGlobal(Marshal.SizeOf(defaultLightProps));

				// Native light slots count enabled lights only. For example, lights ordered
				// enabled, disabled, enabled go into slots 0 and 1.
				int enabledLightCount = 0;

				for (int lightIndex = 0; lightIndex < Lights.Count; ++lightIndex)
				{
					if (Lights[lightIndex].IsEnabled)
					{
						// An enabled light is sent only if its properties changed; an unchanged
						// light still uses up its slot number.
						if (Lights[lightIndex].IsPropertyModified)
						{
							Lights[lightIndex].IsPropertyModified = false;

							// Convert to native structure
							LightProperties nativeLightProps = new LightProperties(Lights[lightIndex]);

							// Send native light structure
							Marshal.StructureToPtr(nativeLightProps, nativeLightPropPtr, true);
							// The struct is marshaled into the shared buffer and sent with the
							// current slot index and enabled set to true.
							NativeRenderer_SetLightProperties(nativeRendererHandle, enabledLightCount, true, nativeLightPropPtr);
						}

						++enabledLightCount;
					}

					// Stops once MaxActiveLightCount enabled lights have been counted; any later
					// lights are ignored.
					if (enabledLightCount >= Lights.MaxActiveLightCount)
					{
						break;
					}
				}

				if (nativeLightPropPtr != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(nativeLightPropPtr);
				}

				// Slots from the enabled count up to the maximum are turned off with a zero
				// pointer. For example, a maximum of 8 with 3 enabled lights disables slots 3
				// through 7.
				for (int lightIndex = enabledLightCount; lightIndex < Lights.MaxActiveLightCount; ++lightIndex)
				{
					NativeRenderer_SetLightProperties(nativeRendererHandle, lightIndex, false, IntPtr.Zero);
				}
			}

			// Ambient light is sent separately, only when it is marked changed, and the flag is
			// cleared first.
			if (Lights.IsAmbientChanged)
			{
				Lights.IsAmbientChanged = false;

				// Send native ambient light structure
				FLOAT3 nativeAmbientLight = new FLOAT3(Lights.AmbientLight.R, Lights.AmbientLight.G, Lights.AmbientLight.B);
				// The R, G and B components of the ambient light are sent as three floats.
				NativeRenderer_SetLightStateAmbient(nativeRendererHandle, nativeAmbientLight);
			}
		}

		// ================================================================================
		private void UpdateEffectState()
		{
			// Sends the global effect flags with a null effect ID, then any changed global effect
			// parameters, then the state and parameters of each changed custom effect under its
			// own ID.
			EffectStateFlags renderEffects = EffectStateFlags.None;

			// Send render effect state only if enabled.
			if (Effects.AnaglyphEffect.Enabled)
			{
				renderEffects |= EffectStateFlags.Anaglyph;
			}
			if (Effects.ClippingEffect.Enabled)
			{
				renderEffects |= EffectStateFlags.ClipVolume;
			}
			if (Effects.DepthBiasEffect.Enabled)
			{
				renderEffects |= EffectStateFlags.DepthBias;
			}
			if (Effects.FogEffect.Enabled)
			{
				renderEffects |= EffectStateFlags.Fog;
			}

			// The global state is sent every frame, even when no effect is enabled.
			NativeRenderer_SetEffectState(nativeRendererHandle, renderEffects, null);

			// Parameters of global effects are sent only when at least one is enabled and only for
			// those marked changed; SetRendererEffectParameters clears the changed mark.
			if (renderEffects != EffectStateFlags.None)
			{
				// Render effects are enabled, send renderer effect state properties only if they have changed.
				if (Effects.AnaglyphEffect.Changed)
				{
					SetRendererEffectParameters(Effects.AnaglyphEffect);
				}
				if (Effects.ClippingEffect.Changed)
				{
					SetRendererEffectParameters(Effects.ClippingEffect);
				}
				if (Effects.DepthBiasEffect.Changed)
				{
					SetRendererEffectParameters(Effects.DepthBiasEffect);
				}
				if (Effects.FogEffect.Changed)
				{
					SetRendererEffectParameters(Effects.FogEffect);
				}
			}

			// Send custom effect state for each effect.
			if (Effects.CustomEffectCount > 0)
			{
				// Custom effects are visited in collection order, and each changed one is sent
				// separately.
				foreach (MeshEffect customEffect in Effects.CustomEffects)
				{
					// Send only the effect state properties that have changed.
					if (customEffect.Changed)
					{
						// The flags are built from the effect's runtime type, so a custom effect
						// type not tested here is sent with no flags.
						EffectStateFlags customEffectState = EffectStateFlags.None;

						// Determine effect state type
						if (customEffect is VolumeClippingEffect)
						{
							customEffectState |= EffectStateFlags.ClipVolume;
						}
						if (customEffect is LormeNix.Utilities.Renderer.Effects.DepthBiasEffect)
						{
							customEffectState |= EffectStateFlags.DepthBias;
						}
						if (customEffect is LormeNix.Utilities.Renderer.Effects.FogEffect)
						{
							customEffectState |= EffectStateFlags.Fog;
						}

						// The state is sent before the parameters, so the native side has the
						// effect ID registered when its parameters arrive.
						NativeRenderer_SetEffectState(nativeRendererHandle, customEffectState, customEffect.EffectID);
						SetRendererEffectParameters(customEffect);
						customEffect.Changed = false;
					}
				}
			}
		}

		/// <summary>
		/// Bit flags returned by the native capability query.
		/// </summary>
		[Flags]
		private enum DeviceCapabilities
		{
			ColorChannelWrite = (1 << 0),
			ClippingBoxVolume = (1 << 1),
			Texturing = (1 << 2)
		}
		/// <summary>
		/// A sequential three-float struct that marshals as three adjacent floats, matching the
		/// native vector layout used by vertex arrays, normals, ambient color and light fields.
		/// </summary>
		private struct FLOAT3
		{
			// Members
			public float X;
			public float Y;
			public float Z;

			// Constructors
			public FLOAT3(float x, float y, float z)
			{
				this.X = x;
				this.Y = y;
				this.Z = z;
			}

			public FLOAT3(Vector3 vector)
			{
				this.X = vector.X;
				this.Y = vector.Y;
				this.Z = vector.Z;
			}

			// Methods
			public override string ToString()
			{
				return $"{X}, {Y}, {Z}";
			}

			/// <summary>
			/// Lets a Vector3 be assigned straight to a FLOAT3 field, as LightProperties does for
			/// position and direction.
			/// </summary>
			public static implicit operator FLOAT3(Vector3 value)
			{
				return new FLOAT3(value);
			}
		}

		/// <summary>
		/// A sequential two-float struct for texture coordinates sent in the triangle arrays.
		/// </summary>
		private struct FLOAT2
		{
			// Members
			public float X;
			public float Y;

			public FLOAT2(float x, float y)
			{
				this.X = x;
				this.Y = y;
			}

			public FLOAT2(PointF point)
			{
				this.X = point.X;
				this.Y = point.Y;
			}

			public FLOAT2(Vector2 vector)
			{
				this.X = vector.X;
				this.Y = vector.Y;
			}

			// Methods
			public override string ToString()
			{
				return $"{X}, {Y}";
			}

			/// <summary>
			/// Lets a Vector2 be converted to a FLOAT2 implicitly.
			/// </summary>
			public static implicit operator FLOAT2(Vector2 value)
			{
				return new FLOAT2(value);
			}
		}
		#endregion

		// ================================================================================
		#region Primary/State Methods (Effects)
		private void SetRendererEffectParameters(MeshEffect meshEffect)
		{
			// Clears the changed mark first, then sends the parameters for whichever effect type
			// matches. An effect that matches none of the branches is only marked unchanged.
			meshEffect.Changed = false;

			if (meshEffect is StereographicAnaglyphEffect)
			{
				StereographicAnaglyphEffect anaglyphEffect = (StereographicAnaglyphEffect)meshEffect;
				// The channel values are cast through byte onto ColorComposition, so their numbers
				// must match that enum, for example Red 1 and Cyan 6.
				ColorComposition modifyColorLeft = (ColorComposition)(byte)anaglyphEffect.ColorChannelLeft;
				ColorComposition modifyColorRight = (ColorComposition)(byte)anaglyphEffect.ColorChannelRight;

				NativeRenderer_SetEffectStateParam_Int(nativeRendererHandle, EffectStateParam.Anaglyph_ColorChannelLeft, (byte)modifyColorLeft);
				NativeRenderer_SetEffectStateParam_Int(nativeRendererHandle, EffectStateParam.Anaglyph_ColorChannelRight, (byte)modifyColorRight);
			}
			else if (meshEffect is VolumeClippingEffect)
			{
				VolumeClippingEffect clippingEffect = (VolumeClippingEffect)meshEffect;
				// The enabled planes are cast through byte onto ClipPlanes; for example, Left plus
				// Top is 1 plus 8, which is 9.
				ClipPlanes enabledPlanes = (ClipPlanes)(byte)clippingEffect.EnabledPlanes;
				float clipLeft = clippingEffect.ClipLeft;
				float clipRight = clippingEffect.ClipRight;
				float clipBottom = clippingEffect.ClipBottom;
				float clipTop = clippingEffect.ClipTop;
				float clipFront = clippingEffect.ClipFront;
				float clipBack = clippingEffect.ClipBack;

				NativeRenderer_SetEffectStateParam_Float(nativeRendererHandle, EffectStateParam.ClipVolume_Left, clipLeft);
				NativeRenderer_SetEffectStateParam_Float(nativeRendererHandle, EffectStateParam.ClipVolume_Right, clipRight);
				NativeRenderer_SetEffectStateParam_Float(nativeRendererHandle, EffectStateParam.ClipVolume_Bottom, clipBottom);
				NativeRenderer_SetEffectStateParam_Float(nativeRendererHandle, EffectStateParam.ClipVolume_Top, clipTop);
				NativeRenderer_SetEffectStateParam_Float(nativeRendererHandle, EffectStateParam.ClipVolume_Front, clipFront);
				NativeRenderer_SetEffectStateParam_Float(nativeRendererHandle, EffectStateParam.ClipVolume_Back, clipBack);
				// The plane mask is sent after all six bounds, so it is the last clip parameter to
				// arrive.
				NativeRenderer_SetEffectStateParam_Int(nativeRendererHandle, EffectStateParam.ClipVolume_Planes, (byte)enabledPlanes);
			}

			else if (meshEffect is LormeNix.Utilities.Renderer.Effects.DepthBiasEffect)
			{
				LormeNix.Utilities.Renderer.Effects.DepthBiasEffect depthBiasEffect = (LormeNix.Utilities.Renderer.Effects.DepthBiasEffect)meshEffect;
				// Both the constant bias and the slope-scale bias are sent as floats.
				float constantBias = depthBiasEffect.DepthBufferBias;
				float slopeScaleBias = depthBiasEffect.SlopeScaleAmount;

				NativeRenderer_SetEffectStateParam_Float(nativeRendererHandle, EffectStateParam.DepthBias_Amount, constantBias);
				NativeRenderer_SetEffectStateParam_Float(nativeRendererHandle, EffectStateParam.DepthBias_SlopeScale, slopeScaleBias);
			}

			else if (meshEffect is LormeNix.Utilities.Renderer.Effects.FogEffect)
			{
				LormeNix.Utilities.Renderer.Effects.FogEffect fogEffect = (LormeNix.Utilities.Renderer.Effects.FogEffect)meshEffect;
				Color fogColor = fogEffect.FogColor;
				float fogStart = fogEffect.FogStart;
				float fogEnd = fogEffect.FogEnd;
				float fogDensity = fogEffect.FogDensity;

				NativeRenderer_SetEffectStateParam_Int(nativeRendererHandle, EffectStateParam.Fog_Color, fogColor.ToArgb());

				// The color is always sent; start and end are sent only in linear mode, and
				// density only in exponential mode.
				if (fogEffect.FogMode == LormeNix.Utilities.Renderer.Effects.FogEffect.FogEffectMode.Linear)
				{
					NativeRenderer_SetEffectStateParam_Float(nativeRendererHandle, EffectStateParam.Fog_Start, fogStart);
					NativeRenderer_SetEffectStateParam_Float(nativeRendererHandle, EffectStateParam.Fog_End, fogEnd);
				}
				else if (fogEffect.FogMode == LormeNix.Utilities.Renderer.Effects.FogEffect.FogEffectMode.Exponential)
				{
					NativeRenderer_SetEffectStateParam_Float(nativeRendererHandle, EffectStateParam.Fog_Density, fogDensity);
				}
			}
		}
		#endregion

		// ================================================================================
		#region Primary Methods
		public override void Render()
		{
			// A disposed or never-created instance renders nothing.
			if (!IsValidInstance())
			{
				return;
			}

			// Pushes state, effects, view and lights in this order, then draws. The view update
			// follows the effect update, so anaglyph matrices are sent after the anaglyph flag.
			UpdateRenderState();
			UpdateEffectState();
			UpdateViewParameters();
			UpdateLightingState();

			NativeRenderer_RenderScene(nativeRendererHandle);
		}
		#endregion

		// ================================================================================
		#region Output Methods
		public override Bitmap RenderBitmap_Fast(Size imageSize)
		{
			// With no valid handle this returns null instead of throwing.
			if (!IsValidInstance())
			{
				return null;
			}

			Bitmap outputBitmap = null;

			// Size the camera view to the output image while the device state is updated.
			SizeF savedViewSize = this.Camera.ViewSize;
			// The camera is sized to the output image while state is pushed, so the projection
			// uses the image's aspect ratio instead of the window's. For example, a 1920x1080
			// request gives a 16:9 projection. The original view size is restored once state has
			// been sent.
			this.Camera.ViewSize = new SizeF(imageSize.Width, imageSize.Height);

			UpdateRenderState();
			UpdateEffectState();
			UpdateViewParameters();
			UpdateLightingState();

			this.Camera.ViewSize = savedViewSize;

			// A zero return means no bitmap was produced, and the method then returns null.
			IntPtr hBitmap = NativeRenderer_RenderSceneToBitmap(nativeRendererHandle, imageSize.Width, imageSize.Height);

			if (hBitmap != IntPtr.Zero)
			{
				// The native bitmap is turned into a managed Bitmap with Image.FromHbitmap.
				outputBitmap = Image.FromHbitmap(hBitmap);
			}

			return outputBitmap;
		}

		/// <summary>
		/// Same state setup as RenderBitmap_Fast, but it can render one tile of a larger image.
		/// Tile settings go in an unmanaged struct that is freed before returning.
		/// </summary>
		public override Bitmap RenderBitmap(Size imageSize, BitmapRenderTileParams multiPartParams)
		{
			if (!IsValidInstance())
			{
				return null;
			}

			Bitmap outputBitmap = null;

			// Size the camera view to the output image while the device state is updated.
			SizeF savedViewSize = this.Camera.ViewSize;
			this.Camera.ViewSize = new SizeF(imageSize.Width, imageSize.Height);

			UpdateRenderState();
			UpdateEffectState();
			UpdateViewParameters();
			UpdateLightingState();

			this.Camera.ViewSize = savedViewSize;

			// Send tile parameters only when a valid tile is requested.
			IntPtr renderParamsPtr = IntPtr.Zero;

			// With no valid tile, a zero pointer is passed and the native side receives no tile
			// parameters.
			if (multiPartParams.IsValid)
			{
				RenderBitmapParams renderParams = new RenderBitmapParams();
				renderParams.TileCountX = multiPartParams.TileCountX;
				renderParams.TileCountY = multiPartParams.TileCountY;
				renderParams.RenderTileX = multiPartParams.RenderTileX;
				renderParams.RenderTileY = multiPartParams.RenderTileY;
				renderParams.OverScan = multiPartParams.Overscan;
				// Overscan edges are packed into one flags value by the tile parameters object.
				renderParams.OverScanLTRBFlags = multiPartParams.GetOverscanLTRBFlags();

				// The buffer is sized from the struct and filled just before the native call, and
				// it is freed after the call.
				renderParamsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(renderParams));
				Marshal.StructureToPtr(renderParams, renderParamsPtr, true);
			}

			IntPtr hBitmap = NativeRenderer_RenderSceneToBitmapTile(nativeRendererHandle, imageSize.Width, imageSize.Height, renderParamsPtr);

			if (hBitmap != IntPtr.Zero)
			{
				outputBitmap = Image.FromHbitmap(hBitmap);
				// Image.FromHbitmap copies the GDI bitmap, so the native side can release its last
				// bitmap as soon as the copy exists.
				NativeRenderer_ReleaseLastRenderedBitmap(nativeRendererHandle);
			}

			if (renderParamsPtr != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(renderParamsPtr);
			}

			return outputBitmap;
		}

		/// <summary>
		/// Bit mask of clip planes sent as a byte. All combines the six bits into 63.
		/// </summary>
		[Flags]
		private enum ClipPlanes : byte
		{
			None = 0,
			Left = 1 << 0,
			Right = 1 << 1,
			Bottom = 1 << 2,
			Top = 1 << 3,
			Front = 1 << 4,
			Back = 1 << 5,
			All = Left | Right | Bottom | Top | Front | Back
		}

		/// <summary>
		/// Bit mask of color channels; for example Cyan is Blue plus Green, which is 6, and All is
		/// 15.
		/// </summary>
		[Flags]
		private enum ColorComposition : byte
		{
			None = 0,
			Red = (1 << 0),
			Green = (1 << 1),
			Blue = (1 << 2),
			Alpha = (1 << 3),
			Cyan = (Blue | Green),
			Magenta = (Red | Blue),
			Yellow = (Red | Green),
			All = (Red | Green | Blue | Alpha)
		}

		/// <summary>
		/// Marshaled field by field in declaration order, so this order and these types define the
		/// native light layout. Fields are marshaled even though they are private.
		/// </summary>
		private struct LightProperties
		{
			private LormeNix.Utilities.Renderer.LightType LightType;
			private FLOAT3 Position;
			private FLOAT3 Direction;
			private float Range;

			private float AttenuationConstant;
			private float AttenuationLinear;
			private float AttenuationQuadratic;

			private float SpotInnerCone;
			private float SpotOuterrCone;
			private float SpotFalloff;

			private FLOAT3 Ambient;
			private FLOAT3 Diffuse;
			private FLOAT3 Specular;

			/// <summary>
			/// Struct bool fields marshal by default as 4-byte Win32 BOOL values, which matters for
			/// the native layout.
			/// </summary>
			private bool Enabled;
			private bool CastShadows;

			public LightProperties(Light light)
			{
				this.LightType = light.LightType;
				this.Position = light.Position;
				this.Direction = light.Direction;
				this.Range = light.Range;

				this.AttenuationConstant = light.AttenuationConstant;
				this.AttenuationLinear = light.AttenuationLinear;
				this.AttenuationQuadratic = light.AttenuationQuadratic;

				this.SpotInnerCone = light.SpotInnerCone;
				this.SpotOuterrCone = light.SpotOuterCone;
				this.SpotFalloff = light.SpotFalloff;

				// Each color's R, G and B components are packed into a FLOAT3.
				this.Ambient = new FLOAT3(light.Ambient.R, light.Ambient.G, light.Ambient.B);
				this.Diffuse = new FLOAT3(light.Diffuse.R, light.Diffuse.G, light.Diffuse.B);
				this.Specular = new FLOAT3(light.Specular.R, light.Specular.G, light.Specular.B);

				this.Enabled = light.IsEnabled;
				this.CastShadows = light.CastShadows;
			}
		}

		/// <summary>
		/// Passed by value to SetDisplayOptions, so this field order must match the native struct.
		/// </summary>
		private struct DeviceOptions
		{
			public bool Limit16BitDepthBuffer;
			public bool VSyncEnable;
			public int MaxMultiSamples;
			public int TextureFilteringLevel;
			public bool TextureMipMapping;
		};

		/// <summary>
		/// Both values are 16-bit, so the largest resolution used, 8192, and the largest sample
		/// count, 16, both fit.
		/// </summary>
		private struct OutputOptions
		{
			public UInt16 MaxBitmapResolution;
			public UInt16 MultiSampleCount;
		}

		/// <summary>
		/// Tile grid size, the tile to render, and the overscan amount with its edge flags,
		/// marshaled as 16-bit fields.
		/// </summary>
		private struct RenderBitmapParams
		{
			public UInt16 TileCountX;
			public UInt16 TileCountY;
			public UInt16 RenderTileX;
			public UInt16 RenderTileY;
			public Int16 OverScan;
			public Int16 OverScanLTRBFlags;
		}
		#endregion

		// ================================================================================
		#region Output Methods
		private enum RendererDeviceType : byte
		{
			/// <summary>
			/// Passed to Create as a byte: Default is 0, Direct3D9 is 1 and OpenGL is 2.
			/// </summary>
			Default,
			Direct3D9,
			OpenGL
		};

		private enum ModelMode : byte
		{
			/// <summary>
			/// Starts at 1 so that byte casts from GeometryUsage line up, with Primary 1 and
			/// Temporary 2.
			/// </summary>
			Primary = 1,
			Temporary
		}

		private enum VertexMode : byte
		{
			/// <summary>
			/// ScreenSpace is 2, chosen for meshes already transformed; ModelSpace is 1.
			/// </summary>
			ModelSpace = 1,
			ScreenSpace
		}

		private enum TextureMode : byte
		{
			/// <summary>
			/// None together with a null texture ID is what AddMesh sends after drawing a textured
			/// mesh.
			/// </summary>
			None = 0,
			Wrap,
			Mirror,
			Clamp,
			Border
		}
		#endregion

		// ================================================================================
		#region Native Imports (Resource Management)
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate IntPtr DelegateRenderer_Create(RendererDeviceType deviceType);

		/// <summary>
		/// Frees the native renderer; Dispose calls it at most once per handle because it sets the
		/// handle to zero afterwards.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_Release(IntPtr rendererHandle);

		/// <summary>
		/// The options struct is passed by value.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate bool DelegateRenderer_SetDisplayOptions(IntPtr rendererHandle, DeviceOptions displayOptions);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate bool DelegateRenderer_SetOutputOptions(IntPtr rendererHandle, OutputOptions outputOptions);

		// Must be set before this is called.
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate bool DelegateRenderer_Initialize(IntPtr rendererHandle, IntPtr renderTarget);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate bool DelegateRenderer_WindowResized(IntPtr rendererHandle);

		/// <summary>
		/// Returns the bit flags described by DeviceCapabilities.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate DeviceCapabilities DelegateRenderer_GetDeviceCapabilities(IntPtr rendererHandle);
		#endregion

		// ================================================================================
		#region Native Imports (Render State and Scene)
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_SetRendererStateParam_Int(IntPtr rendererHandle, RenderStateParam renderStateParam, int integerValue);

		/// <summary>
		/// The effect ID marshals as an ANSI string; a null ID is passed for the global effect
		/// state.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_SetEffectState(IntPtr rendererHandle, EffectStateFlags effectStateFlags, [In, MarshalAs(UnmanagedType.LPStr)] string effectID);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_SetEffectStateParam_Int(IntPtr rendererHandle, EffectStateParam effectStateParam, int integerValue);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_SetEffectStateParam_Float(IntPtr rendererHandle, EffectStateParam effectStateParam, float floatValue);

		/// <summary>
		/// The float array marshals as a pointer to its first element; callers pass 16-element
		/// matrix buffers.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_SetEffectStateParam_Matrix(IntPtr rendererHandle, EffectStateParam effectStateParam, float[] matrixValue);

		/// <summary>
		/// The light struct is passed as a pointer. Disabled slots receive a zero pointer with
		/// enabled set to false.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_SetLightProperties(IntPtr rendererHandle, int lightNumber, bool enabled, IntPtr lightProperties);

		/// <summary>
		/// The ambient color is passed by value as three floats.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_SetLightStateAmbient(IntPtr rendererHandle, FLOAT3 ambientLightColor);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_SetBackgroundColor(IntPtr rendererHandle, int color);

		/// <summary>
		/// The three arrays arrive as pointers to 16 floats each, in Direct3D element order.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_SetDeviceTransform(IntPtr rendererHandle, [In] float[] world, [In] float[] view, [In] float[] projection);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_RenderScene(IntPtr rendererHandle);
		#endregion

		// ================================================================================
		#region Native Imports (Model Geometry)
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_ModelData_Reset(IntPtr rendererHandle, ModelMode modelType);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_ModelData_SetVertexMode(IntPtr rendererHandle, ModelMode modelType, VertexMode coordType);

		/// <summary>
		/// The bitmap argument is a GDI bitmap handle made by GetHbitmap, tied to the texture ID
		/// string.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_ModelData_SetTexture(IntPtr rendererHandle, [In, MarshalAs(UnmanagedType.LPStr)] string textureID, IntPtr bitmapTexture);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_ModelData_SetTextureMode(IntPtr rendererHandle, [In, MarshalAs(UnmanagedType.LPStr)] string textureID, TextureMode wrapMode);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_ModelData_AddPoint(IntPtr rendererHandle, FLOAT3 point, int color);

		/// <summary>
		/// The count tells the native side how many elements to read from each array, since only
		/// pointers cross the boundary.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_ModelData_AddPoints(IntPtr rendererHandle, int pointCount, [In] FLOAT3[] points, [In] int[] colors);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_ModelData_AddLine(IntPtr rendererHandle, FLOAT3 pt1, FLOAT3 pt2, int color);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_ModelData_AddLines(IntPtr rendererHandle, int pointCount, [In] FLOAT3[] points, [In] int[] colors);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_ModelData_AddTriangle(IntPtr rendererHandle, FLOAT3 pt1, FLOAT3 pt2, FLOAT3 pt3, FLOAT3 n1, FLOAT3 n2, FLOAT3 n3, int c1, int c2, int c3);

		/// <summary>
		/// Normals and texture coordinates may be null arrays, which marshal as null pointers.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_ModelData_AddTriangles(IntPtr rendererHandle, int pointCount, [In] FLOAT3[] points, [In] FLOAT3[] normals, [In] int[] colors, [In]  FLOAT2[] texCoords);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_ModelData_AddIndexedLines(IntPtr rendererHandle, int pointCount, [In] FLOAT3[] points, [In] int[] colors, int indexCount, [In] int[] lineIndices);

		/// <summary>
		/// Index count and index array follow the vertex data; the indices refer to positions
		/// within those vertex arrays.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void DelegateRenderer_ModelData_AddIndexedTriangles(IntPtr rendererHandle, int pointCount, [In] FLOAT3[] points, [In] FLOAT3[] normals, [In] int[] colors, [In] FLOAT2[] texCoords, int indexCount, [In] int[] triangleIndices);
		#endregion

		// ================================================================================
		#region Native Imports (Output)
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate IntPtr DelegateRenderer_RenderSceneToBitmap(IntPtr rendererHandle, int width, int height);

		/// <summary>
		/// The parameter pointer may be zero when no tile is requested, and a zero return means no
		/// bitmap.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate IntPtr DelegateRenderer_RenderSceneToBitmapTile(IntPtr rendererHandle, int width, int height, IntPtr renderBitmapParams);

		/// <summary>
		/// Called after a tile bitmap has been copied into a managed Bitmap.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate bool DelegateRenderer_ReleaseLastRenderedBitmap(IntPtr rendererHandle);
		#endregion
	}
}

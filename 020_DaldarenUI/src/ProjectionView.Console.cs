/*
 * Connects the projection view to the debug console: a status summary, a table mapping console
 * parameter names onto members, a list of command names, and a dispatcher that runs those
 * commands. CommandExecuted matches names from GetCommands as plain strings in its switch, so the
 * two lists must change together. A name with no case does nothing and still reports success. The
 * image-saving commands parse optional named arguments first, then write files to the desktop.
 * Each file is named after the view's entity and the current local time.
 */
using System;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Daldaren.Shared;
using Daldaren.Shared.Graphics3D;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.UI
{
	partial class ProjectionView : IDebugConsoleObject
	{
		#region IDebugConsoleObject Support

		/// <summary>
		/// Builds a multi-line summary in which each entry is indented by two spaces. The renderer
		/// description line is added only when rendererEx exists.
		/// </summary>
		string IDebugConsoleObject.GetInitialDisplayInformation()
		{
			// Include general renderer info & selected primitive info
			string debugInfo = "  RendererType: " + RendererType.GetType().Name;
			if (rendererEx != null)
			{
				debugInfo += "\n  - " + rendererEx.ViewDescription;
			}

			debugInfo += "\n  Primitive3D Count: ";
			// The Count() extension enumerates the primitive list to get the number.
			debugInfo += polygonList.Count().ToString();

			// Model extents and camera position use fixed two and three decimal places.
			debugInfo += string.Format("\n  Model Bounds: {0:F2} x {1:F2} x {2:F2}", polygonList.Bounds3D.Width, polygonList.Bounds3D.Height, polygonList.Bounds3D.Depth);
			debugInfo += string.Format("\n  Camera Position: {0:F3}, {1:F3}, {2:F3}", camera.Position.X, camera.Position.Y, camera.Position.Z);
			return debugInfo;
		}

		/// <summary>
		/// Each entry is "console name|member name". The right side must match a member of this
		/// class exactly, so renaming a member breaks its console binding.
		/// </summary>
		string[] IDebugConsoleObject.GetParameters()
		{
			string[] paramInfo = new string[]
			{
				// Parameters of the 3D view can be set and changed via the debug console. Use a pipe
				// symbol to separate the parameter name and binding name. In this, we are mapping
				// the "animate-camera-speed" parameter name to the member of this class exactly named
				// to the right of the '|'
				
				// Animate
				"animate-camera-enable|AnimationEnabled",
				"animate-camera-speed|animateCameraSpeed",
				"animate-camera-elev-min|animateCameraElevAngleMin",
				"animate-camera-elev-max|animateCameraElevAngleMax",
				"animate-camera-elev-dir|animateCameraElevDir",
				
				// Setup
				"camera-position|CameraPosition",
				"camera-target|CameraTarget",
				"camera-up|CameraUpDirection",

				"camera-precise-bestfit|useAccurateBestFit",
				"frustum-fov|CameraFieldOfView",
				"frustum-aspect-ratio|CameraAspectRatio",
				"frustum-clip-near|CameraNearClip",
				"frustum-clip-far|CameraFarClip",

				// Debugging/Aux
				"display-camera-target|AuxiliaryDisplayCameraTarget",
				"display-normals-enable|AuxiliaryDisplayNormals",
				"display-normal-size|AuxiliaryDisplayNormalLen",
				
				// Debugging/Misc
				"display-selected-primitive-info|debugShowSelectedPrimitiveInfo",
				"debug-display-bestfit|debugVisualizeBestFitSceneBounds",
				"debug-calculate-mesh-normals|debugAutoCalculateMeshNormals",
				"debug-inverse-mesh-normal-calc|debugInverseMeshNormalCalculation",

				// Rendering Styles
				"view-wireframe|WireFrame",
				"view-outlines|Outlining",
				"view-lighting|Lighting",
				"view-orthographic|OrthographicProjection",
				"view-texture-enable|Texturing",
				"view-texture-prim-color|texturePrimColorEnable",
				"view-texture-packs|textureDesignatorsEnable",
				"view-hiddenline-preview|HiddenLineView",
			};

			return paramInfo;
		}

		/// <summary>
		/// The names returned here have no binding of their own; each one works only through a
		/// matching case label in CommandExecuted.
		/// </summary>
		ConsoleCommandInfo[] IDebugConsoleObject.GetCommands()
		{
			ConsoleCommandInfo[] customCommands = new ConsoleCommandInfo[]
			{
				// List of the default 3D support commands, will map to methods below
				new ConsoleCommandInfo("BookmarkSave"),
				new ConsoleCommandInfo("BookmarkRestore"),
				new ConsoleCommandInfo("HighContrastGeometry"),	
				new ConsoleCommandInfo("ScrubPrimitives"),
				new ConsoleCommandInfo("TextureTool"),
				new ConsoleCommandInfo("SaveMeshData"),

				// Command used to save an image of the current screen. Will create as many
				// renderings as specified by the tile paramters, with the default being a
				// single tile rendered to the specified image size (which is defaulted down below).		
				new ConsoleCommandInfo("SaveImage") { Summary = "Saves the current view to the desktop as one or more bitmaps." },

				// Command used to generate 6 images, which together can be used as a cube-map 
				// or combined to create a panorama given uniform aspect ratio
				new ConsoleCommandInfo("SaveCubeMap") { Summary = "Saves the current camera view to six square images representing an environment map." },

				new ConsoleCommandInfo("Render"),
				new ConsoleCommandInfo("FlipBackColor"),
				new ConsoleCommandInfo("CameraBestFit"),
				new ConsoleCommandInfo("CameraSnapNearestAxis"),
				new ConsoleCommandInfo("CalculateNormals"),
				new ConsoleCommandInfo("ZoomSelected"),
			};

			return customCommands;
		}

		/// <summary>
		/// success is never set to false, so every command, including unknown or failing ones,
		/// returns true.
		/// </summary>
		bool IDebugConsoleObject.CommandExecuted(ConsoleCommandInfo command, ConsoleCommandArgument[] commandArgs)
		{
			bool success = true;

			// Leave command execution in the 3D view for simplicity (more control available from higher level)
			switch (command.Name)
			{
				case "BookmarkSave":
					{
						// Overwrites any earlier bookmark; only one saved view is kept.
						savedView = Bookmark;
						break;
					}
				case "BookmarkRestore":
					{
						// Without a saved bookmark, restoring falls back to resetting the view.
						if (savedView == null)
						{
							Reset3DView();
						}
						else
						{
							AnimateSetFlyTo(savedView);
						}
						break;
					}
				case "HighContrastGeometry":
					{
						// A new generator is created on each run, so every invocation gives a
						// different coloring.
						var rando = new Random();
						foreach(Primitive3DInfo prim3dInfo in polygonList)
						{
							// Only Polygon3D entries are recolored; all other primitive kinds keep
							// their colors.
							Primitive3D prim = prim3dInfo;
							if (prim is Polygon3D)
							{
								Polygon3D poly3d = (Polygon3D)prim;

								// One opaque random RGB color per vertex. Color.FromArgb with
								// three arguments sets alpha to 255.
								int[] contrastColor = new int[poly3d.Count];
								for (int i = 0; i < poly3d.Count; i++)
								{
									contrastColor[i] = Color.FromArgb(
										(rando.Next(256)), 
										(rando.Next(256)), 
										(rando.Next(256))).ToArgb();
								}

								poly3d.PerVertexColors = contrastColor;
							}
						}
						// The renderer is refreshed after the loop so it picks up the replaced
						// per-vertex color arrays.
						RefreshRendererPrimitives();
						break;
					}
				case "ScrubPrimitives":
					{
						ScrubPrimitives(null);
						// Refreshes the renderer after scrubbing, so it does not keep drawing the
						// primitive set from before the scrub.
						RefreshRendererPrimitives();
						break;
					}
				case "TextureTool":
					{
						ShowTextureTool();
						break;
					}
				case "SaveMeshData":
					{
						// Writes "<entity>.mesh.xml" to the desktop. SaveMeshData asks before
						// overwriting and shows its own error messages.
						string filename = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), ViewRouter.EntityName + ".mesh.xml");
						SaveMeshData(filename);
						break;
					}
				case "SaveImage":
					{
						// Without the extended renderer no image can be produced, so the command
						// quietly does nothing.
						if (rendererEx == null)
							break;

						// Defaults are a single 4096 x 4096 tile, saved as PNG at 96 dpi.
						Size imageSize = new Size(4096, 4096);
						RenderImageTileParams tileParams = new RenderImageTileParams(1, 1, 0, 0);
						bool assignTileParams = true;

						bool compression = true;
						float dpi = 96f;

						for (int i = 0; i < commandArgs.Length; i++)
						{
							ConsoleCommandArgument commandArg = commandArgs[i];

							// A lone integer makes a square image. Otherwise the first integer is
							// the width and the second the height, and non-integer values are
							// skipped. "s 800 600" gives 800 x 600, while "s 512" gives 512 x 512.
							if (commandArg.MatchName("s", "size"))
							{
								if (commandArg.Values.Length == 1
									&& commandArg.Values[0] is int)
								{
									imageSize.Width = (int)commandArg.Values[0];
									imageSize.Height = imageSize.Width;
								}
								else
								{
									bool widthAssigned = false;
									foreach (object value in commandArg.Values)
									{
										if (value is int)
										{
											if (!widthAssigned)
											{
												imageSize.Width = (int)value;
												widthAssigned = true;
											}
											else
											{
												imageSize.Height = (int)value;
												break;
											}
										}
									}
								}
							}
							else if (commandArg.MatchName("t", "tile"))
							{
								// Integers are positional: tile count X (copied to Y), tile count
								// Y, draw tile X, draw tile Y. Supplying a third or fourth value
								// renders only that one tile. "t 2" renders a 2 x 2 grid of four
								// images; "t 2 2 1 0" renders only tile (1, 0).
								int tileParamIdx = 0;
								foreach (object value in commandArg.Values)
								{
									if (value is int)
									{
										switch (tileParamIdx)
										{
											case 0:
												tileParams.TileCountX = Convert.ToUInt16(value);
												tileParams.TileCountY = tileParams.TileCountX;
												break;
											case 1:
												tileParams.TileCountY = Convert.ToUInt16(value);
												break;
											case 2:
												tileParams.DrawTileX = Convert.ToUInt16(value);
												assignTileParams = false;
												break;
											case 3:
												tileParams.DrawTileY = Convert.ToUInt16(value);
												assignTileParams = false;
												break;
										}
										tileParamIdx++;
									}
								}
							}
							else if (commandArg.MatchName("f", "format"))
							{
								if (commandArg.Values.Length == 1
									&& commandArg.Values[0] is string)
								{
									// Only "bmp"/"bitmap" and "png" are recognized, in any case;
									// any other text leaves the current format.
									switch (commandArg.Values[0].ToString().ToLower())
									{
										case "bmp":
										case "bitmap":
											compression = false;
											break;
										case "png":
											compression = true;
											break;
									}
								}
							}
							else if (commandArg.MatchName("dpi")
								&& commandArg.Values.Length == 1)
							{
								// Accepts an int or a float and applies the same value to both
								// horizontal and vertical resolution.
								if (commandArg.Values[0] is int)
								{
									dpi = (int)commandArg.Values[0];
								}
								else if (commandArg.Values[0] is float)
								{
									dpi = (float)commandArg.Values[0];
								}
							}
							else if (commandArg.MatchName("os", "overscan")
								&& commandArg.Values.Length >= 1)
							{
								// Integers set the overscan amount, and the last one wins. A
								// string "e" selects edge overscan; any other string selects
								// render overscan.
								for (int overscanValueIdx = 0; overscanValueIdx < commandArg.Values.Length; overscanValueIdx++)
								{
									if (commandArg.Values[overscanValueIdx] is int)
									{
										tileParams.Overscan = System.Convert.ToInt16(commandArg.Values[overscanValueIdx]);
									}
									else if (commandArg.Values[overscanValueIdx] is string)
									{
										bool edgeMatch = string.Equals(commandArg.Values[overscanValueIdx].ToString(), "e", StringComparison.InvariantCultureIgnoreCase);
										tileParams.OverscanType = edgeMatch ? RenderImageTileParams.OverscanEdgeType.Edge : RenderImageTileParams.OverscanEdgeType.Render;
									}
								}
							}
						}

						// Prepare the output strings & filenames
						string desktopPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
						DateTime timeNow = DateTime.Now;

						// Local time as yyyyMMdd-HHmmss, prefixed with the entity name. Two saves
						// within the same second produce the same name.
						string outputFilename = string.Format("{0:D4}{1:D2}{2:D2}-{3:D2}{4:D2}{5:D2}",
							timeNow.Year, timeNow.Month, timeNow.Day, timeNow.Hour, timeNow.Minute, timeNow.Second);
						outputFilename = string.Format("{0}_{1}", ViewRouter.EntityName, outputFilename);

						string fileExt = compression ? ".png" : ".bmp";
						var imageFmt = compression ? System.Drawing.Imaging.ImageFormat.Png : System.Drawing.Imaging.ImageFormat.Bmp;

						// Iterate the tiles (if any) and capture the images. Bitmaps are disposed thereafter
						int imageRenderingCount = (assignTileParams) ? tileParams.TileCountX * tileParams.TileCountY : 1;
						for (int renderImageIdx = 0; renderImageIdx < imageRenderingCount; renderImageIdx++)
						{
							string fullPath = Path.Combine(desktopPath, outputFilename);
							if (imageRenderingCount > 1)
							{
								// Tiles are visited row by row. With 3 x 2 tiles, index 4 gives
								// DrawTileX = 4 % 3 = 1 and DrawTileY = 4 / 3 = 1, and the file
								// gets the suffix "_3x2_1-1".
								tileParams.DrawTileX = (ushort)(renderImageIdx % tileParams.TileCountX);
								tileParams.DrawTileY = (ushort)(renderImageIdx / tileParams.TileCountX);

								string tileSubDirectory = string.Format("_{0}x{1}_{2}-{3}",
									tileParams.TileCountX, tileParams.TileCountY, tileParams.DrawTileX, tileParams.DrawTileY);

								fullPath += tileSubDirectory;
							}

							fullPath += fileExt;
							
							// The using block disposes each rendered image after it is saved, so a
							// large tile grid does not keep every bitmap in memory.
							using (Image image = rendererEx.RenderImageTile(imageSize, tileParams))
							{
								((Bitmap)image).SetResolution(dpi, dpi);
								image.Save(fullPath, imageFmt);
							}
						}
						break;
					}
				case "SaveCubeMap":
					{
						// Like SaveImage, this needs the extended renderer. SaveCubeMapImages uses
						// it without its own check.
						if (rendererEx == null)
							break;

						// Only size is parsed here; the cube map is always written as PNG at 96
						// dpi, with a default of 1024 x 1024 per face.
						Size imageSize = new Size(1024, 1024);
						bool compression = true;
						float dpi = 96f;

						for (int i = 0; i < commandArgs.Length; i++)
						{
							ConsoleCommandArgument commandArg = commandArgs[i];

							if (commandArg.MatchName("s", "size"))
							{
								if (commandArg.Values.Length == 1
									&& commandArg.Values[0] is int)
								{
									imageSize.Width = (int)commandArg.Values[0];
									imageSize.Height = imageSize.Width;
								}
								else
								{
									bool widthAssigned = false;
									foreach (object value in commandArg.Values)
									{
										if (value is int)
										{
											if (!widthAssigned)
											{
												imageSize.Width = (int)value;
												widthAssigned = true;
											}
											else
											{
												imageSize.Height = (int)value;
												break;
											}
										}
									}
								}
							}
						}

						SaveCubeMapImages(imageSize, compression, dpi);
						break;
					}
				case "Render":
					{
						Render();
						break;
					}
				case "FlipBackColor":
					{
						// Inverts the background color and redraws at once.
						BackColor = DrawingUtilities.InvertColor(BackColor);
						Render();
						break;
					}
				case "CameraBestFit":
					{
						// Fits the camera to the whole model's bounds, regardless of the current
						// selection.
						BestFitCamera(polygonList.Bounds3D);
						Render();
						break;
					}
				case "CameraSnapNearestAxis":
					{
						// Snaps the view direction and the up vector to the nearest unit axes. The
						// position and the distance to the target stay the same, so only the
						// target point moves.
						Vector3DStruct position, target, up;
						position = target = up = Vector3DStruct.Empty;
						camera.GetViewParameters(ref position, ref target, ref up);

						// Get the target direction & distance
						Vector3DStruct direction = target - position;
						float distance = direction.Length;
						direction.Normalize();

						direction = GetClosestUnitAxis(direction);
						up = GetClosestUnitAxis(up);

						// Update the camera to use the new direction & distance
						camera.Target = position + Vector3DStruct.Scale(direction, distance);
						camera.Up = up;
						// The renderer keeps its own camera copy, so it is updated before
						// redrawing.
						if (rendererEx != null)
							rendererEx.SetCamera(camera.Position, camera.Target, camera.Up);
						Render();
						break;
					}
				case "CalculateNormals":
					{
						CalculateMeshNormals();
						break;
					}
				case "ZoomSelected":
					{
						// Starts from the world bounds. With a selection, it uses the selection's
						// bounds instead, enlarged by ScaleBounds with a factor of 1.2.
						CubeF bounds = WorldBounds3D;

						// If there are selected primitives, use their bounds
						if (ViewRouter.SelectedItemCount > 0)
						{
							bounds = ViewRouter.GetSelectedEntityBounds(ViewType);
							bounds = DrawingUtilities.ScaleBounds(bounds, 1.2f, new SizeF(8, 8));
						}

						// Frame the world bounds using the camera navigator
						var viewBookmark = Bookmark;
						// Best fit is turned off before the navigator fits the bookmark to the
						// chosen bounds, and the camera is then animated to the result.
						viewBookmark.BestFit = false;
						Navigator.ZoomToBounds(viewBookmark, bounds);
						AnimateSetFlyTo(viewBookmark);
						break;
					}
			}
			return success;
		}

		/// <summary>
		/// Releases the view's reference to the console once the console closes.
		/// </summary>
		void IDebugConsoleObject.ConsoleClosed()
		{
			// Cleanup any lingering resources that should not be left
			currentDebugConsole = null;
		}
		#endregion
	}
}

/*
 * Builds and runs the 3D view commands for one main frame. At construction it reads the installed
 * renderers into parallel static arrays (renderer type, display name, view type) and makes one
 * "create 3D view" command for each, up to ten. AddCommands then places those commands in the
 * command tree next to the navigation, renderer-option and bookmark commands. IsMyCommand and
 * UpdateUIClues decide ownership and visibility. RouteCommand records the chosen command in
 * currentCommand, and GetNextCommandStep performs it on the active ProjectionView and goes idle
 * again, except for the bookmark editor, which stays current until CommandStepUserResults saves
 * it. The view-state entry points first forward to the active frame's handler when another frame
 * is active.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using LormeNix.Infrastructure;
using LormeNix.Settings;
using LormeNix.Shared.UI.PropertyGrid;

using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Graphics3D;
using Daldaren.Shared.Graphics3D.RendererManager;
using Daldaren.Theme;

namespace Daldaren.UI.LocalCommandHandlers
{
    using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
  /// <summary>
  /// CommandHandler subsystem for 3D View Commands.
  /// </summary>
  public class View3DCommandHandler : LocalCommandHandlerBase
  {
    /// <summary>
    /// Frame this handler was built for. It is compared with ActiveFrame to decide whether calls
    /// are forwarded, and it supplies ActiveView and ActiveViewRouter for every command.
    /// </summary>
    private MainFrame mainFrame;

    /// <summary>
    /// Maximum number of 3D view commands.
    /// </summary>
    private const Int32 View3DCommandCountMax = 10;

    /// <summary>
    /// Create-view commands of this instance. Entry i has ID Create3DView0 + i and matches index i
    /// of the static renderer arrays. Its length limits which Create3DView slots UpdateUIClues
    /// shows.
    /// </summary>
    private Command[] view3DCommands;

    /// <summary>
    /// Shared by all instances and overwritten each time a handler is constructed. Index 0 is the
    /// default renderer used by GetDefault3DRendererType.
    /// </summary>
    private static Type[] viewI3DRendererTypes;

    /// <summary>
    /// Gets the I 3d renderer types.
    /// </summary>
    /// <value>The I 3d renderer types.</value>
    public static Type[] I3DRendererTypes
    {
      // Returns the static array itself, not a copy, so a caller that writes into it changes what
      // every handler uses. It is null until the first handler has been constructed.
      get { return View3DCommandHandler.viewI3DRendererTypes; }
    }

    /// <summary>
    /// Gets the default renderer I3DRenderType.
    /// </summary>
    /// <returns>The renderer to use in projection view.</returns>
    internal static I3DRendererType GetDefault3DRendererType()
    {
      // Stays null when no handler has been constructed yet or when no renderer is installed.
      I3DRendererType rendType = null;
      if (null != View3DCommandHandler.viewI3DRendererTypes &&
          View3DCommandHandler.viewI3DRendererTypes.Length > 0)
      {
        // Takes the first renderer in the order RendererManager listed them.
        // Activator.CreateInstance needs a public parameterless constructor, and the cast throws
        // if the type does not implement I3DRendererType.
        rendType =
          (I3DRendererType) Activator.CreateInstance(View3DCommandHandler.viewI3DRendererTypes[0]);
      }

      return rendType;
    }

    /// <summary>
    /// Display names, kept in the same order and with the same count as viewI3DRendererTypes.
    /// </summary>
    private static string[] rendererNames;

    /// <summary>
    /// Gets the user friendly renderer names.
    /// </summary>
    /// <value>The user friendly renderer names array.</value>
    public static string[] RendererNames
    {
      get
      {
        // Like I3DRendererTypes, this hands out the shared array itself and is null before any
        // handler exists.
        return rendererNames;
      }
    }

    /// <summary>
    /// View type of each renderer, in the same order as the other two static arrays.
    /// GetNextCommandStep uses it to choose the view type of a new view frame.
    /// </summary>
    private static ViewType[] view3DViewTypes;

    /// <summary>
    /// Last routed command that has not finished. NoCommand means idle, and HasActiveCommand
    /// reports true for any other value.
    /// </summary>
    private LocalCommands currentCommand = LocalCommands.NoCommand;

    /// <summary>
    /// Initializes a new instance of the View3DCommandHandler class.
    /// </summary>
    /// <param name="frame">The main frame.</param>
    public View3DCommandHandler(MainFrame frame)
    {
      this.mainFrame = frame;
      // Must run in the constructor because AddCommands iterates view3DCommands, which would still
      // be null without it.
      this.InitializeRendererCommands();
    }

    /// <summary>
    /// Walks the installed renderers once and fills three parallel lists and the command list, so
    /// that index i refers to the same renderer everywhere. It then publishes them as arrays: three
    /// static, one per instance.
    /// </summary>
    private void InitializeRendererCommands()
    {
      IEnumerable<RendererManager.RendererTypeInfo> rendererTypeInfo = RendererManager.InstalledRenderers;
      List<Type> rendererTypes = new List<Type>();
      List<string> userRendererNames = new List<string>();
      List<ViewType> renderViewTypes = new List<ViewType>();
      List<Command> cmds = new List<Command>();
      // One fixed GUID per command slot. Ten entries match View3DCommandCountMax, so the loop
      // below never indexes past the end.
      Guid[] cmdGuids = new Guid[]
      {
        new Guid("9B002E1A-2F07-4C36-AA00-7724DC80889B"), new Guid("99B7A33D-7FB8-4C25-AF0E-F8BBF3883480"),
        new Guid("AF954CD5-9C9B-4B60-997B-11C5C661B179"), new Guid("1C225705-BB22-4C95-B8B9-595719E63C86"),
        new Guid("460DFDE0-A7F8-4604-BCA0-114D4E6E5914"), new Guid("0C18725C-C5E2-4A41-B6A4-D27B7F46CE53"),
        new Guid("1A1F973C-B50B-44AA-98EC-C0B9C0B5287F"), new Guid("1D2F5D0C-5089-4146-BD04-63DE278D6F30"),
        new Guid("D9DC7DF5-F8B9-4C81-8F41-5D80ABD55C00"), new Guid("8CC7E6D5-1193-42CD-8018-0F5975FA299B")
      };

      // i and cmds.Count grow together, once per added renderer and after the cap check, so i
      // always equals rID.
      int i = 0;
      foreach(RendererManager.RendererTypeInfo rendererType in rendererTypeInfo)
        {
        // The check comes before any Add, so an eleventh or later renderer is left out of every
        // array, not only out of the commands.
        if(cmds.Count >= View3DCommandCountMax)
          {
          break;
          }

        rendererTypes.Add(rendererType.RendererType);
        userRendererNames.Add(rendererType.DisplayName);
        renderViewTypes.Add(rendererType.RendererViewType);
        // The renderer's preferred shortcut is attached to its create-view command below.
        ShortcutPicker.ValidShortcuts shortcut = rendererType.PreferredShorcut;
        // A renderer without an icon resource gets an empty string instead of null.
        string iconResourceName = rendererType.IconResourceName ?? String.Empty;
        // Slot index. The third renderer gets rID 2 and command ID Create3DView2, which relies on
        // Create3DView0..Create3DView9 being consecutive enum values. CommandInteruptsOthers
        // relies on the same order.
        int rID = cmds.Count;
        Command command = new Command(new CommandDefinition((int) LocalCommands.Create3DView0 + rID, userRendererNames[rID], cmdGuids[i], Strings.ID.unknown, iconResourceName), ViewType.DrawingView3D, MenuCategories.Views, BarCategories.All, 0, rID);
        command.AddShortcut(shortcut);
        // The display name is the renderer's user-friendly name taken from the list just filled,
        // the same text passed to the definition above.
        command.DisplayName = userRendererNames[rID];
        // Initial input modes. AddCommands later replaces them with AllInputModesSupported on
        // every create-view command.
        command.SupportedInputModes = StructureInputMode.PlateEditor | InputMode.Standard;

        cmds.Add(command);
        ++ i;
      }

      // Replaces the static arrays wholesale. Handlers built earlier keep their own
      // view3DCommands, but from now on they read these new arrays.
      viewI3DRendererTypes = rendererTypes.ToArray();
      rendererNames = userRendererNames.ToArray();
      this.view3DCommands = cmds.ToArray();
      view3DViewTypes = renderViewTypes.ToArray();
    }

    /// <summary>
    /// Number of bookmark commands.
    /// </summary>
    private const Int32 bookmarkCommandCount = 10;

    /// <summary>
    /// Lazy cache of the bookmarks that match the active view's type, renderer and viewed entity.
    /// Null means it must be rebuilt. It is cleared on view change, after a quick add, and when the
    /// bookmark editor closes.
    /// </summary>
    private BookmarkCollection bookmarkCommandRef = null;

    /// <summary>
    /// Rebuilds the cache only when it is empty and a view is active. Otherwise it returns the
    /// cached collection, which is still null when no view is active.
    /// </summary>
    private BookmarkCollection GetCurrentBookmarkReference()
    {
      if(null != this.mainFrame &&
        null != this.mainFrame.ActiveView &&
        null == this.bookmarkCommandRef)
        {
        // Starts from the bookmark collection of the whole job that owns the active view, then
        // filters it below.
        BookmarkCollection bmCol = Program.Services.GetJobBookmarkCollection(this.mainFrame.ActiveViewRouter.JobPortal());

        // The renderer key is the full type name from GetType().ToString(), the same key that
        // BookmarkQuickAdd and the editor use. It stays null unless the active view is a live
        // ProjectionView with a renderer, so the filter is then called with null.
        string currRendererNmae = null;
        ProjectionView currPV = this.mainFrame.ActiveView as ProjectionView;
        // The IsDisposed test keeps the renderer from being read off a view that has already been
        // disposed.
        if(null != currPV && false == currPV.IsDisposed && null != currPV.RendererType)
          {
          currRendererNmae = currPV.RendererType.GetType().ToString();
          }

        // The filter uses the active view's type, the renderer key and the viewed entity ID. A
        // change to any of them needs a cleared cache, or the numbered bookmark slots show stale
        // entries.
        this.bookmarkCommandRef = bmCol.GetAllOfType(this.mainFrame.ActiveView.ViewType, currRendererNmae, this.mainFrame.ActiveViewRouter.ViewedEntityID);
        }

      return this.bookmarkCommandRef;
    }

    #region ICommandHandler Members

    /// <summary>
    /// Called when [current view change].
    /// </summary>
    /// <param name="args">The args.</param>
    /// <returns>true if command bank handled event and command/event subsystem should stop in route.</returns>
    public override bool OnCurrentViewChange(ViewChangedEventArgs args)
    {
      // Forwards to the handler of the frame that is active, so the cache that gets cleared is the
      // one that frame's menus use.
      if(this.IsMyFrameActive == false)
        {
        return this.ActiveFrame.View3DCommandHandler.OnCurrentViewChange(args);
        }

      // Dropping the cache makes the next UpdateUIClues rebuild the numbered bookmark slots for
      // the new view. Returning false lets the other command banks see the event too.
      if(null != this.bookmarkCommandRef)
        {
        this.bookmarkCommandRef = null;
        }

      return false;
    }

    /// <summary>
    /// IsMyCommand - controls whether the CommandInteruptsOthers method is executed for this commandID (calls the IsMyCommand method in all commandBanks until command is found)
    /// </summary>
    /// <param name="commandID">The command id to test against</param>
    /// <returns>Result of IsMyCommand tests returns true or false</returns>
    public override bool IsMyCommand(int commandID)
    {
      // Pure membership test with no side effects. It covers the two menus and BookmarkEditorVB,
      // which RouteCommand handles differently.
      bool isMyCommand = false;

      // An integer that matches no listed value falls to default and yields false.
      switch((LocalCommands) commandID)
        {
        case LocalCommands.ViewMenu:
        case LocalCommands.ViewWindowMenu:
        case LocalCommands.Navigation3D:
        case LocalCommands.RotateWorldRight:
        case LocalCommands.RotateWorldLeft:
        case LocalCommands.RotateWorldUp:
        case LocalCommands.RotateWorldDown:
        case LocalCommands.RotateCameraRight:
        case LocalCommands.RotateCameraLeft:
        case LocalCommands.RotateCameraUp:
        case LocalCommands.RotateCameraDown:
        case LocalCommands.Rotate90Right:
        case LocalCommands.Rotate90Left:
        case LocalCommands.ToggleProjection:
        case LocalCommands.ToggleOutlines:
        case LocalCommands.Create3DView0:
        case LocalCommands.Create3DView1:
        case LocalCommands.Create3DView2:
        case LocalCommands.Create3DView3:
        case LocalCommands.Create3DView4:
        case LocalCommands.Create3DView5:
        case LocalCommands.Create3DView6:
        case LocalCommands.Create3DView7:
        case LocalCommands.Create3DView8:
        case LocalCommands.Create3DView9:
        case LocalCommands.StandardViewFront:
        case LocalCommands.StandardViewBack:
        case LocalCommands.StandardViewLeft:
        case LocalCommands.StandardViewRight:
        case LocalCommands.BookmarkEditorVB:
        case LocalCommands.BookmarkEditor:
        case LocalCommands.BookmarkQuickAdd:
        case LocalCommands.BookmarkNav:
        case LocalCommands.Bookmark0:
        case LocalCommands.Bookmark1:
        case LocalCommands.Bookmark2:
        case LocalCommands.Bookmark3:
        case LocalCommands.Bookmark4:
        case LocalCommands.Bookmark5:
        case LocalCommands.Bookmark6:
        case LocalCommands.Bookmark7:
        case LocalCommands.Bookmark8:
        case LocalCommands.Bookmark9:
        case LocalCommands.RendererOptionStereoView:
        case LocalCommands.RendererOptionAnimate:
        case LocalCommands.RendererOptionSectionView:
        case LocalCommands.RendererOptionTextureView:
        case LocalCommands.RendererOptionCameraTarget:
          isMyCommand = true;
          break;
        default :
          break;
        }

      return isMyCommand;
    }

    /// <summary>
    /// Determines whether the command interrupts other commands.
    /// </summary>
    /// <param name="commandID">The command id to check.</param>
    /// <returns>True or false if this command will invoke an interruption of other commands.</returns>
    public override bool CommandInteruptsOthers(int commandID)
    {
      // Only the create-view slots interrupt other commands. The range check relies on
      // Create3DView0..9 being consecutive, e.g. Create3DView4 falls between the bounds.
      LocalCommands cmdID = (LocalCommands) commandID;
      if(cmdID >= LocalCommands.Create3DView0 && cmdID <= LocalCommands.Create3DView9)
        {
        return true;
        }

      return false;
    }

    /// <summary>
    /// Overridden to configure this CommandHandler.
    /// </summary>
    /// <param name="commandID">The LocalCommand enum value to query.</param>
    /// <returns>A License category for allowing a command to be visible.</returns>
    public override LicenseCategory GetCommandLicense(int commandID)
    {
      // Every command this handler owns needs the Enable3DViews license. Any other ID gets the
      // base class answer.
      if(this.IsMyCommand(commandID) == true)
        {
        return LicenseCategory.Enable3DViews;
        }

      return base.GetCommandLicense(commandID);
    }

    /// <summary>
    /// Overridden to change Command Visible, Enabled, and Checked items as necessary
    /// </summary>
    /// <param name="cmd">The cmd.</param>
    /// <param name="args">The args.</param>
    public override void UpdateUIClues(Command cmd, IUICommandArgs args)
    {
      // UI state is worked out by the active frame's handler, because it reflects that frame's
      // view.
      if (!this.IsMyFrameActive)
      {
        this.ActiveFrame.View3DCommandHandler.UpdateUIClues(cmd, args);
        return;
      }

      // The View and Window menus are always shown and enabled, even when no view is active.
      if(cmd.CommandID == (int) LocalCommands.ViewMenu || cmd.CommandID == (int) LocalCommands.ViewWindowMenu)
        {
        cmd.Visible = cmd.Enabled = true;
        return;
        }

      // With no active view, every owned command is hidden and disabled and the method returns.
      // Commands owned by others go on to the switch, which has no case for them.
      if(null == this.mainFrame || null == this.mainFrame.ActiveView)
        {
        if(this.IsMyCommand(cmd.CommandID))
          {
          cmd.Visible = cmd.Enabled = false;
          return;
          }
        }

      // pjView is null for views that are not projection views. Most cases below key their state
      // on isPView.
      ProjectionView pjView = this.mainFrame.ActiveView as ProjectionView;
      bool isPView = null != pjView;

      switch((LocalCommands) cmd.CommandID)
        {
        case LocalCommands.Navigation3D :
          cmd.Enabled = isPView;
          cmd.Visible = isPView;
          break;
        case LocalCommands.StandardViewFront:
        case LocalCommands.StandardViewBack:
        case LocalCommands.StandardViewLeft:
        case LocalCommands.StandardViewRight:
        case LocalCommands.RotateCameraUp:
        case LocalCommands.RotateCameraDown:
        case LocalCommands.RotateCameraLeft:
        case LocalCommands.RotateCameraRight:
        case LocalCommands.RotateWorldUp:
        case LocalCommands.RotateWorldDown:
        case LocalCommands.RotateWorldLeft:
        case LocalCommands.RotateWorldRight:
        case LocalCommands.Rotate90Left:
        case LocalCommands.Rotate90Right:
        case LocalCommands.BookmarkEditorVB:
          // Shown again once a view is active (with none they are hidden above).
          cmd.Visible = true;
          cmd.Enabled = isPView;
          break;
        case LocalCommands.BookmarkEditor:
        case LocalCommands.BookmarkQuickAdd:
        case LocalCommands.BookmarkNav:
          cmd.Visible = isPView;
          cmd.Enabled = isPView;
          break;
        case LocalCommands.Bookmark0:
        case LocalCommands.Bookmark1:
        case LocalCommands.Bookmark2:
        case LocalCommands.Bookmark3:
        case LocalCommands.Bookmark4:
        case LocalCommands.Bookmark5:
        case LocalCommands.Bookmark6:
        case LocalCommands.Bookmark7:
        case LocalCommands.Bookmark8:
        case LocalCommands.Bookmark9:
          {
          // Slot index from the command ID: Bookmark3 gives 3. With two matching bookmarks,
          // Bookmark0 and Bookmark1 show those bookmarks' names, and Bookmark2..Bookmark9 are
          // hidden.
          int bmIndex = cmd.CommandID - (int) LocalCommands.Bookmark0;
          BookmarkCollection bmCol = this.GetCurrentBookmarkReference();
          if(null == bmCol || bmCol.Count <= bmIndex)
            {
            cmd.Enabled = false;
            cmd.Visible = false;
            // A hidden slot gets a placeholder display name built from its index.
            cmd.DisplayName = "!Bookmark " + bmIndex;
            } 
          else
            {
            cmd.Enabled = true;
            cmd.Visible = true;
            cmd.DisplayName = bmCol[bmIndex].BookmarkName;
            }
          }
          break;
        case LocalCommands.ToggleProjection:
          cmd.Visible = isPView;
          if(isPView)
            {
            // Checked is set only when the view supports orthographic mode and has it on. The
            // non-short-circuit & on two bools gives the same result as &&.
            cmd.Enabled = pjView.SupportsOrthographicView;
            cmd.Checked = cmd.Enabled & pjView.OrthographicProjection;
            }

          break;
        case LocalCommands.ToggleOutlines:
          cmd.Visible = isPView;
          if(isPView)
            {
            cmd.Enabled = pjView.SupportsOutlining;
            cmd.Checked = cmd.Enabled & pjView.Outlining;
            }

          break;
        case LocalCommands.Create3DView0:
        case LocalCommands.Create3DView1:
        case LocalCommands.Create3DView2:
        case LocalCommands.Create3DView3:
        case LocalCommands.Create3DView4:
        case LocalCommands.Create3DView5:
        case LocalCommands.Create3DView6:
        case LocalCommands.Create3DView7:
        case LocalCommands.Create3DView8:
        case LocalCommands.Create3DView9:
          // Enabled whenever the active view is any DrawingView. Whether the new view can actually
          // show the viewed entity is decided later in GetNextCommandStep.
          if(null != this.mainFrame.ActiveView && this.mainFrame.ActiveView as DrawingView != null)
            {
            cmd.Enabled = true;
            }
          else
            {
            cmd.Enabled = false;
            }

          // Only slots that have a renderer are visible. With three renderers, Create3DView0..2
          // show and Create3DView3..9 stay hidden.
          cmd.Visible = (cmd.CommandID - (int) LocalCommands.Create3DView0) < this.view3DCommands.Length;
          break;
        case LocalCommands.RendererOptionAnimate:
        {
          // Each renderer option first resets to hidden and disabled, then copies the capability
          // and current state of a projection view. Checked keeps its old value when there is no
          // projection view.
          cmd.Visible = false;
          cmd.Enabled = false;
          if(pjView != null)
            {
            cmd.Visible = pjView.SupportsAnimation;
            cmd.Enabled = pjView.SupportsAnimation;
            cmd.Checked = pjView.AnimationEnabled;
            }
        }
          break;
        case LocalCommands.RendererOptionSectionView:
          {
          cmd.Visible = cmd.Enabled = false;
          if(pjView != null)
            {
            cmd.Visible = pjView.SupportsSectionView;
            cmd.Enabled = pjView.SupportsSectionView;
            cmd.Checked = pjView.SectionViewEnabled;
            }
          }
          break;
        case LocalCommands.RendererOptionStereoView:
          {
          cmd.Visible = cmd.Enabled = false;
          if(pjView != null)
            {
            cmd.Visible = pjView.SupportsStereoViewing;
            cmd.Enabled = pjView.SupportsStereoViewing;
            cmd.Checked = pjView.StereoViewEnabled;
            }
          }
          break;
        case LocalCommands.RendererOptionTextureView:
          {
          cmd.Visible = cmd.Enabled = false;
          if(pjView != null)
            {
            cmd.Visible = pjView.SupportsTexturing;
            cmd.Enabled = pjView.SupportsTexturing;
            cmd.Checked = pjView.Texturing;
            }
          }
          break;
        case LocalCommands.RendererOptionCameraTarget:
          {

            cmd.Visible = cmd.Enabled = false;
            if(pjView != null)
            {
              cmd.Visible = pjView.SupportsCameraTargetDisplay;
              cmd.Enabled = pjView.SupportsCameraTargetDisplay;
              cmd.Checked = pjView.AuxiliaryDisplayCameraTarget;
            }
          }
          break;
      }
    }

    /// <summary>
    ///  Gets the set of supported InputModes for the handler.
    /// </summary>
    public override InputMode SupportedInputModes
    {
      // The handler as a whole takes part in every input mode.
      get { return InputMode.AllInputModesSupported; }
    }

    /// <summary>
    /// Aborts the command operation.
    /// </summary>
    /// <returns>True if successful, false if not.</returns>
    public override bool AbortCommand()
    {
      // Reports success without changing currentCommand, so a pending bookmark editor stays
      // current.
      return true;
    }

    /// <summary>
    /// True if the main frame is the active frame
    /// </summary>
    private bool IsMyFrameActive
    {
      get
      {
        // Reference comparison: true only when this handler's own frame is the frame ActiveFrame
        // resolves to.
        return this.ActiveFrame == this.mainFrame;
      }
    }

    /// <summary>
    /// Resolves to the application's active view frame when an application frame exists and has
    /// one. Otherwise it is this handler's own frame, which makes IsMyFrameActive true and stops
    /// forwarding.
    /// </summary>
    private MainFrame ActiveFrame
    {
      get
      {
        if(ApplicationFrame.HasInstance)
          {
          return ApplicationFrame.Instance.ActiveViewFrame != null ? ApplicationFrame.Instance.ActiveViewFrame : this.mainFrame;
          }
        return this.mainFrame;
      }
    }

    /// <summary>
    /// Generate a set of command object change vectors to manipulate the commanding subsystem for a command.
    /// </summary>
    /// <param name="command">The command to start/continue.</param>
    /// <param name="viewType">ViewType of current gotten by the command through its own parameter.</param>
    /// <returns>True if command changes the commandsystem or false if it leaves it in the same place.</returns>
    public override bool RouteCommand(Command command, ViewType viewType)
    {
      if(this.IsMyFrameActive == false)
        {
        // The active frame's handler does the routing, so its currentCommand is the one
        // GetNextCommandStep later reads.
        return this.ActiveFrame.View3DCommandHandler.RouteCommand(command, viewType);
        }

      bool retValue = false;
      // currentCommand is set before the switch, so even an ID that returns false changes it.
      // HasActiveCommand then reports true until GetNextCommandStep resets it.
      this.currentCommand = (LocalCommands) command.CommandID;
      if(this.currentCommand == LocalCommands.BookmarkEditorVB)
        {
        // The toolbar editor variant is mapped to BookmarkEditor, so both share one step and one
        // editor lifecycle.
        this.currentCommand = LocalCommands.BookmarkEditor;
        }

      // Every owned command except the two menus returns true, which means it changes the command
      // system and a command step follows.
      switch(this.currentCommand)
        {
        case LocalCommands.Navigation3D:
        case LocalCommands.RotateWorldRight:
        case LocalCommands.RotateWorldLeft:
        case LocalCommands.RotateWorldUp:
        case LocalCommands.RotateWorldDown:
        case LocalCommands.RotateCameraRight:
        case LocalCommands.RotateCameraLeft:
        case LocalCommands.RotateCameraUp:
        case LocalCommands.RotateCameraDown:
        case LocalCommands.Rotate90Right:
        case LocalCommands.Rotate90Left:
        case LocalCommands.ToggleProjection:
        case LocalCommands.ToggleOutlines:
        case LocalCommands.Create3DView0:
        case LocalCommands.Create3DView1:
        case LocalCommands.Create3DView2:
        case LocalCommands.Create3DView3:
        case LocalCommands.Create3DView4:
        case LocalCommands.Create3DView5:
        case LocalCommands.Create3DView6:
        case LocalCommands.Create3DView7:
        case LocalCommands.Create3DView8:
        case LocalCommands.Create3DView9:
        case LocalCommands.StandardViewFront:
        case LocalCommands.StandardViewBack:
        case LocalCommands.StandardViewLeft:
        case LocalCommands.StandardViewRight:
        case LocalCommands.BookmarkEditor:
        case LocalCommands.BookmarkQuickAdd:
        case LocalCommands.BookmarkNav:
        case LocalCommands.Bookmark0:
        case LocalCommands.Bookmark1:
        case LocalCommands.Bookmark2:
        case LocalCommands.Bookmark3:
        case LocalCommands.Bookmark4:
        case LocalCommands.Bookmark5:
        case LocalCommands.Bookmark6:
        case LocalCommands.Bookmark7:
        case LocalCommands.Bookmark8:
        case LocalCommands.Bookmark9:
        case LocalCommands.RendererOptionStereoView:
        case LocalCommands.RendererOptionAnimate:
        case LocalCommands.RendererOptionSectionView:
        case LocalCommands.RendererOptionTextureView:
        case LocalCommands.RendererOptionCameraTarget:
          retValue = true;
          break;
      }

      return retValue;
    }

    /// <summary>
    /// Returns a bool indicating if an active command exists for this command handler.
    /// </summary>
    /// <returns>Boolean.</returns>
    public override bool HasActiveCommand()
    {
      if(this.IsMyFrameActive == false)
        {
        // The answer comes from the active frame's handler, the one that routed the command.
        return this.ActiveFrame.View3DCommandHandler.HasActiveCommand();
        }

      // Any value other than NoCommand counts as active. After GetNextCommandStep this is only
      // BookmarkEditor, and only until its results are handled.
      return this.currentCommand != LocalCommands.NoCommand;
    }

    /// <summary>
    /// Adds the 3D commands to the command structure
    /// </summary>
    public override void AddCommands()
    {
      // The View menu is the root entry and is registered directly. Everything else except the two
      // wrappers at the end is nested under another command.
      Command viewMenu = new Command(new CommandDefinition((int) LocalCommands.ViewMenu, LocalCommands.ViewMenu.ToString(), new Guid("5C26D49A-C943-4C11-88F4-A2F8A46BE00E"), Strings.ID.ViewMenu, ""), ViewType.DrawingView3D, MenuCategories.Views, BarCategories.All, 0, 0) { SupportedInputModes = InputMode.AllInputModesSupported, AllowCommandToBeDisplayed = false };
      this.AllValidCommands.Add(viewMenu);

      Command viewWindowMenu = new Command(new CommandDefinition((int) LocalCommands.ViewWindowMenu, LocalCommands.ViewWindowMenu.ToString(), new Guid("3697710C-C558-473B-B166-1E74789B9ACB"), Strings.ID.ViewWindowMenu, "general.views.ico"), ViewType.DrawingView3D, MenuCategories.Views, BarCategories.All, 0, 0) { SupportedInputModes = InputMode.AllInputModesSupported, AllowCommandToBeDisplayed = false };
      // The Window menu hangs under the View menu, and each renderer's create-view command under
      // the Window menu, in renderer order.
      viewMenu.SubCommands.Add(viewWindowMenu);
      foreach(Command view3DCommand in this.view3DCommands)
      {
          // Replaces the narrower input modes set in InitializeRendererCommands.
          view3DCommand.SupportedInputModes = InputMode.AllInputModesSupported;
          viewWindowMenu.SubCommands.Add(view3DCommand);
      }

      // Group holding quick add, the editor and ten numbered slots. It is wrapped in bookmarkNav
      // below, which carries the same command ID.
      Command bookmarkCommands = new Command(new CommandDefinition((int) LocalCommands.BookmarkNav, LocalCommands.BookmarkNav.ToString(), new Guid("8C9FEDD5-5C54-4DC5-8A3A-0E0FC4E8B0E2"), Strings.ID.ViewOptionsToolStepBookmark, "3D.Bookmark.ico"), ViewType.Projection, MenuCategories.Views, BarCategories.ToolsViewOptionsTools, 0, 2) { AllowCommandToBeDisplayed = false };
      bookmarkCommands.SubCommands.Add(new Command(new CommandDefinition((int) LocalCommands.BookmarkQuickAdd, LocalCommands.BookmarkQuickAdd.ToString(), new Guid("AA31B3B0-A047-43D2-BD85-9975D8D6809A"), Strings.ID.ViewOptionsToolStepBookmarkCreate, ""), ViewType.Projection2, MenuCategories.ViewOptionsCreate, BarCategories.All, 0, 0));
      bookmarkCommands.SubCommands.Add(new Command(new CommandDefinition((int) LocalCommands.BookmarkEditor, LocalCommands.BookmarkEditor.ToString(), new Guid("DE2DEC71-4EB6-4C9C-B9B3-CF9F6F0699B8"), Strings.ID.ViewOptionsToolStepBookmarkEdit, "3D.Bookmark.ico"), ViewType.Projection2, MenuCategories.ViewOptionsCreate, BarCategories.All, 2, 0));
      // Ten slots Bookmark0..Bookmark9. Their names join the enum text and the index, e.g.
      // "Bookmark0" + "3" gives "Bookmark03". Their GUIDs are newly generated on every call, and
      // UpdateUIClues replaces the display name with the bookmark's name.
      for(int i=0; i<bookmarkCommandCount; ++i)
        {
        bookmarkCommands.SubCommands.Add(new Command(new CommandDefinition((int) LocalCommands.Bookmark0 + i, LocalCommands.Bookmark0.ToString() + i.ToString(), Guid.NewGuid(), Strings.ID.unknown , "3D.Bookmark.ico"), ViewType.Projection2, MenuCategories.ViewOptionsCreate, BarCategories.All, 1, i) { AllowCommandToBeDisplayed = false });
        }

      Command bookmarkNav = new Command(new CommandDefinition((int) LocalCommands.BookmarkNav, LocalCommands.BookmarkNav.ToString(), new Guid("838D1D90-2170-4EC4-B7D0-A3397BFBC2C1"), Strings.ID.ViewOptionsToolStepBookmark, "3D.Bookmark.ico"), ViewType.Projection, MenuCategories.Views, BarCategories.ToolsViewOptionsTools, 0, 2) { AllowCommandToBeDisplayed = false };
      bookmarkNav.SubCommands.Add(bookmarkCommands);

      // Navigation group. Its sub-commands are laid out by the row constants below and a column
      // index within each row.
      Command commandsNavigation = new
        Command(new CommandDefinition((int) LocalCommands.Navigation3D, LocalCommands.Navigation3D.ToString(), new Guid("796712E4-1EB6-497F-B9F6-AAE8F57FBFC5"), Strings.ID.View3DOptions, "3D.navigate3d.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, 105, 5) { AllowCommandToBeDisplayed = false };

      // Rows 0 to 3 hold camera, world, quarter-turn and toggle commands. The bookmark editor
      // takes the literal row 4, which is why the next constant is 5.
      const int navigationRow1 = 0;
      Command commandsPerspectiveUp = new Command(new CommandDefinition((int) LocalCommands.RotateCameraUp, LocalCommands.RotateCameraUp.ToString(), new Guid("0A288C53-39F7-420e-80FA-1BCC775EF256"), Strings.ID.View3DOptionsIRotateCameraUp, "3D.rotateCameraUp.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow1, 0);
      commandsNavigation.SubCommands.Add(commandsPerspectiveUp);

      Command commandsPerspectiveDown = new Command(new CommandDefinition((int) LocalCommands.RotateCameraDown, LocalCommands.RotateCameraDown.ToString(), new Guid("4FBF9B45-3714-4747-8264-CA4F2031FC79"), Strings.ID.View3DOptionsIRotateCameraDown, "3D.rotateCameraDown.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow1, 1);
      commandsNavigation.SubCommands.Add(commandsPerspectiveDown);

      Command commandsPerspectiveLeft = new Command(new CommandDefinition((int) LocalCommands.RotateCameraLeft, LocalCommands.RotateCameraLeft.ToString(), new Guid("7A693538-9993-451d-B4D1-AEDE62A0C2ED"), Strings.ID.View3DOptionsIRotateCameraLeft, "3D.rotateCameraLeft.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow1, 2);
      commandsNavigation.SubCommands.Add(commandsPerspectiveLeft);

      Command commandsPerspectiveRight = new Command(new CommandDefinition((int) LocalCommands.RotateCameraRight, LocalCommands.RotateCameraRight.ToString(), new Guid("6F1CAC55-2E53-4a38-AE00-EDCAC5722D9F"), Strings.ID.View3DOptionsIRotateCameraRight, "3D.rotateCameraRight.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow1, 3);
      commandsNavigation.SubCommands.Add(commandsPerspectiveRight);

      const int navigationRow2 = 1;
      Command commandsRotationUp = new Command(new CommandDefinition((int) LocalCommands.RotateWorldUp, LocalCommands.RotateWorldUp.ToString(), new Guid("B330D8B1-3E49-4cab-B16C-BFFDFD3C9E9F"), Strings.ID.View3DOptionsIRotateWorldUp, "3D.RotateWorldUp.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow2, 0);
      commandsNavigation.SubCommands.Add(commandsRotationUp);

      Command commandsRotationDown = new Command(new CommandDefinition((int) LocalCommands.RotateWorldDown, LocalCommands.RotateWorldDown.ToString(), new Guid("21152D72-C150-448b-A163-5D28F44DE2C9"), Strings.ID.View3DOptionsIRotateWorldDown, "3D.RotateWorldDown.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow2, 1);
      commandsNavigation.SubCommands.Add(commandsRotationDown);

      Command commandsRotationLeft = new Command(new CommandDefinition((int) LocalCommands.RotateWorldLeft, LocalCommands.RotateWorldLeft.ToString(), new Guid("8369200D-73B3-4d92-B223-F3B33595FED1"), Strings.ID.View3DOptionsIRotateWorldLeft, "3D.RotateWorldLeft.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow2, 2);
      commandsNavigation.SubCommands.Add(commandsRotationLeft);

      Command commandsRotationRight = new Command(new CommandDefinition((int) LocalCommands.RotateWorldRight, LocalCommands.RotateWorldRight.ToString(), new Guid("32038914-7923-488c-83FC-8E3FF040F4DF"), Strings.ID.View3DOptionsIRotateWorldRight, "3D.RotateWorldRight.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow2, 3);
      commandsNavigation.SubCommands.Add(commandsRotationRight);

      const int navigationRow3 = 2;
      Command commandsRotation90Left = new Command(new CommandDefinition((int) LocalCommands.Rotate90Left, LocalCommands.Rotate90Left.ToString(), new Guid("53E9B056-6230-473a-BAA8-1D13F19A7A21"), Strings.ID.View3DOptionsIRotate90Left, "3D.rotate90Left.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow3, 0);
      commandsNavigation.SubCommands.Add(commandsRotation90Left);

      Command commandsRotation90Right = new Command(new CommandDefinition((int) LocalCommands.Rotate90Right, LocalCommands.Rotate90Right.ToString(), new Guid("79E4CEBE-5B92-4fc8-8F78-83C4A64E94D3"), Strings.ID.View3DOptionsIRotate90Right, "3D.rotate90Right.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow3, 1);
      commandsNavigation.SubCommands.Add(commandsRotation90Right);

      const int navigationRow4 = 3;
      Command commandsToggleProjection = new Command(new CommandDefinition((int) LocalCommands.ToggleProjection, LocalCommands.ToggleProjection.ToString(), new Guid("E8FAB8AA-5396-4171-9DB1-6A3F33946679"), Strings.ID.View3DOptionsIToggleProjection, "3D.toggleProjection.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow4, 0);
      commandsNavigation.SubCommands.Add(commandsToggleProjection);

      Command commandsToggleOutlines = new Command(new CommandDefinition((int) LocalCommands.ToggleOutlines, LocalCommands.ToggleOutlines.ToString(), new Guid("761BC917-F1F6-4678-B7CE-8E7AEADBA6C7"), Strings.ID.View3DOptionsIToggleOutlines, "3D.ToggleOutlines.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow4, 1);
      commandsNavigation.SubCommands.Add(commandsToggleOutlines);

      // Toolbar variant of the bookmark editor. RouteCommand treats it as BookmarkEditor.
      Command cmdBookMarkVBEditor = new Command(new CommandDefinition((int) LocalCommands.BookmarkEditorVB, LocalCommands.BookmarkEditorVB.ToString(), new Guid("A85593AD-68F2-414c-A583-7A9769E35CAE"), Strings.ID.View3DOptionsIBookMarkEditor, "3D.Bookmark.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, 4, 0) { AllowCommandToBeDisplayed = false };
      commandsNavigation.SubCommands.Add(cmdBookMarkVBEditor);

      const int navigationRow5 = 5;
      Command commandsStandardViewFront = new Command(new CommandDefinition((int) LocalCommands.StandardViewFront, LocalCommands.StandardViewFront.ToString(), new Guid("746DF083-A386-45d7-BA49-6013EECD62D1"), Strings.ID.View3DOptionsIStandardViewFront, "3D.elevation.front.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow5, 0);
      commandsNavigation.SubCommands.Add(commandsStandardViewFront);

      Command commandsStandardViewBack = new Command(new CommandDefinition((int) LocalCommands.StandardViewBack, LocalCommands.StandardViewBack.ToString(), new Guid("16594019-D3E7-4602-81EE-EBDD7872C681"), Strings.ID.View3DOptionsIStandardViewBack, "3D.elevation.rear.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow5, 1);
      commandsNavigation.SubCommands.Add(commandsStandardViewBack);

      Command commandsStandardViewLeft = new Command(new CommandDefinition((int) LocalCommands.StandardViewLeft, LocalCommands.StandardViewLeft.ToString(), new Guid("8AF84670-58D1-4aff-92B7-1C6EC3E477D4"), Strings.ID.View3DOptionsIStandardViewLeft, "3D.elevation.left.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow5, 2);
      commandsNavigation.SubCommands.Add(commandsStandardViewLeft);

      Command commandsStandardViewRight = new Command(new CommandDefinition((int) LocalCommands.StandardViewRight, LocalCommands.StandardViewRight.ToString(), new Guid("62EE11C4-75CF-47d4-8564-9642FEC11223"), Strings.ID.View3DOptionsIStandardViewRight, "3D.elevation.right.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, navigationRow5, 3);
      commandsNavigation.SubCommands.Add(commandsStandardViewRight);

      const int rendererOptionsRow = 6;
      // Renderer options share row 6 and fill columns 1 to 5.
      Command commandRendererOptionSectionView = new Command(new CommandDefinition((int) LocalCommands.RendererOptionSectionView, LocalCommands.RendererOptionSectionView.ToString(), new Guid("6AD64EA4-8A16-449A-9F60-4B20644F8827"), Strings.ID.View3DOptionsIRendererOptionSectionView, "3D.ToggleSectionView.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, rendererOptionsRow, 1);
      commandsNavigation.SubCommands.Add(commandRendererOptionSectionView);

      Command commandRendererOptionAnimate = new Command(new CommandDefinition((int) LocalCommands.RendererOptionAnimate, LocalCommands.RendererOptionAnimate.ToString(), new Guid("224275EE-83C2-42a4-92D7-F322BF8BFE50"), Strings.ID.View3DOptionsIRendererOptionAnimate, "3D.toggleAnimation.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, rendererOptionsRow, 2);
      commandsNavigation.SubCommands.Add(commandRendererOptionAnimate);

      Command commandRendererOptionStereoscopic = new Command(new CommandDefinition((int) LocalCommands.RendererOptionStereoView, LocalCommands.RendererOptionStereoView.ToString(), new Guid("C53C27B9-BB91-424e-9650-3F122E5F62BE"), Strings.ID.View3DOptionsIRendererOptionStereoscopicView, "3D.toggleStereoscopicView.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, rendererOptionsRow, 3);
      commandsNavigation.SubCommands.Add(commandRendererOptionStereoscopic);

      Command commandRendererOptionCameraTarget = new Command(new CommandDefinition((int) LocalCommands.RendererOptionCameraTarget, LocalCommands.RendererOptionCameraTarget.ToString(), new Guid("3A998E9B-ABBE-49DF-A641-2DC5A48D0852"), Strings.ID.View3DOptionsIRendererOptionCameraTarget, "3D.navigate3d.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, rendererOptionsRow, 4);
      commandsNavigation.SubCommands.Add(commandRendererOptionCameraTarget);

      Command commandRendererOptionTextureView = new Command(new CommandDefinition((int) LocalCommands.RendererOptionTextureView, LocalCommands.RendererOptionTextureView.ToString(), new Guid("49C6F594-8008-4EBC-86FC-48DF962CAEED"), Strings.ID.View3DOptionsIToggleTexture, "3D.ToggleTexture.ico"), ViewType.Projection, MenuCategories.View3D, BarCategories.ToolsDrawing3D, rendererOptionsRow, 5);
      commandsNavigation.SubCommands.Add(commandRendererOptionTextureView);

      // Gives the bookmark group, its sub-commands and its context commands every input mode,
      // whatever they were built with. The navigation group gets the same treatment below.
      bookmarkCommands.SupportedInputModes = InputMode.AllInputModesSupported;
      foreach(Command cmd in bookmarkCommands.SubCommands)
      {
          cmd.SupportedInputModes = InputMode.AllInputModesSupported;
      }
      foreach (Command cmd in bookmarkCommands.ContextCommands)
      {
          cmd.SupportedInputModes = InputMode.AllInputModesSupported;
      }
      commandsNavigation.SupportedInputModes = InputMode.AllInputModesSupported;
      foreach (Command cmd in commandsNavigation.SubCommands)
      {
          cmd.SupportedInputModes = InputMode.AllInputModesSupported;
      }
      foreach (Command cmd in commandsNavigation.ContextCommands)
      {
          cmd.SupportedInputModes = InputMode.AllInputModesSupported;
      }
      // Only the two top-level wrappers are registered here. bookmarkCommands reaches the tree
      // through bookmarkNav.
      this.AllValidCommands.Add(bookmarkNav);
      this.AllValidCommands.Add(commandsNavigation);
    }

    /// <summary>
    /// Retrieve the next command step object (or the default command step object if nothing more is needed).
    /// </summary>
    /// <returns>The next command step to be applied in command system pipeline.</returns>
    public override CommandStep GetNextCommandStep()
    {
      if(this.IsMyFrameActive == false)
        {
        // The step is built by the handler that routed the command, since only its currentCommand
        // holds it.
        return this.ActiveFrame.View3DCommandHandler.GetNextCommandStep();
        }

      // One step per call. Every path, including commands that do nothing because no projection
      // view is active, ends with status Complete.
      CommandStep commandStep = new CommandStep();
      // Null when the active view is not a projection view. All navigation and option cases then
      // leave the view untouched.
      ProjectionView pView = this.mainFrame.ActiveView as ProjectionView;
      switch(this.currentCommand)
        {
        case LocalCommands.Create3DView0:
        case LocalCommands.Create3DView1:
        case LocalCommands.Create3DView2:
        case LocalCommands.Create3DView3:
        case LocalCommands.Create3DView4:
        case LocalCommands.Create3DView5:
        case LocalCommands.Create3DView6:
        case LocalCommands.Create3DView7:
        case LocalCommands.Create3DView8:
        case LocalCommands.Create3DView9:
          {
          // Slot index: Create3DView2 gives 2, which picks entry 2 of view3DViewTypes and
          // viewI3DRendererTypes. Those static arrays must come from the same renderer list as the
          // command.
          int viewIndex = ((int)this.currentCommand - (int)LocalCommands.Create3DView0);
          // The new view gets its own router from the job portal of the current view.
          IViewRouter viewRouter = this.mainFrame.ActiveViewRouter.JobPortal().NewViewRouter();
          ViewType selectedViewType = View3DCommandHandler.view3DViewTypes[viewIndex];
          bool isValidDrawingView = true;
          IDraw currDraw = this.mainFrame.ActiveViewRouter.ViewedEntity as IDraw;
          if(currDraw != null)
            {
            // The drawing lists, as view-type flags, the views it cannot be shown in. Zero overlap
            // with the selected type means the new view may show it.
            isValidDrawingView = (currDraw.ViewsNotValidForDrawing & selectedViewType) == 0;
            }
          bool usingProjView = pView != null;
          // The viewed entity is handed on only when it is valid for the new view type and the
          // current view is not already a projection view. Otherwise the new router starts without
          // it.
          if(isValidDrawingView && !usingProjView)
            {
            viewRouter.UpdateViewedEntity(this.mainFrame.ActiveViewRouter.ViewedEntity);
            }
          // Asks for a new view frame with the slot's view type and renderer type.
          commandStep.ViewChange = new ViewUpdate(viewRouter, ViewUpdate.ActionType.NewViewFrame, selectedViewType, -1, View3DCommandHandler.viewI3DRendererTypes[viewIndex]);
          // Set after the ViewUpdate is built. The update holds the same router object, so the
          // requested camera-position attribute still travels with it.
          viewRouter.RequestedViewAttributes = ViewOptions.CameraPosition;
          }
          break;
        case LocalCommands.RotateCameraUp:
          if(pView != null)
            {
            // The first argument turns horizontally and the second vertically, and left or down
            // uses a negative sign. The quarter-turn commands pass π/2 for the same world
            // rotation, so 0.01 is about 0.64% of a quarter turn per click.
            pView.RotateCamera(0.0f, 0.01f);
            }

          break;
        case LocalCommands.RotateCameraDown:
          if(pView != null)
            {
            pView.RotateCamera(0.0f, -0.01f);
            }

          break;
        case LocalCommands.RotateCameraLeft:
          if(pView != null)
            {
            pView.RotateCamera(-0.01f, 0.0f);
            }

          break;
        case LocalCommands.RotateCameraRight:
          if(pView != null)
            {
            pView.RotateCamera(0.01f, 0.0f);
            }

          break;
        case LocalCommands.RotateWorldUp:
          if(pView != null)
            {
            pView.RotateWorld(0.0f, 0.01f);
            }

          break;
        case LocalCommands.RotateWorldDown:
          if(pView != null)
            {
            pView.RotateWorld(0.0f, -0.01f);
            }

          break;
        case LocalCommands.RotateWorldLeft:
          if(pView != null)
            {
            pView.RotateWorld(-0.01f, 0.0f);
            }

          break;
        case LocalCommands.RotateWorldRight:
          if(pView != null)
            {
            pView.RotateWorld(0.01f, 0.0f);
            }

          break;
        case LocalCommands.Rotate90Left:
          if(pView != null)
            {
            // Math resolves to System.Math through the alias at the top. π/2 is about 1.5708, cast
            // to float.
            pView.RotateWorld((float) -(Math.PI / 2.0f), 0.0f);
            }

          break;
        case LocalCommands.Rotate90Right:
          if(pView != null)
            {
            pView.RotateWorld((float) (Math.PI / 2.0f), 0.0f);
            }

          break;
        case LocalCommands.ToggleProjection:
          if(pView != null)
            {
            // Flips the projection without checking support. UpdateUIClues already disables the
            // command when the view cannot do orthographic projection.
            pView.OrthographicProjection = !pView.OrthographicProjection;
            }

          break;
        case LocalCommands.ToggleOutlines:
          if(pView != null)
            {
            pView.Outlining = !pView.Outlining;
            }

          break;
        case LocalCommands.StandardViewFront:
        case LocalCommands.StandardViewBack:
        case LocalCommands.StandardViewLeft:
        case LocalCommands.StandardViewRight:
          if(pView != null)
            {
            // Offset from StandardViewFront: Front 0, Back 1, Left 2, Right 3. It is cast to
            // ProjectionStandardViews, so both enums must list the views in the same order.
            int index = this.currentCommand - LocalCommands.StandardViewFront;
            // resetZoom is true unless Ctrl is held, so Ctrl-click passes false to
            // GetStandardBookmark.
            bool resetZoom = (Control.ModifierKeys & (Keys.Control)) != (Keys.Control);

            ViewBookmark standardBKMark = ProjectionViewNavigator.GetStandardBookmark((ProjectionStandardViews) index, pView.ViewType, pView.WorldBounds3D, pView.ClientSize, resetZoom);
            // The sub ID is overwritten before the bookmark is applied to the view.
            standardBKMark.ViewSubID = (int) ViewType.Projected3DPLVConnections;
            pView.Bookmark = standardBKMark;
            }
          break;
        case LocalCommands.BookmarkEditor:
          if(pView != null)
          {
            // The editor works on the whole job's collection. This command stays current after the
            // step (see the end of this method) until CommandStepUserResults saves the grid.
            ProjectionBookmarkEditor.Bookmarks = Program.Services.GetJobBookmarkCollection(this.mainFrame.ActiveViewRouter.JobPortal());
            ProjectionBookmarkEditor.CreatePropertyGridStyle(commandStep, pView, pView.ViewType, pView.RendererType.GetType().ToString(), pView.ViewRouter.ViewedEntityID);
          }
          break;
        case LocalCommands.BookmarkQuickAdd:
          if(pView != null)
            {
            BookmarkCollection bmCol = Program.Services.GetJobBookmarkCollection(this.mainFrame.ActiveViewRouter.JobPortal());
            // Filters by view type and renderer only, not by entity, to gather the names the new
            // bookmark must not repeat.
            BookmarkCollection relTypes = bmCol.GetAllOfType(pView.ViewType, pView.RendererType.GetType().ToString());
            ViewBookmark quickBm = pView.Bookmark;
            // CreateUniqueName is given the base text "Quick Bookmark(1)" and the names already
            // used for this view type and renderer, and it returns the name to use.
            string defaultName = LormeNix.DisplayProperties.DisplayPropertiesBase.CreateUniqueName("Quick Bookmark(1)", relTypes.GetAllBookmarkNames());
            quickBm.BookmarkName = defaultName;
            bmCol.Add(quickBm);
            // Clearing the cache lets the new bookmark show in the numbered slots at the next UI
            // update.
            this.bookmarkCommandRef = null;
            }

          break;
        case LocalCommands.Bookmark0:
        case LocalCommands.Bookmark1:
        case LocalCommands.Bookmark2:
        case LocalCommands.Bookmark3:
        case LocalCommands.Bookmark4:
        case LocalCommands.Bookmark5:
        case LocalCommands.Bookmark6:
        case LocalCommands.Bookmark7:
        case LocalCommands.Bookmark8:
        case LocalCommands.Bookmark9:
          {
          // Slot index as in UpdateUIClues. The count is checked again here because the collection
          // may have changed since the menu was drawn.
          int bmID = (int)this.currentCommand - (int)LocalCommands.Bookmark0;
          BookmarkCollection bmCol = this.GetCurrentBookmarkReference();
          if(null != bmCol && bmCol.Count > bmID && this.mainFrame.ActiveView is DrawingView)
            {
            ((DrawingView) this.mainFrame.ActiveView).Bookmark = bmCol[bmID];
            }
          }
          break;
        case LocalCommands.RendererOptionAnimate:
          if(pView != null)
            {
            pView.AnimationEnabled = !pView.AnimationEnabled;
            }

          break;
        case LocalCommands.RendererOptionSectionView:
          if(pView != null)
            {
            pView.SectionViewEnabled = !pView.SectionViewEnabled;
            }

          break;
        case LocalCommands.RendererOptionStereoView:
          if(pView != null)
            {
            pView.StereoViewEnabled = !pView.StereoViewEnabled;
            }

          break;
        case LocalCommands.RendererOptionTextureView:
          if(pView != null)
            {
            // Shift-click opens the texture tool instead of toggling texturing, and only when
            // SecurityChecker.IsSystemTrace is true. Otherwise Shift-click does nothing.
            if((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
              {
              if(SecurityChecker.IsSystemTrace)
                {
                pView.ShowTextureTool();
                }
              }
            else
            {
            pView.Texturing = !pView.Texturing;
            }
            }

          break;
        case LocalCommands.RendererOptionCameraTarget:
          if(pView != null)
          {
            pView.AuxiliaryDisplayCameraTarget = !pView.AuxiliaryDisplayCameraTarget;
          }

          break;
      }

      commandStep.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
      // BookmarkEditor stays current so that HasActiveCommand reports it and
      // CommandStepUserResults can save the editor's grid. Every other command goes idle here.
      if(this.currentCommand != LocalCommands.BookmarkEditor)
        {
        this.currentCommand = LocalCommands.NoCommand;
        }

      return commandStep;
    }

    /// <summary>
    /// Gets the help topic name for the last command used.
    /// </summary>
    public override string HelpTopicName
    {
      get
      {
      // Every command, and the idle state, give the same help topic.
      switch (currentCommand)
        {
        default:
          return "::/3D_Navigation.htm#toolbar";
        }
      }
    }

    /// <summary>
    /// Evaluates the results of user input for this commandStep
    /// </summary>
    /// <param name="step">The user option result.</param>
    /// <returns>true if the command should be aborted</returns>
    public override bool CommandStepUserResults(CommandStep step)
    {
      if(false == this.IsMyFrameActive)
      {
        // Results go to the handler that started the step, since it holds the pending editor
        // command.
        return this.ActiveFrame.View3DCommandHandler.CommandStepUserResults(step);
      }

      if(this.currentCommand == LocalCommands.BookmarkEditor)
        {
        // Saves the editor's grid, detaches it from the projection view, drops the bookmark cache
        // so edited names show in the slots, and goes idle.
        ProjectionBookmarkEditor.SavePropertyGridStyle(step);
        ProjectionBookmarkEditor.CurrentProjectionView = null;
        bookmarkCommandRef = null;
        this.currentCommand = LocalCommands.NoCommand;
        }

      // Never asks for the command to be aborted.
      return false;

    }

    /// <summary>
    /// Provide a name for this Objects type context.
    /// </summary>
    /// <returns>The name for this object.</returns>
    public override string GetFriendlyName()
    {
      // Localized "View" text from the string table.
      return Strings.Text(Strings.ID.View);
    }

    #endregion
  }
}

using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Daldaren.ServiceManager.CommonCommands.DrawingBufferMods
{
  /// <summary>
  /// Rescales scalable text in elevation views so it reaches a target point size after the view is
  /// fitted to its content.
  /// </summary>
  class ScalableTextDrawingModifications
  {
    #region Constants

    /// <summary>
    /// The minimum clapaliby size for text scale values.
    /// </summary>
    const float ElevationAutoSizeTextMinScale = 0.001f;

    /// <summary>
    /// The maximum capaliby size for text scale values.
    /// </summary>
    const float ElevationAutoSizeTextMaxScale = 1000f;

    #endregion  /* Constants */

    #region Fields

    /// <summary>
    /// The entity manager.
    /// </summary>
    private EntityManagerBase manager;

    /// <summary>
    /// Workspace to keep track of every instance of a viewed entity.
    /// </summary>
    /// <remarks>
    /// Key:      Entity ID
    /// Value:    Workspace
    /// </remarks>
    private Dictionary<Guid, ViewedEntityBestFitScale> trackedViewEntities;

    #endregion  /* Fields */

    #region Properties

    /// <summary>
    /// JobPortal object from EntityManagerBase.
    /// </summary>
    private IJobPortalEx JobPortal => manager.JobPortal;

    /// <summary>
    /// Indicates whether the auto-size text is enabled.
    /// </summary>
    private bool IsAutoSizeTextEnable
    {
      get
      {
        return ( LormeNix.DisplayProperties.ProgramSettings.ViewProperties.ElevationAutoSizeTextForBestFit );
      }
    }

    #endregion  /* Properties */

    #region Construction & Destruction

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="parentManager">The current entity manager.</param>
    public ScalableTextDrawingModifications( EntityManagerBase parentManager )
    {
      this.manager = parentManager;

      this.trackedViewEntities = new Dictionary<Guid, ViewedEntityBestFitScale>();
    }

    #endregion  /* Construction & Destruction */

    #region Methods

    #region Event Handlers

    /// <summary>
    /// Setup anything we need at this point.
    /// </summary>
    /// <param name="viewRouter">View Router.</param>
    /// <param name="viewedEntity">Viewed Entity.</param>
    public void ViewIsOpening( IViewRouterEx viewRouter, object viewedEntity )
    {
    }

    public void ViewIsClosing(ViewIsClosingArgs args)
    {
      // Tracked data is only created while the feature is enabled, so nothing needs removing
      // otherwise.
      if ( this.IsAutoSizeTextEnable == false )
      {
        // do not modify anything if feature is not enabled.
        return;
      }

      if ( args.ViewType == ViewType.Elevation )
      {
        if ( args.ViewedEntity is IEntity viewEntity )
        {
          var viewedEntityGuid = viewEntity.ID;

          // remove no-longer-needed workspace
          this.trackedViewEntities.Remove( viewedEntityGuid );
        }
      }
    }

    /// <summary>
    /// Setup anything we need at this point.
    /// </summary>
    /// <param name="args">View change arguments.</param>
    public void ViewIsChanging( ViewChangedEventArgs args )
    {
    }

    /// <summary>
    /// The point when the buffer may make any changes before hitting the drawing and/or caching strategies.
    /// </summary>
    /// <param name="token">Entity change token.</param>
    /// <param name="args">Drawing buffer callback argument.</param>
    public void LateModifyDrawingBuffer(IEntityChangeToken token, DrawingBufferArgs args)
    {
      if (IsAutoSizeTextEnable == false)
      {
        // do not modify anything if feature is not enabled.
        return;
      }

      if (args.DrawingFlags != DrawingBufferContextFlags.None)
      {
        // this not going to be actual for drawing because this function calls twice:
        // at DXBuffer conversion flow and at specific purposes code like mask calc, bounds calc, etc.
        // in a perfect world this function should be called only once from job related drawing code
        // (i.e. update buffer code in EntityManager), not anywhere else!
        return;
      }

      if (token.ViewType != ViewType.Elevation)
      {
        // there is no need update buffer for embedded entity (i.e. in option review)
        // after it was added to SelectionSet at first time (there was in "Select Preview Option",
        // now there is "Build Review Grid" command). So, ignore late buffer modification for
        // option combined in review (this behavior looks normal)
        return;
      }

      var currentView = JobPortal?.CurrentView as IViewRouterEx;
      var view = currentView?.ViewedEntity as IEntity;

      if (currentView == null || view == null)
      {
        return;
      }

      var viewedEntityGuid = currentView.ViewedEntityID;

      // Only the buffer of the viewed entity itself computes and stores the best fit; other
      // entities reuse the stored value.
      if (view == token.EntityChanged)
      {
        // Initial plan view setup (including things like what buildings are shown, for example)

        // grab the primitives to be contained in our view.
        var viewPrimitives = token.PrimitiveBuffer.Primitives;

        // Reset and remove any adjustments if we need to.
        AdjustBufferScalablePrimitives(viewPrimitives, 1.0f, false);

        var visibilityChecker = currentView.ViewVisibilityChecker;

        // A checker with an empty mask would hide everything and give empty bounds, so one is
        // built from the job switches.
        if (visibilityChecker.OverallMask == Mask.Zero)
        {
          var jobSwitches = currentView.GetJobVisibilitySwitches(currentView.ViewType);
          jobSwitches.ViewType = currentView.ViewType;
          visibilityChecker = new VisibilityChecker(jobSwitches, new EntityVisibilitySwitches());
        }

        BoundsUtilities.MasterViewWorldBounds(viewPrimitives, visibilityChecker, out var bounds);

        var bestFitScale = CalculateViewBestFitScale(currentView.View as IView, bounds);

        // Zero means the view is not graphical or the fit failed; nothing is stored or scaled
        // then.
        if (bestFitScale > 0.0f)
        {
          var viewedObjectName = GetViewedObjectName(currentView);

          // create viewport best fit boundary
          var viewBestFitScale = new ViewedEntityBestFitScale(bestFitScale, bounds, viewedObjectName);

          // and add or update into collection
          trackedViewEntities[viewedEntityGuid] = viewBestFitScale;

          // If we made it this far, let's make some changes...

          AdjustBufferScalablePrimitives(token.PrimitiveBuffer.Primitives, bestFitScale, true);
        }
      }
      else
      {
        // Presumably the view has already been initialized, so grab the latest view best fit measurements.
        if (trackedViewEntities.TryGetValue(viewedEntityGuid, out ViewedEntityBestFitScale viewBestFit))
        {
          AdjustBufferScalablePrimitives(token.PrimitiveBuffer.Primitives, viewBestFit.BestFitScale, true);
        }
      }
    }

    public Type[] BufferTypesToLateModify => new Type[] { typeof(IDraw) };

    #endregion  /* Event Handlers */

    /// <summary>
    /// Get the name of the viewed entity.
    /// </summary>
    /// <param name="viewRouter">View Router.</param>
    /// <returns>Returns the name of the view for the viewed entity.</returns>
    private string GetViewedObjectName( IViewRouter viewRouter )
    {
      if (viewRouter == null || viewRouter.ViewedEntity == null)
        return null;

      var viewDetails = viewRouter.CreateViewDetails();
      
      return viewDetails.ObjectTypeName + "-" + viewDetails.ObjectName;
    }

    /// <summary>
    /// Calculate the view best fit scale factor.
    /// </summary>
    /// <param name="view">Current view.</param>
    /// <param name="currentBufferBounds">Current buffer bounds.</param>
    /// <returns>Returns the new view best fit scale.</returns>
    private float CalculateViewBestFitScale( IView view, RectangleF currentBufferBounds )
    {
      var results = 0.0f;
      if( view is  IGraphicalView graphicalView)
        results = DrawingUtilities.GetBestFitScale(graphicalView.GetViewInformation().ViewBounds.Size, currentBufferBounds.Size);

      return results;
    }

    /// <summary>
    /// Adjust the primitive buffer to the desired scalable text sizing.
    /// </summary>
    /// <param name="primitiveBuffer">Primitive buffer of the view.</param>
    /// <param name="viewBestFitScale">View best fit scale value.</param>
    /// <param name="enableWorldScaling">Flag indicating whether to scale up/down based on view scale, or else reset.</param>
    private void AdjustBufferScalablePrimitives( PrimitiveBuffer primitiveBuffer, float viewBestFitScale, bool enableWorldScaling )
    {
      var targetTextSize = LormeNix.DisplayProperties.ProgramSettings.ViewProperties.ElevationAutoSizeTextTargetPointSize;

      foreach ( var primitive in primitiveBuffer.GetAllPrimitivesOfType<Primitive>( true ) )
      {
        // Adjust find anthing scalable in our view.
        switch ( primitive )
        {

          case ScalableTextString scalableTextString:
            AdjustScalableTextString( scalableTextString, viewBestFitScale, targetTextSize, enableWorldScaling );
            break;

          // will catch results from the Output-->Multiple coordinates option 
          case MultiLineScalableTextString multiLineScalableTextString:
            foreach (var texti in multiLineScalableTextString.TextStrings.OfType<ScalableTextString>())
            {
              AdjustScalableTextString(texti, viewBestFitScale, targetTextSize, enableWorldScaling);
            }
            break;

          // can potentially also catch raster images (for elevation details usually)
          case TransformedGroupPrimitive scalableTransformGroup:
            AdjustScalableTransformGroup( scalableTransformGroup, viewBestFitScale, targetTextSize, enableWorldScaling );
            break;

        }

      }
    }

    /// <summary>
    /// Calculate the adjusted scale for the specified text size.
    /// </summary>
    /// <param name="sourceTextSize">Source text size in points.</param>
    /// <param name="targetTextSize">Target text size in points.</param>
    /// <returns>Returns the the calculated adjusted scale.</returns>
    private float CalculateAdjustedTextScale( float sourceTextSize, float targetTextSize )
    {
      // For target 12 and source 24 the scale is 0.5; a source of zero gives infinity, clamped to
      // 1000.
      return DrawingUtilities.Clamp(
        targetTextSize / sourceTextSize,
        ElevationAutoSizeTextMinScale,
        ElevationAutoSizeTextMaxScale );
    }

    /// <summary>
    /// Adjust the specifed scalable text string with the desired view best fit scale.
    /// </summary>
    /// <param name="scalableTextString">Text string primitive.</param>
    /// <param name="bestFitScale">View best fit scale.</param>
    /// <param name="targetTextSize">Target view best fit size, in points.</param>
    /// <param name="enableScaling">Enable the drawing buffer to handle the scaling for auto-size-ing the text elements within the scalable primitive.</param>
    private void AdjustScalableTextString( ScalableTextString scalableTextString, float bestFitScale, float targetTextSize, bool enableScaling )
    {
      // Do not change size of Note text. Appears that it was always intended to exclude Notes from the best fit feature because they are always scalable.
      // Best fit is all based when textString is NOT within Note and is NOT caption.
      if (scalableTextString.ScalableType == ScaleTextTypes.EmbeddedString)
      {
        return;
      }

      if (enableScaling)
      {
        // Height times best-fit scale gives the on-screen size the text would have without
        // adjustment.
        var sourceTextSize = scalableTextString.Height * bestFitScale;

        var worldScale = CalculateAdjustedTextScale( sourceTextSize, targetTextSize );

        scalableTextString.ScaleDisplayType = ScaleDisplayType.WorldUnit;
        scalableTextString.WorldUnitScale = worldScale;
      }
      else
      {
        // Resetting restores the default display so a later pass starts from unscaled text.
        scalableTextString.ScaleDisplayType = ScaleDisplayType.Default;
        scalableTextString.WorldUnitScale = 1.0f;
      }
    }

    /// <summary>
    /// Adjust the specified scalable transform group primitive with the desired view best fit scale.
    /// </summary>
    /// <param name="scalableTransformGroup">Transform group of primitives.</param>
    /// <param name="bestFitScale">View best fit scale.</param>
    /// <param name="targetTextSize">Target view best fit size, in points.</param>
    /// <param name="enableScaling">Enable the drawing buffer to handle the scaling for auto-size-ing the text elements within the scalable primitive.</param>
    private void AdjustScalableTransformGroup( TransformedGroupPrimitive scalableTransformGroup, float bestFitScale, float targetTextSize, bool enableScaling )
    {
      // A zero base size would divide by zero, so such groups are left unscaled.
      if( scalableTransformGroup.AutoScaleType == TransformedGroupAutoScaleType.None ||
        scalableTransformGroup.AutoScaleBaseSize == 0.0f )
      {
        return;
      }

      if ( enableScaling )
      {
        var sourceTextSize = scalableTransformGroup.AutoScaleBaseSize * bestFitScale;
        var worldScale = CalculateAdjustedTextScale( sourceTextSize, targetTextSize );

        scalableTransformGroup.Scale = worldScale;
      }
      else
      {
        scalableTransformGroup.Scale = 1.0f;
      }
    }

    #endregion  /* Methods */

    private class ViewedEntityBestFitScale
    {
      /// <summary>
      /// Empty object instance.
      /// </summary>
      public static readonly ViewedEntityBestFitScale Empty = new ViewedEntityBestFitScale( 0.0f, RectangleF.Empty, string.Empty );

      /// <summary>
      /// The view best fit scale value. (e.g. 2.36192165)
      /// </summary>
      public float BestFitScale { get; }

      /// <summary>
      /// The entity bounds calculated when the view initialized. (e.g. [ 0, 0, 60, 28.5 ] )
      /// </summary>
      public RectangleF BufferWorldBounds { get; }

      /// <summary>
      /// The view name.
      /// </summary>
      public string ViewName { get; }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="initialBestFitScale">Best fit scale value.</param>
      /// <param name="currentBufferBounds">Bot fit buffer bounds.</param>
      /// <param name="displayName">Name of the view.</param>
      public ViewedEntityBestFitScale( float initialBestFitScale, RectangleF currentBufferBounds, string displayName )
      {
        this.BestFitScale = initialBestFitScale;
        this.BufferWorldBounds = currentBufferBounds;
        this.ViewName = displayName;
      }

      /// <summary>
      /// Debug string.
      /// </summary>
      /// <returns>Returns the debug string.</returns>
      public override string ToString()
      {
        return string.Format( "Best-Fit Scale: {0} - View Name: \"{1}\" - Bounds: {2}", BestFitScale, ViewName, BufferWorldBounds );
      }
    }
  }
}

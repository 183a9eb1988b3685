/*
 * Finds hanger connectors for a connector geometry by turning it into hanger search parameters,
 * querying a lazily created selector SearchEngine, and wrapping each supported result in a
 * ConnectorDesignOutput. DesignEngineValid decides whether this engine applies: it needs the UK
 * regional configuration, and it rejects bearings whose supporter or supported member has the
 * MT_HEADER or MT_TRUSS structure type. While design tracing is active, failures and rejected
 * products are collected as notes and written as one trace element at the end of DesignConnector.
 * Each instance tries to load the engine only once.
 */
namespace LormeNix.ConnectionDesign.Daltato.EU {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using Lormenix.Design.Utilities;
  using LormeNix.Foundation.Utilities.Xml;
  using ControlData = Daldaren.ServiceInterfaces.ControlData;
  using IConnectorDesignEngine = Daldaren.ServiceInterfaces.IConnectorDesignEngine;
  using IConnectorDesignEngineOutput = Daldaren.ServiceInterfaces.IConnectorDesignEngineOutput;
  using IConnectorGeom = Daldaren.ServiceInterfaces.IConnectorGeom;
  using IJobPortalEx = Daldaren.ServiceInterfaces.IJobPortalEx;
  using IStructural = Daldaren.ServiceInterfaces.IStructural;
  using ProgramConfiguration = Daldaren.Utilities.ProgramConfiguration;
  using RegionalConfiguration = Daldaren.Utilities.RegionalConfiguration;
  using StructuralType = Daldaren.ServiceInterfaces.StructuralType;

  /// <summary>
  /// UK connector engine: it only runs when the regional configuration is DALTATO UK, and it wraps the
  /// supplier selector engine.
  /// </summary>
  internal class ConnectorEngine : IConnectorDesignEngine {
    /// <summary>
    /// Returns true when the selector found at least one spec. designEngineOutput stays null when
    /// connectorGeom or the search parameters are null or the search fails; otherwise it is a list
    /// with one output per supported spec that could be built.
    /// </summary>
    public bool DesignConnector( IConnectorGeom connectorGeom, ControlData controlData, IJobPortalEx jobPortal, out IList<IConnectorDesignEngineOutput> designEngineOutput ) {
      var result = false;
      designEngineOutput = null;

      // Has DesignTrace logging been turned on?
      List<string> notes = null;
      // notes stays null unless tracing is on, which makes every AddTraceNote call a no-op and
      // skips the final trace element.
      if( DesignTraceBuilder.IsTracingActive )
        notes = new List<string>();

      if( connectorGeom != null ) {
        // Setup a Hanger Search based upon a Connector Geom from Daldaren.
        var hangerSearchParameters = HangerSearchParametersFactory.CreateInstance( jobPortal, connectorGeom, controlData );

        if( hangerSearchParameters != null ) {
          // Use the hangerSearchParameters to do a Hanger Search.
          Simpson.Product.EUCS.SelectorEngine.EUCSConnectorSchema.ConnectorSpec[] connectorSpecs;
          try {
            // Any exception is caught here, including the one raised when Engine returns null
            // because the install folder is missing. Its message and stack trace become trace
            // notes, and the method returns false.
            connectorSpecs = this.Engine.GetJoistConnectors( hangerSearchParameters );
          } catch( Exception exception ) {
            connectorSpecs = null;
            AddTraceNote( notes, "DALTATO - EU Design Engine Crash" );
            AddTraceNote( notes, exception.Message );
            AddTraceNote( notes, exception.StackTrace );
          }

          // This is set from the selector's raw result before filtering, so a run where every spec
          // is rejected below still returns true with an empty list.
          result = connectorSpecs != null && connectorSpecs.Length != 0;

          if( result ) // matching hanger found?
            {
            // The Engine.GetJoistConnectors returns an array
            // of ConnectorSpec objects. We will want the visitor to be
            // able to create ConnectorDesignOutput from each connector design
            // returned from the Connectors.
            designEngineOutput = new List<IConnectorDesignEngineOutput>();
            foreach( var connectorSpec in connectorSpecs ) {
              // Specs of unsupported product types are skipped here, with a trace note naming the
              // model and its type.
              if( IsExternalSolutionSupported( connectorSpec, notes ) ) {
                IConnectorDesignEngineOutput engineOutput = null;
                try {
                  // An ArgumentException from the constructor drops just this spec and records its
                  // model in the notes; any other exception propagates out of DesignConnector.
                  engineOutput = new ConnectorDesignOutput( connectorGeom, connectorSpec, jobPortal );
                } catch( ArgumentException exception ) {
                  engineOutput = null;
                  AddTraceNote( notes, string.Format( "Unable to find '{0}' connector product in materials database.\n{1}", connectorSpec.Model, exception.Message ) );
                  continue;
                }

                if( engineOutput != null ) {
                  designEngineOutput.Add( engineOutput );

                  // Add to the design trace (if enabled)...
                  if( DesignTraceBuilder.IsTracingActive ) {
                    // When tracing is on, each accepted output is also written to the trace as
                    // XML, separately from the notes list.
                    var xmlRepresentationBuilder = new XmlRepresentationBuilder();
                    var element = xmlRepresentationBuilder.CreateElement( "DALTATO_UK_Connector_Design_Output", engineOutput );
                    DesignTraceBuilder.AddTraceElement( element );
                  }
                }
              }
            }
          } else
            AddTraceNote( notes, "No Solutions returned from EU Connector Selector!!!!" );
        }
      }

      // The Count check keeps a traced run with no errors from writing an empty error element.
      if( notes != null && notes.Count > 0 )
        DesignTraceBuilder.AddTraceElement( "Errors_During_Call_To_EU_DALTATO_Connector_Engine", notes );

      return result;
    }

    /// <summary>
    /// Accepts only the Punched, Angle and VSC product types; a null spec returns false without a
    /// note.
    /// </summary>
    private static bool IsExternalSolutionSupported(Simpson.Product.EUCS.SelectorEngine.EUCSConnectorSchema.ConnectorSpec connectorSpec, List<string> notes) {
      if( connectorSpec != null ) {
        switch( connectorSpec.ProductType ) {
          case Simpson.Product.EUCS.SelectorEngine.EUCSConnectorSchema.ConnectorProductType.Punched:
          case Simpson.Product.EUCS.SelectorEngine.EUCSConnectorSchema.ConnectorProductType.Angle:
          case Simpson.Product.EUCS.SelectorEngine.EUCSConnectorSchema.ConnectorProductType.VSC:
          return true;
          default:
          AddTraceNote( notes, string.Format( "Structure does not support {0} because it's ProductType = {1}", connectorSpec.Model, System.Enum.GetName( connectorSpec.ProductType.GetType() , connectorSpec.ProductType ) ) );
          return false;
        }
      }
      return false;
    }

    private static void AddTraceNote( List<string> notes, string note ) {
      if( notes != null )
        notes.Add( note );
    }

    public bool DesignEngineValid( IConnectorGeom connectorGeom, ControlData controlData ) {
      bool result = false;

      if( this.IsCurrentRegionValid() ) {
        // Only the first bearing is examined, so connectorGeom must be non-null with at least one
        // bearing, or this line throws.
        var bearing = connectorGeom.MyBearings[0];
        result = DesignEngineSupportsStructureType( bearing.ISupporter )
              && DesignEngineSupportsStructureType( bearing.ISupported );
      }

      return result;
    }

    /// <summary>
    /// Every structure type except MT_HEADER and MT_TRUSS is accepted, and both ends of the bearing
    /// must pass.
    /// </summary>
    private static bool DesignEngineSupportsStructureType( IStructural structural ) {
      StructuralType st = structural.StructureType;
      switch( st ) {
        case StructuralType.MT_HEADER:
        case StructuralType.MT_TRUSS:
        return false;
        default:
        return true;
      }
    }

    public bool IsCurrentRegionValid() {
      return ProgramConfiguration.Settings.Configuration == RegionalConfiguration.CFG_DALTATO_UK;
    }

    /// <summary>
    /// The selector's install folder, relative to the application base directory; the trailing
    /// separator is trimmed before the existence check.
    /// </summary>
    private const string EnginePath = @"Hangers\Simpson";
    private Simpson.Product.EUCS.SelectorEngine.SearchEngine engine;
    private Simpson.Product.EUCS.SelectorEngine.SearchEngine Engine {
      get {
        // The flag and the engine are both per instance, so each instance tries the load once.
        if( !attemptedEngineLoad && this.engine == null ) {
          attemptedEngineLoad = true;
          var enginePath = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, EnginePath );
          enginePath = enginePath.TrimEnd( '\\' );
          // The flag is already set when the folder is missing, so later reads on this instance
          // return null without checking the disk again.
          if( !Directory.Exists( enginePath ) ) {
            return null;
          }

          this.engine = new Simpson.Product.EUCS.SelectorEngine.SearchEngine();
        }

        return this.engine;
      }
    }

    public override string ToString() {
      return "DALTATO UK";
    }

    private bool attemptedEngineLoad;
  }
}

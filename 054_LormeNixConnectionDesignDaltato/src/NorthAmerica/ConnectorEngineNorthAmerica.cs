/*
 * Shared North American connector engine. It decides whether a connection can be designed, then
 * builds the engine input, requests solutions through ConnectorEnginePlatformHelper, and converts
 * each solution into a design output. Subclasses supply the input factory and the design method
 * code. The platform helper holds static state, including the current design method and the engine
 * assembly. Both IsDesignMethodValid and DesignConnector re-initialise it, so a validity check can
 * switch the helper's method. Exceptions raised while creating input or solutions are recorded as
 * trace notes, and the call then reports no results.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Lormenix.Design.Utilities;
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.Foundation.Utilities.Xml;
    using Daldaren;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Utilities;
    using Units = Daldaren.Shared.Units;

    internal abstract class ConnectorEngineNorthAmerica : IConnectorDesignEngine
    {
        /// <summary>
        /// Gets a <see cref="InputDataValuesFactoryNorthAmerica"/> instance.
        /// </summary>
        protected abstract InputDataValuesFactoryNorthAmerica InputDataValuesFactory { get; }

        /// <summary>
        /// Gets the daltato framework code corresponding to the current execution branch.
        /// </summary>
        protected abstract ConnectorDesignMethod ConnectorDesignMethod { get; }

        /// <summary>
        /// A method counts as valid only when it equals this engine's code. When it does but the
        /// helper is set to a different method, the helper is re-initialised as a side effect.
        /// </summary>
        private bool IsDesignMethodValid(ConnectorDesignMethod designMethod)
        {
            var isValid = designMethod == this.ConnectorDesignMethod;
            if (isValid && designMethod != ConnectorEnginePlatformHelper.DesignMethod)
            {
                ConnectorEnginePlatformHelper.Init(designMethod);
            }

            return isValid;
        }

        /// <summary>
        /// Determines whether the current country setting supports North American Simpson AutoIQ connectors.
        /// </summary>
        /// <returns><see langword="true"/> if it does; otherwise <see langword="false"/>.</returns>
        public bool IsCurrentRegionValid()
        {
            // USA and Canada are both accepted by every subclass. The design method code is what
            // separates the two engines.
            return ProgramConfiguration.Settings.Configuration == LormeNix.Settings.Configuration.USA
           || ProgramConfiguration.Settings.Configuration == LormeNix.Settings.Configuration.Canada;
        }

        /// <summary>
        /// A null list means tracing is off, so the note is dropped.
        /// </summary>
        protected static void AddTraceNote(List<string> notes, string note)
        {
            if (notes != null)
            {
                notes.Add(note);
            }
        }

        public bool DesignConnector(IConnectorGeom connectorGeom, ControlData controlData, IJobPortalEx jobPortal, out IList<IConnectorDesignEngineOutput> designEngineOutputList)
        {
            // The helper is initialised on every call from the control data, whether or not it
            // already holds that method.
            ConnectorEnginePlatformHelper.Init(controlData.ConnDesignMethod);
            // The output list is created up front, so the out parameter is non-null even when
            // every step fails.
            designEngineOutputList = new List<IConnectorDesignEngineOutput>();

            IEnumerable<OutputDataValues> designSolutions;
            try
            {
                // An engine type or member that is not found throws here and is traced below.
                var inputDataValues = this.InputDataValuesFactory.CreateInstance(jobPortal, connectorGeom, controlData);

                // The input values are written into the trace as XML, tagged with the engine
                // assembly name, only while tracing is active.
                if (DesignTraceBuilder.IsTracingActive)
                {
                    var xmlBuilder = new XmlRepresentationBuilder();
                    var element = xmlBuilder.CreateElement("InputData", inputDataValues);
                    element.SetAttributeValue("DLL", ConnectorEnginePlatformHelper.AssemblyName);
                    DesignTraceBuilder.AddTraceElement(element);
                }

                // This cast requires the concrete ConnectorGeom type. Any other implementation
                // throws here, and the catch below handles it.
                var connectorSolutionType = SolutionTypes((Daldaren.ServiceManager.ConnectorGeom)connectorGeom, controlData);
                designSolutions = ConnectorEnginePlatformHelper.GetSolutions(inputDataValues, connectorSolutionType);
                // Only the first solution per ModelName is kept. ToArray materialises the
                // sequence, so errors from a lazy sequence surface inside this try block.
                designSolutions = designSolutions.DistinctBy(h => h.ModelName).ToArray();
            }
            catch (Exception e)
            {
                // Trace error info
                var errList = DesignTraceBuilder.IsTracingActive ? new List<string>() : null;

                // An empty solution set makes the conversion loop below a no-op.
                designSolutions = Enumerable.Empty<OutputDataValues>();
                var assemblyName = ConnectorEnginePlatformHelper.AssemblyName;
                // The inner exception is used when there is one, so classification and the message
                // reflect the wrapped error.
                var ex = e.InnerException ?? e;

                // The checks run in order and the first matching category decides the note.
                // Anything unrecognised is logged as a crash.
                if (ExceptionPlatformHelper.IsJoistException(ex))
                {
                    AddTraceNote(errList, string.Format("{0} cannot handle joist size. This is expected if the tops of the supporter and supported aren't flush.", assemblyName));
                }
                else if (ExceptionPlatformHelper.IsHeaderException(ex))
                {
                    AddTraceNote(errList, string.Format("{0} - Supporter size rejected by North American DALTATO Design Engine.", assemblyName));
                }
                else if (ExceptionPlatformHelper.IsGenericHangerException(ex))
                {
                    AddTraceNote(errList, string.Format("{0} - Invalid Data sent to North American Design Engine", assemblyName));
                }
                else
                {
                    AddTraceNote(errList, string.Format("{0} Design Engine Crash", assemblyName));
                }

                AddTraceNote(errList, ex.Message);
               
                DesignTraceBuilder.AddTraceElement("InputData_Errors", errList);
            }
            
            foreach (var solution in designSolutions)
            {
                // Each solution gets its own error list, which is allocated only while tracing.
                List<string> errList = DesignTraceBuilder.IsTracingActive? new List<string>() : null;
                IConnectorDesignEngineOutput output;

                try
                {
                    // DesignOutput throws ArgumentException when the model name has no matching
                    // material, so that solution is skipped. Exceptions of other types are not
                    // caught here.
                    output = DesignOutputFactory.CreateInstance(connectorGeom, solution, jobPortal);
                }
                catch (ArgumentException)
                {
                    output = null;

                    AddTraceNote(errList, string.Format("Unable to find '{0}' product in materials database.", solution.ModelName + solution.SpecialInfo));
                }

                if (output != null)
                {
                    designEngineOutputList.Add(output);
                }

                if (errList != null && errList.Count > 0)
                {
                    // The solution's own description is placed first, so the trace shows which
                    // solution failed.
                    errList.Insert(0, solution.ToString());
                    DesignTraceBuilder.AddTraceElement("Errors_Converting_Solution_From_Simpson_Into_Structure_Format", errList);
                }
            }

            // The method returns true only if at least one solution became an output.
            return designEngineOutputList.Count > 0;
        }

        /// <summary>
        /// Builds a flag set from the member extents. With tfTop = tbTop and an offset other than
        /// OTHER, TopFlange is set. If tbTop ≤ tfTop and tbBot ≥ tfBot (within tolerance) and the
        /// supporter is not a wall, FaceMount is added. With the OTHER offset, top flange is
        /// skipped and a face-mount fit sets Reversed instead.
        /// </summary>
        private static ConnectorSolutionType SolutionTypes(Daldaren.ServiceManager.ConnectorGeom connectorGeom, ControlData controlData)
        {
            var solutionType = ConnectorSolutionType.Undefined;

            // Only the first supported structure is considered.
            var supported = connectorGeom.Supported.Cast<SupportedStructure>().FirstOrDefault();
            var supporter = connectorGeom.Supporter;

            if (supported == null || supporter == null)
                return solutionType; // bypassing the most egregious of offence

            float tfTop, tfBot, tbTop, tbBot;
            // tfTop/tfBot and tbTop/tbBot are the vertical extents that the flag tests compare.
            Daldaren.ServiceManager.ConnectorGeom.FindMemberExtentsAtConnection(supporter, supported, out tfTop, out tfBot, out tbTop, out tbBot);

            var offset = controlData.FlangeOffset == FLANGE_OFFSET.OTHER;

            if (!offset)
            {
                // top-flange
                var tfTopFlandgeMount = Math.Abs(tfTop - tbTop) < Units.ToleranceDistance;

                if (tfTopFlandgeMount)
                    solutionType |= ConnectorSolutionType.TopFlange;
            }

            // This wall test reads the first bearing's supporter, not the supporter variable
            // above.
            if (!StructuralUtilities.IsWall(connectorGeom.MyBearings[0].ISupporter))
            {
                // face mount
                var faceMount = tbTop <= tfTop + Units.ToleranceDistance && tbBot >= tfBot - Units.ToleranceDistance;

                if (faceMount)
                {
                    if (offset)
                        solutionType |= ConnectorSolutionType.Reversed;
                    else
                        solutionType |= ConnectorSolutionType.FaceMount;
                }
            }

            return solutionType;
        }

        /// <summary>
        /// Checks run in order: region, then design method (which may re-initialise the helper),
        /// then assembly presence. After that come the first bearing's supporter and supported
        /// types, and finally a defined solution type.
        /// </summary>
        public virtual bool DesignEngineValid(IConnectorGeom connectorGeom, ControlData controlData)
        {
            // this region also applicable for US setting
            if (this.IsCurrentRegionValid() && this.IsDesignMethodValid(controlData.ConnDesignMethod) && ConnectorEnginePlatformHelper.DaltatoHangerAssembly != null)
            {
                var bearing = connectorGeom.MyBearings[0];
                if (!DesignEngineSupportsStructureType(bearing.ISupporter))
                {
                    return false;
                }

                if (!DesignEngineSupportsStructureType(bearing.ISupported))
                {
                    return false;
                }

                var solution = SolutionTypes((Daldaren.ServiceManager.ConnectorGeom)connectorGeom, controlData);

                if (solution == ConnectorSolutionType.Undefined)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Trusses that expose member problems, hip end trimmers and stud walls are excluded. Every
        /// other structure type is accepted.
        /// </summary>
        private static bool DesignEngineSupportsStructureType(IStructural structural)
        {
            if (structural is IExposesMemberProblemTruss)
            {
                return false;
            }

            if (structural.StructureType == StructuralType.HipEndTrimmer)
            {
                return false;
            }

            if (structural.StructureType == StructuralType.Studwall)
            {
                return false;
            }

            return true;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Analysis;
using LormeNix.DisplayProperties;
using LormeNix.LoadingDefinitions;
using LormeNix.Structure.SingleMemberAnalysis;
using Lormenix.Design;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    /// <summary>
    /// Static utility class for supporting the design of fully supported members.
    /// </summary>
    internal static class FullySupportedMemberDesign
    {
        /// <summary>
        /// Method to design a fully supported member and create the stub framed solution.
        /// </summary>
        /// <param name="payload">Member payload</param>
        /// <param name="designStandard">Indicator for which design standard to apply</param>
        /// <param name="solutionBuilder">Builder that collects the member design solution.</param>
        /// <returns>The member design solution.</returns>
        internal static MemberDesignSolution DesignMember(IHorizontalMemberPayload payload, DesignStandard designStandard, 
            SolutionBuilder solutionBuilder)
        {
            // The false argument is handed to the parameters constructor unchanged.
            var designParameters = new HorizontalMemberDesignParameters(payload, designStandard, false);
            // Without a provider nothing can be designed, so an empty solution is returned instead
            // of throwing.
            if (designParameters.Provider == null)
            {
                return solutionBuilder.CreateMemberDesignSolution();
            }

            // Slope is compared in radians; anything steeper than PI/4 (45 degrees) stops the
            // design, and only the slope note is returned.
            if(designParameters.Slope > Math.PI / 4)
            {
                solutionBuilder.AddNote(DesignEngine.AllowedSlopeExceededNote);
                return solutionBuilder.CreateMemberDesignSolution();
            }

            // The support, capacity and hole utilities are built once and shared by every
            // candidate product, so they must not depend on which product is being checked.
            SupportSolutionUtility supportSolutionUtility = MemberDesignUtilities.GetSupportSolutionUtility(payload, designParameters, designStandard);
            LoadCapacityUtility capacityUtility = LoadCapacityUtility.DevelopConsiderationsOverEntireMember(
                payload, designParameters.Provider, designStandard);
            HoleDesignUtility holeUtility = new HoleDesignUtility(payload, payload.Supports);
            // A single builder is reused for every product. Notes and settings added for one
            // product are only cleared if CreateSolution resets them.
            HorizontalCapacitySolutionBuilder builder = new HorizontalCapacitySolutionBuilder();

            // The default product is designed first, so it comes before the alternatives in the
            // solution.
            solutionBuilder.AddProductDesignSolution(CreateCapacitySolution(designParameters, designParameters.DefaultProperties,
                supportSolutionUtility, builder, capacityUtility, holeUtility, payload));

            foreach (IProduct productConsidered in payload.ConsiderList)
            {
                // Products are compared by reference, so a separate but equal instance of the
                // default product would be designed a second time.
                if (productConsidered == designParameters.DefaultProperties.Product)
                {
                    // Already did this one
                    continue;
                }

                ProductProperties properties = ProductProperties.NewInstance(productConsidered, payload);
                solutionBuilder.AddProductDesignSolution(CreateCapacitySolution(designParameters,
                    properties, supportSolutionUtility, builder, capacityUtility, holeUtility, payload));
            }

            return solutionBuilder.CreateMemberDesignSolution();
        }

        /// <summary>
        /// Method to determine the amount of capacity with a certain product with no regards to bolts
        /// or ldf.
        /// </summary>
        /// <param name="designParameters">Generic design parameters for header design.</param>
        /// <param name="productProperties">The specific product to design with</param>
        /// <param name="supportSolutionUtility">Utility to calculate the support solution data</param>
        /// <param name="builder">Builder that is used to collect the solution.</param>
        /// <param name="capacityConsiderations">What key load capacity parameters to use</param>
        /// <param name="holeUtility">Utility to help with human hole related considerations</param>
        /// <param name="payload">The loading payload</param>
        /// <returns>The design solution completed within the builder element.</returns>
        private static HorizontalCapacitySolution CreateCapacitySolution(HorizontalMemberDesignParameters designParameters, 
            ProductProperties productProperties, SupportSolutionUtility supportSolutionUtility, 
            HorizontalCapacitySolutionBuilder builder, LoadCapacityUtility capacityConsiderations, HoleDesignUtility holeUtility,
            IHorizontalMemberPayload payload)
        {
            // The explicit == true makes the check also work if ApplyGarageFloorLoad is a nullable
            // bool, where null then means false.
            if (payload.Performance.ApplyGarageFloorLoad == true)
            {
                builder.AddNote(DesignEngine.GarageFloorLoadWarning);
            }

            builder.SetProduct(productProperties.Product);
            bool isMainProduct = productProperties.Product == designParameters.DefaultProperties.Product;

            if (productProperties.Plies > 1)
            {
                builder.AddNote(DesignEngine.PlyConnectorWarning);
            }

            // The shear and moment ratios to the default product scale the reactions and capacity
            // information below, so every candidate is judged against the same loading.
            MemberDesignUtilities.GetRatiosToDefaultProduct(productProperties, designParameters.DefaultProperties, out float shearRatio, out float momentRatio);
            IEnumerable<ReactionForce> reactions = MemberDesignUtilities.GetMaxReactions(designParameters.Assembler, supportSolutionUtility.Identifiers.MaximumReactionAtLocations,
                designParameters.PassThruSupports , designParameters.HorizontalLength, designParameters.CosSlope, shearRatio, momentRatio).ToList();

            // Null reinforcement instances are passed in: no cantilever reinforcement is
            // considered for fully supported members.
            CantileverReinforcement topCantileverReinforcement = CantileverReinforcement.NullInstance();
            CantileverReinforcement bottomCantileverReinforcement = CantileverReinforcement.NullInstance();

            var memberCapacityInformation = supportSolutionUtility.GetMemberCapcityInformationFromSupportSolutions(
                payload, reactions, shearRatio, momentRatio, designParameters.ReactionFragments, topCantileverReinforcement,
                bottomCantileverReinforcement, designParameters);
            
            // The final flag tells the capacity step whether the CSA design standard is in use.
            capacityConsiderations.AddCriticalLoads(productProperties, builder, memberCapacityInformation, supportSolutionUtility.LoadDurationFactors, supportSolutionUtility.WfDead,
                (designParameters.DesignStandard is CsaDesignStandard));

            // Hole notes depend on whether this is the main product and whether the member counts
            // as sloped.
            holeUtility.AddHoleConsiderationNotes(productProperties, isMainProduct, FragmentUtility.IsSloped(designParameters.Slope), builder, null);
            builder.SetDesignCalculations(DesignEngine.SmdeDesignCalcs);
            return builder.CreateSolution();
        }
    }
}

/*
 * Explicitly implements the descriptive display interface for the Detail creation method on top of
 * EditDescriptiveDisplayData, to which the constructor passes the helper and display properties.
 * Through an IDescriptiveDisplayData reference it reports Detail as the method and offers no
 * shapes, templates, selected shape or variables. Every setter discards its value, so reads stay
 * the same after any write.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.DescriptiveTruss;

namespace Daldaren.Shared.DisplayProperties
{
    public class EditDetailDescriptiveDisplayData : EditDescriptiveDisplayData, IDescriptiveDisplayData
    {
        public EditDetailDescriptiveDisplayData(IDescriptiveTrussHelper helper, IDisplayProperties basicsDisplayProperties) :
            base(helper, basicsDisplayProperties)
        {
        }

        /// <summary>
        /// Fixed at Detail; the empty setter means a caller cannot switch this object to another
        /// creation method.
        /// </summary>
        DescriptiveCreationMethod IDescriptiveDisplayData.CreationMethod
        {
            get
            {
                return DescriptiveCreationMethod.Detail;
            }
            set
            {
                //do nothing
            }
        }

        IEnumerable<ITrussShapeIdentifier> IDescriptiveDisplayData.AvailableShapes
        {
            get
            {
                // Returns an empty sequence rather than null, so callers can enumerate it without
                // a null check.
                return Enumerable.Empty<ITrussShapeIdentifier>();
            }
        }

        IEnumerable<ITrussShapeIdentifier> IDescriptiveDisplayData.AvailableTemplates
        {
            get
            {
                return Enumerable.Empty<ITrussShapeIdentifier>();
            }
        }

        /// <summary>
        /// Always reads as null, so code reading the selection must handle a missing shape.
        /// </summary>
        ITrussShapeIdentifier IDescriptiveDisplayData.SelectedShapeIdentifier
        {
            get
            {
                return null;
            }
            set
            {
                //Detail does not support shapes, so we do nothing
            }
        }

        IEnumerable<DisplayVariableValueProperties> IDescriptiveDisplayData.Variables
        {
            get
            {
                return Enumerable.Empty<DisplayVariableValueProperties>();
            }
            // Assigned variables are dropped; the getter keeps returning an empty sequence.
            set
            {
            }
        }
    }
}

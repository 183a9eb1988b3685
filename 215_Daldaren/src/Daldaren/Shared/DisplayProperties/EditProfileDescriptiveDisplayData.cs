/*
 * Explicitly implements the descriptive display interface for profile editing on top of
 * EditDescriptiveDisplayData, to which the constructor passes the helper and display properties.
 * Through an IDescriptiveDisplayData reference it reports the Advanced creation method and exposes
 * empty shape, template and variable sequences and a null selected shape. Every setter ignores its
 * value, so the reported state never changes.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.DescriptiveTruss;

namespace Daldaren.Shared.DisplayProperties
{
    public class EditProfileDescriptiveDisplayData : EditDescriptiveDisplayData, IDescriptiveDisplayData
    {
        public EditProfileDescriptiveDisplayData(IDescriptiveTrussHelper helper, IDisplayProperties basicsDisplayProperties) :
            base(helper, basicsDisplayProperties)
        {
        }

        /// <summary>
        /// Profile editing maps to Advanced, not a separate value; the empty setter keeps that
        /// mapping fixed.
        /// </summary>
        DescriptiveCreationMethod IDescriptiveDisplayData.CreationMethod
        {
            get
            {
                return DescriptiveCreationMethod.Advanced;
            }
            set
            {
                //do nothing
            }
        }

        IEnumerable<ITrussShapeIdentifier> IDescriptiveDisplayData.AvailableShapes
        {
            // Returns an empty sequence rather than null, so callers can enumerate it safely.
            get
            {
                //Profile is Advanced method, no shapes
                return Enumerable.Empty<ITrussShapeIdentifier>();
            }
        }

        IEnumerable<ITrussShapeIdentifier> IDescriptiveDisplayData.AvailableTemplates
        {
            get
            {
                //Profile is Advanced method, no shapes and hence no templates.
                return Enumerable.Empty<ITrussShapeIdentifier>();
            }
        }

        /// <summary>
        /// Always null, so callers must handle a missing shape selection.
        /// </summary>
        ITrussShapeIdentifier IDescriptiveDisplayData.SelectedShapeIdentifier
        {
            get
            {
                return null;
            }
            set
            {
                //Profile does not support shapes, so we do nothing
            }
        }

        IEnumerable<DisplayVariableValueProperties> IDescriptiveDisplayData.Variables
        {
            get
            {
                return Enumerable.Empty<DisplayVariableValueProperties>();
            }
            // Assigned variables are discarded; reading Variables afterwards still yields an empty
            // sequence.
            set
            {
            }
        }
    }
}

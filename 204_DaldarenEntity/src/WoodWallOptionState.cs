/*
 * Holds the wood wall option state and restores it through .NET serialization, passing all stored
 * data to CommonWallOptionState. After deserialization it walks the recorded property changes in
 * Updates. It replaces each display property value of six known types with the result of that
 * type's static Intern method. The WoodWallModificationID values 100 to 102 name this class's
 * state modification events.
 */
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Entity
{
    /// <summary>
    /// Contains wood wall option state information.
    /// </summary>
    [Serializable]
    public partial class WoodWallOptionState : CommonWallOptionState
    {
        #region Protected Constructors
        /// <summary>WoodWallOption Constructor</summary>
        protected WoodWallOptionState()
        {  }
        #endregion

        #region Public Constructors
        /// <summary>wood wall option Constructor</summary>
        public WoodWallOptionState(IOptionModify entity):base(entity)
        { }
        #endregion
      
        #region Serialization

        /// <summary>
        /// GetObjectData WoodWall Option State
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // No fields of its own are written. All stored data comes from the base class, and the
            // matching deserialization constructor likewise only calls the base.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Protected constructor used by deserialization.
        /// </summary>
        protected WoodWallOptionState(SerializationInfo info, StreamingContext context) : base(info, context)
        {}

        /// <summary>
        /// called after object is deserialized
        /// </summary>
        /// <param name="sender"></param>
        public override void OnDeserialization(object sender)
        {
            // The base handling runs first, before the loop below reads this.Updates.
            base.OnDeserialization(sender);

            foreach (IOptionModifyData optionModifyData in this.Updates)
            {
                // The as cast yields null for any update that is not a property-change record, so
                // such entries are skipped and left unchanged.
                OptionModifyPropertyData optionModifyPropertyData = optionModifyData as OptionModifyPropertyData;
                if (optionModifyPropertyData != null)
                {
                    // Each value is tested against the types below in order, and only the first
                    // matching branch runs. A null value or any other type fails every is test and
                    // keeps its current value.
                    foreach (PropertyDetail propertyDetail in optionModifyPropertyData.PropertyChanges)
                    {
                        //display
                        if (propertyDetail.Value is PerWallPlateProperties)
                        {
                            // The result of Intern is written back into the same PropertyDetail,
                            // replacing the deserialized value.
                            propertyDetail.Value = PerWallPlateProperties.Intern((PerWallPlateProperties)propertyDetail.Value);
                        }
                        else if (propertyDetail.Value is AutomaticBlockingProperties)
                        {
                            propertyDetail.Value = AutomaticBlockingProperties.Intern((AutomaticBlockingProperties)propertyDetail.Value);
                        }
                        else if (propertyDetail.Value is SeamBlockingProperties)
                        {
                            propertyDetail.Value = SeamBlockingProperties.Intern((SeamBlockingProperties)propertyDetail.Value);
                        }
                        else if (propertyDetail.Value is TopPlateProperties)
                        {
                            propertyDetail.Value = TopPlateProperties.Intern((TopPlateProperties)propertyDetail.Value);
                        }
                        else if (propertyDetail.Value is BottomPlateProperties)
                        {
                            propertyDetail.Value = BottomPlateProperties.Intern((BottomPlateProperties)propertyDetail.Value);
                        }
                        else if (propertyDetail.Value is JunctionTemplateSelection)
                        {
                            // This is the last type checked, so any value not matched by this
                            // point is left as deserialized.
                            propertyDetail.Value = JunctionTemplateSelection.Intern((JunctionTemplateSelection)propertyDetail.Value);
                        }
                    }
                }
            }
        }
        #endregion
    }
}

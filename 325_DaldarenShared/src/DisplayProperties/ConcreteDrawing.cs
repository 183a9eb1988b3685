namespace Daldaren.Shared.DisplayProperties
{
    public abstract partial class DisplayLabelSettingsBase
    {
        /// <summary>
        /// The label template in its internal form (the tokens the label manager parses).
        /// </summary>
        public string InternalTemplate
        {
            get { return ContainedProps.Template; }
        }
    }
}

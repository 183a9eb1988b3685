namespace Daldaren.Shared.DisplayProperties
{
    public abstract partial class LabelSettingsBase
    {
        /// <summary>
        /// The template as stored (with internal tokens): the field behind Template, which the
        /// holdown label settings (part 310) set as their default.
        /// </summary>
        protected string internalTemplate
        {
            get { return tmpt; }
            set { tmpt = value; }
        }

        /// <summary>
        /// The size the label is drawn at; the holdown label's display copies it.
        /// </summary>
        public double Size { get; set; }
    }
}

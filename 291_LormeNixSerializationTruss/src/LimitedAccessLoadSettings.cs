/*
 * Holds limited access load settings as four nullable values: whether to apply to the full panel,
 * a load, a minimum height and a minimum width, with the numbers stored as double?.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class LimitedAccessLoadSettings
	{
		public LimitedAccessLoadSettings() { }

        public LimitedAccessLoadSettings(bool? isApplyToFullPanel, double? load, double? minHeight, double? minWidth)
        {
            IsApplyToFullPanel = isApplyToFullPanel;
			Load = load;
			MinHeight = minHeight;
			MinWidth = minWidth;
		}

		public bool? IsApplyToFullPanel { get; set; }
		public double? Load { get; set; }
		public double? MinHeight { get; set; }
		public double? MinWidth { get; set; }
	}
}

using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.Modelling.RigidObjects;

namespace Daldaren.UI
{
	/// <summary>
	/// Drawing view of an entity, shown either as a custom plan view or as a column view
	/// </summary>
	public class EntityPlanView : Elevview
	{
		#region Constructors
		/// <summary>
		/// Creates an EntityPlanView and sets the requested IViewRouter to create the required view results
		/// </summary>
		/// <param name="parent">      Parent container that contains all views (MDI window)</param>
		/// <param name="viewRouter">The router into the design model for this view type</param>
		public EntityPlanView(MainFrame parent, IViewRouter viewRouter)
			: this(parent, viewRouter, false)
		{
		}

		/// <summary>
		/// Use this constructor for Generic drawing views
		/// </summary>
		/// <param name="parent">      Parent container that contains all views (MDI window)</param>
		/// <param name="viewRouter">The router into the design model for this view type</param>
		/// <param name="customPlanView">when true this is a plan view that is custom configured at runtime and not predefined as generic shapes</param>
		public EntityPlanView(MainFrame parent, IViewRouter viewRouter, bool customPlanView)
			: base(parent, viewRouter, customPlanView ? ViewType.PlanView : ViewType.ColumnView)
		{
		}
		#endregion

		protected override string WindowIconName
		{
			get
			{
				// The icon follows the view type chosen in the constructor, so a custom plan view
				// shows the plan icon and every other view shows the elevation icon.
				return ViewType == ViewType.PlanView ? "general.planView(NoShadow).ico" : "elevation.elevationView.ico";
			}
		}

		/// <summary>
		/// Adds nothing to the base closing logic; cancelling is left entirely to the base class.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
		}
	}
}

/*
 * Gives the add-in typed access to its text: the factory pairs the ConcreteStrings enum with the
 * named resource set "LormeNix.AddIn.Resources.ConcreteResources", and AddInStrings.Text passes an
 * enum member to the shared Strings.Text lookup.
 */
namespace LormeNix.AddIn.Resources
{
    using LormeNix.Infrastructure.Resources.Strings;

    public class ConcreteAddInStringFactory : StringFactory
    {
        public override AliasedStrings GetStrings()
        {
            return new AliasedStrings<ConcreteStrings>("LormeNix.AddIn.Resources.ConcreteResources");
        }
    }

    public static partial class AddInStrings
    {
        public static string Text(ConcreteStrings stringID)
        {
            // Passes the enum value through unchanged, so this overload only lets callers name a
            // ConcreteStrings member rather than a general string ID.
            return Strings.Text(stringID);
        }
    }

	/// <summary>
	/// Each member identifies one add-in string handled through the factory and Text above.
	/// </summary>
	public enum ConcreteStrings
	{
		Concrete,
		Concrete_EntityType,
		Concrete_Label,
		Concrete_Label_NoValid,
		ConcreteWarning_AreaInvalid,
		ConcreteWarning_Attention,
		InputConcreteCommand_Name,
		InputConcreteCommand_DoAreaInput_Prompt,
		Concrete_PointSelection,
		Concrete_RectangleSelection,
		Concrete_LineSelection,
		ConcreteProps_Depth,
		ConcreteProps_Depth_Description,
		ConcreteProps_Elevation,
		ConcreteProps_Elevation_Description,
		ConcreteProps_Category_General,
		ConcreteProps_Category_Input,
		Concrete_InputMethod,
		Concrete_InputMethod_Description,
		Switch_Family_ConcreteLines,
		ConcreteScheme_Custom,
		// The schemed concrete commands' caption and the prefix of a scheme not yet saved (part 210).
		ConcreteSchemes,
		NEW_SCHEME,
	}
}

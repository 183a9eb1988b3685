/*
 * Describes a junction that can shift in a wall, has a start and an end, and supports simple
 * modification. It exposes its type, settable properties, connection objects, template and
 * fabrication region, a way to fabricate without notification, and a Copy that returns IModify.
 */
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Woodwall.Utilities;
using Daldaren.Shared.DisplayProperties;
namespace Daldaren.Entity
{
	public interface IJunction :
		IShiftInWall,
		IStartEndComponent,
        ISimpleModify
	{
		JunctionType JunctionType {get;}
		JunctionProperties Properties { get; set; }
		
		ConnectionObjectList ConnectionObjects{get;}

		bool IsManuallyInput{get;}
        void ResetButtingRegion(Region2D reg);
        IJunctionTemplate Template { get; }
        bool UserEditedProperties { get; }

		void FabricateWithoutNotification();

        Region2D FabricationAllRegion { get; }

        void WidthAdjustDuringFabrication(bool shouldAdjust);

        bool AllowDeletion {get;}
        bool IsCornerType { get; }

        IModify Copy();
	}
}

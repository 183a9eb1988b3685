/*
 * Builds an ISimulatorHelper by passing all of its arguments unchanged to a new SimulatorHelper,
 * so callers need only the interface and this static factory method.
 */
using System;
using Daldaren.ServiceInterfaces;


namespace AssistantEntityManagers.Simulator
{
	#region public static class SimulatorHelperFactory
	public static class SimulatorHelperFactory
	{
		public static ISimulatorHelper NewSimulator(IJobPortalEx portal, CreateSimulatorCopy copyMethod, ForceSimulatorTemplateSave saveMethod, BeginSimulatorRedefine redefineMethod, Type redefineType, IUtilizeSimulatorHelper controllingManager, Type containerType)
		{
			return new SimulatorHelper(portal, copyMethod, saveMethod, redefineMethod, redefineType, controllingManager, containerType);
		}
	}
	#endregion
}

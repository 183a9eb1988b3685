/*
 * Gives force, shear, moment or deflection diagrams for a design truss by load case index;
 * AreDiagramsAvailable reports whether diagrams exist and lists the load case names. Overloads
 * also return the minimum and maximum values, and one of them takes a chord type.
 */
using System;
using System.Collections.Generic;
using LormeNix.Defaults;

namespace LormeNix.ModeledTruss
{
	public interface IDesignDiagramsProvider
	{
		bool AreDiagramsAvailable(IDesignTruss trussDesign, out List<string> loadCaseNames);

		DesignDiagramsItem[] GetDiagram(IDesignTruss trussDesign, int loadCase, DesignDiagramType diagramType, out float min, out float max);

		DesignDiagramsItem[] GetDiagram(IDesignTruss trussDesign, int loadCase, DesignDiagramType diagramType);

		DesignDiagramsItem[] GetDiagram(IDesignTruss trussDesign, int loadCase, DesignDiagramType diagramType, out float min, out float max, ChordType chordType);
	}
	/// <summary>
	/// Adds a form of AreDiagramsAvailable that reports each load case as a Guid and name pair.
	/// </summary>
	public interface IDesignDiagramsProviderEx : IDesignDiagramsProvider
	{
		bool AreDiagramsAvailable(IDesignTruss trussDesign, out List<KeyValuePair<Guid, string>> loadCaseIdNamePairs);
	}
}

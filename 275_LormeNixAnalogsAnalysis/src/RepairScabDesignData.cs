/*
 * Bundles start, middle and end lists of EngrAction with a list of CSI values into one struct.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LormeNix.Analog.Analysis.Objects;
using LormeNix.Analog.Objects;
using LormeNix.Geometry.Objects;
using LormeNix.Pieces.Objects;
using LormeNix.TrussBase.Objects;
using LormeNix.Analog.Interfaces;
using LormeNix.Bearings.Interfaces;
using LormeNix.Defaults.Interfaces;

namespace LormeNix.Analogs.Analysis
{
	public struct RepairScabDesignData
	{
		public List<EngrAction> startForces;
		public List<EngrAction> midForces;
		public List<EngrAction> endForces;
		public List<CSI> csi;

		/// <summary>
		/// Without this constructor the four lists are null; passing either bool value gives each
		/// an empty list, and copies of the struct share those same lists.
		/// </summary>
		public RepairScabDesignData(bool newStruct)
		{
			this.startForces = new List<EngrAction>();
			this.midForces = new List<EngrAction>();
			this.endForces = new List<EngrAction>();
			this.csi = new List<CSI>();
		}
	}
}

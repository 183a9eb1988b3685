using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Lormenix.Design;
using LormeNix.EngineeringInterfaces;
using Daldaren.Lumber;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.Tools;
using Daldaren.Utilities.Extensions;

namespace Daldaren.Engineering
{
	/// <summary>
	/// A class that hold a major chunk of the design information about a particular material.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Naming","CA1724:TypeNamesShouldNotMatchNamespaces")]
	public sealed class DesignMaterialDetail : DesignMaterialDetailBase
	{
		/// <summary>
		/// Creates a new instance initialized using the supplied <see cref="IDesignMaterial"/>.
		/// </summary>
		/// <param name="dm">The <see cref="IDesignMaterial"/> from which to draw data.</param>
		/// <returns>The newly created instance.</returns>
		public static IDesignMaterialDetail DefaultInstance(IDesignMaterial dm)
		{
			return Intern(new DesignMaterialDetail(dm, default(MaterialDesignStatus)));
		}

		/// <inheritdoc/>
		public override IDesignMaterialDetail NewInstance(Materials.IDesignMaterial dm)
		{
			// Ignores this instance's selection, messages and status and builds from dm alone,
			// starting at the default MaterialDesignStatus.
			return Intern(new DesignMaterialDetail(dm, default(MaterialDesignStatus)));
		}

		/// <inheritdoc/>
		public override IDesignMaterialDetail NewInstance(bool isSelected)
		{
			// Only the selection changes; the current full message set and design status are
			// carried into the copy.
			return Intern(new DesignMaterialDetail(this, isSelected, MessagesFull, DesignStatus));
		}

		/// <inheritdoc/>
		public override IDesignMaterialDetail NewInstance(MaterialDesignStatus designStatus)
		{
			// Selection and the full message set are carried over; only the status is replaced.
			return Intern(new DesignMaterialDetail(this, Selected, MessagesFull, designStatus));
		}

		/// <inheritdoc/>
		public override IDesignMaterialDetail NewInstance(MessageCollection newMessages, MaterialDesignStatus designStatus)
		{
			// Passes newMessages to the copy in place of MessagesFull, keeping the current
			// selection.
			return Intern(new DesignMaterialDetail(this, Selected, newMessages, designStatus));
		}

		/// <summary>
		/// Returns the supplied instance unchanged.
		/// </summary>
		/// <param name="src">The source instance.</param>
		/// <returns>The same instance.</returns>
		private static DesignMaterialDetail Intern(DesignMaterialDetail src)
		{
			// Every factory method routes its new object through here, so this is the one place to
			// change how instances are shared. As written, each call still yields a distinct
			// object.
			return src;
		}

		/// <summary>
		/// Creates a new instance initialized using the supplied <see cref="Materials.IDesignMaterial"/>.
		/// </summary>
		private DesignMaterialDetail(IDesignMaterial idm, MaterialDesignStatus status) : base(idm, status)
		{
		}

		/// <summary>
		/// Creates a new instance initilaized using the supplied <see cref="DesignMaterialDetail"/>.
		/// </summary>
		private DesignMaterialDetail(DesignMaterialDetail src, bool isSelected, MessageCollection newMessages, MaterialDesignStatus designStatus) : base(src, isSelected, newMessages, designStatus)
		{
		}

		/// <summary>
		/// Required for serialization support.
		/// </summary>
		private DesignMaterialDetail(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <inheritdoc/>
		protected override void WriteDesignSpecificXMLContents(XmlTextWriter writer, ArrayList hangers, float memberend)
		{
		}
	}
}

#region USING DIRECTIVES

using System;
using System.ComponentModel;
using System.Xml;

using LormeNix.Reporting.ComposerModel.Helpers;

#endregion

namespace LormeNix.Reporting.ComposerModel.Document
{
	/// <summary>
	/// Represents a container for floating blocks inside a composed report.
	/// </summary>
	/// <remarks>
	/// 	<content>
	/// <para>
	/// Includes a parameterless constructor for design-time support. Do not use this constructor.
	/// </para>
	/// </content>
	/// </remarks>
	public class FloatingBlockContainer : ReportBlockContainer
	{
		#region CONSTANTS

		internal const string _tagFloatingBlockContainer = "FloatingBlockContainer";
		private const string _tagFloatingBlocks = "FloatingBlocks";

		#endregion

		#region FIELDS

		private ComposerCollection<FloatingBlock> _floatingBlocks;
		private Boolean _isPageContainer;

		#endregion

		#region PROPERTIES

		/// <summary>
		/// Gets the <see cref="FloatingBlock"/>s for this container.
		/// </summary>
		[Browsable(false)]
		public ComposerCollection<FloatingBlock> FloatingBlocks
		{
			get { return _floatingBlocks; }
		}

		
		/// <inheritdoc />
		[Browsable(false)]
		public override double PhysicalHeight
		{
			get
			{
				double physicalHeight = 0.0;
				foreach(FloatingBlock floatingBlock in _floatingBlocks)
				{
					// Height is the lowest bottom edge, that is top offset plus content height.
					// Blocks at top 10 with height 50 and at top 0 with height 30 give 60. Every
					// block must have a non-null AlternateBlock.
					physicalHeight = Math.Max(floatingBlock.AlternateBlock.PhysicalHeight + floatingBlock.FloatingTop.PhysicalSizeOrDefault, physicalHeight);
				}

				// Only a stacked container adds its top spacing. The page container has none.
				if(!_isPageContainer)
				{
					physicalHeight += TopSpacing.PhysicalSizeOrDefault;
				}
				return physicalHeight;
			}
		}


		/// <inheritdoc />
		[Browsable(false)]
		public override double PhysicalWidth
		{
			get
			{
				ComposedReport report = ComposedReport.GetReport(this);

				if(report == null) return 0.0;

				// The usable width is the page width minus the left and right margins. A container
				// with no report reports 0.
				return report.PhysicalPageWidth - (report.LeftPageMargin.PhysicalSizeOrDefault +
												   report.RightPageMargin.PhysicalSizeOrDefault);
			}
		}


		/// <summary>
		/// Returns whether this floating block container is the page block container.
		/// </summary>
		[Browsable(false)]
		public bool IsPageBlockContainer
		{
			get
			{
				return _isPageContainer;
			}
		}

		#endregion

		#region CONSTRUCTORS

		/// <summary>
		/// Initializes a new instance of the <see cref="FloatingBlockContainer"/> class.
		/// </summary>
		/// <param name="parentPart">Parent composite report part.</param>
		/// <param name="isPageContainer">When true, specifies that this block container is a page block container; otherwise specifies it is a floating block container.</param>
		public FloatingBlockContainer(ComposedReportPart parentPart, bool isPageContainer) : base(parentPart)
		{
			_floatingBlocks = new ComposerCollection<FloatingBlock>(this);
			_isPageContainer = isPageContainer;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="FloatingBlockContainer"/> class.
		/// </summary>
		/// <param name="reportPart">Parent composite report part.</param>
		/// <param name="reader">The <see cref="XmlReader"/> to parse.</param>
		public FloatingBlockContainer(ComposedReportPart reportPart, XmlReader reader) : base(reportPart)
		{
			_floatingBlocks = new ComposerCollection<FloatingBlock>(this);
			// The element name tells the two kinds apart, and ToXml writes "PageBlocks" for page
			// containers. LocalName is read before the null check below, so a null reader throws
			// here.
			_isPageContainer = (reader.LocalName == "PageBlocks");

			if((reader != null) && !reader.IsEmptyElement)
			{
				while(reader.Read())
				{
					if(reader.NodeType == XmlNodeType.Element)
					{
						switch(reader.LocalName)
						{
						case _tagFloatingBlocks:
							if(!reader.IsEmptyElement)
							{
								while(XmlInputHelper.GetNextNamedElement(reader, FloatingBlock._tagFloatingBlock))
								{
									FloatingBlock block = new FloatingBlock(this, reader);
									_floatingBlocks.Add(block);
								}
							}
							break;

						default:
							// Any other element is handed to the base container, including the
							// TopSpacing written by ToXml.
							ReadBlockContainerElement(reader);
							break;
						}
					}
					else if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
				}
			}
		}


		#endregion

		#region METHODS

		/// <summary>
		/// Gets the <see cref="FloatingBlockContainer" /> in which the specified report item is located. If this
		/// object does not itself contain a <see cref="FloatingBlockContainer" /> ancestor, then the method returns a null
		/// reference.
		/// </summary>
		/// <param name="composedItem">A composer item that is a descendant of a <see cref="FloatingBlockContainer" />
		/// .</param>
		/// <returns>The <see cref="FloatingBlockContainer" />, or a null reference if it does not have one.</returns>
		public static FloatingBlockContainer GetFloatingContainer(ComposerBase composedItem)
		{
			ComposerBase item = composedItem;

			while(item != null)
			{
				FloatingBlockContainer container = item as FloatingBlockContainer;
				if(container == null)
				{
					item = item.Parent;
				}
				else
				{
					return container;
				}
			}

			return null;
		}


		/// <summary>
		/// Imports a floating block into this floating-blocks-container from another floating-blocks-container.
		/// </summary>
		/// <param name="foreignBlock">The floating block to import.</param>
		/// <returns>
		/// True on success or false if the import fails, for example when the block is a null reference, belongs to
		/// this floating-blocks-container or belongs to another report part.
		/// </returns>
		public bool ImportFloatingBlock(FloatingBlock foreignBlock)
		{
			if(foreignBlock != null)
			{
				ComposedReportPart reportPart = ComposedReportPart.GetReportPart(this);

				FloatingBlockContainer foreignContainer = FloatingBlockContainer.GetFloatingContainer(foreignBlock);
				// Blocks can only move between different containers of the same report part.
				if((foreignContainer == null) || (foreignContainer == this) || (ComposedReportPart.GetReportPart(foreignContainer) != reportPart))
				{
					return (false);
				}

				int index = foreignContainer.FloatingBlocks.IndexOf(foreignBlock);

				if(index >= 0)
				{
					foreignContainer.FloatingBlocks.RemoveAt(index);

					// The moved block is placed at the top of its new container, and its offset in
					// the old container is discarded.
					foreignBlock.FloatingTop.PhysicalSize = 0;
					// The block is reparented before being added, so it reports changes to this
					// container.
					foreignBlock.Parent = this;
					_floatingBlocks.Add(foreignBlock);

					OnPropertyChanged("PhysicalHeight");

					// A stacked container emptied by the move is removed from the report part. The
					// page container is kept even when empty.
					if((foreignContainer.FloatingBlocks.Count < 1) && !foreignContainer.IsPageBlockContainer)
					{
						// Remove the empty panel.

						index = reportPart.StackedContainers.IndexOf(foreignContainer);
						if(index >= 0)
						{
							reportPart.StackedContainers.RemoveAt(index);
						}
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes the object as XML to the specified <paramref name="writer"/>.
		/// </summary>
		/// <param name="writer">The <see cref="XmlWriter"/> to receive the generated XML.</param>
		public override void ToXml(XmlWriter writer)
		{
			if(_isPageContainer)
			{
				writer.WriteStartElement("PageBlocks");
			}
			else
			{
				writer.WriteStartElement(_tagFloatingBlockContainer);
				if(TopSpacing.IsValid && !TopSpacing.IsDefaultValue)
				{
					writer.WriteElementString(_tagTopSpacing, TopSpacing.NeutralSize);
				}	
			}

			WriteBlockContainer(writer);

			// The FloatingBlocks element is always written, even when empty, and the reader
			// accepts an empty one.
			writer.WriteStartElement(_tagFloatingBlocks);
			foreach(FloatingBlock floatingBlock in _floatingBlocks)
			{
				floatingBlock.ToXml(writer);
			}
			writer.WriteEndElement();

			writer.WriteEndElement();
		}


		/// <inheritdoc />
		/// <remarks>
		/// This override raises the <see cref="ComposerBase.PropertyChanged" /> event with the "PhysicalHeight" argument
		/// when the <see cref="FloatingBlockContainer.PhysicalHeight" /> property value changes in a child report item.
		/// </remarks>
		/// <seealso cref="ReportBlockInstance" />
		/// <seealso cref="ReportBlockReceiver" />
		protected override void OnChildPropertyChanged(ComposerBase source, String property, Boolean isDocProperty)
		{
			base.OnChildPropertyChanged(source, property, isDocProperty);

			// A child block's height change alters this container's computed height, so it is
			// passed on as a non-document change.
			if((source is ReportBlockInstance) && (property == "PhysicalHeight"))
			{
				OnNonDocumentPropertyChanged("PhysicalHeight");
			}
		}


		/// <inheritdoc />
		protected override void OnChildCollectionChanged(ComposerBase collection, System.Collections.Specialized.NotifyCollectionChangedEventArgs changes)
		{
			base.OnChildCollectionChanged(collection, changes);
		
			// Adding or removing blocks changes the maximum bottom edge, so PhysicalHeight is
			// raised again.
			if(collection == _floatingBlocks)
			{
				OnNonDocumentPropertyChanged("PhysicalHeight");
			}
		}


		/// <summary>
		/// Cleans up the base object state. Does nothing if already cleaned up.
		/// </summary>
		protected override void DoCleanUp()
		{
			base.DoCleanUp();

			if(_floatingBlocks != null) _floatingBlocks.CleanUp();
		}

		#endregion
	}
}

#region USING DIRECTIVES

using System;
using System.Xml;

using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.ComposerModel.Properties;
using LormeNix.Reporting.SystemHelper;

#endregion

namespace LormeNix.Reporting.ComposerModel.Document
{
	/// <summary>
	/// Represents a floating <see cref="ReportBlockContainer"/> in a composed document.
	/// </summary>
	/// <remarks>
	/// 	<content>
	/// <para>
	/// Includes a parameterless constructor for design-time support. Do not use this constructor.
	/// </para>
	/// </content>
	/// </remarks>
	public class FloatingBlock : ComposerItem
	{
		#region CONSTANTS

		internal const string _tagFloatingBlock = "FloatingBlock";
		private const string _tagFloatingTop = "FloatingTop";
		private const string _tagFloatingLeft = "FloatingLeft";

		#endregion
		#region FIELDS

		private AlternateBlockContainer _alternateBlock;
		private ComposerSize _floatingLeft;
		private ComposerSize _floatingTop;

		#endregion
		#region PROPERTIES

		/// <summary>
		/// Gets or sets the <see cref="AlternateBlockContainer" /> for the conditional content.
		/// </summary>
		/// <value>Default is a null reference.</value>
		public AlternateBlockContainer AlternateBlock
		{
			get
			{
				return _alternateBlock;
			}

			set
			{
				if(_alternateBlock != value)
				{
					_alternateBlock = value;
					OnPropertyChanged("AlternateBlock");
				}
			}
		}


		/// <summary>
		/// Gets the offset from the left of the <see cref="FloatingBlockContainer"/>.
		/// </summary>
		/// <value>
		/// Defaults to 0pt.
		/// </value>
		public ComposerSize FloatingLeft
		{
			get
			{
				return _floatingLeft;
			}
		}


		/// <summary>
		/// Gets the offset from the top of the <see cref="FloatingBlockContainer"/>.
		/// </summary>
		/// <value>
		/// Defaults to 0pt.
		/// </value>
		public ComposerSize FloatingTop
		{
			get
			{
				return _floatingTop;
			}
		}

		#endregion
		#region CONSTRUCTORS

		/// <summary>
		/// Initializes a new instance of the <see cref="FloatingBlock"/> class.
		/// </summary>
		/// <param name="parent">The <see cref="ComposerItem"/> that serves as the parent for this object.</param>
		public FloatingBlock(FloatingBlockContainer parent) : base(parent)
		{
			_alternateBlock = null;
			_floatingTop = new ComposerSize(this, "0pt");
			_floatingLeft = new ComposerSize(this, "0pt");
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="FloatingBlock"/> class.
		/// </summary>
		/// <param name="parent">Parent item, if any.</param>
		/// <param name="reader">Reader from which to parse this item and its children.</param>
		public FloatingBlock(FloatingBlockContainer parent, XmlReader reader) : base(parent)
		{
			// An empty FloatingBlock element has no content to read. Otherwise reading stops at the
			// first end tag at this level.
			bool isEmpty = reader.IsEmptyElement;
			while(!isEmpty && reader.Read())
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					switch(reader.LocalName)
					{
					case _tagFloatingTop:
						// Each ComposerSize is built from the reader on its element and owned by
						// this block.
						_floatingTop = new ComposerSize(this, reader);
						break;

					case _tagFloatingLeft:
						_floatingLeft = new ComposerSize(this, reader);
						break;

					case "AlternateBlockContainer":
						_alternateBlock = new AlternateBlockContainer(this, reader);
						break;

					default:
						// Unknown elements are not skipped here, so the loop walks into their
						// children, and the first end tag inside one ends the block's parsing
						// early.
						break;
					}
				}
				else if(reader.NodeType == XmlNodeType.EndElement)
				{
					break;
				}
			}
			// Offsets left out of the XML, because they were at their default when written, fall
			// back to 0pt.
			if(_floatingTop == null)
			{
				_floatingTop = new ComposerSize(this, "0pt");
			}

			if(_floatingLeft == null)
			{
				_floatingLeft = new ComposerSize(this, "0pt");
			}
		}


		#endregion
		#region METHODS

		/// <summary>
		/// Gets the <see cref="FloatingBlock" /> in which the specified report item is located. If this
		/// object does not itself contain a <see cref="FloatingBlock" /> ancestor, then the method returns a null
		/// reference.
		/// </summary>
		/// <param name="composerItem">A composer item that is a descendant of a <see cref="FloatingBlock" />
		/// .</param>
		/// <returns>The <see cref="FloatingBlock" />, or a null reference if it does not have one.</returns>
		public static FloatingBlock GetFloatingBlock(ComposerBase composerItem)
		{
			ComposerBase item = composerItem;

			while(item != null)
			{
				FloatingBlock container = item as FloatingBlock;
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
		/// Writes the object as XML to the specified <paramref name="writer"/>.
		/// </summary>
		/// <param name="writer">The <see cref="XmlWriter"/> to receive the generated XML.</param>
		public override void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement(_tagFloatingBlock);

			// Only valid, non-default offsets are written, and reading restores missing ones as
			// 0pt.
			if(_floatingTop.IsValid && !_floatingTop.IsDefaultValue)
			{
				writer.WriteElementString(_tagFloatingTop, _floatingTop.NeutralSize);
			}

			if(_floatingLeft.IsValid && !_floatingLeft.IsDefaultValue)
			{
				writer.WriteElementString(_tagFloatingLeft, _floatingLeft.NeutralSize);
			}

			if(_alternateBlock != null)
			{
				_alternateBlock.ToXml(writer);
			}

			writer.WriteEndElement();
		}


		/// <inheritdoc />
		/// <remarks>
		/// This override raises the <see cref="ComposerBase.PropertyChanged" /> event with the "PhysicalHeight" argument
		/// when the <see cref="FloatingTop" /> property value changes.
		/// </remarks>
		protected override void OnChildPropertyChanged(ComposerBase source, string property, Boolean isDocProperty)
		{
			base.OnChildPropertyChanged(source, property, isDocProperty);

			if(source == _floatingTop)
			{
				// Parent is assumed to be the FloatingBlockContainer, whose height depends on each
				// block's top offset.
				Parent.OnPropertyChanged("PhysicalHeight");
			}
		}


		/// <summary>
		/// Cleans up the base object state. Does nothing if already cleaned up.
		/// </summary>
		protected override void DoCleanUp()
		{
			base.DoCleanUp();

			// The null checks cover blocks that never received an alternate block, and the case
			// where the base cleanup runs before the fields were set.
			if(_alternateBlock != null) _alternateBlock.CleanUp();
			if(_floatingLeft != null) _floatingLeft.CleanUp();
			if(_floatingTop != null) _floatingTop.CleanUp();
		}

		#endregion
	}
}

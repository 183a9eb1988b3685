/*
 * Keeps a report's local styles and the shared global styles as designer collections over an RDL
 * StyleManager, and rebuilds them when either side changes. Shared-style updates go through XML:
 * the styles are serialized, parsed into an RDL fragment, turned into a Styles object, given their
 * IsUserDefined flags by name, passed to StyleManager.Rebuild and then wrapped again. Each
 * instance subscribes in its constructor to one private static event, so FireSharedStylesChanged
 * pushes new stylesheet styles to every live manager until Dispose unsubscribes it. Only local
 * styles are written by ToXml.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Layout;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	[Serializable]
	public class DesignStyleManager : BaseDesignItem, IDisposable
	{
		StyleManager _rdlStyleManager;
		DesignStyles _localStyles;
		DesignStyles _globalStyles;
		/// <summary>
		/// Set by Dispose so that a second Dispose, or the finalizer, does not run the cleanup
		/// again.
		/// </summary>
		bool _isDisposed;

		/// <summary>
		/// The subscription below means the static event holds a reference to this instance until
		/// Dispose removes it.
		/// </summary>
		internal DesignStyleManager(BaseDesignItem parent, StyleManager rdlStyleManager) : base(parent, rdlStyleManager)
		{
			_rdlStyleManager = rdlStyleManager;
			_localStyles = new DesignStyles(this, _rdlStyleManager.LocalStyles);
			_globalStyles = new DesignStyles(this, _rdlStyleManager.GlobalStyles);

			// Subscribe changes when shared style is changed
			SharedStylesChanged += new SharedStylesChangedHandler(OnSharedStylesChanged);
		}

		[Expandable(ExpansionMode.NotVisible)]
		public DesignStyles LocalStyles
		{
			// Changing it raises a design property change, while GlobalStyles raises a non-design
			// change.
			get { return _localStyles; }
			set
			{
				if(_localStyles != value)
				{
					_localStyles = value;
					OnPropertyChanged("LocalStyles");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		internal override bool IsPopulated
		{
			get { return _localStyles.IsPopulated; }
		}

		public DesignStyles GlobalStyles
		{
			get { return _globalStyles; }
			set
			{
				if(_globalStyles != value)
				{
					_globalStyles = value;
					OnNonDesignPropertyChanged("GlobalStyles");
				}
			}
		}

		/// <summary>
		/// Builds a new list on each call by serializing the global styles, or using an empty
		/// Styles element when none are populated, and reading back each Style child element.
		/// </summary>
		public ICollection<StyleInstance> SharedStyleInstances
		{
			get
			{
				String stylesXml;

				if(_globalStyles.IsPopulated)
				{
					StringBuilder sbStyles = new StringBuilder();
					using(XmlWriter xw = XmlWriter.Create(sbStyles))
					{
						_globalStyles.ToXml(xw);
					}
					stylesXml = sbStyles.ToString();
				}
				else
				{
					stylesXml = "<Styles/>";
				}

				// The global style count is only the starting capacity; the list holds as many
				// entries as there are Style elements.
				List<StyleInstance> values = new List<StyleInstance>(_globalStyles.Count);
				XmlDocument styleInstanceDoc = new XmlDocument();
				styleInstanceDoc.LoadXml(stylesXml);
				XmlNode styleNode = styleInstanceDoc.DocumentElement.FirstChild;
				while (styleNode != null)
				{
					XmlElement styleElement = styleNode as XmlElement;
					// The next sibling is taken before filtering, so text, whitespace or other
					// non-element nodes are skipped without stopping the loop.
					styleNode = styleNode.NextSibling;
					if (styleElement != null && styleElement.LocalName == "Style")
					{
						// A Style element whose Name matches no global style counts as
						// user-defined.
						bool isUserDefined = true;
						DesignStyle style;
						if (_globalStyles.TryGetValue(styleElement.GetAttribute("Name"), out style))
						{
							isUserDefined = style.IsUserDefined;
						}
						StyleInstance s = new StyleInstance(isUserDefined, styleElement);
						
						values.Add(s);
					}
				}

				return values;
			}
		}

		/// <summary>
		/// Global styles are not written here, and nothing is written when no local style is
		/// populated.
		/// </summary>
		internal override void ToXml(XmlWriter writer)
		{
			if(_localStyles.IsPopulated)
				_localStyles.ToXml(writer);
		}

		/// <summary>
		/// The new style gets the given name but is returned without being added to LocalStyles or
		/// GlobalStyles.
		/// </summary>
		public DesignStyle CreateDesignStyle(string nameDesignStyle)
		{
			Style _newRdLStyle = CreateRDLStyle();
			_newRdLStyle.Name = nameDesignStyle;
			DesignStyle _newDesignStyle = new DesignStyle(this, _newRdLStyle);
			return _newDesignStyle;
		}

		/// <summary>
		/// Rebuild the style
		/// </summary>
		/// <param name="source">Where do we get the change from?</param>
		/// <param name="updatedStyles">updated style</param>
		public void Rebuild(StyleChangedSource source, Styles updatedStyles)
		{
			// Only the Shared and Report branches set this; any other source leaves both
			// collections and the visuals untouched.
			bool isFireVisualChanged = false;
			if (source == StyleChangedSource.Shared)
			{
				// The updated styles are serialized and reparsed so the StyleManager gets Styles
				// objects built for this report and link.
				DesignStyles newDesignStyles = new DesignStyles(this, updatedStyles);
				StringBuilder sbXmlNewStyle = new StringBuilder();
				using (XmlWriter xmlWriter = XmlWriter.Create(sbXmlNewStyle))
				{
					newDesignStyles.ToXml(xmlWriter);
				}

				XmlNode newStyleDocument = ObservableItem.CreateRDLFragment(sbXmlNewStyle.ToString());
				Styles newRdlStyles = new Styles(GetOwnerReport(), Link, newStyleDocument);

				// IsUserDefined is copied by style name from the design wrappers onto the reparsed
				// styles.
				foreach (Style s in newRdlStyles)
				{
					DesignStyle ds;
					if (newDesignStyles.TryGetValue(s.Name, out ds))
					{
						s.IsUserDefined = ds.IsUserDefined;
					}
				}

				_rdlStyleManager.Rebuild(StyleChangedSource.Shared, newRdlStyles);

				// The collection is wrapped again after the rebuild so the designer reads the
				// StyleManager's new global styles.
				_globalStyles = new DesignStyles(this, _rdlStyleManager.GlobalStyles);
				OnNonDesignPropertyChanged("GlobalStyles");
				isFireVisualChanged = true;
			}
			else if (source == StyleChangedSource.Report)
			{
				// Report-level changes are passed to the StyleManager unchanged, without the XML
				// round trip.
				_rdlStyleManager.Rebuild(source, updatedStyles);
				_localStyles = new DesignStyles(this, _rdlStyleManager.LocalStyles);
				OnPropertyChanged("LocalStyles");
				isFireVisualChanged = true;
			}

			if (isFireVisualChanged)
			{
				// Visuals are refreshed only when the owning design report can be found.
				DesignReport dr = GetDesignReport();
				if (dr != null)
				{
					dr.UpdateAllVisuals();
				}
			}
		}

		public DesignStyle GetStyleByName(string styleName)
		{
			// A local style hides a global style with the same name; the result is null when
			// neither has it.
			DesignStyle foundStyle = null;
			if (!LocalStyles.TryGetValue(styleName, out foundStyle))
			{
				GlobalStyles.TryGetValue(styleName, out foundStyle);
			}

			return foundStyle;
		}

		/// <summary>
		/// Drive the event that shared style has changed in file
		/// </summary>
		public static void FireSharedStylesChanged()
		{
			// Trigger event when there is at least on subscriber
			if (SharedStylesChanged != null)
			{
				// Global styles are fetched only when at least one manager is subscribed, and one
				// event then reaches every subscribed manager.
				ReportStyleSheetManagerBC rssmBc = ManagerBCMapper.Instance.GetManagerBC<ReportStyleSheetManagerBC, ReportStyleSheet>();
				SharedStylesChanged(new SharedStylesChangedEventArgs(rssmBc.GetGlobalStyles()));
			}
		}

		/// <summary>
		/// Follows the same steps as the Shared branch of Rebuild, starting from each instance's
		/// StyleXml, but does not refresh the report's visuals.
		/// </summary>
		private void OnSharedStylesChanged(SharedStylesChangedEventArgs e)
		{
			IDictionary<String, StyleInstance> newSharedStyles = e.SharedStyles;

			// An empty dictionary yields an empty Styles element, so the rebuild clears the global
			// styles.
			StringBuilder sbXmlNewStyle = new StringBuilder("<Styles>");
			foreach (var ss in newSharedStyles.Values)
			{
				sbXmlNewStyle.Append(ss.StyleXml);
			}
			
			sbXmlNewStyle.Append("</Styles>");

			XmlNode newStyleDocument = ObservableItem.CreateRDLFragment(sbXmlNewStyle.ToString());

			Styles newRdlStyles = new Styles(GetOwnerReport(), Link, newStyleDocument);
			foreach (Style s in newRdlStyles)
			{
				StyleInstance styleInstanceFound;
				if (newSharedStyles.TryGetValue(s.Name, out styleInstanceFound))
				{
					s.IsUserDefined = styleInstanceFound.IsUserDefined;
				}
			}

			_rdlStyleManager.Rebuild(StyleChangedSource.Shared, newRdlStyles);
			_globalStyles = new DesignStyles(this, _rdlStyleManager.GlobalStyles);
			OnNonDesignPropertyChanged("GlobalStyles");
		}

		private delegate void SharedStylesChangedHandler(SharedStylesChangedEventArgs e);
		private static event SharedStylesChangedHandler SharedStylesChanged;

		/// <summary>
		/// Argument for SharedStylesChange event.
		/// </summary>
		private class SharedStylesChangedEventArgs : EventArgs
		{
			private IDictionary<String, StyleInstance> _sharedStyles;

			public IDictionary<String, StyleInstance> SharedStyles
			{
				get { return _sharedStyles; }	
			}

			public SharedStylesChangedEventArgs(IDictionary<String, StyleInstance> sharedStyles)
			{
				_sharedStyles = sharedStyles;
			}

			/// <summary>
			/// Produces the same combined Styles XML that OnSharedStylesChanged builds.
			/// </summary>
			public override String ToString()
			{
				StringBuilder sbXmlNewStyle = new StringBuilder("<Styles>");
				foreach (var ss in _sharedStyles.Values)
				{
					sbXmlNewStyle.Append(ss.StyleXml);
				}
				sbXmlNewStyle.Append("</Styles>");
				return sbXmlNewStyle.ToString();
			}
		}

		/// <summary>
		/// Calls OnDisposing(false), which does nothing in this class; the event is left only
		/// through Dispose.
		/// </summary>
		~DesignStyleManager()
		{
			if(!_isDisposed)
				OnDisposing(false);
		}

		public void Dispose()
		{
			if(!_isDisposed)
			{
				OnDisposing(true);
				_isDisposed = true;
				GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// A new delegate with the same target and method compares equal, so the removal finds the
		/// constructor's subscription.
		/// </summary>
		protected virtual void OnDisposing(bool disposing)
		{
			if (disposing)
			{
				// Unsubscribe the goble share style change event
				SharedStylesChanged -= new SharedStylesChangedHandler(OnSharedStylesChanged);
			}
		}
	}
}

/*
 * Routes the WPF Help command (normally F1) for every FrameworkElement to a help file, which it
 * shows through Windows Forms Help.ShowHelp. The static constructor registers a class-level
 * command binding, and CanExecute and Executed both call FindHelpTopic. FindHelpTopic tries a
 * global override topic first, then a one-entry cache, then walks up the visual tree, logical tree
 * and window owners for the nearest HelpTopic value, and Executed falls back to DefaultTopicPath.
 * A window can suppress the override through IgnoreOverride, whose flags form a stack kept
 * index-for-index with a list of windows, and TopicOverride sets and clears the override around a
 * using scope.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Docking;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Resources;
using System.Windows.Media;

namespace LormeNix.Reporting.Controls
{
	public static class HelpProvider
	{
		#region Fields

		private static string _helpPath;
		private static string _defaultTopicPath;
		/// <summary>
		/// While non-empty and not suppressed by IgnoreOverride, this topic beats every element's
		/// own topic; an empty string means no override.
		/// </summary>
		private static string _overrideTopicPath;
		/// <summary>
		/// When true, Executed clears the override after showing help, so it serves a single Help
		/// request.
		/// </summary>
		private static bool _singleShotOverride;
		/// <summary>
		/// One-entry cache for FindHelpTopic. CanExecute is queried often, so repeated queries for
		/// the same element skip the tree walk, and Executed resets the element so the next request
		/// walks again.
		/// </summary>
		private static FrameworkElement _lastElement;
		private static string _lastTopic;
		private static bool _traceEnabled;
		/// <summary>
		/// Null until the first window sets IgnoreOverride; entry i belongs to
		/// _ignoreOverrideWindows[i] in push order, and the top entry decides whether the override
		/// is ignored.
		/// </summary>
		private static Stack<bool> _ignoreOverrideStack;
		private static List<Window> _ignoreOverrideWindows = new List<Window>();

		public static readonly DependencyProperty HelpTopicProperty
			= DependencyProperty.RegisterAttached("HelpTopic", typeof (string), typeof (HelpProvider));

		public static readonly DependencyProperty EnableTraceProperty
			= DependencyProperty.RegisterAttached("EnableTrace", typeof (bool), typeof (HelpProvider),
													new PropertyMetadata(false, OnEnableTraceChanged));

		/// <summary>
		/// Nullable, so a window left at null takes no part, while an explicit false pushes an
		/// entry that hides an outer true.
		/// </summary>
		public static readonly DependencyProperty IgnoreOverrideProperty
			= DependencyProperty.RegisterAttached("IgnoreOverride",
													typeof (Nullable<bool>),
													typeof (HelpProvider),
													new PropertyMetadata(null, OnIgnoreOverrideChanged));

		#endregion //Fields

		public static void SetHelpTopic(DependencyObject target, string value)
		{
			target.SetValue(HelpTopicProperty, value);
		}

		public static string GetHelpTopic(DependencyObject target)
		{
			return (string) target.GetValue(HelpTopicProperty);
		}

		public static void SetEnableTrace(DependencyObject target, bool value)
		{
			target.SetValue(EnableTraceProperty, value);
		}

		public static bool GetEnableTrace(DependencyObject target)
		{
			return (bool) target.GetValue(EnableTraceProperty);
		}

		public static void SetIgnoreOverride(DependencyObject target, Nullable<bool> value)
		{
			target.SetValue(IgnoreOverrideProperty, value);
		}

		public static Nullable<bool> GetIgnoreOverride(DependencyObject target)
		{
			return (Nullable<bool>)target.GetValue(IgnoreOverrideProperty);
		}

		#region Constructors (1)
		
		static HelpProvider()
		{
			// Runs once, before the first use of any HelpProvider member, so Help handling starts
			// only after something touches this class, such as Initialize or an attached property
			// set in markup.
			CommandManager.RegisterClassCommandBinding(typeof (FrameworkElement), new CommandBinding(ApplicationCommands.Help, Executed, CanExecute));
		}

		#endregion //Constructors

		#region Properties (5)

		public static string HelpPath
		{
			get { return _helpPath; }
			// The getter returns the path as resolved by PathHelper, not necessarily the string
			// assigned.
			set
			{
				_helpPath = PathHelper.ResolveProgramFolderRelativePath( value );
			}
		}

		public static string DefaultTopicPath
		{
			get { return _defaultTopicPath; }
			set { _defaultTopicPath = value; }
		}

		public static string OverrideTopicPath
		{
			get { return _overrideTopicPath; }
			set { _overrideTopicPath = value; }
		}

		public static bool SingleShotOverride
		{
			get { return _singleShotOverride; }
			set { _singleShotOverride = value; }
		}

		private static bool IsOverrideCurrentlyIgnored
		{
			get
			{
				// True only when at least one flag is present and the most recently pushed
				// remaining flag is true.
				return (_ignoreOverrideStack != null) && (_ignoreOverrideStack.Count > 0) && (_ignoreOverrideStack.Peek());
			}
		}

		#endregion //Properties

		#region Methods

		#region Public Methods (4)

		public static void ShowTopic(String topic)
		{
			System.Windows.Forms.Help.ShowHelp(null, _helpPath, System.Windows.Forms.HelpNavigator.Topic, topic);
		}
        
		public static void Initialize(String defaultPath,String defaultTopicPath)
		{
			// A non-empty HelpPath app setting wins over the caller's default.
			string localPath = System.Configuration.ConfigurationManager.AppSettings["HelpPath"];
			if (string.IsNullOrEmpty(localPath))
			{
				localPath = defaultPath;
			}

			HelpPath = localPath;
			DefaultTopicPath = defaultTopicPath;
		}

		public static bool TryLookupDesignerExpressionItem(string itemPath, string itemName, out string title, out string summary, out string topic)
		{
			// The lookup runs only when the provider reports being loaded for the current help
			// path; otherwise every output is null and the result is false.
			if (DesignerExpreesionItemHelpProvider.Instance.IsLoaded(_helpPath))
			{
				return DesignerExpreesionItemHelpProvider.Instance.TryGetDataForItem(itemPath, itemName, out title, out summary, out topic);
			}

			title = null;
			summary = null;
			topic = null;
			return false;
		} 

		public static bool TryLookupDesignerExpressionRootItem(string itemName, out string title, out string summary, out string topic)
		{
			if (DesignerExpreesionItemHelpProvider.Instance.IsLoaded(_helpPath))
			{
				return DesignerExpreesionItemHelpProvider.Instance.TryGetDataForRootItem(itemName, out title, out summary, out topic);
			}
			
			title = null;
			summary = null;
			topic = null;
			return false;
		} 
		#endregion //Public Methods

		#region Private Methods
		private static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Enabled when the override applies, the element or an ancestor has a topic, or a
			// default topic exists; the call also refreshes the cache.
			if (FindHelpTopic(sender as FrameworkElement)!=null)
			{
				e.CanExecute = true;
			}
			else
			{
				//non existant default path so no execute
				e.CanExecute=_defaultTopicPath != null;
			}
		}

		private static void Executed(object sender, ExecutedRoutedEventArgs e)
		{
			string topic = FindHelpTopic(sender as FrameworkElement) ?? _defaultTopicPath;
			System.Windows.Forms.Help.ShowHelp(null, _helpPath, System.Windows.Forms.HelpNavigator.Topic, topic );
			// Clearing after the show means a single-shot override applies to exactly this
			// request.
			if (SingleShotOverride)
			{
				OverrideTopicPath = string.Empty;
				SingleShotOverride = false;
			}

			// Forces the next lookup to walk the tree again, so HelpTopic values changed since
			// then are seen.
			_lastElement = null;
		}

		/// <summary>
		/// The override is checked before the cache, so a newly set override applies at once, and
		/// an override result is never cached. A null element yields null.
		/// </summary>
		private static string FindHelpTopic(FrameworkElement helpElement)
		{
			// Topic override?
			if ((!IsOverrideCurrentlyIgnored) && (!String.IsNullOrEmpty(OverrideTopicPath)))
				return OverrideTopicPath;

			if (helpElement != null && helpElement == _lastElement) // Short-circuit?
				return _lastTopic;

			// Get active tool window?
			FrameworkElement element = helpElement as ToolWindowContainer;
			// For a tool window container the search starts at its selected tool window; if none
			// is selected the result is null.
			if (element != null)
				element = (helpElement as ToolWindowContainer).SelectedToolWindow;
			else
				element = helpElement;

			// Walk up the parent chain in search of a Help topic
			string topic = null;
			while ((topic == null) && (element != null))
			{
				topic = GetHelpTopic(element);
				if (String.IsNullOrEmpty(topic))
				{
					// Empty strings are treated as unset so the walk continues past them.
					topic = null;
					FrameworkElement parent = VisualTreeHelper.GetParent(element) as FrameworkElement;
					// With no FrameworkElement visual parent, the walk moves from a Window to its
					// owner, otherwise to the logical parent, then to the containing Window.
					if (parent == null)
					{
						Window window = element as Window;
						if (window != null)
							element = window.Owner;
						else
						{
							parent = LogicalTreeHelper.GetParent(element) as FrameworkElement;
							if (parent == null)
								parent = Window.GetWindow(element);

							element = parent;
						}
					}
					else
						element = parent;

				}
			}

			// The result is stored even when null, so repeat queries for this element report no
			// topic without walking.
			_lastTopic = topic;
			_lastElement = helpElement;
			
			return topic;
		}
		
		private static void OnEnableTraceChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			_traceEnabled = (bool)args.NewValue;
		}

		[Conditional("DEBUG")]
		private static void OutputDebugTrace(FrameworkElement element, string topic)
		{
			if (_traceEnabled && element != null)
			{
				Trace.Write("Help element: " + element.GetType().ToString() + ": (");
				if (String.IsNullOrEmpty(element.Name))
					Trace.Write("-");
				else
					Trace.Write(element.Name);

				if (topic != null)
					Trace.WriteLine(")  Topic: " + topic);
				else
					Trace.WriteLine(")  no topic");
			}
		}

		/// <summary>
		/// Only Windows with a non-null value take part; each one pushes its flag, and its Closed
		/// handler removes that flag wherever it stands, so windows may close in any order.
		/// </summary>
		private static void OnIgnoreOverrideChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Window window = d as Window;

			if (window == null)
				return;

			Nullable<bool> ignore = e.NewValue as Nullable<bool>;
			
			if (!ignore.HasValue)
				return;

			// Each non-null assignment subscribes once and pushes one entry, keeping the window
			// list and the stack the same length.
			window.Closed += OnIgnoreOverrideWindowClosed;
			  
			if (_ignoreOverrideStack == null)
				_ignoreOverrideStack = new Stack<bool>();

			_ignoreOverrideStack.Push(ignore.Value);
			_ignoreOverrideWindows.Add(window);
		}

		private static void OnIgnoreOverrideWindowClosed(object sender, EventArgs e)
		{
			Window window = sender as Window;
			if (window != null)
				window.Closed -= OnIgnoreOverrideWindowClosed;
			// LastIndexOf pairs the closing window with its newest entry; the stack is rebuilt
			// rather than popped because that window need not be on top.
			int index = _ignoreOverrideWindows.LastIndexOf(window);
			if (index < 0)
				return;
			_ignoreOverrideWindows.RemoveAt(index);
			// A Stack enumerates top first, so reversing gives push order, matching the window
			// list; rebuilding pushes in that order, so the newest entry is on top again. Example:
			// A pushes true, B pushes false, A closes; [true,false] loses index 0, leaving false,
			// so the override applies.
			List<bool> values = new List<bool>(_ignoreOverrideStack);
			values.Reverse();
			values.RemoveAt(index);
			_ignoreOverrideStack = new Stack<bool>(values);
		}

		#endregion //Private Methods

		#endregion //Methods

		#region Nested Types (1)

		/// <summary>
		/// The constructor sets the global override and Dispose clears it to empty whatever it then
		/// holds; nested scopes do not restore an outer topic.
		/// </summary>
		public class TopicOverride : IDisposable
		{
			#region Fields (1)

			private bool _isDisposed;

			#endregion //Fields

			public TopicOverride(string topicPath)
			{
				OverrideTopicPath = topicPath;
			}

			~TopicOverride()
			{
				// The finalizer passes false, so an undisposed TopicOverride leaves the override
				// in place.
				Dispose(false);
			}

			#region Methods (2)

			// Private Methods (1) 

			private void Dispose(bool isDisposing)
			{
				if (!_isDisposed)
				{
					if (isDisposing)
					{
						OverrideTopicPath = string.Empty;
					}
					_isDisposed = true;
				}
			}

			// Public Methods (1) 

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			#endregion //Methods
		}

		#endregion //Nested Types
	}
}

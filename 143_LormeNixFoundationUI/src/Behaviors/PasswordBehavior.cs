/*
 * Adds two extras to a PasswordBox. It keeps attached SecurePassword and InsecurePassword
 * properties in step with the box's password, and writing InsecurePassword pushes a value into the
 * box. While the box has focus and Caps Lock is on, it shows a warning banner above the box.
 * Setting IsEnabled to true creates a PasswordBehavior instance and stores it in a private
 * attached property, and that property's callback detaches the old instance and attaches the new
 * one. The private IsUpdating flag stops an update from the box from echoing back into it. The
 * banner is a nested Adorner that fades its opacity and tracks its own state, so repeated show and
 * hide calls do not add it to the layer twice.
 */
using System;
using System.ComponentModel;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

using LormeNix.Foundation.UI.Properties;

namespace LormeNix.Foundation.UI.Behaviors
{
	public class PasswordBehavior
	{
		private readonly PasswordBox _element;
		/// <summary>
		/// Stays null in design mode, so every adorner use checks for null first.
		/// </summary>
		private readonly CapsLockAdorner _capsLockAdorner;

		/// <summary>
		/// Holds the instance for one PasswordBox. Its change callback is the only place Attach and
		/// Detach are called.
		/// </summary>
		private static readonly DependencyProperty PasswordBehaviorProperty = DependencyProperty.RegisterAttached("PasswordBehavior", 
																																										typeof(PasswordBehavior),
																																										typeof(PasswordBehavior),
																																										new PropertyMetadata(null, OnPasswordBehaviorPropertyChanged));


		public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", 
																																							typeof(bool), 																																							typeof(PasswordBehavior),
																																							new PropertyMetadata(false, OnIsEnabledChanged));


		/// <summary>
		/// The default SecureString is created once in the metadata, so every element that has
		/// never set this property reads that same object.
		/// </summary>
		public static readonly DependencyProperty SecurePasswordProperty = DependencyProperty.RegisterAttached("SecurePassword",
																																										typeof(SecureString),
																																										typeof(PasswordBehavior),
																																										new PropertyMetadata(new SecureString()));
		

		public static readonly DependencyProperty InsecurePasswordProperty = DependencyProperty.RegisterAttached("InsecurePassword", 
																																							typeof(string), 
																																							typeof(PasswordBehavior),
																																							new PropertyMetadata(null, OnInsecurePasswordChanged));


		/// <summary>
		/// True only while OnPasswordChanged is copying values out of the box. This keeps the
		/// InsecurePassword callback from writing those values back into the box.
		/// </summary>
		private static readonly DependencyProperty IsUpdatingProperty = DependencyProperty.RegisterAttached("IsUpdating",
																																							typeof(bool),
																																							typeof(PasswordBehavior),
																																							new PropertyMetadata(false));



		///////////////////////////////////////
		private PasswordBehavior(PasswordBox element)
		{
			_element = element;

			if (false == DesignerProperties.GetIsInDesignMode(element))
			{
				_capsLockAdorner = new CapsLockAdorner(_element);
			}
		}

		public static bool GetIsEnabled(DependencyObject dp)
		{
			return (bool)dp.GetValue(IsEnabledProperty);
		}

		public static void SetIsEnabled(DependencyObject dp, bool value)
		{
			dp.SetValue(IsEnabledProperty, value);
		}


		public static SecureString GetSecurePassword(DependencyObject dp)
		{
			return (SecureString)dp.GetValue(SecurePasswordProperty);
		}

		public static void SetSecurePassword(DependencyObject dp, SecureString value)
		{
			dp.SetValue(SecurePasswordProperty, value);
		}


		public static string GetInsecurePassword(DependencyObject obj)
		{
			return (string)obj.GetValue(InsecurePasswordProperty);
		}

		public static void SetInsecurePassword(DependencyObject obj, string value)
		{
			obj.SetValue(InsecurePasswordProperty, value);
		}

		// IS UPDATING
		private static bool GetIsUpdating(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsUpdatingProperty);
		}

		private static void SetIsUpdating(DependencyObject obj, bool value)
		{
			obj.SetValue(IsUpdatingProperty, value);
		}

		///////////////////////////////////////

		private static void OnPasswordBehaviorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var oldBehavior = e.OldValue as PasswordBehavior;

			if (null != oldBehavior)
			{
				oldBehavior.Detach();
			}

			var newBehavior = e.NewValue as PasswordBehavior;

			if (null != newBehavior)
			{
				newBehavior.Attach();
			}
		}

		private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The old instance is cleared before a new one is made. On true to false, clearing the
			// slot triggers Detach. Targets that are not PasswordBoxes never get an instance.
			if (((e.OldValue as bool?)).GetValueOrDefault())
			{
				d.SetValue(PasswordBehaviorProperty, null);
			}

			if (((e.NewValue as bool?)).GetValueOrDefault())
			{
				var passwordBox = d as PasswordBox;

				if (null != passwordBox)
				{
					d.SetValue(PasswordBehaviorProperty, new PasswordBehavior(passwordBox));
				}
			}
		}

		private static void OnInsecurePasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var pb = d as PasswordBox;
			// While the box is the source of the change, nothing is written back into it.
			// Otherwise the handler is removed while Password is set, so the box's own
			// PasswordChanged does not re-enter this path. It is restored only when the behavior
			// is enabled, which keeps at most one subscription.
			if (!GetIsUpdating(pb))
			{
				pb.PasswordChanged -= OnPasswordChanged;
				pb.Password = (string)e.NewValue;
				SetSecurePassword(d, pb.SecurePassword);
				if (GetIsEnabled(pb))
				{
					pb.PasswordChanged += OnPasswordChanged;
				}
			}
		}

		private static void OnPasswordChanged(object sender, RoutedEventArgs e)
		{
			var pb = (PasswordBox)sender;
			// The flag surrounds both writes, so the InsecurePassword callback they trigger sees
			// IsUpdating as true and returns without touching the box.
			SetIsUpdating(pb, true);
			SetInsecurePassword(pb, pb.Password);
			SetSecurePassword(pb, pb.SecurePassword);
			SetIsUpdating(pb, false);
		}

		////////////////////////////

		private void Attach()
		{
			_element.PasswordChanged += OnPasswordChanged;
			_element.KeyDown += OnKeyDown;
			_element.GotKeyboardFocus += OnGotKeyboardFocus;
			_element.LostKeyboardFocus += OnLostKeyboardFocus;
		}

		private void Detach()
		{
			// Quick fade out
			var layer = AdornerLayer.GetAdornerLayer(_element);
			if (null != layer && null != _capsLockAdorner)
			{
				_capsLockAdorner.FadeOut(layer);
			}

			_element.PasswordChanged -= OnPasswordChanged;
			_element.KeyDown -= OnKeyDown;
			_element.GotKeyboardFocus -= OnGotKeyboardFocus;
			_element.LostKeyboardFocus -= OnLostKeyboardFocus;
		}

		private void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			UpdateAdorner(false);
		}

		private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Caps Lock is read when focus arrives, because a toggle pressed while the box lacked
			// focus never reached OnKeyDown.
			bool capsLock = Keyboard.IsKeyToggled(Key.CapsLock);
			UpdateAdorner(capsLock);
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Auto-repeat is ignored. IsToggled gives the Caps Lock state after this press.
			if (e.Key == Key.CapsLock && !e.IsRepeat)
			{
				UpdateAdorner(e.IsToggled);
			}
		}

		private void UpdateAdorner(bool showCapsLockOn)
		{
			var layer = AdornerLayer.GetAdornerLayer(_element);
			if (null != layer && null != _capsLockAdorner)
			{
				// The banner always starts fading out first and is faded back in only if requested
				// and the box is focused. A show request while it is already showing therefore
				// restarts the fade-in from opacity 0.
				_capsLockAdorner.FadeOut(layer);
				if (showCapsLockOn && _element.IsFocused)
				{
					_capsLockAdorner.FadeIn(layer);
				}
			}
		}

		/////////////////////////////

		#region Private Classes
		private class CapsLockAdorner : Adorner
		{
			/// <summary>
			/// Hiding means the adorner is off the layer. FadingOut and the other two states mean
			/// it is still on the layer.
			/// </summary>
			private enum VisibilityState
			{
				FadingIn,
				Showing,
				FadingOut,
				Hiding
			}

			private readonly UIElement _root;
			private readonly Image _image;
			private VisibilityState _state = VisibilityState.Hiding;

			public CapsLockAdorner(PasswordBox element) :
					base(element)
			{
				var tempImage = new BitmapImage();
				tempImage.BeginInit();
				tempImage.UriSource = new Uri("pack://application:,,,/LormeNix.Foundation.UI;component/Resources/icon_yellowTriangeAlert_24x24.png");
				tempImage.EndInit();

				_image = new Image
				{
					Source = tempImage,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
					VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
					Stretch = Stretch.None,
					Margin = new Thickness(2, 0, 0, 0)
				};

				var text = new TextBlock
				{
					Text = LormeNix.Foundation.UI.Properties.Resources.Password_CapsLockDetected,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
					VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
					Margin = new Thickness(2, 2, 2, 2)
				};

				var stk = new StackPanel
				{
					Orientation = Orientation.Horizontal,
					Background = Brushes.LightYellow
				};

				stk.Children.Add(_image);
				stk.Children.Add(text);

				var border = new Border
				{
					BorderBrush = Brushes.Red,
					BorderThickness = new Thickness(2),
					Child = stk
				};
				// The Border is the adorner's only visual child, and measure, arrange and
				// visual-child lookup all go through it.
				_root = border;
				AddVisualChild(_root);
			}

			public void FadeIn(AdornerLayer layer)
			{
				EventHandler onComplete = (sender, args) =>
				{
					// The state is checked again because a FadeOut may have started since this
					// animation began. In that case the state is left as it is.
					if (_state == VisibilityState.FadingIn)
						_state = VisibilityState.Showing;
				};

				VisibilityState oldState = _state;
				_state = VisibilityState.FadingIn;

				if (oldState == VisibilityState.Hiding || oldState == VisibilityState.FadingOut)
				{
					// The adorner is added to the layer only from Hiding, because a fading-out
					// adorner is still on the layer. From Showing or FadingIn, completion runs at
					// once and the state becomes Showing.
					if (oldState == VisibilityState.Hiding)
						layer.Add(this);

					StartAnimation(onComplete);
				}
				else
					onComplete(null, null);
			}

			public void FadeOut(AdornerLayer layer)
			{
				EventHandler onComplete = (sender, args) =>
				{
					if (_state == VisibilityState.FadingOut)
					{
						// Removes every CapsLockAdorner on the adorned element, not only this
						// instance.
						Adorner[] adorners = layer.GetAdorners(AdornedElement);

						if (null != adorners)
						{
							foreach (Adorner adorner in adorners)
							{
								if (adorner is CapsLockAdorner)
									layer.Remove(adorner);
							}
						}

						_state = VisibilityState.Hiding;
					}
				};

				VisibilityState oldState = _state;
				_state = VisibilityState.FadingOut;

				// When it is already Hiding or FadingOut, completion runs at once. Because the
				// state was just set to FadingOut, that removes the adorner from the layer without
				// animating.
				if (oldState == VisibilityState.Showing || oldState == VisibilityState.FadingIn)
					StartAnimation(onComplete);
				else
					onComplete(null, null);
			}

			private void StartAnimation(EventHandler onComplete)
			{
				// FadingOut animates opacity from 1 to 0, and anything else from 0 to 1, over 0.25
				// seconds. SnapshotAndReplace discards a running fade and starts again from the
				// given From value.
				int from = (_state == VisibilityState.FadingOut ? 1 : 0);
				int to = 1 - from;

				var animation = new DoubleAnimation
				{
					From = from,
					To = to,
					Duration = new Duration(TimeSpan.FromSeconds(0.25))
				};
				animation.Completed += onComplete;

				BeginAnimation(OpacityProperty, animation, HandoffBehavior.SnapshotAndReplace);
			}

			protected override Size MeasureOverride(Size constraint)
			{
				// The root is measured so that its DesiredSize width is available in
				// ArrangeOverride.
				_root.Measure(constraint);
				return base.MeasureOverride(constraint);
			}

			protected override Size ArrangeOverride(Size finalSize)
			{
				PasswordBox passwordBox = (PasswordBox)AdornedElement;

				// Absolutely positioning relative to the top
				_root.Arrange(new Rect(0, -28, _root.DesiredSize.Width, 28));

				return base.ArrangeOverride(finalSize);
			}

			protected override Visual GetVisualChild(int index)
			{
				// The same root is returned for any index; VisualChildrenCount reports 1, so only
				// index 0 is requested.
				return _root;
			}

			protected override int VisualChildrenCount
			{
				get { return 1; }
			}
		}
		#endregion
	}
}

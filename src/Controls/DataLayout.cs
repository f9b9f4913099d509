/*
 * Wraps a caller-supplied view in an AbsoluteLayout that also holds a loading indicator and an
 * empty-data label, all stretched over the same full area, and shows at most one of the three
 * based on IsLoading and HasData. Init builds the loader and label once in the constructor. Each
 * change callback pushes its new value into those children or reads the other properties to work
 * out visibility again, so the properties can be set in any order. The text, font and color
 * properties only style the label, and LoaderColor only colors the loader.
 */
using MelvoTix.Xamarin.Base.Enums;
using Xamarin.Forms;

namespace MelvoTix.Xamarin.Base.Controls
{
	public class DataLayout : ContentView
	{
		/// <summary>
		/// Root layout handed to base.Content. Its children are the loader, the label and, once
		/// Content is set, the user view.
		/// </summary>
		AbsoluteLayout content;
		LoadingControl loader;
		LabelControl emptyDataLabel;
		/// <summary>
		/// The view last assigned through Content. It stays null until then, so the loading and
		/// data callbacks check for null before using it.
		/// </summary>
		View viewContent;

		public static readonly BindableProperty TextSizeProperty =
			BindableProperty.Create(nameof(TextSize), typeof(double), typeof(DataLayout), 10.0, BindingMode.TwoWay, propertyChanged: TextSizePropertyChanged);
		
		public static readonly BindableProperty TextProperty =
			BindableProperty.Create(nameof(Text), typeof(string), typeof(DataLayout), string.Empty, BindingMode.TwoWay, propertyChanged: TextPropertyChanged);

		public static readonly BindableProperty FontTypeProperty =
			BindableProperty.Create(nameof(FontType),typeof(FontType),typeof(DataLayout),FontType.None, BindingMode.TwoWay, propertyChanged:FontTypePropertyChanged);
        
		public static readonly BindableProperty TextColorProperty =
			BindableProperty.Create(nameof(TextColor),typeof(Color),typeof(DataLayout),Color.Transparent, BindingMode.TwoWay, propertyChanged:TextColorPropertyChanged);

		public static readonly BindableProperty LoaderColorProperty =
			BindableProperty.Create(nameof(LoaderColor), typeof(Color), typeof(DataLayout), Color.Transparent, BindingMode.TwoWay, propertyChanged: LoaderColorPropertyChanged);
        
		public static readonly BindableProperty IsLoadingProperty =
			BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(DataLayout), false, BindingMode.OneWay, propertyChanged: IsLoadingPropertyChanged);

		public static readonly BindableProperty HasDataProperty =
			BindableProperty.Create(nameof(HasData), typeof(bool), typeof(DataLayout), false, BindingMode.OneWay, propertyChanged: HasDataPropertyChanged);

		/// <summary>
		/// Hides the base ContentProperty so that values set through this type are stored here as
		/// the user view. base.Content keeps pointing at the internal layout.
		/// </summary>
		public static readonly new BindableProperty ContentProperty=
			BindableProperty.Create(nameof(Content), typeof(View), typeof(DataLayout), null, BindingMode.TwoWay, propertyChanged:ContentPropertyChanged);
        
		public double TextSize
		{
			get
			{
				return (double)GetValue(TextSizeProperty);
			}
			set
			{
				SetValue(TextSizeProperty, value);
			}
		}

		public string Text
		{
			get
			{
				return (string)GetValue(TextProperty);
			}
			set
			{
				SetValue(TextProperty, value);
			}
		}
		
		public FontType FontType
		{
			get
			{
				return (FontType)GetValue(FontTypeProperty);
			}
			set
			{
				SetValue(FontTypeProperty, value);
			}
		}

		public Color TextColor
		{
			get
			{
				return (Color)GetValue(TextColorProperty);
			}
			set
			{
				SetValue(TextColorProperty, value);
			}
		}

		public Color LoaderColor
		{
			get
			{
				return (Color)GetValue(LoaderColorProperty);
			}
			set
			{
				SetValue(LoaderColorProperty, value);
			}
		}

		public bool IsLoading
		{
			get
			{
				return (bool)GetValue(IsLoadingProperty);
			}
			set
			{
				SetValue(IsLoadingProperty, value);
			}
		}

		public bool HasData
		{
			get
			{
				return (bool)GetValue(HasDataProperty);
			}
			set
			{
				SetValue(HasDataProperty, value);
			}
		}

		public new View Content
		{
			get
			{
				return (View)GetValue(ContentProperty);
			}
			set
			{
				SetValue(ContentProperty, value);
			}
		}

		public DataLayout()
		{
			Init();
		}
        
		void Init()
		{
			// Fills the available space, so the proportional bounds given to each child resolve
			// against the full area of this control.
			content = new AbsoluteLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			
			loader = new LoadingControl
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				IsVisible = false
			};
			
			// Starts visible because the defaults are IsLoading false and HasData false, which is
			// the empty-data state.
			emptyDataLabel = new LabelControl
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				IsVisible = true
			};

			content.Children.Add(loader);
			// With AbsoluteLayoutFlags.All these values are proportions: position 0,0 and size 1,1
			// mean the child covers the whole layout. All children overlap, and later-added
			// children are drawn on top.
			AbsoluteLayout.SetLayoutBounds(loader, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loader, AbsoluteLayoutFlags.All);
			
			content.Children.Add(emptyDataLabel);
			AbsoluteLayout.SetLayoutBounds(emptyDataLabel, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(emptyDataLabel, AbsoluteLayoutFlags.All);

			// Must target base.Content, because Content on this class is the hiding property and
			// would route into ContentPropertyChanged instead.
			base.Content = content;
		}
		
		static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			DataLayout control = (DataLayout)bindable;
			
			control.emptyDataLabel.Text = (string)newValue;
		}

		/// <summary>
		/// A new value takes the place of the earlier view and shows as IsLoading and HasData
		/// say, whichever of them was set first.
		/// </summary>
		static void ContentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			DataLayout control = (DataLayout)bindable;
			
			// Removes the previous user view, so the layout never holds more than one alongside
			// the loader and label.
			if (oldValue != null)
				control.content.Children.Remove((View)oldValue);
			control.viewContent = (View)newValue;
			control.content.Children.Add(control.viewContent);

			AbsoluteLayout.SetLayoutBounds(control.viewContent, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(control.viewContent, AbsoluteLayoutFlags.All);

			// For example, with IsLoading true and HasData true, the result is false. The view
			// stays hidden until IsLoadingPropertyChanged runs with false.
			control.viewContent.IsVisible = !control.IsLoading && control.HasData;
		}

		/// <summary>
		/// Loading takes precedence, and only the loader shows while it is true. When it turns
		/// false, the label or the content is chosen from the current HasData, so HasData may be
		/// set before or after loading ends. Content may be set before or after either of them.
		/// </summary>
		static void IsLoadingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			DataLayout control = (DataLayout)bindable;
			bool isLoading = (bool)newValue;

			control.loader.IsVisible = isLoading;
			control.loader.IsLoading = isLoading;
			// For example, when loading turns false with HasData false, the label becomes visible
			// and the content stays hidden.
			control.emptyDataLabel.IsVisible = !isLoading && !control.HasData;
			if (control.viewContent != null)
				control.viewContent.IsVisible = !isLoading && control.HasData;
		}

		static void HasDataPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			DataLayout control = (DataLayout)bindable;
			bool hasData = (bool)newValue;
			
			// While loading, the new value is only stored. IsLoadingPropertyChanged reads it
			// later, when loading ends.
			if (control.IsLoading)
				return;

			if (control.viewContent != null)
				control.viewContent.IsVisible = hasData;
			control.emptyDataLabel.IsVisible = !hasData;
		}
		
		static void TextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			DataLayout control = (DataLayout)bindable;
			
			control.emptyDataLabel.TextColor  = (Color)newValue;
		}

		static void LoaderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			DataLayout control = (DataLayout)bindable;

			control.loader.PointColor = (Color)newValue;
		}

		static void FontTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			DataLayout control = (DataLayout)bindable;
			
			control.emptyDataLabel.FontType = (FontType)newValue;
		}

		static void TextSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			DataLayout control = (DataLayout)bindable;

			control.emptyDataLabel.FontSize = (double)newValue;
		}
	}
}

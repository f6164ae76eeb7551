/*
 * Wraps whatever content the control is given in a two-row frame. The top row is a 31-pixel header
 * holding a resource-coloured rectangle and a white title. The bottom row holds a background
 * rectangle, with the original content inset 10 pixels on top of it. The constructor creates the
 * parts that the Title and RectBackground callbacks write to, so those properties work whether
 * they are set before or after the frame exists. OnInitialized builds the grid once the control's
 * properties and content have been applied, then swaps the grid in as the new Content.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace AntiBrowserSpy.Controls
{
	public class Container : UserControl
	{
		public Image Image;
		public TextBlock TitleTextBlock;
		public Rectangle BlackRect;
		public Rectangle BackgroundRectangle;

		#region Dependency Properties
		public static DependencyProperty TitleProperty =
			DependencyProperty.Register("Title", typeof(string), typeof(Container),
			new PropertyMetadata(TitleCallback));

		public static DependencyProperty RectBackgroundProperty =
			DependencyProperty.Register("RectBackground", typeof(Brush), typeof(Container),
			new PropertyMetadata(RectBackgroundCallback));
		#endregion

		public Container()
		{
			Image = new Image();
			TitleTextBlock = new TextBlock();
			BlackRect = new Rectangle();
			BackgroundRectangle = new Rectangle();
			// Dynamic resource link, so the fill follows the AbsContainerBackground resource until
			// RectBackground assigns a brush directly.
			BackgroundRectangle.SetResourceReference(Shape.FillProperty, "AbsContainerBackground");
		}

		protected override void OnInitialized(System.EventArgs e)
		{
			base.OnInitialized(e);

			var container = new Grid
			{
				Name = "rootGrid",
				VerticalAlignment = VerticalAlignment.Stretch,
				HorizontalAlignment = HorizontalAlignment.Stretch
			};

			container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(31, GridUnitType.Pixel) });
			// Default star height: the body row takes all the space left below the header.
			container.RowDefinitions.Add(new RowDefinition());

			//header rect
			var headerRect = new Rectangle();
			headerRect.SetResourceReference(Shape.FillProperty, "AbsGreen");
			container.Children.Add(headerRect);
			Grid.SetRow(headerRect, 0);

			//title
			TitleTextBlock.Name = "title";
			TitleTextBlock.FontSize = 15;
			TitleTextBlock.Foreground = Brushes.White;
			TitleTextBlock.HorizontalAlignment = HorizontalAlignment.Left;
			TitleTextBlock.VerticalAlignment = VerticalAlignment.Center;
			TitleTextBlock.FontWeight = FontWeights.SemiBold;
			TitleTextBlock.Margin = new Thickness(14, 0, 0, 0);
			// Added after the header rectangle in the same row, so the title draws on top of it.
			container.Children.Add(TitleTextBlock);
			Grid.SetRow(TitleTextBlock, 0);

			//background rectangle
			container.Children.Add(BackgroundRectangle);
			Grid.SetRow(BackgroundRectangle, 1);

			//content presenter
			var contentPresenter = new ContentPresenter
			{
				Margin = new Thickness(10),
				Content = Content
			};
			// Content still holds the user's content here, and it must be read before the grid
			// replaces it below.
			container.Children.Add(contentPresenter);
			Grid.SetRow(contentPresenter, 1);

			Content = container;
		}
		private static void TitleCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Container)d).TitleTextBlock.Text = e.NewValue.ToString();
		}

		[Browsable(true), Category("Common")]
		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		private static void RectBackgroundCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Container)d).BackgroundRectangle.Fill = (Brush)e.NewValue;
		}

		[Browsable(true), Category("Common")]
		public Brush RectBackground
		{
			get { return (Brush)GetValue(RectBackgroundProperty); }
			set { SetValue(RectBackgroundProperty, value); }
		}
	}
}

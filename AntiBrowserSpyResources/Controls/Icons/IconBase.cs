/*
 * Icon control whose outline brush switches between Color and MouseOverColor as the mouse moves
 * over it. A MultiBinding passes IsMouseOver, Color and MouseOverColor, in that order, to
 * HoverBrushConverter, which picks the brush. WPF evaluates it again whenever any of the three
 * changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace AntiBrowserSpyResources.Controls.Icons
{
    /// <summary>
    /// Base of the icon controls: drawn in Color, and in MouseOverColor while the mouse is over it.
    /// The drawing is a blank placeholder (a plain circle) until the real artwork is added.
    /// </summary>
    public class IconBase : UserControl
    {
        /// <summary>
        /// Both brushes default to black, so hovering shows no change until one of them is set.
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Brush), typeof(IconBase), new PropertyMetadata(Brushes.Black));

        public static readonly DependencyProperty MouseOverColorProperty =
            DependencyProperty.Register("MouseOverColor", typeof(Brush), typeof(IconBase), new PropertyMetadata(Brushes.Black));

        public IconBase()
        {
            // A fixed 24 by 24 size that a caller can still override.
            Width = 24;
            Height = 24;
            var shape = new Ellipse { StrokeThickness = 2 };
            var stroke = new MultiBinding { Converter = new HoverBrushConverter() };
            // The converter reads the values by position, so these three Adds must keep this
            // order.
            stroke.Bindings.Add(new Binding("IsMouseOver") { Source = this });
            stroke.Bindings.Add(new Binding("Color") { Source = this });
            stroke.Bindings.Add(new Binding("MouseOverColor") { Source = this });
            shape.SetBinding(Shape.StrokeProperty, stroke);
            Content = shape;
        }

        public Brush Color
        {
            get { return (Brush)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public Brush MouseOverColor
        {
            get { return (Brush)GetValue(MouseOverColorProperty); }
            set { SetValue(MouseOverColorProperty, value); }
        }

        private class HoverBrushConverter : IMultiValueConverter
        {
            public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // values[0] is IsMouseOver: true picks MouseOverColor (values[2]); anything else,
                // including an unset value, picks Color (values[1]).
                return values[0] is bool && (bool)values[0] ? values[2] : values[1];
            }

            public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                return null;
            }
        }
    }
}

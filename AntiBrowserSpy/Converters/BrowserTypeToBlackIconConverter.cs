/*
 * Turns a BrowserType into a new icon control drawn black in both its normal and mouse-over
 * colours, for one-way bindings only, since ConvertBack throws. Seven browser types map to their
 * own icon classes. Every other value goes to BaseIconHelper.GetBaseIcon with the same two black
 * brushes. In the designer it returns null instead of building icons.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using AntiBrowserSpy.Utils;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpy.Converters
{
	[ValueConversion(typeof(BrowserType), typeof(UserControl))]
	public class BrowserTypeToBlackIconConverter : IValueConverter
	{
		private FrameworkElement _fe;
		/// <summary>
		/// Created on first use and kept; it serves only as the object the design-mode check is
		/// asked about.
		/// </summary>
		private FrameworkElement Fe
		{
			get
			{
				return _fe ?? (_fe = new FrameworkElement());
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (DesignerProperties.GetIsInDesignMode(Fe))
				return null;

			// Each call builds a new control rather than sharing one, since a WPF element can sit
			// under only one parent at a time.
			switch ((BrowserType)value)
			{
				case BrowserType.Firefox:
					return new AntiBrowserSpyResources.Controls.Icons.Firefox
					{
						Color = Brushes.Black,
						MouseOverColor = Brushes.Black
					};
				case BrowserType.Chrome:
					return new AntiBrowserSpyResources.Controls.Icons.Chrome
					{
						Color = Brushes.Black,
						MouseOverColor = Brushes.Black
					};
				case BrowserType.IE:
					return new AntiBrowserSpyResources.Controls.Icons.IE
					{
						Color = Brushes.Black,
						MouseOverColor = Brushes.Black
					};
				case BrowserType.Edge:
					return new AntiBrowserSpyResources.Controls.Icons.Edge
					{
						Color = Brushes.Black,
						MouseOverColor = Brushes.Black
					};
				case BrowserType.Safari:
					return new AntiBrowserSpyResources.Controls.Icons.Safari
					{
						Color = Brushes.Black,
						MouseOverColor = Brushes.Black
					};
				case BrowserType.Opera:
					return new AntiBrowserSpyResources.Controls.Icons.Opera
					{
						Color = Brushes.Black,
						MouseOverColor = Brushes.Black
					};
				case BrowserType.Telekom:
					return new AntiBrowserSpyResources.Controls.Icons.Telekom
					{
						Color = Brushes.Black,
						MouseOverColor = Brushes.Black
					};
				default:
					// The other Chromium-family browsers (listed in the full backup) get the icon
					// BaseIconHelper gives them.
					return BaseIconHelper.GetBaseIcon((BrowserType)value, Brushes.Black, Brushes.Black);
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}

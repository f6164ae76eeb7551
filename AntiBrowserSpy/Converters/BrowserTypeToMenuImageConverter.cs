/*
 * Maps a BrowserType and a state number to an image path held in resources; the state comes as the
 * string ConverterParameter, where 0 is normal, 1 mouse-over and 2 passive. Each state has its own
 * helper, which picks a resource key by browser and returns the found resource's ToString. Lookups
 * go through Fe, a bare element outside any tree, so FindResource reaches only application and
 * theme resources. Browser types without a case and unknown states give null, and in the designer
 * it always returns null.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpy.Converters
{
	[ValueConversion(typeof(BrowserType), typeof(string))]
	public class BrowserTypeToMenuImageConverter : IValueConverter
	{
		private FrameworkElement _fe;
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

			// The parameter must be a numeric string: a non-string parameter fails the cast, and
			// text such as "x" makes int.Parse throw. For example, "1" with Chrome reaches
			// GetMouseOverImageSource and the subnav_chrome_white key.
			var stateParam = int.Parse((string)parameter);
			var browserType = (BrowserType)value;

			switch (stateParam)
			{
				case 0:
					return GetNormalImageSource(browserType);
				case 1:
					return GetMouseOverImageSource(browserType);
				case 2:
					return GetPassiveImageSource(browserType);
				default:
					return null;
			}
		}

		private string GetNormalImageSource(BrowserType browserType)
		{
			string path = null;

			switch (browserType)
			{
				case BrowserType.Firefox:
					// FindResource throws if the key is absent, so each key listed here has to
					// exist in reachable resources.
					path = Fe.FindResource("subnav_mozilla").ToString();
					break;
				case BrowserType.Chrome:
					path = Fe.FindResource("subnav_chrome").ToString();
					break;
				case BrowserType.IE:
					path = Fe.FindResource("subnav_ie").ToString();
					break;
				case BrowserType.Edge:
					path = Fe.FindResource("subnav_edge").ToString();
					break;
				case BrowserType.Safari:
					path = Fe.FindResource("subnav_safari").ToString();
					break;
				case BrowserType.Opera:
					path = Fe.FindResource("subnav_opera").ToString();
					break;
				case BrowserType.Telekom:
					path = Fe.FindResource("subnav_telekom").ToString();
					break;
			}

			// Still null for any browser type not listed above.
			return path;
		}

		private string GetMouseOverImageSource(BrowserType browserType)
		{
			string path = null;

			switch (browserType)
			{
				case BrowserType.Firefox:
					// Mouse-over keys add _white to the normal key.
					path = Fe.FindResource("subnav_mozilla_white").ToString();
					break;
				case BrowserType.Chrome:
					path = Fe.FindResource("subnav_chrome_white").ToString();
					break;
				case BrowserType.IE:
					path = Fe.FindResource("subnav_ie_white").ToString();
					break;
				case BrowserType.Edge:
					path = Fe.FindResource("subnav_edge_white").ToString();
					break;
				case BrowserType.Safari:
					path = Fe.FindResource("subnav_safari_white").ToString();
					break;
				case BrowserType.Opera:
					path = Fe.FindResource("subnav_opera_white").ToString();
					break;
				case BrowserType.Telekom:
					path = Fe.FindResource("subnav_telekom_white").ToString();
					break;
			}

			return path;
		}

		private string GetPassiveImageSource(BrowserType browserType)
		{
			string path = null;

			switch (browserType)
			{
				case BrowserType.Firefox:
					// Passive keys add _passiv to the normal key, and Firefox uses mozilla in all
					// three key sets.
					path = Fe.FindResource("subnav_mozilla_passiv").ToString();
					break;
				case BrowserType.Chrome:
					path = Fe.FindResource("subnav_chrome_passiv").ToString();
					break;
				case BrowserType.IE:
					path = Fe.FindResource("subnav_ie_passiv").ToString();
					break;
				case BrowserType.Edge:
					path = Fe.FindResource("subnav_edge_passiv").ToString();
					break;
				case BrowserType.Safari:
					path = Fe.FindResource("subnav_safari_passiv").ToString();
					break;
				case BrowserType.Opera:
					path = Fe.FindResource("subnav_opera_passiv").ToString();
					break;
				case BrowserType.Telekom:
					path = Fe.FindResource("subnav_telekom_passiv").ToString();
					break;
			}

			return path;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}

/*
 * A RichTextBox whose document can be set through the bindable Text dependency property, whose
 * change callback copies each new FlowDocument into Document. Mode is a string dependency property
 * with no default and no callback.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;

namespace AntiBrowserSpy.Controls
{
	public class RichTextBoxUserControl : RichTextBox
	{
		public static DependencyProperty TextProperty =
		DependencyProperty.Register("Text", typeof(FlowDocument), typeof(RichTextBoxUserControl),
		new PropertyMetadata(TextCallback));

		public static DependencyProperty ModeProperty =
		DependencyProperty.Register("Mode", typeof(string), typeof(RichTextBoxUserControl),
		new PropertyMetadata(null));

		private static void TextCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// A null Text is ignored, so clearing the value keeps the document already shown.
			if (e.NewValue != null)
				((RichTextBoxUserControl)d).Document = (FlowDocument)e.NewValue;
		}

		[Browsable(true), Category("Common")]
		public FlowDocument Text
		{
			get { return (FlowDocument)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		[Browsable(true), Category("Common")]
		public string Mode
		{
			get { return (string)GetValue(ModeProperty); }
			set { SetValue(ModeProperty, value); }
		}
	}
}

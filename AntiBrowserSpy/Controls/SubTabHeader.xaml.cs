using System.Windows;
using AntiBrowserSpyResources.Controls.Icons;

namespace AntiBrowserSpy.Controls
{
    /// <summary>
    /// Header of a sub-tab: icon, title, a count badge shown while the count is above zero, and a
    /// mark while the browser runs.
    /// </summary>
    public partial class SubTabHeader
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(SubTabHeader));

        /// <summary>The count, as a number or its text; 0 hides the badge.</summary>
        public static readonly DependencyProperty LabelContentProperty =
            DependencyProperty.Register("LabelContent", typeof(object), typeof(SubTabHeader), new PropertyMetadata(0));

        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(SubTabHeader));

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(IconBase), typeof(SubTabHeader));

        public SubTabHeader()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public object LabelContent
        {
            get { return GetValue(LabelContentProperty); }
            set { SetValue(LabelContentProperty, value); }
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public IconBase Icon
        {
            get { return (IconBase)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
    }
}

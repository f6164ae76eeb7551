using System.Windows;

namespace AntiBrowserSpy.Controls
{
    /// <summary>
    /// A whole number between Minimum and Maximum, typed in or stepped with the two buttons.
    /// </summary>
    public partial class NumericUpDown
    {
        private int _currentValue;

        public NumericUpDown()
        {
            InitializeComponent();
        }

        public int Minimum { get; set; }

        public int Maximum { get; set; }

        public int CurrentValue
        {
            get { return _currentValue; }
            set
            {
                _currentValue = value;
                ValueBox.Text = value.ToString();
            }
        }

        /// <summary>Takes a typed number only while it lies in the range.</summary>
        private void ValueBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            int value;
            if (int.TryParse(ValueBox.Text, out value) && value >= Minimum && value <= Maximum)
                _currentValue = value;
        }

        private void ValueBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ValueBox.Text = _currentValue.ToString();
        }

        private void Up_Click(object sender, RoutedEventArgs e)
        {
            if (_currentValue < Maximum)
                CurrentValue = _currentValue + 1;
        }

        private void Down_Click(object sender, RoutedEventArgs e)
        {
            if (_currentValue > Minimum)
                CurrentValue = _currentValue - 1;
        }
    }
}

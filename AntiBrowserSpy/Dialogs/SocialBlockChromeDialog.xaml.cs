using AntiBrowserSpy.View;

namespace AntiBrowserSpy.Dialogs
{
    /// <summary>
    /// Tells that the social block takes effect after a restart of the Chromium browser, with an
    /// advice line below.
    /// </summary>
    public partial class SocialBlockChromeDialog
    {
        public SocialBlockChromeDialog()
        {
            Owner = MainWindow.Handle;
            InitializeComponent();
        }

        public void SetMessage(string text)
        {
            Message.Text = text;
        }

        public void SetAdviceMessage(string text)
        {
            AdviceMessage.Text = text;
        }
    }
}

/*
 * Popup panel for one DateBox. Assigning the box shows its date range, Close hides the popup, and
 * Delete removes the box from the canvas named ToolBar before hiding. Both actions look up their
 * targets by name through LayoutRoot.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;



namespace DatePlannerTest
{
    public partial class DateBoxPopup : UserControl
    {
        public DateBoxPopup()
        {
            InitializeComponent();
        }
        private DateBox _objDateBox;
        public DateBox objDateBox
        {
            get { return _objDateBox; }
            set
            {
                // The value is dereferenced at once, so it must not be null.
                _objDateBox = value;
                txtMessage.Text = _objDateBox.DayBoxStart.ToShortDateString() + " - " + _objDateBox.DayBoxStop.ToShortDateString();
                txtMessage.UpdateLayout();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            Canvas objCalendarCanvas = (Canvas)LayoutRoot.FindName("ToolBar");
            objCalendarCanvas.Children.Remove(_objDateBox);
            ClosePopup();
        }

        private void ClosePopup()
        {
            // Mouse capture is released before the popup is closed, so the popup no longer holds
            // the mouse once it is hidden.
            System.Windows.Controls.Primitives.Popup popupMenu = (System.Windows.Controls.Primitives.Popup)LayoutRoot.FindName("DeletePopup");
            popupMenu.ReleaseMouseCapture();
            popupMenu.IsOpen = false;
        }
    }
}

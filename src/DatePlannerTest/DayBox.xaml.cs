/*
 * A single calendar day cell whose two write-only properties set the day number shown and the
 * background brush of its canvas. Neither value can be read back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;


namespace DatePlannerTest
{
    public partial class DayBox : UserControl
    {
        public DayBox()
        {
            InitializeComponent();
        }

        public string DayNumberText
        {
            set
            {
                DayNumber.Text = value;
            }
        }

        public System.Windows.Media.Brush DayCanvasColor
        {
            set
            {
                DayCanvas.Background = value;
            }
        }
    }
}

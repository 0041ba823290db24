/*
 * Shows a date range as a horizontal block that is 24 units wide per day, counting both the start
 * and stop days. The constructor stores the row and the two dates and derives the width from them.
 * Tooltips with the range go on the rectangle and on both side handles.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace DatePlannerTest
{
    public partial class DateBox : UserControl
    {
        private int _BoxRow;
        private DateTime _DayBoxStart;
        private DateTime _DayBoxStop;

        public int BoxRow
        {
            get { return _BoxRow; }
            set { _BoxRow = value; }
        }

        /// <summary>
        /// Setting the start or stop date here does not resize the box. Tooltips pick up new dates
        /// only when BoxSize is next set.
        /// </summary>
        public DateTime DayBoxStart
        {
            get { return _DayBoxStart; }
            set { _DayBoxStart = value; }
        }

        public DateTime DayBoxStop
        {
            get { return _DayBoxStop; }
            set { _DayBoxStop = value; }
        }

        /// <summary>
        /// Keeps the control and its rectangle at the same width and places the right handle 2
        /// units in from the right edge.
        /// </summary>
        public double BoxSize
        {
            get { return this.Width; }
            set
            {
                BoxRetangle.Width = value;
                this.Width = value;
                RightSideHandle.SetValue(Canvas.LeftProperty, value - 2);
                SetToolTip();
            }
        }

        public DateBox()
        {
            // Required to initialize variables
            this.InitializeComponent();
        }

        public DateBox(int parmBoxRow, DateTime parmDayBoxStart, DateTime parmDayBoxStop)
        {
            // Required to initialize variables
            this.InitializeComponent();

            _BoxRow = parmBoxRow;
            _DayBoxStart = parmDayBoxStart;
            _DayBoxStop = parmDayBoxStop;

            // TimeSpan.Days drops any partial day, so a stop two days after the start gives 2 * 24
            // + 24 = 72, and a same-day range is still 24 wide.
            TimeSpan objTimeSpan = _DayBoxStop - _DayBoxStart;
            int intNumDays = objTimeSpan.Days;
            this.BoxSize = intNumDays * 24 + 24;
            SetToolTip();
        }

        private void SetToolTip()
        {
            ToolTipService.SetToolTip(BoxRetangle, _DayBoxStart.ToShortDateString() + " - " + _DayBoxStop.ToShortDateString());
            ToolTipService.SetToolTip(LeftSideHandle, _DayBoxStart.ToShortDateString() + " - " + _DayBoxStop.ToShortDateString());
            ToolTipService.SetToolTip(RightSideHandle, _DayBoxStart.ToShortDateString() + " - " + _DayBoxStop.ToShortDateString());
        }
    }
}

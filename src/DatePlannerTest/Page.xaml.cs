/*
 * Renders a year planner on a wide canvas where each day is a 24-pixel column and each row is 24
 * pixels high. The user can pan it, add one-day boxes by clicking, resize boxes by dragging their
 * edges, and open a popup by clicking inside a box. DisplayYear rebuilds the canvas for a year:
 * month headers with greyed weekends, then gridlines, then that year's stored boxes. A mouse press
 * chooses between pan, resize and popup, and attaches move and release handlers that the release
 * handler or StopMouseDrag detach again. Boxes are kept in colDateBoxAllYears between year changes
 * and live on the canvas while their year is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;


namespace DatePlannerTest
{
    public class Page : UserControl
    {
        #region Variable Declarations
        internal Canvas ToolBarWindow;
        internal Canvas ToolBar;
        internal System.Windows.Controls.Primitives.ScrollBar ctlScrollBar;
        internal ComboBox dlYear;
        private bool _contentLoaded;
        /// <summary>
        /// Press position measured relative to ToolBar itself; UpdateToolBarPosition subtracts it
        /// from a parent-relative point so the grabbed spot stays under the cursor.
        /// </summary>
        Point StartingDragPoint;
        /// <summary>
        /// Press position relative to ToolBar's parent, which doesn't move when ToolBar pans; used
        /// for the click tolerance and for the resize direction.
        /// </summary>
        Point StartingCanvasDragPoint;
        System.Windows.Controls.Primitives.Popup objDateBoxPopup;
        /// <summary>
        /// Box whose edge is being dragged; null means a press pans the canvas or adds a box
        /// instead.
        /// </summary>
        DateBox objResizingDateBox;
        /// <summary>
        /// Boxes of every year; it is only rebuilt from the canvas when the year changes, so edits
        /// to the shown year live only on ToolBar until then.
        /// </summary>
        List<DateBox> colDateBoxAllYears;
        /// <summary>
        /// First day of the year currently drawn; dlYear_SelectionChanged uses it to drop that
        /// year's stale entries before adding the boxes found on the canvas.
        /// </summary>
        DateTime dtCurrentYear;
        /// <summary>
        /// Holds "Left" or "Right" for the grabbed edge; ToolBar_MouseMove picks the resize method
        /// from it.
        /// </summary>
        string strResizingDateBoxSide = "";
        #endregion

        /// <summary>
        /// Page Load
        /// </summary>
        public Page()
        {
            // Must run first because it assigns ToolBar, dlYear and the other fields through
            // FindName; before that they are null.
            InitializeComponent();
            // This selection happens while colDateBoxAllYears is still null, so the
            // selection-changed handler, which does nothing on null, doesn't redisplay yet.
            dlYear.SelectedIndex = 0;
            CreateDefaultData();
            // dtCurrentYear and the string passed to DisplayYear name the same year; if they
            // differed, the next year change would keep the wrong stored boxes.
            dtCurrentYear = new DateTime(2009, 1, 1);
            DisplayYear("2009");
            // The popup goes on ToolBarWindow rather than ToolBar, so later ToolBar.Children.Clear
            // calls leave it in place.
            CreatePopup();
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (!_contentLoaded)
            {
                _contentLoaded = true;
                Application.LoadComponent(this, new Uri("/DatePlannerTest;component/Page.xaml", UriKind.Relative));
                this.ToolBarWindow = ((Canvas)(this.FindName("ToolBarWindow")));
                this.ToolBar = ((Canvas)(this.FindName("ToolBar")));
                this.ctlScrollBar = ((System.Windows.Controls.Primitives.ScrollBar)(this.FindName("ctlScrollBar")));
                this.dlYear = ((ComboBox)(this.FindName("dlYear")));
            }
        }

        /// <summary>
        /// Create Default Date Boxes
        /// </summary>
        private void CreateDefaultData()
        {
            // Both seed boxes use rows above 2, which InsertBox requires.
            colDateBoxAllYears = new List<DateBox>();
            DateBox objDateBox;
            objDateBox = new DateBox(3, new DateTime(2009, 1, 10), new DateTime(2009, 1, 14));
            colDateBoxAllYears.Add(objDateBox);
            objDateBox = new DateBox(4, new DateTime(2009, 1, 5), new DateTime(2009, 1, 6));
            colDateBoxAllYears.Add(objDateBox);
        }

        /// <summary>
        /// Get Events For Current Year
        /// </summary>
        private void LoadEventsForYear()
        {
            // Picks stored boxes whose start falls in the selected year; a box starting in
            // December and ending in January belongs only to the earlier year.
            List<DateBox> colDateBoxYears = colDateBoxAllYears.Where(x => x.DayBoxStart.Year == Convert.ToInt32(GetSelectedYear())).ToList<DateBox>();
            foreach (DateBox objDateBox in colDateBoxYears)
            {
                // Span in whole days between start and stop: 10 to 14 January gives 4, which the
                // edge test in the mouse-down handler treats as (4 + 1) * 24 = 120 pixels wide.
                TimeSpan days = objDateBox.DayBoxStop - objDateBox.DayBoxStart;
                int intDays = days.Days;
                // X is the day of year (1 for 1 January) and Y the row, the same cell coordinates
                // BoxClicked produces, so both paths share InsertBox.
                Point objPoint = new Point(objDateBox.DayBoxStart.DayOfYear, objDateBox.BoxRow);
                // InsertBox builds a new DateBox on the canvas rather than adding the stored one;
                // the stored instance only supplies dates and row.
                InsertBox(objPoint, intDays);
            }
        }

        /// <summary>
        /// Create Popup
        /// </summary>
        private void CreatePopup()
        {
            objDateBoxPopup = new System.Windows.Controls.Primitives.Popup();
            objDateBoxPopup.Name = "DeletePopup";
            // The child is a DateBoxPopup control; ShowPopup later finds it by the name
            // GanttPopUpBox to hand over the clicked box.
            objDateBoxPopup.Child = new DatePlannerTest.DateBoxPopup();
            objDateBoxPopup.SetValue(Canvas.LeftProperty, 150d);
            objDateBoxPopup.SetValue(Canvas.TopProperty, 150d);
            objDateBoxPopup.HorizontalOffset = 25;
            objDateBoxPopup.VerticalOffset = 25;
            ToolBarWindow.Children.Add(objDateBoxPopup);
            // Starts closed; ShowPopup opens it.
            objDateBoxPopup.IsOpen = false;
        }

        /// <summary>
        /// Show Popup
        /// </summary>
        private void ShowPopup(DateBox objDateBox)
        {
            // Opening only when closed means a click on another box while the popup shows doesn't
            // switch the box it holds.
            if (!objDateBoxPopup.IsOpen)
            {
                // The popup takes mouse capture, so further mouse events go to it while open.
                objDateBoxPopup.CaptureMouse();
                DatePlannerTest.DateBoxPopup ctlPopup = (DatePlannerTest.DateBoxPopup)objDateBoxPopup.FindName("GanttPopUpBox");
                ctlPopup.objDateBox = objDateBox;
                objDateBoxPopup.IsOpen = true;
            }
        }

        /// <summary>
        /// Populates the calender after the year has been selected
        /// </summary>
        private void DisplayYear(string strYear)
        {
            // Clearing removes month headers, gridlines and every DateBox of the previous year;
            // dlYear_SelectionChanged collects those boxes before calling this.
            ToolBar.Children.Clear();

            List<DatePlannerMonth> objMonthList = DatePlannerMonth.GetMonths(strYear);
            double StartPosition = 0;
            foreach (DatePlannerMonth objDatePlannerMonth in objMonthList)
            {
                AddMonthToToolbar(objDatePlannerMonth, strYear, StartPosition);
                // Each month starts where the previous one ended, so header positions are the
                // running sum of MonthWidth.
                StartPosition = StartPosition + objDatePlannerMonth.MonthWidth;
            }
            // This order sets drawing order: headers, then gridlines, then boxes, so later
            // children draw over earlier ones.
            DisplayGridlines();
            LoadEventsForYear();
        }

        /// <summary>
        /// Populate the grey gridlines in display area
        /// </summary>
        private void DisplayGridlines()
        {
            //Vertical Gridlines
            for (int i = 24; i < (int)ToolBar.Width + 1; i = i + 24)
            {
                // Vertical lines sit on every 24-pixel day boundary from 24 up to the toolbar
                // width inclusive, all starting at top 43, below the month headers.
                DisplayVerticalGridLine(i);
            }

            // Horizontal lines start at 43 and repeat every 24 pixels while still above the
            // toolbar height.
            for (int i = 43; i < (int)ToolBar.Height; i = i + 24)
            {
                DisplayHorizontalGridLine(i);
            }
        }

        /// <summary>
        /// add each control
        /// </summary>
        private void DisplayVerticalGridLine(double i)
        {
            DatePlannerTest.VerticalGridLine ctlVerticalGridLine = new DatePlannerTest.VerticalGridLine();
            ctlVerticalGridLine.SetValue(Canvas.LeftProperty, i);
            ctlVerticalGridLine.SetValue(Canvas.TopProperty, 43d);
            ToolBar.Children.Add(ctlVerticalGridLine);
        }

        /// <summary>
        /// Add each control
        /// </summary>
        private void DisplayHorizontalGridLine(double i)
        {
            DatePlannerTest.HorizontalGridLine ctlHorizontalGridLine = new DatePlannerTest.HorizontalGridLine();
            ctlHorizontalGridLine.SetValue(Canvas.LeftProperty, 1d);
            ctlHorizontalGridLine.SetValue(Canvas.TopProperty, i);
            ToolBar.Children.Add(ctlHorizontalGridLine);
        }

        /// <summary>
        /// ADDS THE MONTHS TO THE CONTROL
        /// </summary>
        private void AddMonthToToolbar(DatePlannerMonth objDatePlannerMonth, string strYear, double StartPosition)
        {
            DatePlannerTest.MonthBox ctlMonthBox = new MonthBox();
            ctlMonthBox.Month = objDatePlannerMonth.Month;
            ctlMonthBox.BoxWidth = objDatePlannerMonth.MonthWidth;
            ctlMonthBox.SetValue(Canvas.LeftProperty, StartPosition);
            ctlMonthBox.SetValue(Canvas.TopProperty, 1d);
            //Check for the weekends
            ctlMonthBox = MarkWeekends(ctlMonthBox, objDatePlannerMonth, strYear);
            // Weekend colouring is applied before the box is added, on the same MonthBox instance
            // that MarkWeekends returns.
            ToolBar.Children.Add(ctlMonthBox);
        }

        /// <summary>
        /// Mark the weekends
        /// </summary>
        private static MonthBox MarkWeekends(DatePlannerTest.MonthBox objMonthBox, DatePlannerMonth objDatePlannerMonth, string strYear)
        {
            // The month text is parsed back to a date; the loop treats it as the month's first
            // day, so offset i maps to day number i + 1.
            DateTime dtMonthYear = Convert.ToDateTime(objDatePlannerMonth.Month);
            // DaysInMonth bounds the loop, so a 28-day February gives offsets 0 to 27 and days 1
            // to 28.
            for (int i = 0; i < DateTime.DaysInMonth(dtMonthYear.Year, dtMonthYear.Month); i++)
            {
                // Both comparisons run, since | doesn't short-circuit; a day is greyed when it is
                // a Saturday or a Sunday.
                if (dtMonthYear.AddDays(i).DayOfWeek == System.DayOfWeek.Saturday | dtMonthYear.AddDays(i).DayOfWeek == System.DayOfWeek.Sunday)
                {
                    MarkDay(i + 1, objMonthBox);
                }
            }
            return objMonthBox;
        }

        /// <summary>
        /// Mark Day Weekend
        /// </summary>
        private static void MarkDay(int i, MonthBox objMonthBox)
        {
            // One new grey brush per marked day.
            Brush objCanvasColor = new SolidColorBrush(Colors.Gray);
            // Maps the day number to the matching day child _01 to _31; numbers outside 1 to 31
            // match no case and change nothing.
            switch (i)
            {
                case 1:
                    objMonthBox._01.DayCanvasColor = objCanvasColor;
                    break;
                case 2:
                    objMonthBox._02.DayCanvasColor = objCanvasColor;
                    break;
                case 3:
                    objMonthBox._03.DayCanvasColor = objCanvasColor;
                    break;
                case 4:
                    objMonthBox._04.DayCanvasColor = objCanvasColor;
                    break;
                case 5:
                    objMonthBox._05.DayCanvasColor = objCanvasColor;
                    break;
                case 6:
                    objMonthBox._06.DayCanvasColor = objCanvasColor;
                    break;
                case 7:
                    objMonthBox._07.DayCanvasColor = objCanvasColor;
                    break;
                case 8:
                    objMonthBox._08.DayCanvasColor = objCanvasColor;
                    break;
                case 9:
                    objMonthBox._09.DayCanvasColor = objCanvasColor;
                    break;
                case 10:
                    objMonthBox._10.DayCanvasColor = objCanvasColor;
                    break;
                case 11:
                    objMonthBox._11.DayCanvasColor = objCanvasColor;
                    break;
                case 12:
                    objMonthBox._12.DayCanvasColor = objCanvasColor;
                    break;
                case 13:
                    objMonthBox._13.DayCanvasColor = objCanvasColor;
                    break;
                case 14:
                    objMonthBox._14.DayCanvasColor = objCanvasColor;
                    break;
                case 15:
                    objMonthBox._15.DayCanvasColor = objCanvasColor;
                    break;
                case 16:
                    objMonthBox._16.DayCanvasColor = objCanvasColor;
                    break;
                case 17:
                    objMonthBox._17.DayCanvasColor = objCanvasColor;
                    break;
                case 18:
                    objMonthBox._18.DayCanvasColor = objCanvasColor;
                    break;
                case 19:
                    objMonthBox._19.DayCanvasColor = objCanvasColor;
                    break;
                case 20:
                    objMonthBox._20.DayCanvasColor = objCanvasColor;
                    break;
                case 21:
                    objMonthBox._21.DayCanvasColor = objCanvasColor;
                    break;
                case 22:
                    objMonthBox._22.DayCanvasColor = objCanvasColor;
                    break;
                case 23:
                    objMonthBox._23.DayCanvasColor = objCanvasColor;
                    break;
                case 24:
                    objMonthBox._24.DayCanvasColor = objCanvasColor;
                    break;
                case 25:
                    objMonthBox._25.DayCanvasColor = objCanvasColor;
                    break;
                case 26:
                    objMonthBox._26.DayCanvasColor = objCanvasColor;
                    break;
                case 27:
                    objMonthBox._27.DayCanvasColor = objCanvasColor;
                    break;
                case 28:
                    objMonthBox._28.DayCanvasColor = objCanvasColor;
                    break;
                case 29:
                    objMonthBox._29.DayCanvasColor = objCanvasColor;
                    break;
                case 30:
                    objMonthBox._30.DayCanvasColor = objCanvasColor;
                    break;
                case 31:
                    objMonthBox._31.DayCanvasColor = objCanvasColor;
                    break;
            }
        }

        /// <summary>
        /// Left mouse is pressed
        /// </summary>
        private void LeftButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Position relative to the root, the coordinate space FindElementsInHostCoordinates
            // takes, with this page as the subtree searched.
            Point hitPoint = e.GetPosition(null);
            List<System.Windows.UIElement> hitResults = (List<System.Windows.UIElement>)VisualTreeHelper.FindElementsInHostCoordinates(hitPoint, this);
            // DateBoxes are picked out of ToolBar's children by type name.
            List<DateBox> colDateBoxes = ToolBar.Children.AsEnumerable<System.Windows.UIElement>().Where(x => x.GetType().Name == "DateBox").Cast<DateBox>().ToList<DateBox>();

            foreach (DateBox objDateBox in colDateBoxes)
            {
                // Only boxes under the pointer matter; a press that hits none pans the canvas or,
                // on release, adds a box.
                if (hitResults.Contains(objDateBox))
                {
                    Point relativeSourcePoint = e.GetPosition(objDateBox);
                    TimeSpan days = objDateBox.DayBoxStop - objDateBox.DayBoxStart;
                    // Edge zones are 2 pixels at each end; width is (span + 1) * 24, so a 4-day
                    // span is 120 pixels wide and its right zone starts at 118.
                    if (relativeSourcePoint.X <= 2 || relativeSourcePoint.X >= ((days.Days + 1) * 24) - 2)
                    {
                        //If its a resize
                        objResizingDateBox = objDateBox;
                        // The resize direction is later measured against this parent-relative
                        // point.
                        StartingCanvasDragPoint = GetMousePosition(ToolBar, e);
                        if (relativeSourcePoint.X <= 2)
                        {
                            strResizingDateBoxSide = "Left";
                        }
                        else
                        {
                            strResizingDateBoxSide = "Right";
                        }
                    }
                    else
                    {
                        // Interior click: the popup opens and the method returns before capture,
                        // so no drag or insert follows.
                        ShowPopup(objDateBox);
                        return;
                    }
                }
            }
            // Reached for pans, empty-cell clicks and edge grabs; capture keeps move and release
            // events on ToolBar even if the pointer leaves it.
            ToolBar.CaptureMouse();
            StartingDragPoint = e.GetPosition(ToolBar);
            // For an edge grab this rewrites the value set above with the same reading.
            StartingCanvasDragPoint = GetMousePosition(ToolBar, e);
            // Handlers are attached on each press and detached on release or by StopMouseDrag, so
            // they don't pile up.
            ToolBar.MouseMove += new MouseEventHandler(ToolBar_MouseMove);
            ToolBar.MouseLeftButtonUp += new MouseButtonEventHandler(ToolBar_MouseLeftButtonUp);
        }

        /// <summary>
        /// Left mouse is released
        /// </summary>
        void ToolBar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Detaching with a new delegate works because delegates with the same target and
            // method compare equal.
            ToolBar.ReleaseMouseCapture();
            ToolBar.MouseMove -= new MouseEventHandler(ToolBar_MouseMove);
            ToolBar.MouseLeftButtonUp -= new MouseButtonEventHandler(ToolBar_MouseLeftButtonUp);

            Point EndingDragPoint = e.GetPosition(ToolBar);
            if (objResizingDateBox == null)
            {
                // Both points are parent-relative; a move under 2 pixels in each axis counts as a
                // click, not a pan.
                if (CheckTolerance(StartingCanvasDragPoint, GetMousePosition(ToolBar, e)))
                {
                    // EndingDragPoint is ToolBar-relative, so the cell is the day and row within
                    // the scrolled canvas: (100, 80) gives day 5, row 4.
                    Point mouseDownPoint = BoxClicked(EndingDragPoint);
                    // Zero extra days makes a one-day box; InsertBox drops it if the row is 1 or
                    // 2.
                    InsertBox(mouseDownPoint, 0);
                }
            }
            else
            {
                // Releasing after an edge grab just ends the resize; no box is inserted.
                objResizingDateBox = null;
            }
        }

        /// <summary>
        /// Move the toolbar or resize a date box
        /// </summary>
        void ToolBar_MouseMove(object sender, MouseEventArgs e)
        {
            Point CanvasPoint = GetMousePosition(ToolBar, e);
            if (objResizingDateBox == null)
            {
                // With no grabbed edge, moving pans the canvas.
                UpdateToolBarPosition(CanvasPoint);
            }
            else
            {
                string strResizeDirection = "";
                // The sign of the horizontal move since the press picks the direction; a zero move
                // counts as Left.
                double DragDistanceX = CanvasPoint.X - StartingCanvasDragPoint.X;
                if (DragDistanceX > 0)
                {
                    strResizeDirection = "Right";
                }
                else
                {
                    strResizeDirection = "Left";
                }

                if (strResizeDirection != "")
                {
                    // The grabbed edge, not the direction, decides which method runs; the
                    // direction decides grow or shrink.
                    if (strResizingDateBoxSide == "Right")
                    {
                        ResizeDateBoxRight(strResizeDirection);
                    }
                    else
                    {
                        ResizeDateBoxLeft(strResizeDirection);
                    }
                }
            }
        }

        /// <summary>
        /// Move the toolbar left and right
        /// </summary>
        private void UpdateToolBarPosition(Point CanvasPoint)
        {
            // Example: ToolBar at left -500 pressed at its own x 800 (parent x 300); moving to
            // parent x 250 gives 250 - 800 = -550, so the content follows the pointer by the 50
            // pixels moved.
            double DragDistanceX = CanvasPoint.X - StartingDragPoint.X;
            // The new left is applied only when strictly between -8234 and 0; outside that range
            // the canvas stays put.
            if (DragDistanceX < 0 & DragDistanceX > -8234)
            {
                //Get Position
                Canvas.SetLeft(ToolBar, CanvasPoint.X - StartingDragPoint.X);
                // Scrollbar value is the negated left, the inverse of ctlScrollBar_Scroll.
                ctlScrollBar.Value = DragDistanceX * -1;
            }
        }

        /// <summary>
        /// Resize the right side of the date box
        /// </summary>
        private void ResizeDateBoxRight(string strDirection)
        {
            TimeSpan days = objResizingDateBox.DayBoxStop - objResizingDateBox.DayBoxStart;
            int intDays = days.Days;
            double dblShiftValueToolBar = 0;
            if (strDirection == "Right")
            {
                // Extending adds a day, and the toolbar is shifted 24 pixels left to match.
                intDays++;
                dblShiftValueToolBar = 24;
            }
            else
            {
                // A one-day box (span 0) cannot shrink; span and shift stay unchanged.
                if (intDays > 0)
                {
                    --intDays;
                    dblShiftValueToolBar = -24;
                }
            }
            // The change is refused when the new stop date equals the start date of another box in
            // the same row; only an exact match is detected.
            if (DateBoxPresent(objResizingDateBox, objResizingDateBox.DayBoxStart.AddDays(intDays), objResizingDateBox.BoxRow, "DateStart") == false)
            {
                objResizingDateBox.DayBoxStop = objResizingDateBox.DayBoxStart.AddDays(intDays);
                // Width is (span + 1) * 24: extending 10 to 14 January (span 4) gives span 5, stop
                // on the 15th, width 144.
                objResizingDateBox.BoxSize = ((intDays) * 24) + 24;
                //Move the toolbar & scrollbar value
                double dblSetLeft = Convert.ToDouble(ToolBar.ReadLocalValue(Canvas.LeftProperty));
                // The shift is applied only when the toolbar's current left lies in (-8234, 0].
                if (dblSetLeft <= 0 & dblSetLeft > -8234)
                {
                    //Get Position
                    Canvas.SetLeft(ToolBar, dblSetLeft - dblShiftValueToolBar);
                    ctlScrollBar.Value = dblSetLeft * -1;
                }
                // A positive left is snapped back to 0 along with the scrollbar.
                if (dblSetLeft > 0)
                {
                    Canvas.SetLeft(ToolBar, 0);
                    ctlScrollBar.Value = 0;
                }
            }
            // Ends the drag after one step: handlers detach and objResizingDateBox clears, so each
            // press changes the box by at most one day.
            StopMouseDrag();
            ToolBar.UpdateLayout();
        }

        /// <summary>
        /// Resize the left side of the date box
        /// </summary>
        private void ResizeDateBoxLeft(string strDirection)
        {
            // Bounds come from the combo box year, keeping start dates inside the selected year.
            DateTime YearStartDate = new DateTime(Convert.ToInt32(GetSelectedYear()), 1, 1);
            TimeSpan days = objResizingDateBox.DayBoxStop - objResizingDateBox.DayBoxStart;
            int intDays = days.Days;
            double dblShiftValueToolBar = 0;
            if (strDirection == "Left")
            {
                // Growing to the left stops at 1 January of the selected year.
                if (YearStartDate < objResizingDateBox.DayBoxStart)
                {
                    intDays++;
                    dblShiftValueToolBar = -24;
                    // Checks the day before the start against other boxes' stop dates in the row;
                    // only an exact match blocks the move.
                    if (DateBoxPresent(objResizingDateBox, objResizingDateBox.DayBoxStart.AddDays(-1), objResizingDateBox.BoxRow, "DateStop") == false)
                    {
                        objResizingDateBox.DayBoxStart = objResizingDateBox.DayBoxStart.AddDays(-1);
                        objResizingDateBox.BoxSize = ((intDays) * 24) + 24;
                        double dblSetLeft = Convert.ToDouble(objResizingDateBox.ReadLocalValue(Canvas.LeftProperty));
                        // The box moves 24 pixels left as its start becomes a day earlier, so its
                        // right edge stays put while BoxSize grows by 24.
                        Canvas.SetLeft(objResizingDateBox, dblSetLeft + dblShiftValueToolBar);

                        //Move the toolbar & scrollbar value
                        double dblSetLeftToolBar = Convert.ToDouble(ToolBar.ReadLocalValue(Canvas.LeftProperty));
                        // Same range as panning; subtracting -24 moves ToolBar 24 pixels right.
                        if (dblSetLeftToolBar <= 0 & dblSetLeftToolBar > -8234)
                        {
                            //Get Position
                            Canvas.SetLeft(ToolBar, dblSetLeftToolBar - dblShiftValueToolBar);
                            ctlScrollBar.Value = dblSetLeftToolBar * -1;
                        }
                    }
                }
            }
            else
            {
                // Last day of the selected year.
                DateTime dtFinalDay = YearStartDate.AddYears(1).AddDays(-1);
                if (dtFinalDay > objResizingDateBox.DayBoxStart)
                {
                    // Shrinking stops at a one-day box; this branch has no overlap check because
                    // the box only gets shorter.
                    if (intDays > 0)
                    {
                        --intDays;
                        dblShiftValueToolBar = 24;
                        objResizingDateBox.DayBoxStart = objResizingDateBox.DayBoxStart.AddDays(1);
                        objResizingDateBox.BoxSize = ((intDays) * 24) + 24;
                        double dblSetLeft = Convert.ToDouble(objResizingDateBox.ReadLocalValue(Canvas.LeftProperty));
                        // The start moves a day later, so the box moves 24 pixels right while
                        // BoxSize drops by 24.
                        Canvas.SetLeft(objResizingDateBox, dblSetLeft + dblShiftValueToolBar);

                        //Move the toolbar & scrollbar value
                        double dblSetLeftToolBar = Convert.ToDouble(ToolBar.ReadLocalValue(Canvas.LeftProperty));
                        // Here the shift is +24, so ToolBar moves 24 pixels left.
                        if (dblSetLeftToolBar <= 0 & dblSetLeftToolBar > -8234)
                        {
                            //Get Position
                            Canvas.SetLeft(ToolBar, dblSetLeftToolBar - dblShiftValueToolBar);
                            ctlScrollBar.Value = dblSetLeftToolBar * -1;
                        }
                    }
                }
            }
            // As in ResizeDateBoxRight, at most one day changes per press.
            StopMouseDrag();
            ToolBar.UpdateLayout();
        }

        /// <summary>
        /// Get the mouse position
        /// </summary>
        private static Point GetMousePosition(object sender, MouseEventArgs e)
        {
            // Requires sender to be a FrameworkElement whose Parent is a Canvas; the casts throw
            // otherwise.
            FrameworkElement element = (FrameworkElement)sender;
            Canvas objCanvas = (Canvas)element.Parent;
            // Coordinates relative to the parent don't change when ToolBar itself is moved by
            // Canvas.SetLeft.
            return e.GetPosition(objCanvas);
        }

        /// <summary>
        /// Insert a datebox
        /// </summary>
        private void InsertBox(Point objPoint, int intDays)
        {
            // Cell coordinates are 1-based day and row.
            int iX = Convert.ToInt32(objPoint.X);
            int iY = Convert.ToInt32(objPoint.Y);
            // Day 1 maps to left 0 and each day adds 24; row r maps to top r * 24 - 28, so row 3
            // sits at 44, one pixel below the gridline at 43.
            Point StartingNewPoint = new Point((iX * 24) - 24, (iY * 24) - 28); //begin adding boxes

            //Prevent Creating Date Boxes In The Top 2 Rows
            if (iY > 2)
            {
                // Start is day iX of the selected year and stop is day iX + intDays; iX 10 with
                // intDays 4 gives the 10th and 14th of January.
                DateBox objDateBox = new DateBox(iY, GetBoxDate(iX, GetSelectedYear()), GetBoxDate(iX + intDays, GetSelectedYear()));
                Canvas.SetLeft(objDateBox, StartingNewPoint.X);
                Canvas.SetTop(objDateBox, StartingNewPoint.Y);
                ToolBar.Children.Add(objDateBox);
            }
        }

        /// <summary>
        /// Find out which x and y point was clicked
        /// </summary>
        private Point BoxClicked(Point ptStartingPoint)
        {
            Point ptCell = new Point();
            // Pixels up to 24 inclusive map to cell 1; beyond that floor(x / 24) + 1, so x 100
            // gives 5.
            if (ptStartingPoint.X > 24)
            {
                ptCell.X = Convert.ToInt32(Math.Floor(ptStartingPoint.X / 24)) + 1;
            }
            else
            {
                ptCell.X = 1;
            }
            // Rows use the same mapping: y 80 gives row 4.
            if (ptStartingPoint.Y > 24)
            {
                ptCell.Y = Convert.ToInt32(Math.Floor(ptStartingPoint.Y / 24)) + 1;
            }
            else
            {
                ptCell.Y = 1;
            }
            return ptCell;
        }

        /// <summary>
        /// The user might not hold the mouse perfectly still, this gives +or- 2 pixels grace
        /// </summary>
        private bool CheckTolerance(Point StartingDragPoint, Point EndingDragPoint)
        {
            bool blnSuccess = false;
            double dblTolerance = 2;
            double BoxStartDragLeft = StartingDragPoint.X - dblTolerance;
            double BoxStartDragRight = StartingDragPoint.X + dblTolerance;
            double BoxStartDragTop = StartingDragPoint.Y - dblTolerance;
            double BoxStartDragBottom = StartingDragPoint.Y + dblTolerance;
            // Bounds are strict, so a move of exactly 2 pixels fails: start (100, 50) accepts end
            // (101.5, 51) but not (102, 50).
            if (EndingDragPoint.X > BoxStartDragLeft & EndingDragPoint.X < BoxStartDragRight)
            {
                if (EndingDragPoint.Y > BoxStartDragTop & EndingDragPoint.Y < BoxStartDragBottom)
                {
                    blnSuccess = true;
                }
            }
            return blnSuccess;
        }

        /// <summary>
        /// Stop Mouse Drag
        /// </summary>
        private void StopMouseDrag()
        {
            // Same teardown as mouse-up, plus clearing objResizingDateBox; the mouse-up handler
            // won't run for this press because it is detached here.
            ToolBar.ReleaseMouseCapture();
            ToolBar.MouseMove -= new MouseEventHandler(ToolBar_MouseMove);
            ToolBar.MouseLeftButtonUp -= new MouseButtonEventHandler(ToolBar_MouseLeftButtonUp);
            objResizingDateBox = null;
        }

        /// <summary>
        /// Move the toolbar right or left
        /// </summary>
        private void ctlScrollBar_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            // Scrollbar value is pixels scrolled: 240 puts ToolBar at left -240, ten days in.
            Canvas.SetLeft(ToolBar, e.NewValue * -1);
        }

        /// <summary>
        /// Year has been changed
        /// </summary>
        private void dlYear_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Null while the constructor selects the first item, before CreateDefaultData runs.
            if (colDateBoxAllYears != null)
            {
                //Get the boxes we are going to keep, from all years
                List<DateBox> colDateBoxesKeep = colDateBoxAllYears.Where(x => x.DayBoxStart.Year != dtCurrentYear.Year).ToList<DateBox>();

                //Get the boxes from the current year
                List<DateBox> colDateBoxYears = ToolBar.Children.AsEnumerable<System.Windows.UIElement>().Where(x => x.GetType().Name == "DateBox").Cast<DateBox>().ToList<DateBox>();

                //Set the new allyear list
                colDateBoxAllYears = new List<DateBox>();
                // Stored boxes of other years are kept; stored entries for the year that was shown
                // are dropped because the canvas holds their current versions.
                foreach (DateBox objDateBox in colDateBoxesKeep)
                {
                    colDateBoxAllYears.Add(objDateBox);
                }

                //Add the current year
                foreach (DateBox objDateBox in colDateBoxYears)
                {
                    // The DateBox elements that the next DisplayYear removes from the canvas
                    // become the stored entries for that year.
                    colDateBoxAllYears.Add(objDateBox);
                }

                // Updated before DisplayYear so the next change drops this year's entries.
                dtCurrentYear = new DateTime(Convert.ToInt32(GetSelectedYear()), 1, 1);
                DisplayYear(GetSelectedYear());
            }
        }

        /// <summary>
        /// Get the year
        /// </summary>
        private string GetSelectedYear()
        {
            // Expects ComboBoxItems whose content is year text that callers pass to
            // Convert.ToInt32.
            ComboBoxItem cbi = (ComboBoxItem)dlYear.SelectedItem;
            return cbi.Content.ToString();
        }

        /// <summary>
        /// Get the selected box year
        /// </summary>
        private DateTime GetBoxDate(double boxPointX, string strYear)
        {
            DateTime YearStartDate = new DateTime(Convert.ToInt32(strYear), 1, 1);
            // Day 1 is 1 January: x 10 gives the 10th; values past the year's length roll into the
            // next year.
            return YearStartDate.AddDays(boxPointX - 1);
        }

        /// <summary>
        /// Make sure there are no other boxes present
        /// </summary>
        private bool DateBoxPresent(DateBox tmpDateBox, DateTime dtCompareDate, int intRow, string DetectType)
        {
            bool blnSuccess = false;
            // Only DateBox children in the given row are compared.
            List<DateBox> colDateBoxesInRow = ToolBar.Children.AsEnumerable<System.Windows.UIElement>().Where(x => x.GetType().Name == "DateBox").Cast<DateBox>().Where(x => x.BoxRow == intRow).ToList<DateBox>();
            foreach (DateBox objDateBox in colDateBoxesInRow)
            {
                // "DateStart" compares against other boxes' start dates; any other value compares
                // against stop dates.
                if (DetectType == "DateStart")
                {
                    if (dtCompareDate == objDateBox.DayBoxStart)
                    {
                        // The box being resized is skipped so it never collides with itself.
                        if (tmpDateBox != objDateBox)
                        {
                            blnSuccess = true;
                        }
                    }
                }
                else
                {
                    if (dtCompareDate == objDateBox.DayBoxStop)
                    {
                        if (tmpDateBox != objDateBox)
                        {
                            blnSuccess = true;
                        }
                    }
                }
            }
            // True means another box in the row has exactly that date; the loop doesn't stop at
            // the first match.
            return blnSuccess;
        }
    }
}

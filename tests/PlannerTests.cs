/*
 * Drives the date planner through the stub runtime. xUnit makes a new PlannerTests for each test,
 * so each test starts from a fresh App; Start raises Startup, which sets a Page as RootVisual.
 * Tests then send mouse, button, scroll-bar and combo-box input in page coordinates. Every input
 * passes through Application.Deliver, so queued dispatcher work and a layout pass have run before
 * the asserts read the tree. A point on the calendar is the tool bar's Canvas.Left plus the
 * element's own Canvas position, because panning moves the tool bar.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using DatePlannerTest;
using Xunit;

public class PlannerTests
{
    private readonly App app = new App();
    private readonly Page page;

    public PlannerTests()
    {
        // Captured is static in the stub, so Start clearing it keeps a capture left by one test
        // from steering the mouse in the next.
        app.Start();
        page = (Page)app.RootVisual;
    }

    /// <summary>
    /// Date boxes share the tool bar's children with month boxes and grid lines, so the boxes are
    /// picked out by type.
    /// </summary>
    private DateBox[] Boxes() { return page.ToolBar.Children.OfType<DateBox>().ToArray(); }

    /// <summary>
    /// Single throws unless exactly one box matches, so each lookup also checks that row and day
    /// hold one box.
    /// </summary>
    private DateBox BoxOn(int row, int day) { return Boxes().Single(box => box.BoxRow == row && box.DayBoxStart.Day == day); }

    private double ToolBarLeft() { return Canvas.GetLeft(page.ToolBar); }

    /// <summary>
    /// A click is a zero-length drag: down, move and up at one point, so handlers also see a move.
    /// </summary>
    private void Click(double x, double y) { Drag(x, y, x, y); }

    private void Drag(double x1, double y1, double x2, double y2)
    {
        app.MouseLeftButtonDown(new Point(x1, y1));
        app.MouseMove(new Point(x2, y2));
        app.MouseLeftButtonUp(new Point(x2, y2));
    }

    /// <summary>Drags the box's left or right edge by the given distance, from a point 1 px inside it.</summary>
    private void DragEdge(DateBox box, bool right, double by)
    {
        // With the tool bar at 0, the right edge of the box at left 216 and width 120 is grabbed
        // at x 335, and y is 49 for a box whose top is 44.
        double x = ToolBarLeft() + Canvas.GetLeft(box) + (right ? box.Width - 1 : 1), y = Canvas.GetTop(box) + 5;
        Drag(x, y, x + by, y);
    }

    [Fact]
    public void StartShowsTheYearsMonthsWeekendsAndDefaultBoxes()
    {
        MonthBox[] months = page.ToolBar.Children.OfType<MonthBox>().ToArray();
        Assert.Equal("2009", ((ComboBoxItem)page.dlYear.SelectedItem).Content);
        Assert.Equal(12, months.Length);
        Assert.Equal("January 2009", months[0].txtMonth.Text);
        // Each day is 24 px wide, so the 365 days of 2009 make 8760.
        Assert.Equal(365 * 24, months.Sum(month => month.ctlBox.Width));
        Assert.Equal(Colors.Gray, ((SolidColorBrush)months[0]._03.DayCanvas.Background).Color);
        Assert.Equal(Colors.Gray, ((SolidColorBrush)months[0]._04.DayCanvas.Background).Color);
        Assert.Null(months[0]._05.DayCanvas.Background);
        Assert.Equal(366, page.ToolBar.Children.OfType<VerticalGridLine>().Count());
        Assert.Equal(9, page.ToolBar.Children.OfType<HorizontalGridLine>().Count());

        Assert.Equal(2, Boxes().Length);
        DateBox first = BoxOn(3, 10);
        Assert.Equal(new DateTime(2009, 1, 14), first.DayBoxStop);
        // Left 216 is 9 days × 24 before the 10th, and width 120 is the 5 days from the 10th to
        // the 14th.
        Assert.Equal(new[] { 216d, 44d, 120d }, new[] { Canvas.GetLeft(first), Canvas.GetTop(first), first.Width });
        Assert.Equal(new DateTime(2009, 1, 6), BoxOn(4, 5).DayBoxStop);
    }

    [Fact]
    public void GetMonthsGivesFebruary29DaysInALeapYear()
    {
        var months = DatePlannerMonth.GetMonths("2012");
        Assert.Equal("February 2012", months[1].Month);
        Assert.Equal(29 * 24, months[1].MonthWidth);
        Assert.Equal(366 * 24, months.Sum(month => month.MonthWidth));
    }

    [Fact]
    public void ClickAddsAOneDayBoxBelowTheHeaderRowsOnly()
    {
        Click(100, 100);
        DateBox added = BoxOn(5, 5);
        Assert.Equal(added.DayBoxStart, added.DayBoxStop);
        // x 100 falls in day index 4 (100 / 24), which is the 5th, so the new box starts at 4 × 24
        // = 96.
        Assert.Equal(new[] { 96d, 92d }, new[] { Canvas.GetLeft(added), Canvas.GetTop(added) });

        // Only the first click added a box: neither a click at y 30 in the header rows nor a drag
        // that moves the pointer adds one, which leaves three.
        Click(100, 30);
        Drag(400, 150, 400, 160);
        Assert.Equal(3, Boxes().Length);
    }

    [Fact]
    public void DraggingAndScrollingPanTheCalendar()
    {
        Drag(300, 200, 200, 200);
        Assert.Equal(-100, ToolBarLeft());
        Assert.Equal(100, page.ctlScrollBar.Value);
        Assert.Equal(2, Boxes().Length);

        Drag(200, 200, 400, 200);
        Assert.Equal(-100, ToolBarLeft());

        app.Scroll(page.ctlScrollBar, 500);
        Assert.Equal(-500, ToolBarLeft());
    }

    [Fact]
    public void DraggingAnEdgeAddsOrTakesOffADay()
    {
        DateBox box = BoxOn(3, 10);
        // One more day makes 6 × 24 = 144.
        DragEdge(box, true, 20);
        Assert.Equal(new DateTime(2009, 1, 15), box.DayBoxStop);
        Assert.Equal(144, box.Width);

        DragEdge(box, true, -20);
        Assert.Equal(new DateTime(2009, 1, 14), box.DayBoxStop);

        DragEdge(box, false, -20);
        Assert.Equal(new DateTime(2009, 1, 9), box.DayBoxStart);
        // Starting on the 9th puts the left edge at 8 × 24 = 192.
        Assert.Equal(192, Canvas.GetLeft(box));

        DragEdge(box, false, 20);
        Assert.Equal(new DateTime(2009, 1, 10), box.DayBoxStart);
    }

    [Fact]
    public void AnEdgeStopsAtAnotherBoxAndAtTheFirstOfJanuary()
    {
        // x 346 is day index 14, the 15th, in row 3. This puts a box just after the one ending on
        // the 14th, so that box's right edge cannot grow.
        Click(346, 50);
        DragEdge(BoxOn(3, 10), true, 20);
        Assert.Equal(new DateTime(2009, 1, 14), BoxOn(3, 10).DayBoxStop);

        // x 10 makes a box on the 1st in row 5. Its left edge then cannot go back into the year
        // before.
        Click(10, 100);
        DragEdge(BoxOn(5, 1), false, -20);
        Assert.Equal(new DateTime(2009, 1, 1), BoxOn(5, 1).DayBoxStart);
    }

    [Fact]
    public void ClickingABoxOpensThePopupThatCancelsOrDeletes()
    {
        Popup popup = (Popup)page.FindName("DeletePopup");
        DateBoxPopup content = (DateBoxPopup)popup.Child;
        // x 276, y 50 lies inside the default box spanning 216 to 336 from top 44, so the click
        // opens the popup rather than adding a box.
        Click(276, 50);
        Assert.True(popup.IsOpen);
        Assert.Equal(new DateTime(2009, 1, 10).ToShortDateString() + " - " + new DateTime(2009, 1, 14).ToShortDateString(), content.txtMessage.Text);
        Assert.Equal(2, Boxes().Length);

        app.Press(content.btnCancel);
        Assert.False(popup.IsOpen);

        Click(276, 50);
        app.Press(content.btnDelete);
        Assert.False(popup.IsOpen);
        Assert.DoesNotContain(Boxes(), box => box.BoxRow == 3);
    }

    [Fact]
    public void ChangingYearShowsItsMonthsAndKeepsEachYearsBoxes()
    {
        DragEdge(BoxOn(3, 10), true, 20);
        app.Select(page.dlYear, 1);
        Assert.Equal("January 2010", page.ToolBar.Children.OfType<MonthBox>().First().txtMonth.Text);
        Assert.Empty(Boxes());

        // The offset from ToolBarLeft keeps the click on day index 4 of 2010, wherever the tool
        // bar now sits.
        Click(ToolBarLeft() + 100, 100);
        app.Select(page.dlYear, 0);
        Assert.Equal(new DateTime(2009, 1, 15), BoxOn(3, 10).DayBoxStop);
        Assert.Equal(2, Boxes().Length);

        app.Select(page.dlYear, 1);
        Assert.Equal(2010, Assert.Single(Boxes()).DayBoxStart.Year);
    }

    [Fact]
    public void AnErrorDuringInputIsReportedAndInputGoesOn()
    {
        StringWriter report = new StringWriter();
        TextWriter standardError = Console.Error;
        MouseButtonEventHandler fault = (sender, e) => throw new InvalidOperationException("a fault in a handler");
        // The stub's Eval writes its script to Console.Error, so swapping the writer captures what
        // the application sends to the page when a handler throws.
        Console.SetError(report);
        try
        {
            page.ToolBar.MouseLeftButtonDown += fault;
            app.MouseLeftButtonDown(new Point(100, 100));
            page.ToolBar.MouseLeftButtonDown -= fault;
        }
        finally
        {
            Console.SetError(standardError);
        }
        Assert.Contains("throw new Error(\"Unhandled Error in Silverlight 2 Application a fault in a handler", report.ToString());

        // This up ends the gesture that the fault cut short. Together with the click at 100,150,
        // it takes the count from two to four, which shows input still works after the error.
        app.MouseLeftButtonUp(new Point(100, 100));
        Click(100, 150);
        Assert.Equal(4, Boxes().Length);
    }
}

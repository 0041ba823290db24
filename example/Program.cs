// Does the Silverlight plug-in's part: starts DatePlannerTest's App, then passes it one gesture a line from standard input.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DatePlannerTest;

// Builds the App, prints its starting state, then reads standard input until it ends. The first
// word of each line picks a gesture and the remaining words are its arguments. A line that fits no
// case is echoed back as unreadable and skipped. Otherwise the gesture goes to the app and Print
// writes out the page's year, month boxes, date boxes, toolbar position and any open popup.
App app = new App();
app.Start();
Page page = (Page)app.RootVisual;
// Printing before any input gives the first gesture's output a state to be compared against.
Print();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // For "drag 10 20 30 40" this gives numbers [10, 20, 30, 40]. Any argument that fails to parse
    // becomes NaN, so readable turns false and only the press and year cases can still match.
    double[] numbers = words.Skip(1).Select(word => double.TryParse(word, out double number) ? number : double.NaN).ToArray();
    bool readable = numbers.All(number => !double.IsNaN(number));
    // Index of the year item whose text equals the second word, or -1 when the line is not exactly
    // two words or no item matches. It is worked out before the switch so the year guard can test
    // it.
    int year = page.dlYear.Items.FindIndex(item => words.Length == 2 && ((ComboBoxItem)item).Content.ToString() == words[1]);
    switch (words.FirstOrDefault())
    {
        case "click" when readable && numbers.Length == 2:
            app.MouseLeftButtonDown(new Point(numbers[0], numbers[1]));
            app.MouseLeftButtonUp(new Point(numbers[0], numbers[1]));
            break;
        case "drag" when readable && numbers.Length == 4:
            app.MouseLeftButtonDown(new Point(numbers[0], numbers[1]));
            app.MouseMove(new Point(numbers[2], numbers[3]));
            app.MouseLeftButtonUp(new Point(numbers[2], numbers[3]));
            break;
        case "press" when words.Length == 2 && page.FindName(words[1]) is Button button:
            app.Press(button);
            break;
        case "scroll" when readable && numbers.Length == 1:
            app.Scroll(page.ctlScrollBar, numbers[0]);
            break;
        case "year" when year >= 0:
            app.Select(page.dlYear, year);
            break;
        default:
            Console.WriteLine("unreadable: " + line);
            // continue skips the Print below, so an unreadable line adds nothing beyond its echo.
            continue;
    }
    Print();
}

void Print()
{
    Console.WriteLine("year " + ((ComboBoxItem)page.dlYear.SelectedItem).Content);
    foreach (MonthBox month in page.ToolBar.Children.OfType<MonthBox>())
    {
        // Days are numbered from 1 by their position in the one StackPanel inside ctlBox. Single
        // throws if ctlBox holds no StackPanel or more than one.
        var days = month.ctlBox.Children.OfType<StackPanel>().Single().Children.Cast<DayBox>().Select((day, index) => (day, number: index + 1));
        // A day is listed as grey when its DayCanvas has any Background at all, whatever its
        // colour.
        Console.WriteLine($"{month.txtMonth.Text}: {month.ctlBox.Width} wide, grey {string.Join(" ", days.Where(d => d.day.DayCanvas.Background != null).Select(d => d.number))}");
    }
    foreach (DateBox box in page.ToolBar.Children.OfType<DateBox>())
    {
        Console.WriteLine($"box row {box.BoxRow}: {box.DayBoxStart.ToShortDateString()} to {box.DayBoxStop.ToShortDateString()} at {Canvas.GetLeft(box)},{Canvas.GetTop(box)}, {box.Width} wide");
    }
    Console.WriteLine($"toolbar left {Canvas.GetLeft(page.ToolBar)}, scroll {page.ctlScrollBar.Value}");
    if (((Popup)page.FindName("DeletePopup")).IsOpen)
    {
        Console.WriteLine("popup: " + ((DateBoxPopup)page.FindName("GanttPopUpBox")).txtMessage.Text);
    }
}

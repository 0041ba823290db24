/*
 * Pairs a month display control with a helper that builds a year's month labels and widths.
 * MonthBox has only write-only properties, and each one pushes its value straight onto a named
 * XAML element, so callers can set these values but cannot read them back.
 * DatePlannerMonth.GetMonths turns a year string into twelve entries in calendar order. Each entry
 * is labelled with the month name and the year text, and is sized by GetMonthWidth at 24 units per
 * day.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace DatePlannerTest
{
    public partial class MonthBox : UserControl
    {
        /// <summary>
        /// Sets the width of the ctlBox element directly, with no getter to read it back.
        /// </summary>
        public double BoxWidth
        {
            set { this.ctlBox.Width = value; }
        }

        /// <summary>
        /// The text is shown exactly as given, with no formatting or validation here.
        /// </summary>
        public string Month
        {
            set { this.txtMonth.Text = value; }
        }

        public double MonthWidth
        {
            set { this.txtMonth.Width = value; }
        }

        public MonthBox()
        {
            InitializeComponent();
        }     
    }

    /// <summary>
    /// Plain holder for one month's label and width, as filled in by GetMonths.
    /// </summary>
    public class DatePlannerMonth
    {
        public string Month
        {
            get { return this._month; }
            set { this._month = value; }
        }
        private string _month;

        public double MonthWidth
        {
            get { return this._monthWidth; }
            set { this._monthWidth = value; }
        }
        private double _monthWidth;

        /// <summary>
        /// Each month parses strYear again with Convert.ToInt32, so a non-numeric string throws
        /// FormatException and a year outside DateTime's range throws ArgumentOutOfRangeException
        /// before any list is returned. The label keeps strYear exactly as passed, so "2024" gives
        /// "January 2024".
        /// </summary>
        public static List<DatePlannerMonth> GetMonths(string strYear)
        { 
            List<DatePlannerMonth> lstMonths = new List<DatePlannerMonth>();

            DatePlannerMonth January = new DatePlannerMonth();
            January.Month = string.Format("January {0}", strYear);
            January.MonthWidth = GetMonthWidth(new DateTime(Convert.ToInt32(strYear), 1, 1));

            DatePlannerMonth February = new DatePlannerMonth();
            February.Month = string.Format("February {0}", strYear);
            February.MonthWidth = GetMonthWidth(new DateTime(Convert.ToInt32(strYear), 2, 1));

            DatePlannerMonth March = new DatePlannerMonth();
            March.Month = string.Format("March {0}", strYear);
            March.MonthWidth = GetMonthWidth(new DateTime(Convert.ToInt32(strYear), 3, 1));

            DatePlannerMonth April = new DatePlannerMonth();
            April.Month = string.Format("April {0}", strYear);
            April.MonthWidth = GetMonthWidth(new DateTime(Convert.ToInt32(strYear), 4, 1));

            DatePlannerMonth May = new DatePlannerMonth();
            May.Month = string.Format("May {0}", strYear);
            May.MonthWidth = GetMonthWidth(new DateTime(Convert.ToInt32(strYear), 5, 1));

            DatePlannerMonth June = new DatePlannerMonth();
            June.Month = string.Format("June {0}", strYear);
            June.MonthWidth = GetMonthWidth(new DateTime(Convert.ToInt32(strYear), 6, 1));

            DatePlannerMonth July = new DatePlannerMonth();
            July.Month = string.Format("July {0}", strYear);
            July.MonthWidth = GetMonthWidth(new DateTime(Convert.ToInt32(strYear), 7, 1));

            DatePlannerMonth August = new DatePlannerMonth();
            August.Month = string.Format("August {0}", strYear);
            August.MonthWidth = GetMonthWidth(new DateTime(Convert.ToInt32(strYear), 8, 1));

            DatePlannerMonth September = new DatePlannerMonth();
            September.Month = string.Format("September {0}", strYear);
            September.MonthWidth = GetMonthWidth(new DateTime(Convert.ToInt32(strYear), 9, 1));

            DatePlannerMonth October = new DatePlannerMonth();
            October.Month = string.Format("October {0}", strYear);
            October.MonthWidth = GetMonthWidth(new DateTime(Convert.ToInt32(strYear), 10, 1));

            DatePlannerMonth November = new DatePlannerMonth();
            November.Month = string.Format("November {0}", strYear);
            November.MonthWidth = GetMonthWidth(new DateTime(Convert.ToInt32(strYear), 11, 1));

            DatePlannerMonth December = new DatePlannerMonth();
            December.Month = string.Format("December {0}", strYear);
            December.MonthWidth = GetMonthWidth(new DateTime(Convert.ToInt32(strYear), 12, 1));

            // Entries are added in calendar order, so index 0 is January and index 11 is December.
            lstMonths.Add(January);
            lstMonths.Add(February);
            lstMonths.Add(March);
            lstMonths.Add(April);
            lstMonths.Add(May);
            lstMonths.Add(June);
            lstMonths.Add(July);
            lstMonths.Add(August);
            lstMonths.Add(September);
            lstMonths.Add(October);
            lstMonths.Add(November);
            lstMonths.Add(December);

            return lstMonths;
        }

        /// <summary>
        /// Starts from the width of a 31-day month, 744 = 31 × 24, and subtracts 24 for each day
        /// the month falls short of 31.
        /// </summary>
        private static double GetMonthWidth(DateTime dtMonthYear)
        {
            double dblReturn = 744;

            int intDaysInMonth = DateTime.DaysInMonth(dtMonthYear.Year, dtMonthYear.Month);
            // Example: February 2023 has 28 days, so the difference is 3 and the width is 744 − 72
            // = 672. A leap-year February gives 696 and a 30-day month gives 720.
            int intDaysInDifference = (31 - intDaysInMonth);

            // The difference is zero for 31-day months, which keep 744, and DaysInMonth never
            // exceeds 31, so it is never negative.
            if (intDaysInDifference > 0)
            {
               dblReturn -= (24 * intDaysInDifference);
            }

            return dblReturn;
        }
    }
}

/*
 * A user control that loads its XAML markup once and then looks up its root canvas by name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace DatePlannerTest
{
    public class VerticalGridLine : UserControl
    {
        internal Canvas LayoutRoot;
        /// <summary>
        /// Set on the first InitializeComponent call, so later calls skip reloading the markup.
        /// </summary>
        private bool _contentLoaded;

        public VerticalGridLine()
        {
            InitializeComponent();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (!_contentLoaded)
            {
                _contentLoaded = true;
                Application.LoadComponent(this, new Uri("/DatePlannerTest;component/VerticalGridLine.xaml", UriKind.Relative));
                this.LayoutRoot = ((Canvas)(this.FindName("LayoutRoot")));
            }
        }
    }
}

/*
 * Draws a list of values as one blue line on a TeeChart and saves that chart as a PNG file. A
 * caller sets AppBasePath and ChartName, passes data to MakePlot, can fix the left-axis range with
 * SetChartMin and SetChartMax, can set ChartAxesTitle, and then shows the window. Once its content
 * has rendered, Window_ContentRendered writes the file and sets DialogResult, which closes the
 * window. The window is its own DataContext, so bindings to the progress properties are refreshed
 * through PropertyChanged. All chart setup has to happen before the window is shown, because the
 * export runs on the first render.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.IO;
using Steema.TeeChart.WPF.Styles;

namespace SM500
{
    /// <summary>
    /// Interaction logic for ImageExportWindow.xaml
    /// </summary>
    public partial class ImageExportWindow : Window, INotifyPropertyChanged
    {
        //Private Properties
        private String m_AppBasePath = String.Empty;
        /// <summary>
        /// Becomes part of the output file name, tempImg_&lt;ChartName&gt;.png, so two exports with
        /// the same name overwrite each other.
        /// </summary>
        private String m_ChartName = String.Empty;

        //Private Properties PropertyChanged
        private String m_ProgressText = String.Empty;
        private int m_ProgressValue = 0;
        private int m_ProgressMax = 5;
        private String m_ChartAxesTitle = String.Empty;

        // Declare the event
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Created in InitExportChart during construction, and MakePlot clears and refills this
        /// same series on each call.
        /// </summary>
        private Steema.TeeChart.WPF.Styles.Line ExportSeries = null;

        //Public Properties
        public string AppBasePath { get { return m_AppBasePath; } set { m_AppBasePath = value; } }
        public string ChartName { get { return m_ChartName; } set { m_ChartName = value; } }


        public string ProgressText { get { return m_ProgressText; } 
            set { 
                m_ProgressText = value; 
                OnPropertyChanged("ProgressText"); } }
        public int ProgressValue { get { return m_ProgressValue; } 
            set { 
                m_ProgressValue = value;
                OnPropertyChanged("ProgressValue"); } }
        public int ProgressMax { get { return m_ProgressMax; } 
            set { 
                m_ProgressMax = value;
                OnPropertyChanged("ProgressMax"); } }
        /// <summary>
        /// Unlike the other notifying properties, this setter also writes the text straight into
        /// the left-axis title, so the chart changes even without a binding.
        /// </summary>
        public string ChartAxesTitle { get { return m_ChartAxesTitle; } 
            set { m_ChartAxesTitle = value;
                    ExportTeeChart.Axes.Left.Title.Text = value;
                    OnPropertyChanged("ChartAxesTitle");} }

        public ImageExportWindow()
        {
            // Must run before InitExportChart, because ExportTeeChart is created from the XAML
            // here.
            InitializeComponent();
            InitExportChart();

            //Bind to this window
            this.DataContext = this;
        }

        //TeeChart Initialization
        private void InitExportChart()
        {
            //Create Series
            ExportSeries = new Line();
            ExportSeries.LinePen.Width = 3;
            ExportSeries.Color = System.Windows.Media.Colors.Blue;
            ExportTeeChart.Series.Add(ExportSeries);

            //Apply Styles
            //Chart
            ExportTeeChart.Header.Visible = false;

            // With zoom and panning off, the shown and exported view stays on the range set by the
            // axes.
            ExportTeeChart.Zoom.Allow = false;
            ExportTeeChart.Panning.Allow = Steema.TeeChart.WPF.ScrollModes.None;

            ExportTeeChart.Margin = new Thickness(5);

            //Axes
            ExportTeeChart.Axes.Left.AxisPen.Color = Colors.Black;
            ExportTeeChart.Axes.Left.Labels.Font.Color = Colors.Black;
            // Shows up to three decimals without trailing zeros, e.g. 1.23456 shows as 1.235 and
            // 2.0 shows as 2.
            ExportTeeChart.Axes.Left.Labels.ValueFormat = "0.###";
            ExportTeeChart.Axes.Left.Title.Font.Color = Colors.Black;
            ExportTeeChart.Axes.Left.Title.AutoPosition = true;
            ExportTeeChart.Axes.Left.Title.TextAlign = TextAlignment.Center;
            ExportTeeChart.Axes.Left.Labels.CustomSize = 40;
            ExportTeeChart.Axes.Left.MinorGrid.Visible = false;
            ExportTeeChart.Axes.Left.MinorGrid.Color = Colors.LightGray;

            ExportTeeChart.Axes.Left.MinorTicks.Color = Colors.Black;
            ExportTeeChart.Axes.Left.Grid.Color = Colors.DarkGray;
            ExportTeeChart.Axes.Left.Ticks.Color = Colors.Black;
            ExportTeeChart.Axes.Left.AxisPen.Width = 1;

            // Rounded axis ends are the starting state; SetChartMin and SetChartMax turn rounding
            // off when a fixed limit is given and back on when the limit is cleared.
            ExportTeeChart.Axes.Left.MinimumRound = true;
            ExportTeeChart.Axes.Left.MaximumRound = true;

            ExportTeeChart.Axes.Bottom.Title.Text = "Time / s";
            ExportTeeChart.Axes.Bottom.AxisPen.Color = Colors.Black;
            ExportTeeChart.Axes.Bottom.Labels.Font.Color = Colors.Black;
            // Shows whole-number labels, e.g. 12.6 shows as 13.
            ExportTeeChart.Axes.Bottom.Labels.ValueFormat = "0";
            ExportTeeChart.Axes.Bottom.Title.Font.Color = Colors.Black;
            ExportTeeChart.Axes.Bottom.MinorTicks.Visible = false;
            ExportTeeChart.Axes.Bottom.Ticks.Color = Colors.Black;
            ExportTeeChart.Axes.Bottom.Title.TextAlign = TextAlignment.Center;
            ExportTeeChart.Axes.Bottom.AxisPen.Width = 1;

            //Chart
            ExportTeeChart.Aspect.View3D = false;
            ExportTeeChart.Legend.Visible = false;

            ExportTeeChart.Walls.Back.Color = Colors.White;

            ExportTeeChart.Walls.Back.Gradient.Visible = false;
            ExportTeeChart.Walls.Back.Pen.Visible = true;
            ExportTeeChart.Walls.Back.Pen.Color = Colors.Black;
            ExportTeeChart.Walls.Back.Pen.Width = 1;

            ExportTeeChart.Panel.Gradient.Visible = false;
            ExportTeeChart.Panel.Color = Colors.White;

            ExportTeeChart.Panel.MarginBottom = 0;
            ExportTeeChart.Panel.MarginLeft = 0;
            ExportTeeChart.Panel.MarginRight = 1;
            ExportTeeChart.Panel.MarginTop = 2;

            ExportTeeChart.Panel.Bevel.Width = 0;
        }

        //Public Functions

        public void MakePlot(List<Double> values, double minIncrement)
        {
            // Clearing first means a second call replaces the plotted data instead of appending to
            // it.
            ExportSeries.Clear();

            for(int c=0;c<values.Count;c++)
            {
                // Only a y value is passed here, and the series places each point along the bottom
                // axis itself.
                ExportSeries.Add(values[c]);                
            }

            // Sets the smallest step TeeChart may use between left-axis labels.
            ExportTeeChart.Axes.Left.MinAxisIncrement = minIncrement;
        }

        private void ExportRender()
        {
            // FileMode.Create overwrites an existing file of the same name. The path is
            // AppBasePath followed by a backslash, so an empty AppBasePath gives a path at the
            // root of the current drive.
            using (FileStream fileStream = new FileStream(m_AppBasePath + "\\tempImg_" + ChartName + ".png", FileMode.Create))
            {
                //Stream should be able to write.
                ExportTeeChart.Export.Image.PNG.Save(fileStream);
            }
        }

        /// <summary>
        /// ContentRendered fires after the window first draws, so the chart has a laid-out size
        /// before export. Setting DialogResult then closes the window, and this only works when the
        /// window was opened with ShowDialog.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            ExportRender();
            DialogResult = true;
        }

        /// <summary>
        /// A value fixes the axis start exactly, with rounding off so the start isn't moved, e.g.
        /// 0.5 keeps the axis starting at 0.5. Null returns the axis to automatic, rounded scaling.
        /// </summary>
        public void SetChartMin(double? min)
        {
            if(min != null)
            {
                ExportTeeChart.Axes.Left.AutomaticMinimum = false;
                ExportTeeChart.Axes.Left.MinimumRound = false;
                ExportTeeChart.Axes.Left.Minimum = (double)min;
            }
            else
            {
                ExportTeeChart.Axes.Left.AutomaticMinimum = true;
                ExportTeeChart.Axes.Left.MinimumRound = true;
            }
        }
        /// <summary>
        /// Does the same as SetChartMin, but for the top of the left axis.
        /// </summary>
        public void SetChartMax(double? max)
        {
            if (max != null)
            {
                ExportTeeChart.Axes.Left.AutomaticMaximum = false;
                ExportTeeChart.Axes.Left.MaximumRound = false;
                ExportTeeChart.Axes.Left.Maximum = (double)max;
            }
            else
            {
                ExportTeeChart.Axes.Left.AutomaticMaximum = true;
                ExportTeeChart.Axes.Left.MaximumRound = true;
            }
        }

        //Public Events
        // Create the OnPropertyChanged method to raise the event
        protected virtual void OnPropertyChanged(String prop)
        {
            // Skipped when nothing has subscribed, because the event is null then.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
    }
}

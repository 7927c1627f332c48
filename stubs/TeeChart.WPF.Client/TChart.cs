// Stand-in for the TeeChart for WPF chart library, which no package registry serves. It holds
// only the members that this program's charts use: the settings are plain properties, and the
// control draws its panel colour and each series as a polyline, which Export.Image.PNG.Save
// writes as a PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Steema.TeeChart.WPF
{
    public enum ScrollModes { None, Horizontal, Vertical, Both }

    public class ChartPen
    {
        public Color Color { get; set; } = Colors.Black;
        public double Width { get; set; } = 1;
        public bool Visible { get; set; } = true;
    }

    public class ChartItem
    {
        public bool Visible { get; set; } = true;
    }

    public class ChartZoom
    {
        public bool Allow { get; set; } = true;
    }

    public class ChartPanning
    {
        public ScrollModes Allow { get; set; } = ScrollModes.Both;
    }

    public class ChartAspect
    {
        public bool View3D { get; set; } = true;
    }

    public class AxisText
    {
        public ChartPen Font { get; } = new ChartPen();
        public string Text { get; set; } = String.Empty;
        public string ValueFormat { get; set; } = "0.###";
        public bool AutoPosition { get; set; }
        public TextAlignment TextAlign { get; set; }
        public int CustomSize { get; set; }
    }

    public class Axis
    {
        public ChartPen AxisPen { get; } = new ChartPen();
        public AxisText Labels { get; } = new AxisText();
        public AxisText Title { get; } = new AxisText();
        public ChartPen Grid { get; } = new ChartPen();
        public ChartPen MinorGrid { get; } = new ChartPen();
        public ChartPen Ticks { get; } = new ChartPen();
        public ChartPen MinorTicks { get; } = new ChartPen();
        public bool MinimumRound { get; set; }
        public bool MaximumRound { get; set; }
        public bool AutomaticMinimum { get; set; } = true;
        public bool AutomaticMaximum { get; set; } = true;
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double MinAxisIncrement { get; set; }
    }

    public class ChartAxes
    {
        public Axis Left { get; } = new Axis();
        public Axis Bottom { get; } = new Axis();
    }

    public class ChartPanel
    {
        public Color Color { get; set; } = Colors.White;
        public ChartItem Gradient { get; } = new ChartItem();
        public ChartPen Pen { get; } = new ChartPen();
        public ChartPen Bevel { get; } = new ChartPen();
        public double MarginLeft { get; set; }
        public double MarginTop { get; set; }
        public double MarginRight { get; set; }
        public double MarginBottom { get; set; }
    }

    public class ChartWalls
    {
        public ChartPanel Back { get; } = new ChartPanel();
    }

    /// <summary>
    /// The series shown by a chart; adding or clearing redraws the chart.
    /// </summary>
    public class ChartSeries : List<Styles.Line>
    {
        private readonly TChart m_Chart;

        public ChartSeries(TChart chart) { m_Chart = chart; }

        public new void Add(Styles.Line line)
        {
            line.Changed = m_Chart.InvalidateVisual;
            base.Add(line);
            m_Chart.InvalidateVisual();
        }

        public new void Clear()
        {
            base.Clear();
            m_Chart.InvalidateVisual();
        }
    }

    public class ChartExport
    {
        private readonly TChart m_Chart;

        public ChartExport(TChart chart) { m_Chart = chart; }

        public ChartExport Image { get { return this; } }
        public ChartExport PNG { get { return this; } }

        /// <summary>
        /// Writes what the chart draws at its current size as a PNG.
        /// </summary>
        public void Save(Stream stream)
        {
            Size size = m_Chart.RenderSize;
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                m_Chart.Draw(dc, size);
            }
            RenderTargetBitmap bitmap = new RenderTargetBitmap(Math.Max(1, (int)size.Width), Math.Max(1, (int)size.Height), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }
    }

    public class TChart : Control
    {
        public ChartItem Header { get; } = new ChartItem();
        /// <summary>
        /// Zoom and Panning are only stored flags here: this stub handles no mouse input, while
        /// TeeChart zooms and scrolls the chart when they allow it.
        /// </summary>
        public ChartZoom Zoom { get; } = new ChartZoom();
        public ChartPanning Panning { get; } = new ChartPanning();
        public ChartAxes Axes { get; } = new ChartAxes();
        public ChartAspect Aspect { get; } = new ChartAspect();
        public ChartItem Legend { get; } = new ChartItem();
        public ChartWalls Walls { get; } = new ChartWalls();
        public ChartPanel Panel { get; } = new ChartPanel();
        public ChartSeries Series { get; }
        public ChartExport Export { get; }

        public TChart()
        {
            Series = new ChartSeries(this);
            Export = new ChartExport(this);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Draw(drawingContext, RenderSize);
        }

        /// <summary>
        /// Fills the panel and draws each series over the width, its values between the left
        /// axis limits (the values' own range where the limit is automatic).
        /// </summary>
        internal void Draw(DrawingContext dc, Size size)
        {
            dc.DrawRectangle(new SolidColorBrush(Panel.Color), null, new Rect(size));

            // Only the left axis limits, each line's Color and LinePen.Width reach the drawing in
            // this stub; header, legend, axis pens, labels, titles, grid, ticks, walls, bevel,
            // margins and View3D are stored but never drawn, whereas TeeChart renders them.
            foreach (Styles.Line line in Series.Where(l => l.Count > 0))
            {
                double min = Axes.Left.AutomaticMinimum ? line.YValues.Min() : Axes.Left.Minimum;
                double max = Axes.Left.AutomaticMaximum ? line.YValues.Max() : Axes.Left.Maximum;
                double range = max > min ? max - min : 1;
                double step = line.Count > 1 ? size.Width / (line.Count - 1) : 0;

                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext ctx = geometry.Open())
                {
                    for (int i = 0; i < line.Count; i++)
                    {
                        Point p = new Point(i * step, size.Height - (line.YValues[i] - min) / range * size.Height);
                        if (i == 0)
                            ctx.BeginFigure(p, false, false);
                        else
                            ctx.LineTo(p, true, false);
                    }
                }
                dc.DrawGeometry(null, new Pen(new SolidColorBrush(line.Color), line.LinePen.Width), geometry);
            }
        }
    }
}

namespace Steema.TeeChart.WPF.Styles
{
    /// <summary>
    /// A line series: its points are y values, counted along the bottom axis by their index.
    /// </summary>
    public class Line
    {
        internal Action Changed;

        public List<double> YValues { get; } = new List<double>();
        public Color Color { get; set; } = Colors.Blue;
        public ChartPen LinePen { get; } = new ChartPen();
        public int Count { get { return YValues.Count; } }

        public void Add(double value)
        {
            YValues.Add(value);
            Changed?.Invoke();
        }

        public void Clear()
        {
            YValues.Clear();
            Changed?.Invoke();
        }
    }
}

// Stand-in for Syncfusion's Xamarin chart, busy indicator and licensing packages (not served here).
// Plain holders of what the app sets: no renderer is rebuilt, and no licence key is ever valid.
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using Xamarin.Forms;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>Accepts no key: the app stays unlicensed whatever it passes.</summary>
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}

namespace Syncfusion.SfBusyIndicator.XForms
{
    /// <summary>
    /// Declares no values here, so only the default 0 exists; the library's enum names many
    /// animation kinds.
    /// </summary>
    public enum AnimationTypes { }

    public class SfBusyIndicator : ContentView
    {
        public static readonly BindableProperty AnimationTypeProperty = BindableProperty.Create("AnimationType", typeof(AnimationTypes), typeof(SfBusyIndicator), default(AnimationTypes));
        public static readonly BindableProperty ViewBoxWidthProperty = BindableProperty.Create("ViewBoxWidth", typeof(double), typeof(SfBusyIndicator), 0d);
        public static readonly BindableProperty ViewBoxHeightProperty = BindableProperty.Create("ViewBoxHeight", typeof(double), typeof(SfBusyIndicator), 0d);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(SfBusyIndicator), Color.Default);
    }
}

namespace Syncfusion.SfChart.XForms
{
    public enum ChartColorPalette { Custom, CustomBrushes }
    public enum LabelPlacement { BetweenTicks }

    public class ChartTitle { public string Text { get; set; } }
    public class ChartAxisTitle { public string Text { get; set; } }
    public class ChartLegend { public bool ToggleSeriesVisibility { get; set; } }
    public class ChartDataMarker { public bool ShowLabel { get; set; } }
    public class ChartColorCollection : Collection<Color> { }

    public class ChartColorModel
    {
        public ChartColorPalette Palette { get; set; }
        public ChartColorCollection CustomBrushes { get; set; }
    }

    public abstract class ChartAxis
    {
        public ChartAxisTitle Title { get; set; } = new ChartAxisTitle();
        public bool OpposedPosition { get; set; }
    }

    public class CategoryAxis : ChartAxis
    {
        public double Interval { get; set; }
        public LabelPlacement LabelPlacement { get; set; }
    }

    public class NumericalAxis : ChartAxis { }

    public abstract class ChartBehavior { }

    public class ChartZoomPanBehavior : ChartBehavior
    {
        public bool EnableSelectionZooming { get; set; }
    }

    public class ChartTrackballBehavior : ChartBehavior
    {
        public bool ShowLabel { get; set; }
        public bool ShowLine { get; set; }
    }

    public abstract class ChartSeries
    {
        public IEnumerable ItemsSource { get; set; }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }
        public string Label { get; set; }
        public ChartDataMarker DataMarker { get; set; }
        public bool EnableTooltip { get; set; }
        public bool EnableAnimation { get; set; }
        public ChartColorModel ColorModel { get; set; }

        /// <summary>
        /// Both do nothing in this stub; in the library they pause and resume the chart's redrawing
        /// while series data changes.
        /// </summary>
        public void SuspendNotification() { }
        public void ResumeNotification() { }
    }

    public abstract class CartesianSeries : ChartSeries
    {
        public ChartAxis YAxis { get; set; }
    }

    public class LineSeries : CartesianSeries { }
    public class ColumnSeries : CartesianSeries { }
    public class StackingColumnSeries : CartesianSeries { }

    public class PieSeries : ChartSeries
    {
        public bool ExplodeOnTouch { get; set; }
    }

    /// <summary>
    /// Renders nothing in this stub, and its members are plain properties; the library's SfChart
    /// draws its series, axes and legend.
    /// </summary>
    public class SfChart : View
    {
        public ChartTitle Title { get; set; } = new ChartTitle();
        public ChartAxis PrimaryAxis { get; set; }
        public ChartAxis SecondaryAxis { get; set; }
        public ChartLegend Legend { get; set; }
        public Collection<ChartBehavior> ChartBehaviors { get; } = new Collection<ChartBehavior>();
        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();

        /// <summary>No drawing is done here: the stream holds no picture.</summary>
        public Stream GetStream() => new MemoryStream();

        /// <summary>No drawing is done here: nothing is saved.</summary>
        public void SaveAsImage(string filename) { }
    }
}

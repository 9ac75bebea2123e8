/*
 * Holds the starting values that other parts of the program read, in three kinds. Const fields are
 * copied by C# into each calling assembly at compile time, so a new value reaches callers only
 * when they are rebuilt. Public static Func fields can be reassigned by any code at run time, and
 * the new delegate is then seen by every later reader in the process. Get-only properties build a
 * fresh value on each read. The chart functions read from a data's client properties through
 * GetClient with fixed string keys, so changing a key here changes which client property each
 * chart expects to be set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace ZalmeNia
{
    /// <summary>
    /// Default values of ZalmeNia: image and icon names of the elements, the default layer, sizes,
    /// and the initial settings of attachments and charts. What has a color or font in its type is
    /// a read-only property, the rest constants or fields, so the data model uses this class
    /// without loading the drawing types.
    /// </summary>
    public static class Defaults
    {
        /// <summary>The ID of the layer every element starts on.</summary>
        public const string LAYER_DEFAULT_ID = "Default Layer";

        /// <summary>Two clicks closer than this count as a double click.</summary>
        public const int DOUBLE_CLICK_MILLISECONDS = 500;

        public const double FONT_SIZE = 12;

        /// <summary>The size of a node with no size set and no image asset.</summary>
        public const double NODE_WIDTH = 32;
        public const double NODE_HEIGHT = 32;

        /// <summary>
        /// The image names are plain string keys; as const strings they can be used in switch cases
        /// and attribute arguments, which static fields could not.
        /// </summary>
        public const string IMAGE_NODE = "node_image";
        public const string IMAGE_GROUP = "group_image";
        public const string IMAGE_SUBNETWORK = "subnetwork_image";

        /// <summary>
        /// One icon name per element kind; Link's constructor assigns ICON_LINK to its Icon, so
        /// every new Link starts with this name.
        /// </summary>
        public const string ICON_DATABOX = "databox_icon";
        public const string ICON_DATA = "data_icon";
        public const string ICON_NODE = "node_icon";
        public const string ICON_LINK = "link_icon";
        public const string ICON_GROUP = "group_icon";
        public const string ICON_SUBNETWORK = "subnetwork_icon";
        public const string ICON_GRID = "grid_icon";
        public const string ICON_BUS = "bus_icon";
        public const string ICON_SHAPENODE = "shapenode_icon";
        public const string ICON_SHAPELINK = "shapelink_icon";
        public const string ICON_LINKSUBNETWORK = "linksubnetwork_icon";
        public const string ICON_SHAPESUBNETWORK = "shapesubnetwork_icon";

        /// <summary>
        /// Picks the agent of a bundle from its links; the link picked goes first. Null keeps the
        /// first link as the agent.
        /// </summary>
        public static Func<IList<Link>, Link> LINK_BUNDLE_AGENT_FUNCTION = null;

        public const bool SHOW_ALARM_IN_ATTACHMENT_CANVAS = true;

        #region attachment

        /// <summary>
        /// The two content sizes and every per-side padding start at 0, while the general
        /// ATTACHMENT_PADDING is 2.
        /// </summary>
        public const double ATTACHMENT_CONTENT_WIDTH = 0;
        public const double ATTACHMENT_CONTENT_HEIGHT = 0;
        public const double ATTACHMENT_CORNER_RADIUS = 4;
        public const double ATTACHMENT_POINTER_LENGTH = 8;
        public const double ATTACHMENT_POINTER_WIDTH = 8;
        /// <summary>
        /// ATTACHMENT_POSITION and ATTACHMENT_DIRECTION may be const because the Consts strings
        /// they copy are compile-time constants themselves.
        /// </summary>
        public const string ATTACHMENT_POSITION = Consts.POSITION_TOP_TOP;
        public const double ATTACHMENT_XOFFSET = 0;
        public const double ATTACHMENT_YOFFSET = 0;
        public const double ATTACHMENT_PADDING = 2;
        public const double ATTACHMENT_PADDING_LEFT = 0;
        public const double ATTACHMENT_PADDING_RIGHT = 0;
        public const double ATTACHMENT_PADDING_TOP = 0;
        public const double ATTACHMENT_PADDING_BOTTOM = 0;
        public const string ATTACHMENT_DIRECTION = Consts.ATTACHMENT_DIRECTION_ABOVE;
        public const bool ATTACHMENT_FILL = true;
        /// <summary>
        /// Color is a struct, so each read of this property hands back its own copy, and changing
        /// that copy leaves the default untouched.
        /// </summary>
        public static Color ATTACHMENT_FILL_COLOR { get { return Consts.COLOR_IVORY; } }
        public const string ATTACHMENT_GRADIENT = Consts.GRADIENT_NONE;
        public static Color ATTACHMENT_GRADIENT_COLOR { get { return Consts.COLOR_WHITE; } }

        #endregion

        #region charts

        /// <summary>
        /// These four are reassignable static delegates; assigning a new lambda changes how every
        /// chart reading the field gets a data's x values, y values, names or bubble shape.
        /// </summary>
        public static Func<IData, IList<double>> CHART_XAXIS_VALUES_FUNCTION = data => data.GetClient<IList<double>>("chart.xaxis.values");
        public static Func<IData, IList<double>> CHART_YAXIS_VALUES_FUNCTION = data => data.GetClient<IList<double>>("chart.yaxis.values");
        public static Func<IData, IList<string>> CHART_NAMES_FUNCTION = data => data.GetClient<IList<string>>("chart.names");
        /// <summary>
        /// The ?? falls back to Consts.SHAPE_CIRCLE whenever GetClient yields null for
        /// "chart.bubble.shape", so this function returns a shape string even when the client
        /// property holds none.
        /// </summary>
        public static Func<IData, string> CHART_BUBBLE_SHAPE_FUNCTION = data => data.GetClient<string>("chart.bubble.shape") ?? Consts.SHAPE_CIRCLE;

        /// <summary>
        /// No range is checked on these pie chart numbers; 0.2, 0.5 and 0.9 and the rest are stored
        /// as written.
        /// </summary>
        public const string PIECHART_TYPE = Consts.PIECHART_TYPE_CIRCLE;
        public const double PIECHART_SELECT_OFFSET = 10;
        public const double PIECHART_LINE_RATE = 0.2;
        public const double PIECHART_DONUT_RATE = 0.5;
        public const double PIECHART_START_ANGLE = 0;
        public const double PIECHART_VALUE_POSITION = 0.5;
        public const double PIECHART_INNER_DARKER_RADIUS = 0.5;
        public const double PIECHART_OUTER_BRIGHTER_RADIUS = 0.9;

        public const string BARCHART_TYPE = Consts.BARCHART_TYPE_DEFAULT;
        /// <summary>
        /// The limits start as double.NaN, and NaN compares unequal to everything, itself included,
        /// so a test for this default needs double.IsNaN rather than ==.
        /// </summary>
        public const double BARCHART_UPPER_LIMIT = double.NaN;
        public const double BARCHART_LOWER_LIMIT = double.NaN;
        public static Color BARCHART_XAXIS_TEXT_COLOR { get { return Consts.COLOR_BLACK; } }
        /// <summary>
        /// Each FontFamily property builds a new FontFamily("Arial") on every read, so two reads
        /// give different objects and a reference comparison between them is false.
        /// </summary>
        public static FontFamily BARCHART_XAXIS_TEXT_FONT { get { return new FontFamily("Arial"); } }
        public static Color BARCHART_XAXIS_LINE_COLOR { get { return Consts.COLOR_DARK; } }
        public const double BARCHART_XAXIS_LINE_WIDTH = 1;
        public static Color BARCHART_YAXIS_TEXT_COLOR { get { return Consts.COLOR_BLACK; } }
        public static FontFamily BARCHART_YAXIS_TEXT_FONT { get { return new FontFamily("Arial"); } }
        public static Color BARCHART_YAXIS_LINE_COLOR { get { return Consts.COLOR_DARK; } }
        public const double BARCHART_YAXIS_LINE_WIDTH = 1;
        public static FontFamily BARCHART_XSCALE_TEXT_FONT { get { return new FontFamily("Arial"); } }
        public static Color BARCHART_XSCALE_TEXT_COLOR { get { return Consts.COLOR_BLACK; } }
        public const string BARCHART_XSCALE_TEXT_ORIENTATION = Consts.CHART_XSCALE_TEXT_ORIENTATION_HORIZONTAL;
        public const bool BARCHART_YSCALE_TEXT_VISIBLE = true;
        public static Color BARCHART_YSCALE_TEXT_COLOR { get { return Consts.COLOR_BLACK; } }
        public static FontFamily BARCHART_YSCALE_TEXT_FONT { get { return new FontFamily("Arial"); } }
        public static Color BARCHART_YSCALE_LINE_COLOR { get { return Consts.COLOR_GRAY; } }
        public const double BARCHART_YSCALE_LINE_WIDTH = 1;
        public const double BARCHART_YSCALE_VALUE_GAP = double.NaN;
        public const double BARCHART_YSCALE_PIXEL_GAP = 40;
        public const bool BARCHART_YSCALE_MIN_TEXT_VISIBLE = true;

        /// <summary>
        /// The line chart defaults repeat the bar chart set value for value and add an x scale line
        /// color and width, which the bar chart set lacks.
        /// </summary>
        public const double LINECHART_UPPER_LIMIT = double.NaN;
        public const double LINECHART_LOWER_LIMIT = double.NaN;
        public static Color LINECHART_XAXIS_TEXT_COLOR { get { return Consts.COLOR_BLACK; } }
        public static FontFamily LINECHART_XAXIS_TEXT_FONT { get { return new FontFamily("Arial"); } }
        public static Color LINECHART_XAXIS_LINE_COLOR { get { return Consts.COLOR_DARK; } }
        public const double LINECHART_XAXIS_LINE_WIDTH = 1;
        public static Color LINECHART_YAXIS_TEXT_COLOR { get { return Consts.COLOR_BLACK; } }
        public static FontFamily LINECHART_YAXIS_TEXT_FONT { get { return new FontFamily("Arial"); } }
        public static Color LINECHART_YAXIS_LINE_COLOR { get { return Consts.COLOR_DARK; } }
        public const double LINECHART_YAXIS_LINE_WIDTH = 1;
        public static FontFamily LINECHART_XSCALE_TEXT_FONT { get { return new FontFamily("Arial"); } }
        public static Color LINECHART_XSCALE_TEXT_COLOR { get { return Consts.COLOR_BLACK; } }
        public const string LINECHART_XSCALE_TEXT_ORIENTATION = Consts.CHART_XSCALE_TEXT_ORIENTATION_HORIZONTAL;
        public static Color LINECHART_XSCALE_LINE_COLOR { get { return Consts.COLOR_GRAY; } }
        public const double LINECHART_XSCALE_LINE_WIDTH = 1;
        public const bool LINECHART_YSCALE_TEXT_VISIBLE = true;
        public static Color LINECHART_YSCALE_TEXT_COLOR { get { return Consts.COLOR_BLACK; } }
        public static FontFamily LINECHART_YSCALE_TEXT_FONT { get { return new FontFamily("Arial"); } }
        public static Color LINECHART_YSCALE_LINE_COLOR { get { return Consts.COLOR_GRAY; } }
        public const double LINECHART_YSCALE_LINE_WIDTH = 1;
        public const double LINECHART_YSCALE_VALUE_GAP = double.NaN;
        public const double LINECHART_YSCALE_PIXEL_GAP = 40;
        public const bool LINECHART_YSCALE_MIN_TEXT_VISIBLE = true;
        public const bool LINECHART_INTERRUPTABLE = false;
        /// <summary>
        /// Returns 2 for every data and ignores its argument; a replacement lambda can give each
        /// data its own width.
        /// </summary>
        public static Func<IData, double> LINECHART_LINE_WIDTH_FUNCTION = data => 2;
        /// <summary>
        /// Both anchor functions start null, unlike the other chart functions; invoking a null
        /// delegate throws NullReferenceException, so a reader has to test for null first.
        /// </summary>
        public static Func<IData, double> LINECHART_ANCHOR_SIZE_FUNCTION = null;
        public static Func<IData, string> LINECHART_ANCHOR_SHAPE_FUNCTION = null;

        /// <summary>
        /// The bubble chart set matches the line chart set without the interruptable flag and the
        /// width and anchor functions, and adds upper and lower limits for the x axis, both NaN.
        /// </summary>
        public const double BUBBLECHART_UPPER_LIMIT = double.NaN;
        public const double BUBBLECHART_LOWER_LIMIT = double.NaN;
        public const double BUBBLECHART_XAXIS_UPPER_LIMIT = double.NaN;
        public const double BUBBLECHART_XAXIS_LOWER_LIMIT = double.NaN;
        public static Color BUBBLECHART_XAXIS_TEXT_COLOR { get { return Consts.COLOR_BLACK; } }
        public static FontFamily BUBBLECHART_XAXIS_TEXT_FONT { get { return new FontFamily("Arial"); } }
        public static Color BUBBLECHART_XAXIS_LINE_COLOR { get { return Consts.COLOR_DARK; } }
        public const double BUBBLECHART_XAXIS_LINE_WIDTH = 1;
        public static Color BUBBLECHART_YAXIS_TEXT_COLOR { get { return Consts.COLOR_BLACK; } }
        public static FontFamily BUBBLECHART_YAXIS_TEXT_FONT { get { return new FontFamily("Arial"); } }
        public static Color BUBBLECHART_YAXIS_LINE_COLOR { get { return Consts.COLOR_DARK; } }
        public const double BUBBLECHART_YAXIS_LINE_WIDTH = 1;
        public static FontFamily BUBBLECHART_XSCALE_TEXT_FONT { get { return new FontFamily("Arial"); } }
        public static Color BUBBLECHART_XSCALE_TEXT_COLOR { get { return Consts.COLOR_BLACK; } }
        public const string BUBBLECHART_XSCALE_TEXT_ORIENTATION = Consts.CHART_XSCALE_TEXT_ORIENTATION_HORIZONTAL;
        public static Color BUBBLECHART_XSCALE_LINE_COLOR { get { return Consts.COLOR_GRAY; } }
        public const double BUBBLECHART_XSCALE_LINE_WIDTH = 1;
        public const bool BUBBLECHART_YSCALE_TEXT_VISIBLE = true;
        public static Color BUBBLECHART_YSCALE_TEXT_COLOR { get { return Consts.COLOR_BLACK; } }
        public static FontFamily BUBBLECHART_YSCALE_TEXT_FONT { get { return new FontFamily("Arial"); } }
        public static Color BUBBLECHART_YSCALE_LINE_COLOR { get { return Consts.COLOR_GRAY; } }
        public const double BUBBLECHART_YSCALE_LINE_WIDTH = 1;
        public const double BUBBLECHART_YSCALE_VALUE_GAP = double.NaN;
        public const double BUBBLECHART_YSCALE_PIXEL_GAP = 40;
        public const bool BUBBLECHART_YSCALE_MIN_TEXT_VISIBLE = true;

        /// <summary>
        /// What the charts read from their datas unless their functions are set: the client
        /// properties "chart.value" (a double), "chart.values", "chart.xaxis.values" and
        /// "chart.yaxis.values" (ILists of double), "chart.names", "chart.bubble.shape" and
        /// "chart.color" (a Color), and the data's ToolTip.
        /// </summary>
        public static Func<IData, double> CHART_VALUE_FUNCTION = data => data.GetClient<double>("chart.value");
        public static Func<IData, IList<double>> CHART_VALUES_FUNCTION = data => data.GetClient<IList<double>>("chart.values");
        /// <summary>
        /// This one is a get-only property, so the color lookup cannot be swapped at run time the
        /// way CHART_VALUE_FUNCTION can; each read wraps GetChartColor in a new delegate object.
        /// </summary>
        public static Func<IData, Color?> CHART_COLOR_FUNCTION { get { return new Func<IData, Color?>(GetChartColor); } }
        private static Color? GetChartColor(IData data) { return data.GetClient<Color?>("chart.color"); }
        /// <summary>
        /// Reads the data's ToolTip property directly rather than a client property.
        /// </summary>
        public static Func<IData, string> CHART_TOOLTIP_FUNCTION = data => data.ToolTip;
        public const double CHART_XGAP = 10;
        public const double CHART_YGAP = 10;
        /// <summary>
        /// The getter converts Consts.COLOR_DARK, a plain Color, to Color? implicitly, so this
        /// default itself is never null.
        /// </summary>
        public static Color? CHART_SHADOW_COLOR { get { return Consts.COLOR_DARK; } }
        public const double CHART_SHADOW_OFFSET = 5;
        public const bool CHART_VALUE_VISIBLE = true;
        public static FontFamily CHART_VALUE_FONT { get { return new FontFamily("Arial"); } }
        public static Color? CHART_VALUE_COLOR { get { return Consts.COLOR_BLACK; } }
        /// <summary>
        /// CHART_VALUE_SIZE is 10, two below FONT_SIZE; the italic, bold and underline flags below
        /// all start false.
        /// </summary>
        public const double CHART_VALUE_SIZE = 10;
        public const bool CHART_VALUE_ITALIC = false;
        public const bool CHART_VALUE_BOLD = false;
        public const bool CHART_VALUE_UNDERLINE = false;

        #endregion
    }
}

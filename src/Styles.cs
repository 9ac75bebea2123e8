/*
 * Holds the process-wide default style values in two lookup tables. The plain defaults are filled
 * once by the static constructor. The drawing defaults (colors, pen caps and joints, fonts) live
 * in a nested class whose own static constructor runs only on its first use. GetStyle checks the
 * plain table first and falls back to the drawing table, so a name found in the plain table, even
 * with a null value, never reaches the second. Names are matched case-sensitively, and unknown
 * names yield null.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace ZalmeNia
{
    /// <summary>
    /// The global style defaults: an element or box style that is not set reads its value here.
    /// A name with no default gives null.
    /// </summary>
    public static class Styles
    {
        /// <summary>
        /// Written only during the static constructor, which the runtime runs once before first
        /// use; after that it is only read.
        /// </summary>
        private static readonly Dictionary<string, object> styleMap = new Dictionary<string, object>();

        static Styles()
        {
            // element
            Register("whole.alpha", 1.0);
            // Each value is boxed with the type written here, so readers must unbox to that exact
            // type: 1.0 is a double, true a bool, and the 0 given for link.bundle.id an int.
            Register("body.alpha", 1.0);
            Register("content.type", Consts.CONTENT_TYPE_DEFAULT);
            // Registering null keeps the name in this table, so GetStyle returns null for it
            // without consulting the drawing defaults.
            Register("icons.names", null);
            Register("background.image", null);
            Register("background.image.alpha", 1.0);

            // select, outer and inner effects
            Register("select.style", Consts.SELECT_STYLE_SHADOW);
            Register("select.width", 2.0);
            Register("select.shadow.depth", 4.0);
            Register("select.shadow.direction", 315.0);
            Register("select.shadow.radius", 6.0);
            Register("outer.style", Consts.OUTER_STYLE_NONE);
            Register("outer.width", 2.0);
            Register("outer.radius", 8.0);
            Register("inner.style", Consts.INNER_STYLE_DYE);

            // vector shapes, shape nodes and buses
            Register("vector.shape", Consts.SHAPE_RECTANGLE);
            Register("vector.fill", true);
            Register("shapenode.closed", true);
            Register("bus.style", Consts.BUS_STYLE_NEARBY);

            // group
            Register("group.shape", Consts.SHAPE_RECTANGLE);
            // Only the fill flag is here; the matching group.fill.color sits in MediaStyles, so
            // the halves of one style group can live in different tables.
            Register("group.fill", true);
            // A positive padding shrinks the union of the children, so the group's is negative.
            Register("group.padding", -5.0);
            Register("group.padding.left", 0.0);
            Register("group.padding.right", 0.0);
            Register("group.padding.top", 0.0);
            Register("group.padding.bottom", 0.0);

            // link
            Register("link.type", Consts.LINK_TYPE_PARALLEL);
            // link.pattern and link.control.point below default to null, which GetStyle returns
            // straight from this table.
            Register("link.width", 2.0);
            Register("link.pattern", null);
            Register("link.corner", Consts.LINK_CORNER_ROUND);
            Register("link.xradius", 8.0);
            Register("link.yradius", 8.0);
            Register("link.extend", 20.0);
            Register("link.split.by.percent", true);
            Register("link.split.percent", 0.5);
            Register("link.split.value", 20.0);
            Register("link.control.point", null);
            Register("link.from.position", Consts.POSITION_CENTER);
            Register("link.from.xoffset", 0.0);
            Register("link.from.yoffset", 0.0);
            Register("link.from.at.edge", true);
            Register("link.to.position", Consts.POSITION_CENTER);
            Register("link.to.xoffset", 0.0);
            Register("link.to.yoffset", 0.0);
            Register("link.to.at.edge", true);
            Register("link.label.rotatable", false);
            Register("link.looped.type", Consts.LINK_LOOPED_TYPE_ARC);
            Register("link.looped.direction", Consts.DIRECTION_NORTH_EAST);
            Register("link.looped.gap", 6.0);
            Register("link.bundle.enable", true);
            Register("link.bundle.expanded", true);
            // Bundle IDs are sorted by their string form, so the default is not null.
            Register("link.bundle.id", 0);
            Register("link.bundle.independent", false);
            Register("link.bundle.offset", 20.0);
            Register("link.bundle.gap", 12.0);
            // ShapeLink reads this when its own shapelink.type style is not set.
            Register("shapelink.type", Consts.SHAPELINK_TYPE_LINETO);

            // network view: labels, vector outlines, background
            Register("label.position", Consts.POSITION_BOTTOM_BOTTOM);
            // These widths pair with vector.outline.color and group.outline.color in MediaStyles.
            Register("vector.outline.width", 1.0);
            Register("group.outline.width", 1.0);
            Register("background.fill", false);
            Register("background.gradient", Consts.GRADIENT_NONE);

            // tree
            Register("tree.layout", Consts.TREE_LAYOUT_ICONS_LABEL_MESSAGE);
            // The tree sizes, gaps, offsets and percents below are all doubles, even where the
            // value is a whole number such as 16.0, so they unbox as double.
            Register("tree.layout.gap", 2.0);
            Register("tree.icon.width", 16.0);
            Register("tree.icon.height", 16.0);
            Register("tree.icon.padding", 0.0);
            Register("tree.icons.gap", 2.0);
            Register("tree.outer.style", Consts.OUTER_STYLE_NONE);
            Register("tree.outer.width", 1.0);
            Register("tree.alarm.position", Consts.POSITION_TOPRIGHT);
            Register("tree.alarm.width", 8.0);
            Register("tree.alarm.height", 8.0);
            Register("tree.alarm.xoffset", 0.0);
            Register("tree.alarm.yoffset", 0.0);
            Register("tree.label.size", 12.0);
            Register("tree.label.bold", false);
            Register("tree.label.italic", false);
            Register("tree.label.underline", false);
            Register("tree.message.size", 10.0);
            Register("tree.message.bold", false);
            Register("tree.message.italic", false);
            Register("tree.message.underline", false);
            Register("tree.message.xpadding", 2.0);
            Register("tree.message.ypadding", 0.0);
            Register("tree.message.percent", 0.0);
            Register("tree.message.deep", 0.0);
            // the markers the tree draws for alarms and messages (Utils.CreateStyleMarker)
            Register("tree.alarm.shape", Consts.SHAPE_CIRCLE);
            Register("tree.alarm.outline.width", 0.0);
            Register("tree.message.shape", Consts.SHAPE_ROUNDRECT);
            Register("tree.message.outline.width", 0.0);
        }

        /// <summary>
        /// Uses the indexer rather than Add, so registering a name twice does not throw and the
        /// later value wins.
        /// </summary>
        private static void Register(string styleProp, object value)
        {
            styleMap[styleProp] = value;
        }

        /// <summary>
        /// Returns the default of the style. Colors, pen ends and fonts are looked up only when the
        /// plain defaults do not hold the name.
        /// </summary>
        public static object GetStyle(string styleProp)
        {
            object value;
            // TryGetValue leaves value null on a miss, and a null name throws
            // ArgumentNullException from the dictionary.
            if (!styleMap.TryGetValue(styleProp, out value))
            {
                // Touching MediaStyles here triggers its static constructor, so the colors and
                // fonts are built only after the first miss in the plain table.
                MediaStyles.styleMap.TryGetValue(styleProp, out value);
            }
            return value;
        }

        /// <summary>
        /// The defaults whose values are drawing types (colors, pen ends, fonts).
        /// </summary>
        private static class MediaStyles
        {
            /// <summary>
            /// Internal so that the outer class can read it; only the nested static constructor
            /// writes it.
            /// </summary>
            internal static readonly Dictionary<string, object> styleMap = new Dictionary<string, object>();

            static MediaStyles()
            {
                styleMap["vector.fill.color"] = Consts.COLOR_DEFAULT;
                styleMap["group.fill.color"] = Consts.COLOR_GRAY;
                styleMap["link.color"] = Consts.COLOR_DEFAULT;
                styleMap["link.caps.style"] = Consts.CAPS_STYLE_NONE;
                styleMap["link.joint.style"] = Consts.JOINT_STYLE_MITER;
                styleMap["select.caps.style"] = Consts.CAPS_STYLE_NONE;
                styleMap["select.joint.style"] = Consts.JOINT_STYLE_MITER;
                styleMap["outer.caps.style"] = Consts.CAPS_STYLE_NONE;
                styleMap["outer.joint.style"] = Consts.JOINT_STYLE_MITER;
                // Unlike the neighbouring entries, this color is built here through
                // Utils.CreateColor rather than taken from Consts.
                styleMap["select.color"] = Utils.CreateColor(0x99000000);
                // Each font entry holds its own FontFamily instance, and GetStyle hands back that
                // same instance on every call.
                styleMap["label.font"] = new FontFamily("Arial");
                styleMap["label.color"] = Consts.COLOR_BLACK;
                styleMap["vector.outline.color"] = Consts.COLOR_DARK;
                styleMap["group.outline.color"] = Consts.COLOR_DARK;
                styleMap["background.fill.color"] = Consts.COLOR_WHITE;
                styleMap["background.gradient.color"] = Consts.COLOR_WHITE;
                styleMap["tree.label.font"] = new FontFamily("Arial");
                styleMap["tree.label.color"] = Consts.COLOR_BLACK;
                styleMap["tree.message.font"] = new FontFamily("Arial");
                styleMap["tree.message.color"] = Consts.COLOR_DARK;
                styleMap["tree.message.background.color"] = Consts.COLOR_GRAY;
            }
        }
    }
}

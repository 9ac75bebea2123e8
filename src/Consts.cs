using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ZalmeNia
{
    /// <summary>
    /// 包含twaver API中所用到的系统属性。诸如：定义element属性中系统已定义的属性名称，定义element event中系统已定义的event类型；定义某一element绘制时可能用到的系统值等等
    /// </summary>
    public static class Consts
    {

        /// <summary>
        /// 标识该属性名称前缀表示该属性是一个样式属性
        /// </summary>
        public const string PREFIX_STYLE = "S:";
        /// <summary>
        /// 标识该属性名称前缀表示该属性可被指定一些特定值从而指导某些操作
        /// </summary>
        public const string PREFIX_CLIENT = "C:";


        /// <summary>
        /// 属性类型，表示属性的值的类型为字符串类型
        /// </summary>
        public const string TYPE_STRING = "string";
        /// <summary>
        /// 属性类型，表示属性的值的类型为Color类型
        /// </summary>
        public const string TYPE_COLOR = "color";
        /// <summary>
        /// 属性类型，表示属性的值的类型为布尔类型
        /// </summary>
        public const string TYPE_BOOL = "bool";
        /// <summary>
        /// 属性类型，表示属性的值的类型为浮点类型
        /// </summary>
        public const string TYPE_DOUBLE = "double";
        /// <summary>
        /// 属性类型，表示属性的值的类型为整型
        /// </summary>
        public const string TYPE_INT = "int";
        /// <summary>
        /// 属性类型，表示属性的值的类型为无符号整型
        /// </summary>
        public const string TYPE_UINT = "uint";
        /// <summary>
        /// 属性类型，表示属性的值的类型为Point类型
        /// </summary>
        public const string TYPE_POINT = "point";
        /// <summary>
        /// 属性类型，表示属性的值的类型可以是任意对象，leaf属性对应值的类型为饼分图的元素对象
        /// </summary>
        public const string TYPE_DATA = "data";
        /// <summary>
        /// 属性类型，表示属性的值的类型为AlarmState类型
        /// </summary>
        public const string TYPE_ALARMSTATE = "alarmstate";

        /// <summary>
        /// 属性类型，表示属性的值类型为字符串列表类型
        /// </summary>
        public const string TYPE_LIST_STRING = "list.string";
        /// <summary>
        /// 属性类型，表示属性的值类型为Color（允许为空）的列表类型
        /// </summary>
        public const string TYPE_LIST_COLOR_NULLABLE = "list.color.nullable";
        /// <summary>
        /// 属性类型，表示属性的值类型为Point列表类型
        /// </summary>
        public const string TYPE_LIST_POINT = "list.point";
        /// <summary>
        /// 属性类型，表示属性的值类型为List(Double)类型
        /// </summary>
        public const string TYPE_LIST_DOUBLE = "list.double";
        /// <summary>
        /// 属性类型，表示属性的值类型为List(int)类型
        /// </summary>
        public const string TYPE_LIST_INT = "list.int";

        /// <summary>
        /// 属性类型，表示属性的值类型为PenLineCap类型
        /// </summary>
        public const string TYPE_PENLINECAP = "penlinecap";
        /// <summary>
        /// 属性类型，表示属性的值类型为LineJoin类型{Bevel,Miter,Round},默认为Miter
        /// </summary>
        public const string TYPE_PENLINEJOIN = "penlinejoin";
        /// <summary>
        /// 属性类型，表示属性的值类型为FontFamily类型
        /// </summary>
        public const string TYPE_FONTFAMILY = "fontfamily";
        /// <summary>
        /// 属性类型，表示属性的值类型为Rect类型
        /// </summary>
        public const string TYPE_RECTANGLE = "rectangle";

        /// <summary>
        /// Link转角类型，值为none
        /// </summary>
        public const string LINK_CORNER_NONE = "none";
        /// <summary>
        /// Link转角类型，值为round,用圆角转换角，与<see cref="ZalmeNia.Consts.LINK_CORNER_NONE">LINK_CORNER_NONE</see>一起来实现平滑的圆角
        /// </summary>
        public const string LINK_CORNER_ROUND = "round";
        /// <summary>
        /// Link转角类型，值为bevel，用斜切角转换角使转角变为一段直线段
        /// </summary>
        public const string LINK_CORNER_BEVEL = "bevel";

        /// <summary>
        /// Link回路的弯曲类型，值为arc，对应的是圆弧形，小路的端点转角根据link.corner的设置值来确定
        /// </summary>
        public const string LINK_LOOPED_TYPE_ARC = "arc";
        /// <summary>
        /// Link回路的弯曲类型，值为rectangle对应的是闭合的矩形回路
        /// </summary>
        public const string LINK_LOOPED_TYPE_RECTANGLE = "rectangle";

        /// <summary>
        /// Link箭头类型，值为arrow.standard
        /// </summary>
        public const string ARROW_STANDARD = "arrow.standard";
        /// <summary>
        /// Link箭头类型，值为arrow.delta
        /// </summary>
        public const string ARROW_DELTA = "arrow.delta";
        /// <summary>
        /// Link箭头类型，值为arrow.diamond
        /// </summary>
        public const string ARROW_DIAMOND = "arrow.diamond";
        /// <summary>
        /// Link箭头类型，值为arrow.short
        /// </summary>
        public const string ARROW_SHORT = "arrow.short";
        /// <summary>
        /// Link箭头类型，值为arrow.slant
        /// </summary>
        public const string ARROW_SLANT = "arrow.slant";

        /// <summary>
        /// TreeLayout的绘制子节点布局值类型，标识先标签然后图标然后提示文本
        /// </summary>
        public const string TREE_LAYOUT_LABEL_ICONS_MESSAGE = "label.icons.message";
        /// <summary>
        /// TreeLayout的绘制子节点布局值类型，标识先标签然后提示文本然后图标
        /// </summary>
        public const string TREE_LAYOUT_LABEL_MESSAGE_ICONS = "label.message.icons";
        /// <summary>
        /// TreeLayout的绘制子节点布局值类型，标识先图标然后提示文本然后标签
        /// </summary>
        public const string TREE_LAYOUT_ICONS_MESSAGE_LABEL = "icons.message.label";
        /// <summary>
        /// TreeLayout的绘制子节点布局值类型，标识先绘制提示文本然后绘制图标然后绘制标签
        /// </summary>
        public const string TREE_LAYOUT_MESSAGE_ICONS_LABEL = "message.icons.label";
        /// <summary>
        /// TreeLayout的绘制子节点布局值类型，标识先图标然后标签然后提示文本
        /// </summary>
        public const string TREE_LAYOUT_ICONS_LABEL_MESSAGE = "icons.label.message";
        /// <summary>
        /// TreeLayout的绘制子节点布局值类型，标识先提示文本然后标签然后图标
        /// </summary>
        public const string TREE_LAYOUT_MESSAGE_LABEL_ICONS = "message.label.icons";

        /// <summary>
        /// 指示地图类型，如果为none那么内容为空
        /// </summary>
        public const string CONTENT_TYPE_NONE = "none";
        /// <summary>
        /// 指示地图类型，如果为default则以图片作为地图层
        /// </summary>
        public const string CONTENT_TYPE_DEFAULT = "default";
        /// <summary>
        /// 指示地图类型，如果为vector则以矢量作为地图层
        /// </summary>
        public const string CONTENT_TYPE_VECTOR = "vector";
        /// <summary>
        /// 指示地图类型，如果为default.vector则以图片及矢量作为地图层，图片在下，矢量在上
        /// </summary>
        public const string CONTENT_TYPE_DEFAULT_VECTOR = "default.vector";
        /// <summary>
        /// 指示地图类型，如果为vector.default则以矢量及图片作为地图层，矢量在下，图片在上
        /// </summary>
        public const string CONTENT_TYPE_VECTOR_DEFAULT = "vector.default";
        /// <summary>
        /// 地图图层特效值类型，特效类型为放大
        /// </summary>
        public const string MAP_FILTER_MAGNIFY = "magnify";
        /// <summary>
        /// 地图图层特效值类型，特效类型为曲面
        /// </summary>
        public const string MAP_FILTER_FISHEYE = "fisheye";

        /// <summary>
        /// moveTo路径描述段描述符
        /// </summary>
        public const string SEGMENT_MOVETO = "moveTo";
        /// <summary>
        /// lineTo路径描述段描述符
        /// </summary>
        public const string SEGMENT_LINETO = "lineTo";
        /// <summary>
        /// quadTo路径描述段描述符
        /// </summary>
        public const string SEGMENT_QUADTO = "quadTo";
        /// <summary>
        /// cubicTo路径描述段描述符
        /// </summary>
        public const string SEGMENT_CUBICTO = "cubicto";



        /// <summary>
        /// 迭代方向
        /// </summary>
        public const string ITERATE_MODE_FORWARD = "forward";
        /// <summary>
        /// 迭代方向
        /// </summary>
        public const string ITERATE_MODE_REVERSE = "reverse";
        /// <summary>
        /// 迭代方向
        /// </summary>
        public const string ITERATE_MODE_ROOTS = "roots";



        /// <summary>
        /// 选择模式
        /// </summary>
        public const string SELECT_MODE_MIX = "mix";
        /// <summary>
        /// 选择模式 
        /// </summary>
        public const string SELECT_MODE_INTERSECT = "intersect";
        /// <summary>
        /// 选择模式
        /// </summary>
        public const string SELECT_MODE_CONTAIN = "contain";



        /// <summary>
        /// 布局形式
        /// </summary>
        public const string LAYOUT_ROUND = "round";
        /// <summary>
        /// 布局形式
        /// </summary>
        public const string LAYOUT_SYMMETRY = "symmetry";
        /// <summary>
        /// 布局形式
        /// </summary>
        public const string LAYOUT_TOPBOTTOM = "topbottom";
        /// <summary>
        /// 布局形式
        /// </summary>
        public const string LAYOUT_BOTTOMTOP = "bottomtop";
        /// <summary>
        /// 布局形式
        /// </summary>
        public const string LAYOUT_LEFTRIGHT = "leftright";
        /// <summary>
        /// 布局形式
        /// </summary>
        public const string LAYOUT_RIGHTLEFT = "rightleft";

        /// <summary>
        /// 标识GEOMETRY的线段帽类型，标识无修饰类型
        /// </summary>
        public const PenLineCap CAPS_STYLE_NONE = PenLineCap.Flat;
        /// <summary>
        /// 标识GEOMETRY的线段帽类型，标识帽子是圆角类型
        /// </summary>
        public const PenLineCap CAPS_STYLE_ROUND = PenLineCap.Round;
        /// <summary>
        /// 标识GEOMETRY的线段帽类型，标识帽子是方形类型
        /// </summary>
        public const PenLineCap CAPS_STYLE_SQUARE = PenLineCap.Square;
        /// <summary>
        /// 标识GEOMETRY的线段帽类型，标识帽子是三角类型
        /// </summary>
        public const PenLineCap CAPS_STYLE_TRIANGLE = PenLineCap.Triangle;

        /// <summary>
        /// 标识GEOMETRY的线段转折处的接合类型，标识转折处是斜切角
        /// </summary>
        public const PenLineJoin JOINT_STYLE_BEVEL = PenLineJoin.Bevel;
        /// <summary>
        /// 标识GEOMETRY的线段转折处的接合类型，标识转折处是尖角
        /// </summary>
        public const PenLineJoin JOINT_STYLE_MITER = PenLineJoin.Miter;
        /// <summary>
        /// 标识GEOMETRY的线段转折处的接合类型，标识转折处是圆角
        /// </summary>
        public const PenLineJoin JOINT_STYLE_ROUND = PenLineJoin.Round;



        /// <summary>
        /// 非线段ShapeLink的子线段路由类型,标识路由类型为nearby
        /// </summary>
        public const string BUS_STYLE_NEARBY = "nearby";
        /// <summary>
        /// 非线段ShapeLink的子线段路由类型，标识路由类型为north
        /// </summary>
        public const string BUS_STYLE_NORTH = "north";
        /// <summary>
        /// 非线段ShapeLink的子线段路由类型，标识路由类型为south
        /// </summary>
        public const string BUS_STYLE_SOUTH = "south";
        /// <summary>
        /// 非线段ShapeLink的子线段路由类型，标识路由类型为west
        /// </summary>
        public const string BUS_STYLE_WEST = "west";
        /// <summary>
        /// 非线段ShapeLink的子线段路由类型，标识路由类型为east
        /// </summary>
        public const string BUS_STYLE_EAST = "east";

        /// <summary>
        /// 标识PathSegment的类型，分别为直线类型和贝塞尔曲线类型，如果使用贝塞尔曲线来表达链接线则此类型二次贝塞尔类型，用以描述端点与控制点，
        /// 该值的更多内容请参考ShapeLink
        /// </summary>
        public const string SHAPELINK_TYPE_LINETO = "lineTo";
        /// <summary>
        /// 标识PathSegment的类型，分别为直线类型和贝塞尔曲线类型，如果使用贝塞尔曲线来表达链接线则此类型二次贝塞尔类型，用以描述端点与控制点，
        /// 该值的更多内容请参考ShapeLink
        /// </summary>
        public const string SHAPELINK_TYPE_QUADTO = "quadTo";
        /// <summary>
        /// 标识PathSegment的类型，分别为直线类型和贝塞尔曲线类型，如果使用贝塞尔曲线来表达链接线则此类型二次贝塞尔类型，用以描述端点与2个控制点，
        /// 该值的更多内容请参考ShapeLink
        /// </summary>
        public const string SHAPELINK_TYPE_CUBICTO = "cubicto";
        /// <summary>
        /// 标识PathSegment的类型，参考ShapeLink
        /// </summary>
        public const string SHAPELINK_TYPE_ORTHOGONALTO = "orthogonalto";



        /// <summary>
        /// Link的链接线路由类型，标识为弧形路由的链接线
        /// </summary>
        public const string LINK_TYPE_ARC = "arc";
        /// <summary>
        /// Link的链接线路由类型，标识为三类型边沿跨点路由的链接线
        /// </summary>
        public const string LINK_TYPE_TRIANGLE = "triangle";
        /// <summary>
        /// Link的链接线路由类型，标识为平行线路由的链接线
        /// </summary>
        public const string LINK_TYPE_PARALLEL = "parallel";
        /// <summary>
        /// Link的链接线路由类型，标识起始点在水平方向伸展的多段flexionalHorizontal路由线组装表达的链接线，或者在垂直方向伸展的多段flexionalVertical路由线组装表达的链接线
        /// </summary>
        public const string LINK_TYPE_FLEXIONAL = "flexional";
        /// <summary>
        /// Link的链接线路由类型，标识为水平方向伸展的多段flexionalHorizontal路由线组装表达的链接线
        /// </summary>
        public const string LINK_TYPE_FLEXIONAL_HORIZONTAL = "flexional.horizontal";
        /// <summary>
        /// Link的链接线路由类型，标识为垂直方向伸展的多段flexionalVertical路由线组装表达的链接线
        /// </summary>
        public const string LINK_TYPE_FLEXIONAL_VERTICAL = "flexional.vertical";
        /// <summary>
        /// Link的链接线路由类型，标识多段orthogonal路由线组装表达的链接线
        /// </summary>
        public const string LINK_TYPE_ORTHOGONAL = "orthogonal";
        /// <summary>
        /// Link的链接线路由类型，标识多段horizontalThenOrthogonalVertical水平伸展垂直缩减路由线组装表达的链接线
        /// </summary>
        public const string LINK_TYPE_ORTHOGONAL_HORIZONTAL = "orthogonal.horizontal";
        /// <summary>
        /// Link的链接线路由类型，标识多段verticalThenOrthogonalHorizontal垂直伸展水平缩减路由线组装表达的链接线
        /// </summary>
        public const string LINK_TYPE_ORTHOGONAL_VERTICAL = "orthogonal.vertical";
        /// <summary>
        /// Link的链接线路由类型，标识多段horizontalThenVertical水平向垂直偏折路由线组装表达的链接线
        /// </summary>
        public const string LINK_TYPE_HORIZONTAL_VERTICAL = "orthogonal.H.V";
        /// <summary>
        /// Link的链接线路由类型，标识多段verticalThenHorizontal垂直向水平偏折路由线组装表达的链接线
        /// </summary>
        public const string LINK_TYPE_VERTICAL_HORIZONTAL = "orthogonal.V.H";
        /// <summary>
        /// Link的链接线路由类型，标识多段extendingTop向上圆滑延伸路由线组装表达的链接线
        /// </summary>
        public const string LINK_TYPE_EXTEND_TOP = "extend.top";
        /// <summary>
        /// Link的链接线路由类型，标识多段extendingLeft向左圆滑延伸路由线组装表达的链接线
        /// </summary>
        public const string LINK_TYPE_EXTEND_LEFT = "extend.left";
        /// <summary>
        /// Link的链接线路由类型，标识多段extendingBottom向下圆滑延伸路由线组装表达的链接线
        /// </summary>
        public const string LINK_TYPE_EXTEND_BOTTOM = "extend.bottom";
        /// <summary>
        /// Link的链接线路由类型，标识多段extendingRight向右圆滑延伸路由线组装表达的链接线
        /// </summary>
        public const string LINK_TYPE_EXTEND_RIGHT = "extend.right";


        /// <summary>
        /// 描述地图标注相对于地图上标注目标项名称的位置：aboveLeft
        /// </summary>
        public const string ATTACHMENT_DIRECTION_ABOVE_LEFT = "aboveleft";
        /// <summary>
        /// 描述地图标注相对于地图上标注目标项名称的位置：aboveRight
        /// </summary>
        public const string ATTACHMENT_DIRECTION_ABOVE_RIGHT = "aboveright";
        /// <summary>
        /// 描述地图标注相对于地图上标注目标项名称的位置：belowLeft
        /// </summary>
        public const string ATTACHMENT_DIRECTION_BELOW_LEFT = "belowleft";
        /// <summary>
        /// 描述地图标注相对于地图上标注目标项名称的位置：belowRight
        /// </summary>
        public const string ATTACHMENT_DIRECTION_BELOW_RIGHT = "belowright";
        /// <summary>
        /// 描述地图标注相对于地图上标注目标项名称的位置：leftAbove
        /// </summary>
        public const string ATTACHMENT_DIRECTION_LEFT_ABOVE = "leftabove";
        /// <summary>
        /// 描述地图标注相对于地图上标注目标项名称的位置：leftBelow
        /// </summary>
        public const string ATTACHMENT_DIRECTION_LEFT_BELOW = "leftbelow";
        /// <summary>
        /// 描述地图标注相对于地图上标注目标项名称的位置：rightAbove
        /// </summary>
        public const string ATTACHMENT_DIRECTION_RIGHT_ABOVE = "rightabove";
        /// <summary>
        /// 描述地图标注相对于地图上标注目标项名称的位置：rightBelow
        /// </summary>
        public const string ATTACHMENT_DIRECTION_RIGHT_BELOW = "rightbelow";
        /// <summary>
        /// 描述地图标注相对于地图上标注目标项名称的位置：above
        /// </summary>
        public const string ATTACHMENT_DIRECTION_ABOVE = "above";
        /// <summary>
        /// 描述地图标注相对于地图上标注目标项名称的位置：below
        /// </summary>
        public const string ATTACHMENT_DIRECTION_BELOW = "below";
        /// <summary>
        /// 描述地图标注相对于地图上标注目标项名称的位置：left
        /// </summary>
        public const string ATTACHMENT_DIRECTION_LEFT = "left";
        /// <summary>
        /// 描述地图标注相对于地图上标注目标项名称的位置：right
        /// </summary>
        public const string ATTACHMENT_DIRECTION_RIGHT = "right";

        /// <summary>
        /// 标注内容的包围形状：plain
        /// </summary>
        public const string ATTACHMENT_STYLE_PLAIN = "plain";
        /// <summary>
        /// 标注内容的包围形状：roundRect
        /// </summary>
        public const string ATTACHMENT_STYLE_ROUNDRECT = "roundrect";
        /// <summary>
        /// 标注内容的包围形状：rectangle
        /// </summary>
        public const string ATTACHMENT_STYLE_RECTANGLE = "rectangle";




        /// <summary>
        /// 渐变色类型：无类型
        /// </summary>
        public const string GRADIENT_NONE = "none";
        /// <summary>
        /// 渐变色类型：线性渐变，方向为西南
        /// </summary>
        public const string GRADIENT_LINEAR_SOUTHWEST = "linear.southwest";
        /// <summary>
        /// 渐变色类型：线性渐变，方向为东南
        /// </summary>
        public const string GRADIENT_LINEAR_SOUTHEAST = "linear.southeast";
        /// <summary>
        /// 渐变色类型：线性渐变，方向为西北
        /// </summary>
        public const string GRADIENT_LINEAR_NORTHWEST = "linear.northwest";
        /// <summary>
        /// 渐变色类型：线性渐变，方向为东北
        /// </summary>
        public const string GRADIENT_LINEAR_NORTHEAST = "linear.northeast";
        /// <summary>
        /// 渐变色类型：线性渐变，方向为北
        /// </summary>
        public const string GRADIENT_LINEAR_NORTH = "linear.north";
        /// <summary>
        /// 渐变色类型：线性渐变，方向为南
        /// </summary>
        public const string GRADIENT_LINEAR_SOUTH = "linear.south";
        /// <summary>
        /// 渐变色类型：线性渐变，方向为西
        /// </summary>
        public const string GRADIENT_LINEAR_WEST = "linear.west";
        /// <summary>
        /// 渐变色类型：线性渐变，方向为东
        /// </summary>
        public const string GRADIENT_LINEAR_EAST = "linear.east";
        /// <summary>
        /// 渐变色类型：放射渐变，中心为中心
        /// </summary>
        public const string GRADIENT_RADIAL_CENTER = "radial.center";
        /// <summary>
        /// 渐变色类型：放射渐变，中心为西南
        /// </summary>
        public const string GRADIENT_RADIAL_SOUTHWEST = "radial.southwest";
        /// <summary>
        /// 渐变色类型：放射渐变，中心为东南
        /// </summary>
        public const string GRADIENT_RADIAL_SOUTHEAST = "radial.southeast";
        /// <summary>
        /// 渐变色类型：放射渐变，中心为西北
        /// </summary>
        public const string GRADIENT_RADIAL_NORTHWEST = "radial.northwest";
        /// <summary>
        /// 渐变色类型：放射渐变，中心为东北
        /// </summary>
        public const string GRADIENT_RADIAL_NORTHEAST = "radial.northeast";
        /// <summary>
        /// 渐变色类型：放射渐变，中心为北
        /// </summary>
        public const string GRADIENT_RADIAL_NORTH = "radial.north";
        /// <summary>
        /// 渐变色类型：放射渐变，中心为南
        /// </summary>
        public const string GRADIENT_RADIAL_SOUTH = "radial.south";
        /// <summary>
        /// 渐变色类型：放射渐变，中心为西
        /// </summary>
        public const string GRADIENT_RADIAL_WEST = "radial.west";
        /// <summary>
        /// 渐变色类型：放射渐变，中心为东
        /// </summary>
        public const string GRADIENT_RADIAL_EAST = "radial.east";
        /// <summary>
        /// 渐变色类型：水平平滑渐变
        /// </summary>
        public const string GRADIENT_SPREAD_HORIZONTAL = "spread.horizontal";
        /// <summary>
        /// 渐变色类型：垂直平滑渐变
        /// </summary>
        public const string GRADIENT_SPREAD_VERTICAL = "spread.vertical";
        /// <summary>
        /// 渐变色类型：对角平滑渐变
        /// </summary>
        public const string GRADIENT_SPREAD_DIAGONAL = "spread.diagonal";
        /// <summary>
        /// 渐变色类型：反对角平滑渐变
        /// </summary>
        public const string GRADIENT_SPREAD_ANTIDIAGONAL = "spread.antidiagonal";
        /// <summary>
        /// 渐变色类型：北向平滑渐变
        /// </summary>
        public const string GRADIENT_SPREAD_NORTH = "spread.north";
        /// <summary>
        /// 渐变色类型：南向平滑渐变
        /// </summary>
        public const string GRADIENT_SPREAD_SOUTH = "spread.south";
        /// <summary>
        /// 渐变色类型：西向平滑渐变
        /// </summary>
        public const string GRADIENT_SPREAD_WEST = "spread.west";
        /// <summary>
        /// 渐变色类型：东向平滑渐变
        /// </summary>
        public const string GRADIENT_SPREAD_EAST = "spread.east";


        /// <summary>
        /// 该值是shape的内外形的类型定义：矩形
        /// </summary>
        public const string SHAPE_RECTANGLE = "rectangle";
        /// <summary>
        /// 该值是shape的内外形的类型定义：椭圆
        /// </summary>
        public const string SHAPE_OVAL = "oval";
        /// <summary>
        /// 该值是shape的内外形的类型定义：圆角矩形
        /// </summary>
        public const string SHAPE_ROUNDRECT = "roundrect";
        /// <summary>
        /// 该值是shape的内外形的类型定义：星形
        /// </summary>
        public const string SHAPE_STAR = "star";
        /// <summary>
        /// 该值是shape的内外形的类型定义：三角形
        /// </summary>
        public const string SHAPE_TRIANGLE = "triangle";
        /// <summary>
        /// 该值是shape的内外形的类型定义：圆形
        /// </summary>
        public const string SHAPE_CIRCLE = "circle";
        /// <summary>
        /// 该值是shape的内外形的类型定义：六边形
        /// </summary>
        public const string SHAPE_HEXAGON = "hexagon";
        /// <summary>
        /// 该值是shape的内外形的类型定义：五边形
        /// </summary>
        public const string SHAPE_PENTAGON = "pentagon";
        /// <summary>
        /// 该值是shape的内外形的类型定义：菱形
        /// </summary>
        public const string SHAPE_DIAMOND = "diamond";

        /// <summary>
        /// shape的外形选择效果类型定义：none
        /// </summary>
        public const string SELECT_STYLE_NONE = "none";
        /// <summary>
        /// shape的外形选择效果类型定义：glow
        /// </summary>
        public const string SELECT_STYLE_GLOW = "glow";
        /// <summary>
        /// shape的外形选择效果类型定义：shadow
        /// </summary>
        public const string SELECT_STYLE_SHADOW = "shadow";
        /// <summary>
        /// shape的外形选择效果类型定义：border
        /// </summary>
        public const string SELECT_STYLE_BORDER = "border";
        /// <summary>
        /// shape的内形选择效果类型定义：none
        /// </summary>
        public const string INNER_STYLE_NONE = "none";
        /// <summary>
        /// shape的内形选择效果类型定义：dye
        /// </summary>
        public const string INNER_STYLE_DYE = "dye";
        /// <summary>
        /// shape的内形选择效果类型定义：shape
        /// </summary>
        public const string INNER_STYLE_SHAPE = "shape";
        /// <summary>
        /// shape的外形样式类型定义：none
        /// </summary>
        public const string OUTER_STYLE_NONE = "none";
        /// <summary>
        /// shape的外形样式类型定义：glow
        /// </summary>
        public const string OUTER_STYLE_GLOW = "glow";
        /// <summary>
        /// shape的外形样式类型定义：shadow
        /// </summary>
        public const string OUTER_STYLE_SHADOW = "shadow";
        /// <summary>
        /// shape的外形样式类型定义：border
        /// </summary>
        public const string OUTER_STYLE_BORDER = "border";




        /// <summary>
        /// AttributeDecoration的accessorname绑定的类型
        /// 如果accessorName绑定的是属性，该值为accessor
        /// </summary>
        public const string PROPERTY_TYPE_ACCESSOR = "accessor";
        /// <summary>
        /// 如果accessorName绑定的是ClientProperty，该值为client
        /// </summary>
        public const string PROPERTY_TYPE_CLIENT = "client";
        /// <summary>
        /// 如果accessorName绑定的是StyleProperty则该值为style
        /// </summary>
        public const string PROPERTY_TYPE_STYLE = "style";
        /// <summary>
        /// 表示交互事件类型
        /// </summary>
        public const string EVENT_INTERACTION = "interaction";
        /// <summary>
        /// 标识属性改变事件类型
        /// </summary>
        public const string EVENT_PROPERTY_CHANGE = "propertyChange";
        /// <summary>
        /// 标识ElementBox的属性改变事件类型
        /// </summary>
        public const string EVENT_DATA_PROPERTY_CHANGE = "dataPropertyChange";
        /// <summary>
        /// 标识ElementBox改变元素状态类型
        /// </summary>
        public const string EVENT_DATABOX_CHANGE = "dataBoxChange";
        /// <summary>
        /// alarmSeverity属性改变类型
        /// </summary>
        public const string EVENT_AlARMSEVERITY_CHANGE = "alarmSeverityChange";
        /// <summary>
        /// 选择事件类型
        /// </summary>
        public const string EVENT_SELECTION_CHANGE = "selectionChange";
        /// <summary>
        /// 层次结构改变事件类型
        /// </summary>
        public const string EVENT_HIERARCHY_CHANGE = "hierarchyChange";
        /// <summary>
        /// 索引改变事件类型
        /// </summary>
        public const string EVENT_INDEX_CHANGE = "indexChange";



        /// <summary>
        /// 表示方向类型，北
        /// </summary>
        public const string DIRECTION_NORTH = "north";
        /// <summary>
        /// 表示方向类型，东北
        /// </summary>
        public const string DIRECTION_NORTH_EAST = "northeast";
        /// <summary>
        /// 表示方向类型，东
        /// </summary>
        public const string DIRECTION_EAST = "east";
        /// <summary>
        /// 表示方向类型，东南
        /// </summary>
        public const string DIRECTION_SOUTH_EAST = "southeast";
        /// <summary>
        /// 表示方向类型，南
        /// </summary>
        public const string DIRECTION_SOUTH = "south";
        /// <summary>
        /// 表示方向类型，西南
        /// </summary>
        public const string DIRECTION_SOUTH_WEST = "southwest";
        /// <summary>
        /// 表示方向类型，西
        /// </summary>
        public const string DIRECTION_WEST = "west";
        /// <summary>
        /// 表示方向类型，西北
        /// </summary>
        public const string DIRECTION_NORTH_WEST = "northwest";


        /// <summary>
        /// 表示元素定向类型top
        /// </summary>
        public const string ORIENTATION_TOP = "top";
        /// <summary>
        /// 表示元素定向类型left
        /// </summary>
        public const string ORIENTATION_LEFT = "left";
        /// <summary>
        /// 表示元素定向类型bottom
        /// </summary>
        public const string ORIENTATION_BOTTOM = "bottom";
        /// <summary>
        /// 表示元素定向类型right
        /// </summary>
        public const string ORIENTATION_RIGHT = "right";


        /// <summary>
        /// 标识Stretch属性值类型center
        /// </summary>
        public const string STRETCH_CENTER = "center";
        /// <summary>
        /// 标识Stretch属性值类型uniform
        /// </summary>
        public const string STRETCH_UNIFORM = "uniform";
        /// <summary>
        /// 标识Stretch属性值类型fill
        /// </summary>
        public const string STRETCH_FILL = "fill";
        /// <summary>
        /// 标识Stretch属性值类型uniformToFill
        /// </summary>
        public const string STRETCH_UNIFORM_TO_FILL = "uniform.to.fill";




        /// <summary>
        /// LabelPosition热点位置类型hotspot
        /// </summary>
        public const string POSITION_HOTSPOT = "hotspot";
        /// <summary>
        /// LabelPosition顶部左侧顶部左侧类型topleft.topleft
        /// </summary>
        public const string POSITION_TOPLEFT_TOPLEFT = "topleft.topleft";
        /// <summary>
        /// LabelPosition顶部左侧顶部右侧类型topleft.topright
        /// </summary>
        public const string POSITION_TOPLEFT_TOPRIGHT = "topleft.topright";
        /// <summary>
        /// LabelPosition顶部顶部类型top.top
        /// </summary>
        public const string POSITION_TOP_TOP = "top.top";
        /// <summary>
        ///  LabelPosition顶部右侧顶部左侧类型topright.topleft
        /// </summary>
        public const string POSITION_TOPRIGHT_TOPLEFT = "topright.topleft";
        /// <summary>
        ///  LabelPosition顶部右侧顶部右侧类型topright.topright
        /// </summary>
        public const string POSITION_TOPRIGHT_TOPRIGHT = "topright.topright";
        /// <summary>
        ///  LabelPosition左顶部类型topleft
        /// </summary>
        public const string POSITION_TOPLEFT = "topleft";
        /// <summary>
        ///  LabelPosition顶部类型top
        /// </summary>
        public const string POSITION_TOP = "top";
        /// <summary>
        ///  LabelPosition右顶部类型topright
        /// </summary>
        public const string POSITION_TOPRIGHT = "topright";
        /// <summary>
        /// LabelPosition顶部左侧底部左侧类型topleft.bottomleft
        /// </summary>
        public const string POSITION_TOPLEFT_BOTTOMLEFT = "topleft.bottomleft";
        /// <summary>
        /// LabelPosition顶部左侧底部右侧类型topleft.bottomright
        /// </summary>
        public const string POSITION_TOPLEFT_BOTTOMRIGHT = "topleft.bottomright";
        /// <summary>
        /// LabelPosition顶部底部类型top.bottom
        /// </summary>
        public const string POSITION_TOP_BOTTOM = "top.bottom";
        /// <summary>
        ///  LabelPosition顶部右侧底部左侧类型topright.bottomleft
        /// </summary>
        public const string POSITION_TOPRIGHT_BOTTOMLEFT = "topright.bottomleft";
        /// <summary>
        /// LabelPosition顶部右侧底部右侧类型topright.bottomright
        /// </summary>
        public const string POSITION_TOPRIGHT_BOTTOMRIGHT = "topright.bottomright";
        /// <summary>
        /// LabelPosition左侧左侧类型left.left
        /// </summary>
        public const string POSITION_LEFT_LEFT = "left.left";
        /// <summary>
        /// LabelPosition左侧类型left
        /// </summary>
        public const string POSITION_LEFT = "left";
        /// <summary>
        /// LabelPosition左侧右侧类型left.right
        /// </summary>
        public const string POSITION_LEFT_RIGHT = "left.right";
        /// <summary>
        /// LabelPosition中心类型center
        /// </summary>
        public const string POSITION_CENTER = "center";
        /// <summary>
        /// LabelPosition右侧左侧类型right.left
        /// </summary>
        public const string POSITION_RIGHT_LEFT = "right.left";
        /// <summary>
        /// LabelPosition右侧类型right
        /// </summary>
        public const string POSITION_RIGHT = "right";
        /// <summary>
        /// LabelPosition右侧右侧类型right.right
        /// </summary>
        public const string POSITION_RIGHT_RIGHT = "right.right";
        /// <summary>
        /// LabelPosiiton下部左侧顶部左侧类型bottomleft.topleft
        /// </summary>
        public const string POSITION_BOTTOMLEFT_TOPLEFT = "bottomleft.topleft";
        /// <summary>
        /// LabelPosition下部左侧顶部右侧类型bottomleft.topright
        /// </summary>
        public const string POSITION_BOTTOMLEFT_TOPRIGHT = "bottomleft.topright";
        /// <summary>
        /// LabelPosition下部顶部类型bottom.top
        /// </summary>
        public const string POSITION_BOTTOM_TOP = "bottom.top";
        /// <summary>
        /// LabelPosition下部右侧顶部左侧类型bottomright.topleft
        /// </summary>
        public const string POSITION_BOTTOMRIGHT_TOPLEFT = "bottomright.topleft";
        /// <summary>
        /// LabelPosition下部右侧顶部右侧类型bottomright.topright
        /// </summary>
        public const string POSITION_BOTTOMRIGHT_TOPRIGHT = "bottomright.topright";
        /// <summary>
        /// LabelPosition左下部类型bottomleft
        /// </summary>
        public const string POSITION_BOTTOMLEFT = "bottomleft";
        /// <summary>
        /// LabelPosition底部类型bottom
        /// </summary>
        public const string POSITION_BOTTOM = "bottom";
        /// <summary>
        /// LabelPosition右下部类型bottomright
        /// </summary>
        public const string POSITION_BOTTOMRIGHT = "bottomright";
        /// <summary>
        /// LabelPosition下部左侧底部左侧类型bottomleft.bottomleft
        /// </summary>
        public const string POSITION_BOTTOMLEFT_BOTTOMLEFT = "bottomleft.bottomleft";
        /// <summary>
        /// LabelPosition下部左侧底部右侧类型bottomleft.bottomright
        /// </summary>
        public const string POSITION_BOTTOMLEFT_BOTTOMRIGHT = "bottomleft.bottomright";
        /// <summary>
        /// LabelPosition 下部底部底部类型bottom.bottom
        /// </summary>
        public const string POSITION_BOTTOM_BOTTOM = "bottom.bottom";
        /// <summary>
        /// LabelPosition下部右侧底部左侧类型bottomright.bottomleft
        /// </summary>
        public const string POSITION_BOTTOMRIGHT_BOTTOMLEFT = "bottomright.bottomleft";
        /// <summary>
        /// LabelPosition下部右侧底部右侧类型bottomright.bottomright
        /// </summary>
        public const string POSITION_BOTTOMRIGHT_BOTTOMRIGHT = "bottomright.bottomright";


        /// <summary>
        /// LabelPosition起始点位置类型from
        /// </summary>
        public const string POSITION_FROM = "from";
        /// <summary>
        /// LabelPosition终点位置类型to
        /// </summary>
        public const string POSITION_TO = "to";




        /// <summary>
        /// pieChart类型oval
        /// </summary>
        public const string PIECHART_TYPE_OVAL = "oval";
        /// <summary>
        /// pieChart类型circle
        /// </summary>
        public const string PIECHART_TYPE_CIRCLE = "circle";
        /// <summary>
        /// pieChart类型line
        /// </summary>
        public const string PIECHART_TYPE_LINE = "line";
        /// <summary>
        /// pieChart类型donut
        /// </summary>
        public const string PIECHART_TYPE_DONUT = "donut";
        /// <summary>
        /// pieChart类型ovalDonut
        /// </summary>
        public const string PIECHART_TYPE_OVALDONUT = "ovalDonut";


        /// <summary>
        /// BarChart类型default
        /// </summary>
        public const string BARCHART_TYPE_DEFAULT = "default";
        /// <summary>
        /// BarChart类型group
        /// </summary>
        public const string BARCHART_TYPE_GROUP = "group";
        /// <summary>
        /// BarChart类型stack
        /// </summary>
        public const string BARCHART_TYPE_STACK = "stack";
        /// <summary>
        /// BarChart类型layer
        /// </summary>
        public const string BARCHART_TYPE_LAYER = "layer";
        /// <summary>
        /// BarChart类型percent
        /// </summary>
        public const string BARCHART_TYPE_PERCENT = "percent";



        /// <summary>
        /// Chart的XScale文本方向类型horizontal
        /// </summary>
        public const string CHART_XSCALE_TEXT_ORIENTATION_HORIZONTAL = "horizontal";
        /// <summary>
        /// Chart的XScale文本方向类型vertical
        /// </summary>
        public const string CHART_XSCALE_TEXT_ORIENTATION_VERTICAL = "vertical";



        /// <summary>
        /// RadarChart的RingStyle的绘制类型line
        /// </summary>
        public const string RADARCHART_RING_TYPE_LINE = "line";
        /// <summary>
        /// RadarChart的RingStyle的绘制类型arc
        /// </summary>
        public const string RADARCHART_RING_TYPE_ARC = "arc";



        /// <summary>
        /// 标志无限大小的值，即Size(Infinity,Infinity)
        /// </summary>
        public static readonly Size INFINITY_SIZE = new Size(Double.PositiveInfinity, Double.PositiveInfinity);
        /// <summary>
        /// 标志零大小的值，即Size(0,0)
        /// </summary>
        public static readonly Size EMPTY_SIZE = new Size(0, 0);



        /// <summary>
        /// 内置颜色值
        /// </summary>
        public static readonly Color COLOR_BLACK = Utils.CreateColor(0xff000000);
        /// <summary>
        /// 内置颜色值
        /// </summary>
        public static readonly Color COLOR_WHITE = Utils.CreateColor(0xffffffff);
        /// <summary>
        /// 内置颜色值
        /// </summary>
        public static readonly Color COLOR_IVORY = Utils.CreateColor(0xfffffefe);
        /// <summary>
        /// 内置颜色值
        /// </summary>
        public static readonly Color COLOR_GRAY = Utils.CreateColor(0xffc0c0c0);
        /// <summary>
        /// 内置颜色值
        /// </summary>
        public static readonly Color COLOR_DARK = Utils.CreateColor(0xff5b5b5b);
        /// <summary>
        /// 内置颜色值
        /// </summary>
        public static readonly Color COLOR_DEFAULT = Utils.CreateColor(0xff658dc1);

    }
}

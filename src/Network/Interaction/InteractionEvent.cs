/*
 * Carries the details of one user interaction on a network to whatever handles it. Kind holds one
 * of the string constants; most of these come in START, BETWEEN and END triples, for live and lazy
 * moves and resizes, selection and point moves. The element, mouse arguments, resize direction and
 * point index are stored as given. When there are mouse arguments, the constructor also works out
 * three positions of the pointer. All fields are readonly, so an event cannot change after it is
 * built.
 */
using ZalmeNia.Network;
using System.Windows.Input;
using System.Windows;
using ZalmeNia;

namespace ZalmeNia.Network.Interaction
{
    public class InteractionEvent
    {
        public const string CREATE_ELEMENT = "createElement";
        public const string CLICK_ELEMENT = "clickElement";
        public const string DOUBLE_CLICK_ELEMENT = "doubleClickElement";
        public const string CLICK_BACKGROUND = "clickBackground";
        public const string DOUBLE_CLICK_BACKGROUND = "doubleClickBackground";
        public const string REMOVE_ELEMENT = "removeElement";
        public const string SELECT_ALL = "selectAll";
        public const string UP_SUBNETWORK = "upSubNetwork";
        public const string ENTER_SUBNETWORK = "enterSubNetwork";
        public const string BUNDLE_LINK = "bundleLink";
        public const string EXPAND_GROUP = "expandGroup";
        public const string LIVE_MOVE_START = "liveMoveStart";
        public const string LIVE_MOVE_BETWEEN = "liveMoveBetween";
        public const string LIVE_MOVE_END = "liveMoveEnd";
        public const string LAZY_MOVE_START = "lazyMoveStart";
        public const string LAZY_MOVE_BETWEEN = "lazyMoveBetween";
        public const string LAZY_MOVE_END = "lazyMoveEnd";
        public const string LIVE_RESIZE_START = "liveResizeStart";
        public const string LIVE_RESIZE_BETWEEN = "liveResizeBetween";
        public const string LIVE_RESIZE_END = "liveResizeEnd";
        public const string LAZY_RESIZE_START = "lazyResizeStart";
        public const string LAZY_RESIZE_BETWEEN = "lazyResizeBetween";
        public const string LAZY_RESIZE_END = "lazyResizeEnd";
        public const string SELECT_START = "selectStart";
        public const string SELECT_BETWEEN = "selectBetween";
        public const string SELECT_END = "selectEnd";
        public const string LIVE_MOVE_POINT_START = "liveMovePointStart";
        public const string LIVE_MOVE_POINT_BETWEEN = "liveMovePointBetween";
        public const string LIVE_MOVE_POINT_END = "liveMovePointEnd";
        public const string ADD_POINT = "addPoint";
        public const string REMOVE_POINT = "removePoint";

        public readonly Network Network;
        public readonly IElement Element;
        public readonly string Kind;
        public readonly MouseEventArgs MouseEvent;
        public readonly string ResizeDirection;
        public readonly int PointIndex;

        /// <summary>
        /// LogicalPoint comes from network.GetLogicalPoint. LocalPoint is measured relative to the
        /// network canvas. GlobalPoint uses GetPosition(null), which measures relative to the root
        /// visual.
        /// </summary>
        public readonly Point LogicalPoint;
        public readonly Point LocalPoint;
        public readonly Point GlobalPoint;

        public InteractionEvent(string kind, Network network, IElement element, MouseEventArgs mouseEvent, string resizeDirection, int pointIndex)
        {
            Kind = kind;
            Network = network;
            Element = element;
            MouseEvent = mouseEvent;
            ResizeDirection = resizeDirection;
            PointIndex = pointIndex;
            // With no mouse event, all three points keep their default (0,0), which cannot be told
            // apart from a real position at the origin.
            if (mouseEvent != null)
            {
                LogicalPoint = network.GetLogicalPoint(mouseEvent);
                LocalPoint = mouseEvent.GetPosition(network.NetworkCanvas);
                GlobalPoint = mouseEvent.GetPosition(null);
            }

        }
    }
}

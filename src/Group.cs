/*
 * Represents a node that holds child nodes and keeps its position tied to theirs. Adding or
 * removing a child recentres the group on the children's combined bounds, and moving the group
 * shifts each child by the same offset. Two flags stop these paths from re-entering each other.
 * The expanded state triggers link-agent checks for the group and its direct node children.
 */
using System.Xml;
using System.Windows;
using System;
using ZalmeNia.Core;

namespace ZalmeNia
{
    public class Group : Follower
    {
        private bool isUpdateLocationFromChildren;

        private bool isAdjusting;

        private bool isExpanded;

        public Group() : this(null)
        {
        }

        public Group(object id)
            : base(id)
        {
            Icon = ZalmeNia.Defaults.ICON_GROUP;
            Image = ZalmeNia.Defaults.IMAGE_GROUP;
        }

        public override Type ElementUIClass
        {
            get { return typeof(ZalmeNia.Network.UI.GroupUI); }
        }

        /// <summary>
        /// Only an expanded group with agent links somewhere in its tree counts as adjusted to
        /// bottom.
        /// </summary>
        public override bool IsAdjustedToBottom()
        {
            return IsExpanded && NodeHelper.HasAgentLinksInTree(this);
        }

        protected override void OnChildAdded(IData child, int index)
        {
            base.OnChildAdded(child, index);
            UpdateLocationFromChildren();
        }

        protected override void OnChildRemoved(IData child, int index)
        {
            base.OnChildRemoved(child, index);
            UpdateLocationFromChildren();
        }

        public void UpdateLocationFromChildren()
        {
            // Skipped during deserialization and while the group is moving its own children, so
            // neither case is recomputed from child bounds.
            if (isAdjusting || Utils.IsDeserializing)
            {
                return;
            }

            Rect rect = Rect.Empty;
            // Only Node children count, and with no nodes the location stays as it is. Example:
            // children at (0,0,10,10) and (20,20,10,10) union to (0,0,30,30) with centre (15,15),
            // so a 20x10 group is placed at (5,10).
            foreach (IData childData in Children)
            {
                if (childData is Node)
                {
                    if (rect == Rect.Empty)
                    {
                        rect = ((Node)childData).Rect;
                    }
                    else
                    {
                        rect.Union(((Node)childData).Rect);
                    }
                }
            }

            if (rect != Rect.Empty)
            {
                // The flag tells the Location setter that the value comes from the children, so
                // they are not translated again.
                isUpdateLocationFromChildren = true;
                SetLocation(rect.X + rect.Width / 2 - Width / 2, rect.Y + rect.Height / 2 - Height / 2);
                isUpdateLocationFromChildren = false;
            }
        }

        public override Point Location
        {
            set
            {
                if (isAdjusting)
                {
                    return;
                }

                if (!Utils.IsDeserializing && !isUpdateLocationFromChildren)
                {
                    isAdjusting = true;
                    // The offset from the current to the new location is applied to the children.
                    // For example, moving from (5,10) to (15,10) shifts them by (10,0).
                    double x = value.X - X;
                    double y = value.Y - Y;
                    NodeHelper.TranslateNodes<IData>(Children, x, y, null);
                    isAdjusting = false;
                }
                base.Location = value;
            }
        }

        public void ReverseExpanded()
        {
            IsExpanded = !IsExpanded;
        }

        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                if (isExpanded == value)
                {
                    return;
                }
                bool oldValue = isExpanded;
                isExpanded = value;
                // The change event fires before agents are rechecked. Setting the same value does
                // neither.
                DispatchPropertyChangeEvent("IsExpanded", oldValue, value);

                CheckLinkAgent();
            }
        }

        internal override void CheckLinkAgent()
        {
            base.CheckLinkAgent();
            foreach (IData data in Children)
            {
                if (data is Node)
                {
                    ((Node)data).CheckLinkAgent();
                }
            }
        }

        public override void SerializeXML<TData>(XMLSerializer<TData> serializer, XmlWriter writer, TData newInstance)
        {
            base.SerializeXML<TData>(serializer, writer, newInstance);
            // IsExpanded is written after the base properties.
            SerializeProperty(serializer, writer, "IsExpanded", newInstance);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using ZalmeNia.Core;

namespace ZalmeNia
{
    /// <summary>
    /// A node has a location and a size and is drawn by its image. Links run between nodes; a node
    /// keeps the links from or to it, the links it is an agent of (it stands for a hidden end), and
    /// its followers, which move with it.
    /// </summary>
    public class Node : Element
    {
        private Point location;
        // A negative size is not set: the size of the image asset is used.
        private double width = -1;
        private double height = -1;
        private string image;
        private IList<Follower> followers;
        private IList<Link> links;
        private IList<Link> agentLinks;
        private bool isMovingFollowers;

        public Node() : this(null)
        {
        }

        public Node(object id) : base(id)
        {
            Icon = Defaults.ICON_NODE;
            image = Defaults.IMAGE_NODE;
        }

        public override Type ElementUIClass
        {
            get { return typeof(ZalmeNia.Network.UI.NodeUI); }
        }

        /// <summary>
        /// The top left corner. The followers that are not related to the node move by the same
        /// offset.
        /// </summary>
        public virtual Point Location
        {
            get
            {
                return location;
            }
            set
            {
                Point oldValue = location;
                location = value;
                DispatchPropertyChangeEvent("Location", oldValue, value);
                // The group holding the node centres itself on its children again.
                (Parent as Group)?.UpdateLocationFromChildren();
                // A follower that is moving its own followers is in the chain that moves this
                // node, so it is not moved again.
                if (followers != null && !isMovingFollowers)
                {
                    isMovingFollowers = true;
                    double dx = value.X - oldValue.X;
                    double dy = value.Y - oldValue.Y;
                    foreach (Follower follower in new List<Follower>(followers))
                    {
                        if (!follower.isMovingFollowers && !follower.IsRelatedTo(this))
                        {
                            follower.Translate(dx, dy);
                        }
                    }
                    isMovingFollowers = false;
                }
            }
        }

        public double X
        {
            get { return Location.X; }
        }

        public double Y
        {
            get { return Location.Y; }
        }

        public void SetLocation(double x, double y)
        {
            Location = new Point(x, y);
        }

        public void Translate(double dx, double dy)
        {
            SetLocation(X + dx, Y + dy);
        }

        public Point CenterLocation
        {
            get
            {
                return new Point(X + Width / 2, Y + Height / 2);
            }
            set
            {
                SetLocation(value.X - Width / 2, value.Y - Height / 2);
            }
        }

        public void SetCenterLocation(double x, double y)
        {
            CenterLocation = new Point(x, y);
        }

        /// <summary>
        /// The width set, or else that of the image asset, or else <see cref="Defaults.NODE_WIDTH"/>.
        /// </summary>
        public virtual double Width
        {
            get
            {
                if (width >= 0)
                {
                    return width;
                }
                IImageAsset asset = Utils.GetImageAsset(image);
                return asset == null ? Defaults.NODE_WIDTH : asset.Width;
            }
            set
            {
                double oldValue = width;
                width = value;
                DispatchPropertyChangeEvent("Width", oldValue, value);
            }
        }

        /// <summary>
        /// The height set, or else that of the image asset, or else <see cref="Defaults.NODE_HEIGHT"/>.
        /// </summary>
        public virtual double Height
        {
            get
            {
                if (height >= 0)
                {
                    return height;
                }
                IImageAsset asset = Utils.GetImageAsset(image);
                return asset == null ? Defaults.NODE_HEIGHT : asset.Height;
            }
            set
            {
                double oldValue = height;
                height = value;
                DispatchPropertyChangeEvent("Height", oldValue, value);
            }
        }

        public void SetSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public Rect Rect
        {
            get { return new Rect(X, Y, Width, Height); }
        }

        /// <summary>The name of the registered image asset that draws the node.</summary>
        public virtual string Image
        {
            get
            {
                return image;
            }
            set
            {
                string oldValue = image;
                image = value;
                DispatchPropertyChangeEvent("Image", oldValue, value);
            }
        }

        /// <summary>
        /// A new parent can hide the node in a collapsed group or a subnetwork, so its links look
        /// for their agents again.
        /// </summary>
        public override IData Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
                CheckLinkAgent();
            }
        }

        #region followers and links

        /// <summary>The followers of the node, or null.</summary>
        public IList<Follower> Followers
        {
            get { return followers; }
        }

        internal void AddFollower(Follower follower)
        {
            if (followers == null)
            {
                followers = new List<Follower>();
            }
            followers.Add(follower);
        }

        internal void RemoveFollower(Follower follower)
        {
            if (followers != null)
            {
                followers.Remove(follower);
            }
        }

        /// <summary>The links from or to the node, or null.</summary>
        public IList<Link> Links
        {
            get { return links; }
        }

        internal void AddLink(Link link)
        {
            if (links == null)
            {
                links = new List<Link>();
            }
            if (!links.Contains(link))
            {
                links.Add(link);
            }
        }

        internal void RemoveLink(Link link)
        {
            if (links != null)
            {
                links.Remove(link);
            }
        }

        /// <summary>The links the node is the from or to agent of, or null.</summary>
        public IList<Link> AgentLinks
        {
            get { return agentLinks; }
        }

        internal void AddAgentLink(Link link)
        {
            if (agentLinks == null)
            {
                agentLinks = new List<Link>();
            }
            if (!agentLinks.Contains(link))
            {
                agentLinks.Add(link);
            }
        }

        internal void RemoveAgentLink(Link link)
        {
            if (agentLinks != null)
            {
                agentLinks.Remove(link);
            }
        }

        public bool HasAgentLinks()
        {
            return agentLinks != null && agentLinks.Count > 0;
        }

        /// <summary>The links from the node to itself, or null.</summary>
        public IList<Link> LoopedLinks
        {
            get
            {
                IList<Link> result = null;
                if (links != null)
                {
                    foreach (Link link in links)
                    {
                        if (link.IsLooped())
                        {
                            if (result == null)
                            {
                                result = new List<Link>();
                            }
                            result.Add(link);
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>Has each link of the node look for its agents again.</summary>
        internal virtual void CheckLinkAgent()
        {
            if (links != null)
            {
                foreach (Link link in new List<Link>(links))
                {
                    link.CheckLinkAgent();
                }
            }
        }

        #endregion

        public override void SerializeXML<TData>(XMLSerializer<TData> serializer, XmlWriter writer, TData newInstance)
        {
            base.SerializeXML(serializer, writer, newInstance);
            SerializeProperty(serializer, writer, "Location", newInstance);
            SerializeProperty(serializer, writer, "Image", newInstance);
            // A size is written only when it was set; otherwise it follows the image.
            if (width >= 0)
            {
                SerializeProperty<TData>(serializer, writer, "Width", null);
            }
            if (height >= 0)
            {
                SerializeProperty<TData>(serializer, writer, "Height", null);
            }
        }
    }
}

using System;

namespace ZalmeNia
{
    /// <summary>
    ///  This class is sub class of <code>Link</code>. It stands for a sub network
    ///  connected with the rest part of the network.
    ///  </summary>
    public class LinkSubNetwork : Link, ISubNetwork
    {
        /// <summary>
        /// Constructs a LinkSubnetwork
        /// </summary>
        public LinkSubNetwork()
            : this(null)
        {
        }

        /// <summary>
        /// Constructs a LinkSubnetwork
        /// </summary>
        /// <param name="userObject">user object for this Link</param>
        public LinkSubNetwork(Object userObject)
            : this(userObject, null, null)
        {
        }

        /// <summary>
        /// Constructs a LinkSubnetwork with from and to nodes
        /// </summary>
        /// <param name="fromNode">from Node</param>
        /// <param name="toNode">to Node</param>
        public LinkSubNetwork(Node fromNode, Node toNode)
            : this(null, fromNode, toNode)
        {
        }

        /// <summary>
        /// Constructs a LinkSubnetwork
        /// </summary>
        /// <param name="userObject">user object for this Link</param>
        /// <param name="fromNode">from Node</param>
        /// <param name="toNode">to Node</param>
        public LinkSubNetwork(Object userObject, Node fromNode, Node toNode)
            : base(userObject, fromNode, toNode)
        {
            // Sets the icon that marks this link as a sub-network.
            Icon = Defaults.ICON_LINKSUBNETWORK;
        }
    }
}

using System.Collections.Generic;
using System.Xml;

namespace ZalmeNia
{
    /// <summary>
    /// A node that follows its host: when the host moves, the follower moves by the same offset.
    /// A host may itself be a follower, so hosts form a chain, which may loop.
    /// </summary>
    public class Follower : Node
    {
        private Node host;

        public Follower() : this(null)
        {
        }

        public Follower(object id) : base(id)
        {
        }

        public Node Host
        {
            get
            {
                return host;
            }
            set
            {
                if (host == value)
                {
                    return;
                }
                Node oldValue = host;
                if (oldValue != null)
                {
                    oldValue.RemoveFollower(this);
                }
                host = value;
                if (value != null)
                {
                    value.AddFollower(this);
                }
                DispatchPropertyChangeEvent("Host", oldValue, value);
            }
        }

        /// <summary>Whether the node is in the chain of hosts of this follower.</summary>
        public bool IsHostOn(Node node)
        {
            if (node == null)
            {
                return false;
            }
            IList<Node> visited = new List<Node>();
            for (Node current = host; current != null && !visited.Contains(current); current = current is Follower ? ((Follower)current).host : null)
            {
                if (current == node)
                {
                    return true;
                }
                visited.Add(current);
            }
            return false;
        }

        /// <summary>
        /// Whether this follower and the other are each in the other's chain of hosts, so that
        /// each one moves the other.
        /// </summary>
        public bool IsLoopedHostOn(Follower follower)
        {
            return follower != null && IsHostOn(follower) && follower.IsHostOn(this);
        }

        public override void SerializeXML<TData>(XMLSerializer<TData> serializer, XmlWriter writer, TData newInstance)
        {
            base.SerializeXML(serializer, writer, newInstance);
            SerializeProperty(serializer, writer, "Host", newInstance);
        }
    }
}

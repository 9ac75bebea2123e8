namespace ZalmeNia.Core
{
    /// <summary>Helpers of the data model about a group and its children.</summary>
    internal static class Assistant
    {
        /// <summary>
        /// Whether the group has a node child, which an expanded group is drawn around and so
        /// below.
        /// </summary>
        internal static bool IsEditingChild(Group group)
        {
            return group.ToChildren<Node>().Count > 0;
        }
    }
}

namespace ZalmeNia;

using ZalmeNia.Core;


///
/// <summary>
/// Default implementation of <seealso cref="ISubNetwork"/>.
/// </summary>
public class SubNetwork : Follower, ISubNetwork
{
	public SubNetwork() : this(null)
	{
	}

	public SubNetwork(object _id) : base(_id)
	{
		// These default names are registered by ImageManager's static constructor.
		Icon = Defaults.ICON_SUBNETWORK;
		Image = Defaults.IMAGE_SUBNETWORK;
	}

	// Override the method check the link agent for its children nodes.
	internal override void CheckLinkAgent()
	{
		base.CheckLinkAgent();
		foreach (IData child in Children)
		{
			if (child is Node)
			{
				((Node) child).CheckLinkAgent();
			}
		}
	}
}

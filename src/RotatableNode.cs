using System;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalmeNia.Network.UI;

namespace ZalmeNia
{
    /// <summary>
	/// In many real network management applications, you have to draw the nodes having rotating (turning) effect.<br/>
	/// ZalmeNia has provided RotatableNode class for satisfying this requirement.<br/>
	/// RotatableNode is a node, movable and able to rotate along a specified angle around it's center, performs like a light source casting it rotated shadow.<br/>
	/// In ZalmeNia, All the non-link element class follow a naming convention: All the implementation class of IElement 's names end with "Node". All of the data flow element implementation
	/// classes end with "Link". Different types of classes all re-use the same API.<br/>
	/// This mechanism greatly ease the difficulty of programming and use of ZalmeNia for the programmer. Even with the advanced rotating and image wrapping stuff, the
	/// programmeris able to create the rotatable node in one line:<br/>
	/// <pre>
	/// RotatableNode RotatableNode = new RotatableNode("id1");
	/// </pre>
	/// Default Network renders RotatableNode using the RotatableNodeUI class.
	/// All rotation elements support animation. They support effect and the function of changing the value of the Angle property lively animation.
	/// </summary>
	/// <see cref="Network.UI.RotatableNodeUI"/>
	/// <code>
	/// element=new RotatableNode();
	/// ((RotatableNode)element).Angle=Math.PI/4;
	/// snippet.Add(element);
	/// </code>
    public class RotatableNode : Node
    {
	    public RotatableNode() : this(null)  {}

        private double angle = 0.0;
        private RotateTransform rotateTransform = new RotateTransform();

	    /// <summary>
	    /// Creates a rotatablenode using the value of the data are still ID attribute.
	    /// </summary>
	    /// <param name="id">ID value</param>
	    public RotatableNode(Object id) : base(id)
	    {
		// The rotation centre is the middle of the unrotated size; it is reset whenever the angle
		// or image changes.
		rotateTransform.CenterX = Width / 2.0;
		rotateTransform.CenterY = Height / 2.0;
	    }

	    /// <summary>
	    /// This method returns the class name of the user interface element is used by it.
	    /// </summary>
	    public override Type ElementUIClass
	    {
		get
		{
		    return typeof(RotatableNodeUI);
		}
	    }

	    /// <summary>
	    /// Angle attribute.
	    /// The calling set ()the image will automatically rotate the angle around. If you use the ZalmeNia network, then after the change of attributes immediately rotate the image to specify the angle of the program. If you use the call network, then the change of attributes in a few seconds to complete the animation network,make rotatablenode slowly rotate to the specified angle.
	    /// rotateTransform variable that the value of the rotation angle of the image. If it is 0, then the image does not rotate.
	    /// </summary>
	    /// <value> double value.</value>
	    public virtual double Angle
	    {
		get
		{
		    return angle;
		}
		set
		{
		    double oldProperty = angle;
		    angle = value;
                    rotateTransform.Angle = angle;
		    // The base size is used on purpose; the overridden Width and Height return rotated
		    // bounds, which would move the centre.
		    rotateTransform.CenterX = base.Width / 2.0;
		    rotateTransform.CenterY = base.Height / 2.0;
		    DispatchPropertyChangeEvent("Angle", oldProperty, value);
		}
	    }

	    /// <summary>
	    /// Get rotatable node RotateTransform
	    /// </summary>
	    public RotateTransform RotateTransform
	    {
            get
            {
                return rotateTransform;
            }
	    }

	    public override double Width
	    {
		get
		{
		    // With no rotation, this returns the plain size and skips the bounds transform.
		    if (angle == 0)
                    {
                        return base.Width;
                    }
		    Rect bounds = new Rect(0.0, 0.0, base.Width, base.Height);
                    // Returns the size of the box around the rotated shape. For example, a 40x20
                    // node at 90 degrees reports 20x40.
                    return rotateTransform.TransformBounds(bounds).Width;
		}
		// The setter ignores its value, so the node cannot be resized through this property.
		set
		{
		}
	    }

	    public override double Height
	    {
		get
		{
		    if (angle == 0)
                    {
                        return base.Height;
                    }
        		    Rect bounds = new Rect(0.0, 0.0, base.Width, base.Height);
                    return rotateTransform.TransformBounds(bounds).Height;
		}
		set
		{
		}
	    }

	    public override string Image
	    {
		set
		{
		    base.Image = value;
		    // A new image can change the base size, so the rotation centre is worked out again.
		    rotateTransform.CenterX = base.Width / 2.0;
		    rotateTransform.CenterY = base.Height / 2.0;
		}
	    }

	    public override void SerializeXML<TData>(XMLSerializer<TData> serializer, XmlWriter writer, TData newInstance)
	    {
                base.SerializeXML<TData>(serializer, writer, newInstance);
		// Angle is written after the base properties, so it is serialized with the rest of the
		// node.
		this.SerializeProperty<TData>(serializer, writer, "Angle", newInstance);
	    }
    }
}

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace ZalmeNia
{
    /// <summary>
    /// Propagator make it very easy to propagate the values from children to the parent bottom-up.<br/>
    /// For example, the default alarm propagator watches the alarm severities of all the elements and help
    /// visualize them persistently from the bottom(or topology level) to the top (root element).<br/>
    /// </summary>
    public class PropertyPropagator<TData> where TData : class, IData
    {
        private readonly DataBox<TData> dataBox;
        private readonly string propertyName;
        private readonly string propertyType;
        private bool isEnable ;
        /// <summary>
        /// Whether or not the PropertyPropagator is propagating value.
        /// </summary>
        protected bool isPropagating;

        /// <summary>
        /// Construct a PropertyPropagator using three arguments
        /// </summary>
        /// <param name="dataBox">the DataBox that will be used to do the propagation</param>
        /// <param name="propertyName">the property name of DataBox that will be propagated</param>
        /// <param name="propertyType">the property type of the property, the value should be "accessor" or "style" or "client".</param>
        public PropertyPropagator(DataBox<TData> dataBox, String propertyName, string propertyType)
        {
            if (dataBox == null)
            {
                throw new ArgumentNullException("DataBox");
            }
            if (propertyName == null)
            {
                throw new ArgumentNullException("PropertyName");
            }
            if (propertyType != "accessor" && propertyType != "client" && propertyType != "style")
            {
                propertyType = "accessor";
            }
            this.dataBox = dataBox;
            this.propertyName = propertyName;
            this.propertyType = propertyType;
        }

        /// <summary>
        /// Return the DataBox that will be used to do the propagation.
        /// </summary>
        public DataBox<TData> DataBox
        {
            get
            {
                return dataBox;
            }
        }

        /// <summary>
        /// Return the property type of the property.
        /// </summary>
        public string PropertyType
        {
            get
            {
                return propertyType;
            }
        }

        /// <summary>
        /// Return the property name of DataBox that will be propagated
        /// </summary>
        public String PropertyName
        {
            get
            {
                return propertyName;
            }
        }

        /// <summary>
        /// Return whether or not enable to do the propagation.
        /// </summary>
        public bool IsEnable
        {
            get
            {
                return isEnable;
            }
            set
            {
                // The guard stops handlers being added twice when the same value is set again.
                if (isEnable == value)
                {
                    return;
                }
                isEnable = value;
                if (isEnable)
                {
                    this.dataBox.DataBoxChange += new EventListener<DataBoxChangeEvent<TData>>(HandleDataBoxChange);
                    this.dataBox.DataPropertyChange += new EventListener<PropertyChangeEvent<TData>>(HandleDataPropertyChange);   
                    // Enabling refreshes every item at once, since changes made while disabled
                    // were not seen.
                    this.dataBox.ForEach(data => Propagate(data));
                }
                else
                {
                    // Removal works through delegate equality on target and method.
                    this.dataBox.DataBoxChange -= new EventListener<DataBoxChangeEvent<TData>>(HandleDataBoxChange);
                    this.dataBox.DataPropertyChange -= new EventListener<PropertyChangeEvent<TData>>(HandleDataPropertyChange);
                }
            }
        }

        protected virtual void HandleDataBoxChange(DataBoxChangeEvent<TData> dataBoxChangeEvent)
        {
            if (dataBoxChangeEvent.Data != null)
            {
                Propagate(dataBoxChangeEvent.Data);
            }
        }

        protected virtual void HandleDataPropertyChange(PropertyChangeEvent<TData> propertyChangeEvent)
        {
            if (IsInterestedProperty(propertyChangeEvent))
            {
                Propagate(propertyChangeEvent.Source);
            }
            else if (propertyChangeEvent.PropertyName == "Parent")
            {
                // Re-parenting must refresh the old parent as well, since it has lost a child.
                IData parent = (IData) propertyChangeEvent.OldValue;
                if (parent != null)
                {
                    Propagate((TData) parent);
                }
                Propagate(propertyChangeEvent.Source);
            }
        }

        private bool IsInterestedProperty(PropertyChangeEvent<TData> propertyChangeEvent)
        {
            if (propertyType == "accessor" && propertyName == propertyChangeEvent.PropertyName)
            {
                return true;
            }
            if (propertyType == "style" && propertyChangeEvent.Source is IElement && "S:" + propertyName == propertyChangeEvent.PropertyName)
            {
                return true;
            }
            if (propertyType == "client" && "C:" + propertyName == propertyChangeEvent.PropertyName)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The reentrancy flag stops nested propagation, because setting a parent's property during
        /// the walk raises events that would call back in here. The flag is not reset if
        /// PropagateToTop throws.
        /// </summary>
        protected virtual void Propagate(TData data)
        {
            if (data != null && !isPropagating)
            {
                isPropagating = true;
                PropagateToTop(data);
                isPropagating = false;
            }
        }

        protected virtual void PropagateToTop(TData data)
        {
            // Called first with a null child so the item itself is recomputed from its own
            // children.
            PropagateToParent(null, data);
            // Walks up one parent at a time, ending at the root; each parent is recomputed after
            // its child.
            while (data != null)
            {
                IData parent = data.Parent;
                if (parent == null)
                {
                    break;
                }
                TData child = data;
                data = (TData) parent;
                PropagateToParent(child, data);
            }
        }

        protected virtual void PropagateToParent(TData child, TData parent)
        {
        }
    }
}

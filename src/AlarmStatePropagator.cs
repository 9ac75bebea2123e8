using System.Windows;
using System.Windows.Controls;


namespace ZalmeNia
{
    /// <summary>
    /// Alarm propagator is used to propagate the element's alarm state to the top-level which is the sub element is associated with.<br/>
    /// It calculates the hightest alarm severity to parent elements. If there are multi-level of parent and all of children for each level has hightest alarm severity, then all of parent and all of their children has hightest alarm severity.  It spends much time to calculate. QuickFinder can resolve this problem.
    /// </summary>
    /// <see cref="ZalmeNia.QuickFinder{TData}"/>
    public class AlarmStatePropagator : PropertyPropagator<IElement>
    {
        public AlarmStatePropagator(ElementBox elementBox) : base(elementBox, "AlarmState", "accessor")
        {
        }

        /// <summary>
        /// Turning propagation back on for an element makes it recompute its own chain of parents.
        /// </summary>
        protected override void HandleDataPropertyChange(PropertyChangeEvent<IElement> propertyChangeEvent)
        {
            if (propertyChangeEvent.PropertyName == "IsEnablePropagation")
            {
                Propagate(propertyChangeEvent.Source);
            }
            else
            {
                base.HandleDataPropertyChange(propertyChangeEvent);
            }
        }

        /// <summary>
        /// Recomputes the parent from all of its children rather than from the child that changed,
        /// so a severity that drops is handled correctly. The child argument is unused.
        /// </summary>
        protected override void PropagateToParent(IElement child, IElement parent)
        {
            AlarmSeverity hightestSeverity = null;
            foreach (IData subObj in parent.Children)
            { 
                // find out hightest alarm in children.
                IElement subElement = (IElement) subObj;   
                AlarmSeverity subSeverity = subElement.AlarmState.HighestOverallAlarmSeverity;   
                // Null is the starting value; AlarmSeverity.Compare is relied on to rank any real
                // severity above it.
                if (AlarmSeverity.Compare(subSeverity, hightestSeverity) > 0)
                {
                    hightestSeverity = subSeverity;
                }
            }   
            // assign hightestSeverity to  PropagateSeverity
            parent.AlarmState.PropagateSeverity = hightestSeverity;
        }
    }
}

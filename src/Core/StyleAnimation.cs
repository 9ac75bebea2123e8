/*
 * Animates a set of keyed values from the values they held when the animation was built toward
 * given targets, leaving how a value is read and interpolated to subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace ZalmeNia.Core
{
    public abstract class StyleAnimation : Animation
    {
        // Fields
        private IDictionary targetValues;
        private IDictionary startValues = new Dictionary<object, object>();

        // Methods
        public StyleAnimation(IDictionary targetValues)
        {
            this.targetValues = targetValues;
            foreach (object key in targetValues.Keys)
            {
                // GetCurrentValue runs here, inside the base constructor, before a subclass's own
                // constructor body has run.
                this.startValues.Add(key, this.GetCurrentValue(key));
            }
        }

        public abstract object GetCurrentValue(object key);
        public abstract void ApplyValue(object key, object startValue, object targetValue, double percent);

        public override void AdjustProperty(double percent)
        {
            foreach (object key in this.targetValues.Keys)
            {
                this.ApplyValue(key, this.startValues[key], this.targetValues[key], percent);
            }
        }
    }
}

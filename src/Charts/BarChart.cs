/*
 * Builds the bar-chart model from the published data items, which BarChartLayouter then draws.
 * ValidateModel picks one of five builders by the Type string. Each builder stores a
 * ScaleChartData per item through AddChartInfo and widens the shared min and max only on a side
 * whose limit is not valid. It then works out proportions from the range. The stack and percent
 * builders also record, per column and keyed by item ID, the summed proportion of the items before
 * that item, so each bar segment knows where it starts. The percent builder fixes the scale at 0
 * to 1 and does not call InitRange.
 */
namespace ZalmeNia.Charts
{
    using System;
    using System.Collections.Generic;
    using ZalmeNia.Core;

    public class BarChart<TData> : ScaleChart<TData> where TData : class, IData
    {
        /// <summary>
        /// The active layout mode. ValidateModel compares it by exact, case-sensitive equality
        /// against "default", "group", "stack", "layer" and "percent".
        /// </summary>
        private string type = Defaults.BARCHART_TYPE;

        public BarChart() : this(new DataBox<TData>()) 
        {

        }

        /// <summary>
        /// Copies every limit, axis and scale setting from the BARCHART_ entries of Defaults, so a
        /// new chart is fully styled before any data is validated. Axis texts and x scale texts
        /// start as null.
        /// </summary>
        public BarChart(DataBox<TData> dataBox) : base(dataBox)
        {
            this.UpperLimit = Defaults.BARCHART_UPPER_LIMIT;
            this.LowerLimit = Defaults.BARCHART_LOWER_LIMIT;

            this.XAxisText = null;
            this.XAxisTextColor = Defaults.BARCHART_XAXIS_TEXT_COLOR;
            this.XAxisTextFont = Defaults.BARCHART_XAXIS_TEXT_FONT;
            this.XAxisLineColor = Defaults.BARCHART_XAXIS_LINE_COLOR;
            this.XAxisLineWidth = Defaults.BARCHART_XAXIS_LINE_WIDTH;

            this.YAxisText = null;
            this.YAxisTextColor = Defaults.BARCHART_YAXIS_TEXT_COLOR;
            this.YAxisTextFont = Defaults.BARCHART_YAXIS_TEXT_FONT;
            this.YAxisLineColor = Defaults.BARCHART_YAXIS_LINE_COLOR;
            this.YAxisLineWidth = Defaults.BARCHART_YAXIS_LINE_WIDTH;

            this.XScaleTexts = null;
            this.XScaleTextFont = Defaults.BARCHART_XSCALE_TEXT_FONT;
            this.XScaleTextColor = Defaults.BARCHART_XSCALE_TEXT_COLOR;
            this.XScaleTextOrientation = Defaults.BARCHART_XSCALE_TEXT_ORIENTATION;

            this.YScaleTextVisible = Defaults.BARCHART_YSCALE_TEXT_VISIBLE;
            this.YScaleTextColor = Defaults.BARCHART_YSCALE_TEXT_COLOR;
            this.YScaleTextFont = Defaults.BARCHART_YSCALE_TEXT_FONT;
            this.YScaleLineColor = Defaults.BARCHART_YSCALE_LINE_COLOR;
            this.YScaleLineWidth = Defaults.BARCHART_YSCALE_LINE_WIDTH;
            this.YScaleValueGap = Defaults.BARCHART_YSCALE_VALUE_GAP;
            this.YScalePixelGap = Defaults.BARCHART_YSCALE_PIXEL_GAP;
            this.YScaleMinTextVisible = Defaults.BARCHART_YSCALE_MIN_TEXT_VISIBLE;
        }

        /// <summary>
        /// The setter raises a change event with the old and new value even when they are equal.
        /// ValidateModel reads the field again on each run.
        /// </summary>
        public string Type
        {
            get { return this.type; }
            set
            {
                string type = this.type;
                this.type = value;
                this.DispatchPropertyChangeEvent("Type", type, value);
            }
        }

        /// <summary>
        /// The layouter type that draws this chart's items.
        /// </summary>
        protected internal override Type ChartItemClass
        {
            get { return typeof(BarChartLayouter<TData>); }
        }

        /// <summary>
        /// Reset runs before the branch on every call. A Type that matches none of the five strings
        /// leaves only the effect of Reset, because no builder runs.
        /// </summary>
        public override void ValidateModel()
        {
            this.Reset();
            if(this.type == "default")
            {
                this.DefaultValidateModel();
            }
            else if(this.type == "group")
            {
                this.GroupValidateModel();
            }
            else if(this.type == "stack")
            {
                this.StackValidateModel();
            }
            else if(this.type == "layer")
            {
                this.LayerValidateModel();
            }
            else if(this.type == "percent")
            {
                this.PercentValidateModel();
            }
        }

        /// <summary>
        /// Gives each item one value. The item's position in PublishedDatas becomes its Index, and
        /// columnCount equals the item count. InitRange runs only after every value has been seen,
        /// because each Proportion is Value divided by the final range. With a range of 10, a value
        /// of 5 gives 0.5. A zero range gives 0 instead of a division by zero.
        /// </summary>
        private void DefaultValidateModel()
        {
            this.columnCount = this.PublishedDatas.Count;
            int x = 0;
            foreach(TData data in this.PublishedDatas)
            {
                double value = this.GetValue(data);
                if(!this.IsValidUpperLimit)
                {
                    if(value > base.max)
                    {
                        base.max = value;
                    }
                }
                if(!this.IsValidLowerLimit)
                {
                    if(value < base.min)
                    {
                        base.min = value;
                    }
                }
                this.AddChartInfo(data, new ScaleChartData<TData>() { Data = data, Value = value, Color = this.GetColor(data), Index = x });
                ++x;
            }
            this.InitRange();
            foreach(TData data2 in this.PublishedDatas)
            {
                ScaleChartData<TData> info = (ScaleChartData<TData>) this.GetChartInfo(data2);
                info.Proportion = this.range == 0 ? 0 : info.Value/this.range;
            }
        }

        /// <summary>
        /// Layer and group modes both build their model through CommonValidateModel, the same path
        /// LineChart uses.
        /// </summary>
        private void LayerValidateModel()
        {
            CommonValidateModel();
        }

        private void GroupValidateModel()
        {
            CommonValidateModel();
        }

        /// <summary>
        /// Stacked mode: each item may carry a list of values, one per column.
        /// </summary>
        private void StackValidateModel()
        {
            int x = 0;
            foreach(TData data in this.PublishedDatas)
            {
                IList<double> values = this.GetValues(data);
                // A null list is treated as empty. columnCount only grows, to the longest list
                // seen so far.
                if(values == null)
                {
                    values = new List<double>();
                }
                if(values.Count > this.columnCount)
                {
                    this.columnCount = values.Count;
                }
                // Holds one dictionary per column known at this point. Each dictionary later
                // stores this item's starting offset under its ID.
                IList<Dictionary<object, double>> totalProportion = new List<Dictionary<object, double>>();
                x = 0;
                while(x < this.columnCount)
                {
                    totalProportion.Add(new Dictionary<object, double>());
                    ++x;
                }
                this.AddChartInfo(data, new ScaleChartData<TData>() { Data = data, Values = values, Proportions = new List<double>(), TotalProportion = totalProportion, Color = this.GetColor(data) });

            }
            // Per column, the non-NaN values split into a sum of non-negatives and a sum of
            // negatives. Max rises to the largest positive column sum and min falls to the most
            // negative one, so the whole stack fits. A column of 3, -2, 4 and NaN gives 7 and -2.
            if(!this.IsValidUpperLimit || !this.IsValidLowerLimit)
            {
                x = 0;
                while(x < this.columnCount)
                {
                    double total = 0;
                    double tMin = 0;
                    foreach(TData data in this.PublishedDatas)
                    {
                        ScaleChartData<TData> info = (ScaleChartData<TData>) this.GetChartInfo(data);
                        if(info.Values.Count > x)
                        {
                            double value = info.Values[x];
                            if(!double.IsNaN(value))
                            {
                                if(value >= 0)
                                {
                                    total += value;
                                } else
                                {
                                    tMin += value;
                                }
                            }
                        }
                    }
                    if(!this.IsValidUpperLimit)
                    {
                        if(total > this.max)
                        {
                            this.max = total;
                        }
                    }
                    if(!this.IsValidLowerLimit)
                    {
                        if(tMin < this.min)
                        {
                            this.min = tMin;
                        }
                    }
                    ++x;
                }
            }
            // InitRange needs the column sums found above. InitValuesProportion runs before the
            // offset loop below, which reads each info's Proportions.
            this.InitRange();
            this.InitValuesProportion();
            // For each column, the items are walked in PublishedDatas order. Each item records the
            // sum of proportions before it, then adds its own. Proportions 0.2 and 0.3 give
            // offsets 0 and 0.2. A NaN proportion records nothing and does not move the running
            // sum. Columns an item lacks are skipped.
            x = 0;
            while(x < this.columnCount)
            {
                double cProportion = 0;
                foreach(TData data in this.PublishedDatas)
                {
                    ScaleChartData<TData> info = (ScaleChartData<TData>) this.GetChartInfo(data);
                    if(x < info.Proportions.Count)
                    {
                        double proportion = info.Proportions[x];
                        if(!double.IsNaN(proportion))
                        {
                            info.TotalProportion[x][data.ID] = cProportion;
                            cProportion += proportion;
                        }
                    }
                }
                ++x;
            }
        }

        /// <summary>
        /// Percent mode builds the same per-item info as stacked mode, then scales each column so
        /// its values sum to 1.
        /// </summary>
        private void PercentValidateModel()
        {
            int x = 0;
            foreach(TData data in this.PublishedDatas)
            {
                IList<double> values = this.GetValues(data);
                if(values == null)
                {
                    values = new List<double>();
                }
                if(values.Count > this.columnCount)
                {
                    this.columnCount = values.Count;
                }
                IList<Dictionary<object, double>> totalProportion = new List<Dictionary<object, double>>();
                x = 0;
                while(x < this.columnCount)
                {
                    totalProportion.Add(new Dictionary<object, double>());
                    ++x;
                }
                this.AddChartInfo(data, new ScaleChartData<TData>() { Data = data, Values = values, Proportions = new List<double>(), TotalProportion = totalProportion, Color = this.GetColor(data) });

            }
            {
                // Each column total adds every non-NaN value, negatives included, from the items
                // that have that column.
                IList<double> totals = new List<double>();
                x = 0;
                while(x < this.columnCount)
                {
                    double total = 0;
                    foreach(TData data in this.PublishedDatas)
                    {
                        ScaleChartData<TData> info = (ScaleChartData<TData>) this.GetChartInfo(data);
                        if(info.Values.Count > x)
                        {
                            double value = info.Values[x];
                            if(!double.IsNaN(value))
                            {
                                total += value;
                            }
                        }
                    }
                    totals.Add(total);
                    ++x;
                }
                // Every item gets exactly one Proportions entry per column, so indexes stay
                // aligned with columns. The entry is the value divided by the column total. It is
                // NaN when the total is zero, the item lacks the column, or the value is NaN. The
                // continue skips that NaN append once a real proportion is stored. Values 1 and 3
                // give proportions 0.25 and 0.75 with offsets 0 and 0.25.
                x = 0;
                while(x < this.columnCount)
                {
                    double cProportion = 0;
                    foreach(TData data in this.PublishedDatas)
                    {
                        ScaleChartData<TData> info = (ScaleChartData<TData>) this.GetChartInfo(data);
                        double total = totals[x];
                        if(total != 0)
                        {
                            if(info.Values.Count > x)
                            {
                                double value = info.Values[x];
                                if(!double.IsNaN(value))
                                {
                                    double proportion = value/total;
                                    info.Proportions.Add(proportion);
                                    info.TotalProportion[x][data.ID] = cProportion;
                                    cProportion += proportion;
                                    continue;
                                }
                            }
                        }
                        info.Proportions.Add(double.NaN);
                    }
                    ++x;
                }
                // The scale is set to 0 through 1 with range 1, whatever limits are set, and
                // InitRange is not called.
                min = 0;
                max = 1;
                range = 1;
            }
        }
    }
}

using System.Collections.Generic;
using System.Windows.Media;

namespace ZalmeNia.Charts {
    /// <summary>
    /// Per-item layout values computed by the ValidateModel of a scale chart (bar, line, bubble).
    /// </summary>
    class ScaleChartData<TData> where TData : class, IData {
        internal TData Data {
            get;
            set;
        }

        /// <summary>
        /// Order of the item among the published datas; bars of group and layer types use it as
        /// their slot.
        /// </summary>
        internal int Index {
            get;
            set;
        }

        internal double Value {
            get;
            set;
        }

        internal double Proportion {
            get;
            set;
        }

        internal IList<double> Values {
            get;
            set;
        }

        internal IList<double> Proportions {
            get;
            set;
        }

        /// <summary>
        /// Per column, the start offset of each item's segment, keyed by data ID (stack and
        /// percent types).
        /// </summary>
        internal IList<Dictionary<object, double>> TotalProportion {
            get;
            set;
        }

        internal IList<double> XAxisValues {
            get;
            set;
        }

        internal IList<double> XAxisProportions {
            get;
            set;
        }

        internal IList<double> YAxisValues {
            get;
            set;
        }

        internal IList<double> YAxisProportions {
            get;
            set;
        }

        internal Color? Color {
            get;
            set;
        }

        internal string AnchorShape {
            get;
            set;
        }

        internal double AnchorSize {
            get;
            set;
        }

        internal double LineWidth {
            get;
            set;
        }
    }
}

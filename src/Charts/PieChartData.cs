/*
 * Per-item layout record filled by PieChart.ValidateModel: value and color in the first pass,
 * proportion in the second, then TotalProportion for line mode or StartAngle and Arc in radians
 * otherwise.
 */
using System.Windows.Media;
using ZalmeNia.Core;

namespace ZalmeNia.Charts {
    class PieChartData<TData> where TData : class, IData {
        internal TData Data {
            get;
            set;
        }

        internal double Value {
            get;
            set;
        }

        internal Color? Color {
            get;
            set;
        }

        internal double Proportion {
            get;
            set;
        }

        internal double TotalProportion {
            get;
            set;
        }

        internal double StartAngle {
            get;
            set;
        }

        internal double Arc {
            get;
            set;
        }
    }
}

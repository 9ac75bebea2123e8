/*
 * Holds one text label's content, font, optional color, position and an identifier object, as the
 * chart hands them to items in SetValue; every member is a plain internal property.
 */
using System.Windows.Media;
using ZalmeNia.Core;

namespace ZalmeNia.Charts {
    class ChartText<TData> where TData : class, IData {
        internal object ID {
            get;
            set;
        }

        internal string Text {
            get;
            set;
        }

        internal FontFamily Font {
            get;
            set;
        }

        internal Color? Color {
            get;
            set;
        }

        internal double X {
            get;
            set;
        }

        internal double Y {
            get;
            set;
        }
    }
}

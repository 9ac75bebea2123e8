/*
 * Builds comparers that order edges by the value the given reader's eval_u reports for one
 * endpoint: eval_a returns one keyed on each edge's eval_a end, and eval_b one keyed on the eval_d
 * end. Both return 1, -1 or 0 by the sign of the difference, so a larger value sorts later.
 */
using eval_cf = ZalmeNia.Core.IValueReader;
using System.Collections.Generic;

namespace ZalmeNia.Core {
    public class eval_c9 {
        public static IComparer<object> eval_b(eval_cf layout) {
            return new TailComparer(layout);
        }

        public static IComparer<object> eval_a(eval_cf layout) {
            return new HeadComparer(layout);
        }

        private class HeadComparer : IComparer<object> {
            internal eval_cf layout;

            /// <summary>
            /// Both arguments are cast to edges, so passing any other object throws
            /// InvalidCastException.
            /// </summary>
            public int Compare(object x, object y) {
                eval_c4 first = ((eval_dg)x).eval_a();
                eval_c4 second = ((eval_dg)y).eval_a();
                double difference = layout.eval_u(first) - layout.eval_u(second);
                if (!(difference <= 0.0)) {
                    return 1;
                } else if (!(difference >= 0.0)) {
                    return -1;
                } else {
                    return 0;
                }
            }

            public HeadComparer(eval_cf layout) {
                this.layout = layout;
            }
        }

        private class TailComparer : IComparer<object> {
            internal eval_cf layout;

            public int Compare(object x, object y) {
                eval_c4 first = ((eval_dg)x).eval_d();
                eval_c4 second = ((eval_dg)y).eval_d();
                double difference = layout.eval_u(first) - layout.eval_u(second);
                if (!(difference <= 0.0)) {
                    return 1;
                } else if (!(difference >= 0.0)) {
                    return -1;
                } else {
                    return 0;
                }
            }

            public TailComparer(eval_cf layout) {
                this.layout = layout;
            }
        }
    }
}

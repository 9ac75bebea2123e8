using System;

namespace ZalmeNia.Core {
	public sealed class Vector2d: IComparable {
		// for point we don't need
		// encapsulation
		public double X;

		public double Y;

		public double GetX() {
			return X;
		}

		public double GetY() {
			return Y;
		}

		public Vector2d(double x, double y) {
			X = x;
			Y = y;
		}

		/// Determines whether the specified object
		/// is equal to this point.
		/// <p>
		/// The result is <code>true</code> if and only if the argument is
		/// not <code>null</code> and is a point object which has
		/// the same values of the <i>x</i> and <i>y</i> coordinates as this 
		/// object.
		/// @param		target   the object to compare with.
		/// @return  	<code>true</code> if the objects are equal; 
		///			<code>false</code> otherwise.
		public override bool Equals(object target) {
			if (this == target) {
				return true;
			}
			if (!(target is Vector2d)) {
				return false;
			}
			Vector2d other = (Vector2d) target;
			return ((other.X == X) && (other.Y == Y));
		}

		public override int GetHashCode() {
			// Equal vectors give equal products, so this stays consistent with Equals; e.g. (2, 3)
			// and (3, 2) both hash to 6.
			return (int) (this.X * this.Y);
		}

		/// <summary>
		/// Orders by X, then Y; throws InvalidCastException when target is not a Vector2d.
		/// </summary>
		public int CompareTo(object target) {
			if (this == target) {
				return 0;
			}
			Vector2d other = (Vector2d) target;
			if (this.X < other.X) return -1;
			if (this.X > other.X) return 1;
			if (this.Y < other.Y) return -1;
			if (!(this.Y <= other.Y)) return 1;

			return 0;
		}
	}
}

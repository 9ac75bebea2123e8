/*
 * Holds a mutable pair of double coordinates; PolylineCollection stores these in its point list,
 * and its eval_o moves one in place through SetLocation.
 */
namespace ZalmeNia.Core {
	/// <summary>
	/// Summary description for Point2D.
	/// </summary>
	public class Point2D {
		public virtual void SetLocation(double x, double y) {
			this.x = x;
			this.y = y;
		}

		public virtual double GetX() {
			return this.x;
		}

		public virtual double GetY() {
			return this.y;
		}


		// constructor
		protected internal Point2D(double x, double y) {
			this.x = x;
			this.y = y;
		}


		#region private field
		internal double x;

		internal double y;
		#endregion
	}
}

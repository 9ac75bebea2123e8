using eval_bu = ZalmeNia.Core.IEdgeLayout;
using System.Collections.Generic;

namespace ZalmeNia.Core {
	///  <summary>
	///  collection of polyline, define some basi operations:
	///  <ul>
	///  <li>get point by index
	///  <li>get points count
	///  <li>add/clear point
	///  </ul>
	/// </summary>
	public class PolylineCollection : eval_bu {
		private eval_ab startPoint;

		private eval_ab endPoint;

		protected internal LinkedList points;

		public virtual eval_ab GetStartPoint() {
			return startPoint;
		}

		public virtual void SetStartPoint(eval_ab point) {
			// The point is told about its owner before being stored, so every start or end point
			// held here has been attached to this polyline.
			point.vmethod_0(this);
			this.startPoint = point;

		}

		public virtual eval_ab GetEndPoint() {
			return endPoint;
		}

		public virtual void SetEndPoint(eval_ab point) {
			point.vmethod_0(this);
			this.endPoint = point;

		}

		public virtual Vector2d eval_i() {
			eval_ab point = this.GetStartPoint();
			return new Vector2d(point.eval_a(), point.eval_b());
		}

		public virtual void eval_j(Vector2d location) {
			this.GetStartPoint().eval_a(location.GetX(), location.GetY());
		}

		public virtual Vector2d eval_k() {
			eval_ab point = this.GetEndPoint();
			return new Vector2d(point.eval_a(), point.eval_b());
		}

		public virtual void eval_l(Vector2d location) {
			this.GetEndPoint().eval_a(location.GetX(), location.GetY());		
		}



		/// 	<summary>
		/// 	constructor
		/// 	</summary>
		public PolylineCollection() {
			CreateList();
			this.SetStartPoint(new eval_ab());
			SetEndPoint(new eval_ab());
		}

		/// <summary>
		/// Copies only the start and end points; intermediate points of the source are not carried
		/// over, so the copy starts with an empty point list.
		/// </summary>
		public PolylineCollection(PolylineCollection source) {
			CreateList();
			this.SetStartPoint(source.GetStartPoint().eval_c());
			SetEndPoint(source.GetEndPoint().eval_c());
		}

		public virtual PolylineCollection Clone() {
			return this.Clone(this);
		}

		/// 	<summary>
		/// 	create list
		/// 	</summary>
		private void CreateList() {
			points = new LinkedList();
			
		}

		/// 	<summary>
		/// 	clone target polyline
		/// 	</summary>
		public PolylineCollection Clone(PolylineCollection source) {
			PolylineCollection polyline = new PolylineCollection(source);
			return polyline;
		}

		/// 	<summary>
		/// 	add new point, and insert the point after specified point
		/// 	</summary>
		/// 	<param name="x">
		/// 	x
		/// 	</param>
		/// 	<param name="y">
		/// 	y
		/// 	</param>
		/// 	<param name="after">
		/// 	if <c>null</c>, add to the
		/// 	start of the collection
		/// 	</param>
		/// 	<returns>
		/// 	the added point
		/// 	</returns>
		public Point2D AddPoint(double x, double y, Point2D after) {
			Point2D point = new Point2D(x, y);
			this.AddPoint(point, after);
			
			return point;
		}

		/// <summary>
		/// The after point is looked up by equality in the list; if it is null or not found,
		/// FindNode gives null and InsertAfter puts the new point at the start.
		/// </summary>
		public void AddPoint(Point2D point, Point2D after) {
			points.InsertAfter(point, points.FindNode(after));
		}

		/// <summary>
		/// Appends after the current last point; on an empty list GetLastPoint is null, which also
		/// lands the point at the start, so the result is the same.
		/// </summary>
		public virtual Point2D AddPoint(double x, double y) {
			
			return this.AddPoint(x, y, this.GetLastPoint());
		}

		public virtual int eval_n() {
			
			return points.Count;
		}


		/// 	<summary>
		/// 	get point at index
		/// 	</summary>
		public virtual Point2D GetPoint(int index) {
			

			// Returns null for an index out of range rather than throwing, which eval_m
			// and eval_o rely on; lookup walks the list, O(n).
			return (Point2D) points.Get(index);
		}


		/**
		 * get the last insert point
		 * @return the last insert point
		 */
		public virtual Point2D GetLastPoint() {
			// GetLast would dereference a null last node on an empty list, so this guard is
			// needed.
			if (points.Count == 0) {
				return null;
			}
			
			return (Point2D) points.GetLast();
		}


		/// 	<summary>
		/// 	remove all points
		/// 	</summary>
		public virtual void ClearPoints() {
   
			points.ClearAll();
		}

		public virtual Vector2d eval_m(int index) {
			Point2D point = this.GetPoint(index);
			if (point != null) {
				return new Vector2d(point.GetX(), point.GetY());
			} else {
				return null;
			}
		}



		public virtual int GetSize() {
			return eval_n();
		}

		public virtual void eval_o(int index, double x, double y) {
			Point2D point = this.GetPoint(index);
			if (point != null) {
				point.SetLocation(x, y);
			}

		}

		public virtual void eval_p(double x, double y) {
			this.AddPoint(x, y);
		}

		public virtual void eval_q() {
			this.ClearPoints();
		}
	}
}

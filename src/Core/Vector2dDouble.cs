using System;

namespace ZalmeNia.Core {
	/// <summary>
	/// 自定义2D向量
	/// </summary>
	public class Vector2dDouble {
		private double x;

		private double y;

		public virtual double GetX() {
			return this.x;
		}

		public virtual double GetY() {
			return this.y;
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="x">x</param>
		/// <param name="y">y</param>
		public Vector2dDouble(double x, double y) {
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="start">=start</param>
		/// <param name="end">=end</param>
		public Vector2dDouble(Vector2d start, Vector2d end) {
			this.x = start.GetX() - end.GetX();
			this.y = start.GetY() - end.GetY();
		}

		/// <summary>
		/// 起始点+增量
		/// </summary>
		/// <param name="start">起始点</param>
		/// <param name="delta">增量</param>
		public static Vector2d Translate(Vector2d start, Vector2dDouble delta) {
			Vector2d result = new Vector2d(start.GetX() + delta.GetX(), start.GetY() + delta.GetY());
			return result;
		}

		/// <summary>
		/// 缩放
		/// </summary>
		/// <param name="factor">缩放比例</param>
		public virtual void Scale(double factor) {
			this.x *= factor;
			this.y *= factor;
		}

		/// <summary>
		/// 取向量长度
		/// </summary>
		/// <returns>向量长度</returns>
		public virtual double GetLength() {
			return Math.Sqrt(x * x + y * y);
		}

		/// <summary>
		/// 获取向量的正交向量
		/// </summary>
		public static Vector2dDouble GetNormal(Vector2dDouble vector) {
			double d = vector.GetLength();
			Vector2dDouble normal = new Vector2dDouble(-vector.GetY() / d, vector.GetX() / d);
			return normal;
		}
	
	}
}

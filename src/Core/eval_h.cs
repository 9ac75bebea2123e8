namespace ZalmeNia.Core
{
	/// <summary>
	/// Base for value readers computed on the fly: a subclass overrides the reads it answers, the
	/// others throw NotSupportedException.
	/// </summary>
	public abstract class eval_h : IValueReader
	{
		public virtual object eval_s(object key)
		{
			throw new System.NotSupportedException();
		}

		public virtual int eval_t(object key)
		{
			throw new System.NotSupportedException();
		}

		public virtual double eval_u(object key)
		{
			throw new System.NotSupportedException();
		}

		public virtual bool eval_v(object key)
		{
			throw new System.NotSupportedException();
		}
	}
}

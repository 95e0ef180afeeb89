/*
 * A Task subclass that carries the Transformation it works on; each constructor passes its action,
 * state, cancellation token and options unchanged to the matching Task constructor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BL
{
	public class TfTask : Task
    {
		/// <summary>
		/// No constructor sets this, so callers assign it after creation; a task built this way
		/// stays unstarted until Start is called.
		/// </summary>
		public DTO.Transformation Transformation{ get; set; }

		public TfTask(Action action) : base(action)
		{
		}

		public TfTask(Action action, CancellationToken cancellationToken) : base(action, cancellationToken)
		{
		}

		public TfTask(Action action, TaskCreationOptions creationOptions) : base(action, creationOptions)
		{
		}

		public TfTask(Action action, CancellationToken cancellationToken, TaskCreationOptions creationOptions) : base(action, cancellationToken, creationOptions)
		{
		}

		public TfTask(Action<object> action, object state) : base(action, state)
		{
		}

		public TfTask(Action<object> action, object state, CancellationToken cancellationToken) : base(action, state, cancellationToken)
		{
		}

		public TfTask(Action<object> action, object state, TaskCreationOptions creationOptions) : base(action, state, creationOptions)
		{
		}

		public TfTask(Action<object> action, object state, CancellationToken cancellationToken, TaskCreationOptions creationOptions) : base(action, state, cancellationToken, creationOptions)
		{
		}
	}
}

/*
 * IEnumerator wrapper that records in Done whether the wrapped task has finished. Prime advances
 * the task once and caches the result, so the next MoveNext returns that value without advancing
 * again. CoreTaskResetable rebuilds its task from a provider on each Reset and always returns true
 * from MoveNext, so it never finishes by itself.
 */
using System;
using System.Collections;

namespace Lorrorio.Core {
	public class CoreTask : IEnumerator {
		protected IEnumerator _task;
		/// <summary>
		/// The result of Prime that is still waiting to be returned; null when there is none.
		/// </summary>
		private bool? _prime;
		
		protected bool _done;
		
		protected CoreTask(IEnumerator task) {
	        _task = task;
	    }
	    
	    public bool Done { get { return _done; } }
	    
		public static CoreTask Wrap(IEnumerator task) {
			return new CoreTask(task);
		}
	
		public bool Prime() {
			// Ensure task is initialized
			bool task_next = _task.MoveNext();
			_prime = task_next;
			
			// part of task has been executed
			_done = !task_next;
			
			return task_next;
		}
	
		public void Stop() {
			_prime = null;
			_task = null;
			_done = true;
		}
		
		public virtual bool  MoveNext() {
			if(_prime != null) {
				bool prime_value = (bool)_prime;
				_prime = null;
				return prime_value;
			}
			
			if(_task != null) {
				try {
		            bool task_next = _task.MoveNext();
		            _done = !task_next;
		            return task_next;
		        } catch(Exception e) {
		            // Done is set before rethrowing, so a task that threw reads as finished.
		            _done = true;
		            throw (e);
		        }
			}
			_done = true;
			return false;
		}
		
		public virtual void Reset() {
			throw new System.NotSupportedException();
		} 

		public virtual Object Current { get { return _task.Current; } }
	}
	
	public class CoreTaskResetable : CoreTask {
		Func<IEnumerator> _taskProvider;
		
		public CoreTaskResetable() : base(null) {
	    }
	    
		private CoreTaskResetable(Func<IEnumerator> taskProvider) : base(null) {
			_taskProvider = taskProvider;
			Reset();
	    }
	    
	    public static CoreTaskResetable WrapResetable(Func<IEnumerator> taskProvider) {
			return new CoreTaskResetable(taskProvider);
		}
	    
	    public override bool MoveNext() {
			// The base result is ignored. After Stop the task is null and Current returns null,
			// but MoveNext still returns true.
			base.MoveNext();
			return true;
		}
	
		public override void Reset() {
			Stop();
			_task = _taskProvider();
			_done = false;
		}
	
		public override object Current { get { return _task == null ? null : _task.Current; } }
	}
}

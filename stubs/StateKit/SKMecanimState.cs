// Stand-in for Prime31 StateKit's SKMecanimState<T> (game-modified: protected `_machine`/`_context`): one state of a Mecanim-driven state machine.
using UnityEngine;

namespace Prime31.StateKit
{
	public abstract class SKMecanimState<T>
	{
		protected SKMecanimStateMachine<T> _machine;
		protected T _context;

		public SKMecanimState(string mecanimStateName) {}

		internal void setMachineAndContext(SKMecanimStateMachine<T> machine, T context)
		{
			_machine = machine;
			_context = context;
		}

		public virtual void begin() {}
		public virtual void reason() {}
		public virtual void update(float deltaTime, AnimatorStateInfo stateInfo) {}
		public virtual void end() {}
	}
}

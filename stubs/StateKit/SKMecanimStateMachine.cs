// Stand-in for Prime31 StateKit's SKMecanimStateMachine<T> (game-modified: holds the game's animator wrapper): states keyed by type, one current state.
using System;
using System.Collections.Generic;

namespace Prime31.StateKit
{
	public class SKMecanimStateMachine<T>
	{
		public IMecanimAnimator animator;
		public event Action onStateChanged;
		protected T _context;
		SKMecanimState<T> _currentState;
		Dictionary<Type, SKMecanimState<T>> _states = new Dictionary<Type, SKMecanimState<T>>();

		public SKMecanimState<T> currentState { get { return _currentState; } }

		public SKMecanimStateMachine(IMecanimAnimator animator, T context, SKMecanimState<T> initialState)
		{
			this.animator = animator;
			_context = context;
			addState(initialState);
			_currentState = initialState;
			_currentState.begin();
		}

		public void addState(SKMecanimState<T> state)
		{
			state.setMachineAndContext(this, _context);
			_states[state.GetType()] = state;
		}

		// Runs the current state every frame; the states compare stateInfo.nameHash themselves where
		// they wait for a Mecanim state.
		public void update(float deltaTime)
		{
			_currentState.reason();
			_currentState.update(deltaTime, animator.GetCurrentAnimatorStateInfo(0));
		}

		// Changing to the state that is already current does nothing.
		public R changeState<R>() where R : SKMecanimState<T>
		{
			SKMecanimState<T> next = _states[typeof(R)];
			if (next == _currentState)
				return (R)_currentState;

			if (_currentState != null)
				_currentState.end();
			_currentState = next;
			_currentState.begin();
			if (onStateChanged != null)
				onStateChanged();
			return (R)_currentState;
		}
	}
}

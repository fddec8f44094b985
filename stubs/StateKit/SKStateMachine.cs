// Stand-in for Prime31's StateKit: a state machine over a context that begins, updates and
// switches its states.
using System;
using System.Collections.Generic;

namespace Prime31.StateKit {
	public abstract class SKState<T> {
		protected SKStateMachine<T> _machine;
		protected T _context;

		internal void setMachineAndContext (SKStateMachine<T> machine, T context) {
			_machine = machine;
			_context = context;
		}

		public virtual void begin () { }
		public abstract void update (float deltaTime);
	}

	public class SKStateMachine<T> {
		readonly T context;
		readonly Dictionary<Type, SKState<T>> states = new Dictionary<Type, SKState<T>>();
		SKState<T> currentState;

		public SKStateMachine (T context, SKState<T> initialState) {
			this.context = context;
			addState(initialState);
			currentState = initialState;
			currentState.begin();
		}

		public void addState (SKState<T> state) {
			state.setMachineAndContext(this, context);
			states[state.GetType()] = state;
		}

		public void update (float deltaTime) {
			currentState.update(deltaTime);
		}

		// Leaves the current state and begins R.
		public void changeState<R> () where R : SKState<T> {
			currentState = states[typeof(R)];
			currentState.begin();
		}
	}
}

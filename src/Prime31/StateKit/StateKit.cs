using UnityEngine;
using System;
using System.Collections.Generic;


namespace Prime31.StateKit
{
	/// <summary>
	/// A state tied to one Mecanim state by full-path hash. Its reason and update run only while
	/// the animator's layer 0 is in that state, or on every machine update when the hash is 0.
	/// </summary>
	public abstract class SKMecanimState<T>
	{
		/// <summary>
		/// the hash for the assigned mecanim state.  If not set (0) it will always call reason once
		/// </summary>
		internal int mecanimStateHash;

		// our parent state machine and the context object. Context is used to pass along the "owner".
		protected SKMecanimStateMachine<T> _machine;
		protected T _context;

		public SKMecanimState()
		{}

		/// <summary>
		/// The name is hashed and compared with fullPathHash, so it must be the full path, e.g.
		/// "Base Layer.Run", not just "Run".
		/// </summary>
		public SKMecanimState( string mecanimStateName ) : this( Animator.StringToHash( mecanimStateName ) ) {}

		public SKMecanimState( int mecanimStateHash )
		{
			this.mecanimStateHash = mecanimStateHash;
		}


		#region Internal

		/// <summary>
		/// SKMecanimStateMachine internal.  Sets the context (owner) and machine for the state.
		/// </summary>
		internal void setMachineAndContext( SKMecanimStateMachine<T> machine, T context )
		{
			_machine = machine;
			_context = context;

			// Runs after machine and context are set, so overrides can use both. It runs again if
			// the same state is passed to addState again.
			onInitialized();
		}

		#endregion


		#region state lifecycle methods

		/// <summary>
		/// Called after the state is initialized and all dependecies are in place like machine and context
		/// </summary>
		public virtual void onInitialized()
		{}

		/// <summary>
		/// Called when the state begins
		/// </summary>
		public virtual void begin(){}

		/// <summary>
		/// Called by the State.Machine when it's time to determin what state should be active
		/// </summary>
		public virtual void reason(){}

		/// <summary>
		/// Called every Update when the state is active
		/// </summary>
		public abstract void update( float deltaTime, AnimatorStateInfo stateInfo );

		/// <summary>
		/// Called when the state expires and will no longer be the active state
		/// </summary>
		public virtual void end(){}

		#endregion
	}


	public sealed class SKMecanimStateMachine<T>
	{
		/// <summary>
		/// The current state of the state machine
		/// </summary>
		public SKMecanimState<T> currentState { get { return _currentState; } }

		/// <summary>
		/// raised whenever the state changes
		/// </summary>
		public event Action onStateChanged;

		private T _context;
		private SKMecanimState<T> _currentState;
		/// <summary>
		/// Holds one state per concrete type; adding a second state of the same type replaces the
		/// first.
		/// </summary>
		private Dictionary<Type,SKMecanimState<T>> _states = new Dictionary<Type, SKMecanimState<T>>();

		/// <summary>
		/// A reference to the Mecanim Animator on the same GameObject
		/// </summary>
		public Animator animator;


		/// <param name="context">Context.</param>
		/// <param name="initialState">Initial state.</param>
		public SKMecanimStateMachine( Animator animator, T context, SKMecanimState<T> initialState )
		{
			this.animator = animator;
			_context = context;

			// add and set the initial state
			addState( initialState );
			// The initial state begins inside the constructor, before anyone can subscribe, so
			// onStateChanged is never raised for it.
			_currentState = initialState;
			_currentState.begin();
		}


		#region Public API

		/// <summary>
		/// add the state to the state machine. You must add all states once before making a call to changeState
		/// </summary>
		/// <param name="state">State.</param>
		public void addState( SKMecanimState<T> state )
		{
			state.setMachineAndContext( this, _context );
			_states[state.GetType()] = state;
		}


		/// <summary>
		/// the main state machine logic loop. The intent is to call this from Update
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		public void update( float deltaTime )
		{
			// get the stateInfo for the current Mecanim state
			var stateInfo = animator.GetCurrentAnimatorStateInfo( 0 );

			// mecanimStateHash == 0 means we always call reason once per update
			if( _currentState.mecanimStateHash == 0 || stateInfo.fullPathHash == _currentState.mecanimStateHash )
			{
				var lastState = _currentState;
				// reason may call changeState. When it does, the comparison below skips update, so
				// the new state does not get this frame's stateInfo.
				_currentState.reason();

				// no change in the state so we call update since our loop has enough info now to do its thing
				if( lastState == _currentState )
					_currentState.update( deltaTime, stateInfo );
			}
		}


		/// <summary>
		/// changes to the new state as long as it is not the current state
		/// </summary>
		public R changeState<R>() where R : SKMecanimState<T>
		{
			// Asking for the current type returns it without calling end or begin and without
			// raising the event.
			var newType = typeof( R );
			
			// avoid changing to the same state
			if( _currentState.GetType() == newType )
				return _currentState as R;

			// state is different so end current and change
			_currentState.end();
			// Throws KeyNotFoundException if no state of type R was added with addState.
			_currentState = _states[newType];
			_currentState.begin();
			
			// fire the onStateChanged event if we have listeners
			if( onStateChanged != null )
				onStateChanged();
			
			return _currentState as R;
		}

		#endregion
	}
}

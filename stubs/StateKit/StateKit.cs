// Stand-in for Prime31 StateKit's plain states (SKState/SKStateMachine), own code written from the callers;
// the Mecanim variants are the game's own copy in src/Prime31/StateKit.
using System;
using System.Collections.Generic;

namespace Prime31.StateKit
{
    /// <summary>A state of a machine owned by a context of type T.</summary>
    public abstract class SKState<T>
    {
        protected SKStateMachine<T> _machine;
        protected T _context;

        /// <summary>Sets the machine and the context, then calls onInitialized.</summary>
        internal void setMachineAndContext(SKStateMachine<T> machine, T context)
        {
            _machine = machine;
            _context = context;
            onInitialized();
        }

        /// <summary>Called once machine and context are set.</summary>
        public virtual void onInitialized() { }

        public virtual void begin() { }

        /// <summary>Called before update each machine update; may change the state.</summary>
        public virtual void reason() { }

        public abstract void update(float deltaTime);

        public virtual void end() { }
    }

    /// <summary>One state per concrete type; the initial state begins in the constructor.</summary>
    public sealed class SKStateMachine<T>
    {
        readonly T _context;
        readonly Dictionary<Type, SKState<T>> _states = new Dictionary<Type, SKState<T>>();
        SKState<T> _currentState;

        public SKState<T> currentState { get { return _currentState; } }

        public SKStateMachine(T context, SKState<T> initialState)
        {
            _context = context;
            addState(initialState);
            _currentState = initialState;
            _currentState.begin();
        }

        /// <summary>Adds (or replaces) the state of that type and initialises it.</summary>
        public void addState(SKState<T> state)
        {
            state.setMachineAndContext(this, _context);
            _states[state.GetType()] = state;
        }

        /// <summary>reason, then update unless reason changed the state.</summary>
        public void update(float deltaTime)
        {
            var state = _currentState;
            state.reason();
            if (state == _currentState) _currentState.update(deltaTime);
        }

        /// <summary>Ends the current state and begins the added state of type R; the current type is returned as is.
        /// Throws KeyNotFoundException when no state of type R was added.</summary>
        public R changeState<R>() where R : SKState<T>
        {
            if (_currentState.GetType() == typeof(R)) return (R)_currentState;
            _currentState.end();
            _currentState = _states[typeof(R)];
            _currentState.begin();
            // begin may already have changed to another state; then this gives null.
            return _currentState as R;
        }
    }
}

/*
 * Awake fills the registry by reflection over the assembly of AbsUIState, so a concrete state
 * needs a public parameterless constructor; a later state with an equal Key overwrites an earlier
 * one. Next and Last switch currentState at once but only queue the leave and enter coroutines. A
 * single RunTransitions coroutine drains that queue, so a change asked for during an animation
 * waits behind it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalrinor.Cs;
using Jalrinor.UI;
using UnityEngine;

/// <summary>
/// The UI state machine of a scene. Every state class is registered under its Key(). Next goes
/// forward to a state; Last (also the Back key, once canBack is set) goes back to the current
/// state's LastState when that one is available. Transitions run one after another.
/// </summary>
public class ShooterUIManager : SingletonScript<ShooterUIManager>
{
    public bool canBack;
    public AbsUIState currentState;
    public string currentStateName;

    Dictionary<string, AbsUIState> states = new Dictionary<string, AbsUIState>();
    Queue<IEnumerator> transitions = new Queue<IEnumerator>();
    bool running;

    public override void Awake()
    {
        base.Awake();
        foreach (Type type in typeof(AbsUIState).Assembly.GetTypes())
        {
            if (type.IsSubclassOf(typeof(AbsUIState)) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                AbsUIState state = (AbsUIState)Activator.CreateInstance(type);
                states[state.Key()] = state;
            }
        }
    }

    /// <summary>
    /// Gives null for a key no state registered.
    /// </summary>
    public AbsUIState Get(string key)
    {
        AbsUIState state;
        states.TryGetValue(key, out state);
        return state;
    }

    public void Next(string key, params object[] messages)
    {
        AbsUIState from = currentState;
        AbsUIState to = Get(key);
        // Records the previous state on the new one so that Last can step back to it.
        to.lastState = from;
        currentState = to;
        currentStateName = key;
        Run(from == null ? null : from.Usurped(to), to.Usurp(from, messages));
    }

    public void Last()
    {
        AbsUIState from = currentState;
        AbsUIState to = from == null ? null : from.LastState;
        if (to == null || !to.IsAvailable)
        {
            return;
        }
        currentState = to;
        currentStateName = to.Key();
        Run(from.Suppressed(to), to.Suppress(from));
    }

    void Run(IEnumerator leave, IEnumerator enter)
    {
        if (leave != null)
        {
            transitions.Enqueue(leave);
        }
        transitions.Enqueue(enter);
        // The running flag keeps a single drain coroutine alive; calls made while it runs only
        // enqueue.
        if (!running)
        {
            StartCoroutine(RunTransitions());
        }
    }

    IEnumerator RunTransitions()
    {
        running = true;
        while (transitions.Count > 0)
        {
            IEnumerator transition = transitions.Dequeue();
            // Each transition is stepped by hand and its yields are passed on to Unity, so waits
            // inside it still apply and transitions never overlap.
            while (transition.MoveNext())
            {
                yield return transition.Current;
            }
        }
        running = false;
    }

    void Update()
    {
        if (canBack && Input.GetKeyDown(KeyCode.Escape))
        {
            Last();
        }
    }
}

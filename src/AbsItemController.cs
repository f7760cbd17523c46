using System.Collections;
using Jalrinor.Ai.BehaviorTree;

/// <summary>
/// An item run by a behaviour tree over its states: ChangeState asks for the next state, whose
/// tick (OnTick) then runs, after the transition out of the current one (OnTransition).
/// </summary>
public abstract class AbsItemController<TState> : AbsItem where TState : struct
{
    /// <summary>
    /// Yielded by a tick or transition to go on in the same frame.
    /// </summary>
    public static readonly object SKIP = new object();

    public ItemBehaviorTree<TState> behaviorTree;
    public MessageTickers messageTickers = new MessageTickers();
    public ItemEvent<TState> onItemEvent;

    public TState CurrentEnum
    {
        get { return behaviorTree.input.CurrentEnum; }
    }

    public TState LastEnum
    {
        get { return behaviorTree.input.LastEnum; }
    }

    /// <summary>
    /// The state left when the current one started.
    /// </summary>
    public TState TempLastEnum
    {
        get { return behaviorTree.input.LastEnum; }
    }

    public override void Awake()
    {
        base.Awake();
        behaviorTree = new ItemBehaviorTree<TState>(this);
    }

    public override void Start()
    {
        base.Start();
        behaviorTree.StartBt();
    }

    public virtual void ChangeState(TState itemStateType, params object[] messages)
    {
        behaviorTree.input.NextEnum = itemStateType;
        behaviorTree.input.messages = messages;
    }

    /// <summary>
    /// Starts the tree again right into a state, with no transition out of the current one.
    /// </summary>
    public virtual void RestartWithState(TState itemStateType, params object[] messages)
    {
        behaviorTree.StopBt();
        behaviorTree.input.RunningEnum = default(TState);
        behaviorTree.input.NextEnum = itemStateType;
        behaviorTree.input.messages = messages;
        behaviorTree.currentNode = null;
        behaviorTree.currentTickCoroutine = null;
        behaviorTree.currentTransitionCoroutine = null;
        behaviorTree.StartBt();
    }

    public virtual IEnumerator OnTick(TState stateType, ItemInput<TState> input)
    {
        yield return null;
    }

    public virtual IEnumerator OnTransition(TState stateType, ItemInput<TState> input)
    {
        yield return null;
    }
}

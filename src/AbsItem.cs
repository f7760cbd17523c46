using System;
using System.Collections.Generic;
using Jalrinor.Shooter.Messages;
using UnityEngine;

/// <summary>
/// Anything in a mission that can be aimed at, hit or told something: it belongs to a camp, has
/// named values and bodies to aim at, and handles messages.
/// </summary>
public abstract class AbsItem : MonoBehaviour, IMessageHandler
{
    public CampType camp;
    public Transform selfTransform;
    public List<Transform> bodies = new List<Transform>();
    public ValueDict valueDict = new ValueDict();

    AbsItem target;

    /// <summary>
    /// The item this one acts on, or was last acted on by.
    /// </summary>
    public AbsItem Target
    {
        get { return target; }
        set { target = value; }
    }

    public virtual void Awake()
    {
        selfTransform = transform;
    }

    public virtual void Start()
    {
    }

    public T Get<T>(string key)
    {
        object value = valueDict.Get(key);
        return value == null ? default(T) : (T)Convert.ChangeType(value, typeof(T));
    }

    public void Set<T>(string key, T value)
    {
        valueDict.Set(key, value);
    }

    public virtual T GetWithParams<T>(string key, params object[] objects)
    {
        return Get<T>(key);
    }

    /// <summary>
    /// Told before a value changes through an operator; value may be replaced.
    /// </summary>
    public virtual void OnValueDictChange<T>(string key, ref T value, T oldValue = default(T), AbsOperator valueOperator = null)
    {
    }

    public Transform RandomBody()
    {
        return bodies.Count == 0 ? selfTransform : bodies[UnityEngine.Random.Range(0, bodies.Count)];
    }

    public virtual void Handle(IMessageHandler source, MessageType messageType, params object[] messages)
    {
        Handle<int>(source, messageType, messages);
    }

    public virtual T Handle<T>(IMessageHandler source, MessageType messageType, params object[] messages)
    {
        SwitchMessage<MessageType, T> switchMessage = new SwitchMessage<MessageType, T>(messageType, messages);
        Handle<T>(source, switchMessage, messages);
        return switchMessage.result;
    }

    /// <summary>
    /// Handles one message; subclasses add their cases and call the base. A blast of a skill item
    /// takes the item's damage off this item's health.
    /// </summary>
    public virtual void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
    {
        switchMessage.Case<AbsSkillItem>(MessageType.Damaged, item =>
        {
            new IntOperator("CURRENT_HP", -item.damage, ValueType.Value, item.skill).Operate(this);
        });
    }
}

/*
 * Applies one operator to items chosen by camp relative to a source item: the source itself, items
 * in its camp, items in other camps, or all items. Before each Operate call, the chosen item's
 * Target is set to the source. The item list comes from the constructor or, when that is null,
 * from the task data under TaskKey.ITEMS.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalrinor.Tasks;
using Jalrinor.Cs;

public class ValueOperatorTask : AbsNormalTask
{
    public enum SourceType
    {
        Self = 0,
        SelfCamp = 1,
        OtherCamp = 2,
        AllCamp = 3
    }

    public AbsOperator valueOperator;

    public SourceType sourceType;

    public AbsItem source;

    public List<AbsItem> items;

    public ValueOperatorTask(AbsOperator valueOperator, SourceType sourceType, AbsItem source)
    {
        this.valueOperator = valueOperator;
        this.sourceType = sourceType;
        this.source = source;
    }

    public ValueOperatorTask(AbsOperator valueOperator, SourceType sourceType, AbsItem source, List<AbsItem> items)
    {
        this.valueOperator = valueOperator;
        this.sourceType = sourceType;
        this.source = source;
        this.items = items;
    }

    public override void OnProccess()
    {
        // The list is fetched from the task data only when none was given; the Self case never
        // reads it.
        if(null == items)
        {
            items = Get<List<AbsItem>>(TaskKey.ITEMS);    
        }

        switch (this.sourceType)
        {
            case SourceType.Self:
                source.Target = source;
                this.valueOperator.Operate(source);
                break;
            // The source is included whenever it is in the list. With a source in camp 1 and items
            // in camps 1, 2 and 1, the items at indexes 0 and 2 are operated on.
            case SourceType.SelfCamp:
            for (int i = 0; i < items.Count; ++i)
            {
                if (items[i].camp == source.camp)
                {
                    AbsItem item = items[i];
                    item.Target = source;
                    this.valueOperator.Operate(item);
                }
            }
                break;

            case SourceType.OtherCamp:
            for (int i = 0; i < items.Count; ++i)
            {
                if (items[i].camp != source.camp)
                {
                    AbsItem item = items[i];
                    item.Target = source;
                    this.valueOperator.Operate(item);
                }
            }
                break;

            // Camp is ignored here, so every item in the list, the source included if present,
            // gets the operator.
            case SourceType.AllCamp:
            for (int i = 0; i < items.Count; ++i)
            {
                AbsItem item = items[i];
                item.Target = source;
                this.valueOperator.Operate(item);
            }
                break;

        }
    }

}

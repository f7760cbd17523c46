/*
 * Writes a mission task's name and description into two labels. It enables the icon only when the
 * task is finished, so a reused icon is also switched off for unfinished tasks. A null taskInfo
 * leaves all three untouched, and an empty taskIconGo skips only the icon.
 */
using UnityEngine;
using Jalrinor;
using Jalrinor.Excel;
using Jalrinor.Cs;


public class UITaskInfoBinder : AbsShooterNormalTask
{
    public string taskNameGo;
    public string taskDescriptionGo;
    public string taskIconGo;

    public TaskInfo taskInfo;
    
    public UITaskInfoBinder(string taskNameGo, string taskDescriptionGo, string taskIconGo, TaskInfo taskInfo)
    {
        this.taskNameGo = taskNameGo;
        this.taskDescriptionGo = taskDescriptionGo;
        this.taskIconGo = taskIconGo;
        this.taskInfo = taskInfo;
    }

    public override void OnProccess()
    {
        if (null == taskInfo)
        {
            return;
        }

        NGUIRes.SetText(taskNameGo, taskInfo.name);

        NGUIRes.SetText(taskDescriptionGo, taskInfo.description);

        if(null!=taskInfo && !string.IsNullOrEmpty(taskIconGo))
        {
            if(taskInfo.IsFinished())
            {
                NGUIRes.SetEnabled(taskIconGo, true);
            }
            else
            {
                NGUIRes.SetEnabled(taskIconGo, false);
            }
        }
    }
    

}

/*
 * Stops the given skill when the task runs; a null skill is skipped.
 */
using UnityEngine;
using Jalrinor.Tasks;
using Jalrinor.Cs;
using Jalrinor.Shooter.Skills;

public class StopSkillTask : AbsNormalTask
{
    private AbsSkill skill;
    

    
    public StopSkillTask(AbsSkill skill)
    {
        this.skill = skill;
    }
    
    
    public override void OnProccess()
    {
        if(skill!=null)
        {
            skill.Stop();
        }
    }
}

using System.Collections.Generic;

/// <summary>
/// What a scene is started with: one object per scene name, kept across scene loads.
/// </summary>
public class ShooterSceneParam
{
    static Dictionary<string, ShooterSceneParam> sParams = new Dictionary<string, ShooterSceneParam>();

    public static T GetSceneParam<T>(string sceneName) where T : ShooterSceneParam, new()
    {
        ShooterSceneParam param;
        if (!sParams.TryGetValue(sceneName, out param))
        {
            param = new T();
            sParams[sceneName] = param;
        }
        return (T)param;
    }
}

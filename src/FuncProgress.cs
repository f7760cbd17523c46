using UnityEngine;

/// <summary>
/// Fills the sprite on its object with a value read every frame (a cool-down ring).
/// </summary>
public class FuncProgress : MonoBehaviour
{
    public FuncData<float> theData;

    UISprite sprite;

    void Update()
    {
        if (theData == null || theData.func == null)
        {
            return;
        }
        if (sprite == null)
        {
            sprite = GetComponent<UISprite>();
        }
        float value = Mathf.Clamp01(theData.func());
        if (sprite != null)
        {
            sprite.fillAmount = value;
        }
    }
}

using UnityEngine;

public class FuncProgress : MonoBehaviour
{
    public FuncData<float> theData;
}

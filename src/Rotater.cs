using UnityEngine;

public class Rotater : MonoBehaviour
{
    public bool start;
}

using UnityEngine;

public class Rpg : AbsGun
{
    public GameObject missile;
}

using UnityEngine;

public class SniperGun : AbsGun
{
    public GameObject laserLine;
}

/*
 * Key names that tasks use to store and read shared data through Get and Set.
 */
using UnityEngine;

public class TaskKey
{
    public static string OBJECT = "OBJECT";
    public static string ITEMS = "ITEMS";
    public static string POSITION = "POSITION";

    public static string HITS_IN_SPHERE = "HITS_IN_SPHERE";
}

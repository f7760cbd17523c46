/*
 * Writes an exception to the Unity console after an "[error]" prefix.
 */
using System;

namespace Dev
{
    public class Log
    {
        public static void E(Exception e)
        {
            UnityEngine.Debug.Log("[error] " + e);
        }
    }
}

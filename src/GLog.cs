/*
 * Static methods e, w and d take a message and do nothing with it.
 */
using UnityEngine;

public class GLog {
    public GLog()
    {

    }

    public static void e(string msg)
    {
    }

    public static void w(string msg)
    {
    }

    public static void d(string msg)
    {
    }
}

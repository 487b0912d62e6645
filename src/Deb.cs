/*
 * Static debug flags; pathFinding and cheatCodes read NoDebug only once, at static initialization.
 */
using UnityEngine;

public static class Deb
{
    public static bool NoDebug = true;

    public static bool pathFinding = true && !NoDebug;
    public static bool cheatCodes = true && !NoDebug;

	public static string Bullet = "";

}

/*
 * Coroutine step that yields once per frame until Unity's scaled game time passes a deadline.
 */
using System.Collections;

internal static class GameTimer
{
    static double gameTimeElapsed => UnityEngine.Time.time;
    public static IEnumerator Wait(double seconds)
    {
        var releaseTime = gameTimeElapsed + seconds;

        // Zero or negative seconds end at once without yielding.
        while (gameTimeElapsed < releaseTime)
        {
            yield return null;
        }
    }
}

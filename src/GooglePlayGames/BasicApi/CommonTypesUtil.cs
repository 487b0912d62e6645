namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Utility methods for the types in the
    /// Google Play common module.
    /// </summary>
    public class CommonTypesUtil
    {
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            // Treats only positive status values as success; zero and negatives count as failure.
            return status > 0;
        }
    }
}

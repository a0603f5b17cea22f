namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    /// <summary>
    /// The browsing errors, numbered as the server's error codes.
    /// </summary>
    public enum BrowsingError
    {
        NeedLogin = 1,
        PathNotFound = 2
    }
}

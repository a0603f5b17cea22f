namespace Assets.Scripts.Helpers.PathHelpers
{
    /// <summary>
    /// A folder to mount, with the account it is reached under.
    /// </summary>
    public class Folder
    {
        public string Path { get; set; }

        public string User { get; set; }

        public string CryptedPassword { get; set; }
    }
}

namespace Assets.Scripts.Business
{
    public class Credential
    {
        /// <summary>
        /// A shared folder of the device that its share list may not show.
        /// </summary>
        public string SharedFolder { get; set; }
    }
}

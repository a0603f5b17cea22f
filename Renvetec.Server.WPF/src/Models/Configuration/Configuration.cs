namespace Renvetec.Models.Configuration
{
    public class Configuration
    {
        public int Port { get; set; }

        /// <summary>
        /// The address of the Renvetec online services.
        /// </summary>
        public string ServicesUrl { get; set; }
    }
}

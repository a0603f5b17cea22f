/*
 * Declares the host that RenvetecController starts on the configured port and stops.
 */
namespace Renvetec.BusinessLayer.Api
{
    public interface IRenvetecAppHost
    {
        void Start(int port);

        void Stop();
    }
}

/*
 * Registers framework services with Ninject, with one logger shared by every ILog request and a
 * new WebRequestHelper for each IWebRequestHelper request.
 */
using Ninject.Modules;
using ServiceStack.Logging;
using Renvetec.Framework;

namespace Renvetec.Server.WPF.Modules
{
    public class FrameworkModule : NinjectModule
    {
        public override void Load()
        {
            Bind<ILog>().ToConstant(LogHelper.GetLogger());
            Bind<IWebRequestHelper>().To<WebRequestHelper>();
        }
    }
}

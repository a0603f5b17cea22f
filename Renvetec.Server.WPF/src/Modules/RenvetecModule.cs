/*
 * Wires the server's business interfaces to their local implementations in a Ninject module.
 * Bindings without a scope are transient, so each resolve creates a new object. Only the task and
 * scan managers are singletons, so every consumer shares one instance of each. The picture helper
 * is chosen once, when the module loads, depending on whether ImageMagick is available. The module
 * only declares bindings; a kernel must load it before any of these interfaces can be resolved.
 */
using Ninject.Modules;
using Renvetec.BusinessLayer;
using Renvetec.BusinessLayer.AnimatedBackgrounds;
using Renvetec.BusinessLayer.Api;
using Renvetec.BusinessLayer.BrowsingHelpers;
using Renvetec.BusinessLayer.Cache;
using Renvetec.BusinessLayer.Collections;
using Renvetec.BusinessLayer.Models.Nfo;
using Renvetec.BusinessLayer.Pictures;
using Renvetec.BusinessLayer.Scan;
using Renvetec.BusinessLayer.Scrap;
using Renvetec.BusinessLayer.Security;
using Renvetec.BusinessLayer.Smartphone;
using Renvetec.BusinessLayer.Soundtracks;
using Renvetec.BusinessLayer.Stats;
using Renvetec.BusinessLayer.Statistics_Nas;
using Renvetec.BusinessLayer.Tasks;
using Renvetec.Common;
using Renvetec.Common.Cache;
using Renvetec.Common.Cloud;
using Renvetec.Common.Core;
using Renvetec.Models.Configuration;
using Renvetec.Api;

namespace Renvetec.Server.WPF.Modules
{
    public class RenvetecModule : NinjectModule
    {
        public override void Load()
        {
            // The PathHelpers namespace is not imported, so both the interface and its
            // implementation are written out in full.
            Bind<Renvetec.BusinessLayer.PathHelpers.IPathHelper>().To<Renvetec.BusinessLayer.PathHelpers.PcPathHelper>();
            Bind<IBrowsingHelper>().To<WindowsBrowsingHelper>();

            
            //Cache
            Bind<IWebCache>().To<WebCache>();
            
            // IsLoaded is read only once, when this module loads. If it is true, ImageMagick
            // serves IPictureHelper; otherwise the Windows helper does. A later change to IsLoaded
            // does not rebind.
            if (ImageMagickPictureHelper.IsLoaded)
            {
                Bind<IPictureHelper>().To<ImageMagickPictureHelper>();
            }
            else
            {
                Bind<IPictureHelper>().To<WindowsPictureHelper>();
            }

            Bind<ICloudNasManager>().To<LocalNasManager>();
            Bind<IPictureManager>().To<LocalPictureManager>();
            Bind<ISoundtrackManager>().To<LocalSoundtrackManager>();
            Bind<IAnimatedBackgroundManager>().To<LocalAnimatedBackgroundManager>();
            Bind<ICollectionManager>().To<LocalCollectionManager>();
            
            Bind<ISecurityHelper>().To<LocalSecurityHelper>();
            Bind<IStatHelper>().To<LocalStatHelper>();
            Bind<IRequestPrivilegeHelper>().To<LocalRequestPrivilegeHelper>();
            
            Bind<Common.IRenvetecClient>().To<RenvetecClient>();
            Bind<IRenvetecAppHost>().To<RenvetecAppSelfHost>();
           
            Bind<IRenvetecService>().To<RenvetecService>();
            Bind<ISqlCacheRepository>().To<LocalSqlCacheRepository>();
            Bind<IVideoHashToScrapedIdRepository>().To<LocalVideoHashToScrapedIdRepository>();
            Bind<IVideoNameToScrapedIdRepository>().To<LocalVideoNameToScrapedIdRepository>();
            Bind<IVideoHashToTechnicalInfoRepository>().To<LocalVideoHashToTechnicalInfoRepository>();
            Bind<IVideoHashToSeasonEpisodeRepository>().To<LocalVideoHashToSeasonEpisodeRepository>();
            Bind<IVideoHashToTypeRepository>().To<LocalVideoHashToTypeRepository>();
            Bind<ICloudVideoIdToTitle>().To<LocalCloudVideoIdToTitle>();
            Bind<IScraperIdsRepository>().To<LocalScraperIdsRepository>();
            // Singleton scope means the kernel hands the same LocalTaskManager to every consumer,
            // unlike the transient bindings above.
            Bind<ITaskManager>().To<LocalTaskManager>().InSingletonScope();
            // Shared for the same reason: every consumer resolves one LocalScanManager.
            Bind<IScanManager>().To<LocalScanManager>().InSingletonScope();
            Bind<INfoFactory>().To<NfoFactory>();
            // RenvetecService is bound both as IRenvetecService and as ServiceStack.IService;
            // these two bindings give separate instances, not a shared one.
            Bind<ServiceStack.IService>().To<RenvetecService>();

        }
    }
}

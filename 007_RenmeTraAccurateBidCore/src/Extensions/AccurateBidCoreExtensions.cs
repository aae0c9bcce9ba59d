using System;
using System.Linq;
using System.Reflection;
using RenmeTra.AccurateBid.Core.Contracts;
using RenmeTra.AccurateBid.Core.Entities;
using RenmeTra.AccurateBid.Core.Helpers;
using RenmeTra.AccurateBid.Core.Services;
using Prism.Ioc;

namespace RenmeTra.AccurateBid.Core.Extensions
{
    /// <summary>
    /// 标书检查服务的注册（TBContext、IEventAggregator、IMsgBoxService 由主程序注册）
    /// </summary>
    public static class AccurateBidCoreExtensions
    {
        public static void AddAccurateBidCore(this IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<ICheckBSManage, CheckBSManage>();
            containerRegistry.RegisterSingleton<CheckBSManage>();
            // One check run keeps its CheckInfo in the service, so every view of the run shares one instance.
            containerRegistry.RegisterSingleton<ICheckBSServiceNew, CheckBSServiceNew>();
            containerRegistry.Register<ICheckFileChooseService, CheckFileChooseService>();
            containerRegistry.Register<IImportExcel, ImportExcel>();
            // Each check module under its CheckBS name + "BS"; one instance per module, since a module keeps what
            // DoCheck found for the later GetResult/GetDetailData calls.
            foreach (Type type in GetTypes().Where(t => !t.IsAbstract && typeof(ICheckBSBase).IsAssignableFrom(t)))
            {
                CheckBSAttribute attribute = type.GetCustomAttribute<CheckBSAttribute>();
                if (attribute != null)
                {
                    containerRegistry.RegisterSingleton(typeof(ICheckBSBase), type, attribute.Name + "BS");
                }
            }
        }

        /// <summary>
        /// The assembly's types; where the WPF converter cannot load (no WPF on the machine) the others still count.
        /// </summary>
        private static Type[] GetTypes()
        {
            try
            {
                return typeof(AccurateBidCoreExtensions).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null).ToArray();
            }
        }
    }
}

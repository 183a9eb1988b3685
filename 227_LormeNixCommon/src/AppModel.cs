/*
 * Holds the single application model for the process: the first registration stores it and
 * subscribes a handler to IdMapper change events, and any later registration throws.
 */
using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common
{
    public class AppModel
    {
        static AppModelBase _instance;
        
        public static void RegisterAppModel(AppModelBase appModel, EventHandler<IdMapperChangedEventArgs> eventHandler)
        {
            if (_instance == null)
            {
                _instance = appModel;
                IdMapper.Instance.IdMapperChanged += eventHandler;
            }
            else
            {
                throw new Exception("Application Model can only be registered once!! ");
            }
        }
        
        public static void RegisterAppModel(AppModelBase appModel)
        {
            // Without an explicit handler, the model's own Instance_IdMapperChanged is subscribed.
            RegisterAppModel(appModel, appModel.Instance_IdMapperChanged);
        }

        public static AppModelBase Instance { get { return _instance; } }
    }
}

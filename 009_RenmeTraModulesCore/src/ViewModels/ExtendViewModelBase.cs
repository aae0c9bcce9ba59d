/*
 * Base view model that resolves the message-box, logging and event-aggregator services from the
 * Prism container once, in the constructor. Its helpers only publish events for a loading
 * animation, a mask layer and a progress bar; they render nothing themselves. The two progress
 * helpers publish through the WPF dispatcher, while the loading and mask helpers publish on the
 * calling thread.
 */
using Prism.Events;
using Prism.Ioc;
using RenmeTra.Modules.Core.Contracts;
using RenmeTra.Modules.Core.Events;
using RenmeTra.Skin.Contracts;
using System.Windows;

namespace RenmeTra.Modules.Core.ViewModels
{
    public class ExtendViewModelBase : ViewModelBase
    {
        public readonly IEventAggregator _aggregator;

        /// <summary>
        /// All three services must be registered before any derived view model is constructed.
        /// </summary>
        public ExtendViewModelBase(IContainerProvider containerProvider)
        {
            MsgBox = containerProvider.Resolve<IMsgBoxService>();
            Log = containerProvider.Resolve<ILogService>();
            _aggregator = containerProvider.Resolve<IEventAggregator>();
        }

        public IMsgBoxService MsgBox { get; }

        public ILogService Log { get; }

        /// <summary>
        /// 显示加载动画
        /// </summary>
        public void ShowLoading(bool IsShow)
        {
            // Unlike the progress helpers, this publishes on the caller's thread without going
            // through the dispatcher.
            _aggregator.GetEvent<ShowLoadingEvent>().Publish(new ShowLoadingModel()
            {
                IsShow = IsShow
            });
        }

        /// <summary>
        /// 显示遮罩层
        /// </summary>
        public void ShowMaskLayer(bool IsShow)
        {
            _aggregator.GetEvent<ShowMaskLayerEvent>().Publish(new ShowMaskLayerModel()
            {
                IsShow = IsShow
            });
        }

        /// <summary>
        /// 初始化进度条
        /// </summary>
        public void InitProgressBar(string message, int percentage)
        {
            // Invoke is synchronous, so the caller waits until the UI thread has published;
            // percentage is passed through without range checks.
            Application.Current.Dispatcher.Invoke(() =>
            {
                _aggregator.GetEvent<InitProgressBarEvent>().Publish(new InitProgressBarModel()
                {
                    Message = message,
                    Percentage = percentage
                });
            });
        }

        /// <summary>
        /// 执行进度条
        /// </summary>
        public void DoProgress(string message, int percentage)
        {
            // Sends DoProgressEvent rather than InitProgressBarEvent, again blocking until the UI
            // thread has published it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                _aggregator.GetEvent<DoProgressEvent>().Publish(new DoProgressModel()
                {
                    Message = message,
                    Percentage = percentage
                });
            });
        }
    }
}

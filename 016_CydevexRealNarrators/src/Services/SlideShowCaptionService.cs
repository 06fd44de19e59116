/*
 * Creates one caption window for each slide show context and ties its lifetime to that context's
 * events. ShowCaption passes a window handle, which the watcher starts following before the view
 * is shown. CloseCaption unsubscribes both handlers, sets CanClose and closes the view. The view's
 * Closed event then disposes the view model and the watcher. The local functions capture this
 * call's own view, view model and watcher, so several slide shows do not share state.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using NLog;
using Cydevex.RealNarrators.Presenting;
using Cydevex.RealNarrators.Presenting.RealTime;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.ViewModels;
using Cydevex.RealNarrators.Views;
using Cydevex.RealNarrators.Watcher;

namespace Cydevex.RealNarrators.Services
{
    internal class SlideShowCaptionService : ISlideShowCaptionService
    {
        private readonly MainView _mainView;
        private readonly ICaptionSettings _captionSettings;
        private readonly IRealTimeSlideShowSettings _realTimeSlideShowSettings;

        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public SlideShowCaptionService(MainView mainView, ICaptionSettings captionSettings,
            IRealTimeSlideShowSettings realTimeSlideShowSettings)
        {
            _mainView = mainView;
            _captionSettings = captionSettings;
            _realTimeSlideShowSettings = realTimeSlideShowSettings;
        }

        public async Task ShowCaption(ISlideShowContext ctx)
        {
            // The window is built on the main view's dispatcher thread. The returned task
            // completes once the window is created, not when it is shown.
            await _mainView.Dispatcher.InvokeAsync(() => { ShowCaptionCore(ctx); });
        }


        private void ShowCaptionCore(ISlideShowContext context)
        {
            var ww = new WindowWatcher();
            var view = new CaptionView();
            var viewModel = new CaptionViewModel(_captionSettings, _realTimeSlideShowSettings, ww, context);

            view.DataContext = viewModel;
            context.ShowCaption += OnShowCaption;
            context.CloseCaption += OnCloseCaption;
            view.Closed += OnViewClosed;

            void OnShowCaption(object sender, IntPtr args)
            {
                // The event may be raised from another thread, so both the watch and the Show call
                // are marshalled to the view's dispatcher.
                view.Dispatcher.Invoke(() =>
                {
                    ww.WatchWindow(args);
                    view.Show();
                });
            }

            void OnCloseCaption(object sender, EventArgs args)
            {
                // Unsubscribing first keeps a late ShowCaption from reopening a view that is
                // closing.
                context.ShowCaption -= OnShowCaption;
                context.CloseCaption -= OnCloseCaption;
                view.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        // CanClose is set before Close is called. Any exception from closing is
                        // logged and not passed back to whatever raised CloseCaption.
                        viewModel.CanClose.Value = true;
                        view.Close();
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex);
                    }
                });
            }

            void OnViewClosed(object sender, EventArgs e)
            {
                if (sender is CaptionView captionView)
                {
                    // DataContext is cleared before the view model is disposed, and the handler
                    // detaches itself so a closed view is not handled twice.
                    captionView.Closed -= OnViewClosed;
                    var dataContext = captionView.DataContext;
                    captionView.DataContext = null;
                    if (dataContext is IDisposable disposable)
                    {
                        disposable.Dispose();
                    }

                    ww?.Dispose();
                }
            }
        }
    }
}

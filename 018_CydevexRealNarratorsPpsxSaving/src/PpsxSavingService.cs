/*
 * Turns a narrated file into a PPSX. Narration is embedded into a presentation in a temporary
 * folder, the slide show is configured from the settings, and the result is saved to the
 * destination. The two public entry points differ only in the password, and both return a result
 * value for every exception instead of throwing. Each save runs four stages in a fixed order
 * (working folder, embedding, configuration, saving) and reports each stage as it starts. Disposal
 * removes the temporary files even when a stage throws.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using NLog;
using Cydevex.RealNarrators.Core;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Files;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.PptApp;
using Cydevex.RealNarrators.PptApp.Context;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.PptApp.Export;
using Cydevex.RealNarrators.SlideEditing;

namespace Cydevex.RealNarrators.PpsxSaving
{
    /// <summary>
    /// All fields are readonly and set by the constructor, so each save call builds its own request
    /// and presentation.
    /// </summary>
    public class PpsxSavingService
    {
        [NotNull] private readonly PptApplication _pptApplication;
        [NotNull] private readonly EmbedService _embedService;
        [NotNull] private readonly ICaptionSettings _captionSettings;
        [NotNull] private readonly ILogger _logger;

        public PpsxSavingService([NotNull] PptApplication pptApplication, [NotNull] EmbedService embedService, [NotNull] ICaptionSettings captionSettings, [NotNull] ILogger logger)
        {
            _pptApplication = pptApplication;
            _embedService = embedService;
            _captionSettings = captionSettings;
            _logger = logger;
        }

        public async Task<PpsxSaveResult> SavePpsx(PpsxSaveRequest ppsxSaveRequest, IProgress<ProgressData> progress, CancellationToken token)
        {
            try
            {
                // A null file surfaces as ArgumentNullException and returns Error, while a null
                // destination is thrown as OperationCanceledException and so returns Cancel.
                await SavePpsx(ppsxSaveRequest.File, ppsxSaveRequest.Destination, ppsxSaveRequest.PpsxSaveSettings, progress, token).ConfigureAwait(false);
                return PpsxSaveResult.Ok;
            }
            catch (TaskCanceledException e)
            {
                _logger.Debug(e);
                return PpsxSaveResult.Cancel;
            }
            catch (OperationCanceledException e)
            {
                _logger.Debug(e);
                return PpsxSaveResult.Cancel;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return PpsxSaveResult.Error;
            }
        }

        public async Task<PpsxSaveResult> SavePpsxPass(PpsxWithPasswordSaveRequest passwordSaveRequest, IProgress<ProgressData> progress, CancellationToken token)
        {
            using (new CancellationTokenSource())
            {
                try
                {
                    // Uses the same result mapping as SavePpsx; a blank password is thrown as
                    // ArgumentNullException and therefore returns Error.
                    await SavePpsxWithPass(passwordSaveRequest.File, passwordSaveRequest.Destination, passwordSaveRequest.Password, passwordSaveRequest.PpsxSaveSettings, progress, token).ConfigureAwait(false);
                    return PpsxSaveResult.Ok;
                }
                catch (TaskCanceledException e)
                {
                    _logger.Debug(e);
                    return PpsxSaveResult.Cancel;
                }
                catch (OperationCanceledException e)
                {
                    _logger.Debug(e);
                    return PpsxSaveResult.Cancel;
                }
                catch (Exception e)
                {
                    _logger.Error(e);
                    return PpsxSaveResult.Error;
                }
            }
        }

        /// <summary>
        /// The file and destination may be null because the checks below choose the outcome
        /// category; settings must not be null, since Config reads them without a check.
        /// </summary>
        private async Task SavePpsx([CanBeNull] RnFile file, [CanBeNull] FileInfo destination, [NotNull] IPpsxSaveSettings settings, IProgress<ProgressData> progress, CancellationToken sToken)
        {
            if (file == null)
            {
                _logger.Trace("No souce file.");
                throw new ArgumentNullException();
            }

            if (destination == null)
            {
                _logger.Trace("No Dest path.");
                throw new OperationCanceledException();
            }

            // Checked once after validation, so a token that is already cancelled does no work,
            // not even creating the folder.
            sToken.ThrowIfCancellationRequested();

            // Registers four progress stages in the order they run. Each Advance below selects one
            // stage by its handle, and that stage's start is reported at 0.
            var ready = new ProgressDataHelper().Append(out var dir).Append(out var embed).Append(out var set).Append(out var save);

            progress.FixProgress(ready.Advance(dir)).Report(0d, "作業フォルダ作成");
            // The working folder is created for the destination path and deleted when this block
            // exits, whether the save succeeded or threw.
            using (var temp = new AutoDeleteDirectory(DirectoryService.TempDirectory.CreateDirectoryFor(destination.FullName, true)))
            {
                progress.FixProgress(ready.Advance(embed)).Report(0d, "ナレーション埋め込み");
                EmbedResult embedded = await Embed(file, temp.DirectoryInfo, sToken).ConfigureAwait(false);
                // Disposal runs in reverse order: the presentation is disposed first, then the
                // embedded copy is deleted, then the folder.
                using (new AutoDeleteFile(embedded.Path.AsFileInfo()))
                using (var ppt = new PptPresentation(embedded.Path, _pptApplication))
                {
                    // Checked between stages, so a cancel request stops the run before the next
                    // stage begins.
                    sToken.ThrowIfCancellationRequested();

                    progress.FixProgress(ready.Advance(set)).Report(0d, "スライドショー設定");
                    // Duration is converted to float seconds: a file of 1 minute 30.5 seconds
                    // gives 90.5f.
                    Config(ppt, (float)file.Duration.TotalSeconds, embedded, settings);
                    sToken.ThrowIfCancellationRequested();

                    progress.FixProgress(ready.Advance(save)).Report(0d, "保存");
                    PpsxCreator.SavePpsx(ppt, destination.FullName, sToken);
                    _logger.Trace($"PPSX saved to {destination.FullName}.");

                    ppt.Close();
                }
            }
        }

        /// <summary>
        /// Mirrors SavePpsx step for step, adding a password check and passing the password to the
        /// final save.
        /// </summary>
        private async Task SavePpsxWithPass([CanBeNull] RnFile file, [CanBeNull] FileInfo destination, [NotNull] string password, [NotNull] IPpsxSaveSettings settings, IProgress<ProgressData> progress, CancellationToken sToken)
        {
            if (file == null)
            {
                _logger.Trace("No souce file.");
                throw new ArgumentNullException();
            }

            if (destination == null)
            {
                _logger.Trace("No Dest path.");
                throw new OperationCanceledException();
            }

            // Empty or whitespace-only passwords are rejected before any folder is created.
            if (password.IsNullOrWhiteSpace())
            {
                _logger.Trace("No Password.");
                throw new ArgumentNullException();
            }

            sToken.ThrowIfCancellationRequested();

            var ready = new ProgressDataHelper().Append(out var dir).Append(out var embed).Append(out var set).Append(out var save);

            progress.FixProgress(ready.Advance(dir)).Report(0d, "作業フォルダ作成");
            using (var temp = new AutoDeleteDirectory(DirectoryService.TempDirectory.CreateDirectoryFor(destination.FullName, true)))
            {
                progress.FixProgress(ready.Advance(embed)).Report(0d, "ナレーション埋め込み");
                EmbedResult embedded = await Embed(file, temp.DirectoryInfo, sToken).ConfigureAwait(false);
                using (new AutoDeleteFile(embedded.Path.AsFileInfo()))
                using (var ppt = new PptPresentation(embedded.Path, _pptApplication))
                {
                    sToken.ThrowIfCancellationRequested();

                    progress.FixProgress(ready.Advance(set)).Report(0d, "スライドショー設定");
                    Config(ppt, (float)file.Duration.TotalSeconds, embedded, settings);
                    sToken.ThrowIfCancellationRequested();

                    progress.FixProgress(ready.Advance(save)).Report(0d, "保存");
                    PpsxCreator.SavePpsx(ppt, destination.FullName, password, sToken);
                    _logger.Trace($"PPSX saved to {destination.FullName}.");

                    ppt.Close();
                }
            }
        }

        /// <summary>
        /// Requests narration and captions for every slide of the file, with default fake-narration
        /// and BGM options and AAC noise suppression disabled. The working folder receives the
        /// output. The result carries the output path and the slide ids that Config uses.
        /// </summary>
        private async Task<EmbedResult> Embed(RnFile file, System.IO.DirectoryInfo workingDirectory, CancellationToken sToken)
        {
            var request = new EmbedRequest(
                    slideRange: RnSlideRange.All(file),
                    captionSettings: _captionSettings,
                    workingDirectory: workingDirectory,
                    skipCaption: false,
                    fakeNarrationOption: default(FakeNarrationOption),
                    bgmEmbedOption: default(BgmEmbedOption),
                    enableAacAntiNoise: false,
                    aacAntiNoiseFactor: 10);

            EmbedResult edited = await _embedService.Edit(request, sToken).ConfigureAwait(false);
            _logger.Trace($"Embed end. result = {edited}");
            return edited;
        }

        /// <summary>
        /// Every branch sets the show type first; the trigger override then decides how the
        /// embedded slides advance.
        /// </summary>
        private void Config(PptPresentation ppt, float durationSeconds, EmbedResult embedded, IPpsxSaveSettings settings)
        {
            PresentationEditor editor = ppt.GetPresentationEditor();

            switch (settings.EffectTriggerOverride)
            {
                // Transitions on the embedded slides advance on click, and the show is put in
                // manual advance mode.
                case EffectTriggerOverride.Manual:
                    editor.SetSlideShowType(settings.SlideShowType);
                    editor.SetSlidesTransitionManualAdvanceMode(embedded.GetEmbedSlideIds());
                    editor.SetControlMode(true);
                    editor.SetManualAdvanceMode();
                    break;
                // Embedded slides get timed transitions using the file's total duration, all their
                // effects start after the previous one, and the show advances by timings.
                case EffectTriggerOverride.Automation:
                    editor.SetSlideShowType(settings.SlideShowType);
                    editor.SetSlidesTransitionTimingAdvanceMode(embedded.GetEmbedSlideIds(), durationSeconds);
                    editor.SetSlidesAllEffectsAfterPreviouseMode(embedded.GetEmbedSlideIds());
                    editor.SetTimingAdvanceMode();
                    break;

                // None, and any undefined value, leave the triggers and transitions as embedding
                // produced them.
                case EffectTriggerOverride.None:
                default:
                    editor.SetSlideShowType(settings.SlideShowType);
                    break;
            }

            // This result is present only when embedding added a BGM slide; that slide is marked
            // as the BGM slide before the range is set.
            if (embedded.FileBgmSlideEmbedResult != null)
            {
                ppt.GetSlideEditor(embedded.FileBgmSlideEmbedResult.BgmSlideId).SetBgmSlide();
            }

            // Restricts the show to the BGM slide plus the embedded slides.
            editor.SetSlideRange(embedded.GetBgmAndEmbedSlideIds());

            // Looping is applied in every mode, regardless of the trigger override.
            editor.SetSlideShowLoop(settings.Loop);
        }
    }
}

/*
 * Translates a presentation file's slide notes and, optionally, its shape, graphic frame and group
 * shape texts, and writes the results into a copy of that file. Save is the public entry point: it
 * runs SaveTranslation and turns its outcome into Ok, Cancel or Error. SaveTranslation reads all
 * slide data from the input first, then starts one TranslateSlide task per slide without awaiting
 * each one. While those tasks run, it copies the input to the output path, then awaits them all
 * and hands the results to the private Save overload, which edits the copy. Progress is reported
 * across five slots in that order.
 */
namespace Cydevex.RealNarrators.TranslationSaving
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using NLog;
    using Reactive.Bindings.Notifiers;
    using Cydevex.RealNarrators.Notification;
    using Cydevex.RealNarrators.PPTX;
    using Cydevex.RealNarrators.Translation;
    using Cydevex.RealNarrators.Translation.Azure;
    using Unity;

    /// <summary>
    /// 翻訳保存サービス
    /// </summary>
    public class TranslationSavingService : IDisposable
    {
        /// <summary>翻訳言語リストインターフェース</summary>
        private readonly ITranslationLanguages _translationLanguages;

        /// <summary>翻訳インターフェース</summary>
        private readonly ITranslator _translator;

        /// <summary>ロガー</summary>
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Azure設定情報
        /// </summary>
        private readonly IAzureSettings _azureSettings;

        /// <summary>Gets の処理中通知</summary>
        public BusyNotifier BusyNotifier { get; } = new BusyNotifier();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="translationLanguages">翻訳言語リストインターフェース</param>
        /// <param name="translator">翻訳インターフェース</param>
        /// <param name="azureSettings">Azure設定情報</param>
        [InjectionConstructor]
        public TranslationSavingService(
            ITranslationLanguages translationLanguages, ITranslator translator, IAzureSettings azureSettings)
        {
            this._translationLanguages = translationLanguages;
            this._translator = translator;
            // The same settings object is passed into every translator call made by this service.
            this._azureSettings = azureSettings;
        }

        /// <inheritdoc cref="IDisposable"/>
        public void Dispose()
        {
        }

        /// <summary>
        /// 翻訳保存を行います
        /// </summary>
        /// <param name="savingInfo">翻訳情報</param>
        /// <param name="progress">プログレスタイプ</param>
        /// <param name="token">キャンセル用トークン</param>
        /// <returns>保存結果</returns>
        public async Task<TranslationSaveResult> Save(
            TranslationSavingInfo savingInfo, IProgress<ProgressData> progress, CancellationToken token)
        {
            // Exceptions from SaveTranslation never escape this method; each one is logged and
            // mapped to a result value.
            try
            {
                // ConfigureAwait(false) lets the rest of the work continue without returning to
                // the caller's synchronization context.
                await this.SaveTranslation(savingInfo, progress, token).ConfigureAwait(false);
                return TranslationSaveResult.Ok;
            }
            catch (TaskCanceledException exception)
            {
                // キャンセル
                this._logger.Debug(exception);
                // TaskCanceledException derives from OperationCanceledException, so it has to be
                // caught first for this to compile; both clauses give the same result.
                return TranslationSaveResult.Cancel;
            }
            catch (OperationCanceledException exception)
            {
                // キャンセル
                this._logger.Debug(exception);
                // This also covers the ThrowIfCancellationRequested calls throughout this class.
                return TranslationSaveResult.Cancel;
            }
            catch (Exception ex)
            {
                // Any other failure ends up here, such as a null savingInfo, a missing input file
                // or a translator error.
                this._logger.Error(ex);
                // The output file may already have been copied or partly edited when Error is
                // returned.
                return TranslationSaveResult.Error;
            }
        }

        /// <summary>
        /// 保存を行う
        /// </summary>
        /// <param name="savingInfo">翻訳情報</param>
        /// <param name="progress">プログレスタイプ</param>
        /// <param name="token">キャンセル用トークン</param>
        /// <returns>タスク</returns>
        private async Task SaveTranslation(
            TranslationSavingInfo savingInfo, IProgress<ProgressData> progress, CancellationToken token)
        {
            // Save turns this ArgumentNullException into TranslationSaveResult.Error.
            if (savingInfo == null)
            {
                throw new ArgumentNullException();
            }

            // Cancellation is checked before anything is read, copied or reported.
            token.ThrowIfCancellationRequested();
            // Five progress slots are set up in the order the steps run below, and each step
            // advances to its own slot.
            var prog = new ProgressDataHelper()
                .Append(out var progPre)             // 読み込み
                .Append(10, out var progTranslate)   // スライド翻訳
                .Append(out var progCopy)            // 出力ファイルコピー
                .Append(out var progWaitTransrate)   // 翻訳待ち
                .Append(out var progTrans);          // 翻訳ファイル保存
            //// ファイル読み込み
            progress.FixProgress(prog.Advance(progPre)).Report(0, "ファイル読み込み " + savingInfo.InputFile);
            // The input file is read completely and closed before the copy below touches it.
            var translationSources = this.GetTranslationSource(savingInfo.InputFile, token);

            // The slide-translation slot is resized to the number of slides, because the loop
            // below advances it once per slide. With 3 slides it is advanced three times.
            prog.ResizeSlot(progTranslate, translationSources.Count);
            // Tasks are added in slide order, so the array from WhenAll keeps that same order.
            var tasks = new List<Task<SlideInfo>>();

            // Pairs each slide with its zero-based position. Messages show it as i + 1, so the
            // first slide is reported as slide 1.
            foreach (var (x, i) in translationSources.Select((x, i) => (x, i)))
            {
                // スライド翻訳開始
                var rp2 = progress.FixProgress(prog.Advance(progTranslate));
                rp2.Report(0, $"スライド{i + 1}翻訳開始");
                // Each task is started but not awaited here, so the translator calls for different
                // slides may overlap with each other and with the file copy.
                tasks.Add(this.TranslateSlide(i, x, savingInfo, rp2, token));
            }

            progress.FixProgress(prog.Advance(progCopy)).Report(
                0, $"出力ファイルコピー {savingInfo.InputFile} --> {savingInfo.OutputFile}");
            // Overwrites any existing output file. The input itself is never edited, only this
            // copy.
            File.Copy(savingInfo.InputFile, savingInfo.OutputFile, true);

            //// 翻訳終了待ち
            var ary = await Task.WhenAll(tasks).ConfigureAwait(false);

            //// スライド翻訳完了
            var rp = progress.FixProgress(prog.Advance(progWaitTransrate));
            // If any slide task was cancelled or failed, awaiting WhenAll has already thrown
            // before this point.
            token.ThrowIfCancellationRequested();
            rp.Report(0, $"スライド翻訳完了");

            //// 翻訳ファイル書き込み
            var rp3 = progress.FixProgress(prog.Advance(progTrans));
            rp3.Report(0, $"翻訳データ書き込み開始");
            // This calls the private synchronous overload, chosen by its SlideInfo[] parameter,
            // not the public async Save.
            this.Save(savingInfo, ary, token);

            //// 出力ファイル出力完了
            rp3.Report(0, $"ファイル翻訳完了 {savingInfo.OutputFile}");
        }

        #region 入力

        /// <summary>
        /// ソースファイルから情報を取得する
        /// </summary>
        /// <param name="file">ファイル</param>
        /// <param name="token">キャンセル用トークン</param>
        /// <returns>スライド情報</returns>
        private IList<SlideInfo> GetTranslationSource(string file, CancellationToken token)
        {
            // Cancellation is checked before the file is opened.
            token.ThrowIfCancellationRequested();

            // ToList runs inside the using block, so every slide's data is gathered before the
            // presentation is disposed.
            using (var pres = Pptx.OpenRead(file))
            {
                return Pptx.GetSlideInfo(pres).ToList();
            }
        }

        #endregion

        #region 翻訳

        /// <summary>
        /// スライドを翻訳する
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="slideInfo">スライド情報</param>
        /// <param name="savingInfo">翻訳情報</param>
        /// <param name="rp2">Progress</param>
        /// <param name="cancellationToken">キャンセル用トークン</param>
        /// <returns>スライド情報</returns>
        private async Task<SlideInfo> TranslateSlide(
            int index, SlideInfo slideInfo, TranslationSavingInfo savingInfo, IProgress<ProgressData> rp2, CancellationToken cancellationToken)
        {
            // ノート翻訳
            var translatedNote = await this.TranslateNote(slideInfo.SlideNote, savingInfo, cancellationToken).ConfigureAwait(false);

            // 図形
            var translatedShapes = await this.TranslateShapes(slideInfo.SlideShapes, savingInfo, cancellationToken).ConfigureAwait(false);
            // The note, shapes, graphic frames and group shapes of one slide are translated one
            // after another, each awaited before the next starts.
            var translatedGraphicFrames = await this.TranslateGraphicFrames(slideInfo.GraphicFrames, savingInfo, cancellationToken).ConfigureAwait(false);
            // Group shapes are handled last and may themselves contain shapes and frames.
            var translatedGroupShapes = await this.TranslateGroupShapes(slideInfo.GroupShapes, savingInfo, cancellationToken).ConfigureAwait(false);

            // スライド翻訳完了
            rp2.Report(0, $"スライド{index + 1}翻訳完了");

            // 翻訳済みスライド情報を返す
            return new SlideInfo(slideInfo.SlideId, translatedNote, translatedShapes, translatedGraphicFrames, translatedGroupShapes);
        }

        /// <summary>
        /// ノートを翻訳する
        /// </summary>
        /// <param name="slideNote">スライドノート情報</param>
        /// <param name="savingInfo">翻訳情報</param>
        /// <param name="token">キャンセル用トークン</param>
        /// <returns>スライドノート情報</returns>
        private async Task<SlideNote> TranslateNote(
            SlideNote slideNote, TranslationSavingInfo savingInfo, CancellationToken token)
        {
            // The note is translated whether or not TranslateShape is set. The token is not passed
            // to the translator, so cancellation is noticed only after the call returns.
            var tran = await this._translator.TranslateAutoAsync(
                                 slideNote.Note, savingInfo.FromLanguage, savingInfo.ToLanguage, this._azureSettings)
                              .ConfigureAwait(false);
            token.ThrowIfCancellationRequested();
            // The original SlideId is kept so the result can be matched back to its slide when
            // writing.
            return new SlideNote(slideNote.SlideId, tran);
        }

        /// <summary>
        /// シェイプを翻訳する
        /// </summary>
        /// <param name="slideShapes">スライド一括シェイプ情報</param>
        /// <param name="savingInfo">翻訳情報</param>
        /// <param name="token">キャンセル用トークン</param>
        /// <returns>スライド一括シェイプ情報</returns>
        private async Task<List<SlideShape>> TranslateShapes(
            IReadOnlyList<SlideShape> slideShapes, TranslationSavingInfo savingInfo, CancellationToken token)
        {
            // If TranslateShape is false, an empty list is returned and no shape text is
            // translated.
            var shapes = new List<SlideShape>();
            if (savingInfo.TranslateShape)
            {
                // Shapes are translated one at a time, so the output list keeps the input order.
                foreach (var slideShape in slideShapes)
                {
                    var shape = await this.TranslateShape(slideShape, savingInfo, token).ConfigureAwait(false);
                    shapes.Add(shape);
                }
            }
            return shapes;
        }

        /// <summary>
        /// シェイプを翻訳する
        /// </summary>
        /// <param name="slideShape">スライドシェイプ情報</param>
        /// <param name="savingInfo">翻訳情報</param>
        /// <param name="token">キャンセル用トークン</param>
        /// <returns>スライドシェイプ情報</returns>
        private async Task<SlideShape> TranslateShape(
            SlideShape slideShape, TranslationSavingInfo savingInfo, CancellationToken token)
        {
            // Texts are translated in order, one call per string, and cancellation is checked
            // after each call. A shape with two texts gives a list of two translations in the same
            // positions.
            var transratedTexts = new List<string>();
            foreach (var text in slideShape.Texts)
            {
                var tran = await this._translator.TranslateAutoAsync(
                                   text, savingInfo.FromLanguage, savingInfo.ToLanguage, this._azureSettings)
                               .ConfigureAwait(false);
                transratedTexts.Add(tran);
                token.ThrowIfCancellationRequested();
            }

            // Keeping the shape Id lets the editor find the matching shape in the output file.
            return new SlideShape(slideShape.Id, transratedTexts);
        }

        /// <summary>
        /// グラフィックフレームを翻訳する
        /// </summary>
        /// <param name="graphicFrames">グラフィックフレーム情報</param>
        /// <param name="savingInfo">翻訳情報</param>
        /// <param name="token">キャンセル用トークン</param>
        /// <returns>グラフィックフレーム情報</returns>
        private async Task<List<SlideGraphicFrame>> TranslateGraphicFrames(
            IReadOnlyList<SlideGraphicFrame> graphicFrames,
            TranslationSavingInfo savingInfo,
            CancellationToken token)
        {
            // As with shapes, an empty list comes back when TranslateShape is false.
            var shapes = new List<SlideGraphicFrame>();
            if (savingInfo.TranslateShape)
            {
                foreach (var x in graphicFrames)
                {
                    var shape = await this.TranslateGraphicFrame(x, savingInfo, token).ConfigureAwait(false);
                    shapes.Add(shape);
                }
            }
            return shapes;
        }

        /// <summary>
        /// グラフィックフレームを翻訳する
        /// </summary>
        /// <param name="graphicFrame">グラフィックフレーム情報</param>
        /// <param name="savingInfo">翻訳情報</param>
        /// <param name="token">キャンセル用トークン</param>
        /// <returns>グラフィックフレーム情報</returns>
        private async Task<SlideGraphicFrame> TranslateGraphicFrame(
            SlideGraphicFrame graphicFrame, TranslationSavingInfo savingInfo, CancellationToken token)
        {
            // Each text is translated in order, and cancellation is checked after each call.
            var transratedTexts = new List<string>();
            foreach (var text in graphicFrame.Texts)
            {
                var tran = await this._translator.TranslateAutoAsync(
                                   text, savingInfo.FromLanguage, savingInfo.ToLanguage, this._azureSettings)
                               .ConfigureAwait(false);
                transratedTexts.Add(tran);
                token.ThrowIfCancellationRequested();
            }

            // The frame Id is kept so the result can be written back to the same frame.
            return new SlideGraphicFrame(graphicFrame.Id, transratedTexts);
        }

        /// <summary>
        /// グループシェイプを翻訳する
        /// </summary>
        /// <param name="groupShapes">グループシェイプ情報</param>
        /// <param name="savingInfo">翻訳情報</param>
        /// <param name="token">キャンセル用トークン</param>
        /// <returns>グループシェイプ情報</returns>
        private async Task<List<SlideGroupShape>> TranslateGroupShapes(
            IReadOnlyList<SlideGroupShape> groupShapes,
            TranslationSavingInfo savingInfo,
            CancellationToken token)
        {
            // Returns an empty list when TranslateShape is false; otherwise one translated group
            // per input group, in order.
            var shapes = new List<SlideGroupShape>();
            if (savingInfo.TranslateShape)
            {
                foreach (var x in groupShapes)
                {
                    var shape = await this.TranslateGroupShape(x, savingInfo, token).ConfigureAwait(false);
                    shapes.Add(shape);
                }
            }
            return shapes;
        }

        /// <summary>
        /// グループシェイプを翻訳する
        /// </summary>
        /// <param name="groupShapes">グループシェイプ情報</param>
        /// <param name="savingInfo">翻訳情報</param>
        /// <param name="token">キャンセル用トークン</param>
        /// <returns>グループシェイプ情報</returns>
        private async Task<SlideGroupShape> TranslateGroupShape(
            SlideGroupShape groupShapes, TranslationSavingInfo savingInfo, CancellationToken token)
        {
            // The three lists mirror the group's contents: plain shapes, graphic frames and nested
            // groups.
            var innerShapes = new List<SlideShape>();
            var innerFrames = new List<SlideGraphicFrame>();
            var innerGroupShapes = new List<SlideGroupShape>();
            if (savingInfo.TranslateShape)
            {
                foreach (var x in groupShapes.InnerShapes)
                {
                    var shape = await this.TranslateShape(x, savingInfo, token).ConfigureAwait(false);
                    innerShapes.Add(shape);
                }

                foreach (var x in groupShapes.InnerGraphicFrames)
                {
                    var shape = await this.TranslateGraphicFrame(x, savingInfo, token).ConfigureAwait(false);
                    innerFrames.Add(shape);
                }

                foreach (var x in groupShapes.InnerGroupShapes)
                {
                    // Nested groups are handled recursively, so the result has the same nesting
                    // depth as the input.
                    var shape = await this.TranslateGroupShape(x, savingInfo, token).ConfigureAwait(false);
                    innerGroupShapes.Add(shape);
                }
            }

            // The group Id is kept so the editor can find this group again.
            return new SlideGroupShape(groupShapes.Id, innerShapes, innerFrames, innerGroupShapes);
        }

        #endregion

        #region 出力

        /// <summary>
        /// 翻訳情報を書き込む
        /// </summary>
        /// <param name="savingInfo">保存情報</param>
        /// <param name="translated">翻訳情報</param>
        /// <param name="token">キャンセル用トークン</param>
        private void Save(TranslationSavingInfo savingInfo, SlideInfo[] translated, CancellationToken token)
        {
            // Opens the copy made earlier, not the input file.
            using (var pres = PptxEditor.OpenWrite(savingInfo.OutputFile))
            {
                // Slides are written in the order of the array, and each one is located by its
                // SlideId rather than by its index.
                for (var index = 0; index < translated.Length; index++)
                {
                    // Cancellation is checked before each slide, and again after each item written
                    // when shapes are translated.
                    token.ThrowIfCancellationRequested();
                    var translatedSlideInfo = translated[index];

                    // ノート
                    PptxEditor.EditNote(pres, translatedSlideInfo.SlideId, translatedSlideInfo.SlideNote.Note);
                    // When TranslateShape is false, only the notes are written back.
                    if (savingInfo.TranslateShape)
                    {
                        //// シェイプ翻訳を行う場合

                        // Shape
                        foreach (var translatedSlideShape in translatedSlideInfo.SlideShapes)
                        {
                            // Each edit is matched to its item by slide ID plus the item's own Id.
                            PptxEditor.EditShapeText(pres, translatedSlideInfo.SlideId, translatedSlideShape);
                            token.ThrowIfCancellationRequested();
                        }

                        // GraphicFrame
                        foreach (var translatedSlideGraphicFrame in translatedSlideInfo.GraphicFrames)
                        {
                            // Graphic frame texts are written back in the same way as shapes.
                            PptxEditor.EditGraphicFrameText(pres, translatedSlideInfo.SlideId, translatedSlideGraphicFrame);
                            token.ThrowIfCancellationRequested();
                        }

                        // GroupShape
                        foreach (var translatedSlideGroupShape in translatedSlideInfo.GroupShapes)
                        {
                            // The whole translated group, including any nested content, is handed
                            // to the editor in one call.
                            PptxEditor.EditSlideGroupShapeText(pres, translatedSlideInfo.SlideId, translatedSlideGroupShape);
                            token.ThrowIfCancellationRequested();
                        }
                    }
                }
            }
        }

        #endregion
    }
}

/*
 * Exposes the caption settings and the morphological-analysis tool settings to a settings view as
 * reactive properties kept in two-way sync with those settings objects. A live preview recomputes
 * the reading of a sample string whenever the conversion flags, mode, format or sample text
 * change, and keeps only the newest asynchronous result. Background colour and opacity are merged
 * into a single colour with alpha. The Reset and Save commands forward to both settings objects,
 * and every subscription is added to one CompositeDisposable that Dispose releases.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Media;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.MorphologicalAnalysis;
using Cydevex.RealNarrators.PptApp.Edit;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.TextProcessing.SlideNote;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
  /// <summary>
  /// 設定画面のViewModel
  /// </summary>
  internal sealed class CaptionSettingViewModel : INotifyPropertyChanged, IDisposable
  {
    /// <summary>
    /// Stays null when the parameterless designer constructor is used, which is why ToYomi checks
    /// it before converting.
    /// </summary>
    readonly CaptionSettings _captionSettings;
    /// <summary>
    /// Also null under the designer constructor; it is read again on each preview to see whether
    /// any tool is available.
    /// </summary>
    readonly MaAppSettings _maAppProvider;
    readonly ILogger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// 購読を破棄する対象の配列
    /// </summary>
    readonly CompositeDisposable d = new CompositeDisposable();

    /// <summary>
    /// プレゼンテーションモードを設定する値のコレクション
    /// </summary>
    public YomiMode[] YomiModes { get; } = EnumHelper.GetValues<YomiMode>().ToArray();

    /// <summary>
    /// フォーマットを設定する値のコレクション
    /// </summary>
    public YomiFormat[] YomiFormats { get; } = EnumHelper.GetValues<YomiFormat>().ToArray();

    /// <summary>
    /// 字幕の位置を設定する値のコレクション
    /// </summary>
    public CaptionMode[] Positions { get; } = EnumHelper.GetValues<CaptionMode>().ToArray();

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="captionSettings">字幕の設定</param>
    /// <param name="maAppProvider">形態素解析ツールの設定</param>
    [InjectionConstructor]
    public CaptionSettingViewModel(CaptionSettings captionSettings, MaAppSettings maAppProvider)
    {
      _captionSettings = captionSettings;
      _maAppProvider = maAppProvider;

      // Each synchronized property writes view edits into the settings object and picks up changes
      // the object reports; AddTo(d) ends that link when the view model is disposed.
      ShowCaption = _captionSettings.ToReactivePropertyAsSynchronized(x => x.ShowCaption)
        .AddTo(d);
      SplitCaption = _captionSettings.ToReactivePropertyAsSynchronized(x => x.SplitCaption)
        .AddTo(d);

      // Tool availability is checked only here, at construction, and nothing in this class checks
      // it again, unlike ToYomi, which checks it on every preview.
      MaToolFound = new ReactiveProperty<bool>(TextYomi.AnyToolAvailable(maAppProvider)).AddTo(d);
     _logger.Debug($"Value: {MaToolFound.Value}");

      // Only this constructor ties the properties to the settings; the designer constructor builds
      // unlinked ones.
      KanaConversion = _captionSettings.ToReactivePropertyAsSynchronized(x => x.EnableYomiConversion)
        .AddTo(d);

      KanaSpace = _captionSettings.ToReactivePropertyAsSynchronized(x => x.EnableYomiSpace)
        .AddTo(d);

      // SelectedItemを双方向にするためにModelを直接ReactivePropertyで保持
      YomiMode = _captionSettings.ToReactivePropertyAsSynchronized(x => x.YomiMode)
        .AddTo(d);

      YomiFormat = _captionSettings.ToReactivePropertyAsSynchronized(x => x.YomiFormat)
        .AddTo(d);

      // プレビューのためにサンプルを編集
      YomiSampleSource = new ReactiveProperty<string>("字幕読み方サンプル").AddTo(d);
      // CombineLatest emits only once all five sources have a value, and ReactiveProperty supplies
      // its current value on subscribe, so the first preview is computed at once. The lambda
      // ignores kc, ks, ym and yf: they only trigger recomputation, while ToYomi reads the
      // settings object itself. Switch drops the result of an older, slower conversion so it
      // cannot replace a newer one; it does not cancel that conversion.
      YomiSample = KanaConversion
        .CombineLatest(
          KanaSpace,
          YomiMode,
          YomiFormat,
          YomiSampleSource,
          (kc, ks, ym, yf, src) =>
            ToYomi(src).ToObservable())
        .Switch()
        .ToReadOnlyReactiveProperty()
        .AddTo(d);

      SelectedFont = _captionSettings.ToReactivePropertyAsSynchronized(x => x.Font)
        .AddTo(d);

      SelectedColor = _captionSettings.ToReactivePropertyAsSynchronized(x => x.FontColor)
        .AddTo(d);

      BackColor = _captionSettings.ToReactivePropertyAsSynchronized(x => x.BackColor)
        .AddTo(d);

      Position = _captionSettings.ToReactivePropertyAsSynchronized(x => x.TextBoxPosition)
        .AddTo(d);

      Opacity = _captionSettings.ToReactivePropertyAsSynchronized(x => x.TextBoxOpacity)
        .AddTo(d);

      // Recomputed whenever either the colour or the opacity changes, giving the view one
      // ready-made translucent colour.
      CombinedBackColor = BackColor.CombineLatest(Opacity,
          ResultSelector)
        .ToReadOnlyReactiveProperty()
        .AddTo(d);

      // Creating the command and subscribing the handler together means both are released through
      // d.
      Reset = new ReactiveCommand()
        .WithSubscribe(OnReset)
        .AddTo(d);

      Save = new ReactiveCommand()
        .WithSubscribe(OnSave)
        .AddTo(d);
    }

    /// <summary>
    /// デザイナー用のコンストラクタ
    /// </summary>
    public CaptionSettingViewModel()
    {
      // Designer-only values; the settings fields stay null here, so the preview shows the
      // unavailable text, and Reset and Save are never assigned.
      ShowCaption = Observable.Return(true).ToReactiveProperty().AddTo(d);
      SplitCaption = Observable.Return(true).ToReactiveProperty().AddTo(d);
      MaToolFound = Observable.Return(true).ToReactiveProperty().AddTo(d);
      KanaConversion = Observable.Return(true).ToReactiveProperty().AddTo(d);
      KanaSpace = Observable.Return(true).ToReactiveProperty().AddTo(d);
      YomiMode = Observable.Return(Cydevex.RealNarrators.TextProcessing.SlideNote.YomiMode.RealtimeConversion).ToReactiveProperty().AddTo(d);
      YomiFormat = Observable.Return(Cydevex.RealNarrators.TextProcessing.SlideNote.YomiFormat.HiraganaOnly).ToReactiveProperty().AddTo(d);
      YomiSampleSource = new ReactiveProperty<string>("字幕読み方サンプル").AddTo(d);
      YomiSample = KanaConversion
        .CombineLatest(
          KanaSpace,
          YomiMode,
          YomiFormat,
          YomiSampleSource,
          (kc, ks, ym, yf, src) =>
            ToYomi(src).ToObservable())
        .Switch()
        .ToReadOnlyReactiveProperty()
        .AddTo(d);
      // These are not linked to any settings object, so changing them in the designer saves
      // nothing.
      SelectedFont = new ReactiveProperty<Font>(System.Drawing.SystemFonts.MessageBoxFont).AddTo(d);
      SelectedColor = new ReactiveProperty<System.Windows.Media.Color>(Colors.Black).AddTo(d);
      BackColor = Observable.Return(Colors.Black).ToReactiveProperty().AddTo(d);
      Position = Observable.Return(CaptionMode.BottomHorizontal).ToReactiveProperty().AddTo(d);
      Opacity = Observable.Return(0.75f).ToReactiveProperty().AddTo(d);
    }

    /// <summary>
    /// 字幕表示
    /// </summary>
    public ReactiveProperty<bool> ShowCaption { get; }

    /// <summary>
    /// 字幕を分割する
    /// </summary>
    public ReactiveProperty<bool> SplitCaption { get; }

    /// <summary>
    /// 形態素解析ツールが見つかったか
    /// </summary>
    public ReactiveProperty<bool> MaToolFound { get; }

    /// <summary>
    /// 漢字をかなに変換する
    /// </summary>
    public ReactiveProperty<bool> KanaConversion { get; }

    /// <summary>
    /// かなの間に空白を入れる
    /// </summary>
    public ReactiveProperty<bool> KanaSpace { get; }

    /// <summary>
    /// プレゼンテーションモード
    /// </summary>
    public ReactiveProperty<YomiMode> YomiMode { get; }

    /// <summary>
    /// YomiFormat
    /// </summary>
    public ReactiveProperty<YomiFormat> YomiFormat { get; }

    /// <summary>
    /// サンプルソース
    /// </summary>
    public ReactiveProperty<string> YomiSampleSource { get; }

    /// <summary>
    /// サンプルに読みを付けた結果
    /// </summary>
    public ReadOnlyReactiveProperty<string> YomiSample { get; }

    /// <summary>
    /// フォント
    /// </summary>
    public ReactiveProperty<Font> SelectedFont { get; }

    /// <summary>
    /// フォントカラー
    /// </summary>
    public ReactiveProperty<System.Windows.Media.Color> SelectedColor { get; }

    /// <summary>
    /// 背景色
    /// </summary>
    public ReactiveProperty<System.Windows.Media.Color> BackColor { get; }

    /// <summary>
    /// 背景色と透明度を合成した色
    /// </summary>
    public ReadOnlyReactiveProperty<System.Windows.Media.Color> CombinedBackColor { get; }

    /// <summary>
    /// 字幕の位置
    /// </summary>
    public ReactiveProperty<CaptionMode> Position { get; }

    /// <summary>
    /// 不透明度
    /// </summary>
    public ReactiveProperty<float> Opacity { get; }

    /// <summary>
    /// リセットコマンド
    /// </summary>
    public ReactiveCommand Reset { get; }

    /// <summary>
    /// 保存コマンド
    /// </summary>
    public ReactiveCommand Save { get; }

    /// <summary>
    /// 破棄する
    /// </summary>
    public void Dispose() => d.Dispose();

    /// <summary>
    /// PropertyChangedイベント
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// プロパティが変更された際の通知
    /// </summary>
    /// <param name="propertyName"></param>
    void OnPropertyChanged([CallerMemberName] string propertyName = null)
      => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    /// <summary>
    /// The opacity becomes the alpha byte, for example 0.75 gives 255 × 0.75 = 191.25, which rounds
    /// to 191. Opacity 1 gives 255 and 0 gives 0. A value outside 0 to 1 makes Convert.ToByte throw
    /// an OverflowException. Color is a struct, so changing o leaves the caller's colour untouched.
    /// </summary>
    System.Windows.Media.Color ResultSelector(System.Windows.Media.Color color, float f)
    {
      var o = color;
      o.A = System.Convert.ToByte(255 * f);
      return o;
    }

    void OnReset()
    {
      // Both settings objects are reset together, because the caption reading preview depends on
      // the tool settings as well.
      _captionSettings.Reset();
      _maAppProvider.Reset();
    }

    void OnSave()
    {
      // Saves both objects, since this screen edits values held in each of them.
      _captionSettings.Save();
      _maAppProvider.Save();
    }

    /// <summary>
    /// The checks run in a fixed order. Missing settings objects (designer mode) give the
    /// unavailable text first, a blank sample gives an empty string, and only then is tool
    /// availability checked for this call.
    /// </summary>
    async Task<string> ToYomi(string arg)
    {
      if (_maAppProvider == null)
      {
        return "利用不可";
      }

      if (_captionSettings == null)
      {
        return "利用不可";
      }

      // A blank sample returns early with an empty preview and never calls a tool.
      if (arg.IsNullOrWhiteSpace())
      {
        return string.Empty;
      }

      // Checked again on every call, so the preview reflects the current tool settings, not the
      // value captured in MaToolFound.
      if (TextYomi.AnyToolAvailable(_maAppProvider))
      {
        // Passes no cancellation token, so a conversion that Switch has made stale still runs to
        // the end, and its result is ignored.
        return await TextProcessing.SlideNote.RegularExpression2.Phase2.YomiConversion.GetYomiAsync(arg, _captionSettings, _maAppProvider, System.Threading.CancellationToken.None, _logger);
      }
      return "利用不可";
    }
  }
}

namespace Cydevex.RealNarrators.Voices.Dictionary
{
  /// <summary>
  /// 辞書の設定を記録するobjectのinterfaceです。
  /// </summary>
  public interface IDictionaryConfig
  {
    /// <summary>
    /// ファイル名を得ます
    /// </summary>
    string FileName { get; }
    
    /// <summary>
    /// 単純辞書の有効を得ます。
    /// </summary>
    bool SimpleEnabled { get; }
    
    /// <summary>
    /// ミュート辞書の有効を得ます。
    /// </summary>
    bool MuteEnabled { get; }
    
    /// <summary>
    /// HitVoice辞書の有効を得ます。
    /// </summary>
    bool HitachiEnabled { get; }

    /// <summary>
    /// HitVoice記号辞書の有効を得ます。
    /// </summary>
    bool HitachiSymEnabled { get; }
  }
}

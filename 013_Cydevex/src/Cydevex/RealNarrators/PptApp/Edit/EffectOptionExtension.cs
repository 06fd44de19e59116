/*
 * Translates PowerPoint animation trigger types into the narrower EffectOption set and back, and
 * tells whether an option starts a new playback record. The round trip loses detail: a page-click
 * trigger becomes OnClick, which is written back as after-previous, and None is written back as
 * with-previous.
 */
using Microsoft.Office.Interop.PowerPoint;
namespace Cydevex.RealNarrators.PptApp.Edit
{
    /// <summary>
    /// 效果选项扩展类
    /// </summary>
    public static class EffectOptionExtension
    {
        /// <summary>
        /// 转换为效果选项
        /// </summary>
        public static EffectOption ToEffectOption(this MsoAnimTriggerType self)
        {
            switch (self)
            {
                // Mixed, shape-click and media-bookmark triggers have no EffectOption counterpart,
                // so they come back as Unsupported rather than None.
                case MsoAnimTriggerType.msoAnimTriggerMixed:
                    return EffectOption.Unsupported;
                case MsoAnimTriggerType.msoAnimTriggerNone:
                    return EffectOption.None;
                case MsoAnimTriggerType.msoAnimTriggerOnPageClick:
                    return EffectOption.OnClick;//在点击时启动(幻灯片)
                case MsoAnimTriggerType.msoAnimTriggerWithPrevious:
                    return EffectOption.WithPrevious;
                case MsoAnimTriggerType.msoAnimTriggerAfterPrevious:
                    return EffectOption.AfterPrevious;
                case MsoAnimTriggerType.msoAnimTriggerOnShapeClick:
                    return EffectOption.Unsupported;
                case MsoAnimTriggerType.msoAnimTriggerOnMediaBookmark:
                    return EffectOption.Unsupported;
                // Trigger values not listed above are treated the same as no trigger.
                default:
                    return EffectOption.None;
            }
        }

        /// <summary>
        /// 获取触发类型
        /// </summary>
        public static MsoAnimTriggerType GetTriggerType(this EffectOption effectOption)
        {
            switch (effectOption)
            {
                // None is written as with-previous, so the effect joins the preceding one instead
                // of waiting.
                case EffectOption.None: return MsoAnimTriggerType.msoAnimTriggerWithPrevious;
                case EffectOption.WithPrevious: return MsoAnimTriggerType.msoAnimTriggerWithPrevious;
                case EffectOption.AfterPrevious: return MsoAnimTriggerType.msoAnimTriggerAfterPrevious;
                // OnClick and Unsupported land here, so this method never returns a click trigger.
                default: return MsoAnimTriggerType.msoAnimTriggerAfterPrevious;
            }
        }


        /// <summary>
        /// 是否断开之前的播放记录
        /// </summary>
        public static bool IsBreak(this EffectOption effectOption)
        {
            switch (effectOption)
            {
                case EffectOption.None: return false;
                case EffectOption.WithPrevious: return false;
                // AfterPrevious, OnClick and any unlisted option such as Unsupported break the
                // record; only None and WithPrevious continue it.
                case EffectOption.AfterPrevious: return true;
                case EffectOption.OnClick: return true;
                default: return true;
            }
        }
    }
}

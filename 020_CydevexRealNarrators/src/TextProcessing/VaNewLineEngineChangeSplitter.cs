/*
 * Combines VA tag splitting with line splitting. Input is cut at VK, VA, SVChange, SPause and
 * SCaptionMode tags in that order, each resulting piece is then cut at line breaks, and every
 * nonempty piece is classified. In Create, the first hit among SVChange, VK, SPause, SCaptionMode
 * and VA decides the type, with a plain TextSplitResult as the fallback. Pause values become
 * seconds directly, while VA values are converted by TagVA itself. The logger is obtained from
 * NLog's LogManager for this class, and all tags come from the TagList passed in.
 */
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Tags;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.TextProcessing
{
    internal class VaNewLineEngineChangeSplitter : IEngineChangeSplitter
    {
        private readonly TagVK _vk;
        private readonly TagSVChange _svChange;
        private readonly TagSPause _sPause;
        private readonly TagVA _va;
        private readonly TagSCaptionMode _sCaptionMode;

        private readonly ILogger _logger;

        public VaNewLineEngineChangeSplitter(TagList tagList)
        {
            _logger = LogManager.GetCurrentClassLogger();


            _vk = tagList.TagVK;
            _svChange = tagList.TagSVChange;
            _sPause = tagList.TagSPause;
            _va = tagList.TagVA;
            _sCaptionMode = tagList.TagSCaptionMode;
        }

        public IEnumerable<IEngineChangeSplitResult> SplitEngineChange(string str)
        {
            var result = new List<IEngineChangeSplitResult>();
            // Line splitting runs after every tag stage, so a multi-line piece yields one result
            // per nonempty line. The list is built eagerly, returned read-only, and empty if
            // nothing has content.
            foreach (var text in _vk.SplitBeforeTag(str)
                .SelectMany(x => _va.Split(x))
                .SelectMany(x => _svChange.SplitBeforeTag(x))
                .SelectMany(x => _sPause.Split(x))
                .SelectMany(x => _sCaptionMode.Split(x))
                .SelectMany(x => x.SplitByLineBreak())
                .Where(x => x.HasContent()))
            {
                result.Add(Create(text));
            }
            return result.AsReadOnly();
        }

        /// <summary>
        /// Because VA is tested last, a line that also carries an SVChange, VK, SPause or
        /// SCaptionMode value is never labeled VA, and its VA value is not read.
        /// </summary>
        private IEngineChangeSplitResult Create(string s)
        {
            if (TrySvChange(s, out var svResult))
            {
                return svResult;
            }
            if (TryVk(s, out var vkResult))
            {
                return vkResult;
            }
            if (TrySpause(s, out var sPauseResult))
            {
                return sPauseResult;
            }
            if (TrySCaptionMode(s, out var scaptionResult))
            {
                return scaptionResult;
            }
            if (TryVa(s, out var vaResult))
            {
                return vaResult;
            }

            return new TextSplitResult() { Text = s, Original = s };
        }

        /// <summary>
        /// A voice string found by GetFirstVoice is both stored and handed to GetEngine; null means
        /// this is not an SVChange piece.
        /// </summary>
        private bool TrySvChange(string text, out IEngineChangeSplitResult splitResult)
        {
            string _svChangeValue = _svChange.GetFirstVoice(text);
            if (_svChangeValue != null)
            {
                splitResult = new SVChangeSplitResult()
                {
                    EngineType = _svChange.GetEngine(_svChangeValue),
                    SVChangeValue = _svChangeValue,
                    Text = _svChange.DeleteAll(text),
                    Original = text,
                };
                return true;
            }
            splitResult = null;
            return false;
        }

        /// <summary>
        /// On a VK hit, GetEngine maps the integer value to the engine type, and Original keeps the
        /// line as it was before DeleteAll.
        /// </summary>
        private bool TryVk(string text, out IEngineChangeSplitResult splitResult)
        {
            int? _vkValue = _vk.GetFirstValue(text);
            if (_vkValue != null)
            {
                splitResult = new VKSplitResult()
                {
                    EngineType = _vk.GetEngine(_vkValue.Value),
                    VKValue = _vkValue.Value,
                    Text = _vk.DeleteAll(text),
                    Original = text,
                };
                return true;
            }
            splitResult = null;
            return false;
        }

        private bool TrySpause(string text, out IEngineChangeSplitResult splitResult)
        {
            int? _sPauseValue = _sPause.GetFirstValue(text);
            if (_sPauseValue != null)
            {
                // The integer value is read as seconds, so 4 gives a 4-second TimeSpan.
                var timeSpan = TimeSpan.FromSeconds(_sPauseValue.Value);
                splitResult = new SPauseSplitResult()
                {
                    SPauseValue = timeSpan,
                    Text = _sPause.DeleteAll(text),
                    Original = text,
                };
                return true;
            }
            splitResult = null;
            return false;
        }

        /// <summary>
        /// Unlike SPause, the value's time unit is decided by ValueToTimeSpan in TagVA, so changes
        /// to that unit belong there.
        /// </summary>
        private bool TryVa(string text, out IEngineChangeSplitResult splitResult)
        {
            int? _vaValue = _va.GetFirstValue(text);

            if (_vaValue != null)
            {
                var timeSpan = _va.ValueToTimeSpan(_vaValue.Value);
                splitResult = new VaSplitResult()
                {
                    VaValue = timeSpan,
                    Text = _va.DeleteAll(text),
                    Original = text,
                };
                return true;
            }
            splitResult = null;
            return false;
        }

        /// <summary>
        /// Caption mode results carry the raw integer and no engine type.
        /// </summary>
        private bool TrySCaptionMode(string text, out IEngineChangeSplitResult splitResult)
        {
            int? _sCaptionModeValue = _sCaptionMode.GetFirstValue(text);
            if (_sCaptionModeValue != null)
            {
                splitResult = new SCaptionModeSplitResult()
                {
                    SCaptionModeValue = _sCaptionModeValue.Value,
                    Text = _sCaptionMode.DeleteAll(text),
                    Original = text,
                };
                return true;
            }
            splitResult = null;
            return false;
        }
    }
}

/*
 * Turns text into MsVoiceSynthSource items for a given voice. The text is cut on SVS tags and then
 * on SVV tags, and pieces without content are dropped. Each remaining piece becomes a speed
 * source, a volume source, or a text source. Text sources have the tags listed for Ms deletion
 * removed, and the simple dictionary is then applied to them for the given voice.
 */
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Ms;
using Cydevex.RealNarrators.Tags;

namespace Cydevex.RealNarrators.TextProcessing
{
    public class MsVoiceSplitter : IMsSourceGenerator
    {
        private readonly TagList _tagList;
        private readonly IMsDictionaryProvider _msDictionaryProvider;
        private readonly TagSVS _tagSvs;
        private readonly TagSVV _tagSvv;

        public MsVoiceSplitter(TagList tagList, IMsDictionaryProvider msDictionaryProvider)
        {
            _tagList = tagList;
            _msDictionaryProvider = msDictionaryProvider;
            _tagSvs = tagList.TagSVS;
            _tagSvv = tagList.TagSVV;
        }

        public IEnumerable<MsVoiceSynthSource> GetSources(string text, IVoice voice)
        {
            // The dictionary is read once per call here, but splitting and Create run lazily each
            // time the returned sequence is enumerated.
            var splited = Split(text);
            var dictionary = _msDictionaryProvider.GetSimpleDictionary();
            return splited.Where(x => x.HasContent()).Select(x => Create(x, voice, dictionary));
        }

        private IEnumerable<string> Split(string text)
        {
            return _tagSvs.Split(text).SelectMany(x => _tagSvv.Split(x));
        }

        private MsVoiceSynthSource Create(string s, IVoice voice, IReadOnlyCollection<SimpleEntry> dictionary)
        {
            // A piece with an SVS value becomes a speed source even if it also has an SVV value,
            // since SVS is checked first; only a non-null value selects this case.
            var speedValue = _tagSvs.GetFirstValue(s);
            if (speedValue != null)
            {
                return new MsVoiceSynthSpeedSource
                {
                    Original = s, Type = MsVoiceType.SpeedValue, Speed = speedValue.Value
                };
            }

            var volumeValue = _tagSvv.GetFirstValue(s);
            if (volumeValue != null)
            {
                return new MsVoiceSynthVolumeSource
                {
                    Original = s, Type = MsVoiceType.VolumeValue, Volume = volumeValue.Value
                };
            }

            return CreateTextSource(s, voice, dictionary);
        }

        private MsVoiceSynthSource CreateTextSource(string s, IVoice voice, IReadOnlyCollection<SimpleEntry> dictionary)
        {
            var removed = RemoveTag(s);
            var replaced = ReplaceDictionary(removed, voice, dictionary);
            return new MsVoiceSynthTextSource
            {
                Original = s, Type = MsVoiceType.Text, Text = replaced
            };
        }

        private string RemoveTag(string text)
        {
            var tags = _tagList.GetMsDeleteTag();
            var result = text;
            foreach (var t in tags)
            {
                result = t.DeleteAll(result);
            }

            return result;
        }

        /// <summary>
        /// Entries are applied one after another in dictionary order with plain string replacement,
        /// so later entries also see text produced by earlier ones. An entry with a narrator
        /// applies only to that voice, whatever its language. Otherwise a non-null language limits
        /// the entry to voices of that language, and an entry with neither applies to every voice.
        /// </summary>
        private string ReplaceDictionary(string text, IVoice voice, IReadOnlyCollection<SimpleEntry> dictionary)
        {
            var result = text;
            foreach (var entry in dictionary)
            {
                if (entry.Narrator.HasContent())
                {
                    if (voice.Is(entry.Narrator))
                    {
                        result = result.Replace(entry.Word, entry.Reading);
                    }
                }
                else if (entry.Language != null)
                {
                    if (voice.Language.Equals(entry.Language))
                    {
                        result = result.Replace(entry.Word, entry.Reading);
                    }
                }
                else
                {
                    result = result.Replace(entry.Word, entry.Reading);
                }
            }

            return result;
        }
    }
}

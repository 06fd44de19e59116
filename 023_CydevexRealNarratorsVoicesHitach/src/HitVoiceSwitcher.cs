/*
 * Presents one or two speech engine generations as a single voice context, and routes reads and
 * synthesis to whichever context the last Kind assignment selected. Every setting written through
 * it is copied to all wrapped contexts, so switching engines later keeps the same speed, pitch,
 * reading rules and the rest. Kind is the only property that changes which context is current, and
 * getters and thread contexts then come from that one. Dictionary editing is the exception to this
 * routing: it opens a dictionary on every wrapped context and bundles them together, so user words
 * stay the same across both generations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Types;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V3;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    /// <summary>
    /// Implements the context, configuration and dictionary interfaces purely by forwarding; its
    /// only state of its own is which context is current.
    /// </summary>
    class HitVoiceSwitcher : IHitVoiceContext, IHitVoiceConfigOperation, IHitVoiceDictionaryOperation
    {
        /// <summary>
        /// Either this or the V3 field is null when the chosen constructor did not supply it, which
        /// is why Kind checks for null before selecting a context.
        /// </summary>
        private readonly HitVoiceV4Context _v4Context;
        private readonly HitVoiceV3Context _v3Context;
        /// <summary>
        /// Target for all getters and thread-context calls; it starts at V4 whenever a V4 context
        /// was supplied.
        /// </summary>
        private IHitVoiceContext CurrentContext { get; set; }
        /// <summary>
        /// Every supplied context in V4-then-V3 order; the broadcasting setters and OpenDictionary
        /// iterate this array, and it holds only the contexts that were passed in.
        /// </summary>
        private readonly IHitVoiceContext[] _contexts;

        /// <summary>
        /// In a V4-only switcher, any Kind other than 1000 or 2000 finds no V3 context, so the
        /// current context and its kind stay unchanged.
        /// </summary>
        public HitVoiceSwitcher(HitVoiceV4Context v4Context)
        {
            _v4Context = v4Context;

            _contexts = new IHitVoiceContext[]
            {
                v4Context
            };

            CurrentContext = _v4Context;
        }

        /// <summary>
        /// In a V3-only switcher, Kind 1000 and 2000 are ignored because there is no V4 context to
        /// take them.
        /// </summary>
        public HitVoiceSwitcher(HitVoiceV3Context v3Context)
        {
            _v3Context = v3Context;

            _contexts = new IHitVoiceContext[]
            {
                v3Context
            };

            CurrentContext = _v3Context;
        }

        /// <summary>
        /// With both contexts, V4 stays current until a Kind outside 1000 and 2000 is assigned.
        /// </summary>
        public HitVoiceSwitcher(HitVoiceV4Context v4Context, HitVoiceV3Context v3Context)
        {
            _v4Context = v4Context;
            _v3Context = v3Context;

            _contexts = new IHitVoiceContext[]
            {
                v4Context,
                _v3Context
            };

            CurrentContext = _v4Context;
        }

        /// <summary>
        /// Leaves the wrapped contexts undisposed, so their creator keeps ownership of their
        /// lifetime.
        /// </summary>
        public void Dispose()
        {
        }

        public int Kind
        {
            // Reads the kind from the current context, so after an ignored assignment it still
            // reports the previous kind.
            get => CurrentContext.Kind;
            set
            {
                // Unlike the other setters, only the chosen context receives the new value. With
                // both contexts, assigning 1000 sets V4 and keeps it current, while assigning 500
                // sets V3 and makes it current, and V4 keeps its last kind.
                switch (value)
                {
                    // 1000 and 2000 both select the V4 context; the two cases behave identically.
                    case 1000:
                        if (_v4Context != null)
                        {
                            _v4Context.Kind = value;
                            CurrentContext = _v4Context;
                        }
                        break;
                    case 2000:
                        if (_v4Context != null)
                        {
                            _v4Context.Kind = value;
                            CurrentContext = _v4Context;
                        }
                        break;
                    // Every other value, including zero and negatives, belongs to the V3 context.
                    default:
                        if (_v3Context != null)
                        {
                            _v3Context.Kind = value;
                            CurrentContext = _v3Context;
                        }
                        break;
                }
            }
        }

        public int Speed
        {
            // Each getter reports only the current context, while each setter writes the same
            // value to every context so that a later engine switch does not lose it.
            get => CurrentContext.Speed;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Speed = value;
                }
            }
        }

        public int Pitch
        {
            get => CurrentContext.Pitch;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Pitch = value;
                }
            }
        }

        public int Volume
        {
            get => CurrentContext.Volume;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Volume = value;
                }
            }
        }

        public int Format
        {
            get => CurrentContext.Format;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Format = value;
                }
            }
        }

        public HitachiEmotion Emotion
        {
            get => CurrentContext.Emotion;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Emotion = value;
                }
            }
        }

        public HitachiEffect Effect
        {
            get => CurrentContext.Effect;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Effect = value;
                }
            }
        }

        public int Intonation
        {
            get => CurrentContext.Intonation;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Intonation = value;
                }
            }
        }

        public bool Unvoice
        {
            get => CurrentContext.Unvoice;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Unvoice = value;
                }
            }
        }

        public int EndPause
        {
            get => CurrentContext.EndPause;
            set
            {
                foreach (var context in _contexts)
                {
                    context.EndPause = value;
                }
            }
        }

        public bool ReadTime
        {
            get => CurrentContext.ReadTime;
            set
            {
                foreach (var context in _contexts)
                {
                    context.ReadTime = value;
                }
            }
        }

        public bool ReadDate
        {
            get => CurrentContext.ReadDate;
            set
            {
                foreach (var context in _contexts)
                {
                    context.ReadDate = value;
                }
            }
        }

        public bool ReadTel
        {
            get => CurrentContext.ReadTel;
            set
            {
                foreach (var context in _contexts)
                {
                    context.ReadTel = value;
                }
            }
        }

        public bool ReadMDate
        {
            get => CurrentContext.ReadMDate;
            set
            {
                foreach (var context in _contexts)
                {
                    context.ReadMDate = value;
                }
            }
        }

        public bool ReadDay
        {
            get => CurrentContext.ReadDay;
            set
            {
                foreach (var context in _contexts)
                {
                    context.ReadDay = value;
                }
            }
        }

        public HitachiReadAlpha ReadAlpha
        {
            get => CurrentContext.ReadAlpha;
            set
            {
                foreach (var context in _contexts)
                {
                    context.ReadAlpha = value;
                }
            }
        }

        public HitachiReadNum ReadNum
        {
            get => CurrentContext.ReadNum;
            set
            {
                foreach (var context in _contexts)
                {
                    context.ReadNum = value;
                }
            }
        }

        public string ReadSign
        {
            get => CurrentContext.ReadSign;
            set
            {
                foreach (var context in _contexts)
                {
                    context.ReadSign = value;
                }
            }
        }

        public HitachiDelimiters Delimiter
        {
            get => CurrentContext.Delimiter;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Delimiter = value;
                }
            }
        }

        public bool Filter
        {
            get => CurrentContext.Filter;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Filter = value;
                }
            }
        }

        public bool Nasal
        {
            get => CurrentContext.Nasal;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Nasal = value;
                }
            }
        }

        public int Command
        {
            get => CurrentContext.Command;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Command = value;
                }
            }
        }

        public int Furigana
        {
            get => CurrentContext.Furigana;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Furigana = value;
                }
            }
        }

        public int Furigana2
        {
            get => CurrentContext.Furigana2;
            set
            {
                foreach (var context in _contexts)
                {
                    context.Furigana2 = value;
                }
            }
        }

        public TimeSpan[] EndPauseParam
        {
            get => CurrentContext.EndPauseParam;
            set
            {
                foreach (var context in _contexts)
                {
                    context.EndPauseParam = value;
                }
            }
        }

        public TimeSpan[] CmdPauseParam
        {
            get => CurrentContext.CmdPauseParam;
            set
            {
                foreach (var context in _contexts)
                {
                    context.CmdPauseParam = value;
                }
            }
        }

        public (TimeSpan, int)[] EffectParam
        {
            get => CurrentContext.EffectParam;
            set
            {
                foreach (var context in _contexts)
                {
                    context.EffectParam = value;
                }
            }
        }

        /// <summary>
        /// Follows the current context, so the list this returns changes when Kind switches
        /// engines.
        /// </summary>
        public IReadOnlyList<IHitVoiceThreadContext> ThreadContexts => CurrentContext.ThreadContexts;

        /// <summary>
        /// Hands out a thread context from the current engine only; one obtained before a Kind
        /// switch still belongs to the earlier engine.
        /// </summary>
        public IHitVoiceThreadContext GetThreadContext()
        {
            return CurrentContext.GetThreadContext();
        }

        public Task<IHitVoiceThreadContext> GetThreadContextAsync()
        {
            return CurrentContext.GetThreadContextAsync();
        }

        /// <summary>
        /// Opens one dictionary session per wrapped context and wraps them all in a single
        /// HitVoiceDicEdit, so one edit session covers both generations; with a single context, the
        /// array has one entry.
        /// </summary>
        public IHitVoiceDictionaryOperationContext OpenDictionary()
        {
            return new HitVoiceDicEdit(
                _contexts.Select(x => x.OpenDictionary())
                    .ToArray());
        }
    }
}

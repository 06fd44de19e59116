/*
 * Records how one animation effect came out of embedding: either a plain effect, or a narration
 * effect that carries its caption and real narration lines. It renders itself as an animation XML
 * element timed from a given offset.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using Cydevex.RealNarrators.PptApp.Edit;

namespace Cydevex.RealNarrators.SlideEditing
{
    public class AnimationEmbedResult
    {
        /// <summary>
        /// In the plain-effect constructor IsNarration is false, and Caption and RealNarration stay
        /// null.
        /// </summary>
        public AnimationEmbedResult(
            EffectInfo effectInfo)
        {
            EffectInfo = effectInfo;
            IsNarration = false;
        }

        public AnimationEmbedResult(
            EffectInfo effectInfo,
            string caption,
            IList<string> realNarration)
        {
            EffectInfo = effectInfo;
            IsNarration = true;
            Caption = caption;
            RealNarration = realNarration;
        }

        public EffectInfo EffectInfo { get; }
        public string Name => EffectInfo.Name;
        /// <summary>
        /// Length is the effect's total timing time, so start and end in Dump differ by exactly
        /// that amount.
        /// </summary>
        public TimeSpan Length => EffectInfo.Timing.TotalTime;

        public bool IsNarration { get; }
        public string Caption { get; }
        public IList<string> RealNarration { get; }

        public override string ToString()
        {
            return $"{nameof(Name)}: {Name}, {nameof(Length)}: {Length}, {nameof(IsNarration)}: {IsNarration}, {nameof(Caption)}: {Caption}";
        }

        public XElement Dump(TimeSpan offset)
        {
            var element = new XElement(XNamespace.None.GetName("animation"));
            // The element text is the ToString summary, which leaves out RealNarration.
            element.SetValue(ToString());
            element.SetAttributeValue(XNamespace.None.GetName("start"), offset);
            element.SetAttributeValue(XNamespace.None.GetName("end"), offset + Length);
            return element;
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Rings.RingsCharacter
{
    /// <summary>
    /// Plays a fighter's skill animations and raises their timed events: on a caster's HIT event
    /// the targets react and the skill's results are applied. Each animation's events come from its
    /// AnimationConfigModel; an animation lasts at least duration seconds.
    /// </summary>
    public class RingsCharacterAnimationEvent : MonoBehaviour
    {
        [SerializeField] private List<AnimationConfigModel> animations = new List<AnimationConfigModel>();
        [SerializeField] private float duration = 1f;

        [Inject] private VisualSkillProcessor _visualSkillProcessor;

        /// <summary>
        /// A caster's results are applied by the end of its animation even when no HIT event says
        /// when; finishCallback runs when the animation ends.
        /// </summary>
        public void PlayAnim(ConfigAnimation.ANIMATION_TYPE visual, RingsBattleCharacterController target, bool isReceiver, Action finishCallback)
        {
            AnimationConfigModel animation = animations.Find(a => a.visual == visual);
            StartCoroutine(Play(animation, isReceiver, finishCallback));
        }

        public void StopAnim()
        {
            StopAllCoroutines();
        }

        private IEnumerator Play(AnimationConfigModel animation, bool isReceiver, Action finishCallback)
        {
            float time = 0f;
            if (animation != null && animation.eventsList != null)
            {
                List<AnimationConfigModel.ExternalEvent> events = new List<AnimationConfigModel.ExternalEvent>(animation.eventsList);
                events.Sort((a, b) => a.secondsTime.CompareTo(b.secondsTime));
                foreach (AnimationConfigModel.ExternalEvent animationEvent in events)
                {
                    yield return new WaitForSeconds(animationEvent.secondsTime - time);
                    time = animationEvent.secondsTime;
                    if (!isReceiver && animationEvent.typeEvent == ConfigAnimation.TYPE_EVENT.HIT)
                    {
                        _visualSkillProcessor.HitEvent(animationEvent.index, null);
                        _visualSkillProcessor.EvaluateSkill();
                    }
                }
            }

            if (time < duration)
            {
                yield return new WaitForSeconds(duration - time);
            }

            if (!isReceiver)
            {
                _visualSkillProcessor.EvaluateSkill();
            }

            if (finishCallback != null)
            {
                finishCallback();
            }
        }
    }
}

using System;
using BehaviorDesigner.Runtime;
using HedgehogTeam.EasyTouch;
using UniRx;
using UnityEngine;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.UI;
using Zaltanix.RPG.Stats;
using Zenject;

namespace Zaltanix.Rings.RingsCharacter
{
    /// <summary>
    /// A fighter as the battle shows it: placed on its terrain slot, with a health bar that follows
    /// its HP and shows its buffs, its turn and focus marks, its skill animations and its AI tree.
    /// A tap on it reports the fighter's model.
    /// </summary>
    public class RingsBattleCharacterView : MonoBehaviour
    {
        private static readonly Vector3 UNDERWORLD_POSITION = new Vector3(0f, -1000f, 0f);

        public BehaviorTree behaviorTree;
        public RingsCharacterAnimationEvent animationEvent;
        [SerializeField] private GameObject turnParticles;
        [SerializeField] private GameObject focusMark;

        /// <summary>
        /// When the last floating label over this fighter is due, so the next one can wait its turn.
        /// </summary>
        [HideInInspector] public float lastTemporaryLabel;

        [Inject] private IAssetProvider _assetProvider;

        private RingsBattleCharacterModel _model;
        private Transform _slot;
        private Vector3 _offset;
        private Action<RingsBattleCharacterModel> _onClick;
        private HealthBar _healthBar;
        private IDisposable _hpSubscription;

        public void Configure(RingsBattleCharacterModel model)
        {
            _model = model;
        }

        /// <summary>
        /// Puts the fighter on its slot, at offset from it, facing as the slot does.
        /// </summary>
        public void Initialize(Transform slot, Vector3 offset, Action<RingsBattleCharacterModel> onClick)
        {
            _slot = slot;
            _offset = offset;
            _onClick = onClick;
            RestorePosition();
        }

        /// <summary>
        /// Shows the fighter with its health bar and lets it be tapped.
        /// </summary>
        public void Enable()
        {
            gameObject.SetActive(true);
            EasyTouch.On_SimpleTap -= HandleOn_SimpleTap;
            EasyTouch.On_SimpleTap += HandleOn_SimpleTap;

            if (_healthBar == null)
            {
                var hp = _model.GetStat(StatType.HP);
                HealthBar healthBar = BattleCanvas._instance.Load<HealthBar>();
                healthBar.Initialize();
                healthBar.Show(gameObject, (_model.Level + 1).ToString(), hp.GetBaseValue(), hp.GetCurrentValue());
                _hpSubscription = hp.Subscribe(value => healthBar.UpdateValue(value));
                _healthBar = healthBar;
            }
        }

        public void Disable()
        {
            EasyTouch.On_SimpleTap -= HandleOn_SimpleTap;

            if (_healthBar != null)
            {
                _hpSubscription.Dispose();
                BattleCanvas._instance.Unload(_healthBar);
                _healthBar = null;
            }

            gameObject.SetActive(false);
        }

        public void SetAsFocus(bool focus)
        {
            focusMark.SetActive(focus);
        }

        public void PlayTurnParticles()
        {
            turnParticles.SetActive(true);
        }

        public void StopTurnParticles()
        {
            turnParticles.SetActive(false);
        }

        public void StopAnims()
        {
            animationEvent.StopAnim();
        }

        public void AddBuff(Buff buff)
        {
            _healthBar.AddBuff(buff, _assetProvider);
        }

        /// <summary>
        /// Moves the fighter far below the terrain, out of every camera's view.
        /// </summary>
        public void SendToUnderworld()
        {
            transform.position = UNDERWORLD_POSITION;
        }

        public void SendToPosition(Transform position)
        {
            transform.position = position.position;
            transform.rotation = position.rotation;
        }

        /// <summary>
        /// Back on the slot given to Initialize.
        /// </summary>
        public void RestorePosition()
        {
            transform.SetParent(_slot, false);
            transform.localPosition = _offset;
            transform.localRotation = Quaternion.identity;
        }

        private void HandleOn_SimpleTap(Gesture gesture)
        {
            if (gesture.touchedObject != null && gesture.touchedObject.transform.IsChildOf(transform) && _onClick != null)
            {
                _onClick(_model);
            }
        }

        private void OnDestroy()
        {
            EasyTouch.On_SimpleTap -= HandleOn_SimpleTap;
        }
    }
}

using UnityEngine;
using Zaltanix.Core.Game.AssetsProviders;
using Zenject;

namespace Zaltanix.Rings.RingsCharacter
{
    /// <summary>
    /// Makes the battle's fighter views from their prefabs by view name, hidden under the pool
    /// until the battle places them.
    /// </summary>
    public class RingsCharactersPool : MonoBehaviour
    {
        public static RingsCharactersPool _instance;

        [Inject] private IAssetProvider _assetProvider;
        [Inject] private DiContainer _container;

        private void Awake()
        {
            _instance = this;
        }

        public RingsBattleCharacterView Load(string viewName)
        {
            RingsBattleCharacterView prefab = _assetProvider.ProvideResourceByName<RingsBattleCharacterView>(viewName);
            RingsBattleCharacterView view = _container.InstantiatePrefabForComponent<RingsBattleCharacterView>(prefab, transform);
            view.gameObject.SetActive(false);
            return view;
        }
    }
}

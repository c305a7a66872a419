/*
 * Binds Character as a plain type and maps the character factory interface, for these character
 * and model types, to CharacterFactory.
 */
using zaltanix.core.model.character;
using UnityEngine;
using Zenject;

namespace zaltanix.game
{
    public class DICharacterInstaller : MonoInstaller<DICharacterInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<Character>();
            Container.Bind<ICharacterFactory<Character,CharacterStaticModel,CharacterDynamicModel>>().To<CharacterFactory>();
        }
    }
}

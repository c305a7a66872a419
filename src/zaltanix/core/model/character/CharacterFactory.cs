/*
 * Makes characters through the Zenject container, so that injected fields are filled, then gives
 * each its template and data through Init.
 */
using Zenject;

namespace zaltanix.core.model.character
{
    public class CharacterFactory : ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>
    {
        [Inject]
        private DiContainer _container;

        public Character Create(CharacterStaticModel template, CharacterDynamicModel data)
        {
            Character character = _container.Resolve<Character>();
            character.Init(template, data);
            return character;
        }
    }
}

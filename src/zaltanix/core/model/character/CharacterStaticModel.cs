/*
 * A character kind's shared template; Character reports its id as TemplateId.
 */
namespace zaltanix.core.model.character
{
    public class CharacterStaticModel
    {
        public string id;
        public int rarity;
    }
}

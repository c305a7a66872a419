/*
 * Generic contract that builds a TCharacter from a static template and dynamic data, each type
 * constrained to its base class.
 */
namespace zaltanix.core.model.character
{
    public interface ICharacterFactory<TCharacter, TStaticModel, TDynamicModel>
        where TCharacter : Character 
        where TStaticModel : CharacterStaticModel 
        where TDynamicModel : CharacterDynamicModel
    {
        TCharacter Create(TStaticModel template, TDynamicModel data);
    }
}

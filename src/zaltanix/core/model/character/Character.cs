namespace zaltanix.core.model.character
{
    /// <summary>
    /// A character the player has, made from its template and its own data.
    /// </summary>
    public class Character
    {
        public CharacterStaticModel Template { get; protected set; }
        public CharacterDynamicModel Data { get; protected set; }

        public string Id { get { return Data.id; } }
        public string TemplateId { get { return Template.id; } }
        public int Level { get { return Data.level; } }

        public virtual void Init(CharacterStaticModel template, CharacterDynamicModel data)
        {
            Template = template;
            Data = data;
        }
    }
}

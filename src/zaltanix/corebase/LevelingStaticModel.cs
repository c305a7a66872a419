/*
 * A static leveling record that carries only an id.
 */
namespace zaltanix.corebase
{
    public class LevelingStaticModel
    {
        public string id;
    }
}

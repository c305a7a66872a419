/*
 * A static configuration record that carries only an id.
 */
namespace zaltanix.corebase
{
    public class ConfigurationStaticModel
    {
        public string id;
    }
}

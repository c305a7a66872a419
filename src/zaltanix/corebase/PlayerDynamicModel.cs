/*
 * Another player's data; Player takes its Id from here.
 */
namespace zaltanix.corebase
{
    public class PlayerDynamicModel
    {
        public string id;
    }
}

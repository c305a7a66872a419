/*
 * Plain data for one in-game exchange: a cost resource and amount, a result resource and amount,
 * and code, gacha and event name fields.
 */
namespace zaltanix.corebase
{
    public class InGameStaticModel
    {
        public string id;
        public string code;
        public string resource;
        public int amount;
        public string result_resource;
        public int amount_result;
        public string gacha;
        public string event_name;

        public InGameStaticModel()
        {
        }
    }
}

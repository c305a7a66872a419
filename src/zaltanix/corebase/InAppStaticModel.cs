/*
 * Describes one purchasable offer with up to three reward resource-and-amount pairs, where the
 * string "-" marks an unused resource slot, and gives index-based access to those pairs.
 */
namespace zaltanix.corebase
{
    public class InAppStaticModel
    {
        public string id;
        public int pseudoprice;
        public string code;
        public string sku;
        public string resource1;
        public int amount1;
        public string resource2;
        public int amount2;
        public string resource3;
        public int amount3;
        public string gacha;
        public string event_name;

        public int GetResourcesCount()
        {
            // Checks from the third slot down and returns the highest position not marked "-", so
            // it counts positions rather than filled slots: with resource1 "-", resource2 "a" and
            // resource3 "-", it returns 2.
            if (resource3 != "-")
            {
                return 3;
            }
            if (resource2 != "-")
            {
                return 2;
            }
            if (resource1 != "-")
            {
                return 1;
            }
            return 0;
        }

        public string GetResourceType(int index)
        {
            // Indices 0 to 2 map to resource1 through resource3; any other index gives null here
            // and 0 from GetResourceAmount.
            switch (index)
            {
                case 0: return resource1;
                case 1: return resource2;
                case 2: return resource3;
            }
            return null;
        }

        public int GetResourceAmount(int index)
        {
            switch (index)
            {
                case 0: return amount1;
                case 1: return amount2;
                case 2: return amount3;
            }
            return 0;
        }

        public InAppStaticModel()
        {

        }
    }
}

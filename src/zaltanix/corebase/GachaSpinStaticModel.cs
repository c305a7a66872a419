using System;

namespace zaltanix.corebase
{
    public class GachaSpinStaticModel
    {
        public string id;
        public bool active;
        public DateTime start_date;
        public DateTime end_date;
        /// <summary>
        /// The resource and amount that one spin costs.
        /// </summary>
        public string resource;
        public int amount;
        /// <summary>
        /// The rarities a spin can give, as shown to the player (such as "3-5").
        /// </summary>
        public string rarity_range;
    }
}

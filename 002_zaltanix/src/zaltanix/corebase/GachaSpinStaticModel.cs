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
    }
}

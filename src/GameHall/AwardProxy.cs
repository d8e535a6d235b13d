/*
 * Holds the award list under the proxy name "AwardProxy", for retrieval through the facade.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using PeldaVio.Comm;

namespace GameHall
{
    public class AwardProxy : Proxy
    {
        public new const string NAME = "AwardProxy";

        public List<AwardItem> awardList;

        public AwardProxy() : base(NAME)
        {
        }


    }
}

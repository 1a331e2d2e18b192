// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not here: the options of a shown ad.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}

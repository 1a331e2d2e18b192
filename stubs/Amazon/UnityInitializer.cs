// Stand-in for the AWS Mobile SDK for Unity (Amazon): its start on a GameObject; nothing needs starting here.
using UnityEngine;

namespace Amazon
{
    public class UnityInitializer
    {
        private UnityInitializer()
        {
        }

        public static void AttachToGameObject(GameObject gameObject)
        {
            AwsStandIn.Log("attached to " + (gameObject != null ? gameObject.name : "null"));
        }
    }
}
